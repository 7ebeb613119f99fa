/*
 * Makes a pet that follows a field player. Create clones a hidden, disabled template object,
 * registers the clone on its owner and starts a coroutine that loads either a shared low-detail
 * model or the pet's own model, with a suffix chosen by player type. While the load runs, Update
 * does nothing. After that it deletes the pet on logout or when the owner is gone, and for OPC
 * owners it applies the pet display setting: it reloads when party status no longer matches the
 * chosen model, or deletes the pet when only party pets are shown. Otherwise MoveTask steers the
 * visible model toward a point beside the owner and switches between move and standby animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetController : MonoBehaviour
{
	private static readonly string LOD_MODEL_PATH = Module.gwm<string>(3344514053u) + GameConstants.RESOURCE_PATH_SLASH + Module.gwm<string>(750185345u);
	private static readonly string ANIM_STANDBY = Module.gwp<string>(1013037487u);
	private static readonly string ANIM_MOVE = Module.gwm<string>(49017196u);
	/// <summary>
	/// Local offset from the owner, rotated by the owner and scaled by 1 + ScaleAdd; with ScaleAdd
	/// 0.5 it becomes (-0.6, 2.1, -0.45).
	/// </summary>
	private readonly Vector3 m_PosOffset = new Vector3(-0.4f, 1.4f, -0.3f);
	private FieldPlayerController m_OwnerPlayer;
	private Animation m_CharAnim;
	private GameObject m_Model;
	private bool m_IsIniting;
	private bool m_isLOD;
	private PetsElement m_Element;
	private bool m_IsVisible;
	private Action m_Action;
	/// <summary>
	/// Template shared by all pets; it stays inactive and disabled, so its own Update never runs.
	/// </summary>
	private static GameObject originPetObj;

	public PetsElement Element
	{
		get
		{
			return m_Element;
		}
	}

	public bool IsVisible
	{
		get
		{
			return m_IsVisible;
		}
		// Showing the model snaps it to the owner through PosInit, so it does not glide in from
		// where it was when hidden; with no model only the flag changes.
		set
		{
			m_IsVisible = value;
			if (m_Model != null)
			{
				m_Model.SetActive(m_IsVisible);
				if (m_IsVisible)
				{
					PosInit();
				}
			}
		}
	}

	public void DontDestroyOnLoad()
	{
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public static PetController Create(FieldPlayerController owner, PetsElement ele)
	{
		if (owner == null || ele == null)
		{
			return null;
		}
		if (originPetObj == null)
		{
			originPetObj = new GameObject(Module.gwo<string>(2885838951u));
			PetController petController = originPetObj.AddComponent<PetController>();
			originPetObj.SetActive(false);
			petController.enabled = false;
		}
		// The clone starts inactive like the template, and it must be activated before Init,
		// because Unity cannot start a coroutine on an inactive object.
		GameObject gameObject = Object.Instantiate(originPetObj) as GameObject;
		gameObject.name = Module.gwl<string>(3256407943u) + owner.seatId;
		PetController clonedPet = gameObject.GetComponent<PetController>();
		owner.PetCtrl = clonedPet;
		gameObject.SetActive(true);
		clonedPet.enabled = true;
		clonedPet.Init(owner, ele);
		return clonedPet;
	}

	public void Delete()
	{
		ReleasePetResources();
		if (m_OwnerPlayer != null)
		{
			m_OwnerPlayer.PetCtrl = null;
		}
		// DestroyImmediate removes the object at once rather than at the end of the frame.
		Object.DestroyImmediate(base.gameObject);
	}

	public Coroutine Init(FieldPlayerController owner, PetsElement ele)
	{
		return StartCoroutine(InitTask(owner, ele));
	}

	private IEnumerator InitTask(FieldPlayerController owner, PetsElement ele)
	{
		// Guards against re-entry: an Init call during a load ends at once and leaves the running
		// load in place.
		if (m_IsIniting || owner == null || SceneManager.inst == null)
		{
			yield break;
		}
		m_IsIniting = true;
		m_OwnerPlayer = owner;
		m_Element = ele;
		// On a reload, the old model's meshes and materials are released before the model object
		// is destroyed.
		if (m_Model != null)
		{
			ReleasePetResources();
			Object.DestroyImmediate(m_Model);
		}
		m_isLOD = GetIsLOD();
		string path = string.Empty;
		if (m_isLOD)
		{
			path = PetController.LOD_MODEL_PATH;
		}
		else
		{
			string suffix = string.Empty;
			GameConstants.PlayerType playerType = m_OwnerPlayer.fieldPlayer.playerType;
			if (playerType == GameConstants.PlayerType.Player)
			{
				suffix = SceneManager.inst.LowSuffix_Player;
			}
			else if (playerType == GameConstants.PlayerType.Opc)
			{
				suffix = SceneManager.inst.LowSuffix_OPC;
			}
			path = GameConstants.RESOURCE_PATH_PET + ele.model_path + GameConstants.RESOURCE_PATH_SLASH + ele.model_path + suffix;
		}
		string err_text = string.Empty;
		// The callback creates a model only when an asset arrived and the owner is still set;
		// otherwise m_Model stays null and Update never reaches MoveTask.
		yield return AssetBundleManager.LoadResourceStart(delegate(string arg1, Object arg2)
		{
			err_text = arg1;
			if (arg2 != null && m_OwnerPlayer != null)
			{
				m_Model = Object.Instantiate(arg2) as GameObject;
			}
		}, path, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.LOW);
		if ((bool)m_Model)
		{
			Transform transform = m_Model.transform;
			transform.parent = base.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			m_CharAnim = m_Model.GetComponent<Animation>();
			IsVisible = m_OwnerPlayer.IsModelRender;
			ShaderChange();
		}
		// Cleared even when no model was made, so Update goes back to its checks.
		m_IsIniting = false;
	}

	private void ReleasePetResources()
	{
		// Only non-LOD models have their shared meshes cleared and their instanced materials
		// destroyed; LOD models are left as they are.
		if ((bool)m_Model && !m_isLOD)
		{
			Renderer[] componentsInChildren = m_Model.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Renderer renderer = componentsInChildren[i];
				SkinnedMeshRenderer skinnedMeshRenderer = renderer as SkinnedMeshRenderer;
				if ((bool)skinnedMeshRenderer)
				{
					skinnedMeshRenderer.sharedMesh = null;
				}
				AvatarUtil.DestroyInstancedMaterials(renderer);
			}
		}
	}

	private void Update()
	{
		if (m_IsIniting)
		{
			return;
		}
		if (!NetManager.inst.isLogin && !NetManager.inst.isLoginWorking)
		{
			Delete();
			return;
		}
		if (m_OwnerPlayer == null)
		{
			Delete();
			return;
		}
		if (SceneManager.inst != null && m_OwnerPlayer.IsOPC)
		{
			OptionGraphicSettingWindow.PetDisp petDispSetting = SceneManager.inst.PetDispSetting;
			if (petDispSetting == OptionGraphicSettingWindow.PetDisp.ALL)
			{
				GraphicsQualityDetailAccess.DetailElements gQAccess_Current = SceneManager.inst.GQAccess_Current;
				if (gQAccess_Current.opc == GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW && PartyManager.inst != null)
				{
					bool isPartyMember = m_OwnerPlayer.IsPartyMember;
					// Either case contradicts GetIsLOD's rule that non-members get the LOD model,
					// so Init reloads the other model.
					if ((isPartyMember && m_isLOD) || (!isPartyMember && !m_isLOD))
					{
						Init(m_OwnerPlayer, m_Element);
						return;
					}
				}
			}
			else if (petDispSetting == OptionGraphicSettingWindow.PetDisp.PARTY)
			{
				if (PartyManager.inst != null && !m_OwnerPlayer.IsPartyMember)
				{
					Delete();
					return;
				}
			}
		}
		if (!m_IsVisible)
		{
			return;
		}
		if (m_Model == null)
		{
			return;
		}
		MoveTask();
	}

	public void PosInit()
	{
		if (m_OwnerPlayer != null)
		{
			base.transform.position = m_OwnerPlayer.transform.position + m_OwnerPlayer.transform.rotation * (m_PosOffset * (1f + m_OwnerPlayer.ScaleAdd));
			base.transform.forward = m_OwnerPlayer.transform.forward;
		}
	}

	private void MoveTask()
	{
		Transform petTransform = base.transform;
		Transform ownerTransform = m_OwnerPlayer.transform;
		Vector3 targetPos = ownerTransform.position + ownerTransform.rotation * (m_PosOffset * (1f + m_OwnerPlayer.ScaleAdd));
		Vector3 offset = targetPos - petTransform.position;
		float sqrDistance = offset.sqrMagnitude;
		// Already at the target and idle, so there is nothing to do this frame.
		if (sqrDistance <= 0.001f && m_Action == Action.Idle)
		{
			return;
		}
		// A NaN or near-zero distance becomes 0.001 so that the checks below fall through to Idle.
		if (float.IsNaN(sqrDistance) || Mathf.Abs(sqrDistance) < 0.0001f)
		{
			sqrDistance = 0.001f;
		}
		// Moves when the owner is busy with a non-emote action, when the pet is at least 0.25
		// units away (0.0625 squared), or when the owner's horizontal move speed is at least 0.1.
		// Coming from Idle, the first frame only sets Move, and the cross-fade starts on a later
		// frame.
		if (m_OwnerPlayer.isAnyActionNotEmotion() || sqrDistance >= 0.0625f || new Vector2(m_OwnerPlayer.moveDirection.x, m_OwnerPlayer.moveDirection.z).sqrMagnitude >= Mathf.Pow(0.1f, 2f))
		{
			if (m_Action == Action.Idle)
			{
				m_Action = Action.Move;
			}
			else if (m_CharAnim != null && m_CharAnim.GetClipCount() != 0 && (bool)m_CharAnim.GetClip(ANIM_MOVE) && !m_CharAnim.IsPlaying(ANIM_MOVE))
			{
				m_CharAnim.CrossFade(ANIM_MOVE);
			}
		}
		else
		{
			// When close, AdjustMove keeps closing a gap above about 0.032 units (the square root
			// of 0.001); standby plays in both states.
			if (sqrDistance > 0.001f)
			{
				m_Action = Action.AdjustMove;
			}
			else
			{
				m_Action = Action.Idle;
			}
			if (m_CharAnim != null && m_CharAnim.GetClipCount() != 0 && (bool)m_CharAnim.GetClip(ANIM_STANDBY) && !m_CharAnim.IsPlaying(ANIM_STANDBY))
			{
				m_CharAnim.CrossFade(ANIM_STANDBY);
			}
		}
		petTransform.forward = ownerTransform.forward;
		if (m_Action == Action.Move || m_Action == Action.AdjustMove)
		{
			// Step is offset × deltaTime × runSpeed. For example, a distance of 1, deltaTime 0.02
			// and runSpeed 5 give a step of 0.1. If runSpeed × deltaTime exceeds 1, the step would
			// overshoot, so the pet snaps to the target.
			offset *= Time.deltaTime;
			offset *= m_OwnerPlayer.runSpeed;
			if (offset.sqrMagnitude > (targetPos - petTransform.position).sqrMagnitude)
			{
				petTransform.position = targetPos;
			}
			else
			{
				petTransform.position += offset;
			}
		}
		else
		{
			// In any other state the whole offset is added, which puts the pet exactly on the
			// target.
			petTransform.position += offset;
		}
	}

	private void ShaderChange()
	{
		// Only the first skinned renderer found, or failing that the first mesh renderer, gets its
		// shader swapped for the one stored under the same name. Reading renderer.material gives
		// that renderer its own material instance.
		Renderer renderer = m_Model.GetComponentInChildren<SkinnedMeshRenderer>();
		if (!renderer)
		{
			renderer = m_Model.GetComponentInChildren<MeshRenderer>();
		}
		if ((bool)renderer)
		{
			Material material = renderer.material;
			material.shader = avatargen.shaders.GetShaderFromDic(material.shader.name);
		}
	}

	/// <summary>
	/// Chooses the shared low-detail model only when the owner's graphics quality under the current
	/// settings is Low and the owner is not a party member.
	/// </summary>
	private bool GetIsLOD()
	{
		AvatarUtilBase.GraphicsQualityType graphicsQualityByOptionSetting = m_OwnerPlayer.GetGraphicsQualityByOptionSetting(SceneManager.inst.GQAccess_Current);
		if (graphicsQualityByOptionSetting == AvatarUtilBase.GraphicsQualityType.Low && !m_OwnerPlayer.IsPartyMember)
		{
			return true;
		}
		return false;
	}

	private enum Action
	{
		Idle = 0,
		MoveWait = 1,
		Move = 2,
		AdjustMove = 3
	}
}
