using System;
using UnityEngine;

/// <summary>Starts a model preview in a viewer and hands over the created model.</summary>
public interface IPreviewStarter
{
	void PreviewStart(Action<GameObject> dst, ModelViewer viewer);
}

namespace UGUI
{
	/// <summary>Starts a furniture model preview in a viewer and hands over the created model.</summary>
	public interface IPreviewStarter
	{
		void PreviewStart(Action<GameObject> dst, FurnitureViewer viewer);
	}
}
