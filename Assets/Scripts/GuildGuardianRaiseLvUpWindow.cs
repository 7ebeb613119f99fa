/*
 * Shows a confirmation window for raising the level of one guild guardian, picked by uid, and
 * sends the level-up request when confirmed. Create instantiates the prefab and stores the uid.
 * Start then loads the guild's delivery points and the guardian list, and works out the current
 * level and the points the next level needs. The Yes button is enabled only when the guild has
 * enough points. A click runs as a coroutine guarded by a flag, and the Yes path always ends by
 * destroying the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildGuardianRaiseLvUpWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_Msg1Label;

	[SerializeField]
	private UILabel m_Msg2Label;

	[SerializeField]
	private UILabel m_FrameLabel;

	[SerializeField]
	private UILabel m_YesButtonLabel;

	[SerializeField]
	private UILabel m_NoButtonLabel;

	[SerializeField]
	private BoxCollider m_Col;

	[SerializeField]
	private UISprite m_YesButtonSprite;

	[SerializeField]
	private BoxCollider m_YesButtonCol;

	/// <summary>
	/// True while OnClickTask runs, so the back key and further clicks are ignored until the
	/// current click is handled.
	/// </summary>
	private bool m_IsClickDisable;

	private long m_GuildPoint;

	private long m_UID;

	private GuardianData[] m_GuardianData;

	/// <summary>
	/// Stays null when no guardian in the fetched list has the requested uid.
	/// </summary>
	private GuardianData? m_SelectGuardianData;

	private bool m_LvUpEnable;

	/// <summary>
	/// Current level derived from the guardian's exp; the success message shows it as the old level
	/// and this value plus one as the new level.
	/// </summary>
	private int m_Level;

	public static GuildGuardianRaiseLvUpWindow Create(long uid)
	{
		GuildGuardianRaiseLvUpWindow component = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/UI/GuildGuardianRaiseLvUpWindow").GetComponent<GuildGuardianRaiseLvUpWindow>();
		// Awake has already run inside CreateUi, but Start runs later, so the uid is set before
		// Start searches the guardian list.
		component.m_UID = uid;
		return component;
	}

	protected override void Awake()
	{
		Vector3 position = default(Vector3);
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP);
		m_YesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP);
		m_NoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_OK_CANCEL);
		m_Msg1Label.text = StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP_MSG_1);
		m_Msg2Label.text = StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP_MSG_2);
		m_FrameLabel.text = string.Empty;
		// Yes stays unclickable until Start finds that the guild has enough points.
		m_YesButtonCol.enabled = false;
		// Sized to twice the UI root in each direction so that touches on the UI behind the window
		// are blocked.
		m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 2f, GameSystemBase.UIRootHeight * 2f, 1f);
		position = base.gameObject.transform.position;
		// The z offset is multiplied by the world scale; for example, a z scale of 0.01 gives a
		// position z of -6.
		position.z = -600f * base.gameObject.transform.lossyScale.z;
		base.gameObject.transform.position = position;
	}

	private void Delete()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] menbers)
		{
			m_GuildPoint = info.deliveryPoint;
		}, 0, false);
		// Reset before the search so that a uid with no match leaves the value null.
		m_SelectGuardianData = null;
		yield return CommonApi.GuildGuardianGetInfo(delegate(GuardianData[] data)
		{
			m_GuardianData = data;
			for (int i = 0; i < m_GuardianData.Length; i++)
			{
				if (m_GuardianData[i].uid == m_UID)
				{
					m_SelectGuardianData = m_GuardianData[i];
					break;
				}
			}
		});
		CommonUtilBase.DeleteConnectDialog();
		m_LvUpEnable = false;
		// If the guardian is not found, its exp has no level entry, or there is no next level, the
		// frame label stays empty and level-up stays disabled.
		if (m_SelectGuardianData.HasValue)
		{
			GuardianLevelsData guardianLevelsData = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData;
			GuardianData value = m_SelectGuardianData.Value;
			GuardianLevelsElement element = guardianLevelsData.find(value.exp);
			if (element != null)
			{
				m_Level = element.level;
				GuardianLevelsElement nextLevelElement = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.findFromLevel(element.level + 1);
				if (nextLevelElement != null)
				{
					int nextLevelExp = nextLevelElement.exp;
					value = m_SelectGuardianData.Value;
					// For example, next-level exp 5000 and current exp 3200 need 1800 points; a
					// guild with 2000 points can level up.
					int neededPoint = nextLevelExp - value.exp;
					m_FrameLabel.text = element.level.ToString() + " " + StringTable.GetStringTable(StringTable.TableData.ST_COMMON_TEXT_27) + CommonUtil.GetTextOfMoneyAmount(neededPoint, false);
					if (m_GuildPoint >= neededPoint)
					{
						m_LvUpEnable = true;
					}
					else
					{
						m_LvUpEnable = false;
					}
				}
			}
		}
		if (m_LvUpEnable)
		{
			m_YesButtonSprite.color = Color.white;
			m_YesButtonLabel.color = Color.white;
			m_YesButtonCol.enabled = true;
		}
		else
		{
			// A disabled Yes button is drawn grey.
			m_YesButtonSprite.color = new Color32(121, 121, 121, 255);
			m_YesButtonLabel.color = new Color32(121, 121, 121, 255);
			m_YesButtonCol.enabled = false;
		}
		List<GameObject> components = new List<GameObject>();
		components.Add(m_YesButtonLabel.transform.parent.gameObject);
		components.Add(m_NoButtonLabel.transform.parent.gameObject);
		// Adds horizontal focus navigation between the Yes and No buttons.
		UIFocusableComponent.CreateAndSetFocus(components.ToArray(), UIFocusableComponent.OperationMode.Horizontal, base.gameObject);
	}

	public override void OnBackKey()
	{
		if (!m_IsClickDisable)
		{
			Delete();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (!m_IsClickDisable)
		{
			CommonUtilBase.StartCoroutine(OnClickTask(component));
		}
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		m_IsClickDisable = true;
		string name = component.name;
		if (name != null)
		{
			if (name != "BT_Yes")
			{
				if (name == "BT_No")
				{
					Delete();
				}
			}
			else
			{
				// Waits for the whole request and message box, so the click flag stays set until
				// the window is destroyed.
				yield return CommonUtilBase.StartCoroutine(ClickYesButton());
			}
		}
		m_IsClickDisable = false;
	}

	private IEnumerator ClickYesButton()
	{
		ServerApiResult result;
		// Hides the window while the request and result message are shown; it is reactivated just
		// before being destroyed.
		base.gameObject.SetActive(false);
		// Starts as an error so that the failure message is shown unless the callback reports
		// success.
		result = ServerApiResult.ERROR;
		yield return CommonApi.GuildGuardianLvUp(delegate(ServerApiResult res)
		{
			result = res;
		}, m_UID);
		if (result == ServerApiResult.SUCCESS)
		{
			yield return CommonApiBase.MessageBoxStart(delegate
			{
			}, StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP) + StringTable.GetStringTable(StringTable.TableData.ST_BLANK) + m_Level + StringTable.GetStringTable(StringTable.TableData.ST_BLANK) + Singleton<GameSceneManager>.Instance.GetNameFromDatabase("StringTable", 30) + StringTable.GetStringTable(StringTable.TableData.ST_BLANK) + (m_Level + 1) + StringTable.GetStringTable(StringTable.TableData.ST_COMMON_TEXT_27), StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP_MSG_3), true);
		}
		else
		{
			yield return CommonApiBase.MessageBoxStart(delegate
			{
			}, StringTable.GetStringTable(StringTable.TableData.ST_GUILD_GUARDIAN_LVUP), StringTable.SystemUI1, true);
		}
		base.gameObject.SetActive(true);
		Delete();
	}
}
