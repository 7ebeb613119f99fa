public partial class GridWorld
{
    /// <summary>
    /// Field bounds are inclusive and can only be set through the write-only properties below;
    /// while all four are 0 the field is a single cell and field_width is 1.
    /// </summary>
    private int m_field_left = 0;
    private int m_field_right = 0;
    private int m_field_top = 0;
    private int m_field_bottom = 0;

    /// <summary>
    /// Blocks are stored by caller-chosen key; AddBlock keeps each key unique.
    /// </summary>
    private CompactDictionary<long, GridBlock> m_blocks = new CompactDictionary<long, GridBlock>();

    public GridWorld() { }

    public int field_left { set { m_field_left = value; } }
    public int field_right { set { m_field_right = value; } }
    public int field_top { set { m_field_top = value; } }
    public int field_bottom { set { m_field_bottom = value; } }

    /// <summary>
    /// Bounds are inclusive, so left 0 and right 9 give a width of 10.
    /// </summary>
    public int field_width { get { return m_field_right - m_field_left + 1; } }

    /// <summary>
    /// A key that is already present is rejected with false, and the stored block is kept.
    /// </summary>
    public bool AddBlock(long key, GridBlock block)
    {
        if (m_blocks.ContainsKey(key))
        {
            return false;
        }
        m_blocks.Add(key, block);
        return true;
    }

    /// <summary>
    /// Returns null when no block has that key.
    /// </summary>
    public GridBlock GetBlock(long key)
    {
        if (m_blocks.ContainsKey(key))
        {
            return m_blocks[key];
        }
        return null;
    }

    public void RemoveBlock(long key)
    {
        if (m_blocks.ContainsKey(key))
        {
            m_blocks.Remove(key);
        }
    }

    public void Clear()
    {
        m_blocks.Clear();
    }

    /// <summary>
    /// ブロックが壁を跨いでいるかを判定
    /// </summary>
    /// <returns>1ならx軸方向に超過/2ならy軸方向に超過</returns>
    public int IsOverWall(GridBlock block, int move_x, int move_y)
    {
        // Bit flags: 1 marks an x overrun and 2 a y overrun, so 3 means both.
        int flg = 0;

        //x軸方向に移動
        block.x += move_x;
        if (block.x < m_field_left || block.right > m_field_right)
        {
            int begin, end;
            if (block.x < m_field_left)
            {
                begin = block.x;
                end = m_field_left;
            }
            else
            {
                begin = m_field_left;
                end = block.right;
            }
            // Scans the columns outside the field on row block.y; a non-null cell from
            // GetWorldGrid marks an occupied cell there. For example, with left 0 and block.x -2
            // after the move, x = -2 and -1 are checked.
            for (int x = begin; x < end; x++)
            {
                var b = block.GetWorldGrid(x, block.y);
                if (b != null)
                {
                    flg |= 1;
                    break;
                }
            }
        }
        block.x -= move_x;

        //y軸方向に移動
        block.y += move_y;
        // On this axis the range starts at m_field_top when block.y is at or past it, otherwise it
        // runs from m_field_bottom + 1 up to block.bottom inclusive.
        if (block.y >= m_field_top || block.bottom <= m_field_bottom)
        {
            int begin, end;
            if (block.y >= m_field_top)
            {
                begin = m_field_top;
                end = block.bottom;
            }
            else
            {
                begin = m_field_bottom + 1;
                end = block.bottom + 1;
            }
            for (int y = begin; y < end; y++)
            {
                var b = block.GetWorldGrid(block.x, y);
                if (b != null)
                {
                    flg |= 2;
                    break;
                }
            }
        }
        block.y -= move_y;

        return flg;
    }

    /// <summary>
    /// Rather than flags, this overload returns the shift needed on each axis, which is 0 when
    /// nothing is outside.
    /// </summary>
    public bool IsOverWall(GridBlock block, out int over_x, out int over_y)
    {
        over_x = 0;

        int begin, end;

        //x軸超過を判定する
        over_y = 0;
        begin = 0;
        end = 0;
        if (block.x >= m_field_left)
        {
            begin = m_field_right + 1;
            end = block.right + 1;
        }
        else if (block.right <= m_field_right)
        {
            begin = m_field_left;
            end = block.right;
        }

        for (int x = begin; x < end; x++)
        {
            var b = block.GetWorldGrid(x, block.y);
            if (b != null)
            {
                //x要素で超過が見つかった
                if (x < block.x)
                {
                    // Trace with right 9, block spanning x 8 to 11, and an occupied cell at 10:
                    // begin is 10, so over_x is -(10 - 10 + 1) = -1.
                    over_x = begin - x;
                }
                else
                {
                    over_x = -(x - begin + 1);
                }
                break;
            }
        }

        //y軸超過を判定する
        begin = 0;
        end = 0;
        if (block.y >= m_field_top)
        {
            begin = m_field_bottom + 1;
            end = block.bottom + 1;
        }
        else if (block.bottom <= m_field_bottom)
        {
            begin = m_field_top;
            end = block.bottom;
        }

        //x位置で調査する
        var x_pos = block.x + over_x;
        for (int y = begin; y < end; y++)
        {
            var b = block.GetWorldGrid(x_pos, y);
            if (b != null)
            {
                //y要素で超過が見つかった
                //内側に戻す量にする
                over_y = (y < block.y) ? begin - y : -(y - begin + 1);
                break;
            }
        }

        // True when either axis needs a shift.
        return (over_y != 0 || over_x != 0);
    }

    /// <summary>
    /// Blocks only collide when they share at least one category bit; the block itself is skipped
    /// by reference.
    /// </summary>
    public bool IsOverlapping(GridBlock block)
    {
        foreach (var v in m_blocks.Values)
        {
            if (v != block)
            {
                if (((block.category & v.category) != 0) && v.IsOverlapping(block))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Converts a position to offsets from the left and top edges; for example, left 3 and x 5 give
    /// index_x 2.
    /// </summary>
    public void GetGridXYIndex(int x, int y, out int index_x, out int index_y)
    {
        index_x = -(m_field_left - x);
        index_y = -(m_field_top - y);
    }

    public void GetGridPositionInXYIndex(int index_x, int index_y, out int x, out int y)
    {
        x = m_field_left + index_x;
        y = m_field_top + index_y;
    }

    public void GetPositionInIndex(int index, out int x, out int y)
    {
        int index_x, index_y;
        GetGridXYIndexInIndex(index, out index_x, out index_y);
        GetGridPositionInXYIndex(index_x, index_y, out x, out y);
    }

    /// <summary>
    /// Row-major order: with width 10, (2, 1) maps to 12.
    /// </summary>
    public int GetGridIndexInXYIndex(int index_x, int index_y)
    {
        return index_y * field_width + index_x;
    }

    public int GetGridIndexInPosition(int x, int y)
    {
        int index_x, index_y;
        GetGridXYIndex(x, y, out index_x, out index_y);
        return GetGridIndexInXYIndex(index_x, index_y);
    }

    /// <summary>
    /// Inverse of GetGridIndexInXYIndex: index 12 with width 10 gives (2, 1).
    /// </summary>
    public void GetGridXYIndexInIndex(int index, out int index_x, out int index_y)
    {
        int width = field_width;
        index_x = index % width;
        index_y = index / width;
    }
}
