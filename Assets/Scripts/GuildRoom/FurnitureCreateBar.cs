/*
 * Shows one furniture production slot as a bar whose look depends on the slot's situation. Setting
 * MetaData stores the situation and picks a state. An unopened slot shows only the extension bar.
 * Recipe id 0 shows expansion-part text. A slot whose finish time has passed shows the finished
 * text. A slot still in production caches its recipe's create time. Update then runs each frame
 * while the time sprite is visible, writing the remaining time and the gauge fill until the time
 * runs out.
 */
using System;
using UnityEngine;
namespace GuildRoom
{
public class FurnitureCreateBar : BarBase {

		//ファイルパス
		public static readonly string kResourcePath = "GuildRoom/FurnitureCreateBar";

		[SerializeField]
		private UILabel					m_name_label		= null;				// 名称表示ラベル
		[SerializeField]
		private UISprite				m_time_back_sprite	= null;				// 時間表示背景スプライト
		[SerializeField]
		private UIFilledSprite			m_time_sprite		= null;				// 時間表示スプライト

		[SerializeField]
		private UILabel					m_extension_name_label = null;			// 拡張部品
		[SerializeField]
		private GameObject				m_create_bar = null;			// 中身が埋まってるバー
		[SerializeField]
		private GameObject				m_extension_bar = null;			// 空バー

		private BarMetaData				m_meta_data			= null;				// メタデータ
		private float					m_create_time		= 0f;				// 作成時間（時間単位）

		protected string name_label_text		{set{this.m_name_label.text					 = value;}}
		/// <summary>
		/// Null-tolerant setter so subclasses can hide the gauge sprites even when none are
		/// assigned.
		/// </summary>
		protected bool time_back_sprite_active {set{if(this.m_time_back_sprite == null)	{return;}this.m_time_back_sprite.gameObject.SetActive(value);}}
		protected bool time_sprite_active		{set{if(this.m_time_sprite == null)		{return;}this.m_time_sprite.gameObject.SetActive(value);}}
		protected string extension_name_label_text	{set{this.m_extension_name_label.text	 = value;}}
		protected bool create_bar_active	{set{this.m_create_bar.SetActive( value );}}
		protected bool extension_bar_active	{set{this.m_extension_bar.SetActive( value );}}
		protected GameObject nameLabelObj => this.m_name_label.gameObject;
		protected BarMetaData meta_data			{get{return this.m_meta_data;}set{this.m_meta_data = value;}}

		protected virtual void Start()
		{
			// 拡張部品の表示を切り替える
			this.m_extension_name_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_FURNITURE_EXTENSION_TEXT);
		}

		public override object MetaData
		{
			get
			{
				return this.m_meta_data;
			}
			set
			{
				this.m_meta_data = value as BarMetaData;

				// Only open slots get time, name and gauge handling; an unopened slot skips
				// straight to the bar switching at the end.
				if (this.m_meta_data.situation.is_open)
				{
					// 時間の更新で表示情報を切り替える
					this.m_time_back_sprite.gameObject.SetActive(this.m_meta_data.situation.finish_time > DateTime.Now);
					this.m_time_sprite.gameObject.SetActive(this.m_time_back_sprite.gameObject.activeSelf);

					if (this.m_meta_data.situation.recipe_id == 0)	// 拡張部品
					{
						this.m_name_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_FURNITURE_CREATE_BAR_TEXT_4);
					}
					else if (!this.m_time_sprite.gameObject.activeSelf)	// 作成済み
					{
						this.m_name_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_FURNITURE_CREATE_BAR_TEXT_6);
					}
					else
					{
						GuildRoomHouseRecipeElement recipe_element = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseRecipeData.Find(this.m_meta_data.situation.recipe_id);
						// When no recipe matches, m_create_time keeps whatever value it held
						// before.
						if (recipe_element != null)
						{
							// Update divides remaining TotalMinutes by this value, so a
							// create_time of 2 becomes 120 and 30 minutes left gives a fill of
							// 30/120 = 0.25.
							this.m_create_time = (float)recipe_element.create_time * 60f;	// 時間をmain用に変換する
						}
					}
				}

				this.create_bar_active = this.m_meta_data.situation.is_open;
				// Must run after the line above because it reads create_bar's activeSelf, making
				// the extension bar visible exactly when the slot is not open.
				this.extension_bar_active = !this.m_create_bar.activeSelf;
			}
		}
		
		protected virtual void Update()
		{
			if (this.m_meta_data == null) {return;}
			// Once the countdown ends the time sprite is hidden, so this check stops all later
			// per-frame work.
			if (!this.m_time_sprite.gameObject.activeSelf) {return;}

			TimeSpan remain_time = (TimeSpan)(this.m_meta_data.situation.finish_time - DateTime.Now);
			if (remain_time.TotalMinutes > 0)	// 時間を更新する
			{
				// Example: 1 h 30 min 5 s left prints (int)TotalHours 1, Minutes 30, Seconds 5.
				this.m_name_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_CREATE_WINDOW_TEXT_3), (int)remain_time.TotalHours, remain_time.Minutes, remain_time.Seconds);
				
				this.m_time_sprite.fillAmount = (float)remain_time.TotalMinutes / this.m_create_time;	// 時間を割合に変換する
			}
			else
			{
				// Expired: hide both gauge sprites, show the finished text and reset the cached
				// time.
				this.m_time_back_sprite.gameObject.SetActive(false);
				this.m_time_sprite.gameObject.SetActive(false);
				this.m_name_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_FURNITURE_CREATE_BAR_TEXT_6);
				this.m_create_time = 0f;
			}
		}


		public class BarMetaData
		{
			public ProductionSituation situation = null;	// 作成状況
		}

	}

}// namespace GuildRoom
