/*
 * Shows a confirmation dialog that puts a shortcut slot's current entry next to the entry that
 * would replace it, and on confirmation stores the replacement through ShortCutManager. Create
 * builds the UI object and calls Init, which stores the callback, slot number, both data objects
 * and the previous name, then fills both display columns through ShortCutLabelSet. Clicking the
 * confirm child runs ShortCutRejist, which saves the new entry, refreshes the shortcut buttons and
 * shows an OK window. Cancel, the back key, or closing that OK window reports the outcome through
 * the callback and destroys the dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShortCutChangeExec : UiPanelControl
{
	[SerializeField]
	private UILabel[]		WordingLabels 			;
	[SerializeField]
	private			UILabel[]		m_shortCutName		= new UILabel[2];
	[SerializeField]
	private			UILabel[]		m_skillLevelLabel	= new UILabel[2];
	[SerializeField]
	private			UILabel[]		m_skillLevel		= new UILabel[2];
	[SerializeField]
	private			UILabel[]		m_skillUseSp		= new UILabel[2];
	[SerializeField]
	private			UISprite[]		m_itemTexture		= new UISprite[2];
	[SerializeField]
	private			UILabel[]		m_shortCutNumLabel	= new UILabel[2];

	/// <summary>
	/// Max gives the length of m_shortCutDatas, and ShortCutLabelSet ignores it.
	/// </summary>
	enum ShortCutType
	{
		Before,
		After,
		Max
	}

	/// <summary>
	/// Both entries are held as object and cast to ShortcutData or a subtype where they are read.
	/// </summary>
	private			object[]	m_shortCutDatas		= new object[(int)ShortCutType.Max];
	/// <summary>
	/// The slot number is shown unchanged on the labels, but every save or reset call gets
	/// shortcutIndex - 1. For example, 3 is displayed and slot 2 is written.
	/// </summary>
	private			int			shortcutIndex		= 0;
	/// <summary>
	/// This name is used only in the message shown when the slot is reset.
	/// </summary>
	private			string		beforeShortcutName	= string.Empty;

	/// <summary>
	/// This callback is called once, with true after the OK window closes or with false on cancel
	/// or the back key.
	/// </summary>
	private Action<bool> result;
	/// <summary>
	/// Awake sets this, so it points to the most recently awakened dialog.
	/// </summary>
	public static ShortCutChangeExec m_inst;

	public static ShortCutChangeExec Create(Action<bool> res, object beforeData, object afterData, int index, string beforeName)
	{
		ShortCutChangeExec ret = CommonApiBase.CreateUi("ShortCutChange", "ShortCutChangeExec").GetComponent<ShortCutChangeExec>();
		ret.Init(res,beforeData, afterData, index,beforeName);
		return ret;
	}

	/// <summary>
	/// shortcutIndex must be set before ShortCutLabelSet runs, because that method writes it onto
	/// both number labels.
	/// </summary>
	private void Init(Action<bool> res, object beforeData, object afterData, int index, string beforeName)
	{
		result				= res;
		shortcutIndex		= index;
		m_shortCutDatas[0]	= beforeData;
		m_shortCutDatas[1]	= afterData;
		beforeShortcutName	= beforeName;

		ShortCutLabelSet(ShortCutType.Before);
		ShortCutLabelSet(ShortCutType.After);
	}

	protected override void Awake()
	{
		base.Awake ();

		m_inst	= this;

		WordingLabels[0].text = 		StringTable.GetStringTable ((StringTable.TableData)	1133)				;	
		// Two table strings are joined into one label with an empty separator.
		WordingLabels[1].text = 		StringTable.GetStringTable ((StringTable.TableData)	1134)
										+ ""
										+ StringTable.GetStringTable ((StringTable.TableData)	1135)				;	
		WordingLabels[2].text = 		StringTable.GetStringTable ((StringTable.TableData)	1136)				;	
		WordingLabels[3].text = 		StringTable.GetStringTable ((StringTable.TableData)	1137)				;	

		SetFocus ();
	}

	/// <summary>
	/// Only the replacement entry (index 1) is saved. The manager's current mode decides which
	/// store receives it and what message is built.
	/// </summary>
	private void ShortCutRejist()
	{

		string wording		= string.Empty;

		ShortcutData data	= m_shortCutDatas[1] as ShortcutData;

		// In any mode other than Emotion, the kind selects the subtype to save and its key: skill
		// item number, item unique ID or emotion number.
		if(ShortCutManager.m_inst.Mode != ShortcutMode.Emotion)
		{
			switch(data.kind)
			{
				//スキル
			case ShortcutKind.Skill:
				SkillShortcutData skillData	= data as SkillShortcutData;
				if(skillData != null)
				{
					// The skill element is looked up to get its item number, its display name and
					// the effects to preload.
					SkillItemElement ele			= GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillData.skillInfo.skillItemNo);
					ShortCutManager.m_inst.ShortcutSave<SkillShortcutData>(skillData,ShortcutKind.Skill, shortcutIndex - 1,ele.skill_item_no.ToString());
					wording							= string.Format(StringTable.GetStringTable((StringTable.TableData) 1139), Module.gwm<string>(4280098822u) + ele.japanese_name + Module.gwl<string>(483795034u));
					// Effects for the newly assigned skill are loaded here, ahead of use.
					EffectManager.inst.LoadEffectsBySkillItem(ele);
				}
				break;

				//アイテム
			case ShortcutKind.Item:
				ItemShortcutData itemData	= data as ItemShortcutData;
				if(itemData != null)
				{
					ShortCutManager.m_inst.ShortcutSave<ItemShortcutData>(itemData,ShortcutKind.Item, shortcutIndex - 1,itemData.itemUniqueID.ToString());
					wording						= string.Format(StringTable.GetStringTable((StringTable.TableData) 1139), Module.gwn<string>(3627238950u) + itemData.itemInfo.m_itemName + Module.gwo<string>(1702970846u));
				}
				break;

				//感情表現
			case ShortcutKind.Emotion:
				EmotionShortcutData emotionData	= data as EmotionShortcutData;
				if(emotionData != null)
				{
					ShortCutManager.m_inst.ShortcutSave<EmotionShortcutData>(emotionData, ShortcutKind.Emotion,shortcutIndex-1, emotionData.emotionEle.emotion_no.ToString());
					wording							= string.Format(StringTable.GetStringTable((StringTable.TableData) 1139), Module.gwn<string>(3627238950u) + emotionData.emotionEle.emotion_name + Module.gwp<string>(884422243u));
				}
				break;

				//スペシャル
			case ShortcutKind.Attack:
			case ShortcutKind.Jump:
			case ShortcutKind.Step:
			case ShortcutKind.SkillBoost:
				wording = SpecialShortcutRejist(data);
				break;

				//リセット
			default:
				// Any other kind clears the slot, saves it as Non with an empty key, and builds
				// the reset message from the previous entry's name.
				ShortCutManager.m_inst.ShortcutReset(shortcutIndex - 1);
				wording = string.Format(StringTable.GetStringTable((StringTable.TableData) 1140), Module.gwp<string>(4117334409u) + beforeShortcutName + Module.gwp<string>(884422243u));
				ShortCutManager.m_inst.ShortcutSave<ShortcutData>(data,ShortcutKind.Non, shortcutIndex - 1, string.Empty);
				break;
			}
		}
		else
		{
			// In Emotion mode, emotions are saved to the per-character emotion shortcuts keyed by
			// player number. Other kinds fall through to SpecialShortcutRejist, which saves them
			// to the general store.
			int playerNo		= PlayerController.inst.fieldPlayer.playerNo;

			if(data.kind == ShortcutKind.Emotion)
			{
				EmotionShortcutData emotionData	= data as EmotionShortcutData;
				if(emotionData != null)
				{
					ShortCutManager.m_inst.myEmotionCharaShortcut.ShortcutSave<EmotionShortcutData>(emotionData, ShortcutKind.Emotion,shortcutIndex-1, emotionData.emotionEle.emotion_no.ToString(),playerNo);
					wording							= string.Format(StringTable.GetStringTable((StringTable.TableData) 1139), Module.gwm<string>(4280098822u) + emotionData.emotionEle.emotion_name + Module.gwp<string>(884422243u));
				}
			}
			else
			{
				wording = SpecialShortcutRejist(data);
			}
		}

		// Buttons are refreshed before the dialog hides, so the new assignment is already shown
		// behind the OK window.
		ShortCutManager.m_inst.ShortCutButtonUpdate();

		// The dialog is hidden rather than destroyed. It is destroyed only after the OK window
		// closes, and that window's result value is ignored.
		CommonUtilBase.SetActiveRecursively(gameObject, false);
		OkWindowExec.Create( res => {
			result(true);
			DestroyImmediate(gameObject);
		},StringTable.GetStringTable((StringTable.TableData) 1138),wording);
	}

	/// <summary>
	/// If the data is not a SpecialShortcutData, nothing is saved and an empty message is returned.
	/// Otherwise it is saved under its own kind, keyed by the element's skill item number.
	/// </summary>
	private string SpecialShortcutRejist(ShortcutData data)
	{
		SpecialShortcutData specialData	= data as SpecialShortcutData;
		if(specialData == null)	return string.Empty;

		ShortCutManager.m_inst.ShortcutSave<SpecialShortcutData>(specialData,data.kind, shortcutIndex - 1,specialData.ele.skill_item_no.ToString());
		return string.Format(StringTable.GetStringTable((StringTable.TableData) 1139), Module.gwn<string>(3627238950u) + specialData.ele.japanese_name + Module.gwl<string>(483795034u));
	}

	/// <summary>
	/// Fills column ind, which is 0 or 1. Each kind decides which of the level caption, level value
	/// and SP labels are visible, and which atlas and sprite the icon uses.
	/// </summary>
	private void ShortCutLabelSet(ShortCutType in_type)
	{
		if(in_type == ShortCutType.Max)	return;
		int ind	= (int)in_type;

		ShortcutData			shortcutData		= m_shortCutDatas[ind] as ShortcutData;

		ShortcutKind	kind = shortcutData.kind;
		switch(kind)
		{
		case ShortcutKind.Skill:
			m_skillLevelLabel[ind].text		= Module.gwp<string>(2131892370u);
			m_skillLevelLabel[ind].enabled	= true;
			m_skillLevel[ind].enabled		= true;
			m_skillUseSp[ind].enabled		= true;

			SkillShortcutData	skillData			= shortcutData as SkillShortcutData;
			if(skillData != null)
			{
				SkillItemElement ele			= GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillData.skillInfo.skillItemNo);

				AtlasResources.inst.SetSkillSpriteAtlas(m_itemTexture[ind],ele.icon_texture_name);
				// The SP cost is inserted into string-table format 118.
				m_skillUseSp[ind].text			= string.Format(StringTable.GetStringTable((StringTable.TableData)118), skillData.skillInfo.skillUseSp);
				m_shortCutName[ind].text		= ele.japanese_name;
				m_skillLevel[ind].text			= ele.skill_level.ToString();

				// For unique skills the level caption and value are hidden again after being
				// enabled above.
				m_skillLevelLabel[ind].enabled	= !ele.unique_flg;
				m_skillLevel[ind].enabled		= !ele.unique_flg;
			}
			break;

		case ShortcutKind.Item:
			m_skillLevelLabel[ind].text		= Module.gwo<string>(4177964133u);
			m_skillLevelLabel[ind].enabled	= true;
			m_skillLevel[ind].enabled		= true;
			m_skillUseSp[ind].enabled		= false;

			ItemShortcutData	itemData			= shortcutData as ItemShortcutData;
			if(itemData != null)
			{
				ItemInfo itemInfo				= itemData.itemInfo;
				if(itemInfo != null)
				{
					AtlasResources.inst.SetItemSpriteAtlas(m_itemTexture[ind],itemInfo.m_itemTexture);
					m_shortCutName[ind].text		= itemInfo.m_itemName;
					// For items the level field shows the item count instead of a level.
					m_skillLevel[ind].text			= itemInfo.m_itemNum.ToString();
				}
			}
			break;

		case ShortcutKind.Emotion:
			m_skillLevelLabel[ind].enabled	= false;
			m_skillLevel	[ind].enabled	= false;
			m_skillUseSp	[ind].enabled	= false;
			m_itemTexture	[ind].atlas		= AtlasResources.inst.emotion_atlas1;

			EmotionShortcutData	emotionData			= shortcutData as EmotionShortcutData;
			if(emotionData != null)
			{
				EmotionElement emotionInfo				= emotionData.emotionEle;
				if(emotionInfo != null)
				{
					m_shortCutName[ind].text		= emotionInfo.emotion_name;
					m_itemTexture	[ind].spriteName= emotionInfo.iconPath;
				}
			}
			break;

		case ShortcutKind.Attack:
		case ShortcutKind.Jump:
		case ShortcutKind.Step:
		case ShortcutKind.SkillBoost:
			m_skillLevelLabel[ind].enabled	= false;
			m_skillLevel[ind].enabled		= false;
			m_skillUseSp[ind].enabled		= false;
			m_itemTexture[ind].atlas		= AtlasResources.inst.novice_atlas1;

			SpecialShortcutData	specialData			= shortcutData as SpecialShortcutData;
			if(specialData != null)
			{
				SkillItemElement ele			= specialData.ele;
				if(ele != null)
				{
					m_shortCutName[ind].text		= ele.japanese_name;
					m_itemTexture[ind].spriteName	= ele.icon_texture_name;
				}
			}
			break;

		default:
			// Any other kind is treated as an empty slot, showing a fixed table text and a fixed
			// sprite from the novice atlas.
			m_skillLevelLabel	[ind].enabled	= false;
			m_skillLevel		[ind].enabled	= false;
			m_skillUseSp		[ind].enabled	= false;
			m_itemTexture		[ind].atlas		=	AtlasResources.inst.novice_atlas1;

			m_shortCutName[ind].text		= StringTable.GetStringTable((StringTable.TableData) 1129);
			m_itemTexture		[ind].spriteName=	Module.gwo<string>(2629222354u);
			break;
		}

		// Both columns show the same slot number, because only one slot is changed.
		m_shortCutNumLabel[ind].text	= shortcutIndex.ToString();
	}



	#region UiPanelControl
	/// <summary>
	/// Children are told apart by their object name; other names are ignored.
	/// </summary>
	public override void OnChildClick(UnityEngine.GameObject component)
	{
		string name = component.name;
		if(name == Module.gwp<string>(2459408727u))
		{
			ShortCutRejist();
		}
		else if(name == Module.gwo<string>(3120454595u))
		{
			// Cancel reports false and destroys the dialog immediately, without saving anything.
			result(false);
			DestroyImmediate(gameObject);
		}
	}

	/// <summary>
	/// The back key behaves exactly like cancel.
	/// </summary>
	public override void OnBackKey ()
	{
		result(false);
		DestroyImmediate(gameObject);
	}

	private void SetFocus ()
	{
		List<GameObject> objs = GetFocusObjList ();
		UIFocusableComponent.CreateAndSetFocus (objs.ToArray (), UIFocusableComponent.OperationMode.Regular, gameObject);
	}

	/// <summary>
	/// The focus list holds the confirm child, looked up by the same name OnChildClick checks, plus
	/// one more named child.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> returnList = new List<GameObject> ();
		returnList.Add (transform.Find (Module.gwp<string>(2459408727u)).gameObject);
		returnList.Add (transform.Find (Module.gwp<string>(2117632946u)).gameObject);
		return returnList;
	}
	#endregion
}
