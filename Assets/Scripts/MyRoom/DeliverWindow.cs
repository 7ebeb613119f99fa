/*
 * Shows a confirmation panel for delivering several items and sends each delivery to an
 * IDeliverManager, one at a time. Callers create it with Create, then call SetDeliverManager,
 * SetDeliverItems and SetCancelButtonCommand before the deliver button can be used. The same
 * metadata array feeds both the bar list and the delivery loop. The keyboard focus group is
 * rebuilt whenever the list changes. After the last result window is closed, the panel ends
 * through the cancel command, which runs the caller's callback and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MyRoom
{

	public class DeliverWindow : UiPanelControl
	{
		[SerializeField]
		UILabel m_title_label;
		[SerializeField]
		UILabel m_message_label1;
		[SerializeField]
		UILabel m_message_label2;
		[SerializeField]
		UITextButton m_deliver_button;
		[SerializeField]
		UITextButton m_cancel_button;
		[SerializeField]
		BarListManager m_bar_list;

		/// <summary>
		/// Replaced on every UpdateFocus call, so at most one focus object exists for this panel.
		/// </summary>
		UIFocusableComponent m_focus;
		IDeliverManager m_deliver_manager;
		DeliverBar.BarMetaData[] m_meta_datas;

		public static DeliverWindow Create()
        {
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, nameof(DeliverWindow)).GetComponent<DeliverWindow>();
		}

		protected override void Awake()
		{
			base.Awake();

			m_title_label.text = StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_56_deliver_description);
			m_message_label1.text = StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_39);
			m_message_label2.text = StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_34_confirm_deliver);
			m_deliver_button.label_text = StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_41_deliver);
			m_deliver_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickDeliverButton;
			m_cancel_button.label_text = StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_cancel);
			// The cancel action is left empty here and is filled in by SetCancelButtonCommand.
			m_cancel_button.gameObject.AddComponent<ActionCommandComponent>();
			m_bar_list.list_chagne_event = UpdateFocus;
		}

		public void SetDeliverManager(IDeliverManager deliver_manager)
		{
			m_deliver_manager = deliver_manager;
		}

		public void SetDeliverItems(DeliverBar.BarMetaData[] meta_datas)
		{
			m_meta_datas = meta_datas;
			m_bar_list.meta_datas = meta_datas;
			UpdateFocus();
		}

		/// <summary>
		/// Wraps the caller's action so that both cancelling and finishing a delivery run it and
		/// then destroy the panel.
		/// </summary>
		public void SetCancelButtonCommand(System.Action dst)
		{
			m_cancel_button.GetComponent<ActionCommandComponent>().action = 
				() =>
				{
					dst();
					Destroy(this.gameObject);
				};
		}

		void Start()
		{
			UpdateFocus();
		}

		/// <summary>
		/// Destroys the old focus object before building a new one from the current bar entries and
		/// the two buttons, so focus never points at removed bars.
		/// </summary>
		void UpdateFocus()
		{
			if (m_focus != null)
            {
				Destroy(m_focus.gameObject);
            }
			m_focus =
				UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.OUTER, this.gameObject);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			List<GameObject> focusObjs = new List<GameObject>();
			focusObjs.AddRange(m_bar_list.GetFocusObjects());
			focusObjs.AddRange(new GameObject[]
			{
				m_deliver_button.gameObject,
				m_cancel_button.gameObject
			});
			return focusObjs.ToArray();
		}

		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if (command != null)
            {
				command.Execute();
			}
		}

		/// <summary>
		/// The back key acts exactly like pressing cancel.
		/// </summary>
		public override void OnBackKey()
		{
			OnChildClick(m_cancel_button.gameObject);
		}

		void ClickDeliverButton()
        {
			// Runs on CommonUtilBase, because the task deactivates this GameObject, and Unity
			// stops a MonoBehaviour's coroutines when its object is deactivated.
			CommonUtilBase.StartCoroutine(ClickDeliverButtonTask());
        }

		IEnumerator ClickDeliverButtonTask()
        {
			this.gameObject.SetActive(false);

			foreach(var meta_data in m_meta_datas)
            {
				// Entries with a count of zero or less are not sent.
				if (meta_data.deliver_count <= 0)
				{
					continue;
				}

				m_deliver_manager.item_id = meta_data.item_id;
				m_deliver_manager.item_amount = meta_data.deliver_count;

				// If the callback never reports SUCCESS, the failure message is shown.
				ServerApiResult result = ServerApiResult.INIT;
				yield return m_deliver_manager.DeliverStart(deliver_result =>
				{
					result = deliver_result;
				});

				string item_name = string.Empty;
				var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(meta_data.item_id);
				// When the item is not found, the message is formatted with an empty name.
				if (item != null)
				{
					item_name = ((ItemElementBase)item).jpName;
				}

				string ok = StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_41_deliver);
				string message = string.Format(StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_deliver_failed), item_name);
				if (result == ServerApiResult.SUCCESS)
				{
					message = string.Format(StringTable.GetStringTable((StringTable.TableData)StringTablePack.ui_deliver_succeeded), item_name);
				}

				OKWindowWithMultiMessage confirm_box = OKWindowWithMultiMessage.Create(() => { }, ok, message);

				// Unity reports a destroyed object as null, so this waits until the player closes
				// the result window before the next item.
				while (confirm_box != null)
				{
					yield return null;
				}
			}

			// Ends the panel through the cancel command.
			OnChildClick(m_cancel_button.gameObject);
        }
	}
}
