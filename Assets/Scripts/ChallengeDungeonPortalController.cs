/*
 * Keeps the floating label over a challenge-dungeon portal up to date and swaps the portal's
 * effect. Setting ToFloorId looks up the destination floor's level, countdown and difficulty
 * color. Each of those setters rebuilds the label through SetText. SetPortalDisable prefers an
 * effect named by the current dungeon's data and falls back to the default portal effects.
 */
using UnityEngine;

public class ChallengeDungeonPortalController : PortalController
{
	private bool m_IsCount;

	private float m_VanishTime;
	
	public string TextLabel	{
		set	{
			if (m_Text != null)	{
				m_Text.text = value;
			}
		}
	}

	public readonly string[] DIFF_RANK_CODE = 
	{
		"[90ee90]",
		"[ffff00]",
		"[ff8080]"
	};

	private int m_Level = 5;

	private string m_ColorCode = "[ffff00]";

	protected override float DISP_DISTANCE
	{
		get { return 15.0f; }
	}

	public bool IsCount
	{
		get { return m_IsCount; }
	}

	public int Level
	{
		get { return m_Level; }
		set
		{
			m_Level = value;
			SetText();
		}
	}

	public float VanishTime
	{
		get { return m_VanishTime; }
		set
		{
			// Any assignment, even one clamped to zero, switches the label into countdown mode,
			// and nothing here switches it back.
			m_IsCount = true;
			m_VanishTime = value;
			if (m_VanishTime < 0.0f)
				m_VanishTime = 0.0f;
			SetText();
		}
	}

	public string ColorCode
	{
		set
		{
			m_ColorCode = value;
			SetText();
		}
	}
	
	public override int ToFloorId
	{
		get { return this.toFloorId; }
		set
		{
			this.toFloorId = value;
			if (CDgnController.m_inst == null)
			{
				return;
			}

			// Floor 999 gets a fixed string and skips the level, countdown and rank lookups.
			if (this.toFloorId == 999)
			{
				TextLabel = m_ColorCode + StringTable.GetStringTable(StringTable.TableData.DONT_CARE_0025);
				return;
			}

			ChallengeDungeonFloorElement destFloorElement = GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(CDgnController.m_inst.DungeonId, this.toFloorId);
			// An unknown destination resets toFloorId to 0, which also stops Update from calling
			// the base update.
			if (destFloorElement != null)
				Level = destFloorElement.level;
			else
				this.toFloorId = 0;

			ChallengeDungeonFloorElement floorElement = CDgnController.m_inst.NowFloorElement;
			if (floorElement == null)
				return;

			byte rank = 0;
			ChallengeDungeonFloorElement.DestFloor[] destFloors = floorElement.dest_floors;
			for (int j = 0; j < destFloors.Length; ++j)
			{
				ChallengeDungeonFloorElement.DestFloor wayFloor = destFloors[j];
				// The countdown is the current floor's limit_time minus this destination's
				// enable_sec. For example, 300 and 60 give 240, and a negative result becomes 0
				// inside VanishTime.
				if (wayFloor.floor_id != 0 && wayFloor.floor_id == this.toFloorId)
				{
					VanishTime = floorElement.limit_time - wayFloor.enable_sec;
				}

				// Rank counts the current floor's destinations whose level is below the target's
				// level. With a target at level 7 and siblings at 5 and 9, rank is 1, selecting
				// the second color code. The target itself never counts, since its level is not
				// below its own.
				if (wayFloor.floor_id > 0)
				{
					ChallengeDungeonFloorElement floorElement2 = GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(CDgnController.m_inst.DungeonId, wayFloor.floor_id);
					if (floorElement2 != null && destFloorElement != null && destFloorElement.level > floorElement2.level)
					{
						++rank;
					}
				}
			}

			ColorCode = DIFF_RANK_CODE[rank];
		}
	}

	public void SetText()
	{
		if (m_Text == null)
			return;

		if (CDgnController.m_inst != null)
		{
			// On fixed-camera maps the label is blanked whatever the level or countdown.
			if (GlobalResources.GLOBAL_RESOURCES.fixedCameraSettingsData.IsFixedCameraMap(CDgnController.m_inst.NowFloorElement.field_no))
			{
				m_Text.text = string.Empty;
				return;
			}
		}

		if (m_IsCount)
		{
			// A level of 0 or below drops the level part and shows only the countdown.
			if (m_Level > 0)
			{
				m_Text.text = m_ColorCode + StringTable.GetStringTable(StringTable.TableData.DONT_CARE_0024) + m_Level + "[ffffff]のボス     [ff2222]" + StringTable.GetStringTable(StringTable.TableData.DONT_CARE_0023) + DungeonControllerSuperClass.GetCountTimeMinutesText2((int)m_VanishTime);
			}
			else
			{
				m_Text.text = m_ColorCode + "[ff2222]" + StringTable.GetStringTable(StringTable.TableData.DONT_CARE_0023) + DungeonControllerSuperClass.GetCountTimeMinutesText2((int)m_VanishTime);
			}
		}
		else if (m_Level > 0)
		{
			// When neither a countdown nor a positive level applies, the existing text is left
			// unchanged.
			m_Text.text = m_ColorCode + StringTable.GetStringTable(StringTable.TableData.DONT_CARE_0024) + m_Level;
		}
	}

	private void Awake()
	{
		AddTextLabel();
		SetText();
		DispNameTall = 4f;

		// With no destination floor the label is hidden; otherwise it is positioned over the
		// portal.
		if (this.toFloorId <= 0)
		{
			m_Text.enabled = false;
		}
		else
		{
			CalcTextPos();
		}
	}

	protected override void Update()
	{
		if ((toFloorId > 0))
		{
			base.Update();
		}
	}

	/// <summary>
	/// 無効化
	/// </summary>
	/// <param name="disable"></param>
	public override void SetPortalDisable(bool disable)
	{
		string effectPath = string.Empty;

		//残るエフェクト名変更
		if (CDgnController.m_inst != null)
		{
			ChallengeDungeonElement dungeonElement = CDgnController.m_inst.challenge_dungeon_element;
			if (dungeonElement != null)
			{
				string effectName;

				if (disable)
				{
					effectName = dungeonElement.portal_effect_not_release;
				}
				else
				{
					effectName = dungeonElement.portal_effect_release;
				}

				if (!string.IsNullOrEmpty(effectName))
				{
					EffectElement effectElement = GlobalResources.GLOBAL_RESOURCES.effectData.find(effectName);

					if (effectElement != null)
					{
						effectPath = SceneManager.inst.GetSystemEffectQualityPath(effectElement);
					}
				}
			}
		}
			
		// An effect path resolved from the dungeon data wins; the named default effects are used
		// only when none was found.
		if (!string.IsNullOrEmpty(effectPath))
		{
			SetPortalEffectToPath(effectPath);
			return;
		}
		
		if (disable)
		{
			SetPortalEffect(PortalManager.NOT_RELESE_PORTAL_EFF_NAME);
		}
		else
		{
			SetPortalEffect(PortalManager.RELESE_PORTAL_EFF_NAME);
		}
	}
}
