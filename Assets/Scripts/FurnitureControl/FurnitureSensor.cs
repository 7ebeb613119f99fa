/*
 * Watches for furniture near the player each frame and opens the edit UI when the player taps it.
 * Start creates a sphere sensor at the player and a marker cloned from an effect. Each frame,
 * Update re-centres the sensor and picks a furniture object whose parent is absent or not tagged
 * as housing. It shows that object's name and the marker, and on a tap hides the main UI, blocks
 * gameplay, idles the player and creates a UI client for the object. The sensor then passes itself
 * to the client and disables itself; OnDisable clears the highlight.
 */
using UnityEngine;

namespace FurnitureControl
{
    public class FurnitureSensor : MonoBehaviour
    {
        public static readonly string kGameObjectName = "FurnitureSensor";

        private GuildRoomEdit.FurnitureObject m_active_furniture;

        private GameObject m_marker_effect;

        private SphereSensor m_sensor;

        private UIClientBuilder m_ui_client_builder;

        /// <summary>
        /// Creates a new root object holding the sensor. The builder is stored for the client
        /// created on tap.
        /// </summary>
        public static FurnitureSensor Create(UIClientBuilder builder)
        {
            var obj = new GameObject(kGameObjectName);
            var sensor = obj.AddComponent<FurnitureSensor>();
            sensor.ui_client_builder = builder;
            return sensor;
        }

        public UIClientBuilder ui_client_builder
        {
            set { m_ui_client_builder = value; }
        }

        private void Start()
        {
            // Radius 5.0 around the player's position at Start; Update moves the centre every
            // frame, but the radius stays fixed.
            m_sensor = new SphereSensor(PlayerController.inst.transform.position, 5.0f);

            EffectManager.StartEffect(
                                      (EffectController result) =>
            {
                // The effect is cloned and the original returned to EffectManager, so the marker
                // is an object owned by this sensor and destroyed in OnDestroy. Until this runs,
                // m_marker_effect is null and Update skips the marker.
                m_marker_effect = Instantiate(result.gameObject);
                EffectManager.inst.RemoveEffect(result);
                m_marker_effect.SetActive(false);
            },
                                      "UI_YellowArrow",
                                      0.0f,
                                      0.0f);
        }

        private void Update()
        {
            // While the main UI is disabled nothing here runs, not even the sensor's position
            // update.
            if (!UIManager.MainUIEnabled)
            {
                return;
            }

            // 位置更新
            m_sensor.position = PlayerController.inst.transform.position;

            GuildRoomEdit.FurnitureObject furniture = null;

            GameObject target = m_sensor.GetObject(
                                                   (GameObject hit_object) =>
            {
                var hit_furniture = hit_object.GetComponent<GuildRoomEdit.FurnitureObject>();

                if (hit_furniture == null)
                {
                    return false;
                }

                var parent = hit_furniture.transform.parent;

                if (parent == null)
                {
                    return true;
                }

                // A furniture object with no parent is accepted; one whose parent is tagged as
                // housing is rejected.
                return parent.tag != GuildRoom.GuildRoomTags.kTagHousing;
            });

            if (target != null)
            {
                furniture = target.GetComponent<GuildRoomEdit.FurnitureObject>();
            }

            // 表示するものはないか
            if (furniture == null)
            {
                if (m_active_furniture != null)
                {
                    m_active_furniture.name_active = false;
                    m_active_furniture = null;
                }

                if (m_marker_effect != null)
                {
                    m_marker_effect.SetActive(false);
                }

                return;
            }

            // 以前の分の表示を消す
            if (m_active_furniture != null && m_active_furniture.gameObject != furniture.gameObject)
            {
                // The old name is hidden only when the target changes, so an item that stays in
                // range keeps its name shown.
                m_active_furniture.name_active = false;
            }

            // 新規表示
            m_active_furniture = furniture;
            m_active_furniture.name_active = true;

            // マーカー表示
            if (m_marker_effect != null)
            {
                m_marker_effect.SetActive(true);
                m_marker_effect.transform.position = m_active_furniture.target_effect_position;
            }

            // Only a tap on the currently highlighted furniture counts.
            var tap = TapManager.GetTapObject(
                                              32.0f,
                                              (GameObject tap_object) =>
            {
                return tap_object == m_active_furniture.gameObject;
            });

            if (tap == null)
            {
                return;
            }

            UIManager.MainUIVisible = false;

            SceneManager.invalidGamePlay = true;

            PlayerController.inst.DoIdling();

            var director = new UIClientDirector();

            // クリック設定
            var client = director.Create(m_ui_client_builder);
            client.SetFurnitureObject(m_active_furniture);
            client.furniture_sensor = this;

            // Disabling runs OnDisable at once, which hides the name and marker and clears
            // m_active_furniture. The client has already received the object by then.
            enabled = false;
        }

        private void OnDisable()
        {
            if (m_active_furniture != null)
            {
                m_active_furniture.name_active = false;
                m_active_furniture = null;
            }

            if (m_marker_effect != null)
            {
                m_marker_effect.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            if (m_marker_effect != null)
            {
                Destroy(m_marker_effect);
            }
        }
    }
}
