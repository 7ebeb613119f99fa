/*
 * Keeps a vertical list of bar GameObjects under a grid inside a clipped, draggable panel, and
 * forwards bar clicks to a settable callback. Bars are added one at a time or built in bulk from a
 * resource path, and then laid out by ScrollReset, which restores the clip range captured in
 * Awake. Removing a bar with RemoveBarStartAnimation destroys it and records the start positions
 * of its neighbours. Update then slides those neighbours across the gap over animationTime
 * seconds. Clicks are ignored until the slide ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScrollBarPanel_lambda : UiPanelControl
{
	[SerializeField]
	UISprite m_BackSprite;

	[SerializeField]
	UIGrid	m_BarRoot;

	[SerializeField]
	UIPanel m_Panel;

	[SerializeField]
	UIDraggablePanel m_DragPanel;

	[SerializeField]
	UIScrollBar m_ScrollBar;

	// BackSprite의 크기에 맞춰 센터
	Vector4 m_PanelCenterPos;

	List<GameObject> m_BarList;

	/// <summary>
	/// Bar count at or below which a removal skips the slide and just re-lays the list.
	/// </summary>
	[SerializeField]
	int scrollThreshold = 1;

	public UIDraggablePanel draggablePanel
	{
		get{ return m_DragPanel; }
	}

	public UIGrid BarRoot
	{
		get{ return m_BarRoot; }
	}

	public UIScrollBar ScrollBar
	{
		get{ return m_ScrollBar; }
	}

	System.Action<GameObject> m_BarClickFunc;

	public System.Action<GameObject> BarClickFunc
	{
		get{ return m_BarClickFunc; }
		set{ m_BarClickFunc = value; } 
	}

	public List<GameObject> BarList {
		get { return m_BarList;  }
	} 

	[SerializeField]
	bool m_isUseBGSpriteScaleAsPanelRange;

	[SerializeField]
	int m_TestBarNum;

	protected override void Awake()
	{

		base.Awake();

		// Must run before m_PanelCenterPos is captured below, or the saved range would be the
		// pre-resize one.
		if(m_isUseBGSpriteScaleAsPanelRange)
			m_Panel.clipRange = new Vector4(0, 0, m_BackSprite.transform.localScale.x, m_BackSprite.transform.localScale.y);

		if(null == m_BarList)
			m_BarList = new List<GameObject>();

		m_PanelCenterPos = m_Panel.clipRange;
	}




	/// <summary>
	/// Reached when a bar linked through UiComponentControl is clicked; the callback is suppressed
	/// while a removal slide is running, since bar positions are mid-move.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		if(null != m_BarClickFunc)
		{
			if (!_isAnimation) 
			{
				m_BarClickFunc(component);
			}
		}
	}

	public void AddBar(GameObject bar)
	{
		// Parent 설정. 생성하여 BarRoot에 넣어준다.
		bar.transform.parent = m_BarRoot.transform;

		//  해당 스크립트를 컴포넌트에 붙여줌. ( 연결 )
		bar.AddComponent<UiComponentControl>().panelControll = this;

		if(null == m_BarList)
			m_BarList = new List<GameObject>();

		// m_BarList에 바를 추가
		m_BarList.Add(bar);
	}

	public void DestroyBar(GameObject obj)
	{
		GameObject target = null;
		foreach(var bar in m_BarList)
		{
			if( obj == bar )
			{
				target = bar;
				break;
			}
		}

		m_BarList.Remove(target);

		target.transform.parent = null;

		while( null != target )
		{
			GameObject.Destroy(target);
			break;
		}
	}

	public void AllBarDestroy()
	{
		foreach(var bar in m_BarList)
		{
			if( null != bar)
			{
				bar.transform.parent = null;
				GameObject.Destroy(bar);
			}
		}
		
		m_BarList.Clear();
	}

	/// <summary>
	/// Worked example for the pivot: cellHeight 100, background scale y 400, saved centre y 0 gives
	/// pivot = -50 + 200 + 0 = 150, so the grid origin sits half a cell below the background's top
	/// edge.
	/// </summary>
	public void ScrollReset()
	{
		Vector3 position = Vector3.zero;

		// 바 루트의 센터 오프셋을 구하고
		float pivot = -(m_BarRoot.cellHeight / 2f) + m_BackSprite.transform.localScale.y / 2f + m_PanelCenterPos.y;

		m_BarRoot.transform.localPosition = new Vector3(m_PanelCenterPos.x, pivot, m_BarRoot.transform.localPosition.z);

		m_BarRoot.Reposition();

		m_Panel.clipRange = m_PanelCenterPos;

		position = m_Panel.transform.localPosition;

		// Zeroing the panel's y undoes any drag offset, which pairs with the clip range restored
		// just above.
		position.y = 0;

		m_Panel.transform.localPosition = position;

		// 카메라의 스프링 이펙트를 꺼준다.
		m_DragPanel.DisableSpring();

		// 만약 스크롤바가 있다면 Up Vector로 보내준다.
		if(null != m_ScrollBar)
			m_ScrollBar.scrollValue = 0f;
	}

	/// <summary>
	/// 리스트와 바 자체를 초기화 시키고 템플릿을 채워넣음.
	/// </summary>
	/// <param name="create">Create.</param>
	/// <param name="ret">Ret.</param>
	/// <param name="barNum">Bar number.</param>
	/// <param name="resPath">Res path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void CreateAndSetBar<T>(Action<T, int> create, Action<List<T>> ret, int barNum, string resPath) where T : MonoBehaviour
	{
		int c;
		T childUI;
		  
		List<T> childList = new List<T>();

		for( c = 0 ; c < barNum; c++) 
		{	
			// Each bar is linked back to this panel, parented under the grid and reset to zero
			// position and unit scale before create runs, so the fill callback sees a placed bar
			// and its loop index c.
			childUI = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, resPath, true).GetComponent<T> ();

			childUI.gameObject.AddComponent<UiComponentControl>().panelControll = this;

			if(null == m_BarList)
				m_BarList = new List<GameObject>();
		
			m_BarList.Add(childUI.gameObject);	

			childUI.transform.parent = m_BarRoot.transform;
			childUI.transform.localPosition = Vector3.zero;

			childUI.transform.localScale = new Vector3(1f, 1f, 1f);

			// 템플릿에 값을 채울 함수를 실행
			if(null != create)
				create(childUI, c);

			// 만일을 대비해 따로 가지고 있는 리스트에 넣어서
			// 활용할 수 있도록 한다.
			childList.Add(childUI);
		}

		// 만일 만들고 채운 결과물을 받을 콜백이 있다면 실행.
		if(null != ret)
			ret(childList);

		// Lays out every bar at once after the loop, rather than once per bar.
		ScrollReset ();
	}

	public bool isAnimation{
		get{ return _isAnimation; }
	}

	bool _isAnimation = false;
	float animationTimer;
	int animationBarIdx;
	Vector3 moveSize;
	int moveBarIdx;
	List<Vector3> animationStartPosList;
	private float animationTime = 0.25f;

	public void RemoveBarStartAnimation(GameObject removeTarget)
	{
		int idx = BarList.FindIndex(check => removeTarget == check);
		if (idx < 0)
			return;

		if (BarList.Count > scrollThreshold)
		{
			// Direction of the walk: +1 shifts later bars back toward the gap, -1 shifts earlier
			// bars forward. Example with threshold 1 and 5 bars: idx 2 gives 4 > 2, so +1 and
			// moveSize = pos[2] - pos[3]. idx 4 gives 4 <= 4, so -1 and the walk starts at index
			// 3.
			moveBarIdx = 1;

			if (BarList.Count - scrollThreshold <= idx)
				moveBarIdx = -1;

			moveSize = BarList [idx].transform.localPosition - BarList [idx + moveBarIdx].transform.localPosition;

			animationBarIdx = moveBarIdx < 0 ? idx - 1 : idx;
			animationTimer = 0f;

			_isAnimation = true;

			if (null == animationStartPosList)
				animationStartPosList = new List<Vector3> ();

			animationStartPosList.Clear ();
			// The target is removed before positions are recorded, so after this the indices from
			// animationBarIdx onward refer to the bars that shift.
			BarList.Remove (removeTarget);

			removeTarget.transform.parent = null;
			GameObject.Destroy (removeTarget);

			loopJudge del = Check2;
			int end = BarList.Count;
			if (moveBarIdx < 0)
			{
				del = check1;
				end = 0;
			}

			// Start positions are recorded in walk order, so Update must walk the same indices in
			// the same direction for animationStartPosList[posIdx] to match BarList[barIdx].
			for (int barIdx = animationBarIdx; del (barIdx, end); barIdx += moveBarIdx) {
				animationStartPosList.Add (BarList [barIdx].transform.localPosition);
			}
		}
		else
		{
			// At or below the threshold there is no slide; the list is simply re-laid from the
			// top.
			BarList.Remove (removeTarget);
			removeTarget.transform.parent = null;
			GameObject.Destroy (removeTarget);
			ScrollReset ();
		}
	}

	/// <summary>
	/// Loop condition for the -1 direction, walking down to index 0 inclusive.
	/// </summary>
	bool check1(int check, int end)
	{
		return check >= end;
	}

	/// <summary>
	/// Loop condition for the +1 direction, walking up to the last bar.
	/// </summary>
	bool Check2(int check, int end)
	{
		return check < end;
	}

	void Update() 
	{
		if (_isAnimation)
			animationTimer += Time.deltaTime;
		else
			return;

		int posIdx = 0;
		int endIdx = BarList.Count;
		loopJudge del = Check2;

		// On timeout every bar snaps to its start plus the full moveSize, so frame timing leaves
		// no partial offset, and clicks are enabled again.
		if(animationTimer >= animationTime)
		{
			animationTimer = 0f;

			if (moveBarIdx < 0) 
			{
				del = check1;
				endIdx = 0;
			}

			for (int barIdx = animationBarIdx; del(barIdx,endIdx); )
			{
				BarList [barIdx].transform.localPosition = animationStartPosList [posIdx] + moveSize;
				barIdx += moveBarIdx;
				posIdx++;
			}

			_isAnimation = false;
			return;
		}

		// progress runs from 0 toward 1 over animationTime, giving a linear slide.
		float progress = animationTimer / animationTime;
		posIdx = 0;
		int startBarIdx = animationBarIdx;
		endIdx = BarList.Count;
		del = Check2;
		if (moveBarIdx < 0) 
		{
			del = check1;
			endIdx = 0;
		}

		for (int barIdx = startBarIdx; del(barIdx,endIdx); )
		{		
			BarList[barIdx].transform.localPosition = animationStartPosList [posIdx] + ( moveSize * progress );
			barIdx += moveBarIdx;
			posIdx++;
		}
	}

	/// <summary>
	/// Lets one loop body serve both walk directions by swapping the end test.
	/// </summary>
	private delegate bool loopJudge(int check, int end);
}
