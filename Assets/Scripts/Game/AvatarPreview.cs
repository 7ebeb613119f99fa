using UnityEngine;

/// <summary>
/// 3D preview of a character in a window: a preview camera looking at an AvatarPreviewPlayer
/// built from an AvatarDisplay. Items can be tried on over the base avatar; the model turns with
/// drags on the preview and the camera dollies in and out.
/// </summary>
public class AvatarPreview : MonoBehaviour
{
	// How close and how far the camera may dolly from where it started (local z offset).
	private const float DOLLY_NEAR_LIMIT = 1.0f;
	private const float DOLLY_FAR_LIMIT = -1.0f;
	// Degrees the model turns per pixel of horizontal drag.
	private const float ROTATE_PER_PIXEL = 0.5f;

	[SerializeField] private Camera m_PreviewCamera;
	[SerializeField] private GameObject m_Lights;
	[SerializeField] private GameObject m_ResetButton;

	private AvatarPreviewPlayer m_PreviewPlayer;
	private Vector3 m_DefaultCameraLocalPos;
	private Rect m_DefaultViewPort = new Rect(0f, 0f, 1f, 1f);
	private Vector3 m_RootLocalPos;
	private bool m_ModelDisp = true;
	private Vector2 m_LastTouchPos;
	private bool m_Dragging;

	protected Vector3 m_ModelPos;
	protected Vector3 m_ModelRot;
	protected Vector3 m_ModelScale;

	protected virtual Vector3 DefaultModelPos { get { return new Vector3(0f, -0.8f, 0f); } }
	protected virtual Vector3 DefaultModelRot { get { return new Vector3(0f, 180f, 0f); } }
	protected virtual Vector3 DefaultModelScale { get { return Vector3.one; } }

	/// <summary>The previewed model object.</summary>
	protected virtual AvatarPreviewPlayer m_previewObj
	{
		get { return m_PreviewPlayer; }
		set { m_PreviewPlayer = value; }
	}

	protected Camera previewCamera { get { return m_PreviewCamera; } }

	/// <summary>The avatar items are tried on over.</summary>
	public AvatarDisplay BaseAvatar { get; set; }

	public AvatarPreviewPlayer PreviewModel { get { return m_previewObj; } }

	public GameObject resetButton { get { return m_ResetButton; } }

	/// <summary>No model is being built: none was asked for yet, or the last one is shown.</summary>
	public bool ModelLoadEnd
	{
		get { return m_previewObj == null || !m_previewObj.isLoading; }
	}

	/// <summary>Shows or hides the model without destroying it.</summary>
	public bool ModelDisp
	{
		get { return m_ModelDisp; }
		set
		{
			m_ModelDisp = value;
			if (m_previewObj != null)
			{
				m_previewObj.gameObject.SetActive(value);
			}
		}
	}

	public Rect PreviewViewPort
	{
		get { return (m_PreviewCamera != null) ? m_PreviewCamera.rect : m_DefaultViewPort; }
		set
		{
			if (m_PreviewCamera != null)
			{
				m_PreviewCamera.rect = value;
			}
		}
	}

	/// <summary>Rotation of the model (Euler angles).</summary>
	public Vector3 ModelAngle
	{
		get { return m_ModelRot; }
		set
		{
			m_ModelRot = value;
			if (m_previewObj != null)
			{
				m_previewObj.transform.localEulerAngles = value;
			}
		}
	}

	public bool LightsActive
	{
		set
		{
			if (m_Lights != null)
			{
				m_Lights.SetActive(value);
			}
		}
	}

	public bool CameraActive
	{
		set
		{
			if (m_PreviewCamera != null)
			{
				m_PreviewCamera.gameObject.SetActive(value);
			}
		}
	}

	protected virtual void Awake()
	{
		m_ModelPos = DefaultModelPos;
		m_ModelRot = DefaultModelRot;
		m_ModelScale = DefaultModelScale;
		m_RootLocalPos = transform.localPosition;
		if (m_PreviewCamera != null)
		{
			m_DefaultCameraLocalPos = m_PreviewCamera.transform.localPosition;
			m_DefaultViewPort = m_PreviewCamera.rect;
		}
	}

	protected virtual void LateUpdate()
	{
		if (m_previewObj == null)
		{
			m_Dragging = false;
			return;
		}
		// A drag that starts on the preview turns the model around its vertical axis.
		if (Input.GetMouseButtonDown(0) && isPreviewCameraTouch(Input.mousePosition))
		{
			m_Dragging = true;
			m_LastTouchPos = Input.mousePosition;
		}
		else if (m_Dragging && Input.GetMouseButton(0))
		{
			Vector2 pos = Input.mousePosition;
			Vector3 angle = ModelAngle;
			angle.y -= (pos.x - m_LastTouchPos.x) * ROTATE_PER_PIXEL;
			ModelAngle = angle;
			m_LastTouchPos = pos;
		}
		else
		{
			m_Dragging = false;
		}
	}

	protected virtual void OnDestroy()
	{
		PreviewEnd();
	}

	/// <summary>Creates the model object under the preview when there is none.</summary>
	protected virtual void CheckPreviewObj()
	{
		if (m_previewObj == null)
		{
			GameObject obj = new GameObject(typeof(AvatarPreviewPlayer).Name);
			obj.transform.parent = transform;
			obj.transform.localPosition = m_ModelPos;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = m_ModelScale;
			m_previewObj = obj.AddComponent<AvatarPreviewPlayer>();
		}
		m_previewObj.transform.localEulerAngles = m_ModelRot;
	}

	/// <summary>Whether a screen position is on the preview camera's view.</summary>
	protected virtual bool isPreviewCameraTouch(Vector2 touchPos)
	{
		if (m_PreviewCamera == null)
		{
			return false;
		}
		Vector3 pos = m_PreviewCamera.ScreenToViewportPoint(touchPos);
		return pos.x >= 0f && pos.x <= 1f && pos.y >= 0f && pos.y <= 1f;
	}

	/// <summary>
	/// Moves the camera along its view by value (positive is closer); false once the limit is
	/// reached and the camera did not move.
	/// </summary>
	protected bool Dolly(float value)
	{
		if (m_PreviewCamera == null)
		{
			return false;
		}
		Transform cam = m_PreviewCamera.transform;
		float offset = cam.localPosition.z - m_DefaultCameraLocalPos.z;
		float next = Mathf.Clamp(offset + value, DOLLY_FAR_LIMIT, DOLLY_NEAR_LIMIT);
		if (Mathf.Abs(next - offset) < 0.0001f)
		{
			return false;
		}
		cam.localPosition = new Vector3(cam.localPosition.x, cam.localPosition.y, m_DefaultCameraLocalPos.z + next);
		return true;
	}

	/// <summary>Shows an avatar.</summary>
	public void PreviewStart(AvatarDisplay avatar)
	{
		if (avatar == null)
		{
			return;
		}
		CheckPreviewObj();
		m_previewObj.gameObject.SetActive(m_ModelDisp);
		m_previewObj.DisplayStart(avatar, m_PreviewCamera);
	}

	/// <summary>Shows the base avatar as it is.</summary>
	public void PreviewStart()
	{
		AvatarDisplay avatar = CopyBaseAvatar();
		avatar.SetFromIds();
		PreviewStart(avatar);
	}

	/// <summary>Shows the base avatar wearing the item, in the slot the item is worn in.</summary>
	public void PreviewStart(ItemElement item)
	{
		AvatarDisplay avatar = CopyBaseAvatar();
		if (item != null)
		{
			WearItem(avatar, item);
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

	/// <summary>Shows the base avatar wearing an item in the given equipment slot.</summary>
	public void PreviewStart(int itemNo, EquipSite site)
	{
		AvatarDisplay avatar = CopyBaseAvatar();
		switch (site)
		{
		case EquipSite.WEAPON:
			avatar.rightweapon_id_org = itemNo;
			break;
		case EquipSite.Head:
			avatar.head_id_org = itemNo;
			break;
		case EquipSite.Body:
		case EquipSite.ARMER_UPPER:
			avatar.tops_id_org = itemNo;
			break;
		case EquipSite.FOOT:
			avatar.bottoms_id_org = itemNo;
			break;
		case EquipSite.ArmL:
			avatar.leftweapon_id_org = itemNo;
			break;
		case EquipSite.Accessory:
			avatar.acce1_id_org = itemNo;
			break;
		}
		avatar.SetFromIds();
		PreviewStart(avatar);
	}

	/// <summary>Removes the model.</summary>
	public void PreviewEnd()
	{
		if (m_previewObj != null)
		{
			m_previewObj.DestroyRequest();
			m_previewObj = null;
		}
	}

	/// <summary>Puts the camera back where it started, with its start viewport.</summary>
	public void ResetPreviewCamera()
	{
		ResetPreviewCamera(m_DefaultViewPort);
	}

	public void ResetPreviewCamera(Rect viewPort)
	{
		if (m_PreviewCamera == null)
		{
			return;
		}
		m_PreviewCamera.transform.localPosition = m_DefaultCameraLocalPos;
		m_PreviewCamera.rect = viewPort;
	}

	/// <summary>
	/// Fits the preview camera's viewport to a UI area given by its centre (local position on the
	/// UI root) and size, and keeps it as the viewport the camera is reset to.
	/// </summary>
	public void SetPreviewCameraSetting(Vector3 areaLocalPosition, Vector3 areaSize)
	{
		float width = GameSystemBase.UIRootWidth;
		float height = GameSystemBase.UIRootHeight;
		if (width <= 0f || height <= 0f)
		{
			return;
		}
		float x = (areaLocalPosition.x - areaSize.x * 0.5f + width * 0.5f) / width;
		float y = (areaLocalPosition.y - areaSize.y * 0.5f + height * 0.5f) / height;
		m_DefaultViewPort = new Rect(x, y, areaSize.x / width, areaSize.y / height);
		PreviewViewPort = m_DefaultViewPort;
	}

	/// <summary>Takes the camera's current position as the one it is reset to.</summary>
	public void UpdateDefaultCameraLocalPos()
	{
		if (m_PreviewCamera != null)
		{
			m_DefaultCameraLocalPos = m_PreviewCamera.transform.localPosition;
		}
	}

	/// <summary>Puts the model back at its default position, angle and scale.</summary>
	public void ResetModelTransform()
	{
		m_ModelPos = DefaultModelPos;
		m_ModelRot = DefaultModelRot;
		m_ModelScale = DefaultModelScale;
		if (m_previewObj != null)
		{
			m_previewObj.transform.localPosition = m_ModelPos;
			m_previewObj.transform.localEulerAngles = m_ModelRot;
			m_previewObj.transform.localScale = m_ModelScale;
		}
	}

	/// <summary>Puts the preview root back where it was placed.</summary>
	public void ResetRootPos()
	{
		transform.localPosition = m_RootLocalPos;
	}

	/// <summary>Plays an emotion on the model; startTime is the time into the emotion.</summary>
	public void StartEmotion(int emotionNo, float startTime)
	{
		if (m_previewObj == null)
		{
			return;
		}
		m_previewObj.SetupEmotionEffectRandomValue();
		m_previewObj.SetEmotionStartFrom(emotionNo, 0);
	}

	/// <summary>Keeps the model's emotion effects facing the preview camera.</summary>
	public void EmotionUpdate()
	{
		if (m_previewObj != null && m_PreviewCamera != null)
		{
			m_previewObj.SetBillBoardCamera(m_PreviewCamera);
		}
	}

	private AvatarDisplay CopyBaseAvatar()
	{
		return (BaseAvatar != null) ? (AvatarDisplay)BaseAvatar.Clone() : new AvatarDisplay();
	}

	/// <summary>
	/// Puts an item in its slot, as character creation does: weapons in the right hand (the left
	/// when it is taken), armour and avatar clothes by sub-kind (1 head, 2 tops, 3 bottoms,
	/// 4 accessory, 52 shield), composite armour in the tops slot.
	/// </summary>
	internal static void WearItem(AvatarDisplay avatar, ItemElement item)
	{
		int kind = item.itemKind;
		int subKind = item.itemsubKind;
		if (kind == (int)ItemElementBase.NewItemKind.WEAPON || kind == (int)ItemElementBase.NewItemKind.AVATER_WEAPON)
		{
			avatar.rightweapon_id_org = item.itemNo;
			return;
		}
		if (kind != (int)ItemElementBase.NewItemKind.ARMOR && kind != (int)ItemElementBase.NewItemKind.AVATER_CLOATH)
		{
			return;
		}
		switch ((ItemElementBase.NewItemSubKind)subKind)
		{
		case ItemElementBase.NewItemSubKind.AVATAR_HEAD:
			avatar.head_id_org = item.itemNo;
			break;
		case ItemElementBase.NewItemSubKind.AVATAR_TOPS:
			avatar.tops_id_org = item.itemNo;
			break;
		case ItemElementBase.NewItemSubKind.AVATAR_BOTTOMS:
			avatar.bottoms_id_org = item.itemNo;
			break;
		case ItemElementBase.NewItemSubKind.AVATAR_ACCESSORY:
			avatar.acce1_id_org = item.itemNo;
			break;
		case ItemElementBase.NewItemSubKind.AVATAR_SHIELD:
			avatar.leftweapon_id_org = item.itemNo;
			break;
		default:
			if (item.isCompositeArmor)
			{
				avatar.tops_id_org = item.itemNo;
			}
			break;
		}
	}
}
