/*
 * Finds the matching object closest to a point among the colliders that overlap a sphere and pass
 * a caller's test. GetObject queries physics at the current position and radius, both of which can
 * change between calls, and returns null when nothing matches.
 */
using System;
using UnityEngine;

//--------------------------------------------------
//! 指定位置付近から条件と合致したオブジェクトを取得する
//--------------------------------------------------
public class SphereSensor : IObjectSensor
{
    private Vector3 m_position;
    private float m_radius;

    public SphereSensor(Vector3 position, float radius)
    {
        m_position = position;
        m_radius = radius;
    }

    public Vector3 position
    {
        get
        {
            return m_position;
        }

        set
        {
            m_position = value;
        }
    }

    public float radius
    {
        get
        {
            return m_radius;
        }

        set
        {
            m_radius = value;
        }
    }

    public GameObject GetObject(Predicate<GameObject> dst)
    {
        Collider[] n = Physics.OverlapSphere(m_position, m_radius);
        GameObject placement_obj = null;
        // The starting threshold is the radius squared plus 1, so radius 2 gives 5. A match whose
        // transform position lies farther away than that is skipped, which can happen with a large
        // collider that only touches the sphere.
        float placement_sqr = m_radius * m_radius + 1.0f;

        for (int j = n.Length - 1; 0 <= j; j--)
        {
            if (dst.Invoke(n[j].gameObject))
            {
                var diff = n[j].transform.position - m_position;
                float diff_sqr = diff.sqrMagnitude;
                // The strict comparison keeps the object checked earlier on a tie, and the loop
                // runs from the end of the array.
                if (placement_sqr > diff_sqr)
                {
                    placement_obj = n[j].gameObject;

                    placement_sqr = diff_sqr;
                }
            }
        }
        return placement_obj;
    }
}
