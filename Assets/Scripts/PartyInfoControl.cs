/*
 * Draws a persistent party status panel that survives scene loads and is placed from the screen
 * size when it starts. Every frame it reads the member list from the shared PartyManager instance
 * and fills one child panel per member with a name and HP and MP bars. It then hides the remaining
 * panels up to four. Clicking the exit button destroys the panel, and clicking the name button
 * opens the party settings UI.
 */
using UnityEngine;

public class PartyInfoControl : UiPanelControl
{
    /** マウスオーバー/アウトの数値変更用のターゲットPC */
    public GameObject targetPc = null;
    

    private PartyManager partyMane = null;
    
    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // シーンが破棄されても破棄しない
        DontDestroyOnLoad( gameObject );
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        Transform ts = gameObject.transform;
        Vector3 position = ts.position;
        UIRoot rootScript = GameObject.Find( "Game/UIRootEx/MessageWindow/MessageRoot" ).GetComponent<UIRoot>();
        // Cached once here and used by Update on every frame afterwards.
        partyMane = PartyManager.inst;

        //parent左下ローカル座標.
        position.x = 0 - Camera.main.pixelWidth / 2f / (rootScript.manualHeight / 2f);
        // The screen half-width is divided by half the UI root's manual height; for example, a
        // width of 1280 with a manualHeight of 720 gives x = -640 / 360 ≈ -1.78.
        ts.position = position;

        //グループ情報.
        position = ts.position;
        // With the same manualHeight of 720 and a pixel height of 720, y = 360 / 360 = 1.
        position.y = (Camera.main.pixelHeight / 2f) / (rootScript.manualHeight / 2f);
        ts.position = position;
    }

    /// <summary>
    /// ChildClick
    /// </summary>
    public override void OnChildClick( GameObject component )
    {
        string compName = component.name;

        if ( compName == null )
        {
            return;
        }

        if ( component.name == "BtnExit" )
        {
            // The panel was kept alive by DontDestroyOnLoad, so it stays until this explicit
            // destroy.
            DestroyImmediate( gameObject, true );
        }
        // ウインドウ表示
        else if ( compName == "NameBtn" )
        {
            //表示
            GameObject partyApplyWin = CommonApiBase.CreateUi( "PartySetting" );

        }
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        var mb = partyMane.memberInfoS;

        //メンバー情報更新.
        float scaleMax = 160f;
        // Shared by both loops: the member loop leaves it at the member count, and the hiding loop
        // continues from there.
        int idx = 0;

        foreach ( var member in mb )
        {
            // Each member needs a child named "Panel" plus its index; this loop has no bound of
            // its own, so the children that exist limit how many members can be drawn.
            GameObject panelX = gameObject.transform.Find( "Panel" + idx ).gameObject;
            CommonUtilBase.SetActiveRecursively( panelX, true );
            var hpBar = panelX.transform.Find( "HpBar" ).gameObject;
            var mpBar = panelX.transform.Find( "MpBar" ).gameObject;

            //名前.
            var label = panelX.GetComponentInChildren<UILabel>();
            label.text = string.Format( "{0}", member.name );

            //hp.
            var hpValue = hpBar.transform.Find( "Background" ).gameObject;
            Vector3 _v3 = hpValue.transform.localScale;
            // The bar width is 160 times the rate; for example, an hpRate of 0.5 gives an x scale
            // of 80.
            _v3.x = scaleMax * member.hpRate;
            hpValue.transform.localScale = _v3;

            //mp.
            var mpValue = mpBar.transform.Find( "Background" ).gameObject;
            _v3 = mpValue.transform.localScale;
            _v3.x = scaleMax * member.mpRate;
            mpValue.transform.localScale = _v3;

            idx++;
        }

        //空き枠を非表示.
        for ( ; idx < 4; idx++ )
        {
            // For example, with 2 members this hides Panel2 and Panel3; with 4 or more it hides
            // nothing.
            GameObject emptyPanel = gameObject.transform.Find( "Panel" + idx ).gameObject;
            CommonUtilBase.SetActiveRecursively( emptyPanel, false );
        }
    }
}
