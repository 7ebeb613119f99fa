/*
 * Replaces the character's displayed avatar and keeps it in sync with the controller's state,
 * passes light direction to the avatar's materials, and adjusts movement for collisions. SetAvatar
 * destroys any previous avatar, parents and resets the new one, finds its bones, registers motion
 * clips that match its sex and weapon, and replays dead, looping-emotion and master-bone motions.
 * SetLightDirection reads a scene object's rotation into the static LightDirection, and
 * AttachLightDirection writes that value into every material under the view model. AdjustVelocity
 * picks the mob or PC path; the mob path predicts the next position and calls HitCheck against
 * PlayerController.inst, which clears horizontal velocity on contact.
 */
using System.Linq;
using UnityEngine;

public partial class FieldPlayerController : MonoBehaviour
{
	// アバター表示用オブジェクトをセットして共通のカメラ追従用オブジェクトを作る
	public void SetAvatar(GameObject new_avatar, AvatarDisplay new_avatar_info,
			AvatarUtilBase.GraphicsQualityType gQuality)
	{
		// Teardown runs only when an avatar is already set, so the first call skips it.
		if (m_avatar != null)
		{
			// エモーション中
			if (isEmotioning == true)
			{
				EndEmotion();
			}
			SheatheCancel();

			UnloadAvatarAsset();
			// Unity defers Destroy to the end of the frame, so detaching first keeps the old
			// avatar from remaining a child of this transform while the new one is set up.
			m_avatar.transform.parent = null;
			// DESTROY_POINT
			GameObject.Destroy(m_avatar) ;
			m_avatar = null;
			weaponObj = null;
			leftWeaponObj = null;
		}
		// A null info is replaced by a default AvatarDisplay, so the later reads of ava.sex_no
		// have an object to read from.
		ava = (new_avatar_info != null ? new_avatar_info : new AvatarDisplay());
		m_avatar = new_avatar;
		m_avatar.transform.parent = transform;

		//----
		float scale = 1.0f + ScaleAdd;		// MSTのスケールにオフセット足したデフォルトスケール化
		// For example, a ScaleAdd of 0.2 gives a uniform scale of 1.2.
		m_avatar.transform.localScale = new Vector3(scale, scale, scale);

		m_avatar.transform.localPosition = Vector3.zero;
		m_avatar.transform.localRotation = Quaternion.identity;

		// 3Dキャラアニメ取得
		charAnim = m_avatar.GetComponentInChildren<Animation>();
		if (isOwnPC)
		{
			charAnim.cullingType = AnimationCullingType.AlwaysAnimate;	// Yogaサーバからのデータに合わせて再生時刻を即時反映しないとタイミングずれるので
		}
		//----

		allTransforms = m_avatar.GetComponentsInChildren<Transform>();		// シルエット表示制御用に取得

		// viewModelTrans is used below without a null check, so the avatar needs the bone named by
		// VIEWMODEL_BONE_NAME.
		viewModelTrans = getBone(SharedConst.VIEWMODEL_BONE_NAME);
		rightWeaponTrans = getBone(SharedConst.RIGHT_WEAPON_BONE_NAME);
		leftWeaponTrans = getBone(SharedConst.LEFT_WEAPON_BONE_NAME);

		viewModelRenderer = viewModelTrans.GetComponent<Renderer>();

		masterBone = findMasterBone();
		// When no master bone is found, a holder object with its own Animation and an empty
		// master_bone child is created, so masterBone is never null after this block.
		if (masterBone == null)
		{
			GameObject parentGO = new GameObject("field_player_ctrl");

			parentGO.transform.parent = this.transform;
			masterAnim = parentGO.AddComponent<Animation>();

			GameObject mbGO = new GameObject("master_bone");
			mbGO.transform.parent = parentGO.transform;
			masterBone = mbGO.transform;
		}

		GlobalResources globalResources = GlobalResources.GLOBAL_RESOURCES;
		SysmotionData sysmotion_data = globalResources.sysMotionData;
		Animation avatarAnim = m_avatar.GetComponent<Animation>();
		// The value combines the right-hand weapon type and the dual type, and it is compared with
		// weapon_category in the loop below.
		byte checkEquipType = CommonUtil.GetCheckEquipType(rightAvatarWeaponType, (SkillItemElement.DualWeaponType)dualAvatarWeaponType);

		// ジャンプ用
		for (int i = 0; i < sysmotion_data.element_count; i++)
		{
			SysmotionElement ele = sysmotion_data.elements[i];
			// Only entries for this avatar's sex are considered; a category of 255 matches
			// whatever is equipped.
			if (ele.sex_no != ava.sex_no)
			{
				continue;
			}

			// 武器のエントリかどうか判別する
			if (ele.weapon_category != 255)
			{			// 武器分類に255が入っている場合は装備無しの状態に対するモーション割り当てで武器には依存しない
				if (ele.weapon_category != checkEquipType)
				{
					continue;
				}
			}

			// ジャンプモーション等わざわざクリップ指定と記載がされているのはスキルの仕様として単体だとポーズになるような
			// メッシュについてはゲーム開始時に読み込ませてAnimationにAddClipで関連付ける必要があるので
			// クリップを指定がさされているものは登録する必要がある
			// クリップが指定されていないものはスキルから該当IDを呼んで登録する
			AnimationClip anim_clip = ele.animClip;
			if (anim_clip != null)
			{
				avatarAnim.AddClip(anim_clip, anim_clip.name);
				if (ele.motion_type == SharedConst.UPPER_MOTIONNAME)
				{
					// If several matching entries are upper motions, the length of the last one
					// registered is kept.
					jumpUpAnimTime = anim_clip.length;
				}
			}
		}

		// A dead character gets the upper motion at once; otherwise a looping emotion in progress
		// is replayed on the new avatar.
		if (isDead)
		{
			SysmotionElement jump_upper = gr.sysMotionData.findElem((byte)ava.sex_no, equip_weapon_category, dual_weapon_type, SharedConst.UPPER_MOTIONNAME);
			if (jump_upper != null && charAnim[jump_upper.motion_name] != null)
			{
				AnimPlayWrapper(jump_upper);
			}
		}
		// エモーション変更
		else if (emotionEle != null && emotionEle.loopFlag)
		{
			// An emotion with category 0 looks up the motion for the equipped weapons; any other
			// value uses category 255 and dual type 0.
			byte weapon_cat = 255;
			byte dual_cat = 0;
			if (emotionEle.weapon_category == 0)
			{
				weapon_cat = rightAvatarWeaponType;
				dual_cat = dualAvatarWeaponType;
			}
			AnimPlayWrapper(gr.sysMotionData.findElem((byte)ava.sex_no, weapon_cat, dual_cat, emotionEle.motion_type2));
			// Setting the flag makes the next SetAvatar call run EndEmotion during teardown.
			isEmotioning = true;
		}

		SysmotionElement masterBoneMotion = gr.sysMotionData.findElem((byte)ava.sex_no, rightAvatarWeaponType, (byte)dualAvatarWeaponType, SharedConst.MASTER_BONE_MOTIONNAME);
		if (masterBoneMotion != null && masterBoneMotion.motion_name != null)
		{
			// The motion is played only if charAnim has a clip with that name, and InitWeaponTrans
			// runs before it plays.
			if (charAnim[masterBoneMotion.motion_name] != null)
			{
				//マスターボーンのモーション取得
				InitWeaponTrans();
				AnimPlayWrapper(masterBoneMotion);
			}
		}

		WeaponDispChange(false);

		SheatheCancel();

		if (isHiding)
		{
			ChangeModelRendererForHide(true);		// 武器付けはずしを行うのはキャラクタの作り方の関係で隠しているレンダラーとか
		}

		// The quality is only stored here.
		currentGraphicQuality = gQuality;

		// The new avatar's materials do not yet have the light vector, so it is pushed to them
		// here.
		AttachLightDirection(LightDirection);
	}

	// ライトの方向を格納しているオブジェクトからライトの情報を入手
	public void SetLightDirection()
	{
		GameObject lightDirectionObject = GameObject.Find(LightObjectName);
		if (lightDirectionObject != null)
		{
			Quaternion rot = lightDirectionObject.transform.rotation;
			// Euler angles are in degrees, and the factor converts them to radians, so 90° becomes
			// about 1.5708.
			LightDirection = rot.eulerAngles * 0.0174532924f;
		}
		else
		{
			// Without the named scene object, the direction falls back to zero.
			LightDirection = Vector3.zero;
		}

		// 値が変更されたのでシェーダに伝える
		AttachLightDirection(LightDirection);
	}

	protected void AttachLightDirection(Vector3 direction)
	{
		if (viewModelRenderer != null)
		{
			// キャラクターは Material からのみコントロールできるので
			// 共通のシェーダ内で material から取ることはできない( uniform として与えることができない )
			// そのため、モデルの上から探索し、 Material から uniform を与える
			Renderer[] modelRenderers = viewModelRenderer.transform.GetComponentsInChildren<Renderer>();
			for (int j = 0; j < modelRenderers.Length; j++)
			{

				Renderer renderer = modelRenderers[j];

				// Renderer.materials returns this renderer's own material instances, so only this
				// character's materials are changed.
				Material[] materials = renderer.materials;
				for (int k = 0; k < materials.Length; k++)
				{
					Material material = materials[k];

					// The three-argument Vector4 constructor sets w to 0.
					material.SetVector(AvabelShaders.lightDirectionId, new Vector4(direction.x, direction.y, direction.z));
				}
			}
		}

	}
	public void AttachLightDirection()
	{
		AttachLightDirection(FieldPlayerController.LightDirection);
	}


	/**
	 * Adjust movement to Field Geometry, and hits to other Field Objects.
	 * vel is in/out: in as proposed velocity, out as velocity that has been adjusted
	 * Returns true if vel has been set to zero due to hitting another object directly head-on
	 */
	protected virtual bool AdjustVelocity(ref Vector3 vel)
	{
		if (IsMob)
			return AdjustVelocity_Mob(ref vel);
		else
			return AdjustVelocity_PC(ref vel);
	}

	/**
	 * 当たり判定ボックスの大きさを计算する
	 */
	public Bounds CalculateHitBounds()
	{
		// Cylinder radii are scaled down, for example a radius of 1.5 becomes 1.0 for a mob and
		// 0.6 for a PC.
		float safetyRatio = (IsMob ? 2.0f / 3.0f : 0.4f); //各状態に対する判定領域を小さくする
		Cylinder[] vels = damage_areaS;
		// minPos.y starts at 0, so the box always reaches down to at least the transform's height;
		// an empty damage_areaS leaves the extreme starting values in place.
		Vector3 minPos = new Vector3(float.MaxValue, 0f, float.MaxValue);
		Vector3 maxPos = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		for (int i = 0; i < vels.Length; i++)
		{
			Cylinder cylinder = vels[i];

			// Centres are taken relative to transform.position without rotation, so the result is
			// an offset box that is not in world space.
			Vector3 localPosition = cylinder.Center - transform.position;
			float radius = cylinder.Radius * safetyRatio;

			Vector3 halfSize = new Vector3(radius, cylinder.HalfHeight, radius);

			Vector3 worldMin = localPosition - halfSize;
			minPos.x = Mathf.Min(minPos.x, worldMin.x);
			minPos.y = Mathf.Min(minPos.y, worldMin.y);
			minPos.z = Mathf.Min(minPos.z, worldMin.z);

			Vector3 worldMax = localPosition + halfSize;
			maxPos.x = Mathf.Max(maxPos.x, worldMax.x);
			maxPos.y = Mathf.Max(maxPos.y, worldMax.y);
			maxPos.z = Mathf.Max(maxPos.z, worldMax.z);
		}

		return new Bounds((minPos + maxPos) * 0.5f, maxPos - minPos);
	}

	/**
	 * 当たり判定をとる周りのシリンダー（damage_areaS）とターゲットとの当たり判定を取る。
	 */
	protected bool HitCheck(FieldPlayerController tgtObj, Vector3 next_pos, float cylinderHeight, ref Vector3 vel)
	{
		Cylinder cylinder = default(Cylinder);
		Capsule capsule = null;
		Sphere3 sphere = null;
		bool bHit = false;
		// The capsule starts at the transform, is raised to the view model bone's height, and is
		// swept along vel.
		Vector3 capsule_pos = transform.position; // 入力ベクトルに対して

		capsule_pos.y += (viewModelTrans.position.y - transform.position.y);
		capsule = new Capsule(capsule_pos, vel, colisionHeight);

		for (int i = 0; i < tgtObj.damage_areaS.Length; i++)
		{
			cylinder = tgtObj.damage_areaS[i];
			// The scaled cylinder test runs first, and the full-radius sphere-capsule test is the
			// fallback; one Sphere3 is reused across iterations.
			bHit = cylinder.isHit(tgtObj.IsMob ? 2.0f / 3.0f : 0.4f, next_pos, colisionRadius, cylinderHeight);
			if (bHit == false)
			{
				sphere = (sphere == null ? new Sphere3(cylinder.Center, cylinder.Radius) :
									sphere.Reset(cylinder.Center, cylinder.Radius));
				bHit = capsule.Hit(sphere);
			}
			if (bHit == true)
			{
				// The loop stops on the first hit, so cylinder holds the colliding area for the
				// direction test below.
				break;
			}
		}

		if (bHit == true)
		{
			Vector3 cDirecPos = cylinder.Center - transform.position;

			cDirecPos.y = vel.y;		// プレイヤーの判定ビジュアルとキャラクターに体感の差異がありすぎる
			
			// すり抜け防止
			if (tgtObj.monster != null && tgtObj.monster.not_slip_through_by_skill == false)
			{
				// A positive dot means the proposed movement points toward the target's
				// cylinder centre, and only then is horizontal movement stopped. Vertical speed is
				// always kept.
				if (Vector3.Dot(cDirecPos, vel) > 0)
				{
					vel.x = 0;
					vel.z = 0;
					return true;
				}
			}
			

			// While this character is attacking, any hit stops horizontal movement whatever its
			// direction.
			if (skillContoroler.isAttacking())
			{
				vel.x = 0;
				vel.z = 0;
				return true;
			}
		}

		return false;
	}

	/**
	 * Adjust movement of a Mob to hits with the player.
	 * vel is in/out: in as proposed velocity, out as velocity that has been adjusted
	 * Returns true if vel has been set to zero due to hitting another object directly head-on
	 */
	protected bool AdjustVelocity_Mob(ref Vector3 vel)
	{
		// Mobs that are stepping skip collision entirely.
		if (isStepping)
			return false;

		if (skillContoroler.isAttacking() && skillContoroler.UsingSkillElement.ignore_user_collision)
			return false;

		Vector3 newpos = transform.position + vel;
		newpos.y += (viewModelTrans.position.y - transform.position.y);
		// The vertical tolerance is three times the collision height.
		float colisionMoveHeight = colisionHeight * 3f;

		PlayerController inst = PlayerController.inst;
		// A mob is checked only against the local player, and only when the two have different
		// seats and the player's teamType is non-zero.
		if (inst != null && inst.fieldPlayer != null
						 && inst.fieldPlayer.SeatId != fieldPlayer.SeatId
						 && inst.fieldPlayer.teamType != 0
						 )
		{
			return HitCheck(inst, newpos, colisionMoveHeight, ref vel);
		}


		return false;
	}
}
