// Stand-in for NGUI (not the real library): UISpriteAnimation, which flips a sprite through the atlas sprites
// named with a prefix. It keeps its settings; no frames are shown.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
}
