using UnityEngine;

/// <summary>
/// 공성전 - 일반 영지 정보
/// </summary>
public class SiegeFieldBar : MonoBehaviour
{
    [SerializeField]
    UILabel nameLabel;

    public int filedNo { get; private set; }

    /// <summary>
    /// ele must not be null, since its name and number are read without a check.
    /// </summary>
    public void Init(FieldElement ele)
    {
        nameLabel.text = ele.field_jname;
        filedNo = ele.field_no;
    }
}
