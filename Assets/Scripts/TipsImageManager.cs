/*
 * A coroutine that delivers a texture through a callback and caches downloaded images under the
 * persistent data folder. On a cache hit the stored bytes are decoded locally. On a miss the image
 * is downloaded from the current resource server, the raw bytes are written to disk and the
 * downloaded texture is passed on. An empty path or a download error passes null instead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// 主人の暇つぶし画像の管理クラス.
/// 毎回DLしないようにキャッシュに保存するように変更.
/// </summary>
public class TipsImageManager
{
    /// <summary>
    /// 画像のロードを行う.
    /// ロード処理が終わった時に戻り値のロード完了を通知するのとは別に
    /// コールバックでもデータを通知する.
    /// </summary>
    /// <returns>ロード完了通知用アクション</returns>
    /// <param name="dst">ダウンロードが完了した時に呼ばれるコールバック.失敗した場合はnullが渡される.</param>
    /// <param name="resource_path">リソースまでのパス.</param>
    public IEnumerator LoadImage(Action<Texture2D> dst, string resource_path)
    {
        string dir_path = Application.persistentDataPath + "/" + resource_path;
        // The cache file sits in a folder named after the whole resource path. For example,
        // "tips/a.png" becomes <persistent>/tips/a.png/a.png.
        string file_name = dir_path + "/" + Path.GetFileName(resource_path);
        string data_path = ServerInfo.currentServerInfo.ResourceServerUrl + resource_path;
        if (string.IsNullOrEmpty(resource_path))
        {
            dst(null);
            yield break;
        }

        if (Directory.Exists(dir_path) == false)
        {
            Directory.CreateDirectory(dir_path);
        }
        
        if (File.Exists(file_name) == false)
        {
            WWW result = new WWW(data_path);
            yield return result;
            if (string.IsNullOrEmpty(result.error) == false)
            {
                dst(null);
                yield break;
            }

            File.WriteAllBytes(file_name, result.bytes);
            dst(result.textureNonReadable);
            yield break;
        }

        byte[] data = File.ReadAllBytes(file_name);

        // The 2x2 size is only a starting point, since LoadImage resizes the texture to the
        // decoded image. Compress(false) uses the lower-quality mode, and Apply(true, true) builds
        // mipmaps and drops the CPU-side copy.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(data);
        tex.Compress(false);
        tex.Apply(true, true);
        dst(tex);
    }
}
