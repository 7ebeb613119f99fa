/*
 * Fills one preview starter by calling the builder's steps in a fixed order, creating it first and
 * fetching it last, then returns it.
 */
using UnityEngine;

public class PreviewStarterAssetBundleDirector {
    public PreviewStarterAssetBundleDirector() { }

    public PreviewStarterAssetBundle Create(IPreviewStarterAssetBundleBuilder builder) {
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
