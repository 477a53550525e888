using UnityEngine;

namespace Utility
{
	/// <summary>
	/// Sprites cut from an atlas texture kept under Resources.
	/// </summary>
	public static class mAtlas
	{
		/// <summary>
		/// The sprite of that name in the atlas at this Resources path, or null when it has none.
		/// </summary>
		public static Sprite Get(string atlasResource, string spriteName)
		{
			foreach (Sprite sprite in Resources.LoadAll<Sprite>(atlasResource)) {
				if (sprite.name == spriteName) return sprite;
			}
			return null;
		}
	}
}
