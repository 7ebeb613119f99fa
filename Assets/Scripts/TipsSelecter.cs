/*
 * Keeps a circular cursor over the tips filtered for a player level, starting at a random
 * position. Next and Prev move the cursor and return the element there. GetNext and GetPrev return
 * the same neighbors without moving the cursor. When there are no elements, every accessor returns
 * null.
 */
using UnityEngine;

public class TipsSelecter
{
    private int m_element_count;
    private int m_index;
    private TipsElement[] m_elements = new TipsElement[0];

    /// <summary>
    /// テクスチャー選定に利用する要素を登録する.
    /// </summary>
    /// <param name="player_level">プレイヤーレベル.</param>
    public void SetElements(int player_level)
    {
        // Filters tips down to those matching the player's level (none before the system data is loaded).
        m_elements = GlobalResources.GLOBAL_RESOURCES.tipsData?.FindAll(player_level) ?? m_elements;

        // 要素数がなければ0扱いにする
        m_element_count = m_elements.Length;
        // When tipsData is null, the earlier array is kept, and it is empty at first. The start
        // index is a random int modulo the count; for example, 17 with 5 elements gives 2.
        if (m_element_count < 1)
        {
            m_index = 0;
        }
        else
        {
            // 要素数が1つでもあれば乱数生成する.
            m_index = Random.Range(0, int.MaxValue) % m_element_count;
        }
    }

    public TipsElement Next()
    {
        if (m_element_count < 1)
        {
            return null;
        }    

        // Wraps past the end, so index 4 of 5 moves to 0.
        m_index = (m_index + 1) % m_element_count;
        return m_elements[m_index];
    }

    public TipsElement GetNext()
    {
        if (m_element_count < 1)
        {
            return null;
        }

        int next = (m_index + 1) % m_element_count;
        return m_elements[next];
    }

    public TipsElement Prev()
    {
        if (m_element_count < 1)
        {
            return null;
        }

        // Adding the count before subtracting keeps the value non-negative, because C# % keeps the
        // dividend's sign. For example, index 0 of 5 becomes 4.
        m_index = (m_index + m_element_count - 1) % m_element_count;
        return m_elements[m_index];
    }

    public TipsElement GetPrev()
    {
        if (m_element_count < 1)
        {
            return null;
        }

        int prev = (m_index + m_element_count - 1) % m_element_count;
        return m_elements[prev];
    }
}
