/*
 * Shows a timed status-effect icon for a target. The first call builds a hidden template sprite,
 * and every call clones that template under the given parent, sets its sprite and starts its
 * timer. Each clone's Update destroys its own object once the display time has passed or the
 * target is dead.
 */
using UnityEngine;

public class StatusEffectIcon : MonoBehaviour
{

    /// <summary>
    /// Time.time when SetDispTime ran. The icon expires on the first frame where Time.time exceeds
    /// this plus dispTime: a start of 12.0 with dispTime 3 is removed just after 15.0.
    /// </summary>
    float dispStartTime;
    float dispTime;
    FieldPlayerController target;
    bool isExist;


    /// <summary>
    /// Shared inactive template with no parent and a disabled StatusEffectIcon. It stays null while
    /// AddSprite fails, so the next call tries again.
    /// </summary>
    static GameObject originEffectIcon;

    //敵の状態異常用アイコン生成
    public static UISprite StatusEffectCreate(GameObject parent, FieldPlayerController in_target, float in_dispTime,string effTexName)
    {
        UISprite spr = null;

        //アイコン生成
        if (originEffectIcon == null)
        {
            //最初にアイコンが未生成の状態で呼ばれた場合
            spr = NGUITools.AddSprite(parent, AtlasResources.inst.main_atlas1, effTexName);
            if (spr == null)
            {
                return null;
            }
            originEffectIcon = spr.gameObject;
            originEffectIcon.SetActive(false);
            StatusEffectIcon eff = originEffectIcon.AddComponent<StatusEffectIcon>();
            eff.enabled = false;
            originEffectIcon.name = "";
            originEffectIcon.transform.SetParent(null);
        }

        //アイコンテンプレートからインスタンス出す
        var icon = Instantiate(originEffectIcon);
        icon.SetActive(true);
        icon.name = effTexName;
        spr = icon.GetComponent< UISprite>();
        Transform iconTrans = icon.transform;
        // Passing false keeps the template's local position, rotation and scale relative to the
        // new parent rather than its world placement.
        iconTrans.SetParent(parent.transform,false);

        //テクスチャセット
        AtlasResources.inst.SetMainSpriteAtlas(spr, effTexName);

        //表示時間セット
        StatusEffectIcon effIcon = spr.gameObject.GetComponent<StatusEffectIcon>();
        effIcon.enabled = true;
        effIcon.SetDispTime(in_dispTime, in_target);
        // Only clones get true, so the template's Update always returns early.
        effIcon.isExist = true;

        return spr;
    }

    //表示時間等をセットする
    public void SetDispTime(float in_dispTime, FieldPlayerController in_target)
    {
        dispStartTime = Time.time;
        dispTime = in_dispTime;
        target = in_target;

    }

    void Update()
    {

        //存在しないアイコンなら無視
        if (isExist == false)
        {
            return;
        }

        //表示時間を過ぎるか、ターゲットが死ねば表示終了
        if (Time.time > dispStartTime + dispTime || target.isDead == true)
        {
            DestroyImmediate(gameObject, true);
            isExist = false;
        }
    }
}
