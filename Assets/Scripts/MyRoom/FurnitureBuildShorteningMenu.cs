/*
 * Drives the furniture build shortening window. Write-only properties push texts, colors and
 * counter limits into serialized UI widgets. Action properties register what runs on the use
 * button, the back button, the back key, counter changes and every frame. The panel holds no
 * shortening logic of its own: its owner assigns the callbacks and refreshes the labels, and a
 * callback left null is skipped when its event arrives. Buttons are told apart by the clicked
 * child's GameObject name.
 */
using System;
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 家具ビルド短縮ウィンドウ
    /// </summary>
    public class FurnitureBuildShorteningMenu : UiPanelControl
    {
        #region Serialize fields

        [SerializeField] private UILabel titleLabel;
        [SerializeField] private UILabel msgLabel;
        [SerializeField] private UILabel possessionTextLabel;
        [SerializeField] private UILabel possessionNumLabel;
        [SerializeField] private UILabel useTextLabel;
        [SerializeField] private UILabel useNumLabel;
        [SerializeField] private UILabel beforNameLabel;
        [SerializeField] private UILabel beforTimeLabel;
        [SerializeField] private UILabel afterNameLabel;
        [SerializeField] private UILabel afterTimeLabel;
        [SerializeField] private UILabel useButtonLabel;
        [SerializeField] private UILabel cancelButtonLabel;
        [SerializeField] private CountUpDown countInput;

        #endregion

        /// <summary>
        /// Callbacks supplied by the owner through the setter properties below; each stays null
        /// until assigned.
        /// </summary>
        private Action clickBackExec;
        private Action clickUseExec;
        private Action clickBackKeyExec;
        private Action _updateExec;

        /// <summary>
        /// Set in the inspector like the labels, and changed through useButtonColliderEnable and
        /// useButtonColor.
        /// </summary>
        [SerializeField] private Collider useButtonCollider;
        [SerializeField] private UISprite useButtonSprite;

        #region Public properties

        /// <summary>
        /// タイトルラベルテキスト
        /// </summary>
        public string titleLabelText
        {
            set { titleLabel.text = value; }
        }

        /// <summary>
        /// メッセージラベルテキスト
        /// </summary>
        public string msgLabelText
        {
            set { msgLabel.text = value; }
        }

        /// <summary>
        /// 所持テキストラベルテキスト
        /// </summary>
        public string possessionTextLabelText
        {
            set { possessionTextLabel.text = value; }
        }

        /// <summary>
        /// 所持数ラベルテキスト
        /// </summary>
        public string possessionNumLabelText
        {
            set { possessionNumLabel.text = value; }
        }

        /// <summary>
        /// 使用テキストラベルテキスト
        /// </summary>
        public string useTextLabelText
        {
            set { useTextLabel.text = value; }
        }

        /// <summary>
        /// 使用数テキストラベルテキスト
        /// </summary>
        public string useNumLabelText
        {
            set { useNumLabel.text = value; }
        }

        /// <summary>
        /// 以前の表示テキストラベルテキスト
        /// </summary>
        public string beforNameLabelText
        {
            set { beforNameLabel.text = value; }
        }

        /// <summary>
        /// 以前の時間テキストラベルテキスト
        /// </summary>
        public string beforTimeLabelText
        {
            set { beforTimeLabel.text = value; }
        }

        /// <summary>
        /// 以後の表示テキストラベルテキスト
        /// </summary>
        public string afterNameLabelText
        {
            set { afterNameLabel.text = value; }
        }

        /// <summary>
        /// 以後の時間テキストラベルテキスト
        /// </summary>
        public string afterTimeLabelText
        {
            set { afterTimeLabel.text = value; }
        }

        /// <summary>
        /// 使用ボタンラベルテキスト
        /// </summary>
        public string useButtonLabelText
        {
            set { useButtonLabel.text = value; }
        }

        /// <summary>
        /// Tints the use button's label text, separately from useButtonColor, which tints its
        /// sprite.
        /// </summary>
        public Color useButtonTextColor
        {
            set { useButtonLabel.color = value; }
        }

        /// <summary>
        /// キャンセルボタンラベルテキスト
        /// </summary>
        public string cancelButtonLabelText
        {
            set { cancelButtonLabel.text = value; }
        }

        /// <summary>
        /// カウントの現在値
        /// </summary>
        public int countNowValue
        {
            get { return countInput.now_value; }
            // Reads and writes the CountUpDown's now_value directly, with no copy kept in this
            // panel.
            set { countInput.now_value = value; }
        }

        /// <summary>
        /// カウントの最大値
        /// </summary>
        public int countMaxValue
        {
            // Only sets the counter's max; this setter does not clamp countNowValue to the new
            // limit.
            set { countInput.max = value; }
        }

        /// <summary>
        /// 戻る押下時に実行するアクション
        /// </summary>
        public Action ClickBackExec
        {
            set { clickBackExec = value; }
        }

        /// <summary>
        /// 使用ボタン押下時に実行するアクション
        /// </summary>
        public Action ClickUseExec
        {
            set { clickUseExec = value; }
        }

        /// <summary>
        /// 戻るキー押下時に実行するアクション
        /// </summary>
        public Action ClickBackKey
        {
            set { clickBackKeyExec = value; }
        }

        /// <summary>
        /// クリック時の更新で実行する
        /// </summary>
        public Action<int> CountUpdateExec
        {
            // Assigns the counter's call_back directly, replacing any earlier callback; the int it
            // receives comes from CountUpDown.
            set { countInput.call_back = value; }
        }

        /// <summary>
        /// 更新で実行する処理
        /// </summary>
        public Action updateExec
        {
            set { _updateExec = value; }
        }

        /// <summary>
        /// 使用ボタンコライダー有効設定
        /// </summary>
        public bool useButtonColliderEnable
        {
            // Disabling the collider keeps clicks from hitting the use button, while the color
            // setters only change how it looks.
            set { useButtonCollider.enabled = value; }
        }

        /// <summary>
        /// 使用ボタンカラー
        /// </summary>
        public Color useButtonColor
        {
            set { useButtonSprite.color = value; }
        }

        #endregion

        /// <summary>
        /// Awake message
        /// </summary>
        protected override void Awake()
        {
            // Adds nothing to the base panel's Awake, which still has to run.
            base.Awake();
        }

        /// <summary>
        /// Update message
        /// </summary>
        void Update()
        {
            // Unity calls Update each frame while the component is enabled; the owner's per-frame
            // action runs here, and nothing happens until one is set.
            if (_updateExec == null) return;
            _updateExec();
        }

        /// <summary>
        /// バックキー処理
        /// </summary>
        public override void OnBackKey()
        {
            // Back-key presses do nothing while no back-key action is assigned.
            if (clickBackKeyExec == null) return;
            clickBackKeyExec();
        }

        /// <summary>
        /// 子が押下された時の処理
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            // Matching is by the clicked object's name, so renaming the button objects without
            // updating the ButtonName constants stops these branches from firing.
            var name = component.name;

            if (name == ButtonName.USE_BUTTON)
            {
                if (clickUseExec == null) return;
                clickUseExec();
            }

            if (name == ButtonName.BACK_BUTTON)
            {
                if (clickBackExec == null) return;
                clickBackExec();
            }
        }
    }
}
