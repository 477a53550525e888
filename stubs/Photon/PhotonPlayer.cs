// Stand-in for Photon PUN (not the real library): PhotonPlayer, a player with custom properties.
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
	readonly Hashtable properties = new Hashtable();

	/// <summary>The player's number in its room, given in the order of joining from 1; -1 outside a room.</summary>
	public int ID { get; internal set; } = -1;

	public Hashtable customProperties {
		get { return properties; }
	}

	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (!PhotonNetwork.ExpectedValuesMatch(properties, expectedValues)) {
			return;
		}
		properties.Merge(propertiesToSet);
	}
}
