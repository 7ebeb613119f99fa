/*
 * Drives one block on screen by holding a GridBlock, a display object parented under itself, and a
 * GridManager that draws the cells. Find returns the controller on the scene object with the fixed
 * name; otherwise it instantiates a prefab from Resources and renames it. If the prefab is
 * missing, it returns null. The converter must be set before Init, Move or Rotate90, because each
 * of them maps the block through it.
 */
using UnityEngine;

public class GridMoveController : MonoBehaviour
{
	public static readonly string kGameObjectName = "@grid_move_controller";

	public static GridMoveController Find()
	{
		var controllerObject = GameObject.Find(kGameObjectName);
		if (controllerObject != null)
		{
			return controllerObject.GetComponent<GridMoveController>();
		}
		return Create();
	}

	public static GridMoveController Create()
	{
		GridMoveController move_controller = null;
		var game_object = Resources.Load("Prefabs/Materials/MaterialController");
		if (game_object != null)
		{
			move_controller = ((GameObject)Instantiate(game_object)).GetComponent<GridMoveController>();
			move_controller.gameObject.name = kGameObjectName;
		}
		return move_controller;
	}

	public GridBlock grid_block { get { return m_grid_block; } }

	public int angle { get { return m_grid_block.angle; } }

	public GameObject display_object { get { return m_display_object; } }

	public bool grid_visible { set { m_grid_manager.gameObject.SetActive(value); } }

	public float display_object_y
	{
		set
		{
			var pos = m_display_object.transform.localPosition;
			pos.y = value;
			m_display_object.transform.localPosition = pos;
		}
	}

	public Grid3DConverter converter { set { m_converter = value; } }

	public void Init(GameObject display_object, GridBlock grid_block)
	{
		m_display_object = display_object;
		m_display_object.transform.parent = this.transform;

		m_grid_block = grid_block;

		float grid_height = (float)m_grid_block.height;
		float grid_width = (float)m_grid_block.width;
		// Centres the model over the block and keeps its current height: a block 3 wide and 2 high
		// puts it at local (1.5, y, -1).
		m_display_object.transform.localPosition = new Vector3(grid_width / 2f, m_display_object.transform.localPosition.y, -grid_height / 2f);
		m_display_object.transform.eulerAngles = new Vector3(0f, (float)m_grid_block.angle, 0f);

		m_grid_manager.CreateGrid(m_grid_block.grids, m_converter.grid_size);

		this.transform.position = m_converter.GetPosition(m_grid_block);
	}

	/// <summary>
	/// The arguments are relative cell steps added to the block position, not absolute coordinates.
	/// </summary>
	public void Move(int x, int y)
	{
		m_grid_block.x += x;
		m_grid_block.y += y;

		transform.position = m_converter.GetPosition(m_grid_block);
	}

	public void Rotate90()
	{
		// Width and height have swapped, so the drawn cells are rebuilt and the model is
		// recentred.
		m_grid_block.Rotate90();

		m_grid_manager.CreateGrid(m_grid_block.grids, m_converter.grid_size);

		var position = m_converter.GetCenterLocalPosition(m_grid_block);
		var y = m_display_object.transform.localPosition.y;
		position.y = y;
		m_display_object.transform.localPosition = position;
		m_display_object.transform.eulerAngles = new Vector3(0f, (float)m_grid_block.angle, 0f);
	}

	[SerializeField]
	private GridManager m_grid_manager;

	private GameObject m_display_object;
	private Grid3DConverter m_converter;
	private GridBlock m_grid_block = new GridBlock();
}
