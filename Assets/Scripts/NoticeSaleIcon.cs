/*
 * Panel component for the sale notice icon. Create instantiates the prefab under the static UI
 * root, and clicks on child objects go to a callback set by the owner. UpdateLabel shows the time
 * left until limitTime and tells the caller when the icon has expired.
 */
using System;
using UnityEngine;

public class NoticeSaleIcon:UiPanelControl
{
	
	#region SerializeField
	[SerializeField]
	private UISprite _iconSprite;
	[SerializeField]
	private UILabel _limitTimeLabel;
	#endregion
	
	#region member
	private Action _clickEvent;
	#endregion
	
	#region property
	public UISprite iconSprite{get{return _iconSprite;}}
	public UILabel limitTimeLabel{get{return _limitTimeLabel;}}
	public DateTime? limitTime{get; set;}
	/// <summary>
	/// This property is write-only, and while it is unset, clicks do nothing.
	/// </summary>
	public Action clickEvent{set{_clickEvent = value;}}
	public NoticeSaleManager.NoticeType type{get; set;}
	#endregion

	#region static
	public static NoticeSaleIcon Create()
	{
		GameObject iconObj = CommonApiBase.CreateUi(GameConstants.STATIC_UI_ROOT_PATH, "Window_menu/NoticeSaleIcon");
		return iconObj.GetComponent<NoticeSaleIcon>();
	}
	#endregion
	
	#region UiPanelControl
	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void OnChildClick(GameObject component)
	{
		if(_clickEvent == null) return;
		
		_clickEvent();
	}
	#endregion
	
	/// <summary>
	/// Returns false only when limitTime is set, the type is not EVENT, and the end time has
	/// passed; the caller then removes the icon.
	/// </summary>
	public bool UpdateLabel(DateTime nowTime)
	{
		if(limitTime.HasValue == false) return true;
		
		// 期間限定ポイントの場合
		if(type == NoticeSaleManager.NoticeType.EVENT)
		{
			return true;
		}
		
		DateTime? endTime = limitTime;
		
		// The label uses the largest nonzero unit: 1 day 3 h shows 1 in the day format, and 2 h 30
		// m shows 2 in the hour format. Less than a minute still shows 1 minute, and so does an
		// end time equal to now.
		TimeSpan span = endTime.Value - nowTime;
		
		// 時間未満になった
		if(endTime.Value < nowTime)
		{
			// アイコンを消去しないといけない。
			return false;
		}
		
		// 日が0日以下か?
		if(span.Days > 0)
		{
			_limitTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.NOTICE_ICON_DAY), span.Days);
			return true;
		}

		
		// 時間が0時間以下か?
		if(span.Hours > 0)
		{
			_limitTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.NOTICE_ICON_HOUR), span.Hours);
			return true;
		}

		// 分が0分以下か?
		if(span.Minutes > 0)
		{
			_limitTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.NOTICE_ICON_MIN), span.Minutes);
			return true;
		}
		
		// 1分
		_limitTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.NOTICE_ICON_MIN), 1);
		
		return true;
	}
}
