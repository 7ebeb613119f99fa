/*
 * Scrollable window listing scores for the local player's team. Create builds it from the prefab
 * table, Awake loads the row prefab and sets the title, InfoUpdate fetches room players as a
 * coroutine and adds rows, and GetFocusObjList exposes those rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OfficialPvResultDetailWindow : UiPanelControl {

  [SerializeField]
  private UILabel TitleLabel;

  [SerializeField]
  private UIGrid Grid;

  [SerializeField]
  private UIDraggablePanel DraggablePanel;

  private List<GameObject> barList;

  private GameObject barPrefab;

  //==============================================
  // Method
  //==============================================

  //--------------------------------------
  /// <summary>
  /// 生成
  /// </summary>
  public static OfficialPvResultDetailWindow Create()
  {
    OfficialPvResultDetailWindow window = CommonApiBase.CreateUi(
        CommonApiBase.PrefabTableDataAccessor.uiOfficialPvPResultDetailWindow,
        CommonApiBase.PrefabTableDataAccessor.atlasUI)
      .GetComponent<OfficialPvResultDetailWindow>();
    return window;
  }

  //--------------------------------------
  /// <summary>
  /// アウェイク
  /// </summary>
  protected override void Awake()
  {
    base.Awake();

    this.barList = new List<GameObject>();

    this.barPrefab = (GameObject)Resources.Load("Prefabs/Battle/pfOfficialPvResultBar");
    this.TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_UI_PVP_RANK_DETAIL);

  }

  /// <summary>
  /// The connect dialog stays up while the yield waits for the request, whose callback stores the
  /// result in playerInfos.
  /// </summary>
  public IEnumerator InfoUpdate()
  {
    CommonUtilBase.CreateConnectDialog();
    PvpRoomPalyerInfo[] playerInfos = null;
    yield return CommonApi.PvpGetRoomPlayerDetailStart((infos) => {
      playerInfos = infos;
    });

    for (int i = 0; i < playerInfos.Length; i++)
    {
      // Only players whose team_type matches the local field player's team get a row.
      if (playerInfos[i].team_type == PlayerController.inst.fieldPlayer.teamType)
      {
        GameObject barObj = ChatWindowExec.CreatePreUI(this.barPrefab, this.Grid.transform);
        if (barObj != null)
        {
          // Lets drags on a row scroll the draggable panel.
          UIDragPanelContents dragContents = barObj.AddComponent<UIDragPanelContents>();
          dragContents.draggablePanel = this.DraggablePanel;
          var bar = barObj.GetComponent<OfficialPvResultBar>();
          if (playerInfos[i].character_no == PlayerController.inst.fieldPlayer.playerNo)
          {
            bar.SetMyInfoColor();
          }
          bar.SetInfo(playerInfos[i].name, playerInfos[i].score, 210f);
          this.barList.Add(barObj);
        }
      }
    }

    // The grid lays out the rows only after all are added.
    this.Grid.Reposition();
    CommonUtilBase.DeleteConnectDialog();
  }

  public List<GameObject> GetFocusObjList()
  {
    // Returns a new list of the same row objects, so callers can change it without touching
    // barList.
    List<GameObject> focusObjList = new List<GameObject>();
    foreach(GameObject barObject in this.barList)
    {
      focusObjList.Add(barObject);
    }
    return focusObjList;
  }

}
