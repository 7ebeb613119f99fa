/*
 * Sets up the title menu's button column in Awake. It maps button object names to category values
 * and writes the localized label for each button it recognises. It then destroys the buttons that
 * platform settings or flags exclude, stacks the remaining buttons vertically and stretches the
 * background to fit. The name table is static and is replaced on each Awake. GetButtons hands out
 * the array afterwards, with destroyed entries left as null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleMenuListExec : MonoBehaviour
{
	/// <summary>
	/// Color markup tag put in front of the event button's text.
	/// </summary>
	private const string LIGHTBLUE_COLOR = "[00FFFF]";
#region オブジェクト
	[SerializeField]
	private GameObject[] m_Buttons;		//	オブジェクト

	[SerializeField]
	private UISlicedSprite m_BackGround;	//	スライスドスプライトを取る
#endregion
#region 変数
	/// <summary>
	/// Static, so it is shared by every instance, and each Awake overwrites it with a new table.
	/// </summary>
	private static Dictionary<string, int> dic;	
#endregion

#region メソッド
	private void Awake()
	{
		string name;

		//	テーブルを作る
		Dictionary<string, int> table = new Dictionary<string, int>(12);
		// Dictionary.Add throws on a duplicate key, so these twelve names must all be distinct;
		// the capacity of 12 matches them.
		table.Add(AvaSelectButton.TUTORIAL, (int)TitleCategoryButtonKind.TUTORIAL);
		table.Add(AvaSelectButton.SCENARIO, (int)TitleCategoryButtonKind.SCENARIO);
		table.Add(AvaSelectButton.VS, (int)TitleCategoryButtonKind.VS);
		table.Add(AvaSelectButton.FRIENDBATTLE, (int)TitleCategoryButtonKind.FRIENDBATTLE);
		table.Add(AvaSelectButton.COOP, (int)TitleCategoryButtonKind.COOP);
		table.Add(AvaSelectButton.EVENT, (int)TitleCategoryButtonKind.EVENT);
		//	ここからはメニュー場で一番上じゃない分
		table.Add(AvaSelectButton.GIFT, (int)TitleCategoryButtonKind.GIFT);
		table.Add(AvaSelectButton.MONEYSHOP, (int)TitleCategoryButtonKind.MONEYSHOP);
		table.Add(AvaSelectButton.OTHER, (int)TitleCategoryButtonKind.OTHER);
		table.Add(AvaSelectButton.FACEBOOK, (int)TitleCategoryButtonKind.FACEBOOK);
		table.Add(AvaSelectButton.OTHER_URL, (int)TitleCategoryButtonKind.OTHER_URL);
		table.Add(AvaSelectButton.FRIENDCODE, (int)TitleCategoryButtonKind.FRIENDCODE);

		//	闇を開放
		dic = table;


		//	名前からボタンのラベルを設定
		for (int i = 0; i < m_Buttons.Length; ++i)
		{
			name = m_Buttons[i].name;
			if (name == null) continue;

			int result;
			// Names that are not in the table, such as SPECIAL_PACK, get no label in this pass.
			if (null != dic && dic.TryGetValue(name, out result))
			{
				switch (result)
				{
					case (int)TitleCategoryButtonKind.TUTORIAL:	//	チュートリアル
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_TUTORIAL));
						break;
					case (int)TitleCategoryButtonKind.SCENARIO:	//	シナリオ
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_STORY));
						break;
					case (int)TitleCategoryButtonKind.VS:	//	対戦のモードへ
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_VS));
						break;
					case (int)TitleCategoryButtonKind.COOP:	//	協力
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_COOP));
						break;
					case (int)TitleCategoryButtonKind.FRIENDBATTLE:	//	対戦のモードへ
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_FRIENDBATTLE));
						break;
					case (int)TitleCategoryButtonKind.EVENT:	//	イベント
						// Only the event label gets the color tag.
						ButtonLabel_SetText(m_Buttons[i], LIGHTBLUE_COLOR + StringTable.GetStringTable(StringTable.TableData.BUTTON_EVENT));
						break;
					case (int)TitleCategoryButtonKind.GIFT:		//	特典入力にいく
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.GIFT));
						break;
					case (int)TitleCategoryButtonKind.MONEYSHOP:		//	コインショップ
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_MONEYSHOP));
						break;
					case (int)TitleCategoryButtonKind.OTHER:		//	他のメニューへ
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_OTHER));
						break;
					case (int)TitleCategoryButtonKind.FACEBOOK:	//	フェイスブック
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_FACEBOOK));
						break;
					case (int)TitleCategoryButtonKind.OTHER_URL:	//	フォーラム
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_OTHER_URL));
						break;
					case (int)TitleCategoryButtonKind.FRIENDCODE:	//	招待コード
						ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.BUTTON_FRIENDCODE));
						break;
				}
			}
		}


		//	ボタンのアップデート
		for (int i = 0; i < m_Buttons.Length; ++i)
		{
			// The second pass removes buttons. Unity's Destroy is deferred to the end of the
			// frame, so each slot is also set to null, and the counting and layout below depend on
			// that.
			name = m_Buttons[i].name;
			if (name == null) continue;

			if (name == AvaSelectButton.FRIENDCODE)
			{	//	招待コードを無視
				// IgnoreAvabelSettingIgnoreButton overrides each settings-based removal.
				if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreFriendCode && !TitleWindowExec.IgnoreAvabelSettingIgnoreButton)
				{
					Destroy(m_Buttons[i]);
					m_Buttons[i] = null;
				}
			}
			else if (name == AvaSelectButton.GIFT)
			{	//	iOSでは出さない、または特典コードを無視
				// On iPhone, GIFT is removed even when the override flag is set.
				if (Application.platform == RuntimePlatform.IPhonePlayer
					|| (AvabelSetting.Instance.GetDataOnPlatform().IgnoreSerialCode && !TitleWindowExec.IgnoreAvabelSettingIgnoreButton))
				{
					Destroy(m_Buttons[i]);
					m_Buttons[i] = null;
				}
			}
			else if (name == AvaSelectButton.FRIENDBATTLE)
			{	//	提携管理IDを無視
				if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreUserAffiliate && !TitleWindowExec.IgnoreAvabelSettingIgnoreButton)
				{
					Destroy(m_Buttons[i]);
					m_Buttons[i] = null;
				}
			}
			else if (name == AvaSelectButton.MONEYSHOP)
			{	//	コインショップを無視、または管理者フラグが立っていたら生成しない
				if ((AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
					&& !TitleWindowExec.IgnoreAvabelSettingIgnoreButton)
				{
					Destroy(m_Buttons[i]);
					m_Buttons[i] = null;
				}
			}
			else if (name == AvaSelectButton.SPECIAL_PACK)
			{	//	テーブルに無いボタンのラベル
				ButtonLabel_SetText(m_Buttons[i], StringTable.GetStringTable(StringTable.TableData.MENU_SPECIAL_PACK));
			}
			else if (name == AvaSelectButton.FACEBOOK)
			{	//	常に生成しない
				// FACEBOOK is removed without checking any flag.
				Destroy(m_Buttons[i]);
				m_Buttons[i] = null;
			}
		}

		//	残ったボタンを数える
		int useNum = 0;
		foreach (GameObject button in m_Buttons)
		{
			if (button != null) ++useNum;
		}

		if (0 < useNum)
		{	//	設定されているボタンの数に合わせて座標を調整する
			Vector3 pos;

			// gap is 500 divided by at least 5. With 3 buttons, gap is 100 and half_gap is 0. With
			// 8 buttons, gap is 62.5 and half_gap is 37.5.
			float gap = 500.0f / Mathf.Max(5, useNum);
			float half_gap = 100.0f - gap;

			int count = 0;
			foreach (GameObject button in m_Buttons)
			{
				//	中身がなかったら飛ばす
				if (button == null) continue;

				++count;
				pos = button.transform.localPosition;
				// Buttons go from top to bottom in array order, and the last one lands at y = 0.
				// With 3 buttons, y is 200, 100 and 0.
				pos.y = gap * (useNum - count);
				button.transform.localPosition = pos;
			}

			pos = m_BackGround.transform.localScale;
			// Background height is gap times the count plus half_gap: with 3 buttons 300, with 8
			// buttons 537.5.
			pos.y = gap * useNum + half_gap;
			m_BackGround.transform.localScale = pos;
		}
		else
		{	//	ボタンが一つも無ければ背景もいらない
			// This destroys the UISlicedSprite component, not its GameObject.
			Destroy(m_BackGround);
		}
	}

	/// <summary>
	/// ボタン専用labelにセットする
	/// </summary>
	/// <param name="_gameObject"></param>
	/// <param name="_text"></param>
	private void ButtonLabel_SetText(GameObject _gameObject, string _text)
	{
		Transform childTransform;
		UILabel childLabel;
		// Only direct children named exactly "UiLabel" that carry a UILabel get the text. Deeper
		// descendants are not searched, and a button with no such child is left unchanged.
		for (int i = 0; i < _gameObject.transform.childCount; ++i)
		{
			childTransform = _gameObject.transform.GetChild(i);

			if (childTransform.name != "UiLabel") continue;

			childLabel = childTransform.GetComponent<UILabel>();

			if (childLabel == null) continue;

			childLabel.text = _text;
		}
	}

	/// <summary>
	/// ボタンを取る用
	/// </summary>
	/// <returns></returns>
	public GameObject[] GetButtons()
	{
		// Returns the array itself, so callers see the null entries left by removed buttons, and
		// any change they make to it changes this menu's array.
		return m_Buttons;
	}
#endregion
}
