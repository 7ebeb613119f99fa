/*
 * Shows one PvP defense room as a bar and passes it on when clicked. Assigning element does more
 * than store the room: it looks up the room's mission in the defense data to fill the name label
 * and writes the joined and maximum member counts. A click hands the stored room to anyone
 * listening on onClick, but only while a room is set.
 */
using UnityEngine;

/// <summary>
/// ディフェンストップの左にある部屋を選択するボタン
/// ここの部屋に入り部隊編成をしたり、戦闘が開始される
/// </summary>
public class DefenseRoomBar : MonoBehaviour
{
    PvpRoomInfo? _element = null;
    DefenseTopWindow.RoomClickEvent _onClick = new DefenseTopWindow.RoomClickEvent();

    [SerializeField] UILabel _roomNameLabel;
    UILabel roomNameLabel => _roomNameLabel;

    [SerializeField] UILabel _memberLabel;
    UILabel memberLabel => _memberLabel;

    public PvpRoomInfo? element
    {
        get { return _element; }
        set
        {
            _element = value;

            if (element.HasValue)
            {
                DefenseElement defenseElement = GlobalResources.GLOBAL_RESOURCES.defenseData.find(element.Value.mission_no);

                // A mission number missing from the defense data gives a blank name rather than an
                // error.
                roomNameLabel.text = defenseElement != null ? defenseElement.name : string.Empty;
                // Example: current_join 2 and maximum_join 4 display "2/4".
                memberLabel.text = element.Value.current_join + "/" + element.Value.maximum_join;
            }
            else
            {
                roomNameLabel.text = string.Empty;
                memberLabel.text = string.Empty;
            }
        }
    }

    public DefenseTopWindow.RoomClickEvent onClick => _onClick;

    void OnClick()
    {
        if (element == null)
        {
            return;
        }

        onClick.Invoke(element.Value);
    }

    public void SetNonLabel()
    {
        // The setter empties both labels first, so the table text must be written afterwards;
        // otherwise it would be wiped, and the member label stays blank.
        element = null;
        roomNameLabel.text = StringTable.GetStringTable(StringTable.TableData.LABEL_0176);
    }
}
