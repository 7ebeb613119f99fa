/*
 * Caches war-field occupation data fetched by two CommonApi requests and joins it per area.
 * UpdateInfo must run as a coroutine before any lookup. It refills the area list sorted by field
 * number, then rebuilds the field-info map keyed by field number and the object map keyed by id.
 * GetWvWField combines the area at a list index with its field info and with the object of the
 * obelisk that global resources tie to that field. FieldNoToIndex turns a field number back into
 * that index.
 */
using System;
using System.Collections.Generic;

public class WvWOccupationControler
{
    /// <summary>
    /// A part left unset is null because no matching entry exists; GetWvWField always sets
    /// AreaInfo.
    /// </summary>
    public class WvWField
    {
        public WvWAreaInfo? AreaInfo { get; set; }

        public WvWFieldInfo? FieldInfo { get; set; }

        public WvWFieldOBj? ObjInfo { get; set; }
    }
    //---------------------------------------------------------
    private List<WvWAreaInfo> m_AreaInfos = new List<WvWAreaInfo>();
    public List<WvWAreaInfo> AreaInfos { get { return this.m_AreaInfos; } }
    public int AreaInfoCount { get { return this.m_AreaInfos.Count; } }

    private CompactDictionary<int, WvWFieldInfo> m_FieldInfos = new CompactDictionary<int, WvWFieldInfo>();
    private CompactDictionary<int, WvWFieldOBj> m_ObjInfos = new CompactDictionary<int, WvWFieldOBj>();
    //---------------------------------------------------------
    public System.Collections.IEnumerator UpdateInfo()
    {
        yield return CommonApi.WvWGetAreaInfo(
            (dst) =>
            {
                this.m_AreaInfos.Clear();
                if (dst != null)
                {
                    for (int loop = 0; loop < dst.Length; loop++)
                    {
                        WvWAreaInfo info = dst[loop];
                        this.m_AreaInfos.Add(info);
                    }
                }
                // The subtraction comparator sorts by ascending field_no: 3 comes before 7 because
                // 3 - 7 is negative. List indexes therefore follow field-number order.
                this.m_AreaInfos.Sort(
                    (info1, info2) => { return info1.field_no - info2.field_no; }
                    );
            }
        );
        //---------------
        yield return CommonApi.WvWGetFieldInfo(
            (fieldInfo, objInfo) =>
            {
                this.m_FieldInfos.Clear();
                if (fieldInfo != null)
                {
                    for (int loop = 0; loop < fieldInfo.Length; loop++)
                    {
                        WvWFieldInfo info = fieldInfo[loop];
                        this.m_FieldInfos.Add(info.field_no, info);
                    }
                }
                //-----
                this.m_ObjInfos.Clear();
                if (objInfo != null)
                {
                    for (int loop = 0; loop < objInfo.Length; loop++)
                    {
                        WvWFieldOBj info = objInfo[loop];
                        this.m_ObjInfos.Add(info.id, info);
                    }
                }
            }
        );
    }
    //---------------------------------------------------------
    public WvWField GetWvWField(int index)
    {
        // An index outside the sorted list yields null instead of throwing.
        if (index < 0 || index >= m_AreaInfos.Count)
            return null;

        WvWField output = new WvWField();
        output.AreaInfo = this.m_AreaInfos[index];
        if (m_FieldInfos.ContainsKey(output.AreaInfo.Value.field_no))
            output.FieldInfo = this.m_FieldInfos[output.AreaInfo.Value.field_no];
        //------------------------
        WvWObjectElement elem = GlobalResources.GLOBAL_RESOURCES.wvwObjectData.FindObeliskByFieldID(output.AreaInfo.Value.field_no);
        if (elem != null)
        {
            if (this.m_ObjInfos.ContainsKey(elem.id))
            {
                output.ObjInfo = this.m_ObjInfos[elem.id];
            }
        }
        return output;
    }
    //---------------------------------------------------------
    /// <summary>
    /// 기여값이 높은 기여 전장 반환
    /// </summary>
    public List<int> GetBattleWvWField(int pcNum)
    {
        List<int> output = new List<int>();
        foreach (var keys in this.m_FieldInfos)
        {
            int pcCount = 0;
            var data = keys.Value;
            int[] fieldData = data.force_pc_num;
            for (int loop = 0; loop < fieldData.Length; ++loop)
            {
                int dataNum = fieldData[loop];
                pcCount += dataNum;
                if (pcCount >= pcNum)
                {
                    output.Add(data.field_no);
                    break;
                }
            }
        }
        return output;
    }
    //---------------------------------------------------------
    public int FieldNoToIndex(int fieldNo)
    {
        // Returns -1 when no cached area has that field number.
        return this.m_AreaInfos.FindIndex(info => info.field_no == fieldNo);
    }
}
