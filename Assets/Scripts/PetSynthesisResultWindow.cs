/*
 * Shows the outcome of a pet synthesis in a window listing the material pet and the resulting pet,
 * and runs the sequence of pet windows that opens pet management. Create builds the result window
 * from a prefab, and Init fills its labels, loads both pet bars one after the other in a coroutine
 * and focuses the OK button. Pressing OK or the back key reports CANSEL to the caller's delegate
 * and destroys the window. PetWindowManager's Start asks the server for cleared achievements. If
 * the configured one is missing, it shows a notice and then a gift window, waiting for each to
 * close, before opening the pet management window, whose callback destroys the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

// ペット合成完了ウィンドウ
public class PetSynthesisResultWindow : UiPanelControl
{
	//---------------------- SerializeField -----------------------//

	/// <summary>成功・失敗タイトル</summary>
	[SerializeField]
	private UILabel m_TitleLabel;
	/// <summary>OKボタン</summary>
	[SerializeField]
	private UILabel m_OkButtonLabel;
	
	/// <summary>素材ペットバー</summary>
	[SerializeField]
	private ResultPetBar m_BasePetBar;
	/// <summary>結果ペットバー</summary>
	[SerializeField]
	private ResultPetBar m_ResultPetBar;
	/// <summary>レベルアップ時に付けるアイコン</summary>
	[SerializeField]
	private UISprite m_LvUpIcon;

	//---------------------- Private Field -----------------------//

	/// <summary>結果を受取るデリゲート</summary>
	private System.Action< GameConstants.WindowResult > m_Result;
	/// <summary>フォーカス管理</summary>
	private UIFocusableComponent m_FocusCom;

	//---------------------- Public ----------------------//

	/// <summary>合成完了ウィンドウ作成</summary>
	public static PetSynthesisResultWindow Create( System.Action< GameConstants.WindowResult > result, PetData base_data, PetData after_data, bool is_gSuccess )
	{
		var window = CommonApiBase.CreateUi( "Prefabs/UI/Windows/PetSynthesisResultWindow" ).GetComponent< PetSynthesisResultWindow >();
		// Init must run straight after instantiation because it assigns m_Result, which both close
		// handlers invoke.
		window.Init( result, base_data, after_data, is_gSuccess );

		return window;
	}

	//---------------------- Private -----------------------//

	/// <summary>初期化</summary>
	private void Init( System.Action< GameConstants.WindowResult > result, PetData base_data, PetData after_data, bool is_gSuccess )
	{
		// 結果を受取るデリゲート登録
		m_Result = result;
		// 成功・失敗のタイトル設定
		m_TitleLabel.text = is_gSuccess ? StringTable.GetStringTable( StringTable.TableData.GACHA_SUCCESS ) : StringTable.GetStringTable( StringTable.TableData.GACHA_FAILURE );

		// 非同期で初期化処理実行
		StartCoroutine( Init( base_data, after_data ) );
		
		// ボタンラベル設定
		m_OkButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.OK_BUTTON );

		// Focus is set without waiting for the pet-bar coroutine started above, so it may still be
		// loading.
		SetFocus();
	}

	/// <summary>ペットデータ設定</summary>
	private IEnumerator Init( PetData base_data, PetData after_data )
	{
		// 素材ペット設定
		yield return m_BasePetBar.SetBasePetData( base_data );
		// 合成結果ペット設定
		yield return m_ResultPetBar.SetResultPetData( after_data, base_data );
	}

	/// <summary>オブジェクトをクリック</summary>
	public override void OnChildClick( GameObject component )
	{
		var com_name = component.name;
		// Clicks are routed by the child GameObject's name, and any name other than "OkButton" is
		// ignored.
		switch( com_name )
		{
			case( "OkButton" ):
				// キャンセルで返す
				m_Result( GameConstants.WindowResult.CANSEL );
				Destroy( gameObject );
				break;
		}
	}

	/// <summary>バックキーを押した際に呼ばれる</summary>
	public override void OnBackKey()
	{
		// While an overlay panel exists, the back key does nothing in this window.
		if( OverlayUiPanelControl.isExist ) { return; }

		// キャンセルで返す
		m_Result( GameConstants.WindowResult.CANSEL );
		Destroy( gameObject );
	}

	/// <summary>フォーカス設定</summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ONLY_SELECT, gameObject );
	}

	/// <summary>フォーカスオブジェクトリストの取得</summary>
	private List< GameObject > GetFocusObjList()
	{
		List< GameObject > objects = new List< GameObject >();
		// The focus target is the object one level above the OK label, not the label itself.
		objects.Add( m_OkButtonLabel.transform.parent.gameObject );

		return objects;
	}
}

// ペット機能ウィンドウ管理機能
public class PetWindowManager : MonoBehaviour
{
	public static PetWindowManager Create()
	{
		// Adding this component to a new GameObject makes Unity run Start as a coroutine, which
		// drives the whole window sequence.
		PetWindowManager p = new GameObject( "petAchieveManager" ).AddComponent< PetWindowManager >();

		return p;
	}

	private IEnumerator Start()
	{
		// Default achievement number, replaced by the first value of the const entry when that
		// entry exists.
		int achieve_no = 1012;
		bool isGained = false;

		// ペット絆ガチャから「初めての絆キャラゲット」の取得済み確認
		ConstElement data = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.PET_FIRST_GAIN_ACHIEVE_NO );

		if( data != null )
		{
			// 初めての絆キャラのお知らせに書いてあるペット絆ガチャでゲットしたペット
			achieve_no = int.Parse( data.value[0] );
		}

		CommonUtilBase.CreateConnectDialog();

		// The callback sets isGained if any cleared number equals achieve_no; with an empty array
		// it stays false, so the notice and gift windows appear.
		yield return CommonApi.AchieveGetClearListStart( (int[] clearedAchieveNos) =>
		{
			for( int i = 0; i < clearedAchieveNos.Length; ++i )
			{
				int entryAchieveNo = clearedAchieveNos[i];
				if( entryAchieveNo == achieve_no ) { isGained = true; }
			}
		} );

		CommonUtilBase.DeleteConnectDialog();

		if( !isGained )
		{
			// The callback does nothing, and the loop below detects closing by the window
			// reference comparing as null once Unity destroys it.
			OkWindowExec okWindow = OkWindowExec.Create( ( bool res ) =>
			{
				// nop
			}, StringTable.GetStringTable( StringTable.TableData.PET_TUTORIAL_RESTART_CONF ), StringTable.GetStringTable( StringTable.TableData.PET_TUTORIAL_RESTART_IND ) );

			// OKウィンドウが閉じるまで待機
			while( okWindow )
			{
				yield return null;
			}

			// If the gift window reports CANSEL, the manager is destroyed, which also stops this
			// coroutine, so no management window is opened.
			PetGiftWindow petGiftWindow = PetGiftWindow.Create( ( GameConstants.WindowResult res ) =>
			{
				// その場から削除
				if (res == GameConstants.WindowResult.CANSEL)
				{
					Destroy( gameObject );
				}
			}, this );

			// ギフトウィンドウが閉じるまで待機
			while( petGiftWindow )
			{
				yield return null;
			}
		}

		// ペット管理画面
		PetManageWindow.Create( ( GameConstants.WindowResult res ) =>
		{
			// その場から削除
			Destroy( gameObject );
		} );
	}
}
