/*
 * Bar command that passes the executed furniture bar's furniture id to the status preview given to
 * the constructor.
 */
namespace GuildRoom
{
using UnityEngine;

// 家具プレビュー用
public class SelectFurnitureSetStatusPreviewBarCommand : IBarCommand {
	private StatusPreviewUI m_status_preview;

	public SelectFurnitureSetStatusPreviewBarCommand(StatusPreviewUI status_preview)
	{
		m_status_preview = status_preview;
	}

	public virtual void Execute(BarBase bar)
	{
		FurnitureBar.BarMetaData meta_data = (FurnitureBar.BarMetaData)bar.MetaData;
		
		m_status_preview.SetInfo(new FurnitureStatusPreveiwInfo(meta_data.furniture.id));
	}
}

}
