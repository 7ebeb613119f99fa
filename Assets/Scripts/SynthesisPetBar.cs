/*
 * Shows a pet's name, icon, rank stars, level and experience fill, and previews the level and fill
 * it would reach after gaining material experience. Awake gathers the star sprites under the rank
 * grid, so it must run before Element is set. Setting PetData looks up the pet's master entry and
 * assigns Element, which draws the name, icon and stars. It then fills the level label and bar
 * from the experience table. CalculateSynthesisLv works from the stored pet data, walks the table
 * forward, and publishes the remaining experience and a max-level flag through read-only
 * properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class SynthesisPetBar : MonoBehaviour {
	#region SerializeField
	[SerializeField] private UILabel		m_NameLabel		= null;
	[SerializeField] private UILabel		m_LvLabel		= null;
	[SerializeField] private UILabel		m_AfterLvLabel	= null;
	[SerializeField] private UISprite		m_IconSprite	= null;
	[SerializeField] private UISlider		m_ExpBar		= null;
	[SerializeField] private UISprite		m_IconWaku		= null;
	[SerializeField] private UISprite		m_KeySprite		= null;
	[SerializeField] private UISprite		m_BackSprite	= null;
	[SerializeField] private UIGrid			m_RankRoot		= null;
	#endregion
	#region 内部変数


	/// <summary>スターアイコンリスト</summary>
	private List<UISprite>					m_StarIconList	= null;
	/// <summary>ペット初期データ</summary>
	private PetsElement						m_Element		= null;
	/// <summary>ペットデータ</summary>
	private PetData							m_PetData		= default;

	/// <summary>次のレベルまでの経験値</summary>
	private int _restNextExp = 0;

	/// <summary>合成素材としての経験値にしてレベルマックスになるか</summary>
	private bool _isLvMax = false;

	#endregion


	public static readonly string BAR_RES_PATH = "UI/Prefabs/SynthesisPetBar";

    #region プロパティ

	/// <summary>合成素材経験値込での次のレベルまでの必要経験値</summary>
	public int restNextExp {
		get {
			return this._restNextExp;
		}
	}

	/// <summary>合成素材としての経験値にしてレベルマックスになるか</summary>
	public bool isLvMax {
		get {
			return this._isLvMax;
		}
	}

	/// <summary>ペットの初期値設定プロパティ</summary>
	public PetsElement Element {
		get {
			return this.m_Element;
		}
		set {
			this.m_Element = value;

			if ( this.m_Element == null ) {
				return;
			}

			//名前を設定
			this.m_NameLabel.text = this.m_Element.pet_name;

			//アイコンを設定
			this.m_IconSprite.spriteName = this.m_Element.icon_path;

			//ランクの設定
			int iconIndex = ItemData.CalcRankIconIndex( this.m_Element.rank );
			// Counts the stars lit within the current icon set as the rank minus the full sets
			// before it. For example, if LankDispMax were 5 and CalcRankIconIndex gave 1 for rank
			// 7, two stars would light.
			int currentStarIconNum = this.m_Element.rank - ItemData.LankDispMax * iconIndex;

			//現在ランクぶんのアイコンを光らせる
			for( int i = 0; i < this.m_StarIconList.Count; ++i ) {
				//新しくアイコンを設定＆アイコンを消灯する
				this.m_StarIconList[ i ].spriteName	= ItemData.LankIconName[ iconIndex ];
				// Every star is switched off and given the set's sprite first, so stars left lit
				// by an earlier pet do not stay on.
				this.m_StarIconList[ i ].gameObject.SetActive( false );
				this.m_StarIconList[ i ].enabled = false;

				if ( i >= currentStarIconNum ) {
					continue;
				}

				//点灯させる
				this.m_StarIconList[ i ].gameObject.SetActive( true );
				this.m_StarIconList[ i ].enabled = true;
			}
		}
	}

	/// <summary>ペットデータに初期値設定プロパティ</summary>
	public PetData PetData {
		get {
			return this.m_PetData;
		}
		set {
			this.m_PetData = value;

			// A pet_no of zero or less stores the value but leaves the display unchanged.
			if ( 0 >= this.m_PetData.pet_no ) {
				return;
			}

			PetsElement petsElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(
				this.m_PetData.pet_no );
			this.Element = petsElement;

			//経験値テーブル取得
			PetLevelsElement currentLevelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
				petsElement.exp_table_no, (short)this.m_PetData.st_lv );
			PetLevelsElement nextLevelElement    = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
				petsElement.exp_table_no, (short)( this.m_PetData.st_lv + 1 ) );

			this.m_KeySprite.enabled = this.m_PetData.lock_flg;

			//次のレベルまでの差分を取得
			int diffNextLvExp	= nextLevelElement.total_exp - currentLevelElement.total_exp;
			// st_exp is treated as experience inside the current level. With level totals of 100
			// and 250 and st_exp of 75, the rate is 75 / 150 * 100 = 50, truncated to an int.
			int diffNextLvRate	= (int)( (float)this.m_PetData.st_exp / (float)diffNextLvExp * 100f );
			this.m_LvLabel.text = string.Format( Module.gwo<string>( 4211781235u ), this.m_PetData.st_lv,
				diffNextLvRate );
			this.m_ExpBar.sliderValue	= diffNextLvRate / 100f;
		}
	}

    #endregion


    #region Unity メソッド

	private void Awake() {
		this.m_StarIconList = new List<UISprite>();

		//ランクアイコンを取得して消灯しておく
		for ( int i = 0; i < this.m_RankRoot.transform.childCount; ++i ) {
			GameObject starObject = this.m_RankRoot.transform.GetChild( i ).gameObject;
			UISprite starSprite = starObject.GetComponent<UISprite>();
			this.m_StarIconList.Add( starSprite );
			starObject.SetActive( false );
		}
	}

    #endregion


    #region パブリックメソッド

	public void CalculateSynthesisLv( int addExp ) {
		//経験値テーブル取得
		PetsElement petsElement = null;

		PetLevelsElement currentLevelElement = null;
		PetLevelsElement nextLevelElement    = null;

		//次のレベルまでの差分
		int diffNextLvExp		= 0;
		//素材経験値込の累計経験値
		int totalExp			= 0;
		//ひとつ前のレベルに必要な累計経験値
		int prevTotalExp		= 0;
		//レベル内で溜まっている経験値
		int setAddExp			= 0;
		//割合
		int exponent			= 0;

		int currentLv			= 0;

		// Uses the cached element when one is set; otherwise it looks the entry up by pet_no.
		if ( null == this.m_Element ) {
			petsElement = GlobalResources.GLOBAL_RESOURCES.petsData.find( this.m_PetData.pet_no );
		} else {
			petsElement = this.m_Element;
		}

		//加算なしなら現在の状態を表示する
		if ( 0 >= addExp ) {
			this.m_AfterLvLabel.enabled = false;
			this._isLvMax = false;

			currentLevelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
				petsElement.exp_table_no, (short)this.m_PetData.st_lv );
			nextLevelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
				petsElement.exp_table_no, (short)( this.m_PetData.st_lv + 1 ) );

			diffNextLvExp = nextLevelElement.total_exp - currentLevelElement.total_exp;
			exponent = (int)( (float)this.m_PetData.st_exp / (float)diffNextLvExp * 100f );

			this._restNextExp = nextLevelElement.total_exp - currentLevelElement.total_exp - this.m_PetData.st_exp;

			this.m_ExpBar.sliderValue = exponent / 100f;
			return;
		}

		this.m_AfterLvLabel.enabled = true;

		if ( null == petsElement ) {
			return;
		}

		currentLv = this.m_PetData.st_lv;
		currentLevelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
			petsElement.exp_table_no, (short)currentLv );

		currentLv++;
		nextLevelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
			petsElement.exp_table_no, (short)currentLv );

		// totalExp is the cumulative experience after the gain: the table total of the current
		// level, plus the experience inside it, plus addExp.
		totalExp = currentLevelElement.total_exp + this.m_PetData.st_exp + addExp;

		if ( null != currentLevelElement && null != nextLevelElement ) {
			prevTotalExp = nextLevelElement.total_exp;
			diffNextLvExp = prevTotalExp - currentLevelElement.total_exp;
		}

		//足してレベルアップしなくなるまでレベルを進める
		while ( currentLv < petsElement.max_lv ) {
			if ( null == nextLevelElement ) {
				// A missing table row ends the preview without updating the bar or the label.
				return;
			}

			if ( totalExp < nextLevelElement.total_exp ) {
				break;
			}

			currentLv++;
			prevTotalExp = nextLevelElement.total_exp;

			nextLevelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(
				petsElement.exp_table_no, (short)currentLv );

			if ( null != nextLevelElement ) {
				diffNextLvExp = nextLevelElement.total_exp - prevTotalExp;
			}
		}

		//余り分の割合を設定
		setAddExp = diffNextLvExp - ( nextLevelElement.total_exp - totalExp );
		exponent = (int)( (float)setAddExp / (float)diffNextLvExp * 100f );

		this._restNextExp = Mathf.Max( diffNextLvExp - setAddExp, 0 );

		// A value of 100 or more is only reachable when the loop ended with currentLv at max_lv
		// and totalExp at or past that level's total; the bar then shows max_lv empty. Otherwise
		// currentLv steps back to the level actually reached, which is 4 in the trace.
		if ( 100 <= exponent ) {
			exponent = 0;
		} else {
			currentLv--;
		}

		this.m_ExpBar.sliderValue = exponent / 100f;

		this.m_AfterLvLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.PETDATA_LABEL_LVUP_LV ), currentLv, exponent );
		// The comparison runs after the step back, so the flag is true only when the preview
		// reached max_lv.
		this._isLvMax = currentLv >= petsElement.max_lv;
	}

    #endregion
}
