/*
 * Builds a furniture preview's title, description and preview starter the way the plain furniture
 * version does, but for a given my room size. When the size id is found, that size element
 * supplies the preview camera settings and the resource path instead of the furniture's own. Title
 * and description are filled whenever the furniture exists, even without preview settings. The
 * camera fields are copied only when a preview setting is available.
 */
using UnityEngine;

namespace UGUI {
    public class MyRoomFurnitureStatusPreveiwInfo : StatusPreviewInfo {
        public MyRoomFurnitureStatusPreveiwInfo(int furniture_id, int myroom_size_id)
        {
            FurnitureElement furniture_element =
                GlobalResources.GLOBAL_RESOURCES.furnitureData.Find(furniture_id);

            this.m_title_text = string.Empty;
            this.m_status_text = string.Empty;

            PreviewStarterAssetBundle preview_starter = new PreviewStarterAssetBundle();
           
            if (furniture_element != null)
            {

				// プレビュー情報が登録されてるかどうか確認する。
				PreviewSettingElement preview_element = furniture_element.preview_element;
				// マイルームサイズの設定があればそちらのプレビュー情報を使う
				MyRoomSizeElement myroom_size_element =
					GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(myroom_size_id);
				// The furniture's own preview setting stays in use when the size id is unknown.
				// When the size is known, the override replaces it whatever GetPreviewSetting
				// returns, including null.
				if (myroom_size_element != null)
					preview_element = myroom_size_element.GetPreviewSetting(furniture_element);
								
				this.m_title_text = furniture_element.name;
                this.m_status_text = furniture_element.description;

				// For an unknown size id this receives null and falls back to the furniture's own
				// resource_path.
				preview_starter.resource_path = GetResourcePath(furniture_element, myroom_size_element);
				preview_starter.start_angle = 0.0f;
				// Without a preview setting, the camera fields keep the starter's defaults, while
				// the path, angle and shader flag are still set.
				if (preview_element != null)
				{
					preview_starter.is_orthographic = preview_element.is_orthographic;
					preview_starter.field_of_view = preview_element.view_size;
					preview_starter.full_size = preview_element.view_size;
					preview_starter.camera_position = preview_element.camera_position;
					preview_starter.camera_rotation = preview_element.camera_rotation;
					preview_starter.DollyInLimit = preview_element.DollyInLimit;
					preview_starter.DollyOutLimit = preview_element.DollyOutLimit;
				}
                preview_starter.change_preview_shader = false;
            }

            // An unknown furniture id leaves an empty-text, default starter with no resource path.
            this.m_preview_starter = preview_starter;
        }
		/// <summary>
		/// 必要とするリソースを調べる
		/// </summary>
		/// <returns>The resource path.</returns>
		/// <param name="furniture">Furniture.</param>
		/// <param name="size">Size.</param>
		private string GetResourcePath(FurnitureElement furniture, MyRoomSizeElement size = null)
		{
			// myroomサイズが与えられてないとき
			if( size == null )  return furniture == null ? null : furniture.resource_path;
			else                return furniture == null ? null : size.GetResourcePath(furniture);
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
