using UnityEngine;

/// <summary>
/// Base of the "connecting" dialog shown while the game waits for the server. The live dialog is
/// kept in Inst so any code can close it.
/// </summary>
public abstract class ConnectingDialogBase : MonoBehaviour
{
	public static ConnectingDialogBase Inst { get; protected set; }

	public static bool IsExist
	{
		get { return Inst != null; }
	}

	/// <summary>
	/// The message the dialog shows.
	/// </summary>
	protected abstract string labelText { get; set; }

	protected virtual void Awake()
	{
		Inst = this;
		SetModal();
	}

	/// <summary>
	/// Blocks input to what lies under the dialog; a dialog that blocks nothing leaves it empty.
	/// </summary>
	public abstract void SetModal();

	public virtual void Destroy()
	{
		Inst = null;
		Object.Destroy(gameObject);
	}

	protected virtual void OnDestroy()
	{
		if (Inst == this)
		{
			Inst = null;
		}
	}
}
