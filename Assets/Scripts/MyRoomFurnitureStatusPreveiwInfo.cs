/*
 * Builds the same title, description and preview data as the plain furniture preview, except that
 * a room size entry, when found, chooses the camera settings and the model path. The constructor
 * does all lookups once and the getters only return the stored values.
 */
using UnityEngine;

/// <summary>
/// マイルーム家具ステータスプレビュー情報.
/// </summary>
public class MyRoomFurnitureStatusPreveiwInfo : StatusPreviewInfo
{
    #region StatusPreviewInfo

    /// <summary>タイトル.</summary>
    public string title_text { get { return m_title_text; } }
    /// <summary>ステータス.</summary>
    public string status_text { get { return m_status_text; } }
    /// <summary>プレビュー情報.</summary>
    public IPreviewStarter preview_starter { get { return m_preview_starter; } }

    #endregion

    #region -Constructor-

    /// <summary>
    /// An unknown furniture_id leaves both texts empty and a default starter. An unknown
    /// myroom_size_id falls back to the furniture's own preview settings and resource path.
    /// </summary>
    public MyRoomFurnitureStatusPreveiwInfo( int furniture_id, int myroom_size_id )
    {
        FurnitureElement furniture = GlobalResources.GLOBAL_RESOURCES.furnitureData.Find( furniture_id );
        m_title_text = string.Empty;
        m_status_text = string.Empty;
        PreviewStarterAssetBundle starter = new PreviewStarterAssetBundle();

        if (furniture != null)
        {
            PreviewSettingElement preview = furniture.preview_element;

            // プレビューサイズ情報
            MyRoomSizeElement myroomSize = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find( myroom_size_id );
            if ( myroomSize != null )
            {
                // The room size's setting replaces the furniture's own preview_element. If it
                // returns null, the camera fields below keep their defaults.
                preview = myroomSize.GetPreviewSetting( furniture );
            }

            m_title_text = furniture.name;
            m_status_text = furniture.description;
            // myroomSize may be null here, and GetResourcePath then uses the furniture's own path.
            starter.resource_path = GetResourcePath( furniture, myroomSize );
            starter.start_angle = 0.0f;

            if ( preview != null )
            {
                starter.is_orthographic = preview.is_orthographic;
                starter.field_of_view = preview.view_size;
                starter.full_size = preview.view_size;
                starter.camera_position = preview.camera_position;
                starter.camera_rotation = preview.camera_rotation;
                starter.DollyInLimit = preview.DollyInLimit;
                starter.DollyOutLimit = preview.DollyOutLimit;
            }
            starter.change_preview_shader = false;
        }

        m_preview_starter = starter;
    }

    #endregion

    #region -Private Method-

    /// <summary>
    /// Returns null for a null furniture, though the constructor only calls this inside its
    /// non-null branch.
    /// </summary>
    private string GetResourcePath( FurnitureElement furniture, MyRoomSizeElement size = null )
    {
        if ( furniture == null ) return null;

        // With no size the furniture's resource_path is used; otherwise the size entry decides the
        // path for this furniture.
        string path = ( size == null ) ? path = furniture.resource_path : size.GetResourcePath( furniture );

        return path;
    }

    #endregion

    #region -Field-

    /// <summary>タイトル.</summary>
    private string m_title_text;
    /// <summary>ステータス文字列.</summary>
    private string m_status_text;
    /// <summary>プレビュー開始用情報.</summary>
    private IPreviewStarter m_preview_starter;

    #endregion
}
