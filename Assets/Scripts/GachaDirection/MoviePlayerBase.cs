/*
 * Defines the movie player contract: a coroutine load that reports success through a bool
 * callback, play, stop, unload, volume control and an OnPlayEnd callback. Create makes a new
 * GameObject and always attaches the MoviePlayer implementation.
 */
using System.Collections;
using UnityEngine;

namespace GachaDirection
{
    public abstract class MoviePlayerBase : MonoBehaviour
    {
        public System.Action OnPlayEnd;

        public static MoviePlayerBase Create()
        {
            MoviePlayerBase ret = null;

            var work = new GameObject(Define.MOVIE_PLAYER_OBJ_NAME);
            ret = work.AddComponent<MoviePlayer>();

            return ret;
        }

        public abstract bool isPlaying { get; }
        public abstract IEnumerator Load(System.Action<bool> dest, string path);
        public abstract void Play();
        public abstract void Stop();
        public abstract void Unload();
        public abstract void SetVolume(bool mute, float volume);
    }
}
