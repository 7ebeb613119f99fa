using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// Attached to child buttons by UiPanelControl; turns EventSystem callbacks into OnChild calls
    /// on the owning panel, which must be assigned before any event arrives.
    /// </summary>
    public class UiComponentControl : MonoBehaviour, ISubmitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IScrollHandler, IDragHandler
    {
        public UiPanelControl panelControll;
        public object optionGameData;

        private void OnSubmit()
        {
            panelControll.OnChildSubmit(gameObject);
        }
        
        private void OnClick()
        {
            // At most one click per frame across all buttons of a panel, since Time.time is
            // shared; a second button clicked in the same frame is dropped.
            if (panelControll.last_click_time != Time.time)
            {
                panelControll.last_click_time = Time.time;
                panelControll.OnChildClick(gameObject);
            }
        }

        private void OnPress(bool isPressed)
        {
            panelControll.OnChildPress(gameObject, isPressed);
        }

        private void OnScroll(float delta)
        {
            panelControll.OnChildScroll(gameObject, delta);
        }

        private void OnDrag(Vector2 delta)
        {
            panelControll.OnChildDrag(gameObject, delta);
        }

        public void OnSubmit(BaseEventData eventData)
        {
            OnSubmit();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            OnPress(true);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            OnPress(false);
        }

        public void OnScroll(PointerEventData eventData)
        {
            // Only the vertical wheel component is forwarded.
            OnScroll(eventData.scrollDelta.y);
        }

        public void OnDrag(PointerEventData eventData)
        {
            OnDrag(eventData.delta);
        }
    }
}
