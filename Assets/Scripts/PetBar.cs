/*
 * A list row that displays one pet's name, icon, level, lock mark, rank stars and holder.
 * Assigning PetData looks up the pet's master entry and passes it to Element, which fills the
 * name, icon and stars. Awake must run before either setter, because it builds the star list that
 * Element walks. ChangeNoneBar turns the row into an unclickable message placeholder, ChangeNormal
 * re-enables it, and ChangeColor switches the selected highlight.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBar : MonoBehaviour {
	public static readonly string BAR_RES_PATH = "Menu/PetBar";

	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_LvLabel;

	[SerializeField]
	private UILabel m_TakingLabel;

	[SerializeField]
	private UISprite m_IconSprite;

	[SerializeField]
	private UISprite m_IconWaku;

	[SerializeField]
	private UISprite m_KeySprite;

	[SerializeField]
	private UISprite m_BackSprite;

	[SerializeField]
	private UIGrid m_RankRoot;

	private List<UISprite> m_StarIconList;

	private PetsElement m_Element;
	private PetData m_PetData;

	#region プロパティ

	public UILabel LvLabel { get{ return m_LvLabel; } set{ m_LvLabel = value; } }
	public UILabel TakingLabel { get{ return m_TakingLabel; } set{ m_TakingLabel = value; } }
	public UISprite IconSprite { get{ return m_IconSprite; } set{ m_IconSprite = value; } }
	public UISprite KeySprite { get{ return m_KeySprite; } set{ m_KeySprite = value; } }

	public PetsElement Element {
		get { return m_Element; }
		set {
			m_Element = value;

			if (m_Element != null) {
				m_NameLabel.text = m_Element.pet_name;
				m_IconSprite.spriteName = m_Element.icon_path;

				// index picks the rank icon tier, and col is the rank left after subtracting
				// LankDispMax for each earlier tier. Stars at positions below col get that tier's
				// sprite; the rest are hidden, so col 3 shows stars 0 to 2.
				var index = ItemData.CalcRankIconIndex(m_Element.rank);
				var col = m_Element.rank - ItemData.LankDispMax * index;
				for (int i = 0; i < m_StarIconList.Count; i++) {
					if (col > i) {
						m_StarIconList[i].gameObject.SetActive(true);
						m_StarIconList[i].enabled = true;
						m_StarIconList[i].spriteName = ItemData.LankIconName[index];
						continue;
					}
					m_StarIconList[i].gameObject.SetActive(false);
					m_StarIconList[i].enabled = false;
				}
			}
		}
	}

	public PetData PetData {
		get { return m_PetData; }
		set {
			m_PetData = value;

			// A pet_no of zero or less stores the data but leaves every widget as it was.
			if (0 < m_PetData.pet_no) {
				var matData = GlobalResources.GLOBAL_RESOURCES.petsData.find (m_PetData.pet_no);
				Element = matData; 
				m_LvLabel.text = string.Format ("{0}", m_PetData.st_lv);
				//カギ判定
				KeySprite.enabled = m_PetData.lock_flg;
				// The holder label is only touched when taking_mode is 0 and a character number is
				// set; otherwise it keeps its earlier state.
				if (m_PetData.taking_mode == 0)
				{
					//主人持ち
					if (m_PetData.taking_character_no > 0)
					{
						// 表示制御
						if( CharacterSelectWindow.m_ChrListResPacket != null ) {
							if (m_TakingLabel != null) {
								m_TakingLabel.enabled = true;		
								// 名前を差し込む
								m_TakingLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PetTakingCharaName), CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo (m_PetData.taking_character_no));
							}
						}
						else if (m_TakingLabel != null) {
							m_TakingLabel.enabled = false;
						}
					}
				}
			}
		}
	}
	#endregion プロパティ

	#region 初期化処理

	/// <summary>
	/// Every child of m_RankRoot is taken as a star sprite, in child order, and starts hidden until
	/// Element reveals it.
	/// </summary>
	private void Awake() {
		// エフェクトオブジェクト取得
		m_StarIconList = new List<UISprite>();
		GameObject starIconObject;
		for(int i = 0;i < m_RankRoot.transform.childCount;i ++){
			starIconObject = m_RankRoot.transform.GetChild (i).gameObject;
			var sprite = starIconObject.GetComponent<UISprite> ();
			m_StarIconList.Add (sprite);
			starIconObject.SetActive (false);
		}
	}

	#endregion


	public void ChangeColor(bool isSelect) {
		if (isSelect) {
			m_BackSprite.spriteName = "waku_on_player_rare";
			// The selected state uses a translucent green tint over the rare frame.
			m_BackSprite.color = new Color32(0x54, 0xff, 0x00, 80);     
		}
		else {
			m_BackSprite.spriteName = "waku_on_pet";
			m_BackSprite.color = new Color32(255, 255, 255, 255);     
		}
	}

	public void ChangeNoneBar(string msg) {
		m_IconSprite.spriteName = "ed_crest_drop_color";
		m_NameLabel.text = msg;
		m_LvLabel.enabled=false;
		m_IconWaku.enabled=false;

		IconSprite.enabled = false;
		// With the collider disabled, the placeholder row no longer receives clicks.
		gameObject.GetComponent<Collider>().enabled = false;

		foreach (UISprite star in m_StarIconList) {
			star.gameObject.SetActive(false);
		}
		m_KeySprite.enabled = false;
	}

	/// <summary>
	/// Stars and the name are not restored here, so Element or PetData has to be assigned again to
	/// refill them.
	/// </summary>
	public void ChangeNormal() {
		m_IconSprite.spriteName = "ed_crest_drop_color";
		m_NameLabel.text = string.Empty;
		m_LvLabel.enabled = true;
		m_IconWaku.enabled=true;

		IconSprite.enabled = true;
		gameObject.GetComponent<Collider>().enabled = true;

		m_KeySprite.enabled = true;
	}
}
