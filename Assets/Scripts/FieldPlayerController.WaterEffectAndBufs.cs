/*
 * Keeps the character's visual extras and action state in step with its position: it places the
 * drop shadow, and uses a downward raycast against the water layer to place water ripple and
 * splash effects. The splash object's show, hide and sink timing is carried between calls in
 * shared fields, which UpdateWaterEffect reads and writes once per call. Buff values from packets
 * are written into the shared buf record before it is handed to the condition manager. Jump,
 * rolling and adjust-move requests store their parameters first and then push an action type onto
 * a fixed-size input queue.
 */
using System;
using UnityEngine;

public partial class FieldPlayerController : MonoBehaviour {
	/// <summary>
	/// モデルの下に影を作る
	/// </summary>
	/// <param name="inY">影のｙ座標</param>
	protected void UpdateShadowPosition(float inY) {
		// The shadow is only moved while the shadow object is marked static and the character is
		// being rendered.
		if(shadowObj != null && shadowObj.isStatic && isRendering) {
			Vector3 pos = transform.position;

			if(viewModelTrans != null){
				pos = viewModelTrans.position;
			}

			// The shadow may be lowered to inY but never raised: with the model at y 2, an inY of
			// 1.5 gives 1.5, while an inY of 3 leaves it at 2.
			if(inY < pos.y){
				pos.y = inY;
			}
			shadowObj.transform.position = pos;
		}
	}

	/// <summary>
	/// 水面の高さを向得てくる
	/// </summary>
	bool GetWaterHeight(ref Vector3 outPos)
	{
		float rayLen;
		bool isHit	= false;

		if(SceneManager.hasWater && isRendering)
		{
			Vector3	startPos;

			// With a view model, the ray starts half its length above the model and reaches the
			// same distance below it. For tall 1.8 the length is 1.9, so it runs from +0.95 to
			// -0.95.
			if(viewModelTrans != null)
			{
				startPos	= viewModelTrans.position;
				rayLen		= fieldPlayer.tall + 0.1f;
				startPos.y	+= rayLen / 2.0f;
			}
			else
			{
				// Without a view model, the ray starts at head height and ends 0.1 below the feet.
				// For tall 1.8 it runs from +1.8 down to -0.1.
				startPos	= transform.position;
				rayLen		= fieldPlayer.tall + 0.1f;
				startPos.y	+= fieldPlayer.tall;
			}

			RaycastHit	hitInfo;

			isHit	= Physics.Raycast(startPos, new Vector3(0.0f, -1.0f, 0.0f), out hitInfo, rayLen, 1 << AvabelLayerMask.inst.WATER);
			// The returned point keeps the start's x and z and sits 0.1 above the hit surface.
			startPos.y	= hitInfo.point.y + 0.1f;
			outPos		= startPos;
		}

		return isHit;
	}

	/// <summary>
	/// 水しぶきエフェクト関係処理
	/// </summary>
	protected void UpdateWaterEffect(float groundY)
	{
		bool isHitWater	= false;

		if(SceneManager.hasWater && isRendering)
		{
			// Y座標を水面に合わせる
			Vector3 waterPos	= waterSplashPrePos;

			// キャラクターのいる場所が水面の場合
			isHitWater	= GetWaterHeight(ref waterPos) && waterPos.y >= groundY;

			// The effect is also processed when a show request is pending and the character is not
			// over water. In that case the last splash position is reused.
			if(isHitWater || waterSplashNeedShowOnFrame)
			{
				if(isHitWater == false)
				{
					// GetWaterHeight overwrites waterPos even when the ray misses, so the stored
					// splash position is restored here.
					waterPos	= waterSplashPrePos;
				}

				// 波紋オブジェクト作成
				if(waterRippleObj == null)
				{
					waterRippleObj	= EffectManager.GetWaterRippleObject();
					waterRippleObj.transform.parent	= transform;
				}

				// 波紋エフェクトを移動する
				waterRippleObj.transform.position	= waterPos;

				const float checkTime	= 0.1f;
				const float checkLen	= 1.0f;

				// Movement is sampled at most every 0.1 s rather than every frame.
				if(waterSplashViewModelPrePosTime + checkTime < Time.time)
				{
					float deltaTime	= Time.time - waterSplashViewModelPrePosTime;
					Vector3 posDiff	= waterSplashViewModelPrePos - (viewModelTrans != null ? viewModelTrans.position : transform.position);
					float diff		= Mathf.Abs(posDiff.sqrMagnitude);

					// Comparing squared values avoids a square root and means "faster than
					// checkLen units per second". For example, after 0.2 s the model must have
					// moved more than 0.2 (squared 0.04) to request a splash.
					waterSplashNeedShowOnFrame	= (diff > checkLen * deltaTime * checkLen * deltaTime);
					waterSplashViewModelPrePosTime	= Time.time;

					if(viewModelTrans != null)
					{
						waterSplashViewModelPrePos	= viewModelTrans.position;
					}
					else
					{
						waterSplashViewModelPrePos	= transform.position;
					}
				}

				if(waterSplashNeedShowOnFrame)
				{
					// 水しぶきオブジェクト作成
					if(waterSplashObj == null)
					{
						waterSplashObj	= EffectManager.GetWaterSplashObject();
						waterSplashObj.transform.parent	= transform;
					}

					// 水面上
					waterSplashObj.transform.position	= waterPos;
					// The position and rotation are stored so the splash stays where it was shown
					// after the character moves on.
					waterSplashPrePos	= waterPos;
					waterSplashObj.transform.rotation	= transform.rotation;
					waterSplashPreRotaion	= transform.rotation;
					// Resetting this time restarts the 0.5 s sink-and-hide countdown each time a
					// splash is shown.
					waterSplashHideStartTime	= Time.time;

					if(waterSplashHidden)
					{
						CommonUtilBase.RenderChange(waterSplashObj, true);
						waterSplashHidden	= false;
					}
				}
				else if(waterSplashObj != null)
				{
					waterSplashObj.transform.position	= waterSplashPrePos;
					waterSplashObj.transform.rotation	= waterSplashPreRotaion;

					// With no movement for 0.5 s since the last show, the splash is hidden but
					// kept for reuse.
					if(waterSplashHidden == false && waterSplashHideStartTime + 0.5f <= Time.time)
					{
						CommonUtilBase.RenderChange(waterSplashObj, false);
						waterSplashHidden	= true;
					}
				}
			}
		}

		// On leaving water, the ripple is removed at once. The splash is destroyed only once its
		// 0.5 s window has passed, and until then it is held at its stored pose.
		if(isHitWater == false)
		{
			if(waterRippleObj != null)
			{
				DestroyImmediate(waterRippleObj);
			}

			if(waterSplashObj != null)
			{
				if(waterSplashHideStartTime + 0.5f <= Time.time)
				{
					DestroyImmediate(waterSplashObj);
				}
				else
				{
					waterSplashObj.transform.position	= waterSplashPrePos;
					waterSplashObj.transform.rotation	= waterSplashPreRotaion;
				}
			}
		}

		// Every path that reaches here has just reset the splash to its stored or new position, so
		// the drop does not build up between frames. At 0.3 s after a show, the splash sits 0.3
		// below its stored position.
		if(waterSplashHidden == false && waterSplashObj != null && Time.time < waterSplashHideStartTime + 0.5f)
		{
			// 時間経過で下に移動していく
			float dirY		= (Time.time - waterSplashHideStartTime) / 0.5f;
			Vector3 hidePos	= waterSplashObj.transform.position;
			hidePos.y		-= dirY / 2;
			waterSplashObj.transform.position	= hidePos;
		}

		// Cleared on every call, so a show request lasts only until the end of this call.
		waterSplashNeedShowOnFrame	= false;
	}

	/// <summary>
	/// シェイク設定
	/// </summary>
	public void SetShake(float time, float vamp, float vinterval, float hamp, float hinterval)
	{
		shakeEndTime	= Time.time + time;

		// The per-frame step is amp × deltaTime / interval, using this frame's deltaTime. For amp
		// 0.2, interval 0.1 and deltaTime 0.02, the step is 0.04.
		shakeVerticalDir	= vamp / (vinterval / Time.deltaTime);
		shakeHorizontalDir	= hamp / (hinterval / Time.deltaTime);

		shakeVerticalVal	= 0.0f;
		shakeHorizontalVal	= 0.0f;

		shakeVerticalAmp	= vamp;
		shakeHorizontalAmp	= hamp;

		isShaking			= true;
	}

	public virtual void SetCondition(CharConditionPacket packet){
		m_condition_manager.SetCondition(packet.info, this, lifeBarPanel);
	}
		
	public virtual void SetBuf(CharBufPacket packet){
		SetSpeedBuf(buf.speed_val, buf.speed_restTime);
		SetAttackSpeedBuf(buf.attackSpeed_val, buf.attackSpeed_restTime);
		SetCastSpeedBuf(buf.castSpeed_val, buf.castSpeed_restTime);
		// The packet values overwrite buf, and the updated buf is then passed to the condition
		// manager.
		SetSpeedBuf(packet.info.speed_val, packet.info.speed_restTime);
		SetAttackSpeedBuf(packet.info.attackSpeed_val, packet.info.attackSpeed_restTime);
		SetCastSpeedBuf(packet.info.castSpeed_val, packet.info.castSpeed_restTime);
		SetCoolSpeedBuf(packet.info.coolSpeed_val, packet.info.coolSpeed_restTime);
		SetHideTime(packet.info.hide_walkRate, packet.info.hide_restTime);
		set_charge_speed_buf(packet.info.chargeSpeed_val, packet.info.chargeSpeed_restTime);
		set_range_rate_buf(packet.info.rangeRate_val, packet.info.rangeRate_restTime);
		set_collision_rate_buf(packet.info.collisionRate_val, packet.info.collisionRate_restTime);
		set_weapon_rate_buf(packet.info.weaponRate_val, packet.info.weaponRate_restTime);
		set_armor_rate_buf(packet.info.armorRate_val, packet.info.armorRate_restTime);
		m_condition_manager.SetBuf(buf, this, lifeBarPanel);
	}

	public virtual void SetBuf(CharBufMinimumPacket packet){
		SetSpeedBuf(buf.speed_val, buf.speed_restTime);
		SetAttackSpeedBuf(buf.attackSpeed_val, buf.attackSpeed_restTime);
		SetCastSpeedBuf(buf.castSpeed_val, buf.castSpeed_restTime);
		// The minimum packet does not touch the cool, charge, range and collision buffs, so those
		// keep their earlier values.
		SetSpeedBuf(packet.info.speed_val, packet.info.speed_restTime);
		SetAttackSpeedBuf(packet.info.attackSpeed_val, packet.info.attackSpeed_restTime);
		SetCastSpeedBuf(packet.info.castSpeed_val, packet.info.castSpeed_restTime);
		SetHideTime(packet.info.hide_walkRate, packet.info.hide_restTime);
		set_weapon_rate_buf(packet.info.weaponRate_val, packet.info.weaponRate_restTime);
		set_armor_rate_buf(packet.info.armorRate_val, packet.info.armorRate_restTime);
		m_condition_manager.SetBuf(buf, this, lifeBarPanel);
	}

	public void SetSpeedBuf(float val, float time){
		buf.speed_val = val;
		buf.speed_restTime = time;
	}

	public void SetAttackSpeedBuf(float val, float time){
		buf.attackSpeed_val = val;
		buf.attackSpeed_restTime = time;
	}

	public void SetCastSpeedBuf(float val, float time){
		buf.castSpeed_val = val;
		buf.castSpeed_restTime = time;
	}

	public void SetCoolSpeedBuf(float val, float time){
		buf.coolSpeed_val = val;
		buf.coolSpeed_restTime = time;
	}

	public void SetHideTime(float walkRate, float time){
		buf.hide_restTime = time;
		buf.hide_walkRate = walkRate;
	}

	void set_charge_speed_buf (float _v, float _t) {
		buf.chargeSpeed_val = _v;
		buf.chargeSpeed_restTime = _t;
	}

	void set_range_rate_buf (float _v, float _t) {
		buf.rangeRate_val = _v;
		buf.rangeRate_restTime = _t;
	}

	void set_collision_rate_buf (float _v, float _t) {
		buf.collisionRate_val = _v;
		buf.collisionRate_restTime = _t;
	}

	void set_weapon_rate_buf (float _v, float _t) {
		buf.weaponRate_val = _v;
		buf.weaponRate_restTime = _t;
	}

	void set_armor_rate_buf (float _v, float _t) {
		buf.armorRate_val = _v;
		buf.armorRate_restTime = _t;
	}

	public void SetScalseBuf(float val, float time){
		buf.scale_val = val;
		buf.scale_restTime = time;
	}

	public void Release(){
		if(debugWorkHitTgtObj != null){
			for(int i = 0; i < debugWorkHitTgtObj.Length; i++){
				if(debugWorkHitTgtObj[i] != null){
					// Each object is detached from its parent before it is destroyed.
					debugWorkHitTgtObj[i].transform.parent = null;
					Destroy(debugWorkHitTgtObj[i]);
					debugWorkHitTgtObj[i] = null;
				}
			}
			debugWorkHitTgtObj = null;
		}
	}

	// 入力アクションタイプ を入力キュー配列の最後に代入
	private void EnqueueInputType(ActionInputType inType) {
		// The queue has a fixed capacity, and when it is full the oldest entry is dropped. With
		// capacity 3 holding A, B and C, enqueuing D leaves B, C and D.
		if (inputTypeQueueCnt < inputTypeQueue.Length){
			inputTypeQueueCnt++;
		}else{
			// 全要素を前にずらす
			Array.Copy(inputTypeQueue, 1, inputTypeQueue, 0, inputTypeQueue.Length - 1);
		}
		// 入力配列最後に代入
		inputTypeQueue[inputTypeQueueCnt-1] = inType;
	}

	// 入力キュー配列の0ビット目を return  入力配列0ビット目以降を全部前に詰める
	private ActionInputType DequeueInputType() {
		ActionInputType outInType = ActionInputType.NoInput;
		// An empty queue yields NoInput. After a shift the last slot keeps a stale copy, so only
		// the count marks which entries are valid.
		if(inputTypeQueueCnt>0){
			outInType = inputTypeQueue[0];
			// 全要素を前にずらす
			Array.Copy(inputTypeQueue, 1, inputTypeQueue, 0, inputTypeQueue.Length-1);
			inputTypeQueueCnt--;
		}
		return outInType;
	}

	// 入力キュー配列0ビット目を return 代入はしない
	private ActionInputType PeekInputType() {
		return inputTypeQueueCnt > 0 ? inputTypeQueue[0] : ActionInputType.NoInput;
	}

	//MoveManagerで設定した指定された描写する場所と角度を設定
	public void SetMoveTo(Vector3 mpos, Vector3 mrot) {
		// Until a first position has been set there is nothing to move from, so the first call
		// places the character at once.
		if (isInitializedPos) {
			moveToPos = mpos;
			moveEndRot = mrot;
			moveToPosFinished = false;
		} else {
			SetMoveImmediate(mpos, mrot);
		}
	}

	//描画されるポジションと角度を指定する
	//SetMoveToとは違い描写はこの瞬間に更新される
	public void SetMoveImmediate(Vector3 mpos, Vector3 mrot) {
		// GROUND_ADJUST_Y is added to the height, and mrot is treated as Euler angles in degrees.
		mpos.y += GameConstants.GROUND_ADJUST_Y;
		transform.position = mpos;
		transform.rotation = Quaternion.Euler(mrot);
		moveToPosFinished = true;
		isInitializedPos = true;
	}

	//キャラクターの設定された座標や角度を設定する
	public virtual void SetPositionImmediate(Vector3 mpos, Vector3 mrot) {
		SetMoveImmediate(mpos, mrot);
		// Also sets the target rotation, so that a later move toward moveEndRot does not turn the
		// character back.
		moveEndRot = mrot;
	}

	//ジャンプ開始準備
	public void SetJumpFrom(Vector3 position, float inDirX, float inDirZ) {
		// The parameters are stored before enqueuing so they are already in place when the
		// JumpFrom entry is read.
		jumpFromPos = position;
		jumpDirectionX = inDirX;
		jumpDirectionZ = inDirZ;
		EnqueueInputType(ActionInputType.JumpFrom);
	}

	//ローリング開始準備
	public void SetRollingFrom(Vector3 position, Vector3 rotation) {
		rollingFromPos = position;
		rollingRotation = rotation;
		EnqueueInputType(ActionInputType.Rolling);
	}

	public void SetAdjustMove(Vector3 position, Vector3 target, int skillID, bool tgtPosSelected) {
		adjustMoveStartPos = position;
		adjustMoveTargetPos = target;
		EnqueueInputType(ActionInputType.AdjustMove);
		// Besides the queue entry, a reserved-skill record keeps the skill ID and whether a target
		// position was chosen.
		reserveSkills.Add(new ReserveSkillInfo(position, target, skillID, ActionInputType.AdjustMove, null, tgtPosSelected));
	}
}
