using UnityEngine;



public partial class FieldPlayerController : MonoBehaviour
{
	// Mob 用のアニメーション名の取得
	private static string GetMobAnimationName(ActionAnimationType type)
	{
		switch (type) {
		case ActionAnimationType.None:
			return string.Empty;
		case ActionAnimationType.Standby:
			return "standby";
		case ActionAnimationType.Walk:
		case ActionAnimationType.Run:
			return "run";
		case ActionAnimationType.JumpBegin:
			return "jumpL";
		case ActionAnimationType.Jumping:
			return "jump";
		case ActionAnimationType.JumpEnd:
			return "jumpE";
		case ActionAnimationType.Step:
			return "step";
		case ActionAnimationType.Dead:
		case ActionAnimationType.DeadDown:
			return "dead";
		case ActionAnimationType.Damage:
		case ActionAnimationType.Blowed:
			return "damage";
		}
		return string.Empty;
	} // GetMobAnimationName ()


	protected static SysmotionElement[] mobSysMotionDic {
		get {
			if (_mobSysMotionDic == null) 
				CreateSysMotionDic ();

			return _mobSysMotionDic;
		}
	}

	
	private static void CreateSysMotionDic()
	{
		int length = System.Enum.GetValues(typeof(ActionAnimationType)).Length;
		_mobSysMotionDic = new SysmotionElement[length];

		ActionAnimationType at;
		SysmotionElement se;
		for (int i = 0; i < length; i++) {
			at = (ActionAnimationType)i;
			se = new SysmotionElement ();
			se.motion_name = GetMobAnimationName(at);
			
			_mobSysMotionDic [(int)at] = se;
		}
	} // CreateSysMotionDic ()


	public SysmotionElement GetSysMotion(ActionAnimationType atype)
	{
		if (isMob)
			return mobSysMotionDic [(int)atype];

		// Safe
		byte wweapon = rightAvatarWeaponType;
		byte dweapon = dualAvatarWeaponType;

        // それぞれ当て嵌まるモーションだけ取得 
        if (isFixedAvatarMonster) // 固定モンスター
            return mobSysMotionDic [(int)atype];
        if (ava == null)
            return null;
        
		switch(atype) {
		case ActionAnimationType.None:
			return null;
		case ActionAnimationType.Standby:
			return isSheathe ? gr.sysMotionData.GetSysMotion((byte)ava.sex_no, byte.MaxValue, 0, "standby") : gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "standbyW");
		case ActionAnimationType.Walk:
			return isSheathe ? gr.sysMotionData.GetSysMotion((byte)ava.sex_no, byte.MaxValue, 0, "walkE") : gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "walk");
		case ActionAnimationType.Run:
			return isSheathe ? gr.sysMotionData.GetSysMotion((byte)ava.sex_no, byte.MaxValue, 0, "runE") : gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "run");
		case ActionAnimationType.JumpBegin:
			return isSheathe ? gr.sysMotionData.GetSysMotion((byte)ava.sex_no, byte.MaxValue, 0, "jumpL") : gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "jumpLW");
		case ActionAnimationType.Jumping:
			return isSheathe ? gr.sysMotionData.GetSysMotion((byte)ava.sex_no, byte.MaxValue, 0, "jumpW") : gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "jump");
		case ActionAnimationType.JumpEnd:
			return isSheathe ? gr.sysMotionData.GetSysMotion((byte)ava.sex_no, byte.MaxValue, 0, "jumpE") : gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "jumpEW");
		case ActionAnimationType.Step:
			return gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "step");
		case ActionAnimationType.Dead:
			return gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "dead");
		case ActionAnimationType.DeadDown:
			return gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "dead_down");
		case ActionAnimationType.Damage:
		case ActionAnimationType.Blowed:
			return gr.sysMotionData.GetSysMotion((byte)ava.sex_no, wweapon, dweapon, "damage");
        default:
            break;
		}
		return null;
	}


    public string GetAnimationName(ActionAnimationType atype)
    {
        SysmotionElement element = GetSysMotion(atype);

        return (element != null) ? element.motion_name : string.Empty;
    } // GetAnimationName()


	//-------------------------------------------------------------------
	// 当たり判定.

	// カーソル位置に当たり判定内にあるかどうか.
	public bool IsHitScreenPosition(Vector2 scPos, out float scDist, float limDist, float adjustRadius)
	{
        // あまり影響がないので簡易的な当たり判定にしとく

		bool isHit = false;
		scDist = float.MaxValue;
		if (fldPlManager == null)
			return false;

		GameObject monster = gameObject;
		GameObject myPlayer = fldPlManager.GetMyPlayer();
		if (myPlayer == null)
			return false;

		Vector3 diff = myPlayer.transform.position - monster.transform.position;
		if (diff.sqrMagnitude > limDist * limDist)
			return false;

		Cylinder[] playerDmgAreas = damage_areaS;

		for(int i = 0; i < playerDmgAreas.Length; ++i){
			// 円柱中心から右方向へ引いたスクリーンでの位置を計算
			Cylinder clder = playerDmgAreas[i];
            Vector3 m_pos = clder.Center;

			// スクリーン位置取得
			Vector3 sc_c_pos = Camera.main.WorldToScreenPoint(m_pos);
			m_pos += Camera.main.transform.right.normalized * (clder.Radius + adjustRadius);
			Vector3 sc_m_pos = Camera.main.WorldToScreenPoint(m_pos);

			if(0.0f <= sc_c_pos.x && sc_c_pos.x < Screen.width &&
			   0.0f <= sc_c_pos.y && sc_c_pos.y < Screen.height &&
			   0.0f < sc_c_pos.z &&
			   sc_c_pos.z < scDist){

				Vector2 dist = scPos - (Vector2)sc_c_pos;
				if(dist.sqrMagnitude < ((Vector2)sc_m_pos - (Vector2)sc_c_pos).sqrMagnitude){
					isHit = true;
					scDist = sc_c_pos.z;
				}
			}
		}

		return isHit;
    } // IsHitScreenPosition()


    //-------------------------------------------------------------------
    public Monster GetMonster()
    {
        return monster;
    } // GetMonster()
} // FieldPlayerController
