/*
 * Keeps a copy of the scene's fog, ambient light, skybox, halo and flare values and pushes them
 * into Unity's global RenderSettings twice, once in Awake and again in Start. The most recently
 * awakened instance is exposed through a static reference, which GetEnvTex uses to hand out the
 * environment texture. FromRenderSettings and ToRenderSettings copy values in either direction on
 * demand. The light layout, rotation, environment map number and post-effect fields are only
 * stored on the component. Of these, only the environment map is acted on in this class.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

// Unity 設定値保持用クラス
// 読み込みタイミングによって設定復帰しない不具合回避対応

// Render Settings の設定を保持しておくクラスです
public class SceneRenderSettings : MonoBehaviour
{
    /// <summary>
    /// envMapNo fills the {0} placeholder, so number 2 gives the resource path
    /// "avatar/base/Texture/EnvMap2".
    /// </summary>
    const string EnvMapPath = "avatar/base/Texture/EnvMap{0}";

    // 静的な参照
    public static SceneRenderSettings inst;

    // 設定値
    public bool fog = false;
    public Color fogColor = new Color(0.5019608f, 0.5019608f, 0.5019608f, 1f);
    public FogMode fogMode = FogMode.ExponentialSquared;
    public float fogDensity = 0.01f;
    public float fogStartDistance = 0f;
    public float fogEndDistance = 300f;
    public Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    public Material skybox = null;
    public float haloStrength = 0.5f;
    public float flareStrength = 1f;
    // クライアントだけのパラメーター
    // ライティング設定値：平行光源スロット番号
    public int lightLayoutNo = 0;
    public float lightRotation = 0;
    public Texture envMapTex = null;
    public int envMapNo = 0;

    // PostEffect 設定値
    public bool bloomNotUsed;
    public float bloomThreshold = 0.5f;
    public float bloomIntensity = 1f;
    public float dofFocalSize = 1.2f;
    public float dofAperture = 0.68f;

    void Awake()
    {
        // Each later Awake replaces this reference, so the last awakened instance is the one
        // GetEnvTex reads from.
        inst = this;

        // 起動早い時に設定しちゃう
        SetRenderSettings();
    }

    // 初期化
    void Start()
    {
        // 最終タイミングでもやる
        SetRenderSettings();

        // EnvMap は特殊なので、特別に変更をかけてあげる
        SetEnvMap();
    }

    // 各パラメーターをRenderSettings に再反映して、影響させる
    private void SetRenderSettings()
    {
        // Fog
        RenderSettings.fog = this.fog;
        RenderSettings.fogColor = this.fogColor;
        RenderSettings.fogMode = this.fogMode;
        RenderSettings.fogDensity = this.fogDensity;
        RenderSettings.fogStartDistance = this.fogStartDistance;
        RenderSettings.fogEndDistance = this.fogEndDistance;
        RenderSettings.ambientLight = this.ambientLight;
        RenderSettings.skybox = this.skybox;

        RenderSettings.haloStrength = this.haloStrength;
        RenderSettings.flareStrength = this.flareStrength;

    }

    // 各パラメーターをRenderSettings から取り込んでくる
    public void FromRenderSettings()
    {
        this.fog = RenderSettings.fog;
        this.fogColor = RenderSettings.fogColor;
        this.fogMode = RenderSettings.fogMode;
        this.fogDensity = RenderSettings.fogDensity;
        this.fogStartDistance = RenderSettings.fogStartDistance;
        this.fogEndDistance = RenderSettings.fogEndDistance;
        this.ambientLight = RenderSettings.ambientLight;
        this.skybox = RenderSettings.skybox;
        this.haloStrength = RenderSettings.haloStrength;
        this.flareStrength = RenderSettings.flareStrength;
    }


    /// <summary>
    /// Makes the same assignments as SetRenderSettings but is public, so callers can reapply values
    /// after changing the fields at runtime.
    /// </summary>
    public void ToRenderSettings()
    {
        // Fog
        RenderSettings.fog = this.fog;
        RenderSettings.fogColor = this.fogColor;
        RenderSettings.fogMode = this.fogMode;
        RenderSettings.fogDensity = this.fogDensity;
        RenderSettings.fogStartDistance = this.fogStartDistance;
        RenderSettings.fogEndDistance = this.fogEndDistance;
        RenderSettings.ambientLight = this.ambientLight;
        RenderSettings.skybox = this.skybox;

        RenderSettings.haloStrength = this.haloStrength;
        RenderSettings.flareStrength = this.flareStrength;
    }


    // 寿命終わり
    void OnDestroy()
    {
        // The check keeps a newer instance's reference intact when an older instance is destroyed
        // after it.
        if (inst == this)
        {
            inst = null;
        }
    }

    public void SetEnvMap()
    {
        // A texture already assigned to envMapTex takes priority. Loading from Resources happens
        // only when the field is empty, and if no asset exists at the path the field stays null.
        if (envMapTex == null)
        {
            string path = string.Format(EnvMapPath, envMapNo);
            envMapTex = Resources.Load<Texture>(path);
        }
    }

    /// <summary>
    /// Returns null when no instance is registered, and also when the registered instance has no
    /// environment texture.
    /// </summary>
    public static Texture GetEnvTex()
    {
        if (inst != null)
        {
            return inst.envMapTex;
        }
        return null;
    }
}
