/*
 * Holds a list of named times set in the inspector, returned by the getter as the same array.
 */
using System;
using UnityEngine;

public class EventTime : MonoBehaviour
{
	[Serializable]
	public struct Element
	{
		public string name;

		public float time;
	}

	[SerializeField]
	private Element[] _eventElements = new Element[0];

	public Element[] eventElements => _eventElements;
}
