/*
 * Shows the outcome of a recycle point conversion. Create builds the panel from the prefab under
 * the UI root and writes the held point total and the message into it. Awake fills the fixed
 * labels from the string table and makes the OK button the focus target. Clicking OK or pressing
 * back destroys the whole panel.
 */
using UnityEngine;

namespace RecyclePoint {
    public class RecyclePointConvertResultMenu : UiPanelControl
    {
        [SerializeField]
        private UILabel titleTextLabel = default;
        [SerializeField]
        private UILabel convertTextLabel = default;
        [SerializeField]
        private UILabel possessionPointTextLabel = default;
        [SerializeField]
        private UILabel possessionPointNumLabel = default;
        [SerializeField]
        private UILabel possessionPointUnitTextLabel = default;
        [SerializeField]
        private UILabel okButtonLabel = default;
        [SerializeField]
        private GameObject okButton = default;

        private UIFocusableComponent focus;

        /// <summary>
        /// Returns the panel's GameObject rather than the script. If the created object lacks this
        /// component, GetComponent gives null and the next line throws.
        /// </summary>
        public static GameObject Create(int possessionPoint, string message)
        {
            GameObject cachedObj = CommonApiBase.CreateUi(
                GameConstants.UI_ROOT_PATH,
                "RecyclePointConvertResultMenu"
            );
            RecyclePointConvertResultMenu script =
                cachedObj.GetComponent<RecyclePointConvertResultMenu>();
            script.SetPossessionPoint(possessionPoint);
            script.convertTextLabel.text = message;
            return cachedObj;
        }

        protected override void Awake()
        {
            base.Awake();

            // Only fixed, per-language text is set here. The per-result values are written later
            // by Create.
            SetText();
            SetFocus();
        }

        /// <summary>
        /// テキストセット
        /// </summary>
        private void SetText()
        {
            titleTextLabel.text = StringTable.GetStringTable(
                StringTable.TableData.UI_RECYCLE_POINT_TITLE
            );
            possessionPointTextLabel.text = StringTable.GetStringTable(
                StringTable.TableData.UI_RECYCLE_POINT_POSSESSION_POINT
            );
            possessionPointUnitTextLabel.text = StringTable.GetStringTable(
                StringTable.TableData.UI_RECYCLE_POINT_POSSESSION_UNIT
            );
            okButtonLabel.text = StringTable.GetStringTable(
                StringTable.TableData.UI_BUTTON_OK
            );
        }

        /// <summary>
        /// 保有ポイントの数値設定
        /// </summary>
        /// <param name="possessionPoint">保有ポイント</param>
        private void SetPossessionPoint(int possessionPoint)
        {
            // The "{0}" format gives the bare integer with no digit grouping, so 12500 shows as
            // "12500".
            possessionPointNumLabel.text = string.Format(
                "{0}", possessionPoint
            );
        }

        public override void OnChildClick(GameObject component)
        {
            // The match is on the GameObject name, so renaming the button in the prefab stops it
            // from closing the panel. Clicks on any other child are ignored.
            if (component.name == "OkButton")
            {
                Destroy(gameObject);
            }
        }

        public override void OnBackKey()
        {
            // Back closes the panel just as OK does.
            Destroy(gameObject);
        }

        /// <summary>
        /// ファーカス設定
        /// </summary>
        private void SetFocus()
        {
             focus = UIFocusableComponent.CreateAndSetFocus(
                GetFocusObjList().ToArray(),
                UIFocusableComponent.OperationMode.TRIGGER,
                gameObject
            );
        }

        /// <summary>
        /// ボタンのリスト作成
        /// </summary>
        private System.Collections.Generic.List<GameObject> GetFocusObjList()
        {
            // The list holds only okButton, so focus cannot move to any other element.
            System.Collections.Generic.List<GameObject> focusObjs =
                new System.Collections.Generic.List<GameObject>();
            focusObjs.Add(okButton);
            return focusObjs;
        }
    }
}
