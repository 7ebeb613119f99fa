using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// Panel that receives child button events through UiComponentControl components added in
    /// Awake.
    /// </summary>
    public abstract class UiPanelControl : UIPanel
    {

        [HideInInspector] public float last_click_time = 0.0f;


        protected virtual void Awake()
        {
            AddRedirectComponentToChild(gameObject);
        }

        // 子オブジェクトにリダイレクトコンポーネント追加ルーチン
        protected void AddRedirectComponentToChild(GameObject _parent)
        {
            // Only direct children with a Button get the redirector; deeper buttons need
            // AddRedirectComponentToAllChild.
            for (int i = 0; i < _parent.transform.childCount; i++)
            {
                GameObject child = _parent.transform.GetChild(i).gameObject;
                
                Button button = child.GetComponent<Button>();
                if (button)
                {
                    var com = child.AddComponent<UiComponentControl>();
                    com.panelControll = this;
                }
            }
        }
    
        /// <summary>
        /// 子オブジェクの全てを登録
        /// </summary>
        /// <param name="parent"></param>
        protected void AddRedirectComponentToAllChild(GameObject parent)
        {
            // Searches the given object, including inactive buttons; buttons that already have a
            // redirector are skipped.
            var buttons = parent.GetComponentsInChildren<Button>(true);
            
            foreach (var c in buttons)
            {
                if (c.gameObject.GetComponent<UiComponentControl>() != null) continue;
                var com = c.gameObject.AddComponent<UiComponentControl>();
                com.panelControll = this;
            }
        }

        public virtual void OnChildSubmit(GameObject component)
        {
        }

        public virtual void OnChildClick(GameObject component)
        {
        }

        public virtual void OnChildPress(GameObject component, bool isPressed)
        {
        }
        
        public virtual void OnChildScroll(GameObject component, float delta)
        {
        }

        public virtual void OnChildDrag(GameObject component, Vector2 delta)
        {
        }
    }
}
