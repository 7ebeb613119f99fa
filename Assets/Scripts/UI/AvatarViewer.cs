using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
	/// <summary>
	/// The uGUI avatar preview: the base avatar (a player's or a default one) shown through the
	/// viewer's camera, trying items on. Drags turn the model; reset turns it back.
	/// </summary>
	public class AvatarViewer : BaseViewer
	{
		private static readonly Vector3 DEFAULT_MODEL_POS = new Vector3(0f, -0.8f, 0f);
		private static readonly Vector3 DEFAULT_MODEL_ROT = new Vector3(0f, 180f, 0f);
		// Degrees the model turns per pixel of horizontal drag.
		private const float ROTATE_PER_PIXEL = 0.5f;

		[SerializeField] private GameObject lights = null;

		private AvatarPreviewPlayer player;
		private bool isEnabledPreview = true;

		/// <summary>The avatar items are tried on over.</summary>
		public AvatarDisplay BaseAvatar { get; set; }

		/// <summary>The model has been built.</summary>
		public bool ModelLoadEnd { get { return player != null && !player.isLoading; } }

		/// <summary>Shows or hides the model and its camera.</summary>
		public bool IsEnabledPreview
		{
			get { return isEnabledPreview; }
			set
			{
				isEnabledPreview = value;
				if (player != null)
				{
					player.gameObject.SetActive(value);
				}
				IsCameraActive = value;
			}
		}

		public bool LightsActive
		{
			set
			{
				if (lights != null)
				{
					lights.SetActive(value);
				}
			}
		}

		public bool IsCameraActive
		{
			set
			{
				if (PreviewCamera != null)
				{
					PreviewCamera.enabled = value;
				}
			}
		}

		/// <summary>Shows the base avatar as it is.</summary>
		public void PreviewStart()
		{
			AvatarDisplay avatar = CopyBaseAvatar();
			avatar.SetFromIds();
			PreviewStart(avatar);
		}

		/// <summary>Shows the base avatar wearing the item.</summary>
		public void PreviewStart(ItemElement item)
		{
			AvatarDisplay avatar = CopyBaseAvatar();
			if (item != null)
			{
				AvatarPreview.WearItem(avatar, item);
			}
			avatar.SetFromIds();
			PreviewStart(avatar);
		}

		/// <summary>Shows the base avatar with the given equipment item numbers.</summary>
		public void PreviewStart(int rightWeapon, int leftWeapon, int head, int tops, int bottoms, int acce1, int acce2, int acce3, int acce4)
		{
			AvatarDisplay avatar = CopyBaseAvatar();
			avatar.SetEquipItemIds(head, tops, bottoms, rightWeapon, leftWeapon, acce1, acce2, acce3, acce4);
			PreviewStart(avatar);
		}

		private void PreviewStart(AvatarDisplay avatar)
		{
			if (player == null)
			{
				GameObject obj = new GameObject(typeof(AvatarPreviewPlayer).Name);
				obj.transform.SetParent(transform, false);
				obj.transform.localPosition = DEFAULT_MODEL_POS;
				obj.transform.localEulerAngles = DEFAULT_MODEL_ROT;
				player = obj.AddComponent<AvatarPreviewPlayer>();
				PreviewModelObj = obj;
			}
			player.gameObject.SetActive(isEnabledPreview);
			player.DisplayStart(avatar, PreviewCamera);
		}

		/// <summary>Plays an emotion on the model.</summary>
		public void StartEmotion(int emotionNo, float startTime)
		{
			if (player == null)
			{
				return;
			}
			player.SetupEmotionEffectRandomValue();
			player.SetEmotionStartFrom(emotionNo, 0);
		}

		public override void DragFunc(PointerEventData data)
		{
			if (player == null || !IsPermitRotation)
			{
				return;
			}
			player.transform.Rotate(0f, -data.delta.x * ROTATE_PER_PIXEL * RotSpeed, 0f, Space.Self);
		}

		public override void DoubleTapFunc()
		{
			ResetButtonFunc();
		}

		public override void ResetButtonFunc()
		{
			if (player != null)
			{
				player.transform.localEulerAngles = DEFAULT_MODEL_ROT;
			}
		}

		private AvatarDisplay CopyBaseAvatar()
		{
			return (BaseAvatar != null) ? (AvatarDisplay)BaseAvatar.Clone() : new AvatarDisplay();
		}

		private void OnDestroy()
		{
			if (player != null)
			{
				player.DestroyRequest();
				player = null;
			}
		}
	}
}
