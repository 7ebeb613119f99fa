/*
 * Shows a confirmation dialog for spending JEXP on a skill boost, and reports the player's choice
 * through a single callback. Create instantiates the dialog prefab under the UI root. Awake then
 * installs a do-nothing callback and fills the fixed texts, so callers assign dstResult and call
 * SetJexp and SetSkillBoostEffectTime to fill the variable parts. SetJexp also builds the focus
 * list, so focus navigation only exists after it runs. Use, cancel and the Back key each invoke
 * dstResult once and then destroy the dialog object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SkillBoost
{
    public class SkillBoostConfirmUseMenu : UiPanelControl
    {
        /// <summary>ダイアログタイトル</summary>
        [SerializeField] UILabel titleLabel;
        /// <summary>ダイアログメッセージ</summary>
        [SerializeField] UILabel messageLabel;
        /// <summary>所持JEXPテキスト</summary>
        [SerializeField] UILabel possessionJexpTextLabel;
        /// <summary>所持JEXP</summary>
        [SerializeField] UILabel possessionJexpLabel;
        /// <summary>確認メッセージ(JEXP使用により、スキルブーストの効果を）</summary>
        [SerializeField] UILabel comfirmMassageLabel;

        /// <summary>利用ボタンテキスト</summary>
        [SerializeField] UILabel useButtonLabel;
        /// <summary>利用ボタン</summary>
        [SerializeField] GameObject useButton;
        /// <summary>利用ボタンスプライト</summary>
        [SerializeField] UISprite useButtonSprite;
        /// <summary>利用ボタンコライダー</summary>
        [SerializeField] Collider useButtonCollider;

        /// <summary>キャンセルボタン</summary>
        [SerializeField] GameObject cancelButton;
        /// <summary>キャンセルボタンテキスト</summary>
        [SerializeField] UILabel cancelButtonLabel;

        /// <summary>フォーカスコンポーネント</summary>
        private UIFocusableComponent focusCom;

        /// <summary>
        /// Receives true when the use button is pressed and false on cancel or the Back key;
        /// outside code can only assign it, since the getter is protected.
        /// </summary>
        public Action<bool> dstResult
        {
            protected get;
            set;
        }

        #region 生成
        public static SkillBoostConfirmUseMenu Create()
        {
            var obj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, UIConstants.CONFIRM_DIALOG_SKILLBOOST_PATH );

            SkillBoostConfirmUseMenu uiComponent = obj.GetComponent<SkillBoostConfirmUseMenu>();
            return uiComponent;
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();
            // Because of this no-op default, ClickUse and ClickCancel can call the callback
            // without a null check even if the caller never assigns one.
            dstResult = res =>
            {
            };
            SetText();
        }

        /// <summary>
        /// マスターテキストセット
        /// </summary>
        private void SetText()
        {
            titleLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_07);
            useButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_08);
            cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_03);
            possessionJexpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_27);
        }

        /// <summary>
        /// JEXP値セット
        /// </summary>
        public void SetJexp(int needJexp,int possessionJexp)
        {
            possessionJexpLabel.text = possessionJexp.ToString();
            // The needed amount fills the format string's first placeholder.
            comfirmMassageLabel.text  = string.Format(StringTable.GetStringTable(StringTable.TableData.STATUS_21),needJexp);

            // Equal amounts count as affordable: needing 100 with 100 held gives true, while
            // needing 101 gives false.
            var canUse = needJexp <= possessionJexp ? true : false;

            //所持JEXPが足りない場合は文字色を赤く
            possessionJexpLabel.color = canUse == true ? Color.white : Color.red;

            //使用できない時は、使用ボタンを暗くする
            useButtonSprite.color = canUse == true ? Color.white :Color.grey;
            useButtonLabel.color = canUse == true ? Color.white : Color.grey;

            //使用できない時はコライダーをオフに
            useButtonCollider.enabled = canUse;

            //ボタンのフォーカスをセット.
            this.SetFocus();
        }

        /// <summary>
        /// スキルブーストのエフェクト時間とクールタイム秒数設定
        /// </summary>
        public void SetSkillBoostEffectTime(int effectTime , int coolTime)
        {
            // effectTime fills the first placeholder and coolTime the second.
            messageLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STATUS_22),effectTime,coolTime);
        }

        /// <summary>
        /// 子要素が押された.
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            ClickTask(component);
        }

        /// <summary>
        /// クリック時の処理振り分け.
        /// </summary>
        private void ClickTask(GameObject button)
        {
            string name = button.name;
            // Matching is by GameObject name, so the prefab's buttons must be named exactly
            // cancelButton and useButton; a click on any other child does nothing.
            if (name == "cancelButton")
            {
                ClickCancel();
            }
            if (name == "useButton")
            {
                ClickUse();
            }
        }

        /// <summary>
        /// Backキー
        /// </summary>
        public override void OnBackKey()
        {
            ClickCancel();
        }

        /// <summary>
        /// キャンセルが押された.
        /// </summary>
        private void ClickCancel()
        {
            dstResult(false);
            // Unity's overloaded null comparison is true once the object has been destroyed, so if
            // the callback already destroyed this dialog, the second Destroy is skipped.
            if(this != null)
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 使用が押された.
        /// </summary>
        private void ClickUse()
        {
            dstResult(true);
            if(this != null)
            {
                Destroy(this.gameObject);
            }
        }

        private void SetFocus()
        {
            // Navigation is vertical over the list from GetFocusObjList, and the focus component
            // is tied to this dialog's GameObject.
            focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.VERTICAL , this.gameObject);
            //キャンセルボタンをセット.
            focusCom.SetCancelButtonChange(cancelButton);
        }

        private List<GameObject> GetFocusObjList()
        {
            var focusObjs = new List<GameObject>();
            // The list order is the vertical focus order: the use button first, then cancel. The
            // use button stays in the list even when SetJexp has disabled its collider.
            focusObjs.Add(useButton);
            focusObjs.Add(cancelButton);
            return focusObjs;
        }
    }
}
