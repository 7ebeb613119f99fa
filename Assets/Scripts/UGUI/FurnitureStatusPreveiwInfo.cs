/*
 * Looks up a furniture id in the global furniture data and keeps three things from it: a title, a
 * description and a preview starter for the asset bundle preview camera. Everything is filled in
 * only when the furniture exists and has preview settings of its own. Otherwise both strings stay
 * empty and the starter is returned with its default values, with no resource path set. The
 * properties are read-only, so everything is decided once, in the constructor.
 */
using UnityEngine;

namespace UGUI {
    public class FurnitureStatusPreveiwInfo : StatusPreviewInfo {
        public FurnitureStatusPreveiwInfo( int id )
        {
            FurnitureElement furniture_element = GlobalResources.GLOBAL_RESOURCES.furnitureData.Find(id);

            // Defaults are set first so that a missing furniture id still yields non-null strings.
            this.m_title_text = string.Empty;
            this.m_status_text = string.Empty;

            PreviewStarterAssetBundle preview_starter = new PreviewStarterAssetBundle();
           
            if (furniture_element != null)
            {
                //　プレビューのカメラセッティング
                PreviewSettingElement preview_element = furniture_element.preview_element;

                // The text is also set inside this check, so furniture without preview settings
                // shows no title or description.
                if (preview_element != null)
                {
                    this.m_title_text = furniture_element.name;
                    this.m_status_text = furniture_element.description;

                    preview_starter.resource_path = furniture_element.resource_path;
                    preview_starter.start_angle = 0.0f;
                    preview_starter.is_orthographic = preview_element.is_orthographic;
                    // The same view_size feeds both field_of_view and full_size. It presumably
                    // acts as the camera's size in orthographic mode and as its angle otherwise.
                    preview_starter.field_of_view = preview_element.view_size;
                    preview_starter.full_size = preview_element.view_size;
                    preview_starter.camera_position = preview_element.camera_position;
                    preview_starter.camera_rotation = preview_element.camera_rotation;
                    preview_starter.DollyInLimit = preview_element.DollyInLimit;
                    preview_starter.DollyOutLimit = preview_element.DollyOutLimit;
                    preview_starter.change_preview_shader = false;
                }
            }

            // This is assigned even when the lookups fail, so the property is never null after
            // construction.
            this.m_preview_starter = preview_starter;
        }

        string m_title_text;
        public string title_text
        {
            get { return m_title_text; }
        }

        string m_status_text;
        public string status_text
        {
            get { return m_status_text; }
        }

        IPreviewStarter m_preview_starter;
        public IPreviewStarter preview_starter
        {
            get { return m_preview_starter; }
        }
    }
}
