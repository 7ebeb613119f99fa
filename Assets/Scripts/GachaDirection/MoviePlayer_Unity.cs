/*
 * Plays a movie with Unity's VideoPlayer. Load fetches a prefab through AssetBundleManager and
 * instantiates it. Play targets the UI camera, and Stop, SetVolume and Unload do nothing unless an
 * instance exists. Update detects the end of playback by polling. Unload also runs from OnDestroy;
 * it destroys the instance and releases the bundle resource by its stored path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace GachaDirection
{
    public class MoviePlayer_Unity : MoviePlayerBase
    {
        private string moviePath { get; set; }
        private VideoPlayer videoPlayer { get; set; }
        private bool prevPlaying { get; set; }
        public override bool isPlaying => videoPlayer && videoPlayer.isPlaying;

        void Update()
        {
            // Fires OnPlayEnd only on the first frame where playback was true last frame and false
            // now. A Stop call produces the same transition, so it triggers this too.
            if (prevPlaying && OnPlayEnd != null)
            {
                if (!isPlaying)
                {
                    OnPlayEnd();
                }
            }
            prevPlaying = isPlaying;
        }

        void OnDestroy()
        {
            Unload();
        }

        public override IEnumerator Load(Action<bool> dest, string path)
        {
            GameObject videoPrefab = null;
            yield return AssetBundleManager.LoadResourceStart((errorInfo, asset) =>
            {
                // The this check ignores a result that arrives after the component has been
                // destroyed.
                if (this && asset)
                {
                    videoPrefab = (GameObject)asset;
                }
            }, path, AssetBundleManager.UnloadTiming.AppQuit, AssetBundleManager.LOAD_PRIORITY.HIGH);

            if (videoPrefab)
            {
                moviePath = path;
                videoPlayer = UnityEngine.Object.Instantiate(videoPrefab).GetComponent<VideoPlayer>();
            }
            else
            {
                moviePath = null;
                videoPrefab = null;
            }

            if (dest != null)
            {
                // Passes the prefab through Unity's implicit Object-to-bool conversion, so the
                // callback gets true only when the prefab loaded.
                dest(videoPrefab);
            }
        }

        public override void Play()
        {
            if (videoPlayer)
            {
                videoPlayer.targetCamera = UGUI.UIManager.instance.uiCamera;

                videoPlayer.Play();
            }
        }

        public override void Stop()
        {
            if (videoPlayer)
            {
                videoPlayer.Stop();
            }
        }

        public override void SetVolume(bool mute, float volume)
        {
            if (videoPlayer)
            {
                var audioSource = videoPlayer.GetComponent<AudioSource>();
                audioSource.mute = mute;
                audioSource.volume = volume;
            }
        }

        public override void Unload()
        {
            if (videoPlayer)
            {
                UnityEngine.Object.Destroy(videoPlayer.gameObject);
            }

            // Clearing moviePath after removal means a second Unload, such as the one from
            // OnDestroy, does not remove the resource again.
            if(!string.IsNullOrEmpty(moviePath) && AssetBundleManager.inst)
            {
                AssetBundleManager.inst.removeResource(moviePath, true);
                moviePath = null;
            }
        }
    }
}
