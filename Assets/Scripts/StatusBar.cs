/*
 * Base class for a player status bar: subclasses supply visibility, layout, buff-icon handling and
 * the drawing of each value, while this class caches level, HP, SP and experience and polls the
 * player every frame. InitStatusBar must run first, because Update does nothing while playerStatus
 * is null. Each cached value is compared with the live one, and only the groups that changed call
 * their abstract refresh method.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// プレイヤーのステータスバー
/// </summary>
public abstract class StatusBar : MonoBehaviour
{
	public abstract bool Visible
	{
		set;
		get;
	}
	public abstract void Rescale();
	public abstract void StatusEffectCreate(float in_dispTime, string effTexName, int id = 0);
	public abstract void StatusEffectCreate(float in_dispTime, string effTexName, string objName, int id);
	public abstract void IconCreate(string effTexName, int id, bool isReset);
	public abstract void StatusEffectDelete(string effTexName);
	public abstract void StatusEffectDelete(int id);
	public abstract void ResetIcon();
	public abstract float width{ get; }
	private readonly float OFF_SET = 20f;
	
	//ステータスバー内部出力用パラメータ
	protected int lv;
	protected int hp;
	protected int maxHp;
	protected int sp;
	protected int maxSp;
	protected long exp;
	protected float expRate;
	public bool LvUpFlag;
	protected int hpRate;
	
	protected int MAX_ICON = 6;
	protected List<BuffIcon> effectList = new List<BuffIcon>();
	protected PlayerController playerControl;
	protected PlayerStatus playerStatus;
	
	protected int effectCount;
	
	protected struct BuffIcon
	{
		public GameObject obj;
		public int id;
		public bool isReset;

		public BuffIcon( GameObject _obj, int _id, bool _isReset ){
			obj = _obj;
			id = _id;
			isReset = _isReset;
		}
	}

	//初期化
	public virtual void InitStatusBar( PlayerController plCtrl ){
		playerControl = plCtrl;
		playerStatus = plCtrl.playerStatus;
	}

	protected virtual void Awake(){
		// MAX_ICON keeps its default of 6 unless a MAX_ICON constant exists, in which case its
		// first value is used; int.Parse throws if that value is not an integer.
		var consnum = GlobalResources.GLOBAL_RESOURCES.constData.Find("MAX_ICON");
		if (consnum != null) {
			MAX_ICON = int.Parse( consnum.value[0] );
		}
	}
	
	protected virtual void Start () {
		// The bar starts hidden, so it only appears once something sets Visible to true.
		Visible = false;
	}

	protected abstract void UpdateHpText();
	protected abstract void UpdateHpGauge();
	protected abstract void UpdateSpText();
	protected abstract void UpdateSpGauge();
	protected abstract void UpdateExp();
	protected abstract void UpdateLevel();
	
	protected virtual void Update () {
		if ( playerStatus != null ){
			if( lv != playerStatus.level ){
				lv = playerStatus.level;
				UpdateLevel();
			}
			if( hp != playerStatus.hp || maxHp != playerStatus.maxHp ){
				hp = playerStatus.hp;
				maxHp = playerStatus.maxHp;
				UpdateHpText();
			}
			// The gauge follows the controller's stHpRate, not hp/maxHp, so it can redraw without
			// the HP text changing.
			if( hpRate != playerControl.stHpRate ) {
				hpRate = playerControl.stHpRate;
				UpdateHpGauge();
			}
			if( sp != playerStatus.sp || maxSp != playerStatus.maxSp ){
				sp = playerStatus.sp;
				maxSp = playerStatus.maxSp;
				UpdateSpGauge();
				UpdateSpText();
			}
			if( exp != playerStatus.experience ){
				exp = playerStatus.experience;
				UpdateExp();
			}
			
			if ( effectList.Count > 0 ){
				// Unity reports destroyed objects as null, so icons whose object has been
				// destroyed are dropped here.
				effectList.RemoveAll(buff => buff.obj == null);
			}
			effectCount = effectList.Count;
		}
	}

	//外部からのステータス表示更新処理
	public virtual void SetStatus( PlayerStatus status ){
		// Copying the live values into the caches means the next Update sees no change and skips
		// the refresh calls for these values.
		lv = playerStatus.level;
		hp = playerStatus.hp;
		maxHp = playerStatus.maxHp;
		sp = playerStatus.sp;
		maxSp = playerStatus.maxSp;
		exp = playerStatus.experience;
	}
}
