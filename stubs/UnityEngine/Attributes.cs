// Stands in for the Unity engine's inspector attributes: markers with no behaviour of their own.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
