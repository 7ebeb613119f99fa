public partial class AssetBundleManager
{
	/// <summary>Makes this manager the one AssetBundleManager.inst returns (CommonApi.InitAssetBundleManagerStart).</summary>
	public void Instanciate()
	{
		m_inst = this;
	}
}
