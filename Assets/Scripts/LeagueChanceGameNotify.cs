/*
 * Shows a tips label over a large collider and closes after three seconds or on a close-button
 * click. Closing disables the collider, plays the position and alpha tweens back and destroys the
 * panel 0.25 seconds later.
 */
using System.Collections;
using UnityEngine;

public class LeagueChanceGameNotify : UiPanelControl
{
	[SerializeField]
	private UILabel m_label;
	[SerializeField]
	private TweenPosition m_twPos;
	[SerializeField]
	private TweenAlpha m_twAlp;
	[SerializeField]
	private BoxCollider m_collider;
	private float m_timer;
	private bool m_delete;

	public LeagueChanceGameNotify()
	{
	}

	public static GameObject Create()
	{
		GameObject result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI/Prefab/GameModule/Leaguechance/component/LeagueChanceGameNotify.prefab");
		return result;
	}

	protected override void Awake()
	{
		base.Awake();
		m_label.text = StringTable.GetStringTable(StringTable.TableData.BSYH_GAME_TIPS);
		if (m_twPos != null)
		{
			Vector3 localPosition = base.transform.localPosition;
			m_twPos.from = localPosition;
			// The tween target is 60 units further along x, with z lowered by 1.
			m_twPos.to = new Vector3(localPosition.x + 60f, localPosition.y, localPosition.z - 1f);
		}
		// The collider is ten times the UI root in each dimension, e.g. a width of 100 gives 1000.
		m_collider.size = new Vector3(GameSystemBase.UIRootWidth * 10f, GameSystemBase.UIRootHeight * 10f, 1f);
	}

	private void Update()
	{
		m_timer += Time.deltaTime;
		// This runs every frame once closing has begun, which is harmless because Delete returns
		// early on repeat calls.
		if (m_timer > 3f || m_delete)
		{
			Delete();
		}
	}

	private void Delete()
	{
		if (!m_delete)
		{
			m_delete = true;
			m_collider.enabled = false;
		}
		else
		{
			return;
		}
		// With no tweens, the panel is destroyed immediately; otherwise Toggle reverses each
		// tween's direction.
		if (m_twPos == null && m_twAlp == null)
		{
			Object.Destroy(base.gameObject);
		}
		else if (m_twPos != null)
		{
			m_twPos.Toggle();
		}
		if (m_twAlp != null)
		{
			m_twAlp.Toggle();
		}
		Object.Destroy(base.gameObject, 0.25f);
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(ClickTask(component));
	}

	private IEnumerator ClickTask(GameObject component)
	{
		string childName = component.name;
		if (childName == "Close_button")
		{
			Delete();
		}
		yield break;
	}
}
