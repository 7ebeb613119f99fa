/*
 * Gathers one furniture entry's name, description and 3D preview settings, looked up by id, and
 * exposes them through StatusPreviewInfo for a status/preview screen. All values are fixed in the
 * constructor and the getters only return them.
 */
using UnityEngine;

/// <summary>
/// 家具ステータスプレビュー情報.
/// </summary>
public class FurnitureStatusPreveiwInfo : StatusPreviewInfo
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

    public FurnitureStatusPreveiwInfo( int id )
    {
        // If no entry matches the id, title and status stay empty and the starter keeps its
        // defaults with no resource path, but it is still assigned, so preview_starter is never
        // null.
        FurnitureElement furniture = GlobalResources.GLOBAL_RESOURCES.furnitureData.Find( id );
        m_title_text = string.Empty;
        m_status_text = string.Empty;
        PreviewStarterAssetBundle starter = new PreviewStarterAssetBundle();

        if ( furniture != null )
        {
            m_title_text = furniture.name;
            m_status_text = furniture.description;

            starter.resource_path = furniture.resource_path;
            starter.start_angle = 0.0f;

            // Without preview settings, the camera fields and dolly limits keep the starter's
            // defaults while the resource path is still set.
            PreviewSettingElement preview = furniture.preview_element;
            if ( preview != null )
            {
                starter.is_orthographic = preview.is_orthographic;
                // One view_size value is copied to both field_of_view and full_size.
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

    #region -Field-

    /// <summary>タイトル.</summary>
    private string m_title_text;
    /// <summary>ステータス文字列.</summary>
    private string m_status_text;
    /// <summary>プレビュー開始用情報.</summary>
    private IPreviewStarter m_preview_starter;

    #endregion
}
