/*
 * Keeps a pool of preset bars under a grid and sends a tap on any bar out through one panel event.
 * Awake creates the list and loads the bar template, so SetPresetList and SetSelect need it to
 * have run first. SetPresetList grows or hides the pool, then binds each shown bar to its job and
 * preset. Taps go from the bar's onClick to OnSelectJob and then to onSelectJob, and SetSelect
 * highlights bars by job.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One row in the list, showing a job frame, the preset name and a highlight, and reporting taps
/// with its job and preset.
/// </summary>
public class PresetSelectBar : ScrollBarBase
{
	#region private serialized variables

	[SerializeField]
	private UISprite _frameSprite = null;
	[SerializeField]
	private UISprite _selectSprite = null;

	#endregion

	#region private serialized variables

	private JobElement _element = null;
	private PresetPvPElement _preset = null;
	private bool _isSelect = false;
	private PresetSelectPanel.JobSelectEvent _onClick = new PresetSelectPanel.JobSelectEvent();

	#endregion

	#region accessor

	private UISprite frameSprite{ get { return _frameSprite; } }
	private UISprite selectSprite{ get { return _selectSprite; } }
	public PresetSelectPanel.JobSelectEvent onClick{ get{ return _onClick; } }
	public JobElement element
	{
		get
		{
			return _element;
		}
		set
		{
			_element = value;
			if( null != _element )
			{
				// The frame name comes from the job id, so id 3 gives "bt_frame_3"; a null job
				// leaves the last frame in place.
				frameSprite.spriteName = "bt_frame_" + _element.id;
			}
		}
	}

	public PresetPvPElement preset
	{
		set
		{
			_preset = value;
			// The value must be non-null, because its name is read at once into the label
			// inherited from the base bar.
			m_NameLabel.text = _preset.preset_name;
		}
	}

	public bool isSelect
	{
		get{ return _isSelect; }
		set
		{
			_isSelect = value;
			if( true == _isSelect )
			{
				selectSprite.enabled = true;
			}
			else
			{
				selectSprite.enabled = false;
			}
		}
	}

	#endregion

	//====================================================================================================
	/*!
		@brief		タップの実動作
	*/
	//====================================================================================================
	#region private function

	private void OnClick()
	{
		// Passes the job and preset that were last assigned to this bar.
		onClick.Invoke( element, _preset );
	}

	private void OnDestroy()
	{
		frameSprite.atlas = null;
	}

	#endregion
}

public class PresetSelectPanel : MonoBehaviour
{
	#region class

	//! ジョブセレクト用イベント
	public class JobSelectEvent : UnityEngine.Events.UnityEvent< JobElement, PresetPvPElement >{}

	#endregion

	#region private serialized variables

	[SerializeField] private UIDraggablePanel _dragPanel = null;
	[SerializeField] private UIGrid _barRoot = null;

	#endregion


	#region private variables

	private JobSelectEvent _onSelectJob = new JobSelectEvent();

	//! リスト
	private List<PresetSelectBar> barList{ get; set; }

	//! GameObjectの配列
	public GameObject[] barGameObjects { get { return barList.ConvertAll( bar => bar.gameObject ).ToArray(); } }

	//! Barテンプレート
	private PresetSelectBar barPrefab { get; set; }

	#endregion

	#region accessor

	//! 選択開始Functionのアクセサ
	public JobSelectEvent onSelectJob { get { return _onSelectJob; } }
	private UIDraggablePanel dragPanel { get { return _dragPanel; } }
	private UIGrid barRoot { get { return _barRoot; } }

	#endregion

	#region private function

	private void Awake()
	{
		barList = new List<PresetSelectBar>();
		barPrefab = Resources.Load<PresetSelectBar>( "UIPrefabs/PresetSelectPanel/PresetSelectBar" );
	}

	//====================================================================================================
	/*!
		@brief		プリセットリストのNGUIパーツを設定
		@param[in]	プリセットリスト
	*/
	//====================================================================================================
	public void SetPresetList( JobElement[] elements, PresetPvPElement[] presets )
	{
		//パネルのリストを用意する
		int createCount = elements.Length - barList.Count;
		// With 5 elements and 3 pooled bars, 2 are created; with 2 elements and 3 bars, the third
		// is hidden but keeps its old data until it is reused.
		if( createCount > 0 )
		{
			//追加
			for( int i = 0; i < createCount; i++ )
			{
				// The listener is added only when a bar is created, so a reused bar never gets a
				// second subscription.
				PresetSelectBar bar = GameObject.Instantiate( barPrefab );
				bar.transform.SetParent( barRoot.transform, false );
				//ボタン登録
				bar.onClick.AddListener( OnSelectJob );
				barList.Add( bar );
			}
		}
		else if( createCount < 0 )
		{
			//Activeの数を調達する
			for( int i = elements.Length; i < barList.Count; i++ )
			{
				barList[ i ].gameObject.SetActive( false );
			}
		}

		//ボタンを今のリストに割り当てる
		for( int i = 0; i < elements.Length; i++ )
		{
			PresetSelectBar bar = barList[i];
			JobElement elem = elements[i];
			// presets must have at least as many entries as elements, because both are read with
			// the same index.
			PresetPvPElement preset = presets[i];
			//アクティブにする
			bar.gameObject.SetActive( true );
			//情報登録
			bar.element = elem;
			bar.preset = preset;

			// Binding always clears the highlight; SetSelect can then mark one bar.
			bar.isSelect = false;
		}

		// Asks the grid to lay out again, since the bar count or visibility may have changed.
		barRoot.repositionNow = true;
	}

	private void OnSelectJob( JobElement element, PresetPvPElement preset )
	{
		onSelectJob.Invoke( element, preset );
	}


	//====================================================================================================
	/*!
		@brief	選択しているjob_idをハイライト

		@param[in]	job_id	jobのid
	*/
	//====================================================================================================
	public void SetSelect( JobElement element )
	{
		for( int i = 0; i < barList.Count; i++ )
		{
			// Bars whose job equals element by == are highlighted and all others are cleared,
			// hidden bars included.
			barList[i].isSelect = barList[i].element == element;
		}
	}

	#endregion
}
