using System;
using UnityEngine;

/// <summary>
/// ショートカットバー情報
/// </summary>
public class ShortCutBar : MonoBehaviour
{
	/// <summary>
	/// 名前表示ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_shortCutName;
	/// <summary>
	/// 習得スキルレベル
	/// </summary>
	[SerializeField]
	private UILabel m_skillLevelLabel;
	/// <summary>
	/// 習得スキルレベル表示
	/// </summary>
	[SerializeField]
	private UILabel m_skillLevel;
	/// <summary>
	/// スキル使用SP
	/// </summary>
	[SerializeField]
	private UILabel m_skillUseSp;
	/// <summary>
	/// 画像
	/// </summary>
	[SerializeField]
	private UISprite m_itemTexture;
	/// <summary>
	/// 画像(フレーム)
	/// </summary>
	[SerializeField]
	private UISprite m_frameTexture;
	/// <summary>
	/// ショートカット番号
	/// </summary>
	[SerializeField]
	private UILabel m_shortCutNumLabel;

	/// <summary>
	/// 送信先オブジェクト
	/// </summary>
	private GameObject eventReceiver;
	/// <summary>
	/// 呼び出したいメソッド
	/// </summary>
	private string callWhenSelected;

	/// <summary>
	/// ショートカット種類
	/// </summary>
	private ShortcutKind shortcutKind;

	/// <summary>
	/// データ
	/// </summary>
	private object shortcutData;

	/// <summary>
	/// このショートカットの番号
	/// </summary>
	private int myIndex;

	/// <summary>
	/// パネル(描画順、発見される順序に使用)
	/// </summary>
	private UIPanel m_panel;

	/// <summary>
	/// 親
	/// </summary>
	private Transform parent;

	/// <summary>
	/// 半分のウィンドウサイズ
	/// </summary>
	private readonly int WINDOW_HALF_SIZE = 180;

	/// <summary>
	/// ショートカットデータ取得（GameObjectを取得するとGCが発生するため）
	/// </summary>
	public void GetShortcutData(Action<ShortcutKind, object, int, string> dst)
	{
		// The data is passed to a callback so callers get it without fetching this GameObject.
		dst(shortcutKind, shortcutData, myIndex, m_shortCutName.text);
	}

	/// <summary>
	/// The panel is taken from the grandparent, so this bar must sit two levels under a UIPanel.
	/// </summary>
	void Start()
	{
		// 親の設定
		parent = transform.parent;

		// パネルを取得
		m_panel = parent.parent.GetComponent<UIPanel>();
	}

	/// <summary>
	/// ショートカットの情報を登録する
	/// </summary>
	public void SetInfo<T>(GameObject in_eventReceiver, string callName, T data, int index) where T : ShortcutData
	{
		// 呼び出し先
		eventReceiver = in_eventReceiver;
		
		// スキル
		SkillShortcutData skillData = data as SkillShortcutData;
		// アイテム
		ItemShortcutData itemData = data as ItemShortcutData;
		// 表情
		EmotionShortcutData emotionData = data as EmotionShortcutData;
		// 特殊
		SpecialShortcutData sensorEng = data as SpecialShortcutData;

		// These fields are stored before the switch, so they are set even when the data is null
		// for its kind and the branch stops early.
		callWhenSelected = callName;
		shortcutKind = data.kind;
		shortcutData = data;
		myIndex = index;

		switch (data.kind)
		{
			case ShortcutKind.Skill:

				// レベル見出し
				m_skillLevelLabel.text = Module.gwn<string>(1748340873u);
				// 必要SPは表示する
				m_skillUseSp.enabled = true;

				// On a mismatched or null payload, the headings stay set but the icon, name and
				// values from the last call remain.
				if (skillData == null)
				{
					break;
				}

				// スキル
				SkillItemElement skillEle = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillData.skillInfo.skillItemNo);

				// アイコン
				AtlasResources.inst.SetSkillSpriteAtlas(m_itemTexture, skillEle.icon_texture_name);
				// The frame shares the icon's atlas, so it must be assigned after the icon's atlas
				// is set.
				m_frameTexture.atlas = m_itemTexture.atlas;
				// 背景
				m_frameTexture.spriteName = Module.gwp<string>(700324416u);

				// 名前
				m_shortCutName.text = skillEle.japanese_name;

				// スキルレベル
				m_skillLevel.text = skillEle.skill_level.ToString();

				// 必要SP
				m_skillUseSp.text = string.Format(StringTable.GetStringTable(StringTable.MENU + 118), skillData.skillInfo.skillUseSp);

				// ユニークスキルはレベルを表示しない
				m_skillLevelLabel.enabled = !skillEle.unique_flg;
				// The level label and value are enabled or disabled here on every skill call; the
				// Item branch re-enables them to show its count.
				m_skillLevel.enabled = !skillEle.unique_flg;
				break;
			case ShortcutKind.Item:

				// 個数見出し
				m_skillLevelLabel.text = Module.gwl<string>(1340707937u);
				m_skillLevelLabel.enabled = true;
				m_skillLevel.enabled = true;
				// 必要SPは表示ないので隠しておく
				m_skillUseSp.enabled = false;

				if (itemData == null)
				{
					break;
				}

				// アイテム
				ItemInfo itemInfo = itemData.itemInfo;
				if (itemInfo == null)
				{
					break;
				}

				// アイコン
				AtlasResources.inst.SetItemSpriteAtlas(m_itemTexture, itemInfo.m_itemTexture);
				// The frame copies the atlas chosen for this item icon, so it must follow
				// SetItemSpriteAtlas.
				m_frameTexture.atlas = m_itemTexture.atlas;
				// 背景
				m_frameTexture.spriteName = Module.gwo<string>(861897529u);

				// 名前
				m_shortCutName.text = itemInfo.m_itemName;
				// 残り個数
				m_skillLevel.text = itemInfo.m_itemNum.ToString();

				// アイコン
				m_itemTexture.spriteName = itemInfo.m_itemTexture;
				break;
			case ShortcutKind.Emotion:

				// レベルと必要SPは表示しない
				m_skillLevelLabel.enabled = false;
				m_skillLevel.enabled = false;
				m_skillUseSp.enabled = false;

				// The atlases are set before the null checks, so even empty emotion data shows the
				// emotion frame.
				m_itemTexture.atlas = AtlasResources.inst.emotion_atlas1;
				m_frameTexture.atlas = m_itemTexture.atlas;
				// 背景
				m_frameTexture.spriteName = Module.gwn<string>(1108730707u);

				if (emotionData == null)
				{
					break;
				}

				// 表情
				EmotionElement emotionEle = emotionData.emotionEle;
				if (emotionEle == null)
				{
					break;
				}

				// アイコン
				m_itemTexture.spriteName = emotionEle.iconPath;
				// 名前
				m_shortCutName.text = emotionEle.emotion_name;
				break;

			case ShortcutKind.Attack:
			case ShortcutKind.Jump:
			case ShortcutKind.Step:
			case ShortcutKind.SkillBoost:

				// レベルと必要SPは表示しない
				m_skillLevelLabel.enabled = false;
				m_skillLevel.enabled = false;
				m_skillUseSp.enabled = false;

				// 技・歩法・ジャンプ・スキルブースト
				m_itemTexture.atlas = AtlasResources.inst.novice_atlas1;
				m_frameTexture.atlas = m_itemTexture.atlas;
				// 背景
				m_frameTexture.spriteName = Module.gwn<string>(1108730707u);

				if (sensorEng == null)
				{
					break;
				}

				SkillItemElement boostEle = sensorEng.ele;
				if (boostEle == null)
				{
					break;
				}

				// 名前
				m_shortCutName.text = boostEle.japanese_name;
				// アイコン
				m_itemTexture.spriteName = boostEle.icon_texture_name;
				break;

			default:

				// レベルと必要SPは表示しない
				m_skillLevelLabel.enabled = false;
				m_skillLevel.enabled = false;
				m_skillUseSp.enabled = false;

				// Unknown kinds fall back to a fixed icon and a placeholder name from the string
				// table.
				m_itemTexture.atlas = AtlasResources.inst.novice_atlas1;
				// アイコン
				m_itemTexture.spriteName = Module.gwn<string>(3789508760u);
				m_frameTexture.atlas = m_itemTexture.atlas;
				// 背景
				m_frameTexture.spriteName = Module.gwn<string>(1108730707u);

				// 名前
				m_shortCutName.text = StringTable.GetStringTable(StringTable.MENU + 1129);
				break;
		}

		// ショートカット番号
		m_shortCutNumLabel.text = myIndex.ToString();
	}

	/// <summary>
	/// リストより、クリック対象が選ばれたら親に返します。
	/// </summary>
	private void OnClick()
	{
		// With DontRequireReceiver, a missing method name on the receiver is ignored silently. A
		// null receiver throws here, so SetInfo must run before any click.
		eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
	}
}
