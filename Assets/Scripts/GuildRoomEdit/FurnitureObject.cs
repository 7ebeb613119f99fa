/*
 * Keeps a piece of placed furniture tied to its furniture data and a floating name label. Awake
 * creates the hidden label, the furniture setter fills its text and height from the element, and
 * Update keeps the label over the object on screen. Child transforms found by tag give the
 * numbered locations. The label lives outside this object, so OnDestroy removes it.
 */
using GuildRoom;
using UnityEngine;

namespace GuildRoomEdit
{
    public class FurnitureObject : MonoBehaviour
    {
        // メンバー変数
        GuildRoom.Furniture m_furniture;
        UILabel m_name_label;
        float m_height;
        FurnitureElement m_furniture_element;

        // プロパティ
        public GuildRoom.Furniture furniture
        {
            get { return m_furniture; }
            // Awake must have run before this is set, since it writes to the label it created. If
            // the element is null, the text and height set earlier stay as they were.
            set
            {
                m_furniture = value;
                m_furniture_element = m_furniture.furniture_element;
                if (m_furniture_element != null)
                {
                    // パターン描画家具は重いので、名前ラベル非表示
                    if (m_furniture_element.is_pattern == false)
                    {
                        m_name_label.text = m_furniture_element.name;
                    }
                    m_height = m_furniture_element.name_height;
                }
            }
        }

        public FurnitureElement furniture_element
        {
            get { return m_furniture_element; }
        }

        public int location_count
        {
            get
            {
                int ct = 0;

                // Walks every descendant of this transform and counts those whose tag matches the
                // looked-up string.
                CommonApiBase.DoActionRecursivelyChildren((t) =>
                {
                    if (t.tag == Module.gwm<string>(3477033236U))
                    {
                        ct++;
                    }
                }, transform);

                return ct;
            }
        }

        public Transform[] locations
        {
            get
            {
                var result = new System.Collections.Generic.List<Transform>();
                CommonApiBase.DoActionRecursivelyChildren((t) =>
                {
                    if (t.tag == Module.gwn<string>(1927420968U))
                    {
                        result.Add(t);
                    }
                }, transform);

                return result.ToArray();
            }
        }

        /// <summary>
        /// 家具名ラベルの高さ取得
        /// </summary>
        public float height
        {
            get { return m_height; }
        }

        /// <summary>
        /// World point for effects: the element's marker offset turned by the object's local yaw
        /// only, then added to its position. For example, an offset of (1,0,0) at yaw 90 becomes
        /// (0,0,-1).
        /// </summary>
        public Vector3 target_effect_position
        {
            get
            {
                var position = Vector3.zero;
                if (m_furniture_element != null)
                {
                    position = m_furniture_element.marker_position;
                    var angle = transform.localRotation.eulerAngles;
                    position = Quaternion.AngleAxis(angle.y, Vector3.up)*position;
                }

                return transform.position + position;
            }
        }

        /// <summary>
        /// ロケーション取得
        /// </summary>
        public Transform GetLocation(int location_no)
        {
            // Numbers are 1-based: location_no 1 returns locations[0], and any number above the
            // count returns null.
            var locations = this.locations;
            if(location_no > locations.Length)
            {
                return null;
            }

            return locations[location_no - 1];
        }

        public bool on_pedestal
        {
            get
            {
                var furniture = transform.parent;
                // Compares the parent's tag with the same lookup that location_count uses.
                return furniture.tag == Module.gwm<string>(3477033236U);
            }
        }

        /// <summary>
        /// 家具名表示フラグ
        /// </summary>
        public bool name_active
        {
            set
            {
                m_name_label.gameObject.SetActive(value);
                // Disabling the component also stops Update from moving the hidden label.
                enabled = value;
            }
        }

        // インスタンスメソッド

        /// <summary>
        /// MonoBehaviourのイベント
        /// </summary>
        void Awake()
        {
            m_name_label = UIUtil.CreateTextLabel(GameSystemBase.AnchorBottomLeft.gameObject);
            m_name_label.text = string.Empty;
            m_name_label.effectStyle = UILabel.Effect.Shadow;
            m_name_label.color = Color.cyan;
            m_name_label.effectColor = new Color(0.3f, 0.3f, 0.3f, 1f);
            m_name_label.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
            m_name_label.name = Module.gwl<string>(2594916413U);
            // The label starts hidden and is only shown through name_active.
            m_name_label.gameObject.SetActive(false);
        }

        /// <summary>
        /// 家具のコライダー更新
        /// </summary>
        public void SetCollider()
        {
            // Reads m_furniture directly, so furniture must be assigned first. If there is no
            // element, any existing collider is left as it is.
            var furniture_element = m_furniture.furniture_element;
            if (furniture_element != null)
            {
                var collider = gameObject.GetComponent<BoxCollider>();
                if (collider == null)
                {
                    collider = gameObject.AddComponent<BoxCollider>();
                }
                // Reuses an existing BoxCollider rather than adding a second one, and makes it a
                // trigger so it reports overlaps without blocking.
                collider.isTrigger = true;
                collider.size = furniture_element.collider_size;
                collider.center = furniture_element.collider_center;
            }
        }

        /// <summary>
        /// MonoBehaviourのイベント
        /// </summary>
        void Update()
        {
            var pos = transform.position;
            // Raises the point by the element's name height before projecting it, then lifts the
            // label 4 more units in UI space.
            pos.y += m_height;
            // UIRootが奥行き方向800なのでつっこんだ
            pos = GameSystemBase.GetPositionOnUIRoot(Camera.main.WorldToScreenPoint(pos));
            pos.y += 4f;
            pos.z = 10f;
            m_name_label.transform.localPosition = pos;
        }

        /// <summary>
        /// MonoBehaviourのイベント
        /// </summary>
        void OnDestroy()
        {
            if (m_name_label != null)
            {
                // Destroys the label made in Awake so it does not outlive this object.
                Destroy(m_name_label.gameObject);
            }
        }
    }
}
