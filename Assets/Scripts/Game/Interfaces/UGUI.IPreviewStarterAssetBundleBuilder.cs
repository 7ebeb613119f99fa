namespace UGUI
{
	/// <summary>Builder steps of a uGUI preview starter that loads its model from an asset bundle.</summary>
	public interface IPreviewStarterAssetBundleBuilder
	{
		void CreatePreviewStarter();
		void SetResourcePath();
		void SetStartAngle();
		void SetPerspectiveFlag();
		void SetViewSize();
		void SetCameraPosition();
		void SetCameraRotation();
		void SetPreviewShaderFlag();
		PreviewStarterAssetBundle GetPreviewStarter();
	}
}
