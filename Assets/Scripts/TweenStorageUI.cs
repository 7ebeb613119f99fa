/*
 * Toggles a collapsible panel by playing a UITweener forward or backward from a storage button,
 * with m_is_forward holding the direction the next play will use. Awake hooks the tween's finish
 * callback and the button click, then runs the finish handler once so the button state and content
 * visibility match the starting direction before any animation. Each finish handler sets the
 * button's on state, shows or hides the tweened object according to the display type, then raises
 * OnFinishedTweenEvent.
 */
using UnityEngine;

public class TweenStorageUI : UiPanelControl {
	
	public enum DisplayType {
		ShowAllways,  // 常にON表示
		ForwardIsHide,  // Forward時はOFF表示、それ以外はtrueのときには表示
		ForwardIsShow	// Forward時はON表示、それ以外はtrueのときには表示
	}

	[SerializeField] private CustomButton m_storage_button = null;
	[SerializeField] private UITweener m_tween=null;
	[SerializeField] private bool m_default_is_forward = false;
	[SerializeField] private DisplayType m_display_type = DisplayType.ShowAllways;	// 表示のさせかた
	public bool is_forward { get { return m_is_forward; } }
	public delegate void OnFinishedEvent ();
	public event OnFinishedEvent OnFinishedTweenEvent;

	public bool tween_enable { get { return m_tween.enabled; } protected set { m_tween.enabled = value; }}
	public CustomButton storage_button { get { return m_storage_button; } }
	private bool m_is_forward = true;

	protected override void Awake() {
		base.Awake();

		m_tween.onFinished = OnFinishedTween;

		m_storage_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickStorageButton;
		m_is_forward = m_default_is_forward;
		m_storage_button.SetPanelControl(this);
		OnFinishedTween(m_tween);
	}

	public override void OnChildClick(GameObject component) {
		ButtonCommandComponent button = component.GetComponent<ButtonCommandComponent>();
		if(button!=null){
			button.Execute();
		}
	}

	public void ClickStorageButton () {
		m_tween.gameObject.SetActive(true);
		m_tween.Play(m_is_forward);
		m_tween.Reset(false);
		// The flag flips after Play, so the next click plays the opposite direction and
		// OnFinishedTween later reads this flipped value.
		m_is_forward = !m_is_forward;
	}

	protected void OnFinishedTween(UITweener t) {

		// ShowAllways keeps the content always active; with ForwardIsShow, visibility follows
		// m_is_forward.
		bool state = true;
		m_storage_button.is_on = m_is_forward;
		switch (m_display_type) {
			case DisplayType.ForwardIsHide:
				state = !m_is_forward;
				break;
			case DisplayType.ForwardIsShow:
				state = m_is_forward;
				break;
			default:
				break;
		}
		m_tween.gameObject.SetActive(state);
		if (OnFinishedTweenEvent != null) {
			OnFinishedTweenEvent ();
		}
	}


	public void ForceChange (bool is_forward) {
		// A forward state maps to sample time 0 and a backward state to 1, so ForceChange(true)
		// jumps straight to the start pose without animating.
		float time = ((is_forward) ? 0f : 1f);
		m_tween.Sample (time, true);
		m_tween.enabled = false;
		m_is_forward = is_forward;
		OnFinishedTween (m_tween);
	}
	
	// アニメの状態を変更する
	public bool StartAnimation (bool is_forward_animation) {
		bool result = true;
		// Plays only when the requested direction equals the pending one, returning false; it
		// returns true when nothing was played.
		if (m_is_forward == is_forward_animation) {
			m_tween.gameObject.SetActive(true);
			m_tween.Play (is_forward_animation);
			m_is_forward = !is_forward_animation;
			result = false;
		}
		return result;
	}
}
