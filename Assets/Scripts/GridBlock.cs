/*
 * Models a rectangular block of cells at an integer grid position, stored as [row][column] with
 * rows along y. The size constructors make every cell solid. The block turns in 90-degree steps,
 * which swaps width and height. Overlap tests first intersect the two bounding boxes, then look
 * for a world cell that is set in both blocks.
 */
using UnityEngine;

public class GridBlock
{
	public GridBlock()
	{
	}

	public GridBlock(int width, int height)
	{
		CreateGrid(width, height);
	}

	public GridBlock(int width, int height, int x, int y)
	{
		CreateGrid(width, height);

		m_x = x;
		m_y = y;
	}

	/// <summary>
	/// Assigning copies the array into a new rectangular one. Height is the row count and width is
	/// the first row's length, so a null or empty array gives a 0x0 block.
	/// </summary>
	public bool[][] grids
	{
		get
		{
			return m_grids;
		}
		set
		{
			if (value == null)
			{
				m_height = 0;
				m_width = 0;
			}
			else
			{
				m_height = value.Length;
				m_width = 0;
				if (value.Length > 0 && value[0] != null && value[0].Length > 0)
				{
					m_width = value[0].Length;
				}
			}
			m_grids = new bool[m_height][];
			for (int i = 0; i < m_height; i++)
			{
				m_grids[i] = new bool[m_width];
				for (int j = 0; j < m_width; j++)
				{
					bool cell = false;
					if (j < value[0].Length)
					{
						cell = value[i][j];
					}
					m_grids[i][j] = cell;
				}
			}
		}
	}

	public int x { get { return m_x; } set { m_x = value; } }

	public int y { get { return m_y; } set { m_y = value; } }

	public int width { get { return m_width; } protected set { m_width = value; } }

	public int height { get { return m_height; } protected set { m_height = value; } }

	/// <summary>
	/// Inclusive world column of the last cell: x=4 and width=3 give 6. The clamp makes a
	/// zero-width block return x.
	/// </summary>
	public int right
	{
		get
		{
			int width = m_width - 1;
			if (width < 0) width = 0;
			return m_x + width;
		}
	}

	public int bottom
	{
		get
		{
			int height = m_height - 1;
			if (height < 0) height = 0;
			return m_y + height;
		}
	}

	public int angle
	{
		get { return m_angle; }
		// Rotates at most four times until the stored angle matches. Four turns return to the
		// start, so a value other than 0, 90, 180 or 270 leaves the shape unchanged.
		set
		{
			for (int i = 0; i < 4; i++)
			{
				if (m_angle == value)
				{
					break;
				}
				Rotate90();
			}
		}
	}

	public byte category { get { return m_category; } set { m_category = value; } }

	/// <summary>
	/// Null means the point lies outside the block; false means an empty cell inside it.
	/// </summary>
	public bool? GetWorldGrid(int x, int y)
	{
		if (x >= m_x && y >= m_y && m_width > x - m_x && m_height > y - m_y)
		{
			return m_grids[y - m_y][x - m_x];
		}
		return null;
	}

	/// <summary>
	/// Bounding boxes that touch are not enough: at least one shared cell must be true in both
	/// blocks.
	/// </summary>
	public bool IsOverlapping(GridBlock other)
	{
		int world_x, world_y, world_right, world_bottom;
		if (GetOverlapRect(other.m_x, other.m_y, other.right, other.bottom, out world_x, out world_y, out world_right, out world_bottom))
		{
			for (int y = world_y; y <= world_bottom; y++)
			{
				for (int x = world_x; x <= world_right; x++)
				{
					bool? grid1 = GetWorldGrid(x, y);
					bool? grid2 = other.GetWorldGrid(x, y);
					if (grid1 != null && grid2 != null && grid1.Value && grid2.Value)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// New row x is old column x, read from the last row upward, so a block 3 wide and 2 high
	/// becomes 2 wide and 3 high. The angle wraps from 270 to 0.
	/// </summary>
	public void Rotate90()
	{
		bool[][] new_grids = new bool[m_width][];
		for (int x = 0; x < m_width; x++)
		{
			new_grids[x] = new bool[m_height];
			for (int y = 0; y < m_height; y++)
			{
				new_grids[x][y] = m_grids[m_height - (y + 1)][x];
			}
		}

		int temp;
		temp = m_width;
		m_width = m_height;
		m_height = temp;

		m_grids = new_grids;

		m_angle = (m_angle + 90) % 360;
	}

	public void Reset()
	{
		for (int y = 0; y < m_height; y++)
		{
			for (int x = 0; x < m_width; x++)
			{
				m_grids[y][x] = false;
			}
		}
	}

	protected void CreateGrid(int width, int height)
	{
		m_grids = new bool[height][];
		for (int y = 0; y < height; y++)
		{
			m_grids[y] = new bool[width];
			for (int x = 0; x < width; x++)
			{
				m_grids[y][x] = true;
			}
		}

		m_width = width;
		m_height = height;
	}

	/// <summary>
	/// Edges are inclusive, so sharing a single column counts as overlap.
	/// </summary>
	protected bool IsOverlappingRect(int other_x, int other_y, int other_right, int other_bottom)
	{
		if (other_right >= m_x && right >= other_x && other_bottom >= m_y && bottom >= other_y)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Takes the larger left and top edges and the smaller right and bottom edges: columns 0..3 and
	/// 2..5 give 2..3. The outputs are zero when this returns false.
	/// </summary>
	protected bool GetOverlapRect(int other_x, int other_y, int other_right, int other_bottom, out int world_x, out int world_y, out int world_right, out int world_bottom)
	{
		if (IsOverlappingRect(other_x, other_y, other_right, other_bottom))
		{
			world_x = (other_x >= m_x) ? other_x : m_x;
			world_y = (other_y >= m_y) ? other_y : m_y;
			world_right = (other_right <= right) ? other_right : right;
			world_bottom = (other_bottom <= bottom) ? other_bottom : bottom;
			return true;
		}
		world_x = 0;
		world_y = 0;
		world_right = 0;
		world_bottom = 0;
		return false;
	}

	private int m_x;
	private int m_y;
	private int m_width;
	private int m_height;
	private int m_angle;
	private byte m_category;
	private bool[][] m_grids = new bool[0][];
}
