/*
 * Builds the facility rental frames for the guild room from one server response. Each opened
 * section becomes an entry holding its facility type, experience, index and remaining time. If the
 * server reports sections still available to open, one closed entry is appended at the end for the
 * first such section id.
 */
using System;
using UnityEngine;

namespace GuildRoom {
    public class FacilityFrameManager : IFacilityFrameManager {
        #region implement IFacilityFrameManager
        public Coroutine GetFacilityFrameInfo(Action<FacilityRentalInfo[]> dst) {
            ConnectCounter.GetInstance().PlusCount();
            FacilityRentalInfo[] result = null;
            return CommonApi.GuildRoomRentalInfoGet(
                response => {
                    ConnectCounter.GetInstance().MinusCount();
                    // Example: 2 open sections and an enable_open_count of 3 give 3 entries, the
                    // last being a closed placeholder.
                    result = new FacilityRentalInfo[response.info.Length + (response.enable_open_count > 0 ? 1 : 0)];
                    for (int i = 0; i < response.info.Length; ++i) {
                        result[i] = new FacilityRentalInfo {
                            facility = new Facility {
                                id = response.info[i].facility_type,
                                exp = response.info[i].exp,
                            },
                            frame_index = response.info[i].index,
                            rest_time = new TimeSpan(0, 0, response.info[i].left_time),
                            is_open = true,
                        };
                    }
                    if (response.enable_open_count > 0) {
                        int index = result.Length - 1;
                        // The closed placeholder has an empty Facility and zero remaining time;
                        // only the first id in enable_open_section_id is used.
                        result[index] = new FacilityRentalInfo {
                            facility = new Facility(),
                            frame_index = response.enable_open_section_id[0],
                            rest_time = new TimeSpan(0, 0, 0),
                            is_open = false,
                        };
                    }
                    dst(result);
                }
            );
        }
        #endregion
    }
}
