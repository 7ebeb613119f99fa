/*
 * Steps an index left or right between two exclusive bounds when a child button is clicked,
 * wrapping at either end. It then passes the new index and the label to a callback, which can
 * update the text.
 */
using System;
using UnityEngine;

public class SlideButton : UiPanelControl
{
	public UISprite LeftButtonSprite
	{
		get
		{
			return this.m_leftButtonSprite;
		}
	}

	public UISprite RightButtonSprite
	{
		get
		{
			return this.m_rightButtonSprite;
		}
	}

	public int MinIndex
	{
		set
		{
			this.m_minIndex = value;
		}
	}

	public int MaxIndex
	{
		set
		{
			this.m_maxIndex = value;
		}
	}

	public Action<int, UILabel> OnPushFunc
	{
		set
		{
			this.m_onPushFunc = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	private void Init()
	{
		this.m_onPushFunc(this.m_index, this.m_label);
	}

	public void Reset(int index)
	{
		// Sets the index without invoking the callback.
		this.m_index = index;
	}

	public void Reset(int index, string labelText)
	{
		this.m_index = index;
		this.m_label.text = labelText;
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		int steppedIndex;
		if (name != null)
		{
			if (name == StringTable.BUTTON_NAME_LEFT)
			{
				this.m_index = (steppedIndex = this.m_index - 1);
				// Both bounds are exclusive: with min 0 and max 5, stepping left from 1 wraps to
				// 4, and stepping right from 4 wraps to 1.
				this.m_index = ((steppedIndex > this.m_minIndex) ? this.m_index : (this.m_maxIndex - 1));
			}
			else if (name == StringTable.BUTTON_NAME_RIGHT)
			{
				this.m_index = (steppedIndex = this.m_index + 1);
				this.m_index = ((steppedIndex < this.m_maxIndex) ? this.m_index : (this.m_minIndex + 1));
			}
		}
		// Runs after any child click, including one that matches neither button name, in which
		// case the index is unchanged.
		this.m_onPushFunc(this.m_index, this.m_label);
	}

	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private UISprite m_leftButtonSprite;

	[SerializeField]
	private UISprite m_rightButtonSprite;

	private int m_index;

	private int m_minIndex = -1;

	private int m_maxIndex = 1;

	private Action<int, UILabel> m_onPushFunc = delegate(int arg, UILabel label)
	{
	};
}
