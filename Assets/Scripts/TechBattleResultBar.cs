/*
 * Fills one result row by writing the given rank, name and result strings straight into its three
 * labels.
 */
using UnityEngine;

public class TechBattleResultBar : MonoBehaviour {
  [SerializeField]
  private UILabel m_RankLabel;
  [SerializeField]
  private UILabel m_NameLabel;
  [SerializeField]
  private UILabel m_ResultLabel;

  public void SetInfo(string _rank, string _name, string _result) {
    this.m_RankLabel.text = _rank;
    this.m_NameLabel.text = _name;
    this.m_ResultLabel.text = _result;
  }
}
