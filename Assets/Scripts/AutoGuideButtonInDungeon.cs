/*
 * Shows the guide-and-quest auto toggle used in dungeons, with the same flow as the field button.
 * A click starts or stops the mode on the player's auto-guide controller, and each refresh caches
 * the running state. Update re-checks that state every frame so outside changes are followed.
 * While running, the icon is fully opaque and its rotation tween runs; while stopped, the icon is
 * at half alpha and the tween is reset and disabled.
 */
using UnityEngine;
using Avabel.AutoGuide;

public class AutoGuideButtonInDungeon : MonoBehaviour, IAutoGuideFocusable
{
	public static AutoGuideButtonInDungeon inst { get; private set; }

	[SerializeField]
	UISprite autoButtonIcon;

	[SerializeField]
	TweenRotation tweenAutoButton;

	[SerializeField]
	UILabel autoButtonLabel;

	bool savedAutoRunningState;

	protected void Awake()
	{
        inst = this;
		// Disabled at wake so the icon does not spin before the refresh in OnEnable decides the
		// state.
		tweenAutoButton.enabled = false;
	}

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
		if (PlayerController.inst == null)
			return false;

        var autoGuideController = PlayerController.inst.autoGuideController;

        return autoGuideController.CheckIsRunning(AutoGuidePlayerController.AutoType.GuideAndQuest);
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

		// Running gives alpha 1 and an active tween; stopped gives alpha 0.5.
		if (savedAutoRunningState)
		{
			autoButtonIcon.alpha = 1f;
			tweenAutoButton.enabled = true;
		}
		else
		{
			autoButtonIcon.alpha = 0.5f;
			tweenAutoButton.Reset(false);
			tweenAutoButton.enabled = false;
		}
	}

	public void SetAutoGuideFocus(object parameter)
	{
		// The highlight is created on this object's own transform, not on a collider.
		var focus = UIAutoGuideFocus.Create(transform);
        focus.DestroyWhenHidden = true;
        focus.Duration = 3f;
	}
}
