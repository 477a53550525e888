// Stand-in for the BloomOptimized image effect of Unity's standard assets (not the real library): nothing is
// rendered; the component keeps the settings the game gives it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
		public float threshold;
		public float intensity;
		public float blurSize;
		public int blurIterations;
		public Shader fastBloomShader;
	}
}
