/*
 * Builds a grid of prefab copies as children of this object, spaced by interval along +x and -z
 * and shrunk by m_clearance so that neighbouring cubes leave a gap. Both CreateGrid overloads call
 * ClearGrid first, so only the latest grid stays alive. m_grids holds the copies row by row (z,
 * then x), with null for cells that were left out.
 */
using UnityEngine;

public class GridManager : MonoBehaviour 
{
	#region Inspector
	[SerializeField]
	private GameObject m_prefab;

	[SerializeField]
	private float m_clearance = 0.1f;
	#endregion

	#region Unit
	/// <summary>
	/// Starts as one empty row so that ClearGrid can loop over it before any grid exists, and
	/// ClearGrid resets it to the same shape.
	/// </summary>
	private GameObject[][] m_grids = new GameObject[][] { new GameObject[0] };
	#endregion

	#region Interface
	public void CreateGrid(int x_amount, int z_amount, float interval)
	{
		// init
		ClearGrid();
		// With interval 1 and clearance 0.1, each cube is 0.9 on every side.
		Vector3 scale = new Vector3(interval - m_clearance, interval - m_clearance, interval - m_clearance);

		// grids create
		m_grids = new GameObject[z_amount][];
		for(int z_n = 0; z_n < z_amount; z_n++)
		{
			m_grids[z_n] = new GameObject[x_amount];

			for(int x_n = 0; x_n < x_amount; x_n++)
			{
				var grid = m_grids[z_n][x_n] = (GameObject)Instantiate(m_prefab);
				Vector3 position = Vector3.zero;
        position.x += interval * x_n + 0.5f; // 0.5f ... per half of grid size.
				// Example: interval 2, x_n 1, z_n 0 gives x = 2.5 and z = -1.5, so row 0 lies just
				// below z = 0 and later rows go further toward -z.
				position.z += interval * -(z_n + 1) + 0.5f; // 0.5f ... per half of grid size.

				grid.transform.parent = this.transform;
				grid.transform.localPosition = position;
				grid.transform.localScale = scale;
      }
		}
	}

	public void CreateGrid(bool[][] grid_info, float interval)
	{
		// init
		ClearGrid();
		Vector3 scale = new Vector3(interval - m_clearance, interval - m_clearance, interval - m_clearance);

		// grids create
		m_grids = new GameObject[grid_info.Length][];
		for(int z_n = 0; z_n < grid_info.Length; z_n++)
		{
			m_grids[z_n] = new GameObject[grid_info[z_n].Length];

			for(int x_n = 0; x_n < grid_info[z_n].Length; x_n++)
			{
				// False cells get no object and stay null, and ClearGrid's truth test skips them.
				if(!grid_info[z_n][x_n])
				{
					m_grids[z_n][x_n] = null;
					continue;
				}

				var grid = m_grids[z_n][x_n] = (GameObject)Instantiate(m_prefab);
				Vector3 position = Vector3.zero;
        position.x += interval * x_n + 0.5f; // 0.5f ... per half of grid size.
				position.z += interval * -(z_n + 1) + 0.5f; // 0.5f ... per half of grid size.

				grid.transform.parent = this.transform;
				grid.transform.localPosition = position;
				grid.transform.localScale = scale;
			}
		}
	}

	public void ClearGrid()
	{
		foreach(var grids in m_grids)
		{
			foreach(var grid in grids)
			{
				// Unity's Destroy removes the object at the end of the frame, not right away.
				if(grid) Destroy(grid);
			}
		}
		m_grids = new GameObject[][] { new GameObject[0] };
	}
	#endregion
}
