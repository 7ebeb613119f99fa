/*
 * Runs an equipment-set window: it exposes its labels, parts bar panel and help button, and sends
 * clicks and the back key to replaceable callbacks. Awake must run first, since it finds the
 * cancel and equip-set number button objects from their labels' parents and sets AllowClick.
 * OnChildClick picks a callback from the clicked object's name. While AllowClick is false, both
 * clicks and the back key are ignored. Other methods supply focus order, focus links and a
 * tutorial tap guide on the close button.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipSetWindow : UiPanelControl
{
	[SerializeField]
	private UILabel titleLabel;

	[SerializeField]
	private UILabel closeButtonLabel;

	[SerializeField]
	private UILabel equipsetNoButtonLabel;

	[SerializeField]
	private ScrollBarPanel partsBarPanel;

	[SerializeField]
	private GameObject helpBookButtonObject;

	private GameObject guideFingerObj;

	[SerializeField]
	private UIViewport effectCameraPV;

	/// <summary>
	/// The empty delegate defaults let these be invoked without a null check, unless a caller
	/// assigns null.
	/// </summary>
	private System.Action onCloseButtonClick = delegate
	{
	};

	public System.Action OnEquipSetNoChangeButtonClick = delegate
	{
	};

	public System.Action<GameObject> OnPartsClick = delegate
	{
	};

	public System.Action OnHelpBookButtonClick = delegate
	{
	};

	public System.Action OnBackKeyClick = delegate
	{
	};

	public string TitleLabel
	{
		get
		{
			return titleLabel.text;
		}
		set
		{
			titleLabel.text = value;
		}
	}

	public string CloseButtonLabel
	{
		get
		{
			return closeButtonLabel.text;
		}
		set
		{
			closeButtonLabel.text = value;
		}
	}

	public string EquipsetNoButtonLabel
	{
		get
		{
			return equipsetNoButtonLabel.text;
		}
		set
		{
			equipsetNoButtonLabel.text = value;
		}
	}

	public ScrollBarPanel PartsBarPanel => partsBarPanel;

	public GameObject HelpBookButtonObject => helpBookButtonObject;

	public GameObject cancelObject
	{
		get;
		private set;
	}

	/// <summary>
	/// Null until Awake has run.
	/// </summary>
	public GameObject TopObject => nextEquipsetNoObject;

	private GameObject nextEquipsetNoObject
	{
		get;
		set;
	}

	public System.Action OnCloseButtonClick
	{
		get
		{
			return onCloseButtonClick;
		}
		set
		{
			onCloseButtonClick = value;
		}
	}

	public bool AllowClick
	{
		get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();
		cancelObject = closeButtonLabel.transform.parent.gameObject;
		nextEquipsetNoObject = equipsetNoButtonLabel.transform.parent.gameObject;
		// Each button object gets a UiComponentControl that points back to this panel.
		cancelObject.AddComponent<UiComponentControl>().panelControll = this;
		nextEquipsetNoObject.AddComponent<UiComponentControl>().panelControll = this;
		UIRoot uIRoot = GameSystemBase.UIRoot;
		Transform effectCameraTransform = ((!(uIRoot != null)) ? null : uIRoot.transform.Find("EffectCamera"));
		if (effectCameraTransform != null)
		{
			UnityEngine.Camera effectCamera = effectCameraTransform.GetComponent<UnityEngine.Camera>();
			effectCameraPV.sourceCamera = effectCamera;
			// Example: an orthographic size of 1 with a rect height of 0.5 gives a fullSize of 2.
			effectCameraPV.fullSize = effectCamera.orthographicSize / effectCamera.rect.height;
		}
		AllowClick = true;
	}

	/// <summary>
	/// Names not listed here are ignored, as is every click while AllowClick is false.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		if (AllowClick)
		{
			string name = component.name;
			if (name == "CancelButton")
			{
				OnCloseButtonClick();
			}
			else if (name == "EquipsetNo")
			{
				OnEquipSetNoChangeButtonClick();
			}
			else if (name == "PartsButton" || name == "PartsItem")
			{
				OnPartsClick(component);
			}
			else if (name == "HelpBookButton")
			{
				OnHelpBookButtonClick();
			}
		}
	}

	public override void OnBackKey()
	{
		if (AllowClick)
		{
			OnBackKeyClick();
		}
	}

	/// <summary>
	/// The order is the equip-set number button, then every bar, then the cancel button.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(nextEquipsetNoObject);
		list.AddRange(partsBarPanel.GetAllBarArray());
		list.Add(cancelObject);
		return list;
	}

	/// <summary>
	/// Every bar gets its own link element, built with two nulls followed by right and then left.
	/// </summary>
	public void SetFocusLink(UIFocusableComponent focus, GameObject left, GameObject right)
	{
		GameObject[] allBarArray = partsBarPanel.GetAllBarArray();
		for (int i = 0; i < allBarArray.Length; i++)
		{
			GameObject barObject = allBarArray[i];
			UIFocusableItemLinkElem elem = new UIFocusableItemLinkElem(barObject.gameObject, null, null, right, left);
			focus.AddItemLinkElem(elem);
		}
	}

	/// <summary>
	/// The guide is created once and then only shown or hidden. States other than CLOSE hide it if
	/// it exists.
	/// </summary>
	public void CreateTutorialGuideFinger(EquipSetPartsController.TUTORIAL_STATE state)
	{
		if (state == EquipSetPartsController.TUTORIAL_STATE.CLOSE)
		{
			if ((bool)guideFingerObj)
			{
				guideFingerObj.SetActive(true);
			}
			else
			{
				guideFingerObj = TutorialGuideCreate.CreateTapGuide(new Vector3(120f, -48f, -100f), 1f, 0.8f, 0f, null, closeButtonLabel.transform.parent.gameObject);
				// Parenting the guide to this panel keeps it with the window rather than with the
				// button.
				guideFingerObj.transform.parent = base.transform;
			}
		}
		else if ((bool)guideFingerObj)
		{
			guideFingerObj.SetActive(false);
		}
	}
}
