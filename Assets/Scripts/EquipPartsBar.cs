/*
 * Drives one UI row for an equipped item, showing its icon, name, effect text, rank and slot
 * icons, an element icon with a burst particle effect, and two countdowns. Awake caches child
 * widgets and builds the effect object once, and Init names and places the row. SetItem stores the
 * inventory entry and may start a jewel timer, then GetWeaponInfo or GetArmorInfo fill the text,
 * slots and element display from a server packet. Each frame, Update counts m_TimeCnt down into
 * the effect label and itemBuffRemainingTime into the remaining-time label. SetSelect, ChangeDark,
 * ChangeNormal and DefaultBar switch the row's look and whether its collider takes input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EquipPartsBar : MonoBehaviour
{
	private const string FILL_SLOT_ICON		= "Jewel_yellow";
	private const string EMPTY_SLOT_ICON	= "Jewel_space";
    [SerializeField]
    private UILabel m_SlashLabel;
    [SerializeField]
    private UIGrid m_RankRoot;
	[SerializeField]
	private UISprite m_ElementIcon;
    [SerializeField]
    private UISprite m_keyIcon;
    [SerializeField]
    private UILabel m_RemainingTimeLabel;
    [SerializeField]
    private Transform itemIconRoot;
    private string m_PartsNameText;
    public EquipListResponsePacket.EquipParts m_PartsName;
	/// <summary>
	/// Inventory entry this row shows; its itemNo finds the item data, and its itemUniqueNo is
	/// matched against buff target uids.
	/// </summary>
	public InventoryListResponsePacket.Bag m_Item;
	private bool m_isExist;
    GameObject m_NameLabel;
    UILabel m_EffectLabel;
	private GameObject m_Back;
	private UISprite m_backSprite;

	private Color m_SelectColor;
	public ItemInfoWeaponResponsePacket m_WeaponPacket;
	public ItemInfoClothingResponsePacket m_ClothPacket;

    /// <summary>
    /// Seconds left on the jewel timer, written by the GetJewelTime callback; zero or less means
    /// Update skips it.
    /// </summary>
    private double m_TimeCnt;
	private string m_EffectParam;

	private GameObject m_ElementEffectObject;
	private List<ParticleSystem> m_EleEffectParticleList;
	protected ItemBarCommonParts CommonParts;
	private bool m_isExtension;

	private Vector3 m_effectDefaultLocalPos;
	/// <summary>
	/// Seconds left on the item's special buff; zero or less means no countdown runs.
	/// </summary>
	private float itemBuffRemainingTime;
	private StringBuilder stringBuilderCache;
	/// <summary>
	/// Created on first use and reused by UpdateItemSpecialBuffRemainingTime, so a frame's label
	/// text needs no new builder.
	/// </summary>
	private StringBuilder stringBuilder
	{
		get { return (stringBuilderCache ?? (stringBuilderCache = new StringBuilder())); }
	}

	private ItemIcon itemIcon;

	

	/// <summary>
	/// SetBoostEffect copies itemIconRoot's position, so itemIconRoot must be serialized.
	/// m_effectDefaultLocalPos is captured here so SettingDefault can undo the move made by
	/// ChangeNotExtend.
	/// </summary>
	void Awake()
    {
        itemIcon = ItemIcon.Create(itemIconRoot);

        m_WeaponPacket = null;
        m_ClothPacket = null;
        m_Item.itemUniqueNo = 0;
        m_Item.itemNo = 0;
        m_Item.itemCount = 0;
        m_TimeCnt = 0;  

        m_isExist = false;
        m_NameLabel = this.transform.Find(Module.gwl<string>(445272390u)).gameObject;
        m_EffectLabel = this.transform.Find(Module.gwp<string>(2056881683u)).gameObject.GetComponent<UILabel>();
        m_Back = this.transform.Find(Module.gwp<string>(3440113760u)).gameObject;
        m_backSprite = m_Back.GetComponent<UISprite>();
        // An alpha of 80 out of 255 gives a faint green tint, which SetSelect applies to the
        // background.
        m_SelectColor = new Color32(84, 255, 0, 80);


		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

        m_keyIcon.enabled = false;

        m_effectDefaultLocalPos = m_EffectLabel.transform.localPosition;

        SetBoostEffect();
       
        m_ElementIcon.enabled = false;
        itemBuffRemainingTime = 0;
    }
    public void Init(string barName, EquipListResponsePacket.EquipParts parts)
    {
        // Resets local position and scale, so the parent layout decides where the row sits.
        this.gameObject.AddComponent<UIDragPanelContents>();
        this.gameObject.name = barName;
        this.transform.localPosition = Vector3.zero;
        m_PartsName = parts;
        this.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// If GetBurstLightObject returns null, neither the effect nor the particle list is built.
    /// Otherwise the effect starts hidden, and CheckShowElementIcon later turns it on and sets its
    /// color.
    /// </summary>
    private void SetBoostEffect()
    {
        m_ElementEffectObject = EffectManager.GetBurstLightObject((byte)1, 100);
        if (m_ElementEffectObject != null)
        {
            m_EleEffectParticleList = new List<ParticleSystem>();

            m_ElementEffectObject.transform.localPosition = itemIconRoot.transform.localPosition;
            m_ElementEffectObject.SetActive(false);

            ParticleSystem[] particles = m_ElementEffectObject.GetComponentsInChildren<ParticleSystem>();

            //	color is assigned later.
            foreach (ParticleSystem eleEffect in particles)
            {
                eleEffect.startColor = Color.red;
                m_EleEffectParticleList.Add(eleEffect);
            }


            //	Setting rendering Queue
            for (int idx = 0; idx < m_ElementEffectObject.transform.childCount; idx++)
            {
                // Each direct child and the root are put on the UI_EFFECT layer, so the camera
                // that draws that layer renders the particles.
                m_ElementEffectObject.transform.GetChild(idx).gameObject.layer = AvabelLayerMask.inst.UI_EFFECT;
            }
            m_ElementEffectObject.layer = AvabelLayerMask.inst.UI_EFFECT;

            //	Setting parnet
            m_ElementEffectObject.transform.parent = this.transform;
        }
    }
    void Update()
    {
		UpdateItemSpecialBuffRemainingTime();

        // A jewel timer runs while m_TimeCnt is positive. When it reaches zero this frame clears
        // the label and returns at once.
        if (0 < m_TimeCnt)
        {
            m_TimeCnt -= Time.deltaTime;
            // Whole days are counted into the hours. For example, 90061 s is shown as 25:01:01.
            TimeSpan time = TimeSpan.FromSeconds(m_TimeCnt);
            if (0 >= m_TimeCnt)
            {
                m_TimeCnt = 0;
                m_EffectLabel.text = string.Empty;
                return;
            }

            m_EffectLabel.text = string.Format(
                Module.gwp<string>(447291878u) +
                StringTable.GetStringTable((StringTable.TableData)2859) +
                Module.gwl<string>(3024808584u),
                (int)time.TotalHours, time.Minutes, time.Seconds);
        }

    }
    
    /// <summary>
    /// Looks up the head label child on every call instead of caching it.
    /// </summary>
    public void SetHeadLabel(string in_Head)
    {
        UILabel HeadLabel = this.transform.Find(Module.gwo<string>(422567389u)).gameObject.GetComponent<UILabel>();

        HeadLabel.text = in_Head;
    }
    public void SetInfo( string in_Name, string in_Effect)
    {
        m_NameLabel.GetComponent<UILabel>().text = in_Name;
        m_EffectLabel.text = in_Effect;
    }

	public bool IsExtension
	{
		get
		{
			return m_isExtension;
		}
		set
		{
			m_isExtension = value;
            m_keyIcon.enabled = !value;
        }
	}

	/// <summary>
	/// Wall pieces keep their current icon. Element-kind items start GetJewelTime, so the jewel
	/// countdown begins only after its callback sets m_TimeCnt. With the default remainingTime of
	/// 0, no buff countdown runs.
	/// </summary>
	public void SetItem(InventoryListResponsePacket.Bag in_item, ItemElement itemEle, float remainingTime = 0)
	{
		m_Item = in_item;
		if (itemEle.itemsubKind != (int)ITEM_SUBKIND.WALL_PIECE)
		{
			itemIcon.SetItemInfo(itemEle);

            if (itemEle.itemKind == (int)ITEM_KIND.ELEMENT)
			{
				StartCoroutine(GetJewelTime());
			}
		}
		this.itemBuffRemainingTime = remainingTime;
		CommonParts.SetInfoEx(in_item);
	}

	/// <summary>
	/// The callback stores the rest time in seconds, and Update then counts it down by
	/// Time.deltaTime.
	/// </summary>
	IEnumerator GetJewelTime()
    {
        yield return CommonApi.GetJuelRestTimeStart((value) =>
        {
            m_TimeCnt = value;
        });
    }

    /// <summary>
    /// The lambda fills name and effect, and SetInfo reads them just after the call. The label
    /// shows the callback's values only if the callback has run by then; otherwise name is empty
    /// and effect is null.
    /// </summary>
    public void GetWeaponInfo( ItemInfoWeaponResponsePacket resPacket, BuffExInfo[] buffInfos)
	{
		m_WeaponPacket = resPacket;

        var itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        itemIcon.SetItemInfo(itemEle);
		{
			string effect = null;
			string name = string.Empty;
			CommonUtil.GetWeaponUniqueInfo(m_Item, resPacket, (info) =>
			{
				name = info.name;
				effect = info.param;

				// Item data with slot_cap 0 forces zero slots whatever the packet says, so a
				// packet slot_cap of 3 with data slot_cap 0 shows 0. A missing item entry uses the
				// packet value.
				CommonParts.SetSlotIcon(resPacket, this.m_Item.monster_type, (itemEle != null && itemEle.slot_cap == 0) ? 0 : resPacket.slot_cap);

				CheckShowElementIcon(buffInfos, info.ElementIconPath, info.elementType);
			}, true);
			SetInfo(name, effect);
			m_isExist = true;
		}
	}
    /// <summary>
    /// Takes the same path as GetWeaponInfo, but for clothing packets and GetClothUniqueInfo.
    /// </summary>
    public void GetArmorInfo(ItemInfoClothingResponsePacket resPacket, BuffExInfo[] buffInfos)
    {
		m_ClothPacket = resPacket;

        var itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

		itemIcon.SetItemInfo(itemEle);

		string effect = null;
		string name = string.Empty;
		CommonUtil.GetClothUniqueInfo(m_Item, resPacket, (info) =>
		{
			name = info.name;
			effect = info.param;

			CommonParts.SetSlotIcon(resPacket, this.m_Item.monster_type, (itemEle != null && itemEle.slot_cap == 0) ? 0 : resPacket.slot_cap);
			CheckShowElementIcon(buffInfos, info.ElementIconPath, info.elementType);
		}, true);
		SetInfo(name, effect);
		m_isExist = true;
	}
	
	/// <summary>
	/// An empty icon path hides both the icon and the burst effect. Otherwise the icon is shown,
	/// and the effect appears only when a buff on this item upgrades its element. In that case the
	/// buff's element replaces type and picks the particle color.
	/// </summary>
	private void CheckShowElementIcon(BuffExInfo[] buffInfos, string elementIconPath, ElementType type)
	{
		bool isUp = false;

		if (string.IsNullOrEmpty(elementIconPath))
		{
			m_ElementEffectObject.SetActive(false);
			m_ElementIcon.enabled = false;
			return;
		}
		
		m_ElementIcon.enabled = true;
		m_ElementIcon.spriteName = elementIconPath;

		//	Element Upgrade Zone
		GetElementUpgradeType(m_Item.itemUniqueNo, buffInfos, (ret, type2) =>
		{
			isUp = ret;
			if (isUp)
			{
				type = type2;
			}
		});


		if (type != ElementType.NONE)
		{
			if (isUp)
			{
				// The color is taken from ElementBurstColors at the index of the element that
				// AttLvDown returns for the upgraded type.
				Color color = EffectManager.ElementBurstColors[(int)ItemDescription.AttLvDown(type)];
				foreach (ParticleSystem p in m_EleEffectParticleList)
				{
					p.startColor = color;
				}

				m_ElementEffectObject.SetActive(true);
			}
			else
			{
				m_ElementEffectObject.SetActive(false);
			}
		}
		else
		{
            m_ElementEffectObject.SetActive(false);
        }
    }

	/// <summary>
	/// Scans every buff aimed at uid and keeps the last one whose element passes CheckAttUpgrade.
	/// If buffs A and then B both qualify, B's type is reported. dst is called once, with false and
	/// NONE when no buff qualifies.
	/// </summary>
	private void GetElementUpgradeType(long uid, BuffExInfo[] bufInfos, Action<bool, ElementType> dst)
	{
		bool isUp = false;
		ElementType retType = ElementType.NONE;

		foreach (BuffExInfo eff in bufInfos)
		{
			if (eff.target_item_uid != uid)
				continue;

			ElementType type = CommonUtil.GetElemntTypeByBuffID(eff.id);
			if (ItemDescription.CheckAttUpgrade(type))
			{
				isUp = true;
				retType = type;
			}
		}

		dst(isUp, retType);
	}
	public void ChangeIconImage(string in_spriteName)
	{
		itemIcon.SetIcon(in_spriteName);
	}
    public void SetSelect( bool in_Select)
    {
        if (in_Select)
        {
            m_backSprite.spriteName = Module.gwm<string>(2952014523u);
            m_backSprite.color = m_SelectColor;
        }
        else
        {
            m_backSprite.spriteName = Module.gwm<string>(1274375028u);
            m_backSprite.color = Color.white;
        }
    }

    /// <summary>
    /// Moves the effect label back to the position captured in Awake.
    /// </summary>
    private void SettingDefault()
    {
        m_EffectLabel.transform.localPosition = m_effectDefaultLocalPos;
    }

    /// <summary>
    /// Only an extension row is switched back to the normal look and given the default name text.
    /// Every row gets the icon, has its common parts reset, and loses the element icon.
    /// </summary>
    public void DefaultBar( string iconName)
    {
        if(IsExtension)
        {
            ChangeNormal();
            SetInfo(StringTable.GetStringTable((StringTable.TableData)1333), string.Empty);
        }

        ChangeIconImage(iconName);
        CommonParts.Reset();

		m_ElementIcon.enabled = false;
    }
    /// <summary>
    /// With the collider disabled, the row stops taking touches, and its icon, texts and common
    /// parts turn gray.
    /// </summary>
    public void ChangeDark()
    {
        this.gameObject.GetComponent<Collider>().enabled = false;
        itemIcon.SetColor(Color.gray);
        m_NameLabel.GetComponent<UILabel>().color = Color.gray;
        m_EffectLabel.color = Color.gray;

        CommonParts.ChangeColor(Color.gray);
        SettingDefault();
    }

    public void ChangeNormal()
    {
        this.gameObject.GetComponent<Collider>().enabled = true;
        itemIcon.SetColor(Color.white);
        
        m_NameLabel.GetComponent<UILabel>().color = Color.white;
        m_EffectLabel.color = Color.white;

        CommonParts.ChangeColor(Color.white);
        SettingDefault();
    }

	/// <summary>
	/// Only restores the normal look through ChangeNormal.
	/// </summary>
	public void ChangeLeftWeaponBarColor(int rightWepItemNo)
	{
		ChangeNormal();
	}
	
	public void ChangeNotExtend(string message)
	{
		m_EffectLabel.text = message;
		// Moves the label to x -50, with y set to half the label's local scale y. ChangeDark or
		// ChangeNormal moves it back.
		m_EffectLabel.transform.localPosition = new Vector3(-50.0f, m_EffectLabel.transform.localScale.y * 0.5f, m_effectDefaultLocalPos.z);
	}

	/// <summary>
	/// This countdown shows time.Hours, so whole days drop out: 90061 s reads as 1, 1, 1, not
	/// 25:01:01 like the jewel timer. When it reaches zero the label is cleared once, and later
	/// frames return at the first check.
	/// </summary>
	private void UpdateItemSpecialBuffRemainingTime()
	{
		if (itemBuffRemainingTime <= 0)
		{
			return;
		}

		itemBuffRemainingTime -= Time.deltaTime;
		if (itemBuffRemainingTime <= 0)
		{
			m_RemainingTimeLabel.text = string.Empty;
			return;
		}

		TimeSpan time = TimeSpan.FromSeconds(itemBuffRemainingTime);

		// Clears the shared builder before the text is rebuilt for this frame.
		stringBuilder.Remove(0, stringBuilder.Length);
		stringBuilder
			.Append(StringTable.GetStringTable((StringTable.TableData)2859))
			.Append(time.Hours).Append(Module.gwn<string>(1671494968u))
			.Append(time.Minutes).Append(Module.gwl<string>(1608236598u))
			.Append(time.Seconds);

		m_RemainingTimeLabel.text = stringBuilder.ToString();
	}
}
