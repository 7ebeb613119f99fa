/*
 * Orbits the main camera around a target transform each LateUpdate. It first undoes last frame's
 * effect offset, then reads stick and pinch input and clamps zoom distance and pitch by mode
 * (normal, fixed-angle, viewer, debug). Yaw comes from the stick, skill tracking or the
 * turn-behind, and the camera is set at a smoothed look-at point pushed back by distance. The pose
 * is saved before CameraEffectController.OnUpdate, so shake and zoom sit on top of it and are
 * removed next frame. While boarding a weapon, LateUpdate only adjusts distance and the weapon
 * shake length, and SetLookAtAndPos places the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCamera : MonoBehaviour 
{
	/// <summary>
	/// Only the first instance to run Awake is stored; later instances leave it unchanged.
	/// </summary>
	public static PlayerCamera inst;												//シングルトン

	/// <summary>
	/// An event target, when set, wins over the normal target. The setter writes only the normal
	/// target, so SetTarget has no visible effect until SetEventTarget(null) clears the event
	/// target.
	/// </summary>
	Transform targetTransform		{get{ return (eventTargetTransform)? eventTargetTransform : _targetTransform; } set{ _targetTransform = value; } }	//注視点
	Transform _targetTransform;
	Transform eventTargetTransform	{get;set;}
	public TouchScreenController	controlPad		{ get { return UIManager.playerControlPad.cameraControlPad; } }

	const float						distanceIni		= 11.0f;	//distanceの初期値
	const float						distanceMax		=	13.0f;		//distanceの最大値
	const float						distanceMin		=	3.0f;		//distanceの最小値
	/// <summary>
	/// Outside fixed mode LateUpdate keeps this between 3 and distanceMax. Viewer mode skips both
	/// limits and debug mode skips the upper one.
	/// </summary>
	float							distance;				//注視点から距離
	float							savedDistance;
	const	float 					lookAtAdjustHeight 		= 1.8f;	//視点からの高さ
	const	float 					lookAtAdjustHorizontal 	= 0.3f;	//視点からのプレイヤーに被らない用に横軸補正
	public const float 				rotateXIni 				= 23.0f;	//カメラの上下の向きの初期値

	public float rotateSpeedH = 200;
	public float rotateSpeedV = 200;
	public float rotateInputThresholdH = 0.01f;
	public float rotateInputThresholdV = 0.05f;
	public float rotateInputMaxDist = 0.2f;
	public float rotateXMax = 45.0f;
	public float rotateXMin = -10.0f;
	/// <summary>
	/// Set only by RotateSpeedChange, which maps an input of 0..1 to 0.2..1.0. It scales both stick
	/// yaw and stick pitch.
	/// </summary>
	float rotateSpeedOption = 1;

	Vector3 camLookAt;	//カメラの視線の先（注視点）

	float fixedDistance;
	float fixedRotateXMax; //固定アングルカメラの上下回転の最大値
	float fixedRotateXMin; //固定アングルカメラの上下回転の最小値
	
	float fixedDistanceMin; //固定アングルカメラのズーム最大値
	float fixedDistanceMax; //固定アングルカメラのズーム最小値

	float skillModeMaxVelocity = 10;
	bool inSkillMode = false;
	Vector3 skillModeTargetPos = Vector3.zero;
	Vector3 skillModeSourcePos = Vector3.zero;
	/// <summary>
	/// Captured by MoveForward. LateUpdate turns the camera until its horizontal forward is within
	/// 1 degree of it.
	/// </summary>
	Vector3 targetForward = Vector3.zero;

	CameraEffectController cameraEffectController;		//カメラエフェクト

	/// <summary>
	/// false: only the larger stick axis is used, at fixed speeds. true: both axes are used, and
	/// horizontal speed grows with rotateSpeedOption.
	/// </summary>
	bool	cameraType;

	bool movePlayerForward = false;															//ゲーム開始時にプレイヤーを前方に移動

	TargetCameraWork trCameraWork;															//スタートメッセージで使用するカメラワーク再生部

	public bool isDebugCamMode;																//デバッグカメラのフラグ
	public bool isViewerCameraMode;															//ビューワー
	public bool isFixedCameraMode;															//固定アングルカメラフラグ
	public bool isFixedCameraDistanceMove;													//固定アングルカメラ：ズーム可能かどうかフラグ
	public bool isFixedCameraDisable;														//固定アングルカメラ適用不可フラグ
	/// <summary>
	/// Pose before effects were applied, restored at the top of the next LateUpdate when
	/// isUpdatedPrevEffect is set.
	/// </summary>
	Vector3 savedPosition;
	Quaternion savedRotation;
	bool isUpdatedPrevEffect;
	
	//===WW歼滅戦追加===
	bool isBoading;
	WvWWeaponElement boardingWeapon;
	/// <summary>
	/// Lerp rate per second for the look-at point. At 60 fps, 10 * 0.0167 ≈ 0.17, so about a sixth
	/// of the remaining gap is closed each frame.
	/// </summary>
	float moveDelay = 10;
	float firstMoveTime;
	float moveLength;
	/// <summary>
	/// Extra pull-back added in SetLookAtAndPos, driven by WeaponShakeUpdate.
	/// </summary>
	float NowLength;
	float reverceTime;
	float shakeStartTime;
	bool isWeaponShaking;

	// PinchMoveにアクセスするため一時使用
	public TargetCameraWork TargetCameraWork
	{
		get{ return trCameraWork; }
	}
	
	//操作カメラのゲッター・セッター
	public float Distance { get { return distance; } }
	public OptionControlSettingWindow.CameraShakeType ShakeScaleType{ private get{ return cameraEffectController.ShakeScaleType; } set { cameraEffectController.ShakeScaleType = value; } }


	/// <summary>
	/// Uses the camera's current right vector, so the look-at point shifts sideways relative to the
	/// view rather than the world.
	/// </summary>
	public Vector3 LookAtAdjustHorizontal { get { return (Camera.main.transform.right).normalized * lookAtAdjustHorizontal; } } 	//カメラの視線の横軸への調整 

	void Awake()
	{
		if(inst == null){
			inst = this;
		}
		// Runs on every instance, including ones that did not become inst.
		cameraEffectController = this.gameObject.AddComponent<CameraEffectController>();	//カメラエフェクトのAddComponent
	}
	
	// Use this for initialization
	void Start () 
	{
		//プレイヤーの取得
		targetTransform = this.GetComponent<PlayerController>().gameObject.transform; 	//プレイヤーの注視点
		distance = distanceIni; 	//初期値代入
		savedDistance = distanceIni;

		camLookAt = targetTransform.position;
		camLookAt.y += lookAtAdjustHeight;
		RotateSpeedChange(rotateSpeedOption);

		isUpdatedPrevEffect = false;

		// The final call in Start re-applies the speed from PlayerPrefs (default 200 → 2.0 →
		// option 1.8), which also re-runs SetCameraType. The scene must contain an object named
		// TargetCameraWork_root, or GetComponent is called on null.
		SetCameraType(PlayerPrefs.GetInt(PlayerPrefsKeys.CAMERA_COMMAND));	//PlayerPrefsからGet

		skillModeTargetPos = Vector3.zero;
		skillModeSourcePos = Vector3.zero;
		inSkillMode = false;

		trCameraWork = GameObject.Find("TargetCameraWork_root").GetComponent<TargetCameraWork>();

		//カメラの移動速度
		RotateSpeedChange((float)PlayerPrefs.GetInt(OptionWindow.CAMERA_MOVE, 200) * 0.01f);
	}
	
	void LateUpdate() 
	{
		// With no main camera nothing moves, and the stick data is not refreshed this frame.
		if(Camera.main == null) return;
		
		Transform camTransform = Camera.main.transform;
		
		//前回のカメラエフェクトを戻す
		if(isUpdatedPrevEffect)
		{
			// Removes last frame's shake or zoom so this frame's input builds on the clean pose.
			camTransform.position = savedPosition;
			camTransform.rotation = savedRotation;
			isUpdatedPrevEffect = false;
		}
		
		// Boarding skips all stick rotation and look-at placement; only pinch distance and weapon
		// shake are updated.
		if(isBoading)
		{
			BoardingUpdate();
			return;
		}

		//タッチパネルのタッチデータ取得（Android、Window共通）
		Vector2 inputStick = TouchButtonManager.GetAnalogData( 1 );
		float pinchMove = controlPad.PinchMove;
		
		// Input is ignored during skill effects, so the camera cannot be moved while one plays.
		if(cameraEffectController.IsPlayingSkillEffect) {
			inputStick = Vector2.zero;
			pinchMove = 0;
		}
		
		float inputH;	//左右入力
		float inputV;	//上下入力
		
		if(cameraType)
		{
			inputH = inputStick.x;
			inputV = inputStick.y;
		}
		else
		{
			//入力の大きい方の軸のみ使用
			inputH = inputStick.x;
			inputV = inputStick.y;
			// Keeps only the dominant axis. On a tie the horizontal input is dropped.
			if(Mathf.Abs(inputV) < Mathf.Abs(inputH))
			{
				inputV = 0;
			}
			else
			{
				inputH = 0;
			}
		}
		
		//ピンチ移動
		if(!isFixedCameraMode || isFixedCameraDisable)
		{
			// A positive pinch moves the camera closer.
			distance -= pinchMove;
			
			if(!isViewerCameraMode && !isDebugCamMode && distance > distanceMax)
			{
				distance = distanceMax;
			}
			if(!isViewerCameraMode && distance < 3)
			{
				distance = 3;
			}
		}
		else if(isFixedCameraDistanceMove)
		{
			distance -= pinchMove;
			
			if(!isViewerCameraMode && !isDebugCamMode && distance > fixedDistanceMax)
			{
				distance = fixedDistanceMax;
			}
			if(!isViewerCameraMode && distance < fixedDistanceMin)
			{
				distance = fixedDistanceMin;
			}
		}
		
		float rotateYawAdd = 0.0f;						//左右回転
		
		// Dead zone, then shift so the output starts at zero. Example: 0.11 → 0.10 → 0.10 / 0.2 =
		// 0.5 → 100 deg/s at speed 200, before the option multiplier.
		if(Mathf.Abs(inputH) > rotateInputThresholdH)
		{
			if(inputH > 0)
			{
				inputH -= rotateInputThresholdH;
			}
			else
			{
				inputH += rotateInputThresholdH;
			}
			
			if(inputH > rotateInputMaxDist)
			{
				inputH = rotateInputMaxDist;
			}
			if(inputH < -rotateInputMaxDist)
			{
				inputH = -rotateInputMaxDist;
			}
			
			rotateYawAdd = rotateSpeedH * (inputH / rotateInputMaxDist);
			rotateYawAdd *= rotateSpeedOption;
			
			//操作されたら自動回転を止める
			inSkillMode = false;
			movePlayerForward = false;
		}
		
		if(inSkillMode)
		{
			// Turns the camera until the camera-to-player horizontal direction matches the skill's
			// source-to-target direction. A dot above 0.983 means within about 10.6 degrees.
			Vector2 skillMove = new Vector2(skillModeTargetPos.x, skillModeTargetPos.z) - new Vector2(skillModeSourcePos.x, skillModeSourcePos.z);
			Vector2 skillDirection = skillMove.normalized;
			
			Vector2 cameraToPlayer = new Vector2(transform.position.x, transform.position.z) - new Vector2(camTransform.position.x, camTransform.position.z);
			Vector2 cameraDirection = cameraToPlayer.normalized;
			
			float dot = Vector2.Dot(skillDirection, cameraDirection);
			
			if(dot > 0.983)
			{
				inSkillMode = false;
			}
			else
			{
				//角度差
				float angleDiff = (1 - (dot + 1) / 2) * 180;
				
				float skillDistance = Vector2.Distance(new Vector2(skillModeTargetPos.x, skillModeTargetPos.z), new Vector2(skillModeSourcePos.x, skillModeSourcePos.z));
				// Equals angleDiff * skillDistance / skillModeMaxVelocity, clamped to [1,
				// angleDiff]. Example: 90 degrees, distance 5, velocity 10 → 45 degrees.
				// setSkillMode never accepts a zero horizontal distance, so there is no division
				// by zero.
				float rotateStep = angleDiff / (skillModeMaxVelocity / skillDistance);
				
				if(rotateStep < 1)
				{
					rotateStep = 1;
				}
				if(rotateStep > angleDiff)
				{
					rotateStep = angleDiff;
				}
				
				// The sign of the 2D cross product picks the turn direction.
				if(skillDirection.x * cameraDirection.y - skillDirection.y * cameraDirection.x < 0)
				{
					rotateStep *= -1.0f;
				}
				
				// Divided by deltaTime because the rotation below multiplies by it, so the whole
				// step lands in this single frame.
				rotateYawAdd = rotateStep / Time.deltaTime;
			}
		}
		
		//カメラを背後に回り込ませる
		if(movePlayerForward)
		{
			Vector3 camForward = camTransform.forward;
			float forwardAngle = Vector2.Angle(new Vector2(camForward.x, camForward.z), new Vector2(targetForward.x, targetForward.z));
			
			if(forwardAngle >= 1)
			{
				float rotateAngle = forwardAngle;
				if(rotateAngle < 1)
				{
					rotateAngle = 1;
				}
				if(forwardAngle < rotateAngle)
				{
					rotateAngle = forwardAngle;
				}
				
				if(AngleDir(camForward, targetForward, Vector3.up) == 2)
				{
					// Reduces to -forwardAngle, turning the other way when AngleDir reports
					// counter-clockwise.
					forwardAngle = (360 - (360 - forwardAngle)) * -1;
					rotateAngle = forwardAngle;
				}
				
				rotateYawAdd = rotateAngle * 8;
			}
			else
			{
				rotateYawAdd = 0;
				movePlayerForward = false;
			}
		}
		
		float rotatePitchSpeed = 0.0f;					//上下回転
		
		// Same dead zone, shift and clamp as the horizontal axis, with the vertical threshold.
		if(Mathf.Abs(inputV) > rotateInputThresholdV)
		{
			if(inputV > 0)
			{
				inputV -= rotateInputThresholdV;
			}
			else
			{
				inputV += rotateInputThresholdV;
			}
			
			if(inputV > rotateInputMaxDist)
			{
				inputV = rotateInputMaxDist;
			}
			if(inputV < -rotateInputMaxDist)
			{
				inputV = -rotateInputMaxDist;
			}
			
			rotatePitchSpeed = rotateSpeedV * inputV / rotateInputMaxDist;
			rotatePitchSpeed *= rotateSpeedOption;
		}
		
		// カメラ上下回転本体
		Vector3 localAngles = camTransform.localEulerAngles;
		// localEulerAngles.x is 0..360, so values above 180 are made negative for signed clamping.
		// Example: 350 → -10.
		float y = localAngles.x;
		if(y > 180)
		{
			y -= 360;
		}
		
		// Positive vertical input decreases the pitch angle.
		float rotatePitchAdd = -rotatePitchSpeed * Time.deltaTime;
		
		if (isFixedCameraMode && !isFixedCameraDisable)	//固定カメラモードの場合
		{
			// Instead of rejecting the step, shrinks it so pitch lands exactly on the bound.
			// Viewer mode skips the limits.
			if(!isViewerCameraMode && y + rotatePitchAdd > fixedRotateXMax)
			{
				rotatePitchAdd = fixedRotateXMax - y;
			}
			
			if(!isViewerCameraMode && y + rotatePitchAdd < fixedRotateXMin)
			{
				rotatePitchAdd = fixedRotateXMin - y;
			}
		}
		else	//通常のカメラ
		{
			if(!isViewerCameraMode && y + rotatePitchAdd > rotateXMax)
			{
				rotatePitchAdd = rotateXMax - y;
			}
			
			if(!isViewerCameraMode && y + rotatePitchAdd < rotateXMin)
			{
				rotatePitchAdd = rotateXMin - y;
			}
		}
		
		float rotateYawOffset = 0.0f;
		
		//カメラを回転
		camTransform.Rotate(0, (rotateYawAdd + rotateYawOffset) * Time.deltaTime, 0, Space.World);
		camTransform.Rotate(rotatePitchAdd, 0, 0);						// 上下回転
		
		// 注視点をオフセットする
		Vector3 lookAtTarget = targetTransform.position;
		lookAtTarget.y += lookAtAdjustHeight;
		lookAtTarget += LookAtAdjustHorizontal;
		camLookAt = Vector3.Lerp(camLookAt, lookAtTarget, Time.deltaTime * moveDelay);
		
		// 注視点からの距離を考慮してカメラの座標を設定する
		camTransform.position = camLookAt;
		// Translate defaults to local space, so this backs the camera away along its own view
		// direction.
		camTransform.Translate (Vector3.back * distance);
		
		//カメラエフェクトのアップデート
		isUpdatedPrevEffect = cameraEffectController.IsZooming || cameraEffectController.IsShaking;
		savedPosition = camTransform.position;
		savedRotation = camTransform.rotation;
		cameraEffectController.OnUpdate();
		
		TouchButtonManager.AnalogRefresh(1);
	}
	
	// オフセット回転の原点の座標回転
	public void ResetRotation()
	{
		// Uses this object's yaw with the initial pitch, then snaps position without smoothing.
		Reposition(Quaternion.Euler( rotateXIni, transform.localEulerAngles.y, 0 ));
	}
	
	// 注視点を求めてカメラの座標を設定する `
	public void MoveImmediate()
	{
		Transform camTransform = Camera.main.transform;
		
		// 注視点をオフセットする
		Vector3 to = targetTransform.position;
		to.y += lookAtAdjustHeight;
		// Unlike LateUpdate there is no lerp: the look-at point snaps to the target at once.
		camLookAt = to + Camera.main.transform.right.normalized * lookAtAdjustHorizontal;
		
		// 注視点からの距離を考慮して
		camTransform.position = camLookAt;
		camTransform.Translate (Vector3.back * distance);
	}
	
	// 回転を与えてカメラの座標を設定する
	public void Reposition(Quaternion rotation)
	{
		Transform camTransform = Camera.main.transform;
		camTransform.rotation = rotation;
		
		// 座標を書き換え
		MoveImmediate();
	}

	//ゲーム開始と同時にカメラを背後に持ってくる
	public void MoveForward()
	{
		// Starts the turn-behind toward the target's current forward and stops any skill tracking.
		movePlayerForward = true;

		inSkillMode = false;

		trCameraWork.TargetInit();

		targetForward = targetTransform.forward;
	}
	//======カメラシェイクイベント=======
	public void CallShake(float startTime, float existTime, float vamp, float vinterval, float hamp, float hinterval, bool allowOverwrite = true, bool usePlaybackRate = false)
	{
		cameraEffectController.CallShake(startTime, existTime, vamp, vinterval, hamp, hinterval, 0, allowOverwrite, usePlaybackRate);
	}
	public void CallShake(CameraShakeElement element, bool allowOverwrite = true, bool usePlaybackRate = false)
	{
		cameraEffectController.CallShake(element, allowOverwrite, usePlaybackRate);
	}
	//======カメラズームイベント=========
	public void CallZoom(float startTime, float existTime, float moveVal, int linkedCameraID, bool usePlaybackRate = false)
	{
		// Zooms from the current distance to distance - moveVal.
		cameraEffectController.CallZoom(startTime, existTime, distance, distance - moveVal, linkedCameraID, usePlaybackRate);
	}
	public void CallZoom(CameraZoomElement element, bool usePlaybackRate = false)
	{
		cameraEffectController.CallZoom(element, distance, usePlaybackRate);
	}
	//========カメラフェードイベント=========
	public void CallFade(float existTime, bool usePlaybackRate = false)
	{
		cameraEffectController.CallFade(existTime, usePlaybackRate);
	}
	//========カメライベント再生速度========
	public void SetCameraEffectPlaybackRate(float rate)
	{
		cameraEffectController.SetPlaybackRate(rate);
	}
	//======スキルカメライベント=========
	public void setSkillMode(Vector3 posTarget, Vector3 posSource)	//よく飛ぶスキルのカメラ挙動
	{
		setSkillMode(posTarget, posSource, 10);
	}

	public void setSkillMode(Vector3 posTarget, Vector3 posSource, float vel)	//よく飛ぶスキルのカメラ挙動
	{
		Vector2 diff = new Vector2(posTarget.x, posTarget.z) - new Vector2(posSource.x, posSource.z);
		Vector2 diffNormal = diff.normalized;

		// A zero horizontal difference normalizes to a zero vector, so skill mode is not entered.
		if(diffNormal.sqrMagnitude >= 0.9)
		{
			inSkillMode = true;
			skillModeMaxVelocity = vel;
			skillModeTargetPos = posTarget;
			skillModeSourcePos = posSource;
		}
	}
	//=====操作カメライベント======
	public void RotateSpeedChange(float in_speed)
	{
		rotateSpeedOption = in_speed * 0.8f +0.2f;
		// Re-applies the type so type-1 horizontal speed picks up the new option.
		SetCameraType(cameraType ? 1 : 0);
	}
	public void SetCameraType(int camType)
	{
		cameraType = (camType == 0)? false : true;

		if(cameraType == false)
		{
			rotateSpeedH = 200;
			rotateSpeedV = 200;
			rotateInputThresholdH = 0.01f;
			rotateInputThresholdV = 0.05f;
		}
		else
		{
			// Example: option 1.0 → rotateSpeedH 300. LateUpdate then multiplies by the option
			// again.
			float rotateSpeedValue = (100 * rotateSpeedOption);

			rotateSpeedH = 200 + rotateSpeedValue;
			rotateSpeedV = 100;

			rotateInputThresholdH = 0.01f;
			rotateInputThresholdV = 0.01f;
		}
	}
	
	public bool GetCameraType()
	{
		return cameraType;
	}

	//	カメラが後ろに回り込むときの方向判別
	private byte AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);

		if (dir > 0.0)
		{
			// 時計回りの回転
			return 1;
		}
		else if (dir < 0)
		{
			// 反時計回りの回転 
			return 2;
		}
		return 0;
	}


	//固定アングルカメラの角度情報取得
	public void CheckFixedCameraMode( int fieldNumber )
	{
		FixedCameraSettingsData fixedCameraSetting = GlobalResources.GLOBAL_RESOURCES.fixedCameraSettingsData;
		
		if(fixedCameraSetting.IsFixedCameraMap(fieldNumber) == true)
		{
			isFixedCameraMode = true;
			
			fixedDistance = 0;
			fixedRotateXMin = 0;
			fixedRotateXMax = 0;
			float cameraCorrectRot = 0;
			
			// fixedDistanceMin and fixedDistanceMax are passed with whatever values they already
			// hold.
			fixedCameraSetting.GetFixedCameraSetting(fieldNumber, ref fixedDistance, ref fixedRotateXMin, ref fixedRotateXMax, ref fixedDistanceMin, ref fixedDistanceMax, ref cameraCorrectRot);
			distance = fixedDistance;
			
			SetFixedCameraData(fixedDistance,fixedRotateXMin, fixedRotateXMax, fixedDistanceMin, fixedDistanceMax);
			
			// The fixed camera always starts facing yaw 180, with the configured pitch.
			Camera.main.transform.localRotation = Quaternion.Euler(cameraCorrectRot, 180, 0);
		}
		else
		{
			isFixedCameraMode = false;
		}
	}
	
	public void SetFixedCameraData(float fixedDistance, float fixedRotateXMin, float fixedRotateXMax, float fixedDistanceMin, float fixedDistanceMax)
	{
		this.fixedDistance = fixedDistance;	
		this.fixedRotateXMin = fixedRotateXMin;
		this.fixedRotateXMax = fixedRotateXMax;
		
		this.fixedDistanceMax = fixedDistanceMax;
		
		this.fixedDistanceMin = fixedDistanceMin;
		
		distance = fixedDistance;
		
		// Only sets the flag; equal bounds leave it as it was.
		if(fixedDistanceMin != fixedDistanceMax)
		{
			isFixedCameraDistanceMove = true;
		}
		
	}
	
	/// <summary>
	/// Restores the stored fixed distance and zeroes pitch, keeping yaw and roll.
	/// </summary>
	public void SetFixedCameraData()
	{
		distance = fixedDistance;
		Vector3 rotation = Camera.main.transform.localEulerAngles;
		rotation.Set(0 , Camera.main.transform.localEulerAngles.y , Camera.main.transform.localEulerAngles.z);
		Camera.main.transform.localEulerAngles = rotation;
	}
	
	
	public void SetTarget(Transform t)
	{
		targetTransform = t;
	}

	public void SetEventTarget(Transform t)
	{
		eventTargetTransform = t;
	}
	
	public void LoadSavedDistance()
	{
		// Pairs with SaveCurrentDistance; before any save, it restores distanceIni from Start.
		distance = savedDistance;
	}
	
	public void SaveCurrentDistance()
	{
		savedDistance = distance;
	}
	
	//===WW歼滅戦追加===
	private void BoardingUpdate()
	{
		// Clamps pinch zoom to the boarded weapon's own range. Rotation and placement are left to
		// SetLookAtAndPos.
		float pinchMove = controlPad.PinchMove;
		distance -= pinchMove;
		
		if(distance > boardingWeapon.maxCameraDistance)
			distance = boardingWeapon.maxCameraDistance;
		else if(distance < boardingWeapon.minCameraDistance)
			distance = boardingWeapon.minCameraDistance;
		
		
		WeaponShakeUpdate();
	}
	
	public void Boarding(WvWWeaponElement ele)
	{
		isBoading = true;
		boardingWeapon = ele;
		// Boarding starts at the weapon's default distance and turns the camera behind the target.
		distance = ele.defaultCameraDistance;
		cameraEffectController.Boarding();
		
		//カメラの正面をプレイヤーの正面方向に向ける
		MoveForward();
	}
	
	public void Deplaning()
	{
		// Does nothing unless boarded, so repeated calls are harmless.
		if(isBoading == false)
			return;
		
		//カメラの正面をプレイヤーの正面方向に向ける
		MoveForward();
		
		isBoading = false;
		boardingWeapon = null;
		cameraEffectController.Deplaning();
	}
	
	public void SetLookAtAndPos(Vector3 pivotPos, Vector3 lookAtPos, Transform rotTrans, float offsetY, float height)
	{
		Transform camTransform = Camera.main.transform;
		
		// The offset is built in rotTrans space: up by offsetY plus height scaled by the zoom
		// ratio, back by distance plus the shake length. This needs boardingWeapon, so call it
		// only while boarded.
		Vector3 distPosition = new Vector3(0, offsetY + height * OffsetRatio(distance), -(distance + NowLength));

		distPosition = rotTrans.TransformVector(distPosition);
		camTransform.LookAt( lookAtPos );
		camTransform.position 	= pivotPos + distPosition;
	}

	private float OffsetRatio(float distance)
	{
		// 0 at the weapon's minimum distance, 1 at its maximum. Example: min 4, max 8, distance 6
		// → 0.5. Equal limits divide by zero.
		return (distance - boardingWeapon.minCameraDistance) / (boardingWeapon.maxCameraDistance - boardingWeapon.minCameraDistance);
	}
	
	public void SetWeaponShake(float time, float length, float reverceTime)
	{
		// The SMALL shake setting disables weapon shake entirely.
		if(ShakeScaleType == OptionControlSettingWindow.CameraShakeType.SMALL)
			return;
		
		firstMoveTime = time;
		moveLength = length;
		this.reverceTime = reverceTime;
		shakeStartTime = Time.time;
		isWeaponShaking = true;
	}
	
	private void WeaponShakeUpdate()
	{
		if(isWeaponShaking == false)
			return;
		
		float nowTime = Time.time - shakeStartTime;
		// NowLength grows linearly over firstMoveTime and then shrinks over reverceTime. Example:
		// 0.1 s, 0.5, 0.4 s → 0.25 at 0.05 s and 0.25 again at 0.3 s. When it finishes, NowLength
		// keeps its last computed value.
		if(nowTime < firstMoveTime)
		{
			float rate = nowTime / firstMoveTime;
			NowLength = moveLength * rate;
		}
		else if(nowTime - firstMoveTime < reverceTime)
		{
			float rate = (nowTime - firstMoveTime) / reverceTime;
			NowLength = moveLength * (1.0f - rate);
		}
		else
		{
			moveLength = 0;
			firstMoveTime = 0;
			reverceTime = 0;
			isWeaponShaking = false;
			shakeStartTime = 0;
		}
	}
}
