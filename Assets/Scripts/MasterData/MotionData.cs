using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Movement of a motion (MotionData.create fills it).</summary>
public class MotionMoveData : MasterTable<MotionMoveData, MotionMoveElement>
{
	public void Add(MotionMoveElement[] rows)
	{
		var all = new List<MotionMoveElement>(elements);
		all.AddRange(rows);
		var keys = new List<object>();
		foreach (MotionMoveElement row in all)
		{
			keys.Add(row.mot_move);
		}
		SetElements(all.ToArray(), keys);
	}
}

public class MotionMoveElement
{
	public int mot_move;
	public int move_horizontal_angle;
	public int move_move_time;
	public float move_speed;
	public int move_start_time;
	public int move_vertical_angle;
}

/// <summary>The motions of the characters (animations/common/db/glo_MotionData.dat).</summary>
public class MotionData : MasterTable<MotionData, MotionElement>
{
	/// <summary>Reads the motions; their moves (mot_move) also go to moveData.</summary>
	public bool create(byte[] bytes, int length, MotionMoveData moveData)
	{
		if (!create(bytes, length))
		{
			return false;
		}
		if (moveData != null)
		{
			var moves = new List<MotionMoveElement>();
			foreach (MotionElement motion in elements)
			{
				moves.AddRange(motion.mot_move);
			}
			moveData.Add(moves.ToArray());
		}
		return true;
	}
}

public class MotionElement
{
	public int effect_type;
	public int effect_value;
	/// <summary>Gravity is off while the motion plays; fullStopGravity: off for the whole skill.</summary>
	public bool gravityDisable;
	public bool fullStopGravity;
	public string mot_anim_name;
	/// <summary>How the motion moves the player, step by step.</summary>
	public List<MotionMoveElement> mot_move = new List<MotionMoveElement>();
	public string prefab_path_anim_name;
	public int voiceStartTime;
	public string voiceType;
}

/// <summary>The skill motions, read against the motions (glo_SkillMotionData.dat).</summary>
public class SkillMotionData : MasterTable<SkillMotionData, SkillMotionElement>
{
	public MotionData motionData;

	public bool Create(byte[] bytes, MotionData motions)
	{
		motionData = motions ?? createOption.motionData;
		return create(bytes, bytes.Length);
	}
}

public class SkillMotionElement
{
	public int adjustment_effect_display_time;
	public string adjustment_effect_id;
	public int adjustment_effect_start_time;
	public MotionElement adjustment_motion;
	public int cool_time;
	public int invoke_effect_display_time;
	public string invoke_effect_id;
	public int invoke_effect_start_time;
	public MotionElement invoke_motion;
	public string invoke_sound_id;
	public int invoke_sound_start_time;
	public int spellcasting_effect_display_time;
	public string spellcasting_effect_id;
	public int spellcasting_effect_start_time;
	public MotionElement spellcasting_motion;
	public string spellcasting_sound_id;
	public int spellcasting_sound_start_time;
}

/// <summary>
/// The system motions (glo_SysMotionData.dat, then the editor's file on top): each row names a
/// clip its loadAnimationClip fetches.
/// </summary>
public class SysmotionData : MasterTable<SysmotionData, SysmotionElement>
{
	private readonly List<SysmotionElement> all = new List<SysmotionElement>();

	/// <summary>
	/// The motion of an action for a sex and weapon category, whatever the dual weapon type; null
	/// when there is none.
	/// </summary>
	public SysmotionElement GetDataForAnyNoDualWeaponTypeActionNo<TCategory, TDual>(byte sex_no, TCategory weapon_category, TDual dual_weapon_type, int action_no)
	{
		long category = Convert.ToInt64(weapon_category);
		return all.Find(row => row.sex_no == sex_no && row.weapon_category == category && row.action_no == action_no);
	}

	/// <summary>
	/// The motion of type motion_type for a sex, weapon category (255: weapon sheathed) and dual weapon
	/// type; null when there is none.
	/// </summary>
	public SysmotionElement GetSysMotion(int sex_no, int weapon_category, int dual_weapon_type, string motion_type)
	{
		return all.Find(row => row.sex_no == sex_no && row.weapon_category == weapon_category
			&& row.dual_weapon_type == dual_weapon_type && row.motion_type == motion_type);
	}

	public SysmotionElement findElem(int sex_no, int weapon_category, int dual_weapon_type, string motion_type)
	{
		return GetSysMotion(sex_no, weapon_category, dual_weapon_type, motion_type);
	}

	public SysmotionElement GetSysMotionData(int sex_no, int weapon_category, int dual_weapon_type, string motion_type)
	{
		return GetSysMotion(sex_no, weapon_category, dual_weapon_type, motion_type);
	}

	public SysmotionElement Element(int sex_no, int weapon_category, int dual_weapon_type, string motion_type)
	{
		return GetSysMotion(sex_no, weapon_category, dual_weapon_type, motion_type);
	}

	public SysmotionElement GetElement(int sex_no, int weapon_category, int dual_weapon_type, string motion_type)
	{
		return GetSysMotion(sex_no, weapon_category, dual_weapon_type, motion_type);
	}

	public SysmotionElement this[int sex_no, int weapon_category, int dual_weapon_type, string motion_type]
	{
		get { return GetSysMotion(sex_no, weapon_category, dual_weapon_type, motion_type); }
	}

	/// <summary>Adds the file's rows, their clips loaded through GlobalResourceLoader.BundleResourceLoadMotion.</summary>
	public override bool create(byte[] bytes, int length)
	{
		return create(bytes, length, GlobalResourceLoader.BundleResourceLoadMotion);
	}

	/// <summary>Adds the file's rows to those read before.</summary>
	public bool create(byte[] bytes, int length, SysmotionElement.LoadAnimationClip load)
	{
		List<object> keys;
		SysmotionElement[] rows = MasterReader.Read<SysmotionElement>(bytes, length, out keys);
		if (rows == null)
		{
			return false;
		}
		foreach (SysmotionElement row in rows)
		{
			row.loadAnimationClip = load;
		}
		all.AddRange(rows);
		var allKeys = new List<object>();
		foreach (SysmotionElement row in all)
		{
			allKeys.Add(row.motion_name);
		}
		SetElements(all.ToArray(), allKeys);
		return true;
	}
}

public class SysmotionElement
{
	/// <summary>Loads a clip by its file path (GlobalResourceLoader.BundleResourceLoadMotion).</summary>
	public delegate IEnumerator LoadAnimationClip(string file_path, Action<AnimationClip> dst);

	public LoadAnimationClip loadAnimationClip;
	public AnimationClip animClip;
	public string motion_name;
	/// <summary>What the motion is for (as standby, walk, run); GetSysMotion looks rows up by it.</summary>
	public string motion_type;
	public int action_no;
	public int sex_no;
	public int voiceStartTime;
	public string voiceType;
	public int weapon_category;
	public int dual_weapon_type;

	/// <summary>Hands the row's clip to dst, loading it once first (motion_name is its file); callers may wait on the load.</summary>
	public Coroutine GetAnimationClip(Action<AnimationClip> dst)
	{
		if (animClip != null || loadAnimationClip == null)
		{
			dst(animClip);
			return null;
		}
		return AssetBundleManager.inst.StartCoroutine(loadAnimationClip(motion_name, clip =>
		{
			animClip = clip;
			dst(clip);
		}));
	}
}
