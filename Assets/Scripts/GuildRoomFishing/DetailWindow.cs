/*
 * Fishing version of the guild field detail window: it keeps the base behaviour, replaces the
 * texts with fishing strings in Start, and adds a raise button. Awake attaches a
 * ChangeWindowComponent to the button's parent, and SetWindowFactory then gives it the factory, so
 * Awake must run first.
 */
using UnityEngine;

namespace GuildRoomFishing
{
	public class DetailWindow : GuildRoomField.DetailWindow
	{
		[SerializeField]
		private UILabel				m_caution_message_label;
		[SerializeField]
		private UILabel				m_raise_button_label;
		[SerializeField]
		private GameObject			m_scroll_collider;


		protected override void Awake()
		{
			base.Awake();

			m_raise_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.transform.parent.gameObject, 1);
		}

		public override void SetWindowFactory(IWindowFactory factory)
		{
			base.SetWindowFactory(factory);
			m_raise_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		protected override void Start()
		{
			base.Start();

			harvest_text = StringTable.GetStringTable(StringTable.TableData.M_4826);
			m_caution_message_label.text = StringTable.GetStringTable(StringTable.TableData.M_4821);
			m_raise_button_label.text = StringTable.GetStringTable(StringTable.TableData.M_4822);
		}

		/// <summary>
		/// Focus order is the scroll collider, then the shortening button, then the raise button.
		/// </summary>
		public override GameObject[] GetFocusObjects()
		{
			GameObject[] focus_objects = {
				m_scroll_collider,
				this.shortening_button_label.transform.parent.gameObject,
				m_raise_button_label.transform.parent.gameObject
			};
			return focus_objects;
		}
	}
}
