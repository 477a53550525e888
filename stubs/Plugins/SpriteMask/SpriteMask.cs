// Stand-in for the SpriteMask plugin (not the real library; the game predates the engine's own SpriteMask): a mask shape
// drawn through the MeshRenderer it brings to its object. Nothing is drawn: it keeps its size.
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
	public Vector2 size = Vector2.one;

	void Awake()
	{
		if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
	}
}
