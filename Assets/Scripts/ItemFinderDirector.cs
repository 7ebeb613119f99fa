using UnityEngine;

/// <summary>
/// ItemFinderの生成、構成を行う為のDirectorクラス。
/// </summary>
public class ItemFinderDirector
{
	public ItemFinderDirector()
	{
	}

	/// <summary>
	/// ItemFinderの生成と構成を行い、戻り値としてItemFinderを返す。
	/// </summary>
	/// <param name="builder"></param>
	public ItemFinder Create(ItemFinderBuilder builder)
	{
		// 生成
		builder.CreateInstance();
		// 構成
		builder.AddItemFindRule();
		// 結果を返す
		return builder.item_finder;
	}
}
