/*
 * Sets the back and OK label texts from the string table, then attaches a click component to each
 * of the three button objects and forwards each click to the matching event. Subscribers use the
 * public events; the panel does nothing else on a click.
 */
using UnityEngine.Events;

/// <summary>
/// Back/OK/help panel whose clicks go out through UnityEvents that other code can listen to.
/// </summary>
public class JobChangeButtonPanel
	: global::UnityEngine.MonoBehaviour
{
	[global::UnityEngine.SerializeField] private UILabel _backLabel = null;
	[global::UnityEngine.SerializeField] private UILabel _okayLabel = null;

	[global::UnityEngine.SerializeField] private UnityEngine.GameObject _backButton = null;
	[global::UnityEngine.SerializeField] private UnityEngine.GameObject _okayButton = null;
	/// <summary>
	/// The help button has no label field, so only the back and OK buttons get localized text here.
	/// </summary>
	[global::UnityEngine.SerializeField] private UnityEngine.GameObject _helpButton = null;

	//
	// property
	//

	protected UILabel backLabel
	{
		get
		{
			return this._backLabel;
		}
	}

	protected UILabel okayLabel
	{
		get
		{
			return this._okayLabel;
		}
	}

	public UnityEngine.GameObject backButton
	{
		get
		{
			return this._backButton;
		}
	}

	public UnityEngine.GameObject okayButton
	{
		get
		{
			return this._okayButton;
		}
	}

	public UnityEngine.GameObject helpButton
	{
		get
		{
			return this._helpButton;
		}
	}

	//
	// property (local)
	//

	public UnityEvent onBackButtonClick
	{
		get; private set;
	}

	public UnityEvent onOkayButtonClick
	{
		get; private set;
	}

	public UnityEvent onHelpButtonClick
	{
		get; private set;
	}

	//
	// MonoBehaviour
	//

	protected virtual void Awake()
	{
		// If any serialized reference is unassigned, Awake throws here or below before all events
		// exist, leaving later events null.
		this.backLabel.text = StringTable.GetStringTable(StringTable.TableData.T_BUTTON_BACK);
		this.okayLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_DATA_OK);

		// The events are made in Awake, so listeners added before Awake runs hit a null property.
		this.onBackButtonClick = new UnityEvent();
		this.onOkayButtonClick = new UnityEvent();
		this.onHelpButtonClick = new UnityEvent();

		// 戻るボタンイベント取得
		this.backButton.AddComponent<UiDelegateComponent>().OnClickEvent += () =>
		{
			// The handler reads the property when the click happens, not when it is attached.
			this.onBackButtonClick.Invoke();
		};

		// OKボタンイベント取得
		this.okayButton.AddComponent<UiDelegateComponent>().OnClickEvent += () =>
		{
			this.onOkayButtonClick.Invoke();
		};

		// ヘルプボタンイベント取得
		this.helpButton.AddComponent<UiDelegateComponent>().OnClickEvent += () =>
		{
			this.onHelpButtonClick.Invoke();
		};
	}

}
