/*
 * Shows one pet model in a UI preview that the player can spin and zoom. Create builds the viewer
 * and starts PreviewStartTask, which discards any earlier model and loads the pet's asset at a
 * detail level picked from the current graphics quality. It then instantiates the model under
 * modelRoot, gives it a private material copy, and sets camera and zoom bounds from the pet's
 * preview settings. Each LateUpdate applies auto-rotation, RotateModelKeyMouse and zoom input,
 * while DragFunc handles pointer drags; the isTouchRot flag passed between them lets a drag pause
 * auto-rotation for that frame. OnDestroy frees the instance and its material.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
	public class PetViewer : BaseViewer
	{
		public bool IsLoadModel
		{
			get
			{
				return this.isLoadModel;
			}
		}

		public bool EnableAutoRotate { get; set; }

		public GameObject ModelRoot
		{
			get
			{
				return this.modelRoot;
			}
		}

		public GameObject Model
		{
			get
			{
				return this.PreviewModelObj;
			}
		}

		public bool IsEnableModel
		{
			get
			{
				return this.PreviewModelObj && this.PreviewModelObj.gameObject.activeSelf;
			}
			set
			{
				if (this.PreviewModelObj)
				{
					this.PreviewModelObj.gameObject.SetActive(value);
				}
			}
		}

		/// <summary>
		/// The quality category is read once and cached in gQuality, so a later change in settings
		/// does not switch the model path for this viewer. Any category other than HIGHEST counts
		/// as low.
		/// </summary>
		protected bool isLowGraphic
		{
			get
			{
				if (this.gQuality == null)
				{
					this.gQuality = new GraphicsQualityDetailAccess.DETAIL_CATEGORY?(SceneManager.inst.GQAccess_Current.player);
				}
				return this.gQuality.Value != GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
			}
		}

		/// <summary>
		/// Returns null when the UI object can't be created. Otherwise the model is still loading
		/// on return, and IsLoadModel stays true until PreviewStartTask finishes.
		/// </summary>
		public static PetViewer Create(PetsElement petsElement)
		{
			PetViewer result = null;
			GameObject viewerObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PetViewerObj", false);
			if (viewerObject)
			{
				result = viewerObject.GetComponent<PetViewer>();
				result.PreviewStart(petsElement);
			}
			return result;
		}

		protected override void Awake()
		{
			base.Awake();
			this.autoRotSpeed = 36f;
			this.EnableAutoRotate = false;
			this.isTouchRot = false;
			this.PreviewCamera.enabled = false;
		}

		public override void Independent()
		{
			base.Independent();
			base.transform.localScale = PetViewer.VIEWER_SCALE;
		}

		public void PreviewStart(PetsElement petsElement)
		{
			base.StartCoroutine(this.PreviewStartTask(petsElement));
		}

		public virtual IEnumerator PreviewStartTask(PetsElement petsElement)
		{
			// A replaced model passes its active state on to the new one. With no earlier model,
			// the new one starts active.
			bool isActive = true;
			if (this.PreviewModelObj)
			{
				isActive = this.PreviewModelObj.gameObject.activeSelf;
				UnityEngine.Object.Destroy(this.PreviewModelObj);
				if (this.material)
				{
					UnityEngine.Object.Destroy(this.material);
				}
				this.material = null;
				this.PreviewModelObj = null;
			}
			UnityEngine.Object resObj = null;
			// isLoadModel is cleared at the end whether or not loading produced an object. On
			// failure the old model is already gone and the camera and zoom settings are left as
			// they were.
			this.isLoadModel = true;
			this.modelPath = ((!this.isLowGraphic) ? petsElement.FullModelPath : petsElement.FullLowModelPath);
			string errorText = string.Empty;
			yield return AssetBundleManager.LoadResourceStart(delegate(string err_text, UnityEngine.Object loadedObj)
			{
				errorText = err_text;
				resObj = loadedObj;
			}, this.modelPath, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.NORMAL);
			if (resObj)
			{
				this.PreviewModelObj = (UnityEngine.Object.Instantiate(resObj) as GameObject);
				this.animCom = this.PreviewModelObj.GetComponent<Animation>();
				this.ShaderChange();
				this.IsEnableModel = isActive;
				this.PreviewModelObj.transform.parent = this.modelRoot.transform;
				this.PreviewModelObj.transform.localPosition = Vector3.zero;
				this.PreviewModelObj.transform.localEulerAngles = PetViewer.DEFAULT_MODEL_ROTATION;
				this.PreviewModelObj.transform.localScale = PetViewer.DEFAULT_MODEL_SCALE;
				base.PreviewCamera.enabled = true;
				PreviewSettingElement previewSettingElement = GlobalResources.GLOBAL_RESOURCES.previewSettingData.Find(petsElement.preview_setting);
				base.PreviewCamera.transform.localPosition = previewSettingElement.camera_position;
				// view_size is stored in hundredths. A value of 200 gives a default size of 2, so
				// zoom is bounded between 1 (ZOOMIN_COEFFICIENT 0.5) and 4 (ZOOMOUT_COEFFICIENT
				// 2).
				this.DefalutViewpotSize = previewSettingElement.view_size * 0.01f;
				this.zoomInLimit = this.DefalutViewpotSize * PetViewer.ZOOMIN_COEFFICIENT;
				this.zoomOutLimit = this.DefalutViewpotSize * PetViewer.ZOOMOUT_COEFFICIENT;
				this.ViewportSize = this.DefalutViewpotSize;
				// Only the first ParticleSystem found in the hierarchy has its start size scaled
				// by EFFECT_SCALE.
				ParticleSystem componentInChildren = this.PreviewModelObj.GetComponentInChildren<ParticleSystem>();
				if (componentInChildren)
				{
					componentInChildren.startSize *= PetViewer.EFFECT_SCALE;
				}
			}
			this.isLoadModel = false;
			yield break;
		}

		/// <summary>
		/// The model is briefly activated because GetComponentInChildren skips inactive objects.
		/// The first SkinnedMeshRenderer is used, with a MeshRenderer as fallback. The material is
		/// copied before its shader is swapped, so the shared asset is not altered. The copy is
		/// kept in material so PreviewStartTask and DestroyModel can destroy it.
		/// </summary>
		protected virtual void ShaderChange()
		{
			bool activeSelf = this.PreviewModelObj.gameObject.activeSelf;
			this.IsEnableModel = true;
			SkinnedMeshRenderer componentInChildren = this.PreviewModelObj.GetComponentInChildren<SkinnedMeshRenderer>();
			if (componentInChildren)
			{
				this.material = new Material(componentInChildren.sharedMaterial);
				this.material.shader = avatargen.shaders.GetPrevModelShader(componentInChildren.sharedMaterial.shader.name);
				componentInChildren.sharedMaterial = this.material;
			}
			else
			{
				MeshRenderer componentInChildren2 = this.PreviewModelObj.GetComponentInChildren<MeshRenderer>();
				if (componentInChildren2)
				{
					this.material = new Material(componentInChildren2.sharedMaterial);
					this.material.shader = avatargen.shaders.GetPrevModelShader(componentInChildren2.sharedMaterial.shader.name);
					componentInChildren2.sharedMaterial = this.material;
				}
			}
			this.IsEnableModel = activeSelf;
		}

		protected void LateUpdate()
		{
			if (this.PreviewModelObj)
			{
				this.AutoRotate();
				this.RotateModelKeyMouse();
				// ViewportSize is clamped every frame, so zoom input can never push it past the
				// limits set when the model loaded.
				this.ViewportSize = Mathf.Clamp(this.ViewportSize + this.GetZoomValueKeyMouse(), this.zoomInLimit, this.zoomOutLimit);
				// Cleared after AutoRotate has read it, so a drag holds auto-rotation only until
				// the next frame without a drag.
				this.isTouchRot = false;
			}
		}

		private void AutoRotate()
		{
			if (this.EnableAutoRotate && !this.isTouchRot)
			{
				// At the 36 degrees per second set in Awake, the model turns once around the
				// vertical axis every 10 seconds, whatever the frame rate.
				this.PreviewModelObj.transform.forward = Quaternion.Euler(0f, this.autoRotSpeed * Time.deltaTime, 0f) * this.PreviewModelObj.transform.forward;
			}
		}

		/// <summary>
		/// Drags do nothing until a model exists. Horizontal movement rotates the model, PinchZoom
		/// runs within the loaded limits, and the frame is marked as touched so AutoRotate holds
		/// still.
		/// </summary>
		public override void DragFunc(PointerEventData data)
		{
			if (!this.PreviewModelObj)
			{
				return;
			}
			this.isTouchRot = true;
			Vector2 delta = data.delta;
			this.RotateModel(delta.x);
			this.PinchZoom(this.ZoomSpeed, this.zoomInLimit, this.zoomOutLimit);
		}

		private void DestroyModel()
		{
			if (this.PreviewModelObj)
			{
				UnityEngine.Object.Destroy(this.PreviewModelObj);
				this.PreviewModelObj = null;
			}
			if (this.material)
			{
				UnityEngine.Object.Destroy(this.material);
			}
			this.material = null;
			this.modelPath = string.Empty;
			this.animCom = null;
		}

		private void OnDestroy()
		{
			this.DestroyModel();
		}

		public override void DoubleTapFunc()
		{
			this.ResetButtonFunc();
		}

		public override void ResetButtonFunc()
		{
			// The reset is ignored while the model is missing or inactive anywhere up its
			// hierarchy.
			if (!this.PreviewModelObj || !this.PreviewModelObj.activeInHierarchy)
			{
				return;
			}
			this.PreviewModelObj.transform.rotation = Quaternion.Euler(PetViewer.DEFAULT_MODEL_ROTATION);
			this.ViewportSize = this.DefalutViewpotSize;
		}

		private static readonly Vector3 VIEWER_SCALE = new Vector3(0.005f, 0.005f, 0.005f);

		public static readonly Vector3 DEFAULT_MODEL_SCALE = new Vector3(600f, 600f, 600f);

		private static readonly Vector3 DEFAULT_MODEL_ROTATION = new Vector3(0f, 20f, 0f);

		public static readonly float EFFECT_SCALE = 2f;

		private static readonly float ZOOMIN_COEFFICIENT = 0.5f;

		private static readonly float ZOOMOUT_COEFFICIENT = 2f;

		[SerializeField]
		private float autoRotSpeed;

		[SerializeField]
		protected GameObject modelRoot;

		protected string modelPath;

		private float zoomInLimit;

		private float zoomOutLimit;

		private float DefalutViewpotSize;

		protected Animation animCom;

		protected Material material;

		private bool isTouchRot;

		protected bool isLoadModel;

		private GraphicsQualityDetailAccess.DETAIL_CATEGORY? gQuality;
	}
}
