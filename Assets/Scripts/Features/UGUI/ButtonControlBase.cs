using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UGUI
{
	/// <summary>
	/// A uGUI cell that works as a button: a click raises onClick with the cell itself, so one
	/// listener can serve every cell of a list.
	/// </summary>
	public class ButtonControlBase<T> : MonoBehaviour, IPointerClickHandler where T : ButtonControlBase<T>
	{
		[Serializable]
		public class ClickEvent : UnityEvent<T>
		{
		}

		[SerializeField]
		private ClickEvent _onClick = new ClickEvent();
		public ClickEvent onClick { get { return _onClick; } }

		protected virtual void Awake()
		{
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			onClick.Invoke((T)this);
		}
	}
}
