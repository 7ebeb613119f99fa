using System.Collections.Generic;

namespace Game.UI.QuestMenu
{
	/// <summary>
	/// One entry of the quest list menu: a quest (accepted or not), a map quest recruitment, a
	/// genre that groups quests, or the empty placeholder. QuestBar shows it. Lists sort quests by their number.
	/// </summary>
	public class QuestListMenuItem : System.IComparable<QuestListMenuItem>
	{
		public QuestUtilInfo.OrderCategory OrderCategory { get; private set; }
		/// <summary>The quest; null for a genre entry and for the empty entry.</summary>
		public QuestElement QuestElement { get; private set; }
		public QuestAcceptInfo? QuestAcceptInfo { get; private set; }
		/// <summary>Progress in percent; null when the quest is not accepted.</summary>
		public int? Progress { get; private set; }
		/// <summary>The recruitment of a map quest entry.</summary>
		public PvpRoomInfo? RoomInfo { get; private set; }
		public RoutineCampaignElement CampaignElement { get; private set; }
		/// <summary>The quests of a genre entry; null for other entries.</summary>
		public List<QuestListMenuItem> Children { get; private set; }
		/// <summary>Text of the bar.</summary>
		public string Title { get; private set; }

		/// <summary>A campaign applies to the quest, or to any quest of a genre.</summary>
		public bool HasCampaign
		{
			get
			{
				if (CampaignElement != null)
				{
					return true;
				}
				return Children != null && Children.Exists(child => child.HasCampaign);
			}
		}

		private QuestListMenuItem(QuestUtilInfo.OrderCategory category)
		{
			OrderCategory = category;
			Title = string.Empty;
		}

		public static QuestListMenuItem CreateForNormalQuest(QuestUtilInfo.OrderCategory category, QuestElement quest, RoutineCampaignElement campaignElement, QuestAcceptInfo? acceptInfo, int? progress)
		{
			QuestListMenuItem item = new QuestListMenuItem(category);
			item.QuestElement = quest;
			item.CampaignElement = campaignElement;
			item.QuestAcceptInfo = acceptInfo;
			item.Progress = progress;
			item.Title = QuestUtil.ConvertQuestSimpleString(quest, category, acceptInfo, progress, null);
			return item;
		}

		public static QuestListMenuItem CreateForMapQuest(QuestUtilInfo.OrderCategory category, QuestElement quest, RoutineCampaignElement campaignElement, PvpRoomInfo roomInfo)
		{
			QuestListMenuItem item = new QuestListMenuItem(category);
			item.QuestElement = quest;
			item.CampaignElement = campaignElement;
			item.RoomInfo = roomInfo;
			item.Title = QuestUtil.ConvertQuestSimpleString(quest, category, null, null, roomInfo);
			return item;
		}

		/// <summary>A genre entry; its title is the genre shared by the quests it holds.</summary>
		public static QuestListMenuItem CreateForGenre(QuestUtilInfo.OrderCategory category, List<QuestListMenuItem> children)
		{
			QuestListMenuItem item = new QuestListMenuItem(category);
			item.Children = new List<QuestListMenuItem>(children);
			if (children.Count > 0 && children[0].QuestElement != null)
			{
				item.Title = System.Convert.ToString(children[0].QuestElement.genre);
			}
			return item;
		}

		/// <summary>The placeholder shown when a list has no quest.</summary>
		public static QuestListMenuItem CreateForEmpty(QuestUtilInfo.OrderCategory category)
		{
			return new QuestListMenuItem(category);
		}

		public int CompareTo(QuestListMenuItem other)
		{
			return (QuestElement != null ? QuestElement.quest_id : 0).CompareTo(other.QuestElement != null ? other.QuestElement.quest_id : 0);
		}
	}
}
