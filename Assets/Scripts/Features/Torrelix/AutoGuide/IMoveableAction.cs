/*
 * An auto guide action that exposes the input direction it simulates.
 */
using Torrelix.AutoGuide;
using UnityEngine;

namespace Torrelix.AutoGuide.ActionNode
{
	public interface IMoveableAction
	{
		Vector3 SimulateInputDirection { get; }
	}
}
