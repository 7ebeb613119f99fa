/*
 * Drives the detail dialog for one guild style chosen from a bar. InfoUpdate fills the labels from
 * the bar's element, status and enable info, and puts the dialog into either a use mode or a
 * cancel mode. In use mode the player picks a day count with the up/down buttons, by single clicks
 * or by holding, and Update redraws day and cost each frame through CalcCost. In cancel mode
 * Update shows the remaining days and reloads once they reach zero. Clicks on use or cancel run a
 * coroutine that confirms, calls the server and then asks GuildStyleMenuExec to reinitialise; that
 * menu singleton also supplies the guild level and style use count that gate use and scale the
 * cost.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

// 称号情報詳細ダイアログ
public class GuildStyleDetailExec : UiPanelControl {

	/// <summary>
	/// Registers the singleton before the base setup, sets the fixed caption texts, then lets
	/// constant data override the default second and third cost rates.
	/// </summary>
	protected override void Awake()
	{
		ConstElement _const = null;
		
		s_instance = this;

        base.Awake();

		m_useTimeTitleLabel.text	= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_DAY_TITLE);
		m_useCostTitleLabel.text	= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_COST_TITLE);
		m_useButtonLabel.text		= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_BUTTON);
		m_restTimeTitleLabel.text	= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_DAY_TITLE);
		m_cancelButtonLabel.text	= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_CANCEL_BUTTON);

		_const = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_STYLE_SECOND_CHOICE_RATE);
		if (_const != null) {
			// Parsing with the invariant culture reads a '.' decimal point whatever the device
			// locale; only the first value entry is read, and a missing constant keeps the 1.2
			// default.
			m_secondChoiceRate = float.Parse(_const.value[0], CultureInfo.InvariantCulture);
		}

		// Same override for the third-style rate; without the constant it stays 1.4.
		_const = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_STYLE_THIRD_CHOICE_RATE);
		if (_const != null) {
			m_thirdChoiceRate = float.Parse(_const.value[0], CultureInfo.InvariantCulture);
		}

		// 子コンポーネントに一括でリダイレクトを追加
		base.AddRedirectComponentToChild(m_UseObjectParent);
		// 子コンポーネントに一括でリダイレクトを追加
		base.AddRedirectComponentToChild(m_CancelObjectParent);
	}

	// instanceタグ
	private static GuildStyleDetailExec s_instance = null;
	// getter(外部用)
	public static GuildStyleDetailExec instance {
		get { return s_instance; }
	}

	// ----------------- inspector(表示系) -----------------
	[SerializeField]
	private UILabel m_TitleLabel				= null;				// タイトルラベル
	[SerializeField]
	private UILabel m_useTimeTitleLabel			= null;				// 使用日数タイトルラベル
	[SerializeField]
	private UILabel m_useCostTitleLabel			= null;				// 使用コストタイトルラベル
	[SerializeField]
	private UILabel m_useButtonLabel			= null;				// 使用ボタンラベル
	[SerializeField]
	private UILabel m_restTimeTitleLabel		= null;				// 残日数タイトルラベル
	[SerializeField]
	private UILabel m_cancelButtonLabel			= null;				// キャンセルボタンラベル

	[SerializeField]
	private UIDraggablePanel m_styleDetailPanel			= null; 	// 称号説明パネル
	[SerializeField]
	private UILabel m_styleDetailLabel			= null;				// 称号説明ラベル
	[SerializeField]
	private UILabel m_useTimeLabel				= null;				// 使用日数ラベル
	[SerializeField]
	private UILabel m_useCostLabel				= null;				// 使用コストラベル

	[SerializeField]
	private GameObject m_useBtnObj				= null;				// 使用ボタンオブジェクト
	[SerializeField]
	private UISlicedSprite m_useBtnBack			= null;				// 使用ボタン背景
	[SerializeField]
	private UILabel m_useBtnLabel				= null;				// 使用ボタンラベル
	
	[SerializeField]
	private UILabel m_restTimeLabel				= null;				// 残日数ラベル

	[SerializeField]
	private GameObject m_cancelBtnObj			= null;				// キャンセルボタンオブジェクト
	[SerializeField]
	private UISlicedSprite m_cancelBtnBack		= null;				// キャンセルボタン背景
	[SerializeField]
	private UILabel m_cancelBtnLabel			= null;				// キャンセルボタンラベル

	[SerializeField]
	private UILabel m_styleLevelLabel			= null;				// 称号ランクラベル
	[SerializeField]
	private UILabel m_styleExpLabel				= null;				// 経験値ラベル
	
	// ----------------- inspector(親オブジェクト系) -----------------
	[SerializeField]
	private GameObject m_UseObjectParent		= null;				// 称号使用の親オブジェクト
	[SerializeField]
	private GameObject m_CancelObjectParent		= null;				// 称号使用キャンセルの親オブジェクト

	// ----------------- field(メモリ系) -----------------
	private int m_day							= 1;				// 使用日数
	/// <summary>
	/// 9000 is the fallback cost; ResetInfo and CalcCost use the same value, and it stays shown
	/// whenever the bar has no style element.
	/// </summary>
	private int m_useCost						= 9000;				// 使用コスト
	/// <summary>
	/// InfoUpdate always sets these two flags to opposite values, choosing between the day/cost
	/// controls and the remaining-days/cancel controls; Update and the day buttons act only in the
	/// mode that is on.
	/// </summary>
	private bool m_useDisp						= true;				// 表示フラグ
	private bool m_cancelDisp					= false;			// 表示フラグ

	private float m_secondChoiceRate			= 1.2f;				// 2つ目の称号使用時のコスト倍率
	private float m_thirdChoiceRate				= 1.4f;				// 3つ目の称号使用時のコスト倍率

	private bool m_isPress						= false;			// 押してるかどうか
	/// <summary>
	/// While a direction button is held, the day moves by one step each time this interval elapses.
	/// </summary>
	private readonly float PRESS_INTERVAL_TIME	= 0.25f;			// 押し始めて押し続けを認識する秒数
	private float m_PressTime					= 0f;				// 押してた時間
	/// <summary>
	/// Either -1 or +1, set by SetPressStatus from the held button.
	/// </summary>
	private int	m_dayCount						= 0;				// 押してる時の日数の変動値

	private readonly Color32 OFF_BUTTON_COLOR	= new Color32(141,141,141,255);	// 押せない時のボタンの色
	private readonly Color32 ON_BUTTON_COLOR	= new Color32(255,255,255,255);	// 押せる時のボタンの色
	
	private GuildStyleBar m_selectBar = null;	// 選択している称号バー

	void Update()
	{
		// 使用可能時
		if(m_useDisp)
		{
			if(m_selectBar != null && m_selectBar.StyleElement != null)
			{
				m_useTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DAY), m_day);
				m_useCostLabel.text = m_useCost.ToString();

				if(m_isPress)
				{
					// SetPressStatus starts the timer at 0, so the first step happens on the first
					// frame of the press and later steps every PRESS_INTERVAL_TIME. Example:
					// min_day 1, max_day 30, holding up from 29 gives 30, then stays at 30 because
					// of the clamp.
					m_PressTime -= Time.deltaTime;
					if(m_PressTime < 0.0f)
					{
						m_day = Mathf.Clamp(m_day + m_dayCount, m_selectBar.StyleElement.min_day, m_selectBar.StyleElement.max_day);
						m_useCost = CalcCost(m_day);

						m_PressTime = PRESS_INTERVAL_TIME;
					}
				}
			}
		}
		// 解除可能時
		else if(m_cancelDisp)
		{
			if(m_selectBar != null)
			{
				// 使用ステータス取得
				GuildStyleEnableInfo? _enable_info_nullable = m_selectBar.StyleEnableInfo;
				// 何かしら取得できた時
				if (_enable_info_nullable.HasValue)
				{
					GuildStyleEnableInfo _enable_info = m_selectBar.StyleEnableInfo.Value;

					// 残り使用可能日数
					int _rest_day = _enable_info.RestDay;

					// Inspectorへ反映
					m_restTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_REST_DAY), _rest_day);
					
					// 残り日数が無くなったら情報を更新
					if(_rest_day <= 0)
					{
						// Reloading the bar switches the dialog back to use mode, since InfoUpdate
						// enters cancel mode only while RestDay is above zero.
						InfoUpdate(m_selectBar);
					}
				}
			}
		}
	}

	// バーの選択確定時
	public void InfoUpdate(GuildStyleBar _select_bar)
	{
		// 情報リセット
		ResetInfo();
		
		// 選択したバーの格納
		m_selectBar = _select_bar;

		// 称号番号と経験値(情報が無ければ0)
		int _style_no = 0;
		int _style_exp	= 0;

		// Style number and exp stay 0 when the bar lacks element or status info, and the level
		// lookup below still runs with those values.
		if(m_selectBar.StyleElement != null)
		{
			_style_no = m_selectBar.StyleElement.style_no;
		}

		// 称号ステータス取得
		GuildStyleStatusInfo? _status_info_nullable = m_selectBar.StyleStatusInfo;
		if(_status_info_nullable.HasValue)
		{
			GuildStyleStatusInfo _status_info = m_selectBar.StyleStatusInfo.Value;

			// 経験値
			_style_exp = _status_info.exp;
		}

		// 経験値からランクと経験値の割合取得
		int _style_lv		= 0;
		int _now_exp		= 0;
		int _next_exp		= 0;
		CalcStyleLevelInfo(_style_no, _style_exp, out _style_lv, out _now_exp, out _next_exp);

		// 文字列登録
		if(m_styleLevelLabel != null)
		{
			m_styleLevelLabel.text = StringTable.GetStringTable(StringTable.TableData.UI, 4021854079u) + _style_lv.ToString();
		}
		if(m_styleExpLabel != null)
		{
			// A negative current or next exp value is replaced by a fixed table string instead of
			// the number.
			m_styleExpLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.UI, 762945212u), ((_now_exp >= 0) ? _now_exp.ToString() : StringTable.GetStringTable(StringTable.TableData.UI, 3922700318u)), ((_next_exp >= 0) ? _next_exp.ToString() : StringTable.GetStringTable(StringTable.TableData.UI, 2244928740u)));
		}

		// 称号説明とタイトル
		if(m_selectBar.StyleElement != null)
		{
			m_styleDetailLabel.text = GuildUtil.CreateGuildStyleDescription(m_selectBar.StyleElement, m_selectBar.StyleStatusInfo);
			m_TitleLabel.text = m_selectBar.StyleElement.style_name;

			// ResetInfo has just set m_day to 1, so the first cost shown is the one-day cost with
			// the multiplier for the current use count.
			m_useCost = CalcCost(m_day);
		}

		// 称号使用ステータス取得
		GuildStyleEnableInfo? enable_info_nullable = m_selectBar.StyleEnableInfo;
		// 使用中で残り日数がある時
		if(enable_info_nullable.HasValue && m_selectBar.StyleEnableInfo.Value.RestDay > 0)
		{
			// 使用用のものを消去
			m_useDisp = false;

			// 解除用のものを出す
			m_cancelDisp = true;

			GuildStyleEnableInfo enable_info = m_selectBar.StyleEnableInfo.Value;

			// 解除可能か
			if(enable_info.isCancel)
			{
				// The collider and the colour are switched together: without the collider the
				// button takes no input, and the grey colour shows that.
				m_cancelBtnObj.GetComponent<Collider>().enabled = true;

				m_cancelBtnBack.color = ON_BUTTON_COLOR;
				m_cancelBtnLabel.color = ON_BUTTON_COLOR;
			}
			else
			{
				// コライダー付けない
				m_cancelBtnObj.GetComponent<Collider>().enabled = false;

				m_cancelBtnBack.color = OFF_BUTTON_COLOR;
				m_cancelBtnLabel.color = OFF_BUTTON_COLOR;
			}

			m_TitleLabel.text = m_selectBar.StyleElement.style_name + StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_IN_USE);
		}
		else
		{
			// No active use, or no days left, so the dialog offers the use controls; their button
			// is enabled only when isStyleUseEnable allows another style.
			m_useDisp = true;
			m_cancelDisp = false;

			// 使用可能か
			if(isStyleUseEnable())
			{
				m_useBtnObj.GetComponent<Collider>().enabled = true;

				m_useBtnBack.color = ON_BUTTON_COLOR;
				m_useBtnLabel.color = ON_BUTTON_COLOR;
			}
			else
			{
				m_useBtnObj.GetComponent<Collider>().enabled = false;

				m_useBtnBack.color = OFF_BUTTON_COLOR;
				m_useBtnLabel.color = OFF_BUTTON_COLOR;
			}
		}

		// Both parents are switched only after the mode is decided, so just one of the two control
		// groups ends up active.
		CommonUtilBase.SetActiveRecursively(m_UseObjectParent, m_useDisp);
		CommonUtilBase.SetActiveRecursively(m_CancelObjectParent, m_cancelDisp);

		// Scrolls the description panel back to its start for the new text.
		m_styleDetailPanel.ResetPosition();
	}

	// 情報リセット
	public void ResetInfo()
	{
		// 再度初期化させるために初期化しとく
		m_day			= 1;
		// Also run at the start of InfoUpdate; clearing m_selectBar below makes Update and the day
		// buttons do nothing until a bar is set again.
		m_dayCount		= 0;
		m_useCost		= 9000;

		m_isPress		= false;
		m_PressTime		= 0f;

		// 選択バーのリセット
		m_selectBar		= null;
	}
	
	// 称号使用可能状態かチェック
	private bool isStyleUseEnable()
	{
		// ギルドレベルによって使用上限が変わる
		if(GuildStyleMenuExec.instance.GuildLevel <= 1)
		{
			// Guild level 1 or lower allows no style use; level 2 allows one active style, level 3
			// two, and any higher level three, compared with the count of styles already in use.
			return false;
		}
		else if(GuildStyleMenuExec.instance.GuildLevel == 2)
		{
			return (GuildStyleMenuExec.instance.StyleUseCnt < 1);
		}
		else if(GuildStyleMenuExec.instance.GuildLevel == 3)
		{
			return (GuildStyleMenuExec.instance.StyleUseCnt < 2);
		}

		return (GuildStyleMenuExec.instance.StyleUseCnt < 3);
	}

	// 称号のランクの割合を取得する
	private void CalcStyleLevelInfo(int _styleNo, int _currentExp, out int _styleLv, out int _nowExp, out int _nextExp)
	{
		// The level table lookup fills the current and next exp outputs itself; when it returns no
		// element the level falls back to 1.
		GuildStyleLevelElement _styleLvElement = GlobalResources.GLOBAL_RESOURCES.guildStyleLevelData.find(_styleNo, _currentExp, out _nowExp, out _nextExp);
		_styleLv = _styleLvElement != null ? _styleLvElement.style_lv : 1;
	}

	// 称号使用コスト計算
	private int CalcCost(int _day)
	{
		// Example: base_cost 1000 and 7 days give 7000, minus floor(7000 × 7/70) = 700, so 6300;
		// with one style already in use that is multiplied by 1.2 to 7560.
		int _answer			= 9000;

		if(m_selectBar.StyleElement != null)
		{
			// One day costs base_cost exactly; longer spans subtract day/70 of the total, so the
			// discount share grows with the day count.
			if(_day == 1)
			{
				_answer = m_selectBar.StyleElement.base_cost;
			}
			else
			{
				// 元のコストを計算
				int _cost = m_selectBar.StyleElement.base_cost * _day;				// 基準となる称号使用コスト
				// 割引きを計算
				int _discount_cost	= Mathf.FloorToInt((_cost) * (_day / 70.0f));	// 日数による割引価格
				// 適応させる
				_answer			= _cost - _discount_cost;
			}
		}

		// 2つ目の称号
		if(GuildStyleMenuExec.instance.StyleUseCnt == 1)
		{
			// The multiplier depends on how many styles are already in use, so the same span costs
			// more while others are active.
			_answer = Mathf.FloorToInt(_answer * m_secondChoiceRate);
		}
		// 3つ目の称号
		else if(GuildStyleMenuExec.instance.StyleUseCnt >= 2)
		{
			_answer = Mathf.FloorToInt(_answer * m_thirdChoiceRate);
		}

		return _answer;
	}

	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so the handling can wait on dialogs and the server call across
		// frames.
		StartCoroutine(OnClickTask(component));
	}

	// クリック呼び出し
	private IEnumerator OnClickTask(GameObject component)
	{
		// Yes/Noダイアログの結果
		bool _yesno = false;

		// Okダイアログ用タイトルと文言
		string dialog_title = string.Empty;
		string dialog_text = string.Empty;
		
		// 称号使用
		if(component.name == "Btn_YesButton")
		{
			if(m_selectBar.StyleElement != null)
			{
				if(isStyleUseEnable())
				{
					// The panel's children and the menu window are hidden before the confirmation
					// dialog opens.
					CommonUtilBase.SetChildActiveRecursively(gameObject, false);
					GuildStyleMenuExec.instance.WindowOFF();

					// 使用確認ダイアログ
					yield return GuildManager.CreateYesNoWindowTask(
						 (_flag) =>
						 {
						 	_yesno = _flag;
						 },
						 StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_CONFIRM_TITLE),
						 string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_CONFIRM_TEXT), m_selectBar.StyleElement.style_name));

					// YESだったら
					if(_yesno)
					{
						// A connecting dialog covers the server call and is removed after the
						// callback has set the result; any result other than SUCCESS shows the
						// disable message.
						CommonUtilBase.CreateConnectDialog();
						ServerApiResult _result = ServerApiResult.NONE;

						// 称号使用API呼び出し
						yield return CommonApi.GuildStyleUseStart((_obj) =>
						{
							_result = _obj.result;
						}, m_selectBar.StyleElement.style_no, m_day);

						CommonUtilBase.DeleteConnectDialog();

						if(_result == ServerApiResult.SUCCESS)
						{
							dialog_title = StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_COMPLETE_TITLE);
							dialog_text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_COMPLETE_TEXT), m_selectBar.StyleElement.style_name);
						}
						else
						{
							dialog_title = StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DISABLE_TITLE);
							dialog_text = StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DISABLE_TEXT);
						}

						// OKダイアログ出す
						yield return GuildManager.CreateOkWindowTask(dialog_title,dialog_text);
					}
				}
				else
				{
					// 使用できない時のダイアログ
					dialog_title = StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DISABLE_TITLE);
					dialog_text = StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DISABLE_TEXT);

					yield return GuildManager.CreateOkWindowTask(dialog_title,dialog_text);
				}

				// _yesno stays false when the player declined or use was not allowed, so InitInfo
				// receives true in those cases and false after a confirmed request, whatever the
				// server returned.
				yield return GuildStyleMenuExec.instance.InitInfo(!_yesno);
			}
		}
		// 称号解除
		else if(component.name == "Btn_CancelButton")
		{
			// Unlike the use branch, no permission check runs here; the cancel button's collider
			// was already set from isCancel in InfoUpdate.
			CommonUtilBase.SetChildActiveRecursively(gameObject, false);
			GuildStyleMenuExec.instance.WindowOFF();

			// 解除確認ダイアログ
			yield return GuildManager.CreateYesNoWindowTask(
				 (_flag) =>
				 {
				 	_yesno = _flag;
				 },
				 StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_CANCEL_CONFIRM_TITLE),
				 string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_CANCEL_CONFIRM_TEXT), m_selectBar.StyleElement.style_name));

			// YESだったら
			if(_yesno)
			{
				CommonUtilBase.CreateConnectDialog();
				ServerApiResult _result = ServerApiResult.NONE;

				// 称号解除API呼び出し
				yield return CommonApi.GuildStyleCancelStart(
				 	(_arg0) =>
				 	{
				 		// This callback's argument is cast straight to ServerApiResult, while the
				 		// use call reads a result field from its object.
				 		_result = (ServerApiResult)_arg0;
				 	}, m_selectBar.StyleElement.style_no);

				CommonUtilBase.DeleteConnectDialog();

				if(_result == ServerApiResult.SUCCESS)
				{
					dialog_title	= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_CANCEL_COMPLETE_TITLE);
					dialog_text		= string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_CANCEL_COMPLETE_TEXT), m_selectBar.StyleElement.style_name);
				}
				else
				{
					dialog_title	= StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_CANCEL_CONFIRM_TITLE);
					dialog_text		= StringTable.SystemUI1;
				}

				// OKダイアログ出す
				yield return GuildManager.CreateOkWindowTask(dialog_title,dialog_text);
			}

			// As with use, InitInfo receives true only when the player declined the confirmation.
			yield return GuildStyleMenuExec.instance.InitInfo(!_yesno);
		}

		yield return null;
	}

	public override void OnChildPress(GameObject component, bool isPressed)
	{
		StartCoroutine(OnPressTask(component,isPressed));
	}

	private IEnumerator OnPressTask(GameObject component, bool isPressed)
	{
		// Only the two direction buttons change press state; any other pressed component is
		// ignored.
		if(component.name == "Btn_DownButton")
		{
			SetPressStatus(isPressed, -1);
		}
		else if(component.name == "Btn_UpButton")
		{
			SetPressStatus(isPressed, +1);
		}

		yield return null;
	}

	// ボタンの押下状態をセットする
	private void SetPressStatus(bool _isPressed, int _countDelta)
	{
		// Starting a press zeroes the timer so Update applies the first step at once; releasing
		// only clears the flag and leaves m_dayCount for the next press to overwrite.
		if(_isPressed)
		{
			m_isPress		= true;
			m_PressTime		= 0.0f;
			m_dayCount		= _countDelta;
		}
		else
		{
			m_isPress		= false;
		}
	}

	// フォーカスするオブジェクトのリストを返す
	public List<GameObject> GetFocusObjList()
	{
		var _objList = new List<GameObject>();

		// The three children are looked up by these exact names directly under this transform and
		// must exist there.
		_objList.Add(transform.Find("Down_Button").gameObject);
		_objList.Add(transform.Find("Direction").gameObject);
		_objList.Add(transform.Find("Button_Plus").gameObject);

		_objList.Add(m_cancelBtnObj);
		_objList.Add(m_useBtnObj);

		return _objList;
	}

	// 使用日数を1日増やす
	public void ClickUp()
	{
		// 使用可能時
		if(m_useDisp)
		{
			if(m_selectBar != null && m_selectBar.StyleElement != null)
			{
				// Resetting the repeat timer delays the next held-press step by a full interval
				// after this click.
				m_PressTime = PRESS_INTERVAL_TIME;
				// The clamp keeps the day within min_day..max_day; at max_day the click leaves day
				// and cost unchanged.
				m_day = Mathf.Clamp(m_day + 1, m_selectBar.StyleElement.min_day, m_selectBar.StyleElement.max_day);

				m_useCost = CalcCost(m_day);
				// The labels are written here as well as in Update so the new values show at once.
				m_useTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DAY), m_day);
				m_useCostLabel.text = m_useCost.ToString();
			}
		}
	}

	// 使用日数を1日減らす
	public void ClickDown()
	{
		// 使用可能時
		if(m_useDisp)
		{
			if(m_selectBar != null && m_selectBar.StyleElement != null)
			{
				// Same timer reset as ClickUp, delaying any held-press step after this click.
				m_PressTime = PRESS_INTERVAL_TIME;
				// At min_day the clamp keeps the day where it is, so the cost does not change.
				m_day = Mathf.Clamp(m_day - 1, m_selectBar.StyleElement.min_day, m_selectBar.StyleElement.max_day);

				m_useCost = CalcCost(m_day);
				m_useTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STYLE_USE_DAY), m_day);
				m_useCostLabel.text = m_useCost.ToString();
			}
		}
	}
}
