/*
 * Fades non-main characters as the main camera comes close, and for monsters can swap their mesh
 * and particle shaders to transparent variants so the fade is visible. LateUpdate scales the alpha
 * set through SetAlpha by horizontal camera distance and hands it to LateUpdateAlpha.
 * LateUpdateAlpha converts and tints renderers through lazily built RendererMaterialController
 * caches, or resets them once the alpha returns to opaque. Shader lookups and the const-data
 * switch are cached in static fields shared by every instance. Init must run before anything that
 * reads the controller, and TerminateMaterialController drops the renderer caches so they rebuild
 * on the next fade.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using UnityEngine;
using PlayerType = GameConstants.PlayerType;

public partial class FieldPlayer : MonoBehaviour {

    public PlayerType playerType;
    public string playerName = string.Empty;
    public int guildNo {get; set;}
    public int alliNo {get; set;}
    public GameConstants.TeamType teamType;
    public int playerNo = 0;
    public SeatNo ownerSeatId = 0;
    public bool force_send_collision = false;
    public float tall = 1.9f;

    public SeatNo SeatId { get { return fldPlCtrl.seatId; } }
    public FieldPlayerController FieldPlayerCtrl {
        get { return fldPlCtrl; }
    }

    /// <summary>
    /// Set only by Init; SeatId and most forwarding methods read it without a null check.
    /// </summary>
    FieldPlayerController fldPlCtrl = null;
    /// <summary>
    /// Looks the controller up on this same GameObject, so it stays null if none is attached there.
    /// </summary>
    public void Init(PlayerType plType, GameConstants.TeamType teamType) {

        playerType = plType;
        this.teamType = teamType;
        fldPlCtrl = GetComponent<FieldPlayerController>();
    }

    /// <summary>
    /// Player-controller path: always marks this as the main player on TeamA, which also makes
    /// LateUpdate skip fading it.
    /// </summary>
    public void Init(PlayerController plCtrl) {
        playerType = PlayerType.MainPlayer;
        teamType = GameConstants.TeamType.TeamA;
        fldPlCtrl = plCtrl;
    }

    public bool IsAppersSkill() {
        return fldPlCtrl.IsAppersSkill();
    }

    public SkillElement UsingSkillElement() {
        return fldPlCtrl.UsingSkillElement();
    }

    /// <summary>
    /// Returns the object's own position, raised 0.8 on y for monsters and unchanged for every
    /// other type.
    /// </summary>
    public Vector3 GetCenter() {

        Vector3 ret = Vector3.zero;

        DamageArea area = fldPlCtrl.GetMonster().damage_area[0];

        Vector3 v = new Vector3(area.position_x, area.position_y, area.position_z);
        Transform b = fldPlCtrl.getBone(area.bone_name);
        Matrix4x4 m = new Matrix4x4();
        m.SetTRS(Vector3.zero, b.rotation, new Vector3(1, 1, 1));
        Vector3 wv = b.position + m.MultiplyVector(v);

        ret = wv;
        ret = transform.position;
        ret.y += (playerType == PlayerType.Monster) ? 0.8f : 0;
        return ret;
    }

    static readonly string transparentShaderPath = "Avabel/Character/Character_TransparentDissolver";
    static Shader transparentShaderCache = null;
    /// <summary>
    /// Shader.Find runs again on each access while it has returned null.
    /// </summary>
    static Shader TransparentShader {
        get {
            if(transparentShaderCache == null) {
                transparentShaderCache = Shader.Find(transparentShaderPath);
            }
            return transparentShaderCache;
        }
    }

    bool isTransparent = false;

    RendererMaterialController[] MeshMaterialControllersCache = null;
    /// <summary>
    /// Built on first access: skinned meshes come first, then mesh renderers that are active, and
    /// the array stays fixed until TerminateMaterialController clears it.
    /// </summary>
    RendererMaterialController[] MeshMaterialControllers {
        get {
            if (MeshMaterialControllersCache == null) {
                var renderers = new List<Renderer>(GetComponentsInChildren<SkinnedMeshRenderer>());
                renderers.AddRange(GetComponentsInChildren<MeshRenderer>());

                MeshMaterialControllersCache = new RendererMaterialController[renderers.Count];
                for (int i = 0; i < MeshMaterialControllersCache.Length; i++) {
                    MeshMaterialControllersCache[i] = new RendererMaterialController(renderers[i]);
                }
            }
            return MeshMaterialControllersCache;
        }
    }
    RendererMaterialController[] ParticleMaterialControllersCache = null;
    /// <summary>
    /// Unlike the mesh list, inactive particle systems are included, because true is passed to
    /// GetComponentsInChildren.
    /// </summary>
    RendererMaterialController[] ParticleMaterialControllers {
        get {
            if (ParticleMaterialControllersCache == null) {
                var ps = GetComponentsInChildren<ParticleSystem>(true);
                ParticleMaterialControllersCache = new RendererMaterialController[ps.Length];
                for (int i = 0; i < ParticleMaterialControllersCache.Length; i++) {
                    ParticleMaterialControllersCache[i] = new RendererMaterialController(ps[i].GetComponent<Renderer>());
                }
            }
            return ParticleMaterialControllersCache;
        }
    }
    /// <summary>
    /// Restores each controller's shaders and nulls both caches by ref, so the next fade gathers
    /// renderers again from the current children.
    /// </summary>
    public void TerminateMaterialController() {
        if (MeshMaterialControllersCache != null) {
            InternalTerminateMaterialController(ref MeshMaterialControllersCache);
        }
        if (ParticleMaterialControllersCache != null) {
            InternalTerminateMaterialController(ref ParticleMaterialControllersCache);
        }
    }
    void InternalTerminateMaterialController(ref RendererMaterialController[] controllers) {
        for (int i = 0; i < controllers.Length; i++) {
            if (controllers[i] != null) {
                controllers[i].TerminateShader();
                controllers[i] = null;
            }
        }
        controllers = null;
    }

    static readonly string transparentParticleShaderPath1 = "Avabel/Particle/Particle_TransparentDissolver";
    static readonly string transparentParticleShaderPath2 = "Avabel/Common_Shader/ParticleSystem/Particles_Mixture";
    static readonly string transparentParticleShaderPath3 = "Avabel/Particle/ParticleSystem/Particles_Additive";
    static Shader[] transparentParticleShaderCache = null;
    static Shader[] TransparentParticleShader {
        get {
            if(transparentParticleShaderCache == null) {
                transparentParticleShaderCache = new Shader[3];
                transparentParticleShaderCache[0] = Shader.Find(transparentParticleShaderPath1);
                transparentParticleShaderCache[1] = Shader.Find(transparentParticleShaderPath2);
                transparentParticleShaderCache[2] = Shader.Find(transparentParticleShaderPath3);
            }
            return transparentParticleShaderCache;
        }
    }
    static bool? UseMobDeadTransparentEffectCache = null;
    /// <summary>
    /// Read once for all instances: the first value of the const entry is parsed as an int and
    /// enables the effect when above zero; a missing entry means false, and a non-numeric value
    /// makes int.Parse throw.
    /// </summary>
    static bool UseMobDeadTransparentEffect {
        get {
            if (!UseMobDeadTransparentEffectCache.HasValue) {
                var state = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USE_MOB_DEAD_TRANSPARENT_EFFECT);
                UseMobDeadTransparentEffectCache = (state != null) ? (int.Parse(state.value[0]) > 0) : (false);
            }
            return UseMobDeadTransparentEffectCache.Value;
        }
    }
    
    bool isUseMobDeadTransparentEffect {
        get {
            return UseMobDeadTransparentEffect && playerType == PlayerType.Monster;
        }
    }

    /// <summary>
    /// Tests the name in order and the first match wins; null tells the caller to keep the
    /// renderer's current shader.
    /// </summary>
    static Shader GetMobEffectTransParentShader(string shaderName) {
        if (Regex.IsMatch(shaderName, "Particle")) {
            return TransparentParticleShader[0];
        }
        else if (Regex.IsMatch(shaderName, "Legacy Shaders/Particles/Additive")) {
            return TransparentParticleShader[1];
        }
        else if (Regex.IsMatch(shaderName, "Legacy Shaders/Particles/Alpha Blended")) {
            return TransparentParticleShader[2];
        }
        return null;
    }


    /// <summary>
    /// Reuses an existing FieldPlayer on the object rather than adding a second one, then
    /// reinitialises it.
    /// </summary>
    public static FieldPlayer InitFieldPlayer( GameObject obj , PlayerType plType , GameConstants.TeamType teamType)
    {
        FieldPlayer ret = obj.GetComponent<FieldPlayer>();
        if(ret == null)
        {
            ret = obj.AddComponent<FieldPlayer>();
        }
        ret.Init( plType , teamType );
        return ret;
    }

    /// <summary>
    /// No fading when there is no main camera, for the main player, or for object NPCs.
    /// </summary>
    void LateUpdate() {
        var cam = Camera.main;
        if (cam == null) {
            return;
        }
        if (playerType == PlayerType.MainPlayer) {
            return;
        }
        if (fldPlCtrl.IsObjNpc) {
            return;
        }

        // Fade radius on the ground plane: 0.5 by default, 4.0 for a monster whose scale is
        // exactly 1.
        var left = 0.5f;
        if (playerType == PlayerType.Monster && fldPlCtrl.monster.scale == 1) {
            left = 4.0f;
        }

        var camPos = cam.transform.position;
        // Heights are zeroed so only horizontal distance counts.
        camPos.y = 0.0f;

        var playerPos = transform.position;
        playerPos.y = 0.0f;

        var diff = camPos - playerPos;
        var dist = diff.magnitude;
        var rate = 1f;
        // Linear fade inside the radius, e.g. radius 4.0 and distance 2.0 give rate 0.5, so an
        // alpha of 1 becomes 0.5; at or beyond the radius the alpha passes through unchanged.
        if (dist < left) {
            rate = dist / left;
        }

        LateUpdateAlpha(m_alpha * rate);
    }

    float m_alpha = 1.0f;

    private void LateUpdateAlpha(float alpha) {
        // A negative alpha leaves materials exactly as they are this frame.
        if (alpha < 0.0f) {
            return;
        }

        // Only monsters with the const switch on are converted; conversion and alpha setting
        // repeat every frame the alpha stays below 1.
        if (alpha < 1.0f && isUseMobDeadTransparentEffect) {
            if (MeshMaterialControllers != null) {
                for (int i = 0; i < MeshMaterialControllers.Length; i++) {
                    MeshMaterialControllers[i].ConvertAndSetAlpha((shader) => {
                        // Falls back to the renderer's own shader when the transparent shader
                        // cannot be found.
                        return (TransparentShader != null) ? (TransparentShader) : (shader);
                    }, alpha, AvabelShaders.mainColorId);
                }
            }
            if (ParticleMaterialControllers != null) {
                for (int i = 0; i < ParticleMaterialControllers.Length; i++) {
                    ParticleMaterialControllers[i].ConvertAndSetAlpha((shader) => {
                        var converted = GetMobEffectTransParentShader(shader.name);
                        return (converted != null) ? (converted) : (shader);
                    }, alpha, AvabelShaders.tintColorId);
                }
            }

            // Listeners get the unscaled m_alpha, not the distance-scaled value applied to
            // materials, together with the static shader cache field.
            UpdateAlphaTask(m_alpha, transparentShaderCache);
            isTransparent = true;
        }
        else if (isTransparent && isUseMobDeadTransparentEffect) {
            if(MeshMaterialControllers != null) {
                for (int i = 0; i < MeshMaterialControllers.Length; i++) {
                    MeshMaterialControllers[i].Reset();
                }
            }
            if (ParticleMaterialControllers != null) {
                for (int i = 0; i < ParticleMaterialControllers.Length; i++) {
                    ParticleMaterialControllers[i].Reset();
                }
            }

            UpdateAlphaTask(m_alpha, transparentShaderCache);
            isTransparent = false;
        }
    }

    /// <summary>
    /// Defaults to an empty delegate so it can be invoked without a null check.
    /// </summary>
    public System.Action<float, Shader> UpdateAlphaTask = (alpha, shader) => { };

    /// <summary>
    /// Stored only; the value takes effect in the next LateUpdate after distance scaling.
    /// </summary>
    public void SetAlpha(float alpha) {
        m_alpha = alpha;
    }

    public void SetShake(float time, float vamp, float vinterval, float hamp, float hinterval) {
        if (fldPlCtrl != null) {
            fldPlCtrl.SetShake(time, vamp, vinterval, hamp, hinterval);
        }
    }

    public void OccurHitStop(float time) {
        fldPlCtrl.OccurHitStop(time);
    }

    class RendererMaterialController : RendererShaderConverter {
        public RendererMaterialController(Renderer renderer)
            : base(renderer) {
        }

        /// <summary>
        /// The shader is converted before the alpha is written, so the color property is looked up
        /// on the converted material.
        /// </summary>
        public void ConvertAndSetAlpha(Func<Shader, Shader> converter, float alpha, int colorPropertyId) {
            ConvertShader(converter);
            SetAlpha(alpha, colorPropertyId);
        }

        /// <summary>
        /// Keeps RGB and replaces only alpha; materials lacking the property are skipped, and a
        /// destroyed renderer is skipped through Unity's object bool check.
        /// </summary>
        public void SetAlpha(float alpha, int colorPropertyId) {
            if (renderer) {
                var mats = renderer.materials;
                for (int i = 0; i < mats.Length; i++) {
                    if (mats[i].HasProperty(colorPropertyId)) {
                        var c = mats[i].GetColor(colorPropertyId);
                        mats[i].SetColor(colorPropertyId, new Color(c.r, c.g, c.b, alpha));
                    }
                }
            }
        }

        public void Reset() {
            ResetShader();
        }
    }
}
