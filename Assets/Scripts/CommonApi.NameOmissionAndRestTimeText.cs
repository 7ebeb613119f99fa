/*
 * UI helpers. The first shortens a list of player names to fit a label's width, measuring with the
 * label's bitmap font and scale. The second shows a mail notice unless input is blocked or the
 * server is in maintenance or closed. The third computes a discounted guild facility rental cost.
 * The fourth rounds a remaining time up to days, hours or minutes text. The fifth gives copies of
 * an object's materials the preview shader.
 */
using UnityEngine;
using System.Globalization;

public partial class CommonApi : CommonUtil {

	/// <summary>
	/// プレイヤー名が複数格納された配列を省略表現にして返して来ます
	/// labelにはUILabelを渡してください
	/// </summary>
	/// <param name="player_names">プレイヤー名の配列</param>
	/// <param name="label">表示対象のUILabel</param>
	/// <returns>表示例(NAME,NAME,NAME...)のような形</returns>
	public static string GetMultiAddressNameOmission( string[] player_names, UILabel label )
	{
		string omission_names = string.Empty;
		// A null or empty name array, or a null label, returns an empty string.
		if( player_names != null && player_names.Length > 0 && label != null ){

			UIFont cur_font =  label.bitmapFont;

			//ラベルサイズから表示可能な幅
			float call_need_width = label.width;

			string separator = ",";
			Vector2 separator_size = cur_font.CalculatePrintedSize( separator, label.supportEncoding, label.symbolStyle );
			// Measured widths are multiplied by the label's local x scale so that they compare
			// with label.width.
			float separator_width = separator_size.x * label.transform.localScale.x;

			string omission_name = string.Format( StringTable.GetStringTable( StringTable.TableData.TBL_LABEL_PVP_OMISSION_NAME ));
			Vector2 omission_name_size = cur_font.CalculatePrintedSize( omission_name, label.supportEncoding, label.symbolStyle );
			float omission_width = omission_name_size.x * label.transform.localScale.x;

			//表示に必要な幅
			float[] name_need_width = new float[player_names.Length];

			for( int i = 0;i < name_need_width.Length; i++ ){

				Vector2 name_size = cur_font.CalculatePrintedSize( player_names[i], label.supportEncoding, label.symbolStyle );
				name_need_width[i] = name_size.x * label.transform.localScale.x;
			}

			//全体表示に必要な文字幅系
			float total_need_width = 0;
			// Ends as the index of the last name shown. The first name is always shown, even when
			// it alone is wider than the label.
			int i_count = 0;
			for( int i = 0; i < name_need_width.Length; i++){
				i_count = i;
				total_need_width += name_need_width[i];
				// Before adding the next name, it checks whether the separator and that name fit.
				// The suffix width counts only when at least one more name would still be hidden
				// after it. Example with three names and a label too narrow for "A,B" plus the
				// suffix: the loop breaks at i = 0 and the result is A followed by the suffix.
				if( i + 1 < name_need_width.Length ){
					//次の名前まで表示した場合の幅
					float n_width = total_need_width;
					n_width += separator_width;
					n_width += name_need_width[i+1];
					if( i + 2 < name_need_width.Length ){
						n_width += omission_width;
					}
					if( call_need_width < n_width ){
						break;
					}
					// The separator is added to the running width only after the next name is
					// known to fit.
					total_need_width += separator_width;
				}
			}

			for( int j = 0 ; j < i_count; j++){
				omission_names = omission_names + player_names[j];
				if( j + 1 < player_names.Length ){
					omission_names = omission_names + separator;
				}
			}
			omission_names = omission_names + player_names[i_count];
			// The omission text is appended only when names after i_count were dropped.
			if( i_count < player_names.Length -1 ){
				omission_names = omission_names + omission_name;
			}
		}
		return omission_names;
	}

	//メール通知要求
	/// <summary>
	/// メール通知要求
	/// </summary>
	public static void NotifyMailRecieveTask(  MailNotifyWindow.NotifyType notify_type  ){

		// When there is no current server info, the maintenance and closed checks are skipped and
		// the notice still goes out.
		if (null != ServerInfo.currentServerInfo) {
			if( ServerInfo.currentServerInfo.status.isMaintenance ){
				return;
			}
			if( ServerInfo.currentServerInfo.status.isClosed ){
				return;
			}
		}
		// No message, icon or flag is set when EndTouch returns false.
		if( false == RestrictionInput.EndTouch() ){
			return;
		}
		TweenMessage.AddMessageQueue(
			new TweenMessage.DispMessage(
				StringTable.Get(StringTable.TableData.TBL_LABEL_LABEL_2454),
				TweenMessage.MessageType.Mail
			)
		);
		
		//メールアイコン表示更新
		MenuIconExec.AddIcon( MenuIconDatas.IconKind.Mail );
		MailNotifyWindow.SetNotifyFlag( notify_type, true);
	}

	public static int CalculateGuildFacilityRentalGP( int rental_gp_par_day, int rental_day)
	{
		float limit_favorable_days = 70;
		// Defaults to 70 when the constant is missing or empty. If the value does not parse as a
		// float, TryParse leaves 0 behind, so the 70 is restored.
		ConstElement constElement = ConstInfoExec.AcquisitionConst( GlobalResources.GLOBAL_RESOURCES.constData, GameConstants.GUIlD_ROOM_RENTAL_COST_BASE_VALUE );
		if( constElement != null && !string.IsNullOrEmpty(constElement.value[0]) && !float.TryParse( constElement.value[0], NumberStyles.Float, CultureInfo.InvariantCulture, out limit_favorable_days  ) ){
			limit_favorable_days = 70;
		}
		// The discount grows with the square of the day count because the limit is a float.
		// Example: 100 GP per day for 7 days with a limit of 70 gives (int)(700 * 0.1) = 70, so
		// 630 is returned.
		int favorable_gp = (int) (rental_gp_par_day * rental_day * (rental_day / limit_favorable_days ));
		return rental_gp_par_day * rental_day - favorable_gp;
	}

	/// <summary>
	/// 残り時間文章を返す
	/// </summary>
	/// <param name="rest_time">開放時間から現在の時刻引いてくだされ</param>
	public static string GetRestTimeText( System.TimeSpan rest_time, bool is_date_indication ){
		//細かい時間は載せる必要ないやん・・・
		//と思ったのでつくった
		//1分未満→1分という表示
		string time_text = string.Empty;
		// Values are truncated and then increased by one, so they round up. For example, 1.5 days
		// gives 2 days, and 25 hours without day display gives 26 hours.
		if( rest_time.TotalHours >= 1 ){
			if( is_date_indication && rest_time.TotalDays >= 1 ){
				time_text = string.Format( StringTable.GetStringTable( StringTable.TableData.TBL_LABEL_COMMON_1510 ), ((int)rest_time.TotalDays + 1) );//{0}日
			}else{
				time_text = string.Format( StringTable.GetStringTable( StringTable.TableData.TBL_LABEL_COMMON_1521 ), ((int)rest_time.TotalHours + 1) );//{0}時間
			}
		}else{
			// Under an hour, partial minutes round up, so 30 seconds shows as 1 minute. Zero or
			// negative time shows as 0 minutes.
			if( rest_time.TotalSeconds > 0 ){
				int rest_time_min = (int)rest_time.TotalMinutes;
				rest_time_min++;
				time_text = string.Format( StringTable.GetStringTable( StringTable.TableData.TBL_LABEL_COMMON_0032 ), rest_time_min );//{0}分
			}else{
				time_text = string.Format( StringTable.GetStringTable( StringTable.TableData.TBL_LABEL_COMMON_0032 ), 0 );//{0}分
			}
		}
		return time_text;
	}

	/// <summary>
	/// 対象のオブジェクトのシェーダーを設定シェーダーに書き換える
	/// </summary>
	/// <param name="preview_object">対象オブジェクト.</param>
	public static void ChangePreviewShader( GameObject preview_object ){

		// preview_object must not be null. Renderers on inactive children are not included,
		// because the call has no includeInactive argument.
		Renderer[] renders = preview_object.GetComponentsInChildren<Renderer>();

		if( renders != null ){
			for( int i = 0;i < renders.Length; i++ ){

				Renderer cur_render = renders[i];

				if( cur_render.materials == null ){
					continue;
				}

				//書き換えマテリアル配列
				Material[] mats = new Material[cur_render.materials.Length];

				//マテリアルリストから後ろ順に変更して行く
				for( int j = mats.Length - 1;j >= 0; j-- ){

					// Each material is copied into a new Material, and the copy, not the original,
					// gets the new shader.
					mats[j] = new Material( cur_render.materials[j] );

					// The shader is chosen by the renderer's GameObject name, so every material on
					// one renderer gets the same one. When none is found, the copy keeps its own
					// shader.
					Shader prev_shader = avatargen.shaders.GetPrevModelShader( ItemInfo.GetEquipmentModelShaderInfo( cur_render.gameObject.name ) );
					if( prev_shader != null ){
						mats[j].shader = prev_shader;
					}
				}

				// The whole array is assigned back at once. Changing elements of the array
				// returned by materials would not update the renderer.
				cur_render.materials = mats;

			}
		}
	}

}
