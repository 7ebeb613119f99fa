/*
 * Reports the result of buying and using a shortening item through an OK window with numbered
 * message rows. Start fills the title, the fixed rows 1, 2, 4 and 6 and the OK button text.
 * SetCommodity fills rows 0 and 8, and SetAmount fills rows 3, 5 and 7. Because the three methods
 * write different rows, the setters may be called before or after Start without being overwritten.
 */
using System;
using UnityEngine;

namespace GuildRoomField
{
    public class ShorteningItemBuyResultWindow : MonoBehaviour
    {
        public static readonly string kResourcePath = Module.gwl<string>(1223442010u);
        
        [SerializeField] private OKWindowWithMultiMessage m_ok_window;

        /// <summary>
        /// Forwarded to the OK window, which runs it on confirm.
        /// </summary>
        public System.Action callback { set { m_ok_window.call_back = value; } }

        void Start()
        {
            m_ok_window.title_label_text = StringTable.GetStringTable(
                StringTable.TableData.savedata_import_s_0015
            );


            m_ok_window.SetMessageLabelText(1, StringTable.GetStringTable(StringTable.TableData.shortening_s_0010));
            m_ok_window.SetMessageLabelText(2, StringTable.GetStringTable(StringTable.TableData.shortening_s_0011));
            m_ok_window.SetMessageLabelText(4, StringTable.GetStringTable(StringTable.TableData.shortening_s_0012));
            m_ok_window.SetMessageLabelText(6, StringTable.GetStringTable(StringTable.TableData.shortening_s_0013));
            m_ok_window.ok_button_label_text = StringTable.GetStringTable(StringTable.TableData.const_000010);

        }

        public void SetCommodity(string name, int stack, int amount, int item_id)
        {
            var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_id);

            // If the item id is unknown, rows 0 and 8 are left as they are.
            if (item != null)
            {
                // The last argument is the total quantity, e.g. stack 10 and amount 3 gives 30.
                m_ok_window.SetMessageLabelText(0, 
                    string.Format(StringTable.GetStringTable(StringTable.TableData.shortening_s_0009), name, amount, item.jpName, stack * amount));

                m_ok_window.SetMessageLabelText(8, 
                    string.Format(StringTable.GetStringTable(StringTable.TableData.shortening_s_0014), item.jpName));
            }
        }


        public void SetAmount(int buy_amount, int use_amount)
        {
            m_ok_window.SetMessageLabelText(3, string.Format(StringTable.GetStringTable(StringTable.TableData.common_000063), buy_amount));
            m_ok_window.SetMessageLabelText(5, string.Format(StringTable.GetStringTable(StringTable.TableData.common_000063), use_amount));
            // Row 7 is the remainder, e.g. buying 5 and using 2 shows 3; it goes negative if
            // use_amount exceeds buy_amount.
            m_ok_window.SetMessageLabelText(7, string.Format(StringTable.GetStringTable(StringTable.TableData.common_000063), buy_amount - use_amount));
        }

    }
}
