/// <summary>Builder steps of an atlas pair array.</summary>
public interface IAtlasPearArrayBuilder
{
	void CreateAtlasPearArray();
	void SetAtlas();
	AtlasPearArray GetAtlasPearArray();
}
