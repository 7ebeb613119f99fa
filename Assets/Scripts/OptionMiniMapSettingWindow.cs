/*
 * Holds the minimap options (shown or hidden, size step, transparency step) in m_Setting and edits
 * them through three buttons in a panel. Awake makes each button, which is the parent of its value
 * label, route clicks back to OnChildClick. OnChildClick picks a handler by object name, and each
 * handler steps one field and rewrites only that button's label. SetManager must be called before
 * Start, because Start reads the captions from the manager's text table. Clicks are dropped while
 * the manager reports an update task. DefaultSetting and ChangeDispObj rebuild all three labels
 * after m_Setting is replaced as a whole.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionMiniMapSettingWindow : UiPanelControl 
{
	public enum IsDisp
	{
		TRUE,
		FALSE,
	}

	public struct MiniMapSetting
	{
		public IsDisp m_isDisp;
		public int m_Scale;
		public int m_DispAlpha;
	};

	//----補正する最大値
	private const int MAX_ALPHA = 3;
	/// <summary>
	/// Both limits are used as a modulus, and a zero result is bumped to 1, so scale and alpha only
	/// cycle between 1 and 2.
	/// </summary>
	private const int MAX_SCALE = 3;

	// ミニマップ透明度
	[SerializeField]
	private GameObject m_DrawAlphaLabel;
 
	// ミニマップオンオフ
	[SerializeField]
	private GameObject m_MapOnOffLabel;

	// マップサイズ	
	[SerializeField]
	private GameObject m_MapScaleLabel;

	//-------メンバー変数-------
	private OptionWindowManager m_Mane;

	[SerializeField] private UILabel m_TitleLabel;				// タイトル
	[SerializeField] private UILabel m_MapDispNameLabel;		// マップ表示
	[SerializeField] private UILabel m_ScaleNameLabel;			// マップサイズ

	[SerializeField] private UILabel m_AlphaNameLabel;			// マップの透明度	

	/// <summary>
	/// The click handlers edit this value in place; after assigning it directly, call ChangeDispObj
	/// so the labels match the new values.
	/// </summary>
	[HideInInspector] public MiniMapSetting m_Setting = new MiniMapSetting();


	protected override void Awake ()
	{
		base.Awake ();
		// The clickable object is the label's parent, and GetFocusObjList returns these same
		// parents, so the labels must stay direct children of their buttons.
		m_DrawAlphaLabel.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl> ().panelControll = this;
		m_MapOnOffLabel.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl> ().panelControll = this;
		m_MapScaleLabel.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl> ().panelControll = this;
	}

	private void SetText()
	{
		// This reads m_Mane, so SetManager has to run before Start, or this dereference fails.
		m_TitleLabel.text      = m_Mane.m_TextDict[12] ;
		m_MapDispNameLabel.text= m_Mane.m_TextDict[40] ;
		m_ScaleNameLabel.text  = m_Mane.m_TextDict[41] ;
		m_AlphaNameLabel.text  = m_Mane.m_TextDict[42] ;
	}
	private void Start()
	{
		SetText () ;
	}

	public void SetManager( OptionWindowManager opmane)
	{
		m_Mane = opmane;
	}

	public override void OnChildClick( GameObject component ){
		// While the manager is busy, every click is ignored and no setting changes; names that
		// match none of the cases below are also ignored.
		if(m_Mane.IsUpdateTask )
			return;
		string name = component.name;
		if (name ==  "AlphaButton") {
			ClickDrawAlpha ();
			return;
		}
		if (name ==  "MapScaleButton") {
			ClickMapScale ();
			return;
		}
		if (name ==  "MapActiveButton") {
			ClickMapOnOff ();
			return;
		}
	}

	/**
	 *  マップ表示
	 */
	private void ClickMapOnOff()
	{		
		if (m_Setting.m_isDisp == IsDisp.TRUE) {
			m_Setting.m_isDisp = IsDisp.FALSE;
			m_MapOnOffLabel.GetComponent<UILabel> ().text = StringTable.GetStringTable(StringTable.TableData.HIDDEN);
		} else {
			m_Setting.m_isDisp = IsDisp.TRUE;
			m_MapOnOffLabel.GetComponent<UILabel> ().text =  StringTable.GetStringTable(StringTable.TableData.DISPLAY);
		}
	}

	/**
	 *  マップサイズ
	 */
	private void ClickMapScale()
	{
		// Example: 1 becomes 2, and 2 becomes 0, which is bumped to 1, so the value toggles
		// between 1 (LARGE) and 2 (MIDDLE); a starting 0 becomes 1.
		m_Setting.m_Scale = (m_Setting.m_Scale + 1) % MAX_SCALE;
		if (m_Setting.m_Scale == 0) 
		{
			m_Setting.m_Scale = 1;
		}
		UILabel dispLabel = m_MapScaleLabel.GetComponent<UILabel> ();
		dispLabel.text = StringTable.GetStringTable(m_Setting.m_Scale == 1 ? StringTable.TableData.LARGE : StringTable.TableData.MIDDLE);
	}

	/**
	 *  ミニマップ透明度
	 */
	private void ClickDrawAlpha()
	{
		// Example: from the default 2, a click wraps to 0, which is bumped to 1 (SEMITRANSPARENT),
		// and the next click gives 2 (OPAQUE).
		m_Setting.m_DispAlpha = (m_Setting.m_DispAlpha + 1) % MAX_ALPHA;
		if (m_Setting.m_DispAlpha == 0) {
			m_Setting.m_DispAlpha = 1;
		}
		UILabel dispLabel = m_DrawAlphaLabel.GetComponent<UILabel> ();
		dispLabel.text = StringTable.GetStringTable (m_Setting.m_DispAlpha == 1 ? StringTable.TableData.SEMITRANSPARENT : StringTable.TableData.OPAQUE);
	}


	/**
	 * ボタン外す
	 */
	public void ButtonOff () 
	{
		GameObject  child;
		BoxCollider boxCol;
		
		// Only direct children are checked; colliders deeper in the hierarchy keep their current
		// state.
		for (int i = 0; i < this.transform.childCount; ++i)  {
			//子オブジェクトを取得
			child = this.transform.GetChild (i).gameObject;
			boxCol = child.GetComponent<BoxCollider> ();
			if (boxCol != null) {
				boxCol.enabled = false;
			}
		}
	}

	/**
	 * ボタンON
	 */
	public void ButtonOn () 
	{
		GameObject  child;
		BoxCollider boxCol;
		
		for (int i = 0; i < this.transform.childCount; ++i) {
			//子オブジェクトを取得
			child = this.transform.GetChild (i).gameObject;
			boxCol = child.GetComponent<BoxCollider> ();
			if (boxCol != null) {
				boxCol.enabled = true;
			}
		}
	}

	/// <summary>
	/// ChangeDispObj shows scale 1 as LARGE and alpha 2 as OPAQUE.
	/// </summary>
	public static MiniMapSetting GetDefaultMiniMapSetting(){
		MiniMapSetting setting = new MiniMapSetting ();
		setting.m_isDisp = IsDisp.TRUE;
		setting.m_Scale = 1;
		setting.m_DispAlpha = 2;

		return setting;
	}

	public void DefaultSetting()
	{
		m_Setting = GetDefaultMiniMapSetting ();
		ChangeDispObj ();
	}

	/**
	 * オブジェクトの表示変更
	 */
	public void ChangeDispObj()
	{
		//----マップ表示変更
		if (m_Setting.m_isDisp == IsDisp.TRUE) {
			m_MapOnOffLabel.GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.DISPLAY);;
		} 
		else 
		{
			m_MapOnOffLabel.GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.HIDDEN);;
		}
		//----マップスケール変更
		UILabel scaleLabel = m_MapScaleLabel.GetComponent<UILabel>();
		// Any scale other than 1, including 0, is labelled MIDDLE, and any alpha other than 1 is
		// labelled OPAQUE.
		scaleLabel.text = StringTable.GetStringTable(m_Setting.m_Scale == 1 ? StringTable.TableData.LARGE : StringTable.TableData.MIDDLE);
		//----マップ透過率
		UILabel alphaLabel = m_DrawAlphaLabel.GetComponent<UILabel>();
		alphaLabel.text = StringTable.GetStringTable(m_Setting.m_DispAlpha == 1 ? StringTable.TableData.SEMITRANSPARENT : StringTable.TableData.OPAQUE);
	}

	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> objlist = new List<GameObject> ();
		// These are the same parent objects that Awake made clickable, listed in display, scale,
		// alpha order.
		objlist.Add (m_MapOnOffLabel.gameObject.transform.parent.gameObject);
		objlist.Add (m_MapScaleLabel.gameObject.transform.parent.gameObject);
		objlist.Add (m_DrawAlphaLabel.gameObject.transform.parent.gameObject);
		return objlist;
	}
}
