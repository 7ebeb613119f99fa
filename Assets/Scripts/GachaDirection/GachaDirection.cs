/*
 * Runs the gacha result presentation on a GameObject built by Create. DirectionTask hides the
 * caller's windows and picks a displayed rarity for each prize. It registers every needed asset
 * path in resourcesTable and downloads the prefabs in parallel while an intro movie plays. Then it
 * shows a cloud effect and sound, builds the result grid, and plays the appear sound and the
 * result BGM. StartPreloadResource can fill the same table ahead of time. EndDirectionTask or
 * SleepDirectionTask tears the objects down, and OnDestroy releases every registered path and
 * restores render and sound settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static EventTime;
using static UGUI.UIManager;

namespace GachaDirection
{
    public partial class GachaDirection : MonoBehaviour
    {
        public const int forceReversal = -1;
        public const int forceRare = -1;

        public const int movieSkip = 0;
        public const int times = 1;

        /// <summary>
        /// Rarity codes shared by prize.rare and prize.dispRare; a higher value is a rarer tier,
        /// which is why SetReversalRarity takes the maximum.
        /// </summary>
        public const int RarityN = 0;
        public const int RarityR = 1;
        public const int RaritySR = 2;
        /// <summary>
        /// Fallback durations in seconds; the cloud one is used when the cloud effect prefab
        /// carries no EventTime component.
        /// </summary>
        public const float DefaultCloudWaitSec = 5;
        public const float DefaultOpenWaitSec = 3.5f;
        public const float DefaultReversalOpenWaitSec = 4.6f;

        /// <summary>
        /// Flags supplied by the caller for one run and also passed on to
        /// GachaDirectionGrid.Create. skipMovie picks a white rather than a black fade and skips
        /// loading the movie. skipOpen together with skipMovie skips the cloud wait. continueOk
        /// decides whether the grid's continue button raises onClickOneMore.
        /// </summary>
        public struct DispData
        {
            public bool continueOk { get; set; }
            public bool gemOk { get; set; }
            public bool ticketOk { get; set; }
            public bool skipMovie { get; set; }
            public bool skipOpen { get; set; }
        }

        /// <summary>
        /// Maps an asset path to its loaded prefab. Paths are registered first, a value is written
        /// only when its download delivers an asset, and OnDestroy releases every key from
        /// AssetBundleManager.
        /// </summary>
        CompactDictionary<string, GameObject> resourcesTable { get; set; }

        PaidShop.GachaPurchaseInfo info { get; set; }

        Image backgroundImage { get; set; }

        DirectionSkipPanel movieWindow { get; set; }//演出用動画再生用Window
        GachaDirectionGrid openWindow { get; set; }//ガチャ演出をするWindow
        MoviePlayerBase moviePlayer { get; set; }

        /// <summary>
        /// Sound settings loaded once in Awake; the movie takes its volume from here, and
        /// EndDirectionTask fades the global BGM back to this volume.
        /// </summary>
        SoundConfig backupConfig { get; set; }
        /// <summary>
        /// Separate settings for the result music; Awake subscribes a handler so that volume
        /// changes reported by bgmDataChanged reach resultBGM while it exists.
        /// </summary>
        SoundConfig resultBGMConfig { get; set; }

        AudioSource cloudSe { get; set; }
        AudioSource appearSe { get; set; }

        AudioSource resultBGM { get; set; }

        /// <summary>
        /// Scene render settings captured in Awake and written back in OnDestroy after the movie
        /// player is torn down.
        /// </summary>
        SceneRenderSettings backupRenderSetting { get; set; }


        /// <summary>
        /// Set true when DirectionTask begins; only EndDirectionTask sets it back to false.
        /// </summary>
        public bool isDirectioning { get; private set; } = false;

        /// <summary>
        /// Forwarded from the grid's close button, so callers subscribe here once instead of on
        /// each new grid.
        /// </summary>
        public UnityEvent onClickClose { get; private set; }//CloseClose時、次ガチャ時

        public UnityEvent onClickOneMore { get; private set; }//次の10連ガチャ時
        public UnityEvent onClickAddGem { get; private set; }//ジェム購入ボタン押下時
        /// <summary>
        /// Forwarded from the grid frame's kill button, like onClickAddGem.
        /// </summary>
        public UnityEvent onClickKill { get; private set; }


        /// <summary>
        /// Windows of the calling screen; a non-continue run sets them invisible and non-clickable,
        /// and EndDirectionTask restores both.
        /// </summary>
        CanvasGroup[] backWindows { get; set; }

        PaidShop.GemData gemData { get; set; }
        PaidShop.AvatarPreviewPack previewPack { get; set; }

        /// <summary>
        /// Handed unchanged to each GachaDirectionGrid that DirectionTask creates.
        /// </summary>
        public Func<bool> isManagerBusy { private get; set; }


        public enum Result
        {
            OneMore = 0,
            Close = 1
        }
        /// <summary>
        /// Because of the Conditional attribute, calls to these empty hooks remain only in builds
        /// that define DEV_BUILD_ONLY.
        /// </summary>
        [System.Diagnostics.Conditional("DEV_BUILD_ONLY")]
        static void SetDebugValue(PaidShop.GachaPurchaseInfo info, ref DispData dispData)
        {

        }

        [System.Diagnostics.Conditional("DEV_BUILD_ONLY")]
        static void SetDebugValue(PaidShop.GachaProductObtain prize)
        {

        }

        /// <summary>
        /// AddComponent runs Awake immediately on the new active object, so the blind, events and
        /// movie player already exist before the three arguments are stored.
        /// </summary>
        public static GachaDirection Create( PaidShop.GemData gemData, PaidShop.AvatarPreviewPack previewPack, CanvasGroup[] backWindows)
        {
            var gachaDirection = new GameObject("Gacha Direction").AddComponent<GachaDirection>();
            gachaDirection.gemData = gemData;
            gachaDirection.previewPack = previewPack;
            gachaDirection.backWindows = backWindows;


            return gachaDirection;
        }

        /// <summary>
        /// Builds the per-instance helpers: a hidden full-screen blind on the background UI layer,
        /// the public events, both sound configs, the movie player and the render settings backup.
        /// </summary>
        private void Awake()
        {
            resultBGMConfig = new SoundConfig();

            resourcesTable = new CompactDictionary<string, GameObject>();

            backgroundImage = new GameObject("Blind").AddComponent<Image>();
            backgroundImage.rectTransform.anchorMin = Vector2.zero;
            backgroundImage.rectTransform.anchorMax = Vector2.one;
            // With anchors at 0 and 1 and a zero size delta, the image stretches exactly over its
            // parent layer; raycastTarget off lets clicks pass through.
            backgroundImage.rectTransform.sizeDelta = Vector2.zero;
            backgroundImage.rectTransform.SetParent(UGUI.UIManager.instance.GetLayer(Layer.BackGround), false);
            backgroundImage.raycastTarget = false;
            backgroundImage.gameObject.SetActive(false);

            onClickOneMore = new UnityEvent();
            onClickAddGem = new UnityEvent();
            onClickKill = new UnityEvent();

            backupConfig = new SoundConfig();
            backupConfig.Load();
            onClickClose = new UnityEvent();

            moviePlayer = MoviePlayerBase.Create();





            resultBGMConfig.bgmDataChanged += (bool mute, float volume) =>
            {
                if (resultBGM)
                {
                    resultBGM.volume = volume;
                }
            };

            resultBGMConfig.Load();

            backupRenderSetting = FindObjectOfType<SceneRenderSettings>();
        }

        /// <summary>
        /// Teardown: every registered path is released only when the manager still exists. The
        /// movie player is stopped and unloaded before the render settings are restored.
        /// DestroyResource then removes the windows and sounds. Reloading the global sound config
        /// replaces the BGM volume that FadeBGM wrote in memory with what Load reads.
        /// </summary>
        private void OnDestroy()
        {
            if (resourcesTable != null && AssetBundleManager.inst)
            {
                foreach (var path in resourcesTable.Keys)
                {
                    AssetBundleManager.inst.removeResource(path, true);
                }
                resourcesTable.Clear();
                resourcesTable = null;
            }

            if (moviePlayer != null)
            {
                moviePlayer.Stop();
                moviePlayer.Unload();

                if (backupRenderSetting != null)
                {
                    backupRenderSetting.ToRenderSettings();
                }

                Destroy(moviePlayer.gameObject);
            }

            DestroyResource();

            GameSystem.inst.soundConfig.Load();
        }


        /// <summary>
        /// Refreshes the gem and ticket counts on the result grid; does nothing before the grid
        /// exists or after it is destroyed.
        /// </summary>
        public void UpdateGem()
        {
            if (openWindow)
            {
                openWindow.frameArea.SetGem(gemData.gem, gemData.ticket);
            }
        }


        public void StartDirection(PaidShop.GachaPurchaseInfo info, DispData dispData)
        {
            this.info = info;
            StartCoroutine(DirectionTask(false, dispData));
        }

        /// <summary>
        /// Used for a follow-up draw: the fade-out, hiding of the back windows and global BGM fade
        /// are skipped because the earlier run left them in that state.
        /// </summary>
        public void StartContinueDirection(PaidShop.GachaPurchaseInfo info, DispData dispData)
        {
            this.info = info;
            StartCoroutine(DirectionTask(true, dispData));
        }


        /// <summary>
        /// Drives one presentation. The order matters: downloads start before the movie so they
        /// overlap playback, and the grid is created only after every download coroutine has
        /// finished.
        /// </summary>
        IEnumerator DirectionTask(bool isContinue, DispData dispData)
        {
            bool nextFlag = false;
            bool videoReady;

            Coroutine bgmTask = null;

            isDirectioning = true;

            // First run only: the screen fades to the color the blind will use, and the back
            // windows are made untouchable.
            if (!isContinue)
            {
                UGUI.FadeView.instance.SetColor(dispData.skipMovie ? Color.white : Color.black, false);
                yield return UGUI.FadeView.instance.FadeOutTask(0.4f);

                System.Array.ForEach(backWindows, window => {
                    window.alpha = 0;
                    window.blocksRaycasts = false;
                });//さわれなくする
            }

            // The blind matches the fade color so that hiding FadeView one frame later shows no
            // change on screen.
            backgroundImage.color = dispData.skipMovie ? Color.white : Color.black;
            backgroundImage.gameObject.SetActive(true);

            yield return null;

            UGUI.FadeView.instance.Hide();

            // Highest displayed rarity among the prizes; it selects the movie, cloud sound, appear
            // sound and result BGM.
            int dispRarity = SetReversalRarity(info);

            RegistResourcePath(info, dispRarity);
            // The handle is named bgmTask but waits for all downloads; it is awaited only after
            // the movie ends.
            bgmTask = StartCoroutine(DownloadResourceTask());//ダウンロードスタート

            videoReady = false;

            // Stays false when the movie is skipped or its load reports failure, which lets the
            // WaitUntil below pass at once.
            void onMovieReady(bool dest)
            {
                videoReady = dest;
            }

            if (!dispData.skipMovie)
            {
                yield return moviePlayer.Load(onMovieReady, GetMoviePath(dispRarity));
            }

            if (!isContinue)
            {
                // Global BGM is faded to silence over 0.4 s so the movie's own audio plays alone.
                yield return FadeBGM(GameSystem.inst.soundConfig, GameSystem.inst.soundConfig.bgmVolume, 0f, 0.4f);
            }

            nextFlag = false;

            // The skip panel lives on through the cloud stage, so a tap ends either the movie wait
            // or the cloud wait, whichever is current.
            movieWindow = DirectionSkipPanel.Create(() =>
            {
                nextFlag = true;
            });

            if (videoReady)
            {
                moviePlayer.OnPlayEnd = () =>
                {
                    nextFlag = true;
                };

                moviePlayer.Play();
                moviePlayer.SetVolume(backupConfig.isMuteBgm, backupConfig.bgmVolume);
            }

            // Continues once the movie ends, is skipped, or was never ready.
            yield return new WaitUntil(() => !videoReady || nextFlag);

            yield return bgmTask;

            // The end callback is cleared before the player is stopped and unloaded, so it no
            // longer holds nextFlag.
            moviePlayer.OnPlayEnd = null;
            moviePlayer.Stop();
            moviePlayer.Unload();

            backgroundImage.gameObject.SetActive(false);

            openWindow = GachaDirectionGrid.Create(resourcesTable, previewPack,
                gemData, dispData);
            openWindow.isManagerBusy = isManagerBusy;



            // Grid events are relayed to this object's public events; the continue relay is wired
            // only when continueOk is set.
            openWindow.onClickClose.AddListener(onClickClose.Invoke);
            if (dispData.continueOk)
            {
                openWindow.onClickContinue.AddListener(onClickOneMore.Invoke);
            }


            openWindow.frameArea.onClickAddGem.AddListener(onClickAddGem.Invoke);
            openWindow.frameArea.onClickKill.AddListener(onClickKill.Invoke);


            // May be null when the cloud prefab failed to load; GetEventTime then falls back to
            // the default.
            openWindow.cloudEffect = InstantiateFromResourceTable(GetCloudEffectPath(dispRarity));
            
            // First EventTime entry on the effect, otherwise 5 s; at 60 fps the loop below runs
            // about 300 frames.
            float cloudWaitSec = GetEventTime(openWindow.cloudEffect, DefaultCloudWaitSec);

            cloudSe = PlayAudio(GetCloudSE(dispRarity), GameSystem.inst.uiSoundConfig.isMuteUi, GameSystem.inst.uiSoundConfig.uiVolume);

            openWindow.backgroundObject = InstantiateFromResourceTable(GetResultBackMoviePath(dispRarity));


            // Only a run that skips both movie and opening starts with the wait already finished;
            // otherwise a skip tap or the timer reaching zero ends it.
            nextFlag = dispData.skipOpen && dispData.skipMovie;
            while (!nextFlag && cloudWaitSec > 0f)
            {
                yield return null;
                cloudWaitSec -= Time.deltaTime;
            }

            // Time left over means the wait was cut short: the cloud animations go to
            // CommonUtil.SeekToAnimations, the cloud sound stops, and one frame passes before
            // results appear.
            if (cloudWaitSec > 0f)
            {
                if (openWindow.cloudEffect)
                {
                    var animations = openWindow.cloudEffect.GetComponentsInChildren<Animation>(true);
                    CommonUtil.SeekToAnimations(animations);
                }

                if (cloudSe)
                {
                    cloudSe.Stop();
                }

                yield return null;
            }

            if (movieWindow)
            {
                Destroy(movieWindow.gameObject);
            }

            openWindow.SetInfo(info, dispData.skipOpen);

            // Reloaded on every run because an earlier EndDirectionTask faded this config's
            // in-memory volume to zero.
            resultBGMConfig.Load();

            appearSe = PlayAudio(GetAppearSE(dispRarity), GameSystem.inst.uiSoundConfig.isMuteUi, GameSystem.inst.uiSoundConfig.uiVolume);

            // Passes immediately when no appear sound was created.
            yield return new WaitWhile(() => appearSe && appearSe.isPlaying);

            // The grid may already be destroyed by EndDirectionTask or SleepDirectionTask during
            // the wait; the result BGM is then not started.
            if (!openWindow)
            {
                yield break;
            }

            resultBGM = PlayAudio(GetResultBGM(dispRarity), resultBGMConfig.isMuteBgm, resultBGMConfig.bgmVolume);
        }

        /// <summary>
        /// Each object is checked before destruction and the field cleared, so this can run from
        /// the end or sleep task and again from OnDestroy.
        /// </summary>
        void DestroyResource()
        {


            if (movieWindow)
            {
                Destroy(movieWindow.gameObject);
                movieWindow = null;
            }

            if (openWindow)
            {
                Destroy(openWindow.gameObject);
                openWindow = null;
            }



            if (cloudSe)
            {
                Destroy(cloudSe.gameObject);
                cloudSe = null;
            }

            if (appearSe)
            {
                Destroy(appearSe.gameObject);
                appearSe = null;
            }



            if (resultBGM)
            {
                Destroy(resultBGM.gameObject);
                resultBGM = null;
            }
        }




        /// <summary>
        /// Returns null when the path's prefab never loaded, so callers must handle a missing
        /// effect or sound.
        /// </summary>
        GameObject InstantiateFromResourceTable(string resourceTableKey)
        {
            var prefab = resourcesTable[resourceTableKey];

            if (!prefab)
            {
                return null;
            }


            return Instantiate(prefab);
        }

        /// <summary>
        /// Listeners are detached first so clicks during the fade raise nothing. The result BGM and
        /// the screen fade out together over 0.4 s. The back windows are then restored and the
        /// objects destroyed. Finally the global BGM, left at zero by the start fade, rises back to
        /// the backed-up volume while the screen fades in.
        /// </summary>
        public IEnumerator EndDirectionTask()
        {
            Coroutine bgmCoroutine = null;

            if (openWindow)
            {
                openWindow.frameArea.onClickAddGem.RemoveAllListeners();
                openWindow.frameArea.onClickKill.RemoveAllListeners();
                openWindow.onClickClose.RemoveAllListeners();
                openWindow.onClickContinue.RemoveAllListeners();
            }

            bgmCoroutine = StartCoroutine(FadeBGM(resultBGMConfig, resultBGMConfig.bgmVolume, 0f, 0.4f));
            yield return UGUI.FadeView.instance.FadeOutTask(0.4f);

            yield return bgmCoroutine;

            System.Array.ForEach(backWindows, window => {
                window.alpha = 1;
                window.blocksRaycasts = true;
            });//さわれるように

            DestroyResource();

            bgmCoroutine = StartCoroutine(FadeBGM(GameSystem.inst.soundConfig, GameSystem.inst.soundConfig.bgmVolume, backupConfig.bgmVolume, 0.4f));
            yield return UGUI.FadeView.instance.FadeInTask(0.4f);

            yield return bgmCoroutine;


            isDirectioning = false;
        }

        /// <summary>
        /// Like EndDirectionTask but stops at a faded-out screen: back windows stay hidden, no BGM
        /// is restored and isDirectioning stays true.
        /// </summary>
        public IEnumerator SleepDirectionTask()
        {
            if (openWindow)
            {
                openWindow.frameArea.onClickAddGem.RemoveAllListeners();
                openWindow.frameArea.onClickKill.RemoveAllListeners();
                openWindow.onClickClose.RemoveAllListeners();
                openWindow.onClickContinue.RemoveAllListeners();
            }

            yield return UGUI.FadeView.instance.FadeOutTask(0.4f);

            DestroyResource();
        }


        /// <summary>
        /// Expects the prefab to carry an AudioSource; returns null when nothing was instantiated.
        /// </summary>
        AudioSource PlayAudio(string name, bool mute, float volume)
        {

            var audioObject = InstantiateFromResourceTable(name);
            if (audioObject)
            {
                var audioSource = audioObject.GetComponent<AudioSource>();
                audioSource.mute = mute;
                audioSource.volume = volume;
                audioSource.Play();

                return audioSource;
            }


            return null;
        }


        /// <summary>
        /// Writes the interpolated volume into the config every frame. With duration 0.4 and 0.1 s
        /// frames the volume goes through 25, 50, 75 and 100 percent. One more pass clamps past the
        /// end, and the final line writes the exact end value.
        /// </summary>
        IEnumerator FadeBGM(SoundConfig soundConfig, float start, float end, float duration = 0.4f)
        {
            float timer = 0;

            while (timer <= duration)
            {
                timer += Time.deltaTime;
                soundConfig.bgmVolume = Mathf.Lerp(start, end, timer / duration);
                yield return null;
            }


            soundConfig.bgmVolume = end;
        }



        /// <summary>
        /// Gives each prize a displayed rarity and returns the highest, or 0 for an empty list. For
        /// example, rares 0, 2, 1 with the SR shown as R give display values 0, 1, 1 and a result
        /// of 1.
        /// </summary>
        int SetReversalRarity(PaidShop.GachaPurchaseInfo info)//該当の景品にリバーサル表示を仕込む
        {
            int dispMaxRarity = 0;

            for (int i = 0; i < info.gacha_prize.Count; i++)
            {
                var prize = info.gacha_prize[i];
                prize.dispRare = GetDispRare(prize.rare);

                dispMaxRarity = Mathf.Max(dispMaxRarity, prize.dispRare);
            }



            return dispMaxRarity;
        }


        /// <summary>
        /// Registers only the paths this draw can use: shared effects chosen by the highest
        /// displayed rarity, and open, flash, sound and backside effects chosen per prize.
        /// </summary>
        void RegistResourcePath(PaidShop.GachaPurchaseInfo info, int dispMaxRarity)
        {

            DictionaryExtension.AddUnique(resourcesTable, GetResultBackMoviePath(dispMaxRarity));
            DictionaryExtension.AddUnique(resourcesTable, GetCloudEffectPath(dispMaxRarity));


            for (int i = 0; i < info.gacha_prize.Count; i++)
            {
                var prize = info.gacha_prize[i];

                DictionaryExtension.AddUnique(resourcesTable, GetOpenEffectPath(prize.rare, prize.dispRare));
                DictionaryExtension.AddUnique(resourcesTable, GetFlashEffectPath(prize.rare, prize.dispRare));

                DictionaryExtension.AddUnique(resourcesTable, GetOpenSE(prize.rare, prize.dispRare));


                if (prize.dispRare != prize.rare)//昇格演出
                {
                    DictionaryExtension.AddUnique(resourcesTable, GetReversalBacksideEffectPath(prize.dispRare));
                }
                else
                {
                    DictionaryExtension.AddUnique(resourcesTable, GetBacksideEffectPath(prize.dispRare));
                }
            }



            DictionaryExtension.AddUnique(resourcesTable, GetCloudSE(dispMaxRarity));
            DictionaryExtension.AddUnique(resourcesTable, GetAppearSE(dispMaxRarity));





            DictionaryExtension.AddUnique(resourcesTable, GetResultBGM(dispMaxRarity));
            
        }

        /// <summary>
        /// Registers a fixed set of common paths and downloads them before any draw, so later runs
        /// find those prefabs already in resourcesTable.
        /// </summary>
        public IEnumerator StartPreloadResource()
        {
            var shareList = GetPreLoadPathList();

            for (int i = 0; i < shareList.Count; i++)
            {
                DictionaryExtension.AddUnique(resourcesTable, shareList[i]);
            }


            yield return DownloadResourceTask();
        }


        /// <summary>
        /// Starts one download per non-empty path, then waits for each in turn, so the total time
        /// is that of the slowest download. The callback writes only when the component still
        /// exists and an asset arrived, and a failed load leaves the entry as it was.
        /// </summary>
        IEnumerator DownloadResourceTask()
        {
            var downloadTaskList = new List<Coroutine>();

            foreach (var pair in resourcesTable) {

                var path = pair.Key;
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }


                downloadTaskList.Add(StartCoroutine(AssetBundleManager.inst.getAssetAsync<GameObject>(path, 
                    (string error, UnityEngine.Object asset) => {

                        if (this && asset) {
                            resourcesTable[path] = (GameObject)asset;
                        }
                }, false)));

            }

            foreach (var downloadCoroutine in downloadTaskList)
            {
                yield return downloadCoroutine;
            }
        }


        /// <summary>
        /// Any value outside the three rarities falls back to the N movie.
        /// </summary>
        public static string GetMoviePath(int rarity)
        {
            switch (rarity)
            {
                default: return "Gacha1/gacha_1_n";
                case RarityN: return "Gacha1/gacha_1_n";
                case RarityR: return "Gacha1/gacha_1_r";
                case RaritySR: return "Gacha1/gacha_1_sr";
            }
        }

        public static string GetBacksideEffectPath(int rarity)
        {
            switch (rarity)
            {
                default: return "CommonEffect/GachaReSkin_GlowLamp01_A";
                case RarityN: return "CommonEffect/GachaReSkin_GlowLamp01_A";
                case RarityR: return "CommonEffect/GachaReSkin_GlowLamp01_A";
                case RaritySR: return "CommonEffect/GachaReSkin_GlowLamp03_A";
            }
        }

        public static string GetReversalBacksideEffectPath(int dispRarity)
        {
            return "CommonEffect/GachaReSkin_GlowLamp04_B";
        }

        /// <summary>
        /// A prize shown lower than its real rarity always gets the SR open effect, revealing its
        /// true tier.
        /// </summary>
        public static string GetOpenEffectPath(int rarity, int dispRarity)
        {
            if (rarity != dispRarity)
            {
                return "GachaEffectOpen/Effect_Open_Other_SR";
            }
            else
            {
                switch (dispRarity)
                {
                    default: return "GachaEffectOpen/Effect_Open_Other_N";
                    case RarityN: return "GachaEffectOpen/Effect_Open_Other_N";
                    case RarityR: return "GachaEffectOpen/Effect_Open_Other_R";
                    case RaritySR: return "GachaEffectOpen/Effect_Open_Other_SR";
                }
            }
        }

        public static string GetFlashEffectPath(int rarity, int dispRarity)
        {
            if (rarity == dispRarity)
            {
                return "GachaEffectFlash/Effect_Flash_Normal";
            }
            else
            {
                return "GachaEffectFlash/Effect_Flash_Revesal";
            }
        }

        public static string GetCloudEffectPath(int rarity)
        {
            return "GachaEffectCloud/Effect_Cloud";
        }

        public static string GetResultBackMoviePath(int rarity)
        {
            return "GachaEffectResultMovie/Gacha_Result_Movie";
        }

        /// <summary>
        /// Returns an empty path while UI sound is muted; DownloadResourceTask skips empty paths,
        /// so nothing is loaded for it.
        /// </summary>
        public static string GetCloudSE(int rarity)
        {
            return GameSystem.inst.uiSoundConfig.isMuteUi ? string.Empty : "CommonEffect/Sound_Cloud";
        }

        public static string GetAppearSE(int rarity)
        {
            return GameSystem.inst.uiSoundConfig.isMuteUi ? string.Empty : "CommonEffect/Sound_text";
        }

        public static string GetOpenSE(int rarity, int dispRarity)
        {
            if (GameSystem.inst.uiSoundConfig.isMuteUi == true)
            {
                return string.Empty;
            }

            if (rarity == dispRarity)
            {
                return "CommonEffect/Sound_Result";
            }
            else
            {
                return "CommonEffect/Sound_Result_SR";
            }
        }
        /// <summary>
        /// Checks the global BGM mute, not resultBGMConfig, when choosing whether a path is
        /// returned.
        /// </summary>
        public static string GetResultBGM(int rarity)
        {
            return GameSystem.inst.soundConfig.isMuteBgm ? string.Empty : "Gacha1/gacha_1_result";
        }



        /// <summary>
        /// Covers both the matching and reversal variants; for example GetFlashEffectPath(2, 0)
        /// yields the reversal flash and GetOpenEffectPath(2, 0) the SR open effect.
        /// </summary>
        public static List<string> GetPreLoadPathList()
        {
            List<string> pathList = new List<string>();

            var bgmMute = GameSystem.inst.soundConfig.isMuteBgm;
            var seMute = GameSystem.inst.uiSoundConfig.isMuteUi;

            pathList.AddUnique(GetFlashEffectPath(0, 0));
            pathList.AddUnique(GetFlashEffectPath(2, 0));

            pathList.AddUnique(GetBacksideEffectPath(0));
            pathList.AddUnique(GetBacksideEffectPath(1));
            pathList.AddUnique(GetBacksideEffectPath(2));
            pathList.AddUnique(GetReversalBacksideEffectPath(0));

            pathList.AddUnique(GetCloudEffectPath(0));
            pathList.AddUnique(GetOpenEffectPath(0, 0));
            pathList.AddUnique(GetOpenEffectPath(1, 1));
            pathList.AddUnique(GetOpenEffectPath(2, 0));
            pathList.AddUnique(GetOpenEffectPath(2, 2));


            pathList.AddUnique(GetOpenSE(0,0));
            pathList.AddUnique(GetOpenSE(2, 0));

            pathList.AddUnique(GetCloudSE(0));

            pathList.AddUnique(GetResultBackMoviePath(0));
            pathList.AddUnique(GetResultBGM(0));

            return pathList;
        }

        /// <summary>
        /// Prizes shown below their real rarity wait an extra second before their name appears.
        /// </summary>
        public static float GetNameDispWait(int rarity, int dispRarity)
        {


            if (rarity == dispRarity)
            {
                return 0;
            }

            return 1f;
        }

        /// <summary>
        /// Only SR can be shown lower. Random.value in 0 to 1 below 0.08 gives N (8 percent), below
        /// 0.23 gives R (15 percent), and otherwise SR remains (77 percent).
        /// </summary>
        public static int GetDispRare(int rarity)
        {


            if (rarity != RaritySR)
            {
                return rarity;
            }


            var value = UnityEngine.Random.value;

            var nRate = 0.08f;

            if (value < nRate)
            {
                return RarityN;
            }
            
            var rRate = nRate + 0.15f;

            if (value < rRate)
            {
                return RarityR;
            }

            return rarity;
        }

        

        /// <summary>
        /// Expects a Canvas on the object itself; the enum value becomes the sorting order.
        /// </summary>
        public static void SetCanvasSortingOrder(GameObject obj, OrderLayer layer)
        {
            if (obj)
            {
                var canvas = obj.GetComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingOrder = (int)layer;
            }
        }

        /// <summary>
        /// Includes inactive child renderers so effects enabled later keep the same order.
        /// </summary>
        public static void SetSortingOrder(GameObject obj, OrderLayer layer)
        {
            if (obj)
            {
                var renderers = obj.GetComponentsInChildren<Renderer>(true);
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sortingOrder = (int)layer;
                }
            }
        }

        /// <summary>
        /// Consecutive values from -6: CloudEffect -5, BackEffect -4, Canvas -3, FrontEffect -2 and
        /// FlashEffect -1, so later members draw on top.
        /// </summary>
        public enum OrderLayer
        {
            BackgroundMap = -6,
            CloudEffect,
            BackEffect,
            Canvas,
            FrontEffect,
            FlashEffect
        }

        /// <summary>
        /// Without a key the first element's time is returned; with a key, the first element whose
        /// name matches. A missing object, component or match, or an empty element array, yields
        /// defaultTime.
        /// </summary>
        public static float GetEventTime(GameObject gameObject, float defaultTime, string key = null)
        {
            if (!gameObject)
            {
                return defaultTime;
            }

            var slowMedium = gameObject.GetComponentInChildren<EventTime>();
            if (slowMedium == null)
            {
                return defaultTime;
            }

            var elements = slowMedium.eventElements;
            for (int i = 0; i < elements.Length; i++)
            {
                if (string.IsNullOrEmpty(key))
                {
                    return elements[i].time;
                }
                else if (elements[i].name == key)
                {
                    return elements[i].time;
                }
            }

            return defaultTime;
        }

    }
}
