/// <summary>
/// Handles clicks in a menu panel for another player, choosing the action by the clicked child's
/// name and using the target fields set on the panel. The first button compares the target's player
/// number with the local main player. For another player it writes a chat log entry and destroys
/// the panel at once. For the local player it opens another UI and leaves the panel open. The other
/// two buttons both start the same party request coroutine for the target and then destroy the
/// panel.
/// </summary>
public class ComminicationMenuControl : UiPanelControl
{
    public string targetPcName;

    public SeatNo targetPcSeatId;
    //パーティ招待用
    public int targetPcPlayerNo;

    public override void OnChildClick(UnityEngine.GameObject component)
    {
        string name = component.name;
        if (name != null)
        {
            if (name == Module.gwp<string>(2703450521u))
            {
                if (targetPcPlayerNo != CommonUtilBase.FindUnityComponent<NetManager>().mainPlayer.playerNo)
                {
                    //フレンドリクエスト

                    CommonApi.ChatLog(0, Module.gwo<string>(139501787u));
                    UnityEngine.Object.DestroyImmediate(base.gameObject, true);
                }
                else
                {
                    //プレイヤー情報ボタン
                    CommonApiBase.CreateUi(Module.gwm<string>(1541369653u));
                }
                return;
            }
            if (name == Module.gwo<string>(1393739511u))
            {
                //訪問招待ボタン
                CommonUtilBase.StartCoroutine(CommonApi.PartyRequestTask(this.targetPcPlayerNo, this.targetPcName, string.Empty));
                UnityEngine.Object.DestroyImmediate(base.gameObject, true);
                return;
            }
            if (name == Module.gwm<string>(3040271124u))
            {
                //パーティ招待
                CommonUtilBase.StartCoroutine(CommonApi.PartyRequestTask(this.targetPcPlayerNo, this.targetPcName, string.Empty));
                UnityEngine.Object.DestroyImmediate(base.gameObject, true);
                return;
            }
        }
    }

    private void Start()
    {
        // The child found here must exist, and targetPcName must be assigned before Start runs, or
        // the label shows the wrong name.
        base.transform.Find(Module.gwo<string>(4048011421u)).gameObject.GetComponentInChildren<UILabel>().text = this.targetPcName;
    }
}
