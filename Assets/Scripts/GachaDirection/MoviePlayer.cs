/*
 * Plays a movie streamed from the resource server through a MediaPlayerCtrl, which is built from a
 * prefab on the popup dialog layer together with a background Image and a RawImage found among its
 * children. Awake creates the player, hides both images and forwards its end event to OnPlayEnd.
 * Load starts the download and waits for a ready or error event. Play shows both images and starts
 * playback, and Stop and Unload hide them again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GachaDirection
{
    public class MoviePlayer : MoviePlayerBase
    {
        private MediaPlayerCtrl videoPlayer { get; set; }
        private Image background { get; set; }
        private RawImage videoRender { get; set; }

        public override bool isPlaying => videoPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;

        private void Awake()
        {
            var root = PaidShop.PaidShopUtil.imageCacheRootPath;

            var playerObject = UGUI.UIUtil.CreateUI(Define.MOVIE_PLAYER_PREFAB_NAME, UGUI.UIManager.Layer.PopupDialog);
            videoPlayer = playerObject.GetComponent<MediaPlayerCtrl>();
            // Cuts off the last character of the cache root. For a root ending in "/", this passes
            // the same path without the trailing slash.
            videoPlayer.saveFileRoot = root.Substring(0, root.Length - 1);	// 後尾に「/」をつけないでくれ
            
            videoRender = playerObject.GetComponentInChildren<RawImage>();
            videoRender.enabled = false;

            background = playerObject.GetComponentInChildren<Image>();
            background.enabled = false;

            // OnPlayEnd may be unassigned, so the forwarding handler checks it for null on every
            // end event.
            videoPlayer.OnEnd += () => 
            {
                if(OnPlayEnd != null)
                {
                    OnPlayEnd();
                }
            };
        }

        private void OnDestroy()
        {
            // The player object comes from CreateUI rather than from this component, so it is
            // destroyed here explicitly. The Unity bool checks skip any object that is already
            // destroyed.
            if(videoRender)
            {
                videoRender.texture = null;
                UnityEngine.Object.Destroy(videoRender.gameObject);
            }

            if(videoPlayer)
            {
                UnityEngine.Object.Destroy(videoPlayer.gameObject);
            }
        }

        public override IEnumerator Load(Action<bool> dest, string path)
        {
            var ready = false;
            var error = false;
            videoPlayer.OnReady += () => { ready = true; };
            videoPlayer.OnVideoError += (code, extra) => { error = true; };
            // The URL is the current resource server URL, then the given path, then the movie
            // extension constant.
            videoPlayer.Load(ServerInfo.currentServerInfo.ResourceServerUrl + path + Define.MOVIE_PLAYER_PREFAB_EXT);
            
            yield return new WaitUntil(() => ready || error);
            
            if(dest != null)
            {
                // Receives true only when the ready event fired, and false when the wait ended
                // because of a video error.
                dest(ready);
            }

            ready = false;
        }

        public override void Play()
        {
            background.enabled = true;
            //なぜか真っ黒の1フレームが生まれるから、一瞬だけ黒テクスチャを入れる
            videoRender.texture = Texture2D.blackTexture;
            videoRender.enabled = true;
            videoPlayer.Play();
        }

        public override void Stop()
        {
            videoPlayer.Stop();
            //なぜか1フレームだけ黒い画面になるのを
            //↓がないと対策できない
            videoRender.enabled = false;
            background.enabled = false;
        }

        public override void Unload()
        {
            //なぜか1フレームだけ黒い画面になるのを
            //↓がないと対策できない
            videoPlayer.UnLoad();
            videoRender.texture = null;
            videoRender.enabled = false;
            background.enabled = false;
        }

        public override void SetVolume(bool mute, float volume)
        {
            // Muting is done by sending a volume of zero, so the requested volume is not kept
            // while muted.
            videoPlayer.SetVolume(mute ? 0f : volume);
        }
    }
}
