/*
 * Result row showing a team name and score, optionally highlighted green.
 */
using UnityEngine;

public class OfficialPvResultBar : MonoBehaviour {
  [SerializeField] UILabel NameLabel = null;
  [SerializeField] UILabel ScoreLabel = null;

  readonly Color32 MY_INFO_COLOR = new Color32 (0, 255, 0, 255);

  /// <summary>
  /// Marks the local player's own row.
  /// </summary>
  public void SetMyInfoColor() {
    NameLabel.color = MY_INFO_COLOR;
    ScoreLabel.color = MY_INFO_COLOR;
  }

  public void SetInfo(string team_name, int score , float in_windowHalfSize) {
    NameLabel.text = team_name;
    ScoreLabel.text = score.ToString();
  }
}
