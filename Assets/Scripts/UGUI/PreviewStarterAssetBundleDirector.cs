/*
 * Drives a preview-starter builder through a fixed sequence: create the starter, set its path,
 * angle, perspective, view size, camera and shader flag, then return the result.
 */
using UnityEngine;

namespace UGUI
{
	public class PreviewStarterAssetBundleDirector
	{
		public PreviewStarterAssetBundleDirector()
		{
		}

		public PreviewStarterAssetBundle Create(IPreviewStarterAssetBundleBuilder builder)
		{
			builder.CreatePreviewStarter();
			builder.SetResourcePath();
			builder.SetStartAngle();
			builder.SetPerspectiveFlag();
			builder.SetViewSize();
			builder.SetCameraPosition();
			builder.SetCameraRotation();
			builder.SetPreviewShaderFlag();
			return builder.GetPreviewStarter();
		}
	}
}
