using UnityEngine;

namespace UGUI
{
	/// <summary>
	/// Base for anything the UIManager tracks; returning false passes the back key to panels below.
	/// </summary>
	public abstract class UIPanel : MonoBehaviour
	{
        public virtual bool OnBackKey()
        {
            return false;
        }
	}
}
