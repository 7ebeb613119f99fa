/*
 * Drives the character-creation panel: it labels its widgets, asks the server whether the account
 * already has characters, builds the preview avatar, and then routes button clicks and the back
 * key. Completing creation runs coroutines in a fixed order: name input, name confirmation, a
 * character-add request, and then either a full login for a first character or a return to
 * character select. Shared state lives on the CharacterCreateWindowManager passed to SetMane,
 * whose m_CharaSetting holds the current choices. SetMane must run before Start, because Start and
 * the click handlers dereference the manager and selDat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CharacterCreateMainWindow : UiPanelControl
{
	[SerializeField] private UILabel m_titleLabel = null;
	[SerializeField] private UILabel m_completeButtonLabel = null;
	[SerializeField] private GameObject m_cancelButton = null;
	[SerializeField] private UILabel m_cancelButtonLabel = null;
	/// <summary>
	/// Its UILabel text is filled by SetLabel.
	/// </summary>
	[SerializeField] public GameObject m_NowLoadingLabel = null;
	[SerializeField] private UILabel m_maleLabel = null;
	[SerializeField] private GameObject m_maleButtonObj = null;
	[SerializeField] private UILabel m_femaleLabel = null;
	[SerializeField] private GameObject m_femaleButtonObj = null;
	/// <summary>
	/// SwitchingGender moves this sprite onto whichever gender button is selected.
	/// </summary>
	[SerializeField] private UISprite m_selectGenderSprite = null;

	/// <summary>
	/// Gates only OnBackKey. It is cleared while a dialog or request runs, and while the first
	/// avatar is built for an account with no characters.
	/// </summary>
	private bool m_isBackKey = true;
	/// <summary>
	/// Set by CheckCharacterExist when the character list reports zero characters. It decides
	/// whether cancel leads to the title and whether completion logs in directly.
	/// </summary>
	private bool m_isNotExistCharacter = false;
	/// <summary>
	/// Assigned from outside through TargetPlayer, and Start waits until it is non-null.
	/// </summary>
	private CharacterSelectPlayer m_targetPlayr = null;
	private NameInputWindow m_nameInputWindow = null;
	private CharacterCreateWindowManager m_Mane;
	public CharacterSelectPlayer TargetPlayer
	{
		set { this.m_targetPlayr = value; }
	}
	
	public bool IsBackKey
	{
		set { this.m_isBackKey = value; }
	}
	
	/// <summary>
	/// False while the avatar is updating, the camera is moving or the name input window is
	/// visible, so a click cannot start a second flow while one of these is in progress.
	/// </summary>
	private bool CanDoProcess
	{
		get
		{
			if ( this.m_Mane.IsAvatarUpdating ) return false;
			if ( m_Mane.IsCameraMoving  ) return false;

			if ( m_nameInputWindow.gameObject.activeSelf == true ) return false;
			
			return true;
		}
	}

	/// <summary>マネージャーセッター</summary>
	public void SetMane(CharacterCreateWindowManager in_Mane) { this.m_Mane = in_Mane; this.selDat = this.m_Mane.selDat; }
	
	/// <summary>初期化</summary>
	protected override void Awake()
	{
		base.Awake();
		
		// Each button gets a UiComponentControl pointing back at this panel, so its clicks reach
		// OnChildClick, where the button object's name is matched.
		this.m_cancelButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		this.m_completeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		this.m_maleButtonObj.AddComponent<UiComponentControl>().panelControll = this;
		this.m_femaleButtonObj.AddComponent<UiComponentControl>().panelControll = this;

        // Hides cancel when no character list is cached yet or the cached list reports no
        // characters.
        if(CharacterSelectWindow.m_ChrListResPacket == null || CharacterSelectWindow.m_ChrListResPacket.inChrNum <= 0)
		this.m_cancelButton.SetActive(false);

		// Created once and reused for every name entry. It stays hidden until ShowNameInputWindow,
		// and its active state also feeds CanDoProcess.
		this.m_nameInputWindow = NameInputWindow.Create(true);
		this.m_nameInputWindow.SetModal();
		this.m_nameInputWindow.gameObject.SetActive(false);
		
	}
	
	/// <summary>テキストのセットアップ</summary>
	private void SetLabel()
	{

		this.m_titleLabel.text = StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TITLE );

		this.m_completeButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_OK );
		this.m_cancelButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.CHRCREATE_BUTTON_CANCEL );
		
		UILabel loadingLabel= this.m_NowLoadingLabel.GetComponent<UILabel>();
		loadingLabel.text = StringTable.GetStringTable( StringTable.TableData.CHRCREATE_LOADING );

		this.m_maleLabel.text = StringTable.GetStringTable( StringTable.TableData.CHRCREATE_TEXT_GENDER_MALE );
		this.m_femaleLabel.text = StringTable.GetStringTable( StringTable.TableData.CHRCREATE_TEXT_GENDER_FEMALE );
		
		// Relies on m_nameInputWindow having been created in Awake; Start calls SetLabel after
		// that.
		this.m_nameInputWindow.SetText( StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME_DESCRIPTION ), StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME_EX ), StringTable.GetStringTable( StringTable.TableData.COMMON_OK ), StringTable.GetStringTable( StringTable.TableData.COMMON_CANCEL ) );
		this.m_nameInputWindow.DefaultText = StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME );
	}
	
	/// <summary>スタート</summary>
	private IEnumerator Start()
	{
		// UpdateCreateCharaData writes this same setting back to the manager after each rebuild.
		CharacterCreateWindowManager.CharacterSetting setting = this.m_Mane.m_CharaSetting;
		
		this.SetLabel();
		
		
		// Must finish before the branch below reads m_isNotExistCharacter.
		yield return this.CheckCharacterExist();
		// The avatar is updated on the manager's model, which it hands over once its default character is built.
		while ( this.m_targetPlayr == null ) yield return null;
	
		// For a first character, the back key and rotation stay disabled until the initial avatar
		// is built.
		if ( this.m_isNotExistCharacter == true )
		{
			this.m_isBackKey = false;
			this.m_Mane.IsRotatable = false;
			yield return this.UpdateCreateCharaData( setting );
			PlayerPrefs.SetInt( GameConstants.FIRST_LOGIN_PLEASE_TOUCH, 1);
		}
		else 
		{
			// The preference key is the constant with the login packet's character number
			// appended.
			PlayerPrefs.SetInt( GameConstants.LOGIN_NOTIFY_DISABLE+ CharacterSelectWindow.m_LoginPacket.CharacterNo ,1);
			yield return this.UpdateCreateCharaData( setting );
		}
		
		PlayerPrefs.SetInt( GameConstants.LOGIN_NOTIFY_DISABLE + CharacterSelectWindow.m_LoginPacket.CharacterNo, 1);
		this.m_isBackKey = true;
		this.m_Mane.IsRotatable =  true;
		

	}
	
	/// <summary>キャラクターの作成満を調べる</summary>
	private IEnumerator CheckCharacterExist()
	{
		// The list is fetched only when none is cached. The request is bracketed by StartAuth and
		// EndAuth, and the response is stored in the static field for later reads.
		if ( CharacterSelectWindow.m_ChrListResPacket == null )
		{
			yield return NetManager.inst.StartAuth();

			yield return NetManager.inst.ExchangePacket<ChrListResponsePacket>( delegate(ChrListResponsePacket chrList)
			{
				CharacterSelectWindow.m_ChrListResPacket = chrList;
				if ( chrList.inChrNum == 0 )
				{
					this.m_isNotExistCharacter = true;
				}
			}, new ChrListRequestPacket() );

			NetManager.inst.EndAuth();
		}
		else if ( CharacterSelectWindow.m_ChrListResPacket.inChrNum == 0 )
		{
			this.m_isNotExistCharacter = true;
		}
	}
	
	/// <summary>カラー情報をスプライトに反映させる</summary>
	private void ReflectColorOnSprite( UISprite[] sprites, int[] defaultColorIndexArray, List<CharactorColorInfo> colorList )
	{
		// Runs for the shorter of the two arrays: three default indices and two sprites give two
		// iterations.
		for ( int i = 0; i < defaultColorIndexArray.Length && i < sprites.Length; ++i )
		{
			int defaultIndex = defaultColorIndexArray[i];
			int color_info_index = colorList.FindIndex( delegate(CharactorColorInfo colorInfo )
			{
				return colorInfo.id == defaultIndex;
			} );
			
			// An id not found in colorList falls back to entry 0, so colorList must be non-empty.
			Color color = colorList[ ( color_info_index < 0 ) ? 0 : color_info_index ].color;
			
			sprites[i].color = color;
		}
	}

	
	/// <summary>
	/// Only the four recognised button names act; any other name is ignored. Completion runs on
	/// CommonUtilBase's runner, so it keeps running after ClickCompleteButton deactivates this
	/// panel's GameObject, which stops coroutines started on this object.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
        if (this.CanDoProcess == false) return;
		
		string objectName = component.name;
		if ( objectName == null ) return;
		
		if ( objectName.Equals( Module.gwo<string>(1618015949u) ) == true )
		{
			CommonUtilBase.StartCoroutine( this.ClickCompleteButton() );
		}
		else if ( objectName.Equals( Module.gwo<string>(2058745831u) ) == true )
		{
			this.StartCoroutine( this.ClickCancelButton() );
		}
		else if ( objectName.Equals( Module.gwn<string>(1363696490u) ) == true )
		{
			// Gender 0 selects the man face and hair lists in SwitchingGender, and gender 1
			// selects the woman lists.
			StartCoroutine( this.SwitchingGender( 0 ) );
		}
		else if ( objectName.Equals( Module.gwn<string>(2075213190u) ) == true )
		{
			StartCoroutine( this.SwitchingGender( 1 ) );
		}
	}

	/// <summary>
	/// Same path as the cancel button, but also refused while m_isBackKey is false.
	/// </summary>
	public override void OnBackKey()
	{
        if (this.CanDoProcess == false) return;
		if ( this.m_isBackKey == false ) return;
		
		this.StartCoroutine( this.ClickCancelButton() );
	}
	
	/// <summary>キャンセルボタンを押したら</summary>
	private IEnumerator ClickCancelButton()
	{
		// Back key and rotation are blocked while the yes/no dialog is open.
		this.m_isBackKey = false;
		this.m_Mane.IsRotatable = false;

		GameObject yes_no_obj = CommonApiBase.CreateUi( Module.gwl<string>(2852783885u), Module.gwn<string>(2786729890u) );
		
		YesNoWindow yes_no_window = yes_no_obj.AddComponent<YesNoWindow>();
		yes_no_window.SetModal();
		yes_no_window.SetText( StringTable.GetStringTable( StringTable.TableData.MESSAGE ), StringTable.GetStringTable( StringTable.TableData.MESSAGE_GOTITLE ) );
		yes_no_window.SetButtonText( StringTable.GetStringTable( StringTable.TableData.COMMON_YES ), StringTable.GetStringTable( StringTable.TableData.COMMON_NO ) );

		// Waits one frame, then polls until the window deactivates itself after a button press.
		yield return null;
		while ( yes_no_obj.activeSelf == true ) yield return null;

		// The result is read before Destroy, because the component is removed with its object.
		bool end_process = yes_no_window.m_result;
		Object.Destroy( yes_no_obj );

		if ( end_process == true )
		{
			// With no existing character, leaving goes to the title; otherwise it goes back to
			// character select.
			if ( this.m_isNotExistCharacter == true )
			{
				yield return this.m_Mane.ChangeTitle();
			}
			else
			{
				yield return this.m_Mane.ChangeCharaSelect();
			}
		}

		// Restored after either scene change returns, and also when the user answers no.
		this.m_isBackKey = true;
		this.m_Mane.IsRotatable =  true;
	}
	
	/// <summary>Completeボタンを押したら</summary>
	private IEnumerator ClickCompleteButton()
	{
		this.m_isBackKey = false;
		this.m_Mane.IsRotatable = false;
		// The panel is hidden during name entry, and each failure path below reactivates it.
		this.gameObject.SetActive( false );

		bool canContinueProcess = false;
		yield return CommonUtilBase.StartCoroutine( this.ShowNameInputWindow( delegate(bool res)
		{
			canContinueProcess = res;
		} ) );
		if ( canContinueProcess == false )
		{
			this.gameObject.SetActive( true );
			this.m_isBackKey = true;
			this.m_Mane.IsRotatable = true;
			yield break;
		}
		
		bool isCreate = false;
		yield return CommonUtilBase.StartCoroutine( this.ShowConfirmInputName( delegate(bool res)
		{
			isCreate = res;
		}, m_nameInputWindow.InputName ) );
		// キャンセルされた。
		if ( isCreate == false )
		{
			this.gameObject.SetActive( true );
			this.m_isBackKey = true;
			this.m_Mane.IsRotatable = true;
			yield break;
		}

		// Stored in the setting because MakeCharaTask reads the name from there.
		this.m_Mane.m_CharaSetting.name = this.m_nameInputWindow.InputName;
		
		ChrAddResponsePacket charaRes = null;
		
		yield return CommonUtilBase.StartCoroutine( this.MakeCharaTask( delegate(ChrAddResponsePacket result)
		{
			charaRes = result;
		} ) );
		
		// Any result other than 16 counts as a failure; AlertNameWindow picks its message from the
		// code.
		if ( charaRes.inResult != 16 )
		{
			// エラーウインドウ
			yield return CommonUtilBase.StartCoroutine( this.AlertNameWindow( charaRes.inResult ) );
			this.gameObject.SetActive( true );
			this.m_isBackKey = true;
			this.m_Mane.IsRotatable = true;
			yield break;
		}

		// Both keys are suffixed with the new character's number, and the notify key is set only
		// when that number is non-zero.
		PlayerPrefs.SetInt( GameConstants.FIRST_LOGIN_PLEASE_TOUCH + charaRes.CharacterNo, 1 );
		if ( charaRes.CharacterNo != 0 )
		{
			PlayerPrefs.SetInt( GameConstants.LOGIN_NOTIFY_DISABLE + charaRes.CharacterNo, 1 );
		}
		PlayerPrefs.SetInt( Module.gwl<string>(1355802264u), this.m_Mane.m_CharaSetting.curVoice );

		// A first character logs straight in; otherwise control returns to character select.
		if ( this.m_isNotExistCharacter == true )
		{
			yield return CommonUtilBase.StartCoroutine( this.StartLoginTask() );
		}
		else
		{
			yield return CommonUtilBase.StartCoroutine( this.m_Mane.ChangeCharaSelect() );
		}
	}

	/// <summary>
	/// Builds a PlayerInfo from two responses. The list response supplies the first entry's info,
	/// and the avatar response arrives through packetRecieveEvent. Both lambdas write the same
	/// captured local, and the handler is subscribed before the exchange starts so an avatar
	/// response that arrives during it is caught.
	/// </summary>
	private IEnumerator StartLoginTask()
	{
		NetManager netManager = NetManager.inst;
		PlayerInfo playerInfo = default(PlayerInfo);

		yield return netManager.StartAuth();

		bool bAvatarLoad = false;
		PacketRecieveHandler handler = delegate(PacketType paketType, ResponsePacket packet)
		{
			if ( paketType == PacketType.CHR_AVATAR2_RESPONSE )
			{
				ChrAvatar2ResponsePacket res2 = (ChrAvatar2ResponsePacket)packet;
				playerInfo.SetInfo( res2 );
				bAvatarLoad = true;
			}
		};
		netManager.packetRecieveEvent += handler;

		yield return netManager.ExchangePacket<ChrListResponsePacket>( delegate(ChrListResponsePacket chrList)
		{
			if ( chrList != null )
			{
				playerInfo.SetInfo( chrList.inCharaInfo[0] );
			}
        }, new ChrListRequestPacket(), 15f, 3);

		while ( bAvatarLoad == false ) yield return null;

		netManager.packetRecieveEvent -= handler;
		netManager.EndAuth();

		// Login uses the PlayerInfo filled by both lambdas.
		yield return netManager.StartLogin( playerInfo, true, 0, 0 );
	}
	
	/// <summary>
	/// Loops until the user cancels or submits a non-empty name, and calls result exactly once. An
	/// empty name shows an error window and then reopens input.
	/// </summary>
	private IEnumerator ShowNameInputWindow(System.Action<bool> result)
	{
		while ( true )
		{
			bool canContinueProcess = false;
			// Reassigned on each pass so the flag belongs to the current attempt.
			this.m_nameInputWindow.OnPushButtonFunc = delegate(bool res, string inputName)
			{
				canContinueProcess = res;
			};
			this.m_nameInputWindow.SetActive( true );

			while ( this.m_nameInputWindow.gameObject.activeSelf == true ) yield return null;

			if ( canContinueProcess == false )
			{
				result( canContinueProcess );
				yield break;
			}

			if ( string.IsNullOrEmpty( this.m_nameInputWindow.InputName ) == false )
			{
				result( canContinueProcess );
				yield break;
			}

			GameObject yes_no_obj = CommonApiBase.CreateUi( Module.gwm<string>(3018954045u), Module.gwn<string>(423081103u) );

			OKWindow ok_window = yes_no_obj.AddComponent<OKWindow>();
			ok_window.SetModal();
			ok_window.SetText( StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_ERROR_TITLE ), StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME_EX ) );
			ok_window.SetButtonText( StringTable.GetStringTable( StringTable.TableData.COMMON_CANCEL ) );
			
			yield return null;
			while ( yes_no_obj.activeSelf == true ) yield return null;
			
			Object.Destroy( yes_no_obj );
		}
	}

	/// <summary>
	/// Reports the yes/no choice before destroying the dialog. The confirmation text is formatted
	/// with the entered name.
	/// </summary>
	private IEnumerator ShowConfirmInputName(System.Action<bool> result, string inputName)
	{
		GameObject yes_no_obj = CommonApiBase.CreateUi( Module.gwo<string>(1190965769u), Module.gwm<string>(4209121330u) );
		
		YesNoWindow yes_no_window = yes_no_obj.AddComponent<YesNoWindow>();
		yes_no_window.SetModal();
		yes_no_window.SetText( StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME_CONFIRM_TITLE ), string.Format( StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME_CONFIRM ), inputName) );
		yes_no_window.SetButtonText( StringTable.GetStringTable( StringTable.TableData.COMMON_OK ), StringTable.GetStringTable( StringTable.TableData.COMMON_CANCEL ) );
		
		yield return null;
		while ( yes_no_obj.activeSelf == true ) yield return null;
		
		result( yes_no_window.m_result );
		
		Object.Destroy( yes_no_obj );
	}
	
	/// <summary>キャラを作る</summary>
	private IEnumerator MakeCharaTask( System.Action<ChrAddResponsePacket> dst )
	{
		var setting = this.m_Mane.m_CharaSetting;
		
		// Converts the setting's indices into ids; for example, curHairColor 2 sends
		// playerHairColorList[2].
		int insert_hair_style = this.selDat.GetHairIdBySex( setting.curGender, setting.curHairStyle );
		int insert_hair_color = this.selDat.playerHairColorList[ setting.curHairColor ];
		int insert_skin = this.selDat.playerBodyColorList[ setting.curSkin ];
		int insert_face = this.selDat.GetFaceIdBySex( setting.curGender, setting.curFace );
		// The default item is the first value of this constant entry parsed as int, or 0 when the
		// entry is absent; a non-numeric value makes int.Parse throw.
		ConstElement default_items = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.DEFAULT_ITEMS_SET_NO );
		
		int insert_default_item = 0;
		if ( default_items != null )
		{
			insert_default_item = int.Parse( default_items.value[0] );
		}
		
		// The connect dialog stays up until after dst has received the response.
		CommonUtilBase.CreateConnectDialog();
		
		ChrAddResponsePacket charaRes = null;
		yield return NetManager.inst.StartAuth();
		
		yield return CommonApi.MakePlayerStart( delegate(ChrAddResponsePacket result){
			charaRes = result;
		}, this.m_Mane.m_CharaSetting.name, this.m_Mane.m_CharaSetting.curGender, insert_face, insert_hair_style, insert_hair_color, insert_skin, this.m_Mane.m_CharaSetting.job, insert_default_item);
		NetManager.inst.EndAuth();
		
		yield return null;
		
		dst(charaRes);
		
		CommonUtilBase.DeleteConnectDialog();
	}
	
	/// <summary>
	/// Result 1 shows the name-in-use text, and any other code shows the generic failure text.
	/// </summary>
	private IEnumerator AlertNameWindow(byte in_Result)
	{
		GameObject yes_no_obj = CommonApiBase.CreateUi( Module.gwp<string>(3115240240u), Module.gwm<string>(3436975689u) );
		OKWindow ok_window = yes_no_obj.AddComponent<OKWindow>();
		ok_window.SetModal();

		if ( in_Result == 1 ){
		ok_window.SetText( StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_ERROR_TITLE ), StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_NAME_USED ) );
		}
		else{
		ok_window.SetText( StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_ERROR_TITLE ), StringTable.GetStringTable( StringTable.TableData.CHRCREATE_WINDOW_TEXT_FAILED ) );
		}

		yield return null;
		while ( yes_no_obj.activeSelf == true ) yield return null;
		
		Object.Destroy( yes_no_obj );
	}
	
	private enum SELECT_CATEGORY : int
	{
		GENDER,
		SKIN,
		HAIR,
	}
	/// <summary>
	/// Assigned in SetMane from the manager.
	/// </summary>
	private CharacterCreateSelectionData selDat;
	
	/// <summary>性別を変えるとき</summary>
	private IEnumerator SwitchingGender(int genderType)
	{
		CharacterCreateWindowManager.CharacterSetting setting = this.m_Mane.m_CharaSetting;
		
		if ( setting.curGender == genderType ) yield break;
		
		setting.curGender = genderType;

		List<int> faceList = null;
		List<int> hairList = null;
		if ( genderType == 0 )
		{
			faceList = this.selDat.playerManFaceTypeList;
			hairList = this.selDat.playerManHairTypeList;
		}
		else if ( genderType == 1 )
		{
			faceList = this.selDat.playerWomanFaceTypeList;
			hairList = this.selDat.playerWomanHairTypeList;
		}

		// Indices past the new gender's list reset to 0: curFace 5 with four faces becomes 0.
		if ( setting.curFace >= faceList.Count ) setting.curFace = 0;
		if ( setting.curHairStyle >= hairList.Count ) setting.curHairStyle = 0;

		this.m_selectGenderSprite.transform.localPosition = ( genderType == 0 ) ? this.m_maleButtonObj.transform.localPosition : this.m_femaleButtonObj.transform.localPosition;
		yield return this.UpdateCreateCharaData( setting );
	}
	
	/// <summary>キャラクター作成データを更新する</summary>
	private IEnumerator UpdateCreateCharaData(CharacterCreateWindowManager.CharacterSetting setting)
	{
		yield return m_Mane.UpdateAvatar(m_targetPlayr, setting);

		SkinnedMeshRenderer avater_mesh = this.m_targetPlayr.transform.Find( Module.gwp<string>(1273216731u) ).Find( Module.gwo<string>(2848887424u) ).GetComponent<SkinnedMeshRenderer>();

		// Works on sharedMesh, so every renderer using that mesh sees the new tangents.
		TangentSolver.calculateMeshTangents( avater_mesh.sharedMesh );
		this.m_Mane.m_CharaSetting = setting;
	}

	/// <summary>
	/// Returns a new list each call, in a fixed order: male, female, complete button, cancel
	/// button.
	/// </summary>
	public List<GameObject> GetLeftFocusObjList()
	{
		List<GameObject> resultList = new List<GameObject>();
		resultList.Add( this.m_maleButtonObj );
		resultList.Add( this.m_femaleButtonObj );
		resultList.Add( this.m_completeButtonLabel.transform.parent.gameObject );
		resultList.Add( this.m_cancelButtonLabel.transform.parent.gameObject );
		return resultList;
	}

}
