/*
 * Displays one row of the inspection ranking, showing rank, name, level and inspection score.
 * Assigning MetaData both stores the row data and rewrites all four labels, so it is the only way
 * a bar is filled. Awake and Start attach a UiComponentControl and link it to the nearest parent
 * UiPanelControl.
 */
namespace InspectionRanking
{
    using UnityEngine;
    public class InspectionRankingBar : BarBase
    {
        public override object MetaData
        {
            get { return this.m_meta_data; }
            // The cast requires an InspectionBarMetaData; any other object type throws. Ranks
            // outside 1 to 10000 show the RANKING_LIST_OVER text instead of a number: rank 0 or
            // 10001 shows that text, while rank 5 shows "5". Level is put into the MYSTERY_LEVEL
            // format string.
            set
            {
                this.m_meta_data = (InspectionBarMetaData) value;
				
                if (this.m_meta_data.ranking <= 0 || this.m_meta_data.ranking > 10000)
                    this.m_ranking_label.text = StringTable.GetStringTable(StringTable.TableData.RANKING_LIST_OVER);
                else
                    this.m_ranking_label.text = this.m_meta_data.ranking.ToString();
                this.m_name_label.text = this.m_meta_data.name;
                this.m_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MYSTERY_LEVEL), this.m_meta_data.level);
                this.m_inspection_label.text = this.m_meta_data.inspection.ToString();
            }
        }

        [SerializeField]
        private UILabel m_ranking_label;
        [SerializeField]
        private UILabel m_name_label;
        [SerializeField]
        private UILabel m_level_label;
        [SerializeField]
        private UILabel m_inspection_label;
        private InspectionBarMetaData m_meta_data;

        /// <summary>
        /// Row data for one bar. Fields that a constructor does not take keep their default, for
        /// example level stays 0 with the three- and four-argument constructors.
        /// </summary>
        public class InspectionBarMetaData
        {
            public int ranking;
            public int id;
            public string name;
            public int level;
            public int inspection;

            public InspectionBarMetaData()
            {

            }

            /// <summary>
            /// id stays 0 here, so a bar built this way carries no character number.
            /// </summary>
            public InspectionBarMetaData(int ranking, string name, int inspection)
            {
                this.ranking = ranking;                
                this.name = name;
                this.inspection = inspection;
            }

			public InspectionBarMetaData(int ranking, int id, string name, int inspection)
            {
				this.ranking = ranking;
				this.id = id;
                this.name = name;
                this.inspection = inspection;
            }

			public InspectionBarMetaData(int ranking, int id, string name, int level, int inspection)
			{
				this.ranking = ranking;
				this.id = id;
				this.name = name;
				this.level = level;
				this.inspection = inspection;
			}
        }

        /// <summary>
        /// Adds the component only when it is absent, so Start can always fetch it without a null
        /// result.
        /// </summary>
        private void Awake()
        {
            if (this.gameObject.GetComponent<UiComponentControl>() == null)
                this.gameObject.AddComponent<UiComponentControl>();
        }

        /// <summary>
        /// Runs after Awake so the bar's parents are in place when the enclosing panel is looked
        /// up.
        /// </summary>
        private void Start()
        {
            this.gameObject.GetComponent<UiComponentControl>().panelControll = NGUITools.FindInParents<UiPanelControl>(this.gameObject);
        }
    }
}
