/*
 * Keeps the shared chat state that several panels read: a rolling log of at most LogCountMax
 * entries, a filtered list holding only entries whose category bit is set in displayBitMask, the
 * current remark type, and display settings. New lines enter through AddTextMessage, which
 * resolves the numeric type into a ChatTypeInfo and hands a BarMetaData to AddLog. Mask changes go
 * through DispChange, AddDispMask, RemoveDispMask or SetDispMask, and the ones that alter the mask
 * rebuild the filtered list from the full log. Changes are announced through the UnityEvents
 * exposed as properties, so listeners subscribe to those instead of polling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>各パネルが共通で参照するチャットデータを管理する</summary>
public class ChatDatas
{
	/// <summary>
	/// All sixteen low bits set, used by SetDispMask for ChatType.ALL; a category whose mask_bit
	/// lies above these bits would stay hidden under it.
	/// </summary>
	public const int AllDispMask = 65535;
	/// <summary>
	/// Cap applied separately to the full log and to the filtered list; AddLog drops the oldest
	/// entry once either holds one more than this.
	/// </summary>
	public const int LogCountMax = 100;

	/// <summary>チャット表現方法変更通知</summary>
	public class RemarkTypeChangeEvent : UnityEvent<ChatType> { }
	/// <summary>チャット表示カテゴリ切り替え時の通知</summary>
	public class DispTypeChangeEvent : UnityEvent<ChatType, bool> { }
	/// <summary>チャット設定の一括変更時の通知</summary>
	public class DispTypeSetEvent : UnityEvent<ChatType> { }
	/// <summary>チャット追加時</summary>
	public class ChatAddEvent : UnityEvent<ChatLogTextBar.BarMetaData> { }
	/// <summary>一覧表示チャットの変更時</summary>
	public class DispLogChangeEvent : UnityEvent<ChatLogTextBar.BarMetaData[]> { }

	//設定時の通知群
	public RemarkTypeChangeEvent onChatRemarkTypeChanged { get { return _onChatRemarkTypeChanged; } }
	public DispTypeChangeEvent   onChatDispTypeChanged   { get { return _onChatDispTypeChanged; } }
	public DispTypeSetEvent      onChatDispTypeSet       { get { return _onChatDispTypeSet; } }
	public ChatAddEvent          onChatAdded             { get { return _onChatAdded; } }
	public DispLogChangeEvent    onDispLogChanged        { get { return _onDispLogChanged; } }

	//イベント
	private RemarkTypeChangeEvent _onChatRemarkTypeChanged = new RemarkTypeChangeEvent();
	private DispTypeChangeEvent   _onChatDispTypeChanged   = new DispTypeChangeEvent();
	private DispTypeSetEvent      _onChatDispTypeSet       = new DispTypeSetEvent();
	private ChatAddEvent          _onChatAdded             = new ChatAddEvent();
	private DispLogChangeEvent    _onDispLogChanged        = new DispLogChangeEvent();

	private ChatType _remarkType;

	/// <summary>保持している全てのチャットログ</summary>
	private List<ChatLogTextBar.BarMetaData> logDataList { get; set; }
	/// <summary>
	/// ToArray builds a new array on each call, so callers get a snapshot and adding to or removing
	/// from it does not touch the stored list.
	/// </summary>
	public ChatLogTextBar.BarMetaData[] logDatas { get { return logDataList.ToArray(); } }
	
	/// <summary>表示されるチャットログ</summary>
	private List<ChatLogTextBar.BarMetaData> displayDataList { get; set; }
	public ChatLogTextBar.BarMetaData[] displayDatas { get { return displayDataList.ToArray(); } }
	
	/// <summary>カテゴリ表示状態を表すビットフラグ</summary>
	public int displayBitMask { get; private set; }

	/// <summary>最後に送信したワールドのキャラ番号。WHISPER発言に必要</summary>
	public int lastSentWhisperCharaNo { get; set; }

	/// <summary>チャット表示設定 (フォントサイズ、透過度)</summary>
	public DisplaySetting dispSetting { get; private set; }

	/// <summary>チャット表現方法無効のチェック</summary>
	public RemarkTypeDisableChecker remarkTypeDisableChecker { get; private set; }
	
	public ChatDatas()
	{
		logDataList = new List<ChatLogTextBar.BarMetaData>(LogCountMax);
		displayDataList = new List<ChatLogTextBar.BarMetaData>();
		// Must run after the lists exist, because DispTypeClear goes through SetDispMask, which
		// filters logDataList.
		RemarkTypeClear();
		DispTypeClear();
		dispSetting = new DisplaySetting();
		remarkTypeDisableChecker = new RemarkTypeDisableChecker();
	}

	/// <summary>チャット表現方法</summary>
	public ChatType remarkType
	{
		get { return _remarkType; }
		set
		{
			// Listeners are told only on an actual change; assigning the current value raises
			// nothing.
			if( _remarkType != value )
			{
				_remarkType = value;
				onChatRemarkTypeChanged.Invoke( _remarkType );
			}
		}
	}

	/// <summary>メッセージを追加する　こちらを使用する</summary>
	public void AddTextMessage( string in_name, string in_message, sbyte in_chatType, int in_charNo, bool in_isGm = false, int in_TargetCharNo = 0 )
	{
		// A type with no ChatTypeInfo is dropped without logging or raising any event.
		var chat_type = ChatTypeInfo.GetChatTypeInfo( (ChatType)in_chatType );

		if( chat_type != null )
		{
			var bar = new ChatLogTextBar.BarMetaData( chat_type, in_name, in_message, in_charNo, in_TargetCharNo );

			AddLog( bar );
		}
	}

	/// <summary>1行を新規追加</summary>
	/// <remarks>ダイレクト呼び出しはしないこと</remarks>
	public void AddLog( ChatLogTextBar.BarMetaData newMessage )
	{
		//チャットログデータ更新
		logDataList.Add( newMessage );
		// With LogCountMax 100, adding the 101st entry removes index 0, so the log keeps the
		// newest 100.
		if( LogCountMax < logDataList.Count )
		{
			logDataList.RemoveAt( 0 );
		}

		//表示用データ更新
		if( (displayBitMask & newMessage.chat_type.mask_bit) > 0 )
		{
			// The entry enters the filtered list only if its category bit is set in
			// displayBitMask; that list is trimmed on its own, and display listeners then get a
			// fresh copy.
			displayDataList.Add( newMessage );
			if( LogCountMax < displayDataList.Count )
			{
				displayDataList.RemoveAt( 0 );
			}
			onDispLogChanged.Invoke( displayDataList.ToArray() );
		}

		// Raised for every added entry, shown or filtered out, after the display update.
		onChatAdded.Invoke( newMessage );
	}

	/// <summary>チャット表示のオンオフ</summary>
	public void DispChange( ChatType type, bool visible )
	{
		if( visible )
		{
			AddDispMask( type );
		}
		else
		{
			RemoveDispMask( type );
		}
	}

	/// <summary>チャット表示のオン</summary>
	public void AddDispMask( ChatType type )
	{
		var info = ChatTypeInfo.GetChatTypeInfo( type );
		var lastBit = displayBitMask;

		if( info != null )
		{
			displayBitMask |= info.mask_bit;
		}

		// Comparing with the old mask means an unknown type or a bit already set causes no rebuild
		// and no event.
		if( lastBit != displayBitMask )
		{
			UpdatedisplayDataList();
			onChatDispTypeChanged.Invoke( type, true );
		}
	}

	/// <summary>チャット表示のオフ</summary>
	public void RemoveDispMask( ChatType type )
	{
		var info = ChatTypeInfo.GetChatTypeInfo( type );
		var lastBit = displayBitMask;

		if( info != null )
		{
			// Clears only this type's bit; other categories keep their state.
			displayBitMask &= ~info.mask_bit;
		}

		if( lastBit != displayBitMask )
		{
			UpdatedisplayDataList();
			onChatDispTypeChanged.Invoke( type, false );
		}
	}

	//オンオフ変更
	public void SetDispMask( ChatType type )
	{
		var info = ChatTypeInfo.GetChatTypeInfo( type );

		// -1 marks no usable mask, so an unknown type leaves the mask alone and raises no event.
		int newMask = -1;

		switch( type )
		{
			//全部表示
			case ChatType.ALL:
				newMask = AllDispMask;
				break;
			default:
				if( info != null )
				{
					// Any other type makes that single category the only visible one, replacing
					// the whole mask rather than adding to it.
					newMask = info.mask_bit;
				}
				break;
		}

		if( newMask >= 0 )
		{
			if( displayBitMask != newMask )
			{
				displayBitMask = newMask;
				UpdatedisplayDataList();
			}

			// Fires whenever a valid mask was chosen, even if it equals the current one; only the
			// rebuild is skipped in that case.
			onChatDispTypeSet.Invoke( type );
		}
	}

	//カテゴリの表示可否を質問する
	public bool TypeEnabled( int category_bit )
	{
		// True when any bit of category_bit is shown, e.g. mask 0b0101 with bit 0b0100 gives 4 >
		// 0.
		return (displayBitMask & category_bit) > 0 ? true : false;
	}

	/// <summary>表示すべきメッセージ一覧を更新　テキストが変わったことを通知</summary>
	private void UpdatedisplayDataList()
	{
		//表示用ログデータ更新
		displayDataList = logDataList.FindAll( log => (displayBitMask & log.chat_type.mask_bit) > 0 );
		// The filtered list was replaced by a FindAll over the full log, which keeps log order;
		// listeners receive a copy of it.
		onDispLogChanged.Invoke( displayDataList.ToArray() );
	}

	/// <summary>ログのクリア</summary>
	public void LogClear()
	{
		logDataList.Clear();
		displayDataList.Clear();
		onDispLogChanged.Invoke( displayDataList.ToArray() );

		// The remembered whisper target is reset together with the log.
		lastSentWhisperCharaNo = 0;
	}

	/// <summary>チャット表現方法のクリア</summary>
	public void RemarkTypeClear()
	{
		remarkType = ChatType.SAY;
	}

	/// <summary>チャット表示設定のクリア</summary>
	public void DispTypeClear()
	{
		SetDispMask( ChatType.ALL );
		// Starting from every category shown, SYSTEM's bit is then cleared, so the default view
		// hides system lines; each call may raise its own events.
		RemoveDispMask( ChatType.SYSTEM );
	}
}
