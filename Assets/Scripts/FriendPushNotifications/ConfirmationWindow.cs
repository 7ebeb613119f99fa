/*
 * Builds a confirmation dialog for sending a friend push notification. It lists the target names,
 * the target IDs and the input text, and offers a transmit button and a back button. Awake adds an
 * ActionCommandComponent to each button label's parent object and fills in the fixed captions.
 * After that, callers supply the action delegates and the target data. Start builds a vertical
 * focus chain over the scroll area and the two buttons. Clicks and the back key both run through
 * OnChildClick.
 */
using System;
using UnityEngine;

namespace FriendPushNotifications
{
	public class ConfirmationWindow : UiPanelControl
	{
		[SerializeField]
		private UILabel m_title_label;

		[SerializeField]
		private UILabel m_names_label;

		[SerializeField]
		private UILabel m_ids_label;

		[SerializeField]
		private UILabel m_input_text_label;

		[SerializeField]
		private UILabel m_message_label;

		[SerializeField]
		private UILabel m_transmission_button_label;

		[SerializeField]
		private UILabel m_back_button_label;

		[SerializeField]
		private GameObject m_scroll_collider;

		private UIFocusableComponent m_focus;

		/// <summary>
		/// The prefab is loaded under the UI root. The window component is then taken from the
		/// object that comes back.
		/// </summary>
		public static ConfirmationWindow Create()
		{
			return CreateUi(GameConstants.UI_ROOT_PATH, "WindowPrefab/FriendPushNotificationsConfirmationWindow", false).GetComponent<ConfirmationWindow>();
		}

		protected string message_text
		{
			set
			{
				SetLabelText(m_message_label, value);
			}
		}

		/// <summary>
		/// Both action setters look up the ActionCommandComponent that Awake adds to the button's
		/// parent object, so they depend on Awake having already run.
		/// </summary>
		public Action transmission_button_action
		{
			set
			{
				GetGameObject(GetParent(GetTransform(m_transmission_button_label))).GetComponent<ActionCommandComponent>().action = value;
			}
		}

		public Action back_button_action
		{
			set
			{
				GetGameObject(GetParent(GetTransform(m_back_button_label))).GetComponent<ActionCommandComponent>().action = value;
			}
		}

		/// <summary>
		/// The button objects are the parents of their label transforms. The components must be
		/// added here, before either action setter can find them.
		/// </summary>
		protected void Awake()
		{
			base.Awake();
			GetGameObject(GetParent(GetTransform(m_transmission_button_label))).AddComponent<ActionCommandComponent>();
			GetGameObject(GetParent(GetTransform(m_back_button_label))).AddComponent<ActionCommandComponent>();
			SetLabelText(m_title_label, GetString(StringTable.TableData.FRIEND_PUSH_NOTIFICATIONS_CONFIRMATION));
			SetLabelText(m_message_label, GetString(StringTable.TableData.FRIEND_PUSH_NOTIFICATIONS_CHECK_BEFORE_TRANSMISSION));
			SetLabelText(m_transmission_button_label, GetString(StringTable.TableData.FRIEND_PUSH_NOTIFICATIONS_TRANSMISSION));
			SetLabelText(m_back_button_label, GetString(StringTable.TableData.BACK));
		}

		/// <summary>
		/// Each name is followed by "、", so the separator also trails the last one: ["A", "B"]
		/// gives "A、B、". An empty array leaves the label empty.
		/// </summary>
		public void SetTargetNames(string[] names)
		{
			string joinedNames = string.Empty;
			for (int i = 0; i < names.Length; i++)
			{
				string targetName = names[i];
				joinedNames = Concat(joinedNames, targetName, "、");
			}
			SetLabelText(m_names_label, joinedNames);
		}

		public void SetTargetIDs(int[] ids)
		{
			string joinedIds = string.Empty;
			for (int i = 0; i < ids.Length; i++)
			{
				int id = ids[i];
				// Each ID goes through the localized ID format string before it is joined, with
				// the same trailing "、" as the names.
				joinedIds = Concat(joinedIds, Format(GetString(StringTable.TableData.FRIEND_PUSH_NOTIFICATIONS_CONFIRMATION_WINDOW_ID), id), "、");
			}
			SetLabelText(m_ids_label, joinedIds);
		}

		public void SetInputText(string text)
		{
			SetLabelText(m_input_text_label, text);
		}

		private void Start()
		{
			UpdateFocus();
		}

		/// <summary>
		/// Only objects that carry a ButtonCommandComponent do anything when clicked. All other
		/// clicked objects are ignored.
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if (IsNotEqual(command, null))
			{
				command.Execute();
			}
		}

		/// <summary>
		/// The back key is routed as a click on the back button's object, so it takes the same path
		/// as tapping that button.
		/// </summary>
		public override void OnBackKey()
		{
			ClickChild(this, GetGameObject(GetParent(GetTransform(m_back_button_label))));
		}

		/// <summary>
		/// The focus order runs from top to bottom: the scroll collider, then transmit, then back.
		/// Any earlier focus object is destroyed first, so only one focus chain exists at a time.
		/// </summary>
		private void UpdateFocus()
		{
			GameObject[] wrapObjs = new GameObject[3]
			{
				m_scroll_collider,
				GetGameObject(GetParent(GetTransform(m_transmission_button_label))),
				GetGameObject(GetParent(GetTransform(m_back_button_label)))
			};
			if (IsNotEqual(m_focus, null))
			{
				DestroyObject(GetGameObject(m_focus));
			}
			m_focus = CreateFocus(wrapObjs, UIFocusableComponent.OperationMode.Vertical, GetSelfGameObject(this));
		}

		internal static GameObject CreateUi(string a, string b, bool c)
		{
			return CommonApiBase.CreateUi(a, b, c);
		}

		internal static void SetLabelText(UILabel a, string b)
		{
			a.text = b;
		}

		internal static Transform GetTransform(Component a)
		{
			return a.transform;
		}

		internal static Transform GetParent(Transform a)
		{
			return a.parent;
		}

		internal static GameObject GetGameObject(Component a)
		{
			return a.gameObject;
		}

		internal static string GetString(StringTable.TableData a)
		{
			return StringTable.GetStringTable(a);
		}

		internal static string Concat(string a, string b, string c)
		{
			return a + b + c;
		}

		internal static string Format(string a, object b)
		{
			return string.Format(a, b);
		}

		internal static bool IsNotEqual(UnityEngine.Object a, UnityEngine.Object b)
		{
			return a != b;
		}

		internal static void ClickChild(UiPanelControl a, GameObject b)
		{
			a.OnChildClick(b);
		}

		internal static void DestroyObject(UnityEngine.Object a)
		{
			UnityEngine.Object.Destroy(a);
		}

		internal static GameObject GetSelfGameObject(Component a)
		{
			return a.gameObject;
		}

		internal static UIFocusableComponent CreateFocus(GameObject[] a, UIFocusableComponent.OperationMode b, GameObject c)
		{
			return UIFocusableComponent.CreateAndSetFocus(a, b, c);
		}
	}
}
