using MiniJSON;
using UnityEngine;

/// <summary>ゲーム内進行に関するAPI群</summary>
/// <date>2017.07.06</date>
public class GameApi : CommonApi {
}
