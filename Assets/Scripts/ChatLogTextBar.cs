/*
 * A dynamically sized chat row. Assigning MetaData with a BarMetaData fills the name, colon and
 * message labels in the chat type's color, and assigning width sets the message label's wrap
 * width. After either, UpdateSize derives the row height from the label's rendered size and
 * reshapes the box collider to cover the row.
 */
using UnityEngine;

public class ChatLogTextBar : DynamicSizeBar
{
	// -------------------------------------------------------
	// Serialize

	[SerializeField] UILabel      m_name_label;
	[SerializeField] UILabel      m_colon_label;
	[SerializeField] UILabel      m_message_label;
    [SerializeField] BoxCollider  m_collider;

	// -------------------------------------------------------
	// Private Member

	BarMetaData m_meta_data = null;

	/// <summary>
	/// Height reported until UpdateSize first measures the label.
	/// </summary>
	float m_height = 22.0f;
	float m_width = 1.0f;

    // -------------------------------------------------------
    // Sub Class

	public class BarMetaData
    {
        public ChatTypeInfo chat_type;
        public string name;
        public string message;
        public int    character_id;
        public int    target_char_id;

		public BarMetaData( ChatTypeInfo chat_type, string name, string message, int character_id, int target_char_id )
        {
            this.chat_type      = chat_type;
            this.name           = name;
            this.message        = message;
            this.character_id   = character_id;
            this.target_char_id = target_char_id;
        }

		public bool is_gm
        {
			get
			{
				// True only for entries of type GAME_MASTER.
				return(chat_type.type == ChatType.GAME_MASTER);
			}
		}
	}

	void Start()
	{
		// Width is measured from the row origin to the message label's wrap edge.
		m_width = m_message_label.transform.localPosition.x + m_message_label.lineWidth;
	}



	// -------------------------------------------------------------------
	// Public Property

	public override object MetaData
	{
		get { return m_meta_data; }
		set
		{
			// The value must be a BarMetaData; the cast throws for any other type.
			m_meta_data = (BarMetaData)value;

			m_name_label.text    = m_meta_data.name;
			// Colon text comes from Module.gwl, not from the metadata.
			m_colon_label.text   = Module.gwl<string>(1608236598u);
			m_message_label.text = m_meta_data.message;

			Color color = m_meta_data.chat_type.color;
			m_message_label.color = color;
			m_colon_label.color   = color;
			m_name_label.color    = color;

			UpdateSize();
		}
	}

	public override float height
	{
		get { return m_height; }
	}

	public override float width
	{
		get
		{
			return m_width;
		}

		set
		{
			// Wrap width excludes the label's x offset, e.g. value 300 with the label at x 60
			// gives lineWidth 240, while width still reports 300.
			var fixed_width = value - m_message_label.transform.localPosition.x;
			m_message_label.lineWidth = (int)fixed_width;

			m_width = value;

			UpdateSize();
		}
	}

	// -------------------------------------------------------------------
	// Private Function

	/// <summary>
	/// サイズを更新する
	/// </summary>
	void UpdateSize()
	{
		Vector3 new_local_size;

		// Height is the label's scaled rendered height, so wrapped multi-line messages give taller
		// rows.
		m_height = m_message_label.transform.localScale.y * m_message_label.relativeSize.y;

        new_local_size   = m_collider.center;
        new_local_size.y = m_height;
        new_local_size.x = m_width * 0.5f;
        new_local_size.y = -(m_height * 0.5f);

        // The center sits at half the width and minus half the height, so the box runs right and
        // down from the row origin, e.g. width 300 and height 44 give center (150, -22).
        m_collider.center = new_local_size;
        new_local_size    = m_collider.size;
		// Only the collider's x size follows the width; its other sizes stay as they were.
		new_local_size.x = m_width;

		m_collider.size = new_local_size;
	}
}
