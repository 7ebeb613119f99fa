/*
 * Turns one chat log entry into a bar: setting MetaData fills the name and message labels, tints
 * them by chat type, stretches the background to fit the message, and stores the bar's total
 * height. The window stacks bars using that height. Awake measures a margin from the prefab layout
 * that MetaData reuses, so the margin stays zero if MetaData is set before Awake has run.
 */
using UnityEngine;
public class PortraitChatLogBar : MonoBehaviour
{
	[SerializeField] private UILabel m_name_label;
	[SerializeField] private UILabel m_message_label;
	[SerializeField] private UISprite backgroundSprite;
	[SerializeField] private UISprite backgroundSpriteFrame;
	[SerializeField] private BoxCollider m_collider;

	public float height { get; protected set; }

	private float backgroundMargine { get; set; }

	//表示テキスト文章 高さからヘッダーと足を取り除いたもの
	[SerializeField] private float footMargine = 5;
	private ChatLogTextBar.BarMetaData meta_data;

	protected virtual void Awake()
	{
		float messageHeight = m_message_label.transform.localScale.y * m_message_label.relativeSize.y;
		float boxHeight     = backgroundSprite.transform.localScale.y * backgroundSprite.relativeSize.y;

		// The margin is the part of the background the message label doesn't cover in the prefab,
		// never below zero; a box of 60 and a message of 40 give 20.
		backgroundMargine   = Mathf.Max(0f, boxHeight - messageHeight);
	}

	/// <summary>
	/// meta情報をセットする。
	/// </summary>
	public virtual ChatLogTextBar.BarMetaData MetaData
	{
		get { return this.meta_data; }
		set
		{
			this.meta_data = value;

			this.m_name_label.text    = this.meta_data.name;
			this.m_message_label.text = this.meta_data.message;

			Color setColor = this.meta_data.chat_type.color;

			this.backgroundSprite.color      = setColor;
			this.m_name_label.color          = setColor;
			this.m_message_label.color       = setColor;
			this.backgroundSpriteFrame.color = setColor;

			// Only the background box takes the lowered alpha; the labels and the frame keep the
			// color as it comes.
			setColor.a = 0.1f;
			this.backgroundSprite.color      = setColor;

			//名前バーの高さを取る
			Vector3 messageScale = this.m_name_label.transform.localScale;
			float   messageHeight = messageScale.y * this.m_name_label.relativeSize.y;

			//本文の高さを取る
			Vector3 bodyScale  = this.m_message_label.transform.localScale;
			float   bodyHeight = bodyScale.y * this.m_message_label.relativeSize.y;

			//サイズを変えたいので
			Vector3 backgroundScale = this.backgroundSprite.transform.localScale;
			// The margin from Awake is added to the new body height, so a body of 80 with a margin
			// of 20 gives a background of 100; only y changes, x and z keep the prefab values.
			float backgroundHeight  = bodyHeight + backgroundMargine;
			backgroundScale.y       = backgroundHeight;

		    // The frame gets the same scale so it stays the size of the box. The stored height is
		    // the name height plus the background height plus footMargine, for example 20 + 100 +
		    // 5 = 125.
		    this.backgroundSprite.transform.localScale = backgroundScale;
		    this.backgroundSpriteFrame.transform.localScale = backgroundScale;

			//自身の高さを縦を足して保存
			this.height = messageHeight + backgroundHeight + footMargine;
		}
	}
}
