/*
 * A selectable list bar for the guild-battle result screen. Assigning a BarMetaData through
 * MetaData fills the rank, name and core-kill labels and can switch the bar to a guild layout.
 * Selection recolours the background only when the metadata allowed it. A click goes to
 * onClickEvent when one is set, otherwise to BarBase.
 */
using UnityEngine;

namespace AsfGuildBattle
{
    public class ResultBar : BarBase
    {
        [SerializeField]
        private UILabel _rankLabel = null;

        [SerializeField]
        private UILabel _nameLabel = null;

        [SerializeField]
        private UILabel _coreKillLabel = null;

        [SerializeField]
        private UISprite _backGroundSprite = null;

        [SerializeField]
        private UISprite _frame1Sprite = null;

        [SerializeField]
        private UISprite _frame2Sprite = null;
        /// <summary>
        /// Payload read by the MetaData setter; the -1 defaults make the rank and core-kill labels
        /// render blank.
        /// </summary>
        public class BarMetaData
        {
            public int rank = -1;
            public int coreKill = -1;

            public string name = string.Empty;

            public EventPacketDefine.AsfGuildBattleGuildInfo[] guildData = null;

            public bool enableChange = false;
            public bool guildBarStyle = false;
        }

        private BarMetaData m_metaData = null;

        public override object MetaData
        {
            get {
                return m_metaData;
            }
            set {
                // The value must be a BarMetaData. enableChange is copied before anything else so
                // later selection changes respect it.
                m_metaData = (BarMetaData)value;

                enableChange = m_metaData.enableChange;

                // Guild style hides both frames and moves the name label; nothing here turns them
                // back on for a later non-guild assignment.
                if (m_metaData.guildBarStyle)
                {
                    SetGuildBarStyle();
                }

                // Rank shows only when positive: 3 prints "3", while 0 or the default -1 prints
                // nothing. Core kills are shown from 0 upward through the localized format, so 0
                // still prints and -1 leaves the label empty.
                rankLabel.text = (0 < m_metaData.rank) ? m_metaData.rank.ToString() : string.Empty;
                nameLabel.text = m_metaData.name;
                coreKillLabel.text = (0 <= m_metaData.coreKill) ? string.Format(StringTable.GetStringTable(StringTable.TableData.ASF_GUILD_BATTLE_BAR_CORE_COUNT_TEXT), m_metaData.coreKill) : string.Empty;
            }
        }

        private UILabel rankLabel
        {
            get {
                return _rankLabel;
            }
        }
        private UILabel nameLabel
        {
            get {
                return _nameLabel;
            }
        }
        private UILabel coreKillLabel
        {
            get {
                return _coreKillLabel;
            }
        }
        private UISprite backGroundSprite
        {
            get {
                return _backGroundSprite;
            }
        }
        private UISprite frame1Sprite
        {
            get
            {
                return _frame1Sprite;
            }
        }
        private UISprite frame2Sprite
        {
            get
            {
                return _frame2Sprite;
            }
        }

        private bool enableChange
        {
            get;
            set;
        }

        private bool isSelect
        {
            get;
            set;
        }
        public override bool IsSelected
        {
            get {
                return isSelect;
            }
            set {
                isSelect = value;

                // The flag is stored even when colouring is disabled, so IsSelected still reports
                // the selection.
                ChangeColor(isSelect);
            }
        }

        public System.Action<BarBase> onClickEvent
        {
            get;
            set;
        }

        protected override void OnClick()
        {
            // A set handler replaces the base click behaviour entirely.
            if (null != onClickEvent)
            {
                onClickEvent(this);
                return;
            }

            base.OnClick();
        }

        private void ChangeColor(bool isSelect)
        {
            // Bars whose metadata disabled changes keep their background untouched.
            if (false == enableChange)
            {
                return;
            }

            switch (isSelect)
            {
                case true:
                    backGroundSprite.spriteName = UIParameter.ASF_GUILD_BATTLE_SCORE_WINDOW_BUTTON_0;
                    // Selected bars use the first button sprite with a translucent green tint
                    // (alpha 80 of 255); all others get the second sprite at full opaque white.
                    backGroundSprite.color = new Color32(84, 255, 0, 80);
                    break;

                default:
                    backGroundSprite.spriteName = UIParameter.ASF_GUILD_BATTLE_SCORE_WINDOW_BUTTON_1;
                    backGroundSprite.color = new Color32(255, 255, 255, 255);
                    break;
            }
        }

        private void SetGuildBarStyle()
        {
            frame1Sprite.gameObject.SetActive(false);
            frame2Sprite.gameObject.SetActive(false);

            // Moves the name label to a fixed position for the guild layout.
            nameLabel.gameObject.transform.localPosition = new Vector3(-204, 1, -1);
        }
    }
}
