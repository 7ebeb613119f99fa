/*
 * Shows a toggle button for the hunt auto mode of the player's auto-guide controller, using
 * AutoType.Hunt in both the check and the start. A click begins or stops hunting, each refresh
 * caches the running state and drives the tween, and Update compares that cache with the
 * controller every frame to pick up changes made elsewhere. The static inst is set on wake and
 * cleared only by the instance it refers to.
 */
using UnityEngine;
using Avabel.AutoGuide;

public class AutoHuntButton : MonoBehaviour, IAutoGuideFocusable
{
	public static AutoHuntButton inst { get; private set; }

	[SerializeField]
	Collider buttonCollider;

	[SerializeField]
	UITweener tweenAutoButton;

	[SerializeField]
	UILabel autoButtonLabel;

	bool savedAutoRunningState;

	protected void Awake() { inst = this; }

	void Start()
	{
		autoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UiMainStageAutoHunt);
	}

	void OnEnable()
	{
		refreshAutoguideButton();
	}

	bool CheckIsRunning()
	{
		// With no player controller the button counts as stopped; OnClick still requires one.
		if (PlayerController.inst == null)
			return false;

		return PlayerController.inst.autoGuideController.CheckIsRunning(AutoGuidePlayerController.AutoType.Hunt);
	}

	void Update()
	{
		// 別のスクリプトから状態を書き換えられても追従できるよう
		// #Update() で定期的にオートの ON/OFF の表示を切り替える
		if (savedAutoRunningState != CheckIsRunning())
			refreshAutoguideButton();
	}

	void OnDestroy()
	{
		if (inst == this)
			inst = null;
	}

    public void OnClick()
    {
	    if (CheckIsRunning())
	    {
			// Refreshing at once keeps the cache in step, so the next Update sees no difference.
			PlayerController.inst.autoGuideController.StopNode();
		    refreshAutoguideButton();            
	    }
	    else
	    {
			PlayerController.inst.autoGuideController.Begin(AutoGuidePlayerController.AutoType.Hunt);
		    refreshAutoguideButton();
	    }
    }

	void refreshAutoguideButton()
	{
		savedAutoRunningState = CheckIsRunning();
		if (savedAutoRunningState)
		{
			tweenAutoButton.Play(true);
			tweenAutoButton.Reset(false);
		}
		else
		{
			tweenAutoButton.enabled = false;
			tweenAutoButton.Reset(false);
		}
	}

	public void SetAutoGuideFocus(object parameter)
	{
		var focus = UIAutoGuideFocus.Create(buttonCollider.transform);
		focus.DestroyWhenHidden = true;
		focus.Duration = 3f;
	}
}
