/*
 * Handles a click on a floor placement bar. It records the selected placement, passes its
 * furniture to the removal manager, shows the name, moves the preview camera toward the item, and
 * puts a target marker just above the item's centre. The removal manager, camera, label and
 * converter setters must be filled before Execute runs. The marker is created once through
 * EffectManager and then reused.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit {

	public class FloorFurniturePlacementBarCommand : IBarCommand {

		IRemovalManager m_removal_manager = null;

		Camera m_preview_camera = null;

		GameObject m_target_effect = null;

		FloorPlaceInfo m_select_place_info;
		
		UILabel m_name_label;

		Grid3DConverter m_converter = null;

		public IRemovalManager removal_manager {
			set { m_removal_manager = value; }
		}		

		public Camera preview_camera {
			set { m_preview_camera = value; }
		}

		public FloorPlaceInfo select_place_info {
			get { return m_select_place_info; }
		}

		public UILabel name_label {
			set { m_name_label = value; }
		}

		public Grid3DConverter converter {
			set { m_converter = value; }
		}

		public void Execute(BarBase bar) {

			var meta_data = (FloorFurniturePlacementBar.BarMetaData)bar.MetaData;

			m_select_place_info = meta_data.place_info;

			m_removal_manager.furniture = meta_data.place_info.furniture;

			FurnitureElement furniture_element = meta_data.place_info.furniture.furniture_element;
			
			if (null != furniture_element) {

				PreviewSettingElement preview_element = furniture_element.preview_element;

				m_name_label.text = furniture_element.name;

				// PreviewSetting sets the camera's base position. It is then scaled by 1.5 and
				// shifted onto the item, so an offset of (0,2,-4) becomes (0,3,-6) above the
				// item's centre. Without a preview element the camera is left where it is.
				if (null != preview_element) {

					preview_element.PreviewSetting(m_preview_camera);

					m_preview_camera.transform.position *= 1.5f;

					m_preview_camera.transform.position +=  meta_data.place_info.GetPosition(m_converter);

				}

			}

			// After the first click the existing marker is only moved. The first click creates it
			// in the EffectManager callback.
			if (null != m_target_effect) {

				m_target_effect.transform.eulerAngles = Vector3.zero;

				// The marker sits 0.0625 above the floor centre, so a centre of (2,0,3) puts it at
				// (2,0.0625,3).
				m_target_effect.transform.position = meta_data.place_info.GetPosition(m_converter) + new Vector3(0, 0.0625f, 0);

			} else {

				EffectManager.StartEffect((result) => {

					// Turning off auto-destroy keeps the marker alive so later clicks can reuse
					// it.
					result.autoDestroy = false;

					result.transform.parent = m_preview_camera.transform;

					// The marker is cached here so the next Execute takes the reuse branch.
					m_target_effect = result.gameObject;

					m_target_effect.transform.eulerAngles = Vector3.zero;

					m_target_effect.transform.position = meta_data.place_info.GetPosition(m_converter) + new Vector3(0, 0.0625f, 0);

				}, "target_for_msc", 0f, 0f);

			}

		}

	}

}
