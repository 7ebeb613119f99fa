/*
 * Modal yes/no dialog for the shop. Create instantiates the prefab under the UI root and stores
 * the result callback. Awake fills all four labels from the string table and registers the two
 * buttons for focus. Pressing Yes invokes the callback with true; pressing No or the back key
 * invokes it with false. In each case the window then destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ACShopMoneyLessWindow : UiPanelControl
{
	[SerializeField] private UILabel m_YesLabel;
	[SerializeField] private UILabel m_NoLabel;
	[SerializeField] private UILabel m_MsgLabel;
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UISprite m_ModalBack;

	/// <summary>
	/// Invoked without a null check, so ResultFunc must be set before any click or back key
	/// arrives; Create sets it.
	/// </summary>
	private Action<bool> m_Func;

	public Action<bool> ResultFunc
	{
		get { return m_Func; }
		set { m_Func = value; }
	}

	public UISprite ModalBack
	{
		get { return m_ModalBack; }
	}


	public static ACShopMoneyLessWindow Create(Action<bool> dst)
	{
		ACShopMoneyLessWindow script = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ACShopMoneyLessWindow", true).GetComponent<ACShopMoneyLessWindow>();
		script.ResultFunc = dst;
		return script;
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MSG2694);
		m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.MSG2695);
		m_YesLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN2641);
		m_NoLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN2698);
		SetFocus();
	}

	/// <summary>
	/// Overwrites the string-table defaults written in Awake, so call it after Create to get custom
	/// text.
	/// </summary>
	public void SetText(string title, string msg, string yestext, string notext)
	{
		m_TitleLabel.text = title;
		m_MsgLabel.text = msg;
		m_YesLabel.text = yestext;
		m_NoLabel.text = notext;
	}

	public override void OnChildClick(GameObject component)
	{
		var name = component.name;
		if (name != null)
		{
			if (name.Equals("Yes"))
			{
				m_Func(true);
				Destroy(this.gameObject);
			}
			else if (name.Equals("No"))
			{
				m_Func(false);
				Destroy(this.gameObject);
			}
		}
	}

	private void SetFocus()
	{
		List<GameObject> gameObjects = new List<GameObject>();
		// Focus is given to each label's parent object, not to the label itself.
		gameObjects.Add(m_YesLabel.transform.parent.gameObject);
		gameObjects.Add(m_NoLabel.transform.parent.gameObject);

		UIFocusableComponent.CreateAndSetFocus(gameObjects.ToArray(), UIFocusableComponent.OperationMode.BUTTON, this.gameObject);
	}

	public override void OnBackKey()
	{
		m_Func(false);
		Destroy(this.gameObject);
	}
}
