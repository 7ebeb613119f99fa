/*
 * Sizes a scrolling chat log window. SetLogDrawNum maps a size type to a height, and
 * SetSize(width, height) derives the scroll panel's clip rectangle by subtracting margins, which
 * are multiplied by scale. It then places the drag collider, scroll bar, background, chat list and
 * resize button from those numbers.
 */
using UnityEngine;

public class ChatLogTextWindow2 : ChatLogTextWindow
{
    public const float MaxVerticalSize = 390f;

    [SerializeField]
    private GameObject m_transform_button;
    [SerializeField]
    private DynamicLayoutBarListManager m_chat_list;
    [SerializeField]
    private GameObject dispEnableRoot;

	/// <summary>
	/// 表示倍率
	/// <para>0～1までの値で、0.0が非表示、1.0が最大表示を意味する</para>
	/// </summary>
	public float scale { get; set; }

    //適切にチャットログのサイズを変えるための定数
    private const float left_margin = 30.0f;
    private const float right_margin = 35.0f;
    private const float top_margin = 55.0f;
    private const float bottom_margin = 10.0f;

    /// <summary>
    /// Each margin is multiplied by scale, so at scale 0.5 the left margin is 15 and the horizontal
    /// margins total 32.5 instead of 65.
    /// </summary>
    private float m_left_margin { get { return left_margin * scale; } }
    private float m_right_margin { get { return right_margin * scale; } }
    private float m_top_margin { get { return top_margin * scale; } }
    private float m_bottom_margin { get { return bottom_margin * scale; } }

    public Vector3 size { get { return background_transform.localScale; } }

    protected override void Awake()
    {
		// Set before base.Awake so the margins are at full size for any code that runs afterwards.
		scale = 1.0f;
		base.Awake();
    }
    public override void SetLogDrawNum(int sizeType)
    {
        // 200 stays the height for any sizeType outside 0 to 3. Type 0 gives height 1, which
        // leaves the clip height at -64 at scale 1, so SetSize skips the panel layout and the text
        // area is switched off.
        float size = 200.0f;

        switch( sizeType )
        {
        case 0:
            size = 1;
            break;
        case 1:
            size = 87;
            break;
        case 2:
            size = 131;
            break;
        case 3:
            size = 200;
            break;
        }

        SetSize(size);

        SetTextAreaEnabled(sizeType > 0);
    }

    public float maxVerticalSize
    {
		get { return MaxVerticalSize; }
    }

	public override void SetSize(float vertical_size)
    {
		// Keeps the current width, read from the background's x scale, and changes only the
		// height.
		SetSize(background_transform.localScale.x,  vertical_size);
    }

    public override void SetTextAreaEnabled( bool panel_enabled )
    {
        dispEnableRoot.SetActive( panel_enabled );
    }

	public void SetSize(float width, float height)
    {
        var clip_range = draggable_panel.panel.clipRange;
        clip_range.x = 0f;
        // Example at scale 1 with width 400 and height 200: z = 400 - 65 = 335, w = 200 - 65 =
        // 135, and y = -67.5.
        clip_range.z = width - (m_left_margin + m_right_margin);
        clip_range.w = height - (m_top_margin + m_bottom_margin);
        clip_range.y = -clip_range.w * 0.5f;

        //clipの無い領域の場合、多分初期化時がおかしいみたいだ。
        if( clip_range.w > 0.0f )
        {
            draggable_panel.panel.clipRange = clip_range;

            drag_collider.center = new Vector3(0.0f, clip_range.y, 0.0f);
            var collider_size = drag_collider.size;
            collider_size.x = clip_range.z;
            collider_size.y = clip_range.w;
            drag_collider.size = collider_size;

            // x = width/2 - (z/2 + right margin). With the example above this is 200 - 202.5 =
            // -2.5, and the panel is moved to the same spot.
            drag_collider.transform.localPosition = new Vector3(width * 0.5f - (clip_range.z * 0.5f + m_right_margin), -m_top_margin, 0.0f);
            draggable_panel.transform.localPosition = drag_collider.transform.localPosition;
            
            TransformExtend.SetLocalPosY(scroll_bar.transform, -m_top_margin);
            TransformExtend.SetLocalScaleY(scroll_bar.background.transform, clip_range.w);
            
            TransformExtend.SetLocalPosX(this.transform, -width * 0.5f);
            background_transform.localScale = new Vector3(width, height, 1f);
            m_chat_list.SetWidth(clip_range.z);
            TransformExtend.SetLocalPosX(m_chat_list.transform, -clip_range.z * 0.5f);
        }
        // Runs even when the layout step was skipped, putting the button at the negative width and
        // height corner.
        m_transform_button.transform.localPosition = new Vector3(-width, -height, 0.0f);
        draggable_panel.UpdateScrollBarsMaintainScroll();
    }
}
