/*
 * Cycles through a list of tweeners one at a time: each step hides the current one and shows and
 * replays the next. After the last one, the selection returns to none. currentIndex holds the
 * active position, or null when nothing is shown, and each step reports it through onClick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SwitchButton : MonoBehaviour
{
    [SerializeField] private List<UITweener> _switchList;

    private ButtonClickEvent _onClick = new ButtonClickEvent();

    protected List<UITweener> switchList
    {
        get { return _switchList; }
    }

    public int? currentIndex { get; protected set; }

    public virtual ButtonClickEvent onClick
    {
        get { return _onClick; }
    }


    protected virtual void Awake()
    {
        if (switchList.Count > 0)
        {
            for (int i = 0; i < switchList.Count; i++)
            {
                switchList[i].gameObject.SetActive(false);
            }
        }

        currentIndex = null;
    }

    /// <summary>
    /// With three tweeners the index runs null, 0, 1, 2, null, then 0 again. The listener receives
    /// null when the cycle passes the end.
    /// </summary>
    private void OnClick()
    {
        if (currentIndex != null)
        {
            if (switchList[(int) currentIndex].gameObject.activeInHierarchy)
            {
                switchList[(int) currentIndex].gameObject.SetActive(false);
                switchList[(int) currentIndex].enabled = false;
            }

            currentIndex++;
        }
        else
        {
            currentIndex = 0;
        }

        if (currentIndex < switchList.Count)
        {
            switchList[(int) currentIndex].gameObject.SetActive(true);
            // The tween is reset and played again, so it restarts each time it is shown.
            switchList[(int) currentIndex].Reset(false);
            switchList[(int) currentIndex].Play(true);
        }
        else
        {
            currentIndex = null;
        }

        onClick.Invoke(currentIndex);
    }

    /// <summary>
    /// Hides the active tweener without raising onClick, so the next step starts again at index 0.
    /// </summary>
    public void ForceStop()
    {
        if (currentIndex != null)
        {
            if (switchList[(int) currentIndex].gameObject.activeInHierarchy)
            {
                switchList[(int) currentIndex].gameObject.SetActive(false);
                switchList[(int) currentIndex].enabled = false;
            }
        }

        currentIndex = null;
    }

    public class ButtonClickEvent : UnityEvent<int?>
    {
    }
}
