/*
 * Defers this menu component's setup until the game system's scene-initialization state allows the
 * menu window stage. Until then Update returns early every frame. Once allowed, it looks up
 * NetManager, disables itself so Update stops being called, marks itself initialized, and then
 * advances the shared scene-init state so the next stage can run. Separately, a static GUI
 * visibility flag is shared by all code and pushed to an FPS counter object when one exists.
 */
using UnityEngine;

public class MenuWindow : MonoBehaviour
{
    #region VARIABLE

    /// <summary>GUI介面顯示</summary>
    static private bool guiVisibleInner = true;
    /// <summary>
    /// Static, so one value serves every instance; the getter returns only the stored flag and
    /// never reads the counter back.
    /// </summary>
    static public bool guiVisible
    {
        set
        {
            guiVisibleInner = value;
            // The counter is looked up by object name on every assignment; if no object named
            // "FPSCounter" exists, only the static flag changes.
            var fpsCounterObj = GameObject.Find( "FPSCounter" );
            if ( fpsCounterObj != null )
            {
                TestFPSCounter fpsCounter = fpsCounterObj.GetComponent<TestFPSCounter>();
                fpsCounter.isVisible = value;
            }
        }
        get
        {
            return guiVisibleInner;
        }
    }

    NetManager netMane;
    GameObject m_mymapMan;

    /// <summary>Debug Flag</summary>
    private bool isDebugFlag = false;
    /// <summary>
    /// Guards the one-time setup in Update; together with disabling the component in
    /// SequentialStart, it keeps the setup and the state advance from running twice.
    /// </summary>
    bool b_init = false;

    //ギルドに加入するために本人以外の承認が必要か.
    private bool isGuildPermmision = true;

    private bool isUivisible = true;

    #endregion

    /// <summary>② シーケンシャルAwake</summary>
    private void SequentialAwake()
    {

        //------------------------------------------------------------------------------------------
        //コンポーネント参照

        //ネットワーク
        netMane = CommonUtilBase.FindUnityComponent<NetManager>();

    }

    /// <summary>③ シーケンシャルStart</summary>
    private void SequentialStart()
    {

        //------------------------------------------------------------------------------------------
        this.enabled = false;
    }

    // 初期状態判定
    void Update()
    {
        //初期化してない場合
        if ( !b_init )
        {
            //------------------------------------------------------------------------------------------
            //① ステート読み込み
            if ( !GameSystemBase.isEnableInit( GameSystemBase.sceneInitState.INIT_MENUWINDOW ) )
                return;

            //② シーケンシャルAwake
            SequentialAwake();

            //③ シーケンシャルStart
            SequentialStart();

            //初期化したので false に
            b_init = true;
            //------------------------------------------------------------------------------------------
            //④ 読み込み→InGame ステートへ
            GameSystemBase.ProgInitSceneState();
        }
    }
}
