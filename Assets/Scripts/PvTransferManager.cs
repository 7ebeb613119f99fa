/*
 * Asks whether to leave the PvP reception. On yes, it sends a move command to the PvP reception
 * field entrance, then destroys its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvTransferManager : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		//PvP受付から出発する時に選択肢を表示
		var uiRoot = CommonApiBase.CreateUi(Module.gwn<string>(3801310531u), Module.gwp<string>(2469181276u));
		// The body text depends on whether world selection is off or the server is international,
		// and the title is the same in both cases.
		var yesNoWindow = uiRoot.AddComponent<YesNoWindow>();
		//完全受付かフリーマッチ会場の決定画面
		if(!ChannelSelectWindow.isWorldSelect || ChannelSelectWindow.IsInternationalServer())
		{
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.yesnowindow_title_category_warning2), StringTable.GetStringTable(StringTable.TableData.yesnowindow_text_category_warning2));
		}
		else	//表世界受付
		{
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.yesnowindow_title_category_warning2), StringTable.GetStringTable(StringTable.TableData.yesnowindow_text_category_warning_world));
		}		
		yesNoWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.yesnowindow_button_yes), StringTable.GetStringTable(StringTable.TableData.yesnowindow_button_no));
		yesNoWindow.SetModal();		// モーダル化(Open前に)
		yesNoWindow.SetHelpBookElement(UiWindowNameEnum.UI_WINDOW_PVP_ENDWINDOW);

		// 待つ
		while( uiRoot.activeSelf ){
			// The root becoming inactive is taken as the window having been answered, and m_result
			// is read only after that.
			yield return null;
		}
		// 結果受取
		bool bSucceed = yesNoWindow.m_result;
		// 削除
		DestroyImmediate( uiRoot );

		// 成功時
		if( bSucceed ){
			//転送先はクエダンPvP受付
			FieldEntranceElement fee = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(FieldSpecialInfo.SystemFieldPvpReception.fieldId);
			//	移転先命令送信
			GameCommandApi.RequestCommand(
				Module.gwp<string> (10688381u),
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

		// This runs whether or not the move was confirmed, so the manager handles one prompt only.
		Destroy(gameObject);		//処理内容が終了したら自身を削除する
	}
	
}
