/*
 * Prompts to travel to the QueDun reception. On yes, it requests a move there and saves the
 * current channel field and shop number in PlayerPrefs for the main player. The object is
 * destroyed after the dialog is answered either way.
 */
using UnityEngine;

public class QueDunTransfer : MonoBehaviour
{
    //交易所から次の交易所に乗り物を使用しない移行をする時の
    //直前の交易所のNoを記録する
    private int m_shop_no;

    /// <summary>
    /// This is write-only and must be set before the player confirms. Otherwise the default of 0 is
    /// stored.
    /// </summary>
    public int ShopNo
    {
        set { m_shop_no = value; }
    }
    
	private void Start()
	{ 
		YesNoExec.Create(_res =>{
		    if(_res)
		    {
                //交易所へ飛ばすロジック
                FieldEntranceElement fee = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(FieldSpecialInfo.SystemFieldQueDunReception.fieldId);
                // If the entrance record exists, its field number, position and angle are sent.
                if (fee != null)
                {
                    GameCommandApi.RequestCommand(
                        Module.gwm<string>(2258767226u),
                        new object[]
                        {
                            fee.field_no,
                            fee.position_x,
                            fee.position_y,
                            fee.position_z,
                            fee.angle
                        }
                    );
               }
                else
                {
                    // With no entrance record, a different command string is sent with the
                    // reception field id and a zero position and angle.
                    GameCommandApi.RequestCommand(
                        Module.gwn<string>(1260571226u),
                        new object[]
                        {
                            FieldSpecialInfo.SystemFieldQueDunReception.fieldId,
                            0f,
                            0f,
                            0f,
                            0f
                        }
                    );
                }

                //プレハブで設置した交易所Noの記録が、ゲーム開始してからPlayerPrefsが消されるまで、
                //次の交易所に乗り物なしで移動するまで保存される
                if(NetManager.inst != null)
                {
                    // Each key ends in the player number, so each player's saved values stay
                    // separate. Nothing is saved when NetManager.inst is null.
                    string l_channelNoKey = Module.gwp<string>(4221926177u) + NetManager.inst.mainPlayer.playerNo;
                    string l_prefShopNoKey = Module.gwn<string>(1561714733u) + NetManager.inst.mainPlayer.playerNo;
                    PlayerPrefs.SetInt(l_channelNoKey, NetManager.inst.channelFieldNo);
                    PlayerPrefs.SetInt(l_prefShopNoKey, m_shop_no);
                }

            }
            // This is reached for both answers, after the move request and the saves on yes.
            Destroy(this.gameObject);
        }, StringTable.GetStringTable(StringTable.TableData.yesnowindow_title_quedun_transfer), StringTable.GetStringTable(StringTable.TableData.yesnowindow_text_quedun_transfer)).SetHelpBookElement(UiWindowNameEnum.UI_WINDOW_PROTOTYPE_QueDun_Citizenship);
    }
}
