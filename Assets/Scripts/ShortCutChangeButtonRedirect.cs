/*
 * Lets a named input button stand in for a shortcut-change control. Awake ties the down, pressing
 * and up checks to m_KeyName. Assigning sourceButton forwards each release to that control. Every
 * frame, the label shows the current shortcut index plus one and recolours the button for indices
 * 0 to 4. PosSet places both buttons relative to the UI root size and the scale factors.
 */
using UnityEngine;


public class ShortCutChangeButtonRedirect : TouchButtonController
{
	private int dispIndex { get; set; }

	public ShortCutChangeButtonController sourceButton
	{
		get
		{
			return this._sourceButton;
		}
		set
		{
			this._sourceButton = value;
			base.ButtonUpExecEvent += delegate()
			{
				// The field is read when the release fires, so the release goes to whichever
				// button is assigned at that moment.
				this._sourceButton.ButtonReleaseExec();
			};
		}
	}

	private void Awake()
	{
		base.ButtonDownEvent += delegate()
		{
			return Input.GetButtonDown(this.m_KeyName);
		};
		// -1 matches no shortcut index, so the first Update always writes the label.
		this.dispIndex = -1;
		base.ButtonPressingEvent += delegate()
		{
			return Input.GetButton(this.m_KeyName);
		};
		base.ButtonUpEvent += delegate()
		{
			return Input.GetButtonUp(this.m_KeyName);
		};
		this.m_BornPos = base.transform.localPosition;
	}

	protected override void Update()
	{
		base.Update();
		this.ShortCutIndexLabelChange(ShortCutManager.m_inst.ShortCutIndex);
	}

	public void ShortCutIndexLabelChange(int index)
	{
		if (this.dispIndex == index)
		{
			return;
		}
		this.dispIndex = index;
		this.m_ShortCutIndex.text = (index + 1).ToString();
		switch (index)
		{
		case 0:
			this.m_ScBack.color = Color.red;
			this.m_ShortCutIndex.color = Color.white;
			this.m_ShortCutIndex.effectColor = Color.black;
			break;
		case 1:
			this.m_ScBack.color = Color.blue;
			this.m_ShortCutIndex.color = Color.white;
			this.m_ShortCutIndex.effectColor = Color.black;
			break;
		case 2:
			this.m_ScBack.color = Color.yellow;
			this.m_ShortCutIndex.color = Color.black;
			this.m_ShortCutIndex.effectColor = Color.white;
			break;
		case 3:
			this.m_ScBack.color = Color.green;
			this.m_ShortCutIndex.color = Color.black;
			this.m_ShortCutIndex.effectColor = Color.white;
			break;
		case 4:
			this.m_ScBack.color = Color.white;
			this.m_ShortCutIndex.color = Color.black;
			this.m_ShortCutIndex.effectColor = Color.white;
			break;
		// For indices outside 0 to 4, the number text has already changed but the colours keep
		// their previous values.
		default:
			return;
		}
	}

	public override void PosSet(bool rescale, float scale, float adj_scale)
	{
		if (rescale)
		{
			// With rescale, the button is first anchored at the bottom-right corner of the root.
			float halfRootWidth = GameSystemBase.UIRootWidth * 0.5f;
			float bottomY = GameSystemBase.UIRootHeight * -0.5f;
			base.transform.localPosition = new Vector3(halfRootWidth, bottomY, base.transform.localPosition.z);
		}
		base.transform.localScale = new Vector3(adj_scale, adj_scale, 1f);
		float uirootWidth = GameSystemBase.UIRootWidth;
		float uirootHeight = GameSystemBase.UIRootHeight;
		// With scale 0.5 and a 1000 by 600 root, scaledWidth is 2000 and extraHeight is 600,
		// putting the source button at x 1000, y -600.
		float scaledWidth = uirootWidth / scale;
		float extraHeight = uirootHeight / scale - uirootHeight;
		this.sourceButton.transform.localPosition = new Vector3(scaledWidth * 0.5f, uirootHeight * -0.5f - extraHeight * 0.5f, this.sourceButton.transform.localPosition.z);
		// This pulls the button toward the bottom-right corner by a fraction of 1 minus adj_scale;
		// for example, with adj_scale 0.8, x 400 and half-width 500, moveX is 20 and x becomes
		// 420.
		float shrink = 1f - adj_scale;
		float moveX = (GameSystemBase.UIRootWidth * 0.5f - base.transform.localPosition.x) * shrink;
		float moveY = (GameSystemBase.UIRootHeight * -0.5f - base.transform.localPosition.y) * shrink;
		base.transform.localPosition = new Vector3(base.transform.localPosition.x + moveX, base.transform.localPosition.y + moveY, base.transform.localPosition.z);
		// The serialized offset is subtracted last, after the scale-based pull.
		base.transform.localPosition -= this.m_Offset;
	}

	[SerializeField]
	private UISprite m_ScBack;

	[SerializeField]
	private UILabel m_ShortCutIndex;

	private ShortCutChangeButtonController _sourceButton;
}
