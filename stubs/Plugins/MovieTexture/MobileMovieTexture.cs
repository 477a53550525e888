// Stand-in for the MobileMovieTexture movie player (not the real library): nothing is decoded or shown.
// It keeps the path and play state; the movie is 0 seconds long, so MovieTexModule, which times the movie
// against Duration, reaches the end at once and goes on.
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public string Path { get; set; }
		public bool AbsolutePath { get; set; }
		public int LoopCount { get; set; }
		/// <summary>Seconds of movie: none, as nothing is played.</summary>
		public double Duration { get { return 0; } }

		bool playing;

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
