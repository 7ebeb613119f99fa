/*
 * Shows an avatar model in a preview with its own camera, and removes it once loading has
 * finished. DisplayStart copies the given appearance into ava and corrects the weapon pair. It
 * then runs the Display coroutine, which builds the model through AvatarUtil.SetAvatarTask, points
 * every billboard at the preview camera and sets m_loadEnd. isLoading reports the inverse of that
 * flag. Update removes the object only once both loading has ended and DestroyRequest has been
 * called.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AvatarPreviewPlayer : FieldPlayerController {
    private bool m_destroyReq;

    /// <summary>
    /// ディスプレイスタート.
    /// </summary>
    public virtual void DisplayStart(AvatarDisplay _avatar, Camera previewCamera)
    {
        // Clearing the flag makes isLoading true and holds back any requested destroy until
        // Display sets it again.
        m_loadEnd = false;

        // This has to run before the coroutine starts, because Display reads the equipment ids
        // from ava, not from the parameter.
        SetupAvatarParam(_avatar);
        CommonUtilBase.StartCoroutine(Display(_avatar));

        // Display reads this camera only after SetAvatarTask has finished.
        this.previewCamera = previewCamera;
    }

    private Camera previewCamera;

    /// <summary>
    /// ディスプレイ.
    /// </summary>
    private IEnumerator Display(AvatarDisplay _avatar)
    {
        AvatarUtilBase.GraphicsQualityType _quolity;

        // In develop builds the quality comes from the main player controller, not from this
        // instance.
        if (GameSystemBase.DevelopFlag)
        {
            _quolity = PlayerController.inst.UsingGraphicsQuality;
        }
        else
        {
            _quolity = UsingGraphicsQuality;
        }

        yield return CommonUtilBase.StartCoroutine(AvatarUtil.SetAvatarTask(this, ava.head_id_org, ava.tops_id_org, ava.bottoms_id_org, ava.rightweapon_id_org, ava.leftweapon_id_org, ava.acce1_id_org, ava.acce2_id_org, ava.acce3_id_org, ava.acce4_id_org, 0, 0, _quolity, true));

        // Unity's overloaded == reports a destroyed object as null, so the rest is skipped if the
        // preview was removed during loading.
        if (this == null)
        {
            yield break;
        }

        SkinnedMeshRenderer _meshrenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (_meshrenderer != null)
        {
            _meshrenderer.updateWhenOffscreen = true;
        }

        SetBillBoardCamera(this.previewCamera);

        m_loadEnd = true;
    }

    protected override void Start () {
	}

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    protected virtual void Update()
    {
        // Destruction waits for loading to end, so a pending avatar build is never cut off
        // mid-way.
        if (m_loadEnd)
        {
            if (m_destroyReq)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void FixedUpdate()
    {
    }

    public virtual void DestroyRequest()
    {
        // Detaching the object and moving it far away keeps it out of view until Update can
        // destroy it.
        this.transform.parent = null;
        this.transform.localPosition = new Vector3(10000, -10000, -10000);
        m_destroyReq = true;
    }

    public bool isLoading
    {
        get
        {
            return !m_loadEnd;
        }
    }

    /// <summary>
    /// A new instance counts as loaded until DisplayStart is called.
    /// </summary>
    private bool m_loadEnd = true;

    private void SetupAvatarParam(AvatarDisplay _avatar)
    {
        if (ava == null)
        {
            ava = AvatarDisplay.CreateNull();
        }
        ava.set(_avatar);

        CheckAvatarParam();
    }

    public void SetupEmotionEffectRandomValue()
    {
        emotion_effect_random_value = UnityEngine.Random.Range(0, int.MaxValue);
    }

    private void CheckAvatarParam()
    {
        ItemElement rightWeapon = null;
        ItemElement leftWeapon = null;
        // The check only applies when a left weapon is set. The right weapon is kept if it is
        // missing, is dual-equip, is two-handed, or matches a two-handed left weapon's sub kind.
        // In every other case, including a left id that itemData cannot find, the right weapon is
        // reset to the default.
        if (ava.leftweapon_id_org > 0)
        {
            rightWeapon = GlobalResources.GLOBAL_RESOURCES.itemData.find(ava.rightweapon_id_org);
            leftWeapon = GlobalResources.GLOBAL_RESOURCES.itemData.find(ava.leftweapon_id_org);

            if (rightWeapon == null || rightWeapon.dualEquip)
            {
                return;
            }

            if (leftWeapon != null)
            {
                if (rightWeapon.isTwoHandWeapon)
                {
                    return;
                }

                if (leftWeapon.isTwoHandWeapon && leftWeapon.ItemSubKindId == rightWeapon.ItemSubKindId)
                {
                    return;
                }
            }

            ava.rightweapon_id_org = GameConstants.DEFAULT_RIGHT_WEAPON_NO;
        }
    }

    public void SetBillBoardCamera(Camera previewCamera)
    {
        var billboards = gameObject.GetComponentsInChildren<BillBoardObject>();
        for (int i = 0; i < billboards.Length; i++)
        {
            billboards[i].TargetCamera = previewCamera;
        }
    }
}
