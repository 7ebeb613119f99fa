/*
 * Shows a resource download window with two progress bars. Callers set the main bar, and the
 * secondary bar is read from the asset bundle manager on every frame. Awake fills in the localized
 * texts and sets the main bar to zero. After that, callers drive the window through UpdateState
 * and the two Update...Progress methods. The state stored by UpdateState decides, in Update,
 * whether the secondary bar is shown. Clicks on the close button and the back key both raise
 * onCloseClicked, and subscribers decide what happens next.
 */
using UnityEngine;

public class ResourceDownloadWindow : UiPanelControl
{
	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _descriptionLabel;
	[SerializeField] private UILabel _cautionLabel;
	[SerializeField] private UILabel _buttonLabel;
	[SerializeField] private UILabel _progressLabel;
	[SerializeField] private UILabel _subProgressLabel;
	[SerializeField] private UISprite _progressSprite;
	[SerializeField] private UISprite _subProgressSprite;
	[SerializeField] private GameObject _subProgressRoot;
	[SerializeField] private Collider _closeButtonCollider;

	private CloseClickEvent _onCloseClicked = new CloseClickEvent();

	public ResourceDownloadWindow()
	{
	}

	/// <summary>
	/// Virtual, so a subclass can supply a different manager instead of the shared instance.
	/// </summary>
	protected virtual AssetBundleManager assetBundleManager
	{
		get
		{
			return AssetBundleManager.inst;
		}
	}

	private UILabel titleLabel
	{
		get
		{
			return _titleLabel;
		}
	}

	private UILabel descriptionLabel
	{
		get
		{
			return _descriptionLabel;
		}
	}

	private UILabel cautionLabel
	{
		get
		{
			return _cautionLabel;
		}
	}

	private UILabel buttonLabel
	{
		get
		{
			return _buttonLabel;
		}
	}

	private UILabel progressLabel
	{
		get
		{
			return _progressLabel;
		}
	}

	private UILabel subProgressLabel
	{
		get
		{
			return _subProgressLabel;
		}
	}

	private UISprite progressSprite
	{
		get
		{
			return _progressSprite;
		}
	}

	private UISprite subProgressSprite
	{
		get
		{
			return _subProgressSprite;
		}
	}

	private GameObject subProgressRoot
	{
		get
		{
			return _subProgressRoot;
		}
	}

	private Collider closeButtonCollider
	{
		get
		{
			return _closeButtonCollider;
		}
	}

	/// <summary>
	/// Holds the last state passed to UpdateState, and Update reads it every frame.
	/// </summary>
	private ResourceDownload.State state { get; set; }

	public virtual CloseClickEvent onCloseClicked
	{
		get
		{
			return _onCloseClicked;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		titleLabel.text = StringTable.GetStringTable(StringTable.TableData.ResourceDownload_CheckLabel);
		descriptionLabel.text = string.Empty;
		buttonLabel.text = StringTable.GetStringTable(StringTable.TableData.BUTTON_Cancel);
		cautionLabel.text = StringTable.GetStringTable(StringTable.TableData.ResourceDownload_Caution);

		UpdateProgressBar(0.0f);

		// Only the close button is registered as focusable in this window.
		UIFocusableComponent.CreateAndSetFocus(new GameObject[] { closeButtonCollider.gameObject }, UIFocusableComponent.OperationMode.Essential, gameObject);
	}

	private void Update()
	{
		// The secondary bar is shown and refreshed from getSumProgress only in the Download state.
		// In every other state it is hidden again on each frame.
		if (state == ResourceDownload.State.Download)
		{
			subProgressRoot.SetActive(true);
			UpdateSubProgressBar(assetBundleManager.getSumProgress());
		}
		else
		{
			subProgressRoot.SetActive(false);
		}

		int countOfLoading = assetBundleManager.countOfLoading();
	}

	public override void OnChildClick(GameObject component)
	{
		string objectName = component.name;
		// Only a child whose name is exactly "Button_Close" raises the close event. Clicks on
		// other children are ignored.
		if (objectName != null && objectName == "Button_Close")
		{
			onCloseClicked.Invoke();
		}
	}

	public override void OnBackKey()
	{
		// Unlike a click, the back key is not blocked when the end states disable the close
		// collider.
		onCloseClicked.Invoke();
	}

	public void UpdateCheckProgress(float progress)
	{
		UpdateProgressBar(progress);
	}

	public void UpdateDownloadProgress(float progress)
	{
		UpdateProgressBar(progress);
	}

	/// <summary>
	/// The label is built from fillAmount, not from the argument. The cast truncates, so a progress
	/// of 0.456 shows as "45%".
	/// </summary>
	private void UpdateProgressBar(float progress)
	{
		progressSprite.fillAmount = progress;

		progressLabel.text = (int)(progressSprite.fillAmount * 100.0f) + "%";
	}

	private void UpdateSubProgressBar(float progress)
	{
		subProgressSprite.fillAmount = progress;

		subProgressLabel.text = (int)(subProgressSprite.fillAmount * 100.0f) + "%";
	}

	/// <summary>
	/// The state is stored before the switch, so Update uses the new value on the next frame. In
	/// Download, the secondary bar is hidden here, but Update shows it again on the next frame.
	/// Success, Failure and Cancelled disable the close collider, and Success also fills the main
	/// bar to 100%. States without a case are only recorded.
	/// </summary>
	public void UpdateState(ResourceDownload.State newState)
	{
		state = newState;

		ResourceDownload.State currentState = this.state;

		switch (currentState)
		{
			case ResourceDownload.State.Init:
				{
					UpdateProgressBar(0.0f);
					subProgressRoot.SetActive(false);
				}
				break;

			case ResourceDownload.State.PathCheck:
				{
					descriptionLabel.text = StringTable.GetStringTable(StringTable.TableData.ResourceDownload_CheckPath);
				}
				break;

			case ResourceDownload.State.PrevLoad:
				{
					descriptionLabel.text = StringTable.GetStringTable(StringTable.TableData.ResourceDownload_PrevLoad);
				}
				break;

			case ResourceDownload.State.Download:
				{
					subProgressRoot.SetActive(false);
					descriptionLabel.text = StringTable.GetStringTable(StringTable.TableData.ResourceDownload_Download);
				}
				break;

			case ResourceDownload.State.Success:
				{
					closeButtonCollider.enabled = false;
					UpdateProgressBar(1.0f);
				}
				break;

			case ResourceDownload.State.Failure:
				{
					closeButtonCollider.enabled = false;
				}
				break;

			case ResourceDownload.State.Cancelled:
				{
					closeButtonCollider.enabled = false;
				}
				break;
		}
	}

	/// <summary>
	/// The event has no parameters, so listeners are not told what caused the close.
	/// </summary>
	public class CloseClickEvent : UnityEngine.Events.UnityEvent
	{

	}
}
