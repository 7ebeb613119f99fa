/*
 * Holds the chat size and alpha choices. It loads them from PlayerPrefs when constructed and
 * raises a UnityEvent<int> whenever a setter changes either value.
 */
using UnityEngine;
using UnityEngine.Events;

public class DisplaySetting
{
    public class SizeTypeChangeEvent : UnityEvent<int>
    {
    }

    public class AlphaTypeChangeEvent : UnityEvent<int>
    {
    }

    private int _size_type;
    private int _alphaType;

    private SizeTypeChangeEvent _onSizeTypeChanged = new SizeTypeChangeEvent();
    private AlphaTypeChangeEvent _onAlphaTypeChanged = new AlphaTypeChangeEvent();
    public bool isLogClickEnable { get; set; }

    /// <summary>
    /// No listener can be attached before this runs, so subscribers see the loaded values only
    /// through later changes.
    /// </summary>
    public DisplaySetting()
    {
        if (PlayerPrefs.HasKey("size_type"))
        {
            size_type = PlayerPrefs.GetInt("size_type");   
        }
        else
        {// 初期化
            // A missing size is stored as 2 right away, but a missing alpha of 3 is not saved; the
            // setters themselves never write PlayerPrefs.
            size_type = 2;
            PlayerPrefs.SetInt("size_type", size_type);
        }
        if (PlayerPrefs.HasKey("alpha_type"))
        {
            alphaType = PlayerPrefs.GetInt("alpha_type");
        }
        else
        {// 初期化
            alphaType = 3;
        }
        isLogClickEnable = CommonApi.LoadChatLogType();
    }


    public int size_type
    {
        get { return _size_type; }
        set
        {
            // The event fires only on a real change; assigning 2 when the value is already 2
            // raises nothing.
            if (_size_type != value)
            {
                _size_type = value;
                onSizeTypeChanged.Invoke(_size_type);
            }
        }
    }

    public int alphaType
    {
        get { return _alphaType; }
        set
        {
            if(_alphaType != value)
            {
                _alphaType = value;
                onAlphaTypeChanged.Invoke(_alphaType);
            }
        }
    }


    public virtual SizeTypeChangeEvent onSizeTypeChanged
    {
        get
        {
            return _onSizeTypeChanged;
        }
    }

    public virtual AlphaTypeChangeEvent onAlphaTypeChanged
    {
        get
        {
            return _onAlphaTypeChanged;
        }
    }
}
