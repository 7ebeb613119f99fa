/*
 * Creates a named GameObject that holds a receiver. The receiver forwards the message given to
 * DidImageWriteToAlbum to a callback.
 */
using UnityEngine;
using System;

public class MessageReceiver : MonoBehaviour {

	private Action<string> m_callback = null;

	public static MessageReceiver Create( string name )
	{
		var go = new GameObject( name );
		var receiver = go.AddComponent<MessageReceiver>();
		return receiver;	
	}

	public Action<string> callback {
		set { m_callback = value; }
	}
	public void DidImageWriteToAlbum( string message )
	{
		// With no callback set, the message is dropped.
		if( m_callback != null ) {
			m_callback.Invoke ( message );
		}
	}
}
