/*
 * Loads shop images by path one at a time, first from a local cache file and otherwise by a web
 * download that is halved in size and saved to the cache. Each loaded texture is shared among
 * callers through a reference count. RequestImage returns a cached texture at once, joins a load
 * already running or queued, or queues a new entry ordered by image type. Update starts the queue
 * head whenever no load runs and raises onLoadStateChanged when that busy state flips, while
 * CancelRequestImage undoes one request and frees a texture once no user is left.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PaidShop
{
    public partial class PaidShopImageManager : MonoBehaviour
    {
        /// <summary>
        /// Format string filled with the web resource base URL, the language code and the
        /// directory-prefixed file name to build the download URL.
        /// </summary>
        private readonly string WEB_RES_PATH_FORMAT = Module.gwl<string>(4056925135u);
        /// <summary>
        /// Directory prefixes chosen by image type; each is joined to the path for both the
        /// download URL and the cache file name.
        /// </summary>
        private readonly string ICON_DIRECTORY = Module.gwm<string>(1440700943u);
        private readonly string CATEGORY_DIRECTORY = Module.gwl<string>(1224059260u);
        private readonly string BANNER_DIRECTORY = Module.gwn<string>(2988110190u);

        [Serializable]
        public class LoadStateChangeEvent : UnityEvent<bool> { }

        /// <summary>
        /// Raised with true when a load begins and false when none is running, as detected in
        /// Update.
        /// </summary>
        private LoadStateChangeEvent _onLoadStateChanged = new LoadStateChangeEvent();
        public virtual LoadStateChangeEvent onLoadStateChanged { get { return _onLoadStateChanged; } }

        /// <summary>
        /// Finished images keyed by path; an entry stays until its reference count drops below one
        /// in CancelRequestImage.
        /// </summary>
        private CompactDictionary<string, PaidShopImageInfo> loadedImage
        {
            get;
            set;
        }

        /// <summary>
        /// Pending loads in start order; RequestImage keeps Category entries ahead of the rest and
        /// Banner entries ahead of Icon entries.
        /// </summary>
        private List<PaidShopImageInfo> reserveQueueList
        {
            get;
            set;
        }

        /// <summary>
        /// The entry whose coroutine is running, or null when idle.
        /// </summary>
        private PaidShopImageInfo loadingInfo
        {
            get;
            set;
        }

        public bool isLoading
        {
            get;
            private set;
        }

        void Awake()
        {
            loadedImage = new CompactDictionary<string, PaidShopImageInfo>();
            reserveQueueList = new List<PaidShopImageInfo>();
            isLoading = false;
        }

        void Update()
        {
            // Waiting for loadingInfo to be null serialises the downloads, taking the oldest entry
            // at the queue head.
            if (loadingInfo == null && reserveQueueList.Count > 0)
            {
                PaidShopImageInfo reserveInfo = reserveQueueList[0];
                reserveQueueList.RemoveAt(0);

                CommonUtilBase.StartCoroutine(GetAcShopImg(reserveInfo, SceneManager.inst.UseImageLowQuality));
            }

            // The event fires only on a change, so listeners get one call per start or end of
            // activity rather than one per frame.
            bool loading = loadingInfo != null;
            if (isLoading != loading)
            {
                isLoading = loading;
                onLoadStateChanged.Invoke(isLoading);
            }
        }

        void OnDestroy()
        {
            // Destroys the textures of finished images; queued or running entries have none stored
            // yet.
            foreach(PaidShopImageInfo loadedImageInfo in loadedImage.Values)
            {
                if (loadedImageInfo.texture)
                {
                    Destroy(loadedImageInfo.texture);
                }
            }
        }

        public void RequestImage(UnityAction<Texture2D> resultAction, PaidShopImageInfo.ImageType type, string path)
        {
            PaidShopImageInfo info = null;

            if (string.IsNullOrEmpty(path))
            {
                resultAction(null);
                return;
            }

            // A cached image is handed back synchronously and counted as one more user.
            if (loadedImage.TryGetValue(path, out info))
            {
                resultAction(info.texture);
                info.refCount++;
                return;
            }

            // Requests for a path already loading or queued share one entry: the callback joins
            // its listeners and its count rises, so the image is fetched once.
            if (loadingInfo != null && loadingInfo.path == path)
            {
                loadingInfo.onLoadFinish.AddListener(resultAction);
                loadingInfo.refCount++;
                return;
            }

            info = reserveQueueList.Find((imageInfo)=> { return imageInfo.path == path; } );
            if (info != null)
            {
                info.onLoadFinish.AddListener(resultAction);
                info.refCount++;
                return;
            }

            info = new PaidShopImageInfo();
            info.refCount = 1;
            info.type = type;
            info.path = path;
            info.onLoadFinish.AddListener(resultAction);

            // Category goes before the first non-Category entry; e.g. queue [Category, Banner,
            // Icon] receives a new Category at index 1, behind existing categories but ahead of
            // the others.
            if (type == PaidShopImageInfo.ImageType.Category)
            {
                int reserveQueueIndex = -1;

                for (int i = 0; i < reserveQueueList.Count; i++)
                {
                    if (reserveQueueList[i].type != PaidShopImageInfo.ImageType.Category)
                    {
                        reserveQueueIndex = i;
                        break;
                    }
                }

                if (reserveQueueIndex >= 0)
                {
                    reserveQueueList.Insert(reserveQueueIndex, info);
                }
                else
                {
                    reserveQueueList.Add(info);
                }
            }
            else if (type == PaidShopImageInfo.ImageType.Banner)
            {
                // Banner goes before the first Icon, so in [Category, Banner, Icon] a new Banner
                // lands at index 2; with no Icon queued it is appended.
                int reservePriorityQueueIndex = -1;

                for (int i = 0; i < reserveQueueList.Count; i++)
                {
                    if (reserveQueueList[i].type == PaidShopImageInfo.ImageType.Icon)
                    {
                        reservePriorityQueueIndex = i;
                        break;
                    }
                }

                if (reservePriorityQueueIndex >= 0)
                {
                    reserveQueueList.Insert(reservePriorityQueueIndex, info);
                }
                else
                {
                    reserveQueueList.Add(info);
                }
            }
            else
            {
                // Icon and any other type join the end of the queue.
                reserveQueueList.Add(info);
            }
        }

        /// <summary>
        /// Reverses one RequestImage call for the path, looking in the running entry, then the
        /// queue, then the cache; the type argument is not consulted.
        /// </summary>
        public void CancelRequestImage(UnityAction<Texture2D> cancelAction, PaidShopImageInfo.ImageType type, string path)
        {
            PaidShopImageInfo info = null;

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // For the running load only the listener and count are removed; the entry is left to
            // finish.
            if (loadingInfo != null && loadingInfo.path == path)
            {
                loadingInfo.onLoadFinish.RemoveListener(cancelAction);
                loadingInfo.refCount--;
                return;
            }

            info = reserveQueueList.Find((imageInfo) => { return imageInfo.path == path; });
            if (info != null)
            {
                info.onLoadFinish.RemoveListener(cancelAction);
                info.refCount--;

                // A queued entry with no remaining users is dropped before it is ever fetched.
                if (info.refCount < 1)
                {
                    reserveQueueList.Remove(info);
                }
                return;
            }

            if (loadedImage.TryGetValue(path, out info))
            {
                info.refCount--;

                // The last user of a cached image frees it: the entry is removed and its texture
                // destroyed.
                if (info.refCount < 1)
                {
                    loadedImage.Remove(path);
                    Destroy(info.texture);
                    info.texture = null;
                }
                return;
            }
        }

        /// <summary>
        /// Performs one load for info and passes the result to its listeners; islow appends a
        /// suffix to the cache file name only, so the two quality settings keep separate cache
        /// files while sharing one download URL.
        /// </summary>
        private IEnumerator GetAcShopImg(PaidShopImageInfo info, bool islow)
        {
            loadingInfo = info;
            string filename = islow ? Module.gwm<string>(345273706u) : string.Empty;
            string fileName = null;
            string imageUrl = null;
            switch (info.type)
            {
                case PaidShopImageInfo.ImageType.Icon:
                    {
                        fileName = ICON_DIRECTORY + info.path;
                    }
                    break;
                case PaidShopImageInfo.ImageType.Banner:
                    {
                        fileName = BANNER_DIRECTORY + info.path;
                    }
                    break;
                case PaidShopImageInfo.ImageType.Category:
                    {
                        fileName = CATEGORY_DIRECTORY + info.path;
                    }
                    break;
            }
            imageUrl = string.Format(WEB_RES_PATH_FORMAT,
                        GameConstants.WebResURL,
                        PaidShopUtil.LanguageEndCode,
                        fileName);

            // The local cache is tried first; a download happens only when it gives no texture.
            Texture2D resultTex = PaidShopUtil.LoadImage(PaidShopUtil.imageCacheRootPath + fileName + filename);
            if (!resultTex)
            {
                string wwwError = null;
                // The callback stores the error and texture in locals that are read after the
                // yield.
                yield return WWWUtil.LoadWWW((error, tex) => 
                {
                    wwwError = error;
                    resultTex = tex;
                }
                , imageUrl, new byte[1], new Dictionary<string, string> { { Module.gwn<string>(2414573518u), Module.gwm<string>(144675795u) } }, 5.0f);

                if (wwwError != null)
                {
                    // ダウンロードエラー時は後続の画像取得を待たせずに処理を終了させる
                    loadingInfo = null;
                    info.onLoadFinish.Invoke(resultTex);
                    yield break;
                }
                else
                {
                    // Downloads are halved in each dimension, rounding up, before caching; e.g.
                    // 301x200 becomes 151x100.
                    UGUI.UIUtil.ResizeTexture(resultTex, Mathf.CeilToInt(resultTex.width * 0.5f), Mathf.CeilToInt(resultTex.height * 0.5f));
                }

                // Saved so later loads of this path take the cache branch.
                PaidShopUtil.SaveImage(resultTex, PaidShopUtil.imageCacheRootPath + fileName + filename);
            }
            // Stored before the listeners run, so a RequestImage for this path made from a
            // callback finds it.
            loadedImage[info.path] = info;

            info.texture = resultTex;

            // Cleared before invoking so Update can start the next queued entry.
            loadingInfo = null;
            info.onLoadFinish.Invoke(resultTex);

            // Listeners are cleared only after a real texture was delivered.
            if (resultTex)
            {
                info.onLoadFinish.RemoveAllListeners();
            }
        }
    }
}
