/*
 * Runs a mountable weapon on top of the field player controller. InitMob finds the barrel, muzzle
 * and seat bones and swaps the barrel's shader. Boarding looks up the weapon data by unique ID,
 * starts a countdown window, hides the life bar and name, and snaps the yaw to the object's base
 * rotation. While boarded, SetRotate turns stick input into yaw or barrel pitch, each scaled by
 * frame time and clamped to the weapon data's limits. Deplaning and OnDestroy remove the countdown
 * window, and the isBoarding flag changes how positioning and HP bar visibility behave.
 */
using System;
using UnityEngine;

namespace InstallationWeapon
{
	/// <summary>
	/// 設置兵器の初期化や行動を制御するクラス.
	/// </summary>
	public class InstallationWeaponController : FieldPlayerController
	{

		#region メソッド

		/// <summary>
		/// 着いたら.
		/// </summary>
		/// <param name="uniqueID">一意ID.</param>
		/// <param name="lifeTime">寿命.</param>
		public void Boarding(int uniqueID, int lifeTime)
		{


			// If the ID is not found, nothing else runs and the weapon stays unboarded; SetRotate
			// reads weaponInfo, so it needs a successful lookup first.
			weaponInfo = GlobalResources.GLOBAL_RESOURCES.wvwWeaponData.FindUniqueID(uniqueID);

			if (weaponInfo == null)
			{
				return;
			}

// アロー起動タイム改修 2019/07/27
			float x = -GameSystemBase.UIRootWidth * 0.5f;
			// x is minus half the root width; with a root 720 high, y = 360 - 160 = 200.
			float y = (GameSystemBase.UIRootHeight * 0.5f) - 160;
			timeCount = TimeCountWindow.Create(new Vector2(x, y));
// アロー起動タイム改修 2019/07/27 fin

			timeCount.SetCountNum(lifeTime);
			// The countdown starts from the given lifeTime.
			timeCount.CountStart();

			SetLifeBarAndNameEnable(false);

			// With this flag set, IsInHpBarViewDist does nothing and SetPositionImmediate takes
			// its boarded branch.
			isBoarding = true;

			// Facing starts at the object's base yaw; AddRotate adds turningRotY to this same
			// base, and Deplaning zeroes that offset.
			moveEndRot.y = WvWObjectInfo.rot;
			this.transform.localRotation = Quaternion.Euler(moveEndRot);
		}

		public void Deplaning()
		{
			SetLifeBarAndNameEnable(true);

			isBoarding = false;

			// Clears the yaw and pitch offsets so the next AddRotate or AddGunBarrelRotate starts
			// from zero.
			turningRotY = 0;
			gunBarrelRot = Vector3.zero;

			if (timeCount != null)
			{
				Destroy(timeCount.gameObject);
			}
		}

		/// <summary>
		/// キャラクターからの視点でそのキャラクターのレベル等の情報を表示するかを設定
		/// </summary>
		/// <param name="isIn">表示するならtrue表示しないならfalse</param>
		public override void IsInHpBarViewDist(bool isIn)
		{
			//大砲に乗ったら状態に関わらず
			if (isBoarding)
			{
				// While boarded, requests to show the bar are ignored, so it stays hidden as
				// Boarding set it.
				return;
			}

			base.IsInHpBarViewDist(isIn);
		}

		#endregion

		#region プロパティ

		#region フィールド

		Transform _gunBarrelTrans = null;

		Transform _seatTrans = null;

		Transform _muzzleTrans = null;

		Vector3 turningRot = Vector3.zero;

		Vector3 gunBarrelRot = Vector3.zero;

		float turningRotY = 0;

		bool isBoarding = false;

		TimeCountWindow timeCount = null;

		Renderer gunBarrelRenderer = null;

		Shader[] gunbarrelDefShader = null;
		#endregion
		public Transform gunBarrelTrans
		{
			get
			{
				return _gunBarrelTrans;
			}
			protected set
			{
				_gunBarrelTrans = value;
			}
		}

		public Transform seatTrans
		{
			get
			{
				return _seatTrans;
			}

			protected set
			{
				_seatTrans = value;
			}
		}

		public Transform muzzleTrans
		{
			get
			{
				return _muzzleTrans;
			}
			protected set
			{
				_muzzleTrans = value;
			}
		}

		public Vector3 rotate
		{
			get
			{
				// Combines barrel pitch with body yaw; roll is always zero.
				return new Vector3(gunBarrelRot.x, moveEndRot.y, 0);
			}
		}

		public WvWWeaponElement weaponInfo
		{
			get;
			protected set;
		} = null;

		#endregion

		

		/// <summary>
		/// コンポーネントが有効になったときの初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			turningRot = Vector3.zero;
			gunBarrelRot = Vector3.zero;
			deadAnimTime = 0f;
		}

		/// <summary>
		/// モブとして初期化.
		/// </summary>
		/// <param name="response">The response.</param>
		/// <param name="inMonster">In monster.</param>
		/// <param name="mobMane">Mob mane.</param>
		public override bool InitMob(MobInfoResponsePacket response, Monster inMonster, MobManager mobMane)
		{
			// Bones and shaders are set up only after the base initialisation succeeds.
			bool requestResult = base.InitMob(response, inMonster, mobMane);

			if (requestResult == false)
			{
				return false;
			}

			gunBarrelTrans = getBone(Module.String.bpstr(898932));
			MeshRenderer gunBarrelRenderer = gunBarrelTrans.GetComponent<MeshRenderer>();

			muzzleTrans = getBone(Module.String.bpstr(896816));
			seatTrans = getBone(Module.String.bpstr(895201));

			Material mainMaterial = null;
			if (gunBarrelRenderer != null)
			{
				mainMaterial = gunBarrelRenderer.materials[0];
			}

			if (mainMaterial != null)
			{
				// Takes the shader with the same name from avatargen's shader set, and falls back
				// to the proxy light probes shader when that lookup gives null.
				mainMaterial.shader = avatargen.shaders.GetShader(mainMaterial.shader.name);

				if (mainMaterial.shader == null)
				{
					mainMaterial.shader = avatargen.shaders.proxyLightProbesColorShader;
				}
			}

			return true;
		}

		/// <summary>
		/// 強制位置設定.
		/// </summary>
		/// <param name="mpos">場所.</param>
		/// <param name="mrot">向き.</param>
		public override void SetPositionImmediate(Vector3 mpos, Vector3 mrot)
		{
			if (isBoarding == true)
			{
				// While boarded, the incoming yaw goes only into turningRot; only the barrel pitch
				// and the position are applied.
				turningRot = mrot;

				if (_gunBarrelTrans != null)
				{
					gunBarrelRot.x = mrot.x;
					_gunBarrelTrans.localRotation = Quaternion.Euler(gunBarrelRot);
				}
		
				this.transform.position = mpos;
				return;
			}

			// When not boarded, only the yaw is applied and mpos is ignored.
			moveEndRot.y = mrot.y;
			this.transform.localRotation = Quaternion.Euler(moveEndRot);
		}

		public void SetRotate(Vector2 inputVec)
		{
			// The larger axis wins: (0.8, 0.5) gives 0.64 > 0.25, so yaw turns positive; on a tie,
			// pitch moves.
			if (inputVec.x * inputVec.x > inputVec.y * inputVec.y)
			{
				AddRotate(inputVec.x > 0);
				return;
			}

			AddGunBarrelRotate(inputVec.y > 0);
		}

		private void AddGunBarrelRotate(bool isPlus)
		{
			// Positive input lowers x; with speed 30 and deltaTime 0.02, that is -0.6 degrees per
			// frame.
			gunBarrelRot.x += (isPlus ? -1 : 1) 
				* (weaponInfo.rotateXSpeed * Time.deltaTime);

		
			gunBarrelRot.x = Mathf.Clamp(
				gunBarrelRot.x, weaponInfo.rotateXLowerLimit, weaponInfo.rotateXUpperLimit);
		

			_gunBarrelTrans.localRotation = Quaternion.Euler(gunBarrelRot);
		}

		private void AddRotate(bool isPlus)
		{
			turningRotY += (isPlus ? 1 : -1) * (weaponInfo.rotateYSpeed * Time.deltaTime);


			// The limits bound the offset from the base yaw; limits -45..45 on base 90 allow yaw
			// from 45 to 135.
			turningRotY = Mathf.Clamp(
				turningRotY, weaponInfo.rotateYLowerLimit, weaponInfo.rotateYUpperLimit);

			moveEndRot.y = WvWObjectInfo.rot + turningRotY;
			this.transform.localRotation = Quaternion.Euler(moveEndRot);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (timeCount != null)
			{
				Destroy(timeCount.gameObject);
			}

			//アルファ補間
			fieldPlayer.UpdateAlphaTask = (alpha, shader) =>
			{
				return;
			};
		}
	}
}
