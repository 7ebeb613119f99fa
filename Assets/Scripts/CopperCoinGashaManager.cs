/*
 * Hosts the copper coin gacha window and shows gacha results in its place. Create instantiates the
 * prefab and stores the result callback, and the first Awake uses a PlayerPrefs flag to show a
 * one-time notice. ShowResultWindow hides the calling window and runs a result window until it is
 * destroyed. It then restores the caller and invokes the optional callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class CopperCoinGashaManager : WindowManager
{
    [SerializeField]
    private GameObject m_gasha_window;
    private static readonly string RESOURCE_PATH = "Gasha/CopperCoinGasha/Prefabs/CopperCoinGashaManager";
    private static readonly string FIRST_FLAG_DATA_NAME = "copper_coin_gasha_init_flag";

    public static CopperCoinGashaManager Create(Action<GameConstants.WindowResult> result)
    {
        CopperCoinGashaManager gasha_manager = CommonApiBase.CreateUi("UI(Clone)", RESOURCE_PATH).GetComponent<CopperCoinGashaManager>();

        gasha_manager.m_result = result;
        gasha_manager.transform.localPosition = Vector3.zero;

        return gasha_manager;
    }

    public void ShowResultWindow(GameObject client_window, GameGachaDoResponse res)
    {
        this.StartCoroutine(this.CreateResultWindow(client_window, res, null));
    }

    public void ShowResultWindow(GameObject client_window, GameGachaDoResponse res, Action call_back)
    {
        this.StartCoroutine(this.CreateResultWindow(client_window, res, call_back));
    }

    private void Awake()
    {
        // The flag is saved before the notice opens, so the notice shows only while the stored
        // preference is still 0.
        int firstNoticeFlag = PlayerPrefs.GetInt(FIRST_FLAG_DATA_NAME, 0);
        if (firstNoticeFlag == 0)
        {
            PlayerPrefs.SetInt(FIRST_FLAG_DATA_NAME, 1);
            ShowOKWindow(this.m_gasha_window, StringTable.GetStringTable((StringTable.TableData)3993), StringTable.GetStringTable((StringTable.TableData)3994));
        }
    }

    private IEnumerator CreateResultWindow(GameObject client_window, GameGachaDoResponse res, Action call_back)
    {
        client_window.SetActive(false);

        GameObject resultWindow = CopperCoinGashaResultWindow.Create(res, this).gameObject;

        // Unity's overloaded null check turns true once the result window is destroyed. Until then
        // the loop yields one frame at a time and the client window stays hidden.
        while (resultWindow != null)
        {
            yield return null;
        }

        client_window.SetActive(true);

        if (call_back != null)
        {
            call_back();
        }
    }
}
