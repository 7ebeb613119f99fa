/*
 * Shows the window that reports a finished furniture creation. Awake attaches a window-changing
 * command to the OK button, and SetWindowFactory then gives that command its factory, so Awake
 * must run first. SetFurniture fills in the message, name, icon and status preview for a furniture
 * id. Start sets the fixed texts and builds keyboard or pad focus over the OK button and the
 * preview. It also starts a congratulation effect. Clicks on child buttons run their
 * ButtonCommandComponent, and the back key runs the OK button's command directly.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom
{
	/// <summary>
	/// UMCreateCompliteWindow.
	/// </summary>
	public class CreateCompliteWindow : UiPanelControl
	{
		/// <summary>
		/// The k resource path.
		/// </summary>
		public static readonly string kResourcePath = "GUILD_ROOM/UMCreateCompliteWindow";

		[SerializeField]
		private UILabel m_title_label;

		[SerializeField]
		private UILabel m_message_label1;

		[SerializeField]
		private UILabel m_item_name_label;

		[SerializeField]
		private UISprite m_icon_sprite;

		[SerializeField]
		private UILabel m_message_label2;

		[SerializeField]
		private UILabel m_ok_button_label;

		[SerializeField]
		private StatusPreviewUI m_status_preview;

		private UIFocusableComponent m_focus;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// The command sits on the label's parent, which is the button object. It is given this
			// window's GameObject and a fixed value.
			this.m_ok_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 19);
		}

		/// <summary>
		/// Sets the window factory.
		/// </summary>
		/// <param name="factory">Factory.</param>
		public void SetWindowFactory(IWindowFactory factory)
		{
			// This fetches the component added in Awake. If Awake has not run yet, GetComponent
			// returns null and the assignment throws.
			this.m_ok_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		/// <summary>
		/// Sets the furniture.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void SetFurniture(int id)
		{
			FurnitureElement furniture = GlobalResources.GLOBAL_RESOURCES.furnitureData.Find(id);
			// If the id is not in the furniture data, the labels and icon keep their prefab
			// content. The status preview below is still built from the id.
			if (furniture != null) {
				this.m_message_label1.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_CREATE_COMPLITE_MESSAGE1), furniture.name);
				this.m_item_name_label.text = furniture.name;
				AtlasResources.inst.SetItemSpriteAtlas(this.m_icon_sprite, furniture.icon_name);
			}
			FurnitureStatusPreveiwInfo info = new FurnitureStatusPreveiwInfo(id);
			this.m_status_preview.SetInfo(info);
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			// The OK button is given a reference to this panel through UiComponentControl. Here,
			// in Start, is where that link is made.
			this.m_ok_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_title_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_CREATE_COMPLITE_TITLE);
			this.m_message_label2.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_CREATE_COMPLITE_MESSAGE2);
			this.m_ok_button_label.text = StringTable.GetStringTable(StringTable.TableData.COM_OK);
			// Focus is built after the status preview has its info, so the preview's focus objects
			// are included.
			this.UpdateFocusObjects();
			UIEffect effect = UIEffect.Create();
			effect.transform.parent = this.transform;
			effect.AddEffect(delegate(EffectController result) {
				// Turning off autoDestroy keeps the effect after it plays. It is parented to the
				// window, so it goes away when the window is destroyed.
				result.autoDestroy = false;
			}, "UMCongratulations", 0f, 0f);
		}

		/// <summary>
		/// Raises the child click event.
		/// </summary>
		/// <param name="component">Component.</param>
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = (ButtonCommandComponent)component.GetComponent<ButtonCommandComponent>();
			if (null != command) {
				command.Execute();
			}
		}

		/// <summary>
		/// Raises the back key event.
		/// </summary>
		public override void OnBackKey()
		{
			// The OK button must carry a ButtonCommandComponent. Otherwise GetComponent returns
			// null and Execute throws.
			this.m_ok_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}

		/// <summary>
		/// Updates the focus objects.
		/// </summary>
		private void UpdateFocusObjects()
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(this.m_ok_button_label.transform.parent.gameObject);
			list.AddRange(this.m_status_preview.GetFocusObjects());
			if (null != this.m_focus) {
				// DestroyImmediate removes the old focus object at once, so it never coexists with
				// the new one created on the next line.
				GameObject.DestroyImmediate(this.m_focus.gameObject);
			}
			// The focus order is the OK button first, then the preview's focus objects.
			this.m_focus = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.CROSS, this.gameObject);
		}
	}
}
