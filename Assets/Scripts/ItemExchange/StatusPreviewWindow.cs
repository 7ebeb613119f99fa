/*
 * Preview window for an exchange item that reuses the base status window and adds an OK button.
 * Create instantiates the prefab under the UI root; Awake then adds the command component that
 * SetOKButtonCommand later reads, so commands can only be set once Awake has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ItemExchange
{
	public class StatusPreviewWindow : CopperCoinGashaStatusWindow
	{
		[SerializeField] private UITextButton m_ok_button = null;

#pragma warning disable 0114
		public static new StatusPreviewWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ItemExchange/StatusPreviewWindow_Prefab")
				.GetComponent<StatusPreviewWindow>();
#pragma warning restore 0114
		}

		protected override void Awake()
		{
			base.Awake();

			// SetOKButtonCommand looks this component up on the button, so it must exist before
			// any command is set.
			m_ok_button.gameObject.AddComponent<ActionCommandComponent>();

			m_ok_button.label_text =
				StringTable.GetStringTable(StringTable.TableData.ST_DATA_GACHA_OK);
		}

		public override GameObject[] GetFocusObjects()
		{
			// Focus objects in a fixed order: preview and status buttons, the description panel's
			// objects, then OK and close.
			List<GameObject> objs = new List<GameObject>();
			objs.AddRange(new GameObject[] { this.preview_button , this.status_button });
			objs.AddRange(item_desc_panel.GetFocusObjList().ToArray());
			objs.AddRange(new GameObject[] { this.m_ok_button.gameObject , this.close_button });
			return objs.ToArray();
		}

		/// <summary>
		/// OKボタンのテキストを設定します。
		/// </summary>
		/// <param name="text">テキスト。</param>
		public void SetOKButtonText(string text)
		{
			this.m_ok_button.label_text = text;
		}

		/// <summary>
		/// CloseButtonのテキストを設定します。
		/// </summary>
		/// <param name="text">テキスト。</param>
		public void SetCloseButtonText(string text)
		{
			this.close_button_label_text = text;
		}

		/// <summary>
		/// OKボタンのコマンドを設定します。
		/// </summary>
		/// <param name="command">コマンド。</param>
		public void SetOKButtonCommand(Action command)
		{
			this.m_ok_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// CloseButtonのコマンドを設定します。
		/// </summary>
		/// <param name="command">コマンド。</param>
		public void SetCloseButtonCommand(Action command)
		{
			// Relies on the close button already carrying an ActionCommandComponent; this class
			// adds one only to the OK button.
			this.close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// OkButtonの有効フラグを変更します。
		/// </summary>
		/// <param name="enabled">有効フラグ。</param>
		public void SetOKButtonEnabled(bool enabled)
		{
			this.m_ok_button.is_enabled = enabled;
		}

		/// <summary>
		/// ウィンドウを削除します。
		/// </summary>
		public void Delete()
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
