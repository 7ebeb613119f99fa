/*
 * Moves items of type T between an available list and a selected list, with an optional cap on the
 * selection size. A negative max_select_amount, such as the default -1, means there is no cap. The
 * array properties return fresh copies, so callers can't change the internal lists through them.
 * The callback overloads report the outcome together with copies of both lists.
 */
using System.Collections.Generic;
using UnityEngine;

//リストから選択し、リストに戻すクラス
public class ListSelecter<T>
{
    //リストのデータ
    private List<T> m_list_datas = new List<T>();
    //選択されているデータ
    private List<T> m_select_datas = new List<T>();
    //最大選択可能数
    int m_max_select_amount = -1;
    //------------------------------------------------
    public ListSelecter() { }
    //------------------------------------------------
    //リストのデータゲット／セット
    public T[] list_datas
    {
        get{return m_list_datas.ToArray();}
        set
        {
            m_list_datas.Clear();
            m_list_datas.AddRange(value);
        }
    }
    //選択されているデータゲット
    public T[] select_datas
    {
        get { return m_select_datas.ToArray(); }
    }
    //---------------------------------------------------

    //---------------------------------------------------
    //最大選択可能数ゲット／セット
    public int max_select_amount
    {
        get { return m_max_select_amount; }
        set { m_max_select_amount = value; }
    }
    //---------------------------------------------------
    //-------------------------------------------
    public void SetListSelect(T[] list_datas,T[] select_datas)
    {
        // Replaces both lists without checking the cap or whether the two lists share items.
        m_list_datas.Clear();
        m_list_datas.AddRange(list_datas);
        m_select_datas.Clear();
        m_select_datas.AddRange(select_datas);
    }
    //------------------------------------------------
    //選択する
    //------------------------------------------------
    public bool AddSelect(T data)
    {
        // Refuses only when a cap is set and already reached. For example, a cap of 2 with 2 items
        // selected returns false and leaves both lists unchanged.
        if (m_select_datas.Count >= m_max_select_amount && m_max_select_amount >= 0)
        {
            return false;
        }
        else
        {
            m_select_datas.Add(data);
            // List.Remove drops the first equal item; data is still added to the selection even if
            // it was not in the list.
            m_list_datas.Remove(data);
        }

        return true;
    }
    public void AddSelect(T data, System.Action<bool, T[], T[]> dst)
    {
        bool succeeded = AddSelect(data);
        if (dst != null)
        {
            dst(succeeded, list_datas, select_datas);
        }
    }
    //------------------------------------------------

    //------------------------------------------------
    //リストに戻す
    //------------------------------------------------
    public bool RemoveSelect(T data)
    {
        if (m_select_datas.Count < 0)
        {
            return false;
        }
        else
        {
            m_select_datas.Remove(data);
            // The item is appended at the end, so its earlier position in the list is not
            // restored.
            m_list_datas.Add(data);
        }

        return true;
    }
    public void RemoveSelect(T data, System.Action<bool, T[], T[]> dst)
    {
        bool succeeded = RemoveSelect(data);
        if (dst != null)
        {
            dst(succeeded, list_datas, select_datas);
        }
    }
    //------------------------------------------------

    //---------------------------------------------
    public void ClearAll()
    {
        // max_select_amount keeps its current value.
        m_list_datas.Clear();
        m_select_datas.Clear();
    }
    //---------------------------------------------
}
