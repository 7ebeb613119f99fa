/*
 * Builds the field list for the field menu from the main tower's transport destinations, keeping
 * only maps where at least one mob is opened. It drives the injected field filter once per map and
 * reads its register_count, so that filter and its full mob list must be set before Update.
 */
using System.Collections.Generic;

namespace MobBook {
    public class FieldListAcquisition : IFieldListAcquisition {
        IFilteringFieldMobListAcquisition m_field_mob_list;
        List<FieldBar.BarMetaData> m_fields = new List<FieldBar.BarMetaData>();

        public IFilteringFieldMobListAcquisition field_mob_list {
            set {
                m_field_mob_list = value;
            }
        }

        public FieldBar.BarMetaData[] fields {
            get => m_fields.ToArray();
        }

        /// <summary>
        /// Leaves the list empty if the const_maintower entry is missing; an unparsable value falls
        /// back to transport number 0.
        /// </summary>
        public void Update() {
            m_fields.Clear();
            ConstElement maintower = GlobalResources.GLOBAL_RESOURCES.constData.Find("const_maintower");
            if (maintower == null) {
                return;
            }
            int mainTowerTransportNo = 0;
            if (!int.TryParse(maintower.value[0], out mainTowerTransportNo)) {
                mainTowerTransportNo = 0;
            }

            MainTowerTransportElement[] tower_transports = GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.FindAll(mainTowerTransportNo);
            foreach (MainTowerTransportElement tower_transport in tower_transports) {
                // This overwrites the filter's mobs and count, so after Update they hold the last
                // map's results.
                m_field_mob_list.FilteringField(tower_transport.mapId);
                if (m_field_mob_list.register_count >= 1) {
                    m_fields.Add(new FieldBar.BarMetaData(tower_transport.mapId));
                }
            }
        }
    }
}
