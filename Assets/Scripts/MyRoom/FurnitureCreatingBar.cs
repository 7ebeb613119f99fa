/*
 * Shows one furniture crafting job as a list bar. Setting MetaData fills the name from recipe
 * data, and each frame Update counts down to the job's finish time. When that time is reached, the
 * bar switches once to a red finished state and disables itself, which ends the countdown.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class FurnitureCreatingBar : BarBase
	{
		[SerializeField]
		private UILabel m_name_label;

		[SerializeField]
		private UILabel m_state_label;

		[SerializeField]
		private UISprite m_hourglassSprite;

		/// <summary>
		/// Null until MetaData is set, and Update does nothing while it is null.
		/// </summary>
		private FurnitureCreatingBar.BarMetaData m_meta_data;

		public FurnitureCreatingBar()
		{
		}

		public override object MetaData
		{
			get
			{
				return this.m_meta_data;
			}
			set
			{
				// The value must be a BarMetaData or the cast throws; an unknown recipe_id leaves
				// the name label unchanged.
				this.m_meta_data = (FurnitureCreatingBar.BarMetaData)value;
				MyRoomRecipeElement myRoomRecipeElement = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find(this.m_meta_data.recipe_id);

				if (myRoomRecipeElement != null)
				{
					this.m_name_label.text = myRoomRecipeElement.create_item_name;
				}
			}
		}

		private void Update()
		{
			if (this.m_meta_data == null)
			{
				return;
			}

			// One minute is added so the shown minutes round up: 1h29m30s remaining becomes
			// 1h30m30s and is shown as 1 and 30. The span exceeds 60 seconds exactly while time
			// remains, matching is_finished, and the hour count from TotalHours can exceed 23.
			TimeSpan time_span = this.m_meta_data.finish_time - System.DateTime.Now + new TimeSpan(0, 1, 0);
			if (time_span.TotalSeconds > 60.0)
			{
				this.m_state_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5084), (int)time_span.TotalHours, time_span.Minutes);
				return;
			}

			this.m_state_label.color = Color.red;
			this.m_state_label.text = StringTable.GetStringTable((StringTable.TableData)5098);
			this.m_hourglassSprite.enabled = false;
			this.m_name_label.gameObject.transform.SetLocalPosX(0f);
			this.m_state_label.gameObject.transform.SetLocalPosX(0f);
			// Disabling the component stops Update, so the finished layout is applied only once.
			base.enabled = false;
		}

		public class BarMetaData
		{
			public int frame_index;

			public int recipe_id;

			public DateTime finish_time;

			public BarMetaData()
			{
			}

			public BarMetaData(int frame_index, int recipe_id, DateTime finish_time)
			{
				this.frame_index = frame_index;
				this.recipe_id = recipe_id;
				this.finish_time = finish_time;
			}

			public bool is_finished
			{
				get
				{
					return (this.finish_time - DateTime.Now).TotalSeconds <= 0.0;
				}
			}
		}
	}
}
