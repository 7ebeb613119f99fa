using UnityEngine;

/// <summary>
/// Header of the total point ranking list. Its name is the prefix of the ranking sprites
/// (TotalPointRankingHeader_img_ttrank_...) the list's bars use.
/// </summary>
public class TotalPointRankingHeader : MonoBehaviour
{
}
