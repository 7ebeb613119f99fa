/*
 * Gathers tagged objects from a loaded map hierarchy into a list and finds the nearest one to a
 * position. Awake creates the list, and AddObject walks the map's hierarchy, adding each object
 * whose tag is in the tag table. Remove, Cleanup and Reset shrink the list. Static helpers map
 * enum values to tag strings by index and compute a seat position from a chair's transform.
 */
using System.Collections.Generic;
using UnityEngine;

//MapObj로부터 들어온 GameObject를 처리해주는 매니저
public class ObjectManager : MonoBehaviour
{
    private List<GameObject> m_ObjectList; //특정한 오브젝트들의 리스트
    //Tag는 적어도 맵을 로딩하는 순간에는 하나임을 전제로 한다.
    private static string[] ObjTagNames = { "chair" };

    public enum ObjType
    {
        Chair,
        Non,
        CAR
    }

    public ObjectManager()
    {
    }

    public static string GetTagName(ObjType type)
    {
        int idx = (int)type;
        if (idx >= 0)
        {
            // For Non (1), this check fails and the method returns an empty string.
            if (idx < ObjTagNames.Length)
            {
                return ObjTagNames[idx];
            }
        }

        return string.Empty;
    }

    public static ObjType GetObjType(string tag_name)
    {
        // Only the first table entry is compared, so any other tag returns Non.
        int count = 1;
        for (int i = 0; i < count; ++i)
        {
            if (ObjTagNames[i] == tag_name)
            {
                return (ObjType)i;
            }
        }
        return ObjType.Non;
    }

    private void Awake()
    {
        m_ObjectList = new List<GameObject>();
    }

    public void AddObject(GameObject map_obj)
    {
        AddHasTag(map_obj, ObjTagNames);
    }
    public void AddHasTag(GameObject root_obj, string tag)
    {
        int childCount = root_obj.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            GameObject child = root_obj.transform.GetChild(i).gameObject;
            if (child.tag == tag)
            {
                m_ObjectList.Add(child);
            }
            // The recursion visits every descendant depth-first, not just direct children.
            AddHasTag(child, tag);
        }
    }
    public void AddHasTag(GameObject root_obj, string[] tags)
    {
        int childCount = root_obj.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            GameObject child = root_obj.transform.GetChild(i).gameObject;
            for (int j=0; j< tags.Length; ++j)
            {
                string tag = tags[j];
                // A child is added once for each matching entry, so a repeated tag adds it again.
                if (child.tag == tag)
                {
                    m_ObjectList.Add(child);
                }
            }
            AddHasTag(child, tags);
        }
    }
    public void Remove(GameObject root_object)
    {
        if (m_ObjectList == null)
        {
            return;
        }

        if (root_object == null)
        {
            return;
        }

        int childCount = root_object.transform.childCount - 1;

        // Only direct children of root_object are matched, and every copy of each is removed.
        // Walking backward keeps RemoveAt from shifting entries not yet visited.
        for (; childCount>=0; --childCount)
        {
            GameObject child = root_object.transform.GetChild(childCount).gameObject;

            for (int j = m_ObjectList.Count-1; j>=0; --j)
            {
                if (child == m_ObjectList[j])
                {
                    m_ObjectList.RemoveAt(j);
                }
            }
        }
    }

    //Map이 unload 되는 순간에 call
    public void Cleanup()
    {
        if (m_ObjectList != null)
        {
            int count = m_ObjectList.Count - 1;
            for(; count >= 0; --count)
            {
                // Unity makes a destroyed GameObject test as false, so this drops entries
                // destroyed with the map.
                if (!m_ObjectList[count])
                {
                    m_ObjectList.RemoveAt(count);
                }
            }
        }
    }

    public void Reset()
    {
        m_ObjectList.Clear();
    }

    public GameObject GetNearPosObject(Vector3 in_pos, float in_dis, string tag)
    {
        GameObject result = null;
        float minDist = 0f;
        for (int i = 0; i < m_ObjectList.Count; ++i)
        {
            GameObject child = m_ObjectList[i];
            if (!child)
            {
                continue;
            }

            if (child.tag != tag)
            {
                continue;
            }

            float dist = Vector3.Distance(in_pos, child.transform.position);
            if (dist <= in_dis)
            {
                // Keeps the closest match within in_dis. With distances 3 and 2 and in_dis 2.5,
                // only the object at 2 qualifies. On a tie the earlier entry is kept, and the
                // result is null if nothing qualifies.
                if (result == null || dist < minDist)
                {
                    result = child;
                    minDist = dist;
                }
            }
        }
        return result;
    }

    public static Vector3 GetSitInChairPos(Transform obj_tr)
    {
        // Position (0,1,0), forward (0,0,1) and z scale 2 give (0,0.5,1).
        Vector3 std_pos = obj_tr.localScale.z * 0.5f * obj_tr.forward;
        std_pos.y -= 0.5f;
        return obj_tr.position + std_pos;
    }
}
