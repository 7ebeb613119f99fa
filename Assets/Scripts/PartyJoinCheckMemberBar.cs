/*
 * Shows one party member as a bar and offers a footer command that opens that member's profile.
 * Setting MetaData converts the member's PartyMemberInfo into a FriendInfo for the CharacterBar.
 */
using UnityEngine;


public class PartyJoinCheckMemberBar : BarBase {

	//	UI
	[SerializeField] private CharacterBar m_character_bar;


	//	=========================================
	//	MetaData
	//	=========================================
	BarMetaData m_meta_data;
	public override object MetaData {
		get {
			return m_meta_data;
		}
		set {
			// The cast throws if value is not a BarMetaData.
			m_meta_data = (BarMetaData)value;
			var info = m_meta_data.party_member_info;

			// The byte and short casts drop the high bits of jobNo and lv values outside those
			// types' ranges.
			m_character_bar.SetFriendInfo(
				new FriendInfo(){
					inCharaName = info.name,
					inCharaNo = info.playerNo,
					inJobNo = (byte)info.jobNo,
					inLevel = (short)info.lv,
					inLogined = info.logined,
					login_channel = info.login_channel
				}
			);
		}
	}



	//	メタデータ
	public class BarMetaData{
		public PartyMemberInfo party_member_info;

		public BarMetaData(){}

		public BarMetaData( PartyMemberInfo party_member_info ){
			this.party_member_info = party_member_info;
		}
	}


	//	========================================
	//	フッターコマンド
	//	========================================

	public class FriendProfileDisplayCommand : IBarCommand {

		private UiPanelControl m_panel;

		public FriendProfileDisplayCommand( UiPanelControl panel ){
			this.m_panel = panel;
		}

		public UiPanelControl panel {
			set {
				this.m_panel = value;
			}
			get {
				return m_panel;
			}
		}


		/// <summary>
		/// Hides the panel after opening the profile; only a Back result shows it again and then
		/// closes it through OnBackKey, so any other result leaves it hidden.
		/// </summary>
		public void Execute( BarBase bar ) {
			var meta_data = (BarMetaData)bar.MetaData;

			//	相手のプロフィールをさらに開く
			FriendProfileExec.Create( result => {

				//	戦闘に戻る場合は、このウィンドウも閉じて、プロフィールウィンドウも閉じる
				if( result == FriendManager.Result.Back ){
					m_panel.gameObject.SetActive( true );
					m_panel.OnBackKey();
				}
			}, meta_data.party_member_info.playerNo );

			// ウィンドウを表示しないようにする
			m_panel.gameObject.SetActive( false );

		}
	}

}
