/*
 * Shows a toggle button for the guide-and-quest auto mode of the player's auto-guide controller. A
 * click starts or stops that mode, and each refresh caches the running state and drives the tween
 * to match. Update compares the cache with the controller every frame, so the display follows
 * changes made elsewhere. The static inst is set on wake and cleared only by the instance it still
 * points to.
 */
using UnityEngine;
using Avabel.AutoGuide;

public class AutoGuideButton : MonoBehaviour, IAutoGuideFocusable
{
	public static AutoGuideButton inst { get; private set; }

	[SerializeField]
	Collider buttonCollider;

	[SerializeField]
	UITweener tweenAutoButton;

	[SerializeField]
	UILabel autoButtonLabel;

	bool savedAutoRunningState;

	/// <summary>
	/// Each instance that wakes overwrites inst, so the latest one wins.
	/// </summary>
	protected void Awake() { inst = this; }

	void Start()
	{
		autoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UiMainStageAutoGuideButton);
	}

	void OnEnable()
	{
		refreshAutoguideButton();
	}

	bool CheckIsRunning()
	{
		// With no player controller the button counts as stopped, but OnClick still expects the
		// controller to exist.
		if (PlayerController.inst == null)
			return false;

		return PlayerController.inst.autoGuideController.CheckIsRunning(AutoGuidePlayerController.AutoType.GuideAndQuest);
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
		// Clears the reference only if it is still this instance, so a newer instance stays
		// registered.
		if (inst == this)
			inst = null;
	}

    public void OnClick()
    {
	    if (CheckIsRunning())
	    {
			// Refreshing right after the toggle updates the display and the cache in the same
			// frame, without waiting for Update.
			PlayerController.inst.autoGuideController.StopNode();
		    refreshAutoguideButton();            
	    }
	    else
	    {
			PlayerController.inst.autoGuideController.Begin(AutoGuidePlayerController.AutoType.GuideAndQuest);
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
