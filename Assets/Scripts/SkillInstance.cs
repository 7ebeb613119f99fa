/// <summary>
/// 技発動に必要な情報
/// </summary>

using UnityEngine;

public class SkillInstance
{
    //構成情報クラス
	public SkillItemElement skillitem;

    /// <summary>
    /// Indexed by [charge level 0–3, ActionState column]. Cells whose id is null or empty stay
    /// null.
    /// </summary>
    private SkillElement[,] skills; //チャージ状態・ライド状態に応じた技情報へのリンク
    /// <summary>
    /// Entry i is the time needed to go from level i to level i+1, so only levels 1–3 have entries.
    /// </summary>
    private float[] chargeTimes; //溜めレベルへの移行必要時間(sec)
    /// <summary>
    /// Init sets this to the highest row that has any non-empty skill id. It stays 0 if there is
    /// none.
    /// </summary>
    public int maxChargeLv;//一番上の溜めレベル
    
	private int skillItemNo;//何の技か

    //技情報の初期化
	public void Init( SkillItemElement skillItem, int right_weapon_type, int left_weapon_type )
	{
		skillItemNo = skillItem.skill_item_no;
		// Rows are charge levels 0–3, and the columns follow ActionState: normal, jumping, riding.
		string[,] make_list = new string[ 4, 3 ];
		make_list[ 0, 0 ] = skillItem.charge0_normal_skill_id;
		make_list[ 0, 1 ] = skillItem.charge0_jumpping_skill_id;
		make_list[ 0, 2 ] = skillItem.charge0_riding_skill_id;
		make_list[ 1, 0 ] = skillItem.charge1_normal_skill_id;
		make_list[ 1, 1 ] = skillItem.charge1_jumpping_skill_id;
		make_list[ 1, 2 ] = skillItem.charge1_riding_skill_id;
		make_list[ 2, 0 ] = skillItem.charge2_normal_skill_id;
		make_list[ 2, 1 ] = skillItem.charge2_jumpping_skill_id;
		make_list[ 2, 2 ] = skillItem.charge2_riding_skill_id;
		make_list[ 3, 0 ] = skillItem.charge3_normal_skill_id;
		make_list[ 3, 1 ] = skillItem.charge3_jumpping_skill_id;
		make_list[ 3, 2 ] = skillItem.charge3_riding_skill_id;

		skills = new SkillElement[ 4, 3 ];
		for( int i = 0; i < make_list.GetLength( 0 ); i++ ){
			for( int j = 0; j < make_list.GetLength( 1 ); j++ ){
				if( null != make_list[ i, j ] && 0 != make_list[ i, j ].Length ){
					skills[ i, j ] = GlobalResources.GLOBAL_RESOURCES.skillData.find( make_list[ i, j ], right_weapon_type, left_weapon_type );
					// Rows are scanned in ascending order, so the last row with an id wins. For
					// example, ids only in rows 0 and 2 give 2, even though row 1 is empty.
					maxChargeLv = i;
				}
			}
		}
		
		chargeTimes = new float[ 3 ];

		chargeTimes[0] = skillItem.charge1_charge_time;
		chargeTimes[1] = skillItem.charge2_charge_time;
		chargeTimes[2] = skillItem.charge3_charge_time;
		
		skillitem = skillItem;
	}

	public SkillElement normalSkill{
		get{ return skills[ 0, 0 ]; }
	}

    /// <summary>
    /// 再使用可能時間の取得
    /// </summary>
    /// <returns></returns>
    public float RemainCoolTime
    {
        // This goes negative once the cool time has passed. Before StartCoolTimeCount both fields
        // are 0, so the result is -Time.time and input counts as ready.
        get { return (coolStartTime + coolTime) - Time.time; }
	}
	
    /// <summary>
    /// クールタイムが開始された時間
    /// </summary>
    public float CoolStartTime
    {
        get { return coolStartTime; }
    }
    /// <summary>
    /// クールタイムが終了する時間
    /// </summary>
    public float CoolEndTime
    {
        get { return coolStartTime + coolTime; }
    }
    /// <summary>
    /// 入力の可否(モンハン入力で使用する。死亡時、麻痺時に入力不可になる)
    /// </summary>
    public bool IsReadyInput
    {
        get { return !isInvalidInput && RemainCoolTime <= 0; }
    }
    private bool isInvalidInput;
    private float coolStartTime;
    private float coolTime;

	//状態表示用、溜めレベル取得
	public int GetChargeLv( float time, SkillAdjustStatus? skill_adjust ){
		// A skill with no charge levels always reports level 0 and never reads the player
		// controller.
		if( 0 < maxChargeLv ){
			float chargeSpeed = NetManager.inst.mainPlayer.FieldPlayerCtrl.chargeSpeed;
			if( skill_adjust.HasValue ) chargeSpeed += skill_adjust.Value.chargeSpeed;

			float t = 0;
			// The thresholds add up the scaled step times. With times 1, 2, 3 and speed 2, the
			// limits are 0.5, 1.5 and 3.0. A time of 1.0 then gives level 1, and 3.0 gives
			// maxChargeLv.
			for( int i = 0; i < maxChargeLv; ++i ){
				t += chargeTimes[i]/chargeSpeed;
				if( time < t ) return i;
			}
			return maxChargeLv;
		}else
			return 0;
	}

	//状態表示用、溜めレベル取得
	public float GetChargeTime( int chargeLv, SkillAdjustStatus? skill_adjust ){
		float chargeSpeed = NetManager.inst.mainPlayer.FieldPlayerCtrl.chargeSpeed;
		if( skill_adjust.HasValue ) chargeSpeed += skill_adjust.Value.chargeSpeed;
		// chargeLv indexes chargeTimes directly, so valid values are 0–2. The result covers only
		// the single step to the next level, not the cumulative time.
		return chargeTimes[ chargeLv ]/chargeSpeed;
	}

	//溜めレベルxの発動までの累積必要時間
	public float GetSumChargeTime( int chargeLv ){
		float sumTime = 0;
		// Unlike GetChargeTime, this sum is not scaled by charge speed. For example, chargeLv 2
		// adds chargeTimes[0] and chargeTimes[1].
		for( int i=0; i<chargeLv; ++i ){
			sumTime += chargeTimes[ i ];
		}
		return sumTime;
	}

	//溜めレベルと状態からスキルデータを取得する
	public SkillElement GetSkill( int chargeLv, ActionState ActType ){
		// The enum value is the column index, so NORMAL, JUMPING and RIDING map to 0, 1 and 2. A
		// cell with no skill returns null.
		return skills[ chargeLv, ( int )ActType ];
	}

	//スキルのCTを回し、指定した時間が経たないと使えないようにする(主に戦技の麻痺からの復帰処理に使う)
    public void StartCoolTimeCount(float val)
    {
       // Restarts the count from now, replacing any running cool time, and also clears
       // isInvalidInput.
       coolStartTime = Time.time;
       coolTime = val;
       isInvalidInput = false;
    }

    /// <summary>
    /// Leaves skills and chargeTimes null, so Init must run before any skill or charge lookup.
    /// </summary>
    public SkillInstance()
    {

    }

	//技情報登録
	public SkillInstance( SkillItemElement p_skillItem )
	{
		// Both weapon types are passed as 0.
		Init( p_skillItem, 0, 0 );
	}

	//技情報登録
	public SkillInstance( SkillItemElement p_skillItem, int right_weapon_type, int left_weapon_type )
	{
		Init( p_skillItem, right_weapon_type, left_weapon_type );
	}

	/// <summary>
	/// Wraps a single skill as the normal, uncharged entry. Charge times stay zero, and skillitem
	/// and skillItemNo stay unset.
	/// </summary>
	public SkillInstance( SkillElement ele){
		skills = new SkillElement[ 4, 3 ];
		skills[0, 0] = ele;
        chargeTimes = new float[ 3 ];
		maxChargeLv = 0;
	}

	public int SkillItemNo{
		get{ return skillItemNo; }
	}

    //状態enum
    public enum ActionState{
		/// <summary>
		/// These values match the column order of the skills table.
		/// </summary>
		NORMAL = 0,
        JUMPING,
        RIDING
	}
}
