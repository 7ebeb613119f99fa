/*
 * Builds the character-select screen. Awake fills a text table keyed by TEXT_KEY ordinals from the
 * string table. The Start coroutine then creates the window UI and passes this manager to its
 * component. It waits for the settings check, shows a loading window while the 3D background map
 * loads, and removes that window one frame later. CloseAll tears down the window's character
 * objects, then the window, then this root object, in that order.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// キャラクター選択ウィンドウの管理スクリプト
/// </summary>
public class CharacterSelectWindowManager : MonoBehaviour
{
    public const string map_prefab_name = "CharaSelectMap/CharaSelectMap";          //初期マップ名
    /// <summary>
    /// Path of the camera inside the instantiated map; "(Clone)" is the suffix Unity adds to the
    /// name of an Instantiate copy of a prefab.
    /// </summary>
    public const string map_camera_name = "CharaSelectMap(Clone)/CS0001_Main_Camera";   //初期マップのカメラ名

    private GameObject m_CharacterSelectWindowObj;  //キャラクター選択ウィンドウのプレファブ
    private CharacterSelectWindow m_CharaSelWindowCom;  //ウィンドウのスクリプト

    //切り替わるテキスト
    public enum TEXT_KEY
    {
        /// <summary>
        /// Ordinals start at 0 and run without gaps, so they double as m_TextDict keys; a new
        /// member needs a matching assignment in TextLoad or its text stays empty.
        /// </summary>
        FIRST_LOGIN_TITLE = 0,
        FIRST_LOGIN_MSG,
        NEW_CREATE_BAR_NAME,
        CHR_SELECT_TITLE,
        DELETE_BUTTON,
        DELETE_TITLE,
        DELETE_CANCEL_BUTTON,
        DELETE_CONP,
        DELETE_CONFIRM_A,
        DELETE_CONFIRM_B,
        DELETE_CONFIRM_C,
        DELETE_CONFIRM_D,
        DELETE_CONFIRM_E,
        TITLE_BUTTON,
        TITLE_TITLE,
        TITLE_SHIFT,
        LOGIN_BUTTON,
        YES,
        NO,
        OK,
    }

    //各テキストの呼び出しキー格納ディクショナリ
    public CompactDictionary<int, string> m_TextDict;

    /// <summary>
    /// テキストをロードする
    /// </summary>
    private void TextLoad()
    {
        m_TextDict = new CompactDictionary<int, string>();

        // The enum has 20 names, so keys 0 to 19 each get an empty string, and every key exists
        // before the indexed assignments below replace the values.
        for (int i = 0; i < Enum.GetNames(typeof(TEXT_KEY)).Length; i++)
        {
            GenericDictionaryExtention.Add(m_TextDict, i, "");
        }

        // Table entries do not follow enum order (FIRST_LOGIN_TITLE reads CHARSELECT_09,
        // NEW_CREATE_BAR_NAME reads CHARSELECT_00), so match each key by name when editing.
        m_TextDict[(int)TEXT_KEY.FIRST_LOGIN_TITLE] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_09);
        m_TextDict[(int)TEXT_KEY.FIRST_LOGIN_MSG] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_10);
        m_TextDict[(int)TEXT_KEY.NEW_CREATE_BAR_NAME] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_00);
        m_TextDict[(int)TEXT_KEY.CHR_SELECT_TITLE] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_02);
        m_TextDict[(int)TEXT_KEY.DELETE_BUTTON] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_03);
        m_TextDict[(int)TEXT_KEY.DELETE_TITLE] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_04);
        m_TextDict[(int)TEXT_KEY.DELETE_CANCEL_BUTTON] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_05);
        m_TextDict[(int)TEXT_KEY.DELETE_CONP] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_07);
        m_TextDict[(int)TEXT_KEY.DELETE_CONFIRM_A] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_11);
        m_TextDict[(int)TEXT_KEY.DELETE_CONFIRM_B] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_12);
        m_TextDict[(int)TEXT_KEY.DELETE_CONFIRM_C] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_13);
        m_TextDict[(int)TEXT_KEY.DELETE_CONFIRM_D] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_14);
        m_TextDict[(int)TEXT_KEY.DELETE_CONFIRM_E] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_08);
        m_TextDict[(int)TEXT_KEY.TITLE_BUTTON] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_01);
        m_TextDict[(int)TEXT_KEY.TITLE_TITLE] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_15);
        m_TextDict[(int)TEXT_KEY.TITLE_SHIFT] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_06);
        m_TextDict[(int)TEXT_KEY.LOGIN_BUTTON] = StringTable.GetStringTable(StringTable.TableData.CHARSELECT_16);
        // YES, NO and OK read the API_ entries rather than the CHARSELECT_ ones.
        m_TextDict[(int)TEXT_KEY.YES] = StringTable.GetStringTable(StringTable.TableData.API_11);
        m_TextDict[(int)TEXT_KEY.NO] = StringTable.GetStringTable(StringTable.TableData.API_12);
        m_TextDict[(int)TEXT_KEY.OK] = StringTable.GetStringTable(StringTable.TableData.API_10);
    }

    /// <summary>
    /// Awakeは一度だけ呼ばれる
    /// </summary>
    private void Awake()
    {
        // Texts are loaded here so that m_TextDict is filled before Start creates the window and
        // hands it this manager.
        TextLoad();
    }

    /// <summary>
    /// Startはアクティベートされた最初のフレームで呼ばれる
    /// </summary>
    /// <returns></returns>
    private IEnumerator Start()
    {
        // The window is created before the first yield, so it exists from the first frame, before
        // the settings check finishes.
        CreateWindow();

        yield return CommonUtil.CheckAvabelSettingTask();

        NetManager.inst.CreateLoadingWindow(false);
        NetManager.inst.progress_max = 0;
        // Both progress values are 0 while the map loads.
        NetManager.inst.progress_current = NetManager.inst.progress_max;

        yield return LoadBackMap();

        // After the map is in place, max becomes 1 and current 0, and one frame passes before the
        // loading window is removed.
        NetManager.inst.progress_max = 1;
        NetManager.inst.progress_current = 0;

        yield return null;


        NetManager.inst.progress_current = 0;

        NetManager.inst.DestroyLoadingWindow();
    }

    /// <summary>
    /// キャラクター選択ウィンドウを生成
    /// </summary>
    private void CreateWindow()
    {
        //オブジェクトを生成
        m_CharacterSelectWindowObj = CommonApiBase.CreateUi("WindowCharacterSelect", "WindowCharacterSelect");
        m_CharaSelWindowCom = m_CharacterSelectWindowObj.GetComponent<CharacterSelectWindow>();

        // Only z is changed, to 0; x and y keep the values the window was created with.
        m_CharacterSelectWindowObj.transform.localPosition = new Vector3(m_CharacterSelectWindowObj.transform.localPosition.x, m_CharacterSelectWindowObj.transform.localPosition.y, 0f);

        //参照渡し
        m_CharaSelWindowCom.SetMane(this);
    }

    /// <summary>
    /// 他のシーンに移動する際のCharacterSelectWindowManagerが持つオブジェクトの破棄
    /// </summary>
    public void CloseAll()
    {
        //参照を切っているもの
        m_CharaSelWindowCom.DeleteCharacterObj();


        //Destroy前に参照を切らないといけないもの
        GameObject.DestroyImmediate(m_CharacterSelectWindowObj);

        //SceneRootを削除
        GameObject.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// キャラクター選択用の背後の3D背景マップをロードする
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadBackMap()
    {
        // This is the same path as map_prefab_name, written out here, so both must change
        // together.
        GameObject mapPrefab = (GameObject)Resources.Load("CharaSelectMap/CharaSelectMap");

        //マップをインスタンス化
        Instantiate(mapPrefab);


        //レイヤーマスクの変更
		//NGUI...メインカメラ
        Camera cameraMain = Camera.main;
        // Clears the four layer bits and keeps every other bit; for example, if UI were layer 5, 1
        // << 5 is 32, and & ~32 clears only that bit from the main camera's mask.
        cameraMain.cullingMask
            &= ~(1 << AvabelLayerMask.inst.UI
            | 1 << AvabelLayerMask.inst.WORK
            | 1 << AvabelLayerMask.inst.FULLSCREEN_UI
            | 1 << AvabelLayerMask.inst.OVERLAY_UI);

        //キャラクター選択画面のカメラのAudioListenerをfalseへ
        Camera.main.GetComponent<AudioListener>().enabled = false;

        // This runs only after the map is instantiated and the main camera is adjusted.
        PlayerController.inst.SetLightDirection();

        // All work happens before this point, so LoadBackMap finishes in a single step of the
        // caller's yield.
        yield break;
    }
}
