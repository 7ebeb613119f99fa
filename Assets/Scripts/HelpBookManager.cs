/*
 * Tracks a release state for each help-book page, keyed by help number, and mirrors it to
 * PlayerPrefs as a string of "helpNo:state," pairs. Awake publishes the instance through m_inst
 * and then calls HelpFlagLoad, which fills the dictionary from that string or builds it from the
 * help-book element list and any older per-index keys. HelpUpdateMessage and HelpFlagSave change
 * one page and rewrite the whole string. HelpBookAllOff and HelpBookAllOn rebuild the dictionary
 * and the string from the element list.
 */
using UnityEngine;

public class HelpBookManager : MonoBehaviour {

    /// <summary>
    /// Each state is written into the saved string as its int value, so these numbers must stay
    /// stable for existing saves to load correctly.
    /// </summary>
    public enum ReleaseState : byte {
        NON      = 0,  //解放前
        NEW      = 1,  //解放していないNEW有
        RELEASE  = 2,  //解放しているNEW無
    }

    /*
     * ヘルプ解放申請用
     * */
    public enum HelpUIReleaseCategory {
        /// <summary>
        /// Members without values follow Status = 4, so Skill is 5, Shortcut 6, Party 7, Friend 8
        /// and Guild 9; JobChange is pinned to 13.
        /// </summary>
        Control = 1,
        Equip  = 2,
        Status = 4,
        Skill,
        Shortcut,
        Party,
        Friend,
        Guild,
        JobChange = 13,       //13のままにしてください
    };


    /// <summary>
    /// Maps help number to state; every save path serializes this dictionary or rebuilds it
    /// alongside the string.
    /// </summary>
    private CompactDictionary<byte, ReleaseState>       m_HelpFlagDict;                       // ヘルプ解放フラグ

    public CompactDictionary<byte, ReleaseState> HelpFlagDict { get { return m_HelpFlagDict; } }

    public static HelpBookManager m_inst;




    void Awake()
    {
        // m_inst is overwritten on every Awake, so the most recently woken instance is the one
        // others reach.
        m_inst = this;
        DontDestroyOnLoad(this.gameObject);

        gameObject.AddComponent<TweenMessage>();

        // The dictionary must exist before HelpFlagLoad adds entries to it.
        m_HelpFlagDict = new CompactDictionary<byte, ReleaseState>();

        HelpFlagLoad();
    }


    public void Create()
    {
        // The callback shows the main UI again and clears invalidGamePlay; the UI is hidden on the
        // line after this call.
        HelpBookExec.Create((res)=> {
            UIManager.MainUIVisible = true;
            SceneManager.invalidGamePlay = false;
        });

        UIManager.MainUIVisible = false;
    }


    public void HelpUpdateMessage(byte no)
    {
        // Unknown help numbers and pages already NEW or RELEASE are ignored, so the notice is
        // queued at most once per page until a reset to NON.
        if (m_HelpFlagDict.ContainsKey((byte)no)) {

            if (m_HelpFlagDict[no] == ReleaseState.NON) {

                TweenMessage.AddMessageQueue(new TweenMessage.DispMessage(StringTable.GetStringTable(StringTable.TableData.TD_1067) + "\n" + StringTable.GetStringTable(StringTable.TableData.TD_1068), TweenMessage.MessageType.Help));

                HelpFlagSave((byte)no, ReleaseState.NEW);
            }
        }
    }


    public void HelpFlagSave(byte help_no, ReleaseState state)
    {
        string save = string.Empty;

        // Unknown help_no stores and writes nothing. Otherwise the full dictionary is serialized,
        // e.g. {3:NEW, 5:RELEASE} gives "3:1,5:2,".
        if (m_HelpFlagDict.ContainsKey(help_no))
        {
            m_HelpFlagDict[help_no] = state;

            foreach (var i in m_HelpFlagDict.GetEnumerable())
            {
                save = save + i.Key + ":" + (int)i.Value + ",";
            }

            if (save.EndsWith(","))
            {
                save.Remove(save.Length - 1);
            }

            PlayerPrefs.SetString(CommonConstant.UserKeyHelpBookNew, save);
        }
        else
        {
            save = string.Empty;
        }
    }


    private void HelpFlagLoad()
    {
        HelpBookElement[] sourceArray = GlobalResources.GLOBAL_RESOURCES.helpBookData.elements;

        // With no elements, the dictionary stays empty and nothing is read from PlayerPrefs.
        if (sourceArray == null || sourceArray.Length <= 0)
        {
            return;
        }

        //端末に保存している値を読み取る
        string save = PlayerPrefs.GetString(CommonConstant.UserKeyHelpBookNew, string.Empty);

        if (save == string.Empty)
        {
            // With no new-format string, each page's state comes from the old per-index int key if
            // the old data marker exists, or 0 otherwise; the old keys are deleted after reading.
            bool hasOldData = PlayerPrefs.HasKey(CommonConstant.UserKeyHelpBook);

            for (int a = 0; a < sourceArray.Length; a++)
            {
                int state = hasOldData ? PlayerPrefs.GetInt(CommonConstant.UserKeyHelpBookNo + a.ToString()) : 0;

                // A released page with state 0 becomes NEW (1); a nonzero stored state is kept,
                // e.g. an old 2 stays RELEASE.
                if (sourceArray[a].released && state == 0)
                {
                    state = 1;
                }

                save = save + sourceArray[a].helpNo + ":" + state + ",";

                m_HelpFlagDict.Add(sourceArray[a].helpNo, (ReleaseState)state);

                if (hasOldData)
                {
                    PlayerPrefs.DeleteKey(CommonConstant.UserKeyHelpBookNo + a.ToString());
                }
            }

            if (save.EndsWith(","))
            {
                save.Remove(save.Length - 1);
            }

            PlayerPrefs.SetString(CommonConstant.UserKeyHelpBookNew, save);
        }
        else
        {
            string[] fields;
            string[] save_data = save.Split(',');

            for (int j = 0; j < save_data.Length; j++)
            {
                string data = save_data[j];
                // Empty pieces, such as the one after the trailing comma, are skipped.
                if (data != null && data.Length > 0)
                {
                    fields = data.Split(':');
                    // The value is parsed as int and narrowed to byte before the cast to
                    // ReleaseState.
                    m_HelpFlagDict.Add(byte.Parse(fields[0]), (ReleaseState)(byte)int.Parse(fields[1]));
                }
            }

            bool isPageAdded = false;

            HelpBookElement elem;

            ReleaseState state;

            // Pages in the element list but absent from the saved string are added, as NEW if
            // released and NON otherwise; the string is rewritten only when at least one was
            // added.
            for (int j = 0; j < sourceArray.Length; j++)
            {
                elem = sourceArray[j];
                if (!m_HelpFlagDict.ContainsKey(elem.helpNo))
                {
                    if (elem.released)
                    {
                        state = ReleaseState.NEW;
                    }
                    else
                    {
                        state = ReleaseState.NON;
                    }
                    m_HelpFlagDict.Add(elem.helpNo, state);

                    save = save + elem.helpNo + ":" + (int)state + ",";
                    isPageAdded = true;
                }
            }

            if (isPageAdded)
            {
                PlayerPrefs.SetString(CommonConstant.UserKeyHelpBookNew, save);
            }
        }

        return;
    }


    public void HelpBookAllOff()
    {
        string save = string.Empty;

        m_HelpFlagDict.Clear();

        HelpBookElement[] sourceArray = GlobalResources.GLOBAL_RESOURCES.helpBookData.elements;
        for (int i = 0; i < sourceArray.Length; i++)
        {
            HelpBookElement elem = sourceArray[i];

            ReleaseState state;

            // Released pages get RELEASE, not NEW, so they show no new mark after this reset.
            if (elem.released)
            {
                state = ReleaseState.RELEASE;
            }
            else
            {
                state = ReleaseState.NON;
            }

            save = save + elem.helpNo + ":" + (int)state + ",";

            m_HelpFlagDict.Add(elem.helpNo, state);
        }

        if (save.EndsWith(","))
        {
            save.Remove(save.Length - 1);
        }

        PlayerPrefs.SetString(CommonConstant.UserKeyHelpBookNew, save);
    }


    public void HelpBookAllOn()
    {
        string save = string.Empty;

        m_HelpFlagDict.Clear();

        HelpBookElement[] sourceArray = GlobalResources.GLOBAL_RESOURCES.helpBookData.elements;
        for (int i = 0; i < sourceArray.Length; i++)
        {
            HelpBookElement element = sourceArray[i];
            // Every page becomes RELEASE, whatever its released flag.
            save = save + element.helpNo + ":" + (int)ReleaseState.RELEASE + ",";

            m_HelpFlagDict.Add(element.helpNo, HelpBookManager.ReleaseState.RELEASE);
        }
        if (save.EndsWith(","))
        {
            save.Remove(save.Length - 1);
        }

        PlayerPrefs.SetString(CommonConstant.UserKeyHelpBookNew, save);
    }
}
