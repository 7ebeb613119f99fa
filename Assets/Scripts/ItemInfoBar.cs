/*
 * Drives one row of an item list. SetBag loads an inventory entry, looks up its item data, and
 * fills the count, lock, icon and shared parts. SetWeaponInfo or SetArmorInfo then fill the name,
 * parameter text and element icon. If the item lookup fails, or SetOffMode is called, the row
 * becomes display-only: its collider is turned off and clicks are no longer forwarded.
 * DisableSelect and EnableSelect gray out or restore the widgets, and BackColorCheck and
 * ChangeColor swap the background for selection. A burst effect, created through a manager
 * callback, is removed by Update once its remaining time runs out.
 */
using UnityEngine;

public class ItemInfoBar : MonoBehaviour
{
	[SerializeField] UILabel m_ItemNameLabel;						// アイテム名表示用ラベル
	[SerializeField] UILabel m_ItemNumLabel;						// アイテム数表示用ラベル
	[SerializeField] UILabel m_ItemEffectLabel;			// 効果表示用ラベル
	[SerializeField] UILabel m_EquipMark;						// 装備中表示用ラベル
	[SerializeField] UISprite m_KeyIcon;							// アイテムロックアイコン
	[SerializeField] UISprite m_ElementIcon;						// 属性アイコン
	[SerializeField] UISlicedSprite m_Background;					// 背景
	[SerializeField] UIGrid m_RankRoot;                             // RankIConの親オブジェクト
	[SerializeField] UILabel m_SlashLabel;                          // スラッシュ

	[SerializeField] UILabel m_labelForwardCenter;					// ラベルを前へ。及び基本的に使用不可能の表示用

	[SerializeField] GameObject m_ItemIconRoot;						// アイテム表示用のRoot
	/// <summary>
	/// Created in Awake under m_ItemIconRoot, so every method that uses it needs Awake to have run
	/// first.
	/// </summary>
	ItemIcon m_ItemIcon;											// アイテム表示用のプレハブ保存用
	
	/// <summary>
	/// Set together with the method name by SetEventReceiver. OnClick does nothing while the
	/// receiver is null or the name is an empty string.
	/// </summary>
	GameObject m_EventReceiver;										// クリックされた時のイベント受け取り先
	string m_CallMethodName;										// 受け取り先で呼ばれるメソッド名
	
	/// <summary>
	/// Holds the entry last passed to SetBag. Update and BackColorCheck treat an itemUniqueNo of
	/// zero or below as no item and do nothing.
	/// </summary>
	InventoryListResponsePacket.Bag m_Bag;							// 所属先の情報
	UIPanel										m_ParentPanel = null;
	Transform									m_ParentTr = null;
	
	float m_WindowHalfSize;											// 自分の親のWindowSizeの半分(Dragでの判定で使用)

	/// <summary>
	/// Created by EffectCreate as a child of this row. It is destroyed by SetBag, or by Update once
	/// m_BuffRemainingTime has run down.
	/// </summary>
	GameObject m_BuffEffectObj;                                             // 属性効果時のエフェクトのオブジェクト
	int m_BuffEffectLayer;													// 属性効果時のエフェクトのレイヤー
	/// <summary>
	/// Seconds left for the effect, taken from the callback's time value and counted down by frame
	/// time in Update.
	/// </summary>
	float m_BuffRemainingTime;												// エフェクトが発生してから残っている時間
	
	ItemElement m_Element;											// アイテムの情報
	/// <summary>
	/// Reset to false in Awake and SetBag, so IsEquip must be set after SetBag for EffectCreate to
	/// build anything.
	/// </summary>
	bool m_IsEquip = false;											// 装備欄であるか否か(属性効果の追加時frontは見えなくグレイになるため)
	/// <summary>
	/// Set by SetOffMode and cleared by SetBag. While true, Update leaves the effect alone and
	/// OnClick sends nothing.
	/// </summary>
	bool m_IsOffMode;												// フィルター用で表示専用として機能しているか否か
	/// <summary>
	/// This sprite and color pair and the next one are used only by BackColorCheck, which compares
	/// the current sprite name against them.
	/// </summary>
	private readonly string NON_SELECT_SPRITE = "UI/NormalImage/Window1-ver.2-2_png.u3-UI";
	private readonly string SELECT_SPRITE = "UI/CommonObjects/card_header_bg_png.u3-UI";
	private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
	private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);

	/// <summary>
	/// Captured in Awake from the inspector layout so DefNameLabelSetting can undo
	/// NameLabelSetting.
	/// </summary>
	Vector3										m_DefNameLabelPos;			// 名前ラベルの初期位置

	protected ItemBarCommonParts CommonParts;

	/// <summary>
	/// WindowホールドのHalfの値を保存
	/// </summary>
	public float WindowHalfSize { set { m_WindowHalfSize = value; } }
	
	public InventoryListResponsePacket.Bag Bag{ get { return m_Bag; } }
	
	/// <summary>
	/// 装備であるか否か
	/// </summary>
	public bool IsEquip { set { m_IsEquip = value; } }
	
	/// <summary>
	/// アイテムの属性情報を参照
	/// </summary>
	public ItemElement Element{
		get{ return m_Element; }
		set{ m_Element = value; }
	}

	/// <summary>
	/// オフインジケータであるか否か
	/// </summary>
	public bool IsOffMode{ get{ return m_IsOffMode; } }
	
	/// <summary>
	/// flareで効果発生した時のレイヤー
	/// </summary>
	public int BuffEffectLayer{ set{ m_BuffEffectLayer = value; } }
	
	/// <summary>
	/// アイテム名のポジションとPivotの設定
	/// </summary>
	public void NameLabelSetting(Vector3 pos, UIWidget.Pivot piv){
		m_ItemNameLabel.pivot = piv;
		m_ItemNameLabel.transform.localPosition = pos;
	}

	/// <summary>
	/// アイテム名を初期設定に
	/// </summary>
	public void DefNameLabelSetting(){
		m_ItemNameLabel.pivot = UIWidget.Pivot.TopLeft;
		m_ItemNameLabel.transform.localPosition = m_DefNameLabelPos;
	}

	/// <summary>
	/// ItemIconの有効・無効化
	/// </summary>
	/// <param name="enable"></param>
	public void ItemIconOnOff( bool enable ){
		m_ItemIcon.SetIconEnable( enable );
	}

	#region EF処理

	/// <summary>
	/// 開始時Init系処理
	/// </summary>
	void Awake()
	{

		CommonParts.GetRankIcon(m_RankRoot,m_SlashLabel);

		// 初期値として取得した値を保存
		m_DefNameLabelPos = m_ItemNameLabel.transform.localPosition;
		m_IsEquip = false;

		m_ElementIcon.enabled = false;
		if (m_labelForwardCenter != null){
			m_labelForwardCenter.enabled = false;
		}
		// Default layer for the effect. The BuffEffectLayer setter can override it before an
		// effect is created.
		m_BuffEffectLayer = AvabelLayerMask.inst.UI;

		// アイテムアイコンオブジェクトの生成
		m_ItemIcon = ItemIcon.Create(m_ItemIconRoot.transform);
	}
	
	/// <summary>
	/// 開始時Init系処理part2
	/// </summary>
	void Start()
	{
		m_ParentTr = transform.parent;
		// Reads the panel from the grandparent, so the row must already sit at least two levels
		// deep when Start runs.
		m_ParentPanel = m_ParentTr.parent.GetComponent<UIPanel> ();
	}
	
	/// <summary>
	/// 毎フレーム時処理
	/// </summary>
	void Update()
	{
		// Only rows with a real item and not in display-only mode run the timer. Example: with 1.5
		// s left at 60 fps, about 90 frames count it down, and the next frame destroys the effect.
		if (m_Bag.itemUniqueNo > 0){
			// 表示専用でないか否か
			if (!m_IsOffMode){
				// 残っている時間を制御
				if(m_BuffRemainingTime > 0){
					m_BuffRemainingTime -= Time.deltaTime;
				}
				// 属性効果を持っているか否か
				else if (m_BuffEffectObj != null){
					// After destruction the field compares equal to null under Unity's object
					// comparison, so later frames skip this branch.
					DestroyImmediate(m_BuffEffectObj);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// EventReceiverとReceiveMethodNameの設定
	/// </summary>
	/// <param name="in_receiver">受け取り先</param>
	/// <param name="in_methodName">呼ばれるメソッド名</param>
	public void SetEventReceiver(GameObject in_receiver, string in_methodName)
	{
		m_EventReceiver = in_receiver;
		m_CallMethodName = in_methodName;
	}

	/// <summary>
	/// ラベルの設定
	/// </summary>
	/// <param name="in_name">名前</param>
	/// <param name="in_effect">汎用</param>
	public void SetLabel(string in_name, string in_effect)
	{
		m_ItemNameLabel.text = in_name;
		m_ItemEffectLabel.text = in_effect;
	}

	/// <summary>
	/// 表示専用であることの設定
	/// </summary>
	public void SetOffMode()
	{
		// The name label gets a fixed table string and the effect text is blanked. The flag also
		// makes Update and OnClick treat the row as inactive.
		m_IsOffMode = true;
		// ラベル系の無効化
		SetLabel(StringTable.GetStringTable(StringTable.TableData.MATERIAL_IS_NO_SELECT), string.Empty);
		
		// コライダーの無効化
		this.gameObject.GetComponent<Collider>().enabled = false;

		if(m_EquipMark != null){
			m_EquipMark.enabled = false;
		}
		if (m_ItemNumLabel != null){
			m_ItemNumLabel.enabled = false;
		}
		if (m_KeyIcon != null){
			m_KeyIcon.enabled = false;
		}
		if (m_ElementIcon != null){
			m_ElementIcon.enabled = false;
		}
		if (m_labelForwardCenter != null){
			m_labelForwardCenter.enabled = false;
		}
		
		//アイテムアイコンの解除
		m_ItemIcon.NonItemState();

		CommonParts.Reset();
	}

	/// <summary>
	/// 選んではいけない時に使用する
	/// </summary>
	/// <param name="reason"></param>
	public void DisableSelect( string reason ){
		// ラベルを前面にもっていくように設定し、そのラベルの色を変化
		m_labelForwardCenter.enabled = true;
		// The reason text shows on the front label in cyan while the other widgets turn gray, so
		// only the reason stands out.
		m_labelForwardCenter.text = reason;
		m_labelForwardCenter.color = Color.cyan;

		var col = Color.gray;
		// ステータスの色変更
		m_ItemNameLabel.color = m_SlashLabel.color = m_ItemEffectLabel.color = col;
		if(m_ItemNumLabel != null){
			m_ItemNumLabel.color = col;
		}
		if(m_EquipMark != null){
			m_EquipMark.color = col;
		}
		if(m_KeyIcon != null){
			m_KeyIcon.color = col;
		}
		if(m_ElementIcon != null){
			m_ElementIcon.color = col;
		}
		// The shared parts take the same gray so the whole row matches.
		CommonParts.ChangeColor(col);
	}

	/// <summary>
	/// 選べるように戻す
	/// </summary>
	public void EnableSelect()
	{
		// ラベルを前面にもっていくように設定し、そのラベルの色を変化
		m_labelForwardCenter.enabled = false;
		// White is the restore color, so a color set earlier by SetEquipMark is replaced with
		// white here.
		var col = Color.white;
		// ステータスの色変更
		if( m_ItemNumLabel != null ){
			m_ItemNumLabel.color = col;
		}
		if(m_EquipMark != null){
			m_EquipMark.color = col;
		}
		if(m_KeyIcon != null){
			m_KeyIcon.color = col;
		}
		if(m_ElementIcon != null){
			m_ElementIcon.color = col;
		}
		// The count label is recolored above, behind its null check.
		m_ItemNameLabel.color = m_ItemEffectLabel.color = m_SlashLabel.color = col;

		CommonParts.ChangeColor(col);
	}

	#region 武器・アーマー詳細

	/// <summary>
	/// アイテム情報の設定
	/// </summary>
	/// <param name="in_Bag">設定情報</param>
	public void SetBag(InventoryListResponsePacket.Bag in_Bag)
	{
		// Clears display-only mode first, so a row reused after SetOffMode becomes clickable again
		// unless the lookup below fails.
		m_IsOffMode = false;
		if (m_labelForwardCenter != null){
			m_labelForwardCenter.enabled = false;
		}

		//属性アイコンを非表示にする
		m_ElementIcon.enabled = false;
		//基本表示用でインジケータのコライダーを有効にする
		this.gameObject.GetComponent<Collider>().enabled = true;

		// 装備であるかどうかの制御
		m_IsEquip = false;

		//属性場合エフェクト削除
		m_BuffRemainingTime = 0f;
		// A running effect from the previous item is removed at once, so it does not linger on the
		// reused row.
		if (m_BuffEffectObj != null)
		{
			DestroyImmediate(m_BuffEffectObj);
		}

		m_Bag = in_Bag;
		// Looks up item data by item number. A null result switches the row to display-only mode
		// and skips the rest, so count, icon and lock stay as SetOffMode left them.
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_Bag.itemNo);
		if (m_Element == null){
			SetOffMode();
			return;
		}

		//"所持個数を表示"
		if (m_ItemNumLabel != null){
			m_ItemNumLabel.enabled = true;
			m_ItemNumLabel.text = m_Bag.itemCount.ToString();
		}

		//アイテム画像設定
		m_ItemIcon.SetItemInfo(m_Element);

		if (m_KeyIcon != null){
			m_KeyIcon.enabled = m_Bag.locked;
		}

		// 装備ではないので、汎用でセットする
		CommonParts.SetInfoEx(in_Bag);
	}

	/// <summary>
	/// 武器の詳細設定
	/// </summary>
	/// <param name="weapon">武器のUniqueデータ</param>
	public void SetWeaponInfo( CommonUtilBase.WeaponUniqueInfos weapon ){
		SetLabel(weapon.name, weapon.param);
		// An empty ElementIconPath hides the element icon. Any other value is used directly as the
		// sprite name.
		if (weapon.ElementIconPath == string.Empty)
		{
			m_ElementIcon.enabled = false;
		}
		else
		{
			m_ElementIcon.enabled = true;
			m_ElementIcon.spriteName = weapon.ElementIconPath;
		}
		
		CommonParts.SetInfoEx(weapon);
	}

	/// <summary>
	/// 武器の詳細設定(エフェクトの色の変更と同時に使用したい)
	/// </summary>
	/// <param name="weapon">武器のUniqueデータ</param>
	public void SetWeaponInfo( CommonUtilBase.WeaponUniqueInfos weapon , bool isEffCreate ){
		// Same as the one-argument overload, plus an effect request made only when the element
		// icon is shown, isEffCreate is true and the manager instance exists.
		SetLabel(weapon.name, weapon.param);
		if (weapon.ElementIconPath == string.Empty)
		{
			m_ElementIcon.enabled = false;
		}
		else
		{
			m_ElementIcon.enabled = true;
			m_ElementIcon.spriteName = weapon.ElementIconPath;
			if(isEffCreate){
				if(ItemBagUIManager.m_inst != null){
					// The callback sets the remaining time before calling EffectCreate. If
					// EffectCreate returns early because of the type value or IsEquip, only the
					// timer runs and nothing is destroyed when it ends.
					ItemBagUIManager.m_inst.GetElementUpgradeType(weapon.uid, (res, type, time) =>{
						if (res)
						{
							m_BuffRemainingTime = time;
							EffectCreate(type);
						}
					});
				}
			}
		}

		CommonParts.SetInfoEx(weapon);
	}

	/// <summary>
	/// アーマーの詳細設定
	/// </summary>
	/// <param name="cloth">アーマーのUniqueデータ</param>
	public void SetArmorInfo( CommonUtilBase.ClothUniqueInfos cloth ){
		// Armor counterpart of the one-argument weapon setup, with the same empty-path rule for
		// the element icon.
		SetLabel(cloth.name, cloth.param);
		if (cloth.ElementIconPath == string.Empty)
		{
			m_ElementIcon.enabled = false;
		}
		else
		{
			m_ElementIcon.enabled = true;
			m_ElementIcon.spriteName = cloth.ElementIconPath;
		}

		CommonParts.SetInfoEx(cloth);
	}

	/// <summary>
	/// アーマーの詳細設定(エフェクトの色と同時に使用したい時)
	/// </summary>
	/// <param name="cloth">アーマーのUniqueデータ</param>
	public void SetArmorInfo( CommonUtilBase.ClothUniqueInfos cloth, bool isEffCreate ){
		SetLabel(cloth.name, cloth.param);
		if (cloth.ElementIconPath == string.Empty)
		{
			m_ElementIcon.enabled = false;
		}
		else
		{
			m_ElementIcon.enabled = true;
			m_ElementIcon.spriteName = cloth.ElementIconPath;

			if(isEffCreate){
				if(ItemBagUIManager.m_inst != null){
					// Mirrors the weapon path, keyed by the armor uid.
					ItemBagUIManager.m_inst.GetElementUpgradeType(cloth.uid, (res, type, time) =>{
						if (res)
						{
							m_BuffRemainingTime = time;
							EffectCreate(type);
						}
					});
				}
			}
		}

		CommonParts.SetInfoEx(cloth);
	}

	#endregion

	#region その他設定

	/// <summary>
	/// クリック時
	/// </summary>
	void OnClick()
	{
		// Forwarding needs both a receiver and a non-empty method name. The bag is the message
		// argument, and no error is raised if the receiver lacks the method.
		if (m_EventReceiver == null)return;
		if (m_CallMethodName == string.Empty)return;
		if( !m_IsOffMode)
		{
			m_EventReceiver.SendMessage(m_CallMethodName, m_Bag, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 色替え
	/// 
	///リセットしたリストを戻すときに呼ばれる
	/// </summary>
	public void BackColorCheck( long in_uniqueID )
	{

		// Rows without an item are left untouched. Otherwise the row whose itemUniqueNo equals
		// in_uniqueID gets the selected sprite and tint, and every other row gets the plain sprite
		// and white.
		if(m_Bag.itemUniqueNo > 0)
		{
			if(m_Bag.itemUniqueNo != in_uniqueID)
			{
				//リセットかけない
				if(m_Background.spriteName == NON_SELECT_SPRITE)return;
				
				m_Background.spriteName = NON_SELECT_SPRITE;
				m_Background.color = NON_SELECT_COLOR;
			}
			else
			{
				//リセットかける
				if(m_Background.spriteName == SELECT_SPRITE)return;
				
				m_Background.spriteName = SELECT_SPRITE;
				m_Background.color = SELECT_COLOR;
			}
		}

	}

	/// <summary>
	/// 中の色を操作
	/// </summary>
	/// <param name="isSelect"></param>
	public void ChangeColor( bool isSelect )
	{
		// Unlike BackColorCheck, this assigns the sprite names written here directly, without
		// comparing against the current state.
		if(isSelect)
		{
			m_Background.spriteName = "card_header_bg";
			m_Background.color = new Color32( 84, 255, 0, 80);
		}
		else
		{
			m_Background.spriteName = "Window2-ver.2_png.u3";
			m_Background.color = new Color32( 255, 255, 255, 255);
		}
	}

	/// <summary>
	/// 装備中マークの設定
	/// </summary>
	/// <param name="in_enable">有効化フラグ</param>
	/// <param name="in_mark">表示するマーク</param>
	/// <param name="in_color">マークの色</param>
	public void SetEquipMark(bool in_enable, string in_mark, Color in_color, Color in_effectColor)
	{
		// With no mark label this does nothing. When disabling, the text and colors are left as
		// they were.
		if(m_EquipMark == null)return;
		
		m_EquipMark.enabled = in_enable;
		if(!in_enable)return;

		m_EquipMark.text = in_mark;
		// 色情報格納
		m_EquipMark.color = in_color;
		m_EquipMark.effectColor = in_effectColor;
	}

	/// <summary>
	/// 属性効果の時のエフェクトを起動
	/// </summary>
	/// <param name="type">属性のタイプ</param>
	void EffectCreate(ElementType type)
	{
		// The element type is cast to a byte. Values under 10 create nothing; otherwise only the
		// ones digit is passed on, so 13 becomes 3.
		byte elementValue = (byte)type;

		if (elementValue < 10){ return; }
		// 装備欄であるか否か
		if (!m_IsEquip){ return; }
		elementValue %= 10;
		
		GameObject itemSpriteObj = m_ItemIcon.itemSpriteObj;
		// Effect size is the icon sprite's x scale times the icon root's x scale; for example, 0.5
		// and 2 give 1.
		m_BuffEffectObj = EffectManager.GetBurstLightObject(elementValue, itemSpriteObj.transform.localScale.x * m_ItemIconRoot.transform.localScale.x);
		// 属性効果エフェクトがあるか否か
		if (m_BuffEffectObj != null){
			// テキストボックスのポジションを再設定し写り込みエフェクトが見えなくなるようにする
			m_BuffEffectObj.transform.parent = transform;
			// Parenting to this row and copying the icon root's local position places the effect
			// over the icon.
			m_BuffEffectObj.transform.localPosition = m_ItemIconRoot.transform.localPosition;
			m_BuffEffectObj.layer = m_BuffEffectLayer;
			// The layer is set on the root and its direct children only. Deeper descendants keep
			// their own layer.
			for (int i = 0; m_BuffEffectObj.transform.childCount > i; ++i){
				m_BuffEffectObj.transform.GetChild(i).gameObject.layer = m_BuffEffectLayer;
			}
		}
	}
	#endregion
}
