/*
 * Runs the avatar warehouse top menu panel, created from a UI prefab under the UI root. On Awake
 * it fills the labels from the string table, finds an optional help book, shows or hides the
 * transfer button from a manager flag and builds keyboard/pad focus over the buttons. Clicks and
 * the back key share one busy flag, isTask, so only one action runs at a time. The drawer, deposit
 * and transfer actions hide this panel and run a coroutine on AvatarWarehouseManager, whose
 * callback shows the panel again and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarWareHouse
{
    public class AvatarWarehouseTopMenu : UiPanelControl
    {
        /// <summary>
        /// Instantiates the panel under GameConstants.UI_ROOT_PATH and returns its root GameObject;
        /// the panel's own Awake does the rest of the setup.
        /// </summary>
        public static GameObject Create()
        {
            GameObject shopBox =
                CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwm<string>(3047971321u));
            return shopBox;
        }

        protected override void Awake()
        {
            base.Awake();

            SetText();
            // Runs before SetFocus, so a missing help book has already hidden its button by the
            // time focus is built.
            SetHelpBookElement();

            transferButton.SetActive(AvatarWarehouseManager.Instance.IsDispShopBoxTransferButton);

            SetFocus();
        }

        private void SetText()
        {
            windowTitleLabel.text = StringTable.
                GetStringTable(StringTable.TableData.AVATAR_WAREHOUSE_TOP_MENU_TITLE);

            drawerButtonLabel.text = StringTable.
                GetStringTable(StringTable.TableData.AVATAR_WAREHOUSE_TOP_MENU_DRAWER_BUTTON_TEXT);

            depositButtonLabel.text = StringTable.
                GetStringTable(StringTable.TableData.AVATAR_WAREHOUSE_TOP_MENU_DEPOSIT_BUTTON_TEXT);

            transferButtonLabel.text = StringTable.
                GetStringTable(StringTable.TableData.AVATAR_WAREHOUSE_TOP_MENU_TRANSFER_BUTTON_TEXT);

            closeButtonLabel.text = StringTable.
                GetStringTable(StringTable.TableData.AVATAR_WAREHOUSE_TOP_MENU_CLOSE_BUTTON_TEXT);
        }

        /// <summary>
        /// The help book is looked up only when the content invite entry for this window exists and
        /// is enabled; otherwise helpBookElement stays null and the help button is hidden.
        /// </summary>
        private void SetHelpBookElement()
        {
            ContentInviteElement? element =
                GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.AVATAR_WAREHOUSE);
            if (element != null)
            {
                if (element.Value.isEnable)
                {
                    helpBookElement =
                        GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.Value.help_book_id);
                }
            }

            if (helpBookElement == null)
            {
                helpBookButton.SetActive(false);
            }
        }

        /// <summary>
        /// isTask is set before the coroutine starts, so any click that comes in while an action is
        /// still running is ignored.
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            if (isTask == false)
            {
                if (this.gameObject.activeSelf == false)
                {
                    return;
                }

                isTask = true;
                StartCoroutine(ClickTask(component));
            }
        }

        private IEnumerator ClickTask(GameObject component)
        {
            // The do/while(false) works as a breakable block: the first name that matches handles
            // the click and the rest are skipped.
            do
            {
                if (component.name == Module.gwl<string>(673661157u))
                {
                    yield return ClickDrawerButton();
                    break;
                }

                if (component.name == Module.gwn<string>(96208786u))
                {
                    yield return ClickDepositButton();
                    break;
                }

                if (component.name == Module.gwp<string>(2112874140u))
                {
                    yield return ClickTransferButton();
                    break;
                }

                if (component.name == Module.gwl<string>(911279261u))
                {
                    ClickCloseButton();
                    break;
                }

                if (component.name == Module.gwm<string>(274904589u))
                {
                    ClickHelpBookButton();
                    break;
                }
            } while (false);

            yield break;
        }

        /// <summary>
        /// The manager coroutine runs on the manager rather than on this panel, so it keeps going
        /// while this panel is inactive; its callback is what shows the panel again and releases
        /// isTask.
        /// </summary>
        private IEnumerator ClickDrawerButton()
        {
            this.gameObject.SetActive(false);

            yield return AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.DrawerMenuTask
                (
                    () =>
                    {
                        this.gameObject.SetActive(true);
                        isTask = false;
                    }
                ));

            isTask = false;
        }

        private IEnumerator ClickDepositButton()
        {
            this.gameObject.SetActive(false);

            yield return AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.DepositMenuTask
                (
                    () =>
                    {
                        this.gameObject.SetActive(true);
                        isTask = false;
                    }
                ));

            isTask = false;
        }

        /// <summary>
        /// Unlike drawer and deposit, nothing here clears isTask after the yield, so the panel
        /// stays busy until the callback runs.
        /// </summary>
        private IEnumerator ClickTransferButton()
        {
            this.gameObject.SetActive(false);

            yield return AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.TransferShopBoxToAvatarWarehouseExec
                (
                    () =>
                    {
                        this.gameObject.SetActive(true);
                        isTask = false;
                    }
                ));
        }

        private void ClickCloseButton()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// isTask is set first so that no click or second back key is handled while the panel is
        /// being destroyed.
        /// </summary>
        public override void OnBackKey()
        {
            if (isTask == false)
            {
                if (this.gameObject.activeSelf == false)
                {
                    return;
                }

                isTask = true;

                ClickCloseButton();
            }
        }

        /// <summary>
        /// Clears the busy flag set by OnChildClick, because the help window runs on its own and
        /// only its callback shows this panel again.
        /// </summary>
        private void ClickHelpBookButton()
        {
            if (helpBookElement == null)
            {
                return;
            }

            isTask = false;
            gameObject.SetActive(false);
            HelpContentExec.Create((res) =>
            {
                gameObject.SetActive(true);
            }, helpBookElement);
        }

        private void SetFocus()
        {
            focusComponent = UIFocusableComponent.CreateAndSetFocus
            (
                GetFocusObjList().ToArray(),
                UIFocusableComponent.OperationMode.FOCUS_SELF,
                this.gameObject
            );
        }

        /// <summary>
        /// Focus moves through the buttons in this order: drawer, deposit, transfer, close. The
        /// help button is not in the list.
        /// </summary>
        private List<GameObject> GetFocusObjList()
        {
            List<GameObject> focusObjList = new List<GameObject>();

            focusObjList.Add(drawerButton);
            focusObjList.Add(depositButton);
            focusObjList.Add(transferButton);
            focusObjList.Add(closeButton);

            return focusObjList;
        }

        [SerializeField]
        private UILabel windowTitleLabel;

        [SerializeField]
        private UILabel drawerButtonLabel;

        [SerializeField]
        private UILabel depositButtonLabel;
        [SerializeField]
        private UILabel transferButtonLabel;

        [SerializeField]
        private UILabel closeButtonLabel;

        [SerializeField]
        private GameObject drawerButton;

        [SerializeField]
        private GameObject depositButton;

        [SerializeField]
        private GameObject transferButton;

        [SerializeField]
        private GameObject closeButton;

        [SerializeField]
        private GameObject helpBookButton;

        private UIFocusableComponent focusComponent;

        /// <summary>
        /// Busy flag: true while a click or back key action is running, and new clicks and back
        /// keys are ignored until it is cleared.
        /// </summary>
        bool isTask = false;

        /// <summary>
        /// Null when no enabled help book was found; ClickHelpBookButton then does nothing.
        /// </summary>
        private HelpBookElement helpBookElement;
    }
}
