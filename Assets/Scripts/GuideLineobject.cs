/*
 * Draws a guide line that arcs from the player to a movement target and sends a fading arrow along
 * it, with an optional marker effect at the target. Init is the only entry point: it clears the
 * previous guide, resolves the target (directly in the current field, via the home-field
 * transporter NPC, or via the first waypoint of a field path) and starts coroutines that load the
 * marker and arrow effects. Update rebuilds the curve every frame as a cubic Hermite spline and
 * fades the line and arrow as the player nears the target. m_guideLineEle doubles as the "guide is
 * valid" flag: Update and SetActive do nothing useful while it is null, and Reset and OnDestroy
 * null it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 移動ガイドオブジェクトクラス
/// </summary>
public class GuideLineObject : MonoBehaviour
{
    /// <summary>
    /// Endpoints (p0, p1) and tangents (m0, m1) of the cubic Hermite curve that CalcVertexPos
    /// evaluates; Update refills it every frame.
    /// </summary>
    struct HermiteInfo
    {
        public Vector3 p0;
        public Vector3 p1;
        public Vector3 m0;
        public Vector3 m1;
    }

    /// <summary>頂点最大数</summary>
    const int VERTEXCOUNT_MAX = 15;

    /// <summary>アルファ開始距離</summary>
    const float ALPHA_START_LENGTH = 20;
    /// <summary>アルファ終了距離</summary>
    const float ALPHA_END_LENGTH = 5;

    /// <summary>ラインアルファMAX</summary>
    const float LINE_ALPHA_MAX = 0.45f;
    /// <summary>矢印アルファMAX</summary>
    const float ARROW_ALPHA_MAX = 1.0f;

    /// <summary>矢印フェード開始</summary>
    const float ARROW_FADE_START = 0.3f;
    /// <summary>矢印フェード終了</summary>
    const float ARROW_FADE_END = 0.5f;

    /// <summary>ラインアルファ率</summary>
    const float LINE_ALPHA_RATE = 0.03f;
    /// <summary>矢印アルファ率</summary>
    const float ARROW_ALPHA_RATE = 1.0f / (ALPHA_START_LENGTH - ALPHA_END_LENGTH);
    /// <summary>矢印フェード率</summary>
    const float ARROW_FADE_RATE = -(1.0f / (ARROW_FADE_END - ARROW_FADE_START));
    /// <summary>矢印フェードオフセット距離</summary>
    const float ARROW_FADE_OFFSET = -ARROW_FADE_RATE * ARROW_FADE_END;

    /// <summary>ライン素の高さ</summary>
    const float LINE_HEIGHT = 10;

    /// <summary>ライン計算係数</summary>
    const float LINE_COEFFICIENT = 0.6f;

    /// <summary>ベクトル情報</summary>
    private HermiteInfo vec;

    /// <summary>
    /// Set only at the end of a successful Init and cleared by Reset, so a non-null value means a
    /// target was resolved.
    /// </summary>
    private GuideLineElement m_guideLineEle;

    [SerializeField]
    private LineRenderer m_lineRenderer = null;
    [SerializeField]
    private Transform m_startTrans = null;
    [SerializeField]
    private Vector3 m_targetPos = Vector3.zero;

    // 矢印オブジェクト
    private GameObject arrowObject { get; set; }

    /// <summary>
    /// The arrow's speed in curve parameter per second falls linearly from this value at
    /// arrowCurrent 0 to _arrowEndSpeed at arrowCurrent == _arrowEnd; _arrowEnd is the highest
    /// curve parameter the arrow reaches before it wraps to the start.
    /// </summary>
    [SerializeField]
    private float _arrowStartSpeed = 0.5f;

    [SerializeField]
    private float _arrowEndSpeed = 0.2f;

    [SerializeField]
    private float _arrowEnd = 0.5f;

    private float arrowStartSpeed { get { return _arrowStartSpeed; } }
    private float arrowEndSpeed { get { return _arrowEndSpeed; } }
    private float arrowEnd { get { return _arrowEnd; } }

    /// <summary>
    /// Arrow progress along the curve, kept in 0.._arrowEnd by the wrap in Update.
    /// </summary>
    private float arrowCurrent { get; set; }

    private GameObject m_makerObj;

    private Renderer arrowRenderer { get; set; }

    private bool m_isPermitDraw = true;

    /// <summary>
    /// 移動ガイド線描画の許可
    /// </summary>
    public bool IsPermitDraw
    {
        // Stores the permission first, because SetActive reads m_isPermitDraw.
        set
        {
            m_isPermitDraw = value;

            SetActive(value);
        }
    }

    /// <summary>
    /// 表示/非表示処理
    /// </summary>
    /// <param name="enable">true:表示/false:非表示</param>
    public void SetActive(bool enable)
    {
        // Without a resolved guide element the object stays hidden even when showing is requested
        // and allowed.
        if(m_guideLineEle != null)
        {
            gameObject.SetActive( enable && m_isPermitDraw );
        }
        else
        {
            gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// 移動ガイド先のフィールドと移動座標を取得する
    /// </summary>
    /// <param name="ele"></param>
    /// <param name="targetFieldNo"></param>
    /// <param name="targetPosition"></param>
    /// <returns></returns>
    private bool GetFieldPosition(GuideLineElement ele, out int targetFieldNo, out Vector3? targetPosition)
    {
        // Defaults returned when nothing resolves: field 0 and no position.
        targetFieldNo = 0;
        targetPosition = null;

        if(ele != null)
        {
            var type = ele.targetInfo.type;

            NPCElement npcEle = null;
            FieldPortalElement portalEle = null;
            Vector3 portalPos = Vector3.zero;
            FieldElement fieldElement = null;
            int? fieldNo = null;

            // Each case fills at most one lookup result; the checks below take the first non-null
            // one, so an unknown type or a failed lookup falls through to return false.
            switch (type)
            {
            case GuideLineElement.TargetType.SHOP:
                npcEle = GuidelineUtils.GetNearestNPCByShopNo(ele.targetInfo.id, (NPCType)ele.targetInfo.npcType, false);
                break;
            case GuideLineElement.TargetType.FIELD:
                fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find(ele.targetInfo.id);
                break;
            case GuideLineElement.TargetType.PORTAL:
                portalEle = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFromPortalId(ele.targetInfo.id);
                break;
            case GuideLineElement.TargetType.ENTERNCE:
                fieldNo = ele.targetInfo.id;
                break;
            case GuideLineElement.TargetType.NPC:
                npcEle = GlobalResources.GLOBAL_RESOURCES.npcData.find(ele.targetInfo.id);
                break;
            }

            if(npcEle != null)
            {
                targetFieldNo = npcEle.fieldNo;
                targetPosition = npcEle.position;
                return true;
            }

            if(portalEle != null)
            {
                // A negative spawn number means the portal stores its own destination position;
                // otherwise the position comes from the destination field's entrance with that
                // spawn number.
                if (portalEle.to_spwan_no < 0)
                {
                    portalPos = portalEle.to_position;
                }
                else
                {
                    FieldEntranceElement field_ent_ele =
                        GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(portalEle.to_field_no
                                                                                , (byte)portalEle.to_spwan_no);
                    // If no entrance is found, portalPos stays Vector3.zero and the method still
                    // returns true.
                    if (field_ent_ele != null)
                    {
                        portalPos = new Vector3(field_ent_ele.position_x, field_ent_ele.position_y, field_ent_ele.position_z);
                    }
                }

                targetFieldNo = portalEle.to_field_no;
                targetPosition = portalPos;
                return true;
            }

            if(fieldElement != null)
            {
                // フィールド指定の場合は座標なし
                targetFieldNo = fieldElement.field_no;
                targetPosition = null;
                return true;
            }

            // Entrance targets use the id as a field number, with 0 standing for the element's
            // first shown field; the position comes from targetInfo.pos.
            if(fieldNo.HasValue)
            {
                var fno = fieldNo.Value;
                if(fno == 0)
                {
                    fno = ele.showFieldsNo[0];
                }

                fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find(fno);

                if(fieldElement != null)
                {
                    targetFieldNo = fieldElement.field_no;
                    targetPosition = ele.targetInfo.pos;
                    return true;
                }
            }

            return false;
        }
        else
        {
            // 引数のガイドラインエレメントがnull
            return false;
        }
    }

    /// <summary>
    /// 初期化処理
    ///  このクラスは使い回しなので、
    ///  散らばっている初期化処理はこのクラスのみにしたかった
    /// </summary>
    /// <param name="ele">移動ガイドエレメント</param>
    public void Init(GuideLineElement ele, bool isDraw)
    {
        // Clears the line, any marker and arrow from an earlier use, and nulls m_guideLineEle, so
        // every early return below leaves the guide hidden and Update idle.
        Reset();

        m_isPermitDraw = isDraw;

        if (SceneManager.currentField == null)
        {
            return;
        }

        int fNo = 0;
        Vector3? pos = null;

        if (GetFieldPosition(ele, out fNo, out pos) == false)
        {
            return;
        }

        // Same field: the line goes straight to the target position, and a field-only target (no
        // position) shows nothing.
        if (fNo == SceneManager.currentField.field_no)
        {
            // 同じフィールド内なら目的地へ直接向かう
            if (pos.HasValue == false)
            {
                return;
            }

            m_targetPos = pos.Value;
        }
        else if (ele.via_transport && GuidelineUtils.isWalkableDistance(fNo) == false)
        {
            // Far destinations reached by transport are routed to the TownTransporter NPC in the
            // home field instead of the real target.
            var npc = GlobalResources.GLOBAL_RESOURCES.npcData.findByFieldAndNpcType(
                    NetManager.inst.homeFieldNo
                    , 0
                    , NPCType.TownTransporter);

            if (npc == null)
            {
                return;
            }

            List<GuidelineUtils.TargetFieldPosition> list = new List<GuidelineUtils.TargetFieldPosition>();

            // 開始地点→シャトルまでの経路
            if (GuidelineUtils.FindPath(
                    SceneManager.currentField.field_no, PlayerController.inst.transform.position
                    , npc.fieldNo, npc.position, ref list) < 0)
            {
                return;
            }

            // A negative FindPath result is failure; otherwise only the first waypoint of the path
            // is used as the line's end, so the line points to the next step, not to the final
            // goal.
            m_targetPos = list[0].TargetPosition.Value;
        }
        else
        {
            List<GuidelineUtils.TargetFieldPosition> list = new List<GuidelineUtils.TargetFieldPosition>();

            // 開始地点 -> 目的地
            if (GuidelineUtils.FindPath(
                    SceneManager.currentField.field_no, PlayerController.inst.transform.position,
                    fNo, pos, ref list) < 0)
            {
                return;
            }

            m_targetPos = list[0].TargetPosition.Value;
        }

        // Assigned only after a target position is set, which turns on Update.
        m_guideLineEle = ele;

        m_startTrans = PlayerController.inst.transform;

        // Update writes vertex 0, vertex 14 and the Hermite points 1 to 13, so it relies on this
        // count of 15.
        m_lineRenderer.SetVertexCount(VERTEXCOUNT_MAX);

        // The line tapers from 0.1 at the player to ARROW_FADE_START, which is 0.3, at the target.
        m_lineRenderer.SetWidth(0.1f, ARROW_FADE_START);

        var col = ele.lineColor;
        col.a = LINE_ALPHA_MAX;
        m_lineRenderer.SetColors(col, col);

        // エフェクトが決められている場合
        if(string.IsNullOrEmpty(ele.makerEffectName) == false)
        {
            // Coroutines run on CommonUtilBase, not on this component, so they go on even if this
            // object is destroyed while loading.
            CommonUtilBase.StartCoroutine(LoadMakerEffect(ele.makerEffectName, m_targetPos));
        }

        CommonUtilBase.StartCoroutine(LoadArrowEffect());
    }

    /// <summary>
    /// マーカーをロードして表示する
    /// </summary>
    private IEnumerator LoadMakerEffect(string effectName, Vector3 pos)
    {
        // An unknown effect name quietly skips the marker.
        EffectElement element = GlobalResources.GLOBAL_RESOURCES.effectData.find(effectName);

        if (element == null)
        {
            yield break;
        }

        yield return EffectManager.inst.LoadResidentEffectPrehabStart(element);

        // Unity's overloaded bool test catches this object being destroyed during the load above.
        if (!this)
        {
            yield break;
        }

        m_makerObj = EffectManager.inst.GetEffectObject(
                SceneManager.inst.GetSystemEffectQualityPath(element));

        if (m_makerObj)
        {
            m_makerObj.transform.parent = this.transform;
            // Set as a local position under this transform, so it lands on m_targetPos only while
            // this transform sits at the world origin with no rotation or scale.
            m_makerObj.transform.localPosition = pos;
            m_makerObj.transform.rotation = Quaternion.identity;

            CommonUtilBase.SetActiveRecursively(m_makerObj, true);
        }
    }

    /// <summary>
    /// 矢印をロードして表示する
    /// </summary>
    private IEnumerator LoadArrowEffect()
    {
        EffectElement element
            = GlobalResources.GLOBAL_RESOURCES.effectData
                .find("Marker-0");

        if (element == null)
        {
            yield break;
        }

        yield return EffectManager.inst.LoadResidentEffectPrehabStart(element);

        arrowObject = EffectManager.inst.GetEffectObject(
                SceneManager.inst.GetSystemEffectQualityPath(element));

        if (arrowObject)
        {
            arrowObject.transform.parent = this.transform;
            // The start position is temporary; Update moves the arrow onto the curve each frame.
            arrowObject.transform.position = Vector3.zero;
            arrowObject.transform.rotation = Quaternion.identity;
            CommonUtilBase.SetActiveRecursively(arrowObject, true);
            arrowRenderer = arrowObject.GetComponentInChildren<Renderer>();

            if (arrowRenderer && m_guideLineEle != null)
            {
                // sharedMaterials are the material assets themselves, so the tint reaches every
                // renderer that shares them.
                Material[] mats = arrowRenderer.sharedMaterials;
                for (int i = 0; i < mats.Length; ++i)
                {
                    mats[i].SetColor(AvabelShaders.tintColorId, m_guideLineEle.lineColor);
                }
            }
        }
    }

    void Update()
    {
        // Idle until Init has resolved a target.
        if(m_guideLineEle == null)
        {
            return;
        }

        {
            float delta = arrowStartSpeed - arrowEndSpeed;

            // Example with the defaults 0.5, 0.2 and 0.5: at arrowCurrent 0 the speed is 0.5, at
            // 0.25 it is 0.35, at 0.5 it is 0.2.
            float speed = arrowStartSpeed - delta * arrowCurrent / arrowEnd;


            arrowCurrent += Time.deltaTime * speed;
            if (arrowCurrent > arrowEnd)
            {
                arrowCurrent = 0.0f;
            }

            // ARROW_FADE_RATE is -5 and ARROW_FADE_OFFSET is 2.5, so alpha is 1 up to arrowCurrent
            // 0.3, 0.5 at 0.4 and 0 at 0.5, the wrap point.
            float arrowAlpha = Mathf.Clamp01(
                                (arrowCurrent * ARROW_FADE_RATE) + ARROW_FADE_OFFSET);

            // The line starts one unit above the player's position.
            var pos = m_startTrans.position + Vector3.up;

            m_lineRenderer.SetPosition(0, pos);
            // Index 14 is the last of the 15 vertices, so the line always ends exactly on the
            // target.
            m_lineRenderer.SetPosition(14, m_targetPos);

            Vector3 v = pos - m_targetPos;
            float length = v.magnitude;

            // Vertical tangent whose size grows with distance: at length 32, 32^0.6 is 8, giving 8
            // + 10 = 18 units, so longer lines arc higher.
            Vector3 startHeight = Vector3.up * (Mathf.Pow(length, LINE_COEFFICIENT) + LINE_HEIGHT);

            // Tangent up at the start and down at the end makes the curve rise from the player and
            // come down onto the target.
            vec.p0 = pos;
            vec.m1 = -startHeight;
            vec.p1 = m_targetPos;
            vec.m0 = startHeight;

            // Fills vertices 1 to 13 at t = i / 15; the loop stops once i reaches 14, leaving the
            // end vertex set above.
            int i = 1;
            while(true)
            {
                float p = (float)i / VERTEXCOUNT_MAX;
                m_lineRenderer.SetPosition(i, CalcVertexPos(vec, p));
                ++i;

                if (i >= 14)
                {
                    break;
                }
            }

            var col = m_guideLineEle.lineColor;
            // Line alpha stays at 0.45 at 20 units or more, then drops 0.03 per unit: 0.15 at 10
            // units and 0 at 5 units.
            col.a = Mathf.Clamp(LINE_ALPHA_MAX - (ALPHA_START_LENGTH - length) * LINE_ALPHA_RATE, 0, LINE_ALPHA_MAX);
            m_lineRenderer.SetColors(col, col);

            if (length < ALPHA_START_LENGTH)
            {
                // Below 20 units the arrow also fades linearly to zero at 5 units: at 10 units the
                // factor is 1 - 10/15, about 0.33.
                float fadeRate = Mathf.Clamp(1.0f - (ALPHA_START_LENGTH - length) * ARROW_ALPHA_RATE, 0, ARROW_ALPHA_MAX);
                arrowAlpha *= fadeRate;
            }

            if (arrowObject)
            {
                // The arrow uses arrowCurrent as the curve parameter and faces a point 0.01
                // further along, so it points along the curve.
                arrowObject.transform.position = CalcVertexPos(vec, arrowCurrent);
                arrowObject.transform.LookAt(CalcVertexPos(vec, arrowCurrent + 0.01f));

                if (arrowRenderer)
                {
                    Material[] mats = arrowRenderer.sharedMaterials;

                    // Same color as the line, but with the arrow's own alpha in place of the line
                    // alpha.
                    var c = col;
                    c.a = arrowAlpha;
                    for (int j = 0; j < mats.Length; ++j)
                    {
                        mats[j].SetColor(AvabelShaders.tintColorId, c);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 制御点から線の頂点座標を計算する処理
    /// </summary>
    /// <param name="vec"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    private Vector3 CalcVertexPos(HermiteInfo vec, float t)
    {
        // Standard cubic Hermite basis: t = 0 gives p0 and t = 1 gives p1, while m0 and m1 bend
        // the curve in between.
        float t3 = Mathf.Pow(t, 3);
        float t2 = Mathf.Pow(t, 2);
        // エルミット曲線の勾配計算式
        return (2 * t3 - 3 * t2 + 1) * vec.p0 + (t3 - 2 * t2 + t) * vec.m0 + (-2 * t3 + 3 * t2) * vec.p1 + (t3 - t2) * vec.m1;
    }

    /// <summary>
    /// 移動ガイド表示を外す際のリセット処理
    /// </summary>
    private void Reset()
    {
        m_guideLineEle = null;

        // Zero vertices hide the line without disabling the renderer.
        m_lineRenderer.SetVertexCount(0);

        // Destroying the effects lets the next Init load fresh ones; Unity's overloaded null test
        // treats them as gone afterwards.
        if(m_makerObj != null)
        {
            Destroy(m_makerObj);
        }

        if (arrowObject != null)
        {
            Destroy(arrowObject);
        }
    }

    /// <summary>
    /// ガイドオブジェクトの破棄時
    /// </summary>
    private void OnDestroy()
    {
        // Also runs on destruction so the marker and arrow effects, which are children of this
        // object, are released through the same path.
        Reset();
    }
}
