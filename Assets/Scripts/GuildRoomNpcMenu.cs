/*
 * Guild master menu panel; Awake is empty and Start only waits one frame.
 */
using System.Collections;

/// <summary>
/// ギルドメニュー：ギルドマスター
/// </summary>
public class GuildRoomNpcMenu : UiPanelControl
{
    protected override void Awake()
    {
    }

    private IEnumerator Start()
    {
        yield return null;
    }
}
