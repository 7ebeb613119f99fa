// Stands in for the Unity engine's video player (UnityEngine.Video): with nothing to decode, a clip played
// runs to its end at once.
using System;

namespace UnityEngine.Video
{
	public sealed class VideoPlayer : Behaviour
	{
		public Camera targetCamera { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
