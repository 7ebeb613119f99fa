/*
 * Runs a dialog where the player picks how many of one item to hand in for a quest, then reports
 * the choice to QuestTargetItemSelectMenu. InfoUpdate fills in the icon, frame, name and element
 * icon, and sets the count range, capped by the quest's remaining need when an accepted quest is
 * passed. The count changes through held up/down buttons timed in Update, key submits on the
 * focused buttons, or typed text in OnInputItemCount. OK sends the count, garage flag and unique
 * ID back and destroys the panel; Cancel and the back key only close it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ワールド内の討伐対象アイテムの必要数入力メニュー
/// </summary>
public class QuestWorldItemCountMenu : UiPanelControl
{
	#region SerializeField
	[SerializeField]
	private UILabel m_titleLabel;			//タイトル
	[SerializeField]
	private UILabel m_infoLabel;			//説明文
	[SerializeField]
	private UILabel m_okLabel;				//OK
	[SerializeField]
	private UILabel m_cancelLabel;			//キャンセル
	[SerializeField]
	private UILabel m_itemNameLabel;		//アイテム名
	[SerializeField]
	private UILabel m_itemEffectLabel;		//効果や説明
	[SerializeField]
	private UISprite m_itemSprite;			//アイテム画像
	[SerializeField]
	private UISprite m_frameSprite;			//装備品の枠
	[SerializeField]
	private UILabel m_itemCountLabel;		//アイテム個数
	[SerializeField]
	private GameObject m_countUpBtnObject;	//数量アップボタン
	[SerializeField]
	private GameObject m_countDownBtnObject;//数量ダウンボタン
	[SerializeField]
	private GameObject m_countKeyInputObject;	//キーボード入力オブジェクト
	[SerializeField]
	private GameObject m_inputCountObjectParent;//入力メニュー親オブジェクト
	[SerializeField]
	private UISprite m_elementIcon; // 属性アイコン
	[SerializeField]
	private UIGrid m_rankRoot; // ランク表示 GridComponent
	[SerializeField]
	private UILabel m_slashLabel;
	#endregion

	private ItemElement m_itemElement;									//アイテムクラス
	private QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo m_uniqueInfo;	//アイテムユニークID指定で必要になる情報
	private QuestElement m_questElement;								//受注していないクエスト情報(受注済みの情報取得に使いたい)
	/// <summary>
	/// When this has a value, InfoUpdate caps the count by the quest's remaining need and may lower
	/// the minimum to 0.
	/// </summary>
	private QuestAcceptInfo? m_acceptQuestInfo;
	/// <summary>
	/// While true, Update disables the key-input collider every frame.
	/// </summary>
	private bool m_textInputSkip;										//テキスト入力スキップ

	private bool m_isPress = false;							//プレスしている
	/// <summary>
	/// Seconds between steps while a button is held; ResetInfo sets it to 0.25 and Update shrinks
	/// it toward 0.05.
	/// </summary>
	private float m_intervalTime;							//アイテムカウントアップダウンプレス処理間隔
	private float m_pressTime = 0.0f;						//アイテムカウントアップダウンプレス処理時間
	/// <summary>
	/// +1 or -1 per step, set by which press button is held.
	/// </summary>
	private int m_countDelta = 0;							//アイテム数の増減

	/// <summary>
	/// Steps since the last speedup.
	/// </summary>
	private int m_pressCount = 0;							//プレスしている時間を計測する
	/// <summary>
	/// Lerp factor for the interval, raised by 0.2 at each speedup.
	/// </summary>
	private float m_countTime = 0.0f;

	/// <summary>
	/// Defaults only; InfoUpdate overwrites the count and both bounds.
	/// </summary>
	private int m_Count = 1;								//必要数
	private int m_CountMax = 999;							//必要数最大値
	private int m_CountMin = 1;								//必要数最小値
	private readonly float  PRESS_INTERVAL_TIME = 0.25f;		//プレス中カウント間隔
	private readonly float  PRESS_INTERVAL_FAST_TIME = 0.05f;		//プレス中カウント間隔

	protected ItemBarCommonParts CommonParts;

	protected override void Awake()
	{
		base.Awake();

		//ローカライズ
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.T_QUEST_ITEM_COUNT);

		m_infoLabel.text = StringTable.GetStringTable(StringTable.TableData.T_QUEST_ITEM_COUNT_INFO);
		m_okLabel.text = StringTable.GetStringTable(StringTable.TableData.T_OK);
		m_cancelLabel.text = StringTable.GetStringTable(StringTable.TableData.T_CANCEL);
		m_itemEffectLabel.text = string.Empty;

		// コンポーネント追加
		this.AddRedirectComponentToChild(m_inputCountObjectParent);

		SetFocus();

		CommonParts.GetRankIcon(m_rankRoot, m_slashLabel);
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	private void Update()
	{
		//アイテムカウントアップダウンプレス処理
		if (m_isPress == true)
		{
			m_pressTime -= Time.deltaTime;

			//間隔ごとに指定数増減
			if (m_pressTime < 0.0f)
			{
				m_pressCount++;
				m_pressTime = m_intervalTime;
				// Each step moves by m_countDelta and is clamped, so holding at a bound leaves the
				// count unchanged.
				m_Count = Mathf.Clamp(m_Count + m_countDelta, m_CountMin, m_CountMax);

				RefreshCountDisplay();

				//10回行うと倍率早くなる
				if ((m_pressCount + 1) % 10 == 0)
				{
					m_pressCount = 0;
					m_countTime += 0.2f;
					// Mathf.Lerp clamps its factor to 0..1, so the interval goes about 0.25, 0.21,
					// 0.17, 0.13, 0.09 and 0.05 s and stays at 0.05; since m_pressCount restarts
					// at 0, each speedup comes after nine more steps.
					m_intervalTime = Mathf.Lerp(PRESS_INTERVAL_TIME, PRESS_INTERVAL_FAST_TIME, m_countTime);
				}
			}
		}

		//テキスト入力中はコライダーを無効にしておく
		if (m_textInputSkip == true)
		{
			// Runs every frame while text input is pending; OnInputItemCount turns the collider
			// back on when input ends.
			m_countKeyInputObject.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// 情報更新
	/// </summary>
	public void InfoUpdate(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo, QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
	{
		m_itemElement = _itemElement;
		m_uniqueInfo = _uniqueInfo;
		m_questElement = _questElement;
		m_acceptQuestInfo = _acceptQuestInfo;

		//残り必要数
		if (m_acceptQuestInfo.HasValue)
		{
			// Example: 3 still needed and 5 held gives min 1, max and count 3; 0 needed gives min
			// 0, max and count 0.
			int remainNum = QuestUtil.GetWorldTargetItemRemainNum(m_itemElement, m_questElement, m_acceptQuestInfo);
			m_CountMin = remainNum > 0 ? 1 : 0;
			m_CountMax = m_Count = remainNum < m_uniqueInfo.ItemCount ? remainNum : m_uniqueInfo.ItemCount;
		}
		else
		{
			// Without an accepted quest the range is 1 to the held stack size, starting at the
			// full stack.
			m_CountMax = m_Count = m_uniqueInfo.ItemCount;
			m_CountMin = 1;
		}

		//アイテム画像
		AtlasResources.inst.SetItemSpriteAtlas(m_itemSprite, m_itemElement.iconPath);

		//フレーム画像
		if (m_itemElement.isAvatarWeapon == true)
		{
			// For items that are neither weapon nor armor, the frame sprite keeps whatever name it
			// already had.
			m_frameSprite.spriteName = "Icon_Common_Weapon_Frame";
		}
		else if (m_itemElement.isAvatarArmor == true)
		{
			m_frameSprite.spriteName = "Icon_Common_Armor_Frame";
		}

		//アイテム名
		m_itemNameLabel.text = QuestUtil.ConvertTargetItemName(m_itemElement, m_uniqueInfo);

		//属性アイコン
		m_elementIcon.enabled = m_uniqueInfo.ElementIconPath != string.Empty;
		// The icon is shown only when the path is non-empty; the sprite name is assigned either
		// way.
		m_elementIcon.spriteName = m_uniqueInfo.ElementIconPath;

		CommonParts.SetInfoEx(m_uniqueInfo);
	}

	/// <summary>
	/// 本体からウィンドウを閉じる場合はこちらから
	/// </summary>
	private void WindowClose()
	{
		// Lets the selection menu refresh before this panel is destroyed.
		QuestTargetItemSelectMenu.instance.SelectUpdate();
		Destroy(gameObject);
	}

	/// <summary>
	/// 情報リセット
	/// </summary>
	public void ResetInfo()
	{
		m_isPress = false;
		// A zero press time makes the first Update after a press step at once, so a quick tap
		// still moves the count by one.
		m_pressTime = 0.0f;
		m_intervalTime = PRESS_INTERVAL_TIME;
		m_countDelta = 0;
		m_pressCount = 0;
		m_countTime = 0.0f;
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string objName = component.name;

		//決定ボタン
		if (objName == "Ok_Btn")
		{
			//QuestTargetItemSelectMenuに値を渡す
			QuestTargetItemSelectMenu.instance.SelectCount(m_Count);
			// Count and garage flag are sent before closing; Destroy takes effect later in the
			// frame, so the unique ID call after WindowClose still runs.
			QuestTargetItemSelectMenu.instance.SelectisGarage(m_uniqueInfo.isGarage);
			WindowClose();
			QuestTargetItemSelectMenu.instance.SelectUniqueID(m_uniqueInfo.UniqueID);
		}
		//キャンセルボタン
		else if (objName == "Cancel_Btn")
		{
			WindowClose();
		}
		//アイテム数表示ボタン
		else if (objName == "CountInput")
		{
			// Stops any held-button stepping before text entry starts.
			ResetInfo();

			//コライダー無効化
			m_textInputSkip = true;
		}

		yield break;
	}

	public override void OnChildPress(GameObject component, bool isPressed)
	{
		StartCoroutine(OnPressTask(component, isPressed));
	}

	private IEnumerator OnPressTask(GameObject component, bool isPressed)
	{
		string objName = component.name;

		//毎秒増減ボタン
		if (objName == "UpPress_Btn")
		{
			SetPressStatus(isPressed, 1);
		}
		//任意数増減ボタン
		else if (objName == "DownPress_Btn")
		{
			SetPressStatus(isPressed, -1);
		}

		yield return null;
	}

	private void SetPressStatus(bool _isPressed, int _countDelta)
	{
		//何もしていない時間を減らすことで単押しで1足す追加したかのようにする
		ResetInfo();
		// Releasing a button passes false here, which ends stepping in Update.
		m_isPress = _isPressed;
		m_countDelta = _countDelta;
	}

	/// <summary>
	/// アイテム個数入力
	/// </summary>
	private void OnInputItemCount(string _message)
	{
		//数字チェック
		char[] charArray = _message.ToCharArray();
		// Empty input leaves the count unchanged and only restores the collider.
		if (charArray.Length == 0)
		{
			m_textInputSkip = false;
			m_countKeyInputObject.GetComponent<Collider>().enabled = true;
			return;
		}

		// Any character outside '0'..'9', including a sign, replaces the whole input with the
		// minimum.
		for (int i = 0; i < charArray.Length; i++)
		{
			//"0"～"9"
			if (charArray[i] < '0' || '9' < charArray[i])
			{
				//数字以外が含まれているので最小値にする
				_message = m_CountMin.ToString();
				break;
			}
		}

		// The text is all digits or the minimum's string here; e.g. "12a" becomes the minimum.
		m_Count = int.Parse(_message);
		// Example: "0" becomes the minimum; "5000" with a maximum of 999 becomes 999 below.
		if (m_Count <= 0)
		{
			m_Count = m_CountMin;
		}
		if (m_Count > m_CountMax)
		{
			m_Count = m_CountMax;
		}

		m_textInputSkip = false;
		m_countKeyInputObject.GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// 戻るキーでウィンドウを閉じる
	/// </summary>
	public override void OnBackKey()
	{
		WindowClose();
	}

	private void SetFocus()
	{
		//フォーカス対象の追加(追加した順がフォーカス順になる)
		var objs = new System.Collections.Generic.List<GameObject>();
		// Focus order is key input, up, down, Cancel, OK, moved with up/down only.
		objs.Add(transform.Find("RefKeyInput/CountKeyInput").gameObject);
		objs.Add(transform.Find("RefKeyInput/BtnNum_02").gameObject);
		objs.Add(transform.Find("RefKeyInput/BtnNum_03").gameObject);
		objs.Add(m_cancelLabel.transform.parent.gameObject);
		objs.Add(m_okLabel.transform.parent.gameObject);
		var focusableComponent = UIFocusableComponent.CreateAndSetFocus(objs.ToArray(), UIFocusableComponent.OperationMode.UpDownOnly, gameObject);

		//キーインプットボタン操作
		focusableComponent.onSubmitKeyAction = (submittedObject) =>
		{
			if (submittedObject != null)
			{
				var name = submittedObject.name;
				//アイテム数アップボタン
				if (name == "BtnNum_02")
				{
					// Key submit steps the count by one, clamps it, and refreshes the
					// count label and the button visibility.
					ClickUpButton();
				}
				//アイテム数ダウンボタン
				else if (name == "BtnNum_03")
				{
					ClickDownButton();
				}
			}
		};
	}

	private void ClickUpButton()
	{
		int tCount = m_Count;

		++tCount;
		// Example: count 999 with max 999 stays 999 instead of going to 1000.
		if (tCount > m_CountMax)
		{
			tCount = m_CountMax;
		}
		m_Count = tCount;
		RefreshCountDisplay();
	}
	private void ClickDownButton()
	{
		int tCount = m_Count;
		--tCount;

		// At the minimum the count stays put rather than dropping below it.
		if (m_CountMin > tCount)
		{
			tCount = m_CountMin;
		}
		m_Count = tCount;
		RefreshCountDisplay();
	}

	private void RefreshCountDisplay()
	{
		//任意数アップボタン機能切り替え処理
		if (m_Count >= m_CountMax)
		{
			// The up button is hidden at the maximum and the down button at or below the minimum;
			// activeInHierarchy checks skip calls when the state already matches.
			if (m_countUpBtnObject.activeInHierarchy == true)
			{
				CommonUtilBase.SetActiveRecursively(m_countUpBtnObject, false);
			}
		}
		else
		{
			if (m_countUpBtnObject.activeInHierarchy == false)
			{
				CommonUtilBase.SetActiveRecursively(m_countUpBtnObject, true);
			}
		}
		if (m_Count > m_CountMin)
		{
			if (m_countDownBtnObject.activeInHierarchy == false)
			{
				CommonUtilBase.SetActiveRecursively(m_countDownBtnObject, true);
			}
		}
		else
		{
			if (m_countDownBtnObject.activeInHierarchy == true)
			{
				CommonUtilBase.SetActiveRecursively(m_countDownBtnObject, false);
			}
		}

		//アイテム数表示テキスト再設定
		m_itemCountLabel.text = m_Count.ToString();
	}
}
