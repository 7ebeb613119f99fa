using System.Collections.Generic;
using UnityEngine;

class MyPageCourseInfo
{
	public enum COURSE_TYPE
	{
        NORMAL_300 = 1,
        NORMAL_350 = 2,
        NORMAL_500 = 4,
        NORMAL_700 = 8,
	}
	
    /// <summary>
    /// 񻨥ԤPlayerPrefs÷ѤѡB
    /// </summary>
    public static readonly string course300TimeKey = "course300Time";
    public static readonly string course500TimeKey = "course500Time";
    public static readonly string course700TimeKey = "course700Time";

    /// <summary>
    /// 1йΡ˼򥽡
    /// </summary>
    int m_CourseTypeBitFlag;
	
    /// <summary>
    /// ̵
    /// </summary>
    bool m_IsRequestError;

    /// <summary>
    /// ꥯʽƥ
    /// </summary>
    string m_RequestStatusCode;

    /// <summary>
    /// ̵Ϣ˼򥽥
    /// ʣбä㥳ȯɤŹˤʤ
    /// </summary>
    public MyPageCourseInfo()
    {
    }

	#region COURSE_TYPE

	/// <summary>
	/// r,;1ä1񼰡
	/// </summary>
    public int CourseTypes
    {
        get { return m_CourseTypeBitFlag; }
    }

    /// <summary>
    /// 1ξ1񼰡IsCourseType_()
    /// </summary>
    public bool IsCourseType
    {
        get { return IsCourseType_(m_CourseTypeBitFlag); }
    }

    /// <summary>
    /// 300񼰡IsCourseType_Normal300_()
    /// </summary>
    public bool IsCourseType_Normal300
    {
        get { return IsCourseType_Normal300_(m_CourseTypeBitFlag); }
    }

    /// <summary>
    /// 350񼰡IsCourseType_Normal350_()
    /// </summary>
    public bool IsCourseType_Normal350
    {
        get { return IsCourseType_Normal350_(m_CourseTypeBitFlag); }
    }

	/// <summary>
	/// 500U񼰡IsCourseType_Normal500_()
	/// </summary>
	public bool IsCourseType_Normal500
	{
		get { return IsCourseType_Normal500_(m_CourseTypeBitFlag); }
	}

    /// <summary>
    /// 700񼰡IsCourseType_Normal700_()
    /// </summary>
    public bool IsCourseType_Normal700
    {
        get { return IsCourseType_Normal700_(m_CourseTypeBitFlag); }
    }

	/// <summary>
	/// 1еʬ񼰤IsCouseType_All_()
	/// </summary>
	public bool IsCouseType_All
	{
		get { return IsCouseType_All_(m_CourseTypeBitFlag); }
	}

	/// <summary>
	/// Ѱt;1ξIsCourseTypeηȤӡ
	/// </summary>
	/// <param name="typeBitFlag">t</param>
	public static bool IsCourseType_(int typeBitFlag)
	{
		return typeBitFlag != 0;
	}

	/// <summary>
	/// Ѱt;300񼰤1򤹤ȤӡIsCourseType_Normal300()
	/// </summary>
	/// <param name="typeBitFlag">t</param>
	public static bool IsCourseType_Normal300_(int typeBitFlag)
	{
		return (typeBitFlag & (int)COURSE_TYPE.NORMAL_300) != 0;
	}

	/// <summary>
	/// Ѱt;350񼰤1򤹤ȤӡIsCourseType_Normal350()
	/// </summary>
	/// <param name="typeBitFlag">t</param>
	public static bool IsCourseType_Normal350_(int typeBitFlag)
	{
        return (typeBitFlag & (int)COURSE_TYPE.NORMAL_350) != 0;
	}

	/// <summary>
	/// Ѱt;500񼰤1򤹤ȤӡIsCourseType_Normal500()
	/// </summary>
	/// <param name="typeBitFlag">t</param>
	public static bool IsCourseType_Normal500_(int typeBitFlag)
	{
		return (typeBitFlag & (int)COURSE_TYPE.NORMAL_500) != 0;
	}

    /// <summary>
    /// Ѱt;700񼰤㥳ȯ1бä㥳ȯ1򤹤ȤӡIsCourseType_Normal700()
    /// </summary>
    /// <param name="typeBitFlag">t</param>
    public static bool IsCourseType_Normal700_(int typeBitFlag)
    {
        return (typeBitFlag & (int)COURSE_TYPE.NORMAL_700) != 0;
    }

	/// <summary>
	/// Ѱt;1ξ(&&)IsCouseType_All()
	/// </summary>
	/// <param name="typeBitFlag">t</param>
	public static bool IsCouseType_All_(int typeBitFlag)
	{
        return (IsCourseType_Normal300_(typeBitFlag) || IsCourseType_Normal350_(typeBitFlag)) && IsCourseType_Normal500_(typeBitFlag) && IsCourseType_Normal700_(typeBitFlag);
	}

	#endregion COURSE_TYPE

	/// <summary>
	/// ꥯʽƥ
	/// </summary>
	public bool IsRequestError
    {
        get { return m_IsRequestError; }
    }

    /// <summary>
    /// HTTP饹
    /// ̣ǥå
    /// </summary>
    public string RequestStatusCode
    {
        get { return m_RequestStatusCode; }
    }

    /// <summary>
    /// ꥹȤФסĥǥХбäƤѤǤʤ
    /// ꥯȤ뤿ˤȥʥӤɤƽ񤤤򤹤ʤСˤ
    /// </summary>
    public string[] CourseTypeCodeList
    {
        get
        {
            List<string> list = new List<string>();

            if (IsCourseType_Normal300)
            {
                // 300bg{300v
                list.Add(GameConstants.productIdKey_normal300);
            }
            if (IsCourseType_Normal350)
            {
                // 350bg{350v
                list.Add(GameConstants.productIdKey_normal350);
            }
            if (IsCourseType_Normal500)
            {
                // 500bg{500v
                list.Add(GameConstants.productIdKey_normal500);
            }
            if (IsCourseType_Normal700)
            {
                // 700bg{700v
                list.Add(GameConstants.productIdKey_normal700);
            }

            return list.ToArray();
        }
    }

    /// <summary>
    /// 300ξ
    /// ºХPlayerPrefsȤä
    /// </summary>
    public System.DateTime? TimeLimit_Normal300
    {
        get { return m_TimeLimitNormal300; }
    }

    /// <summary>
    /// 500ξ
    /// </summary>
    public System.DateTime? TimeLimit_Normal500
    {
        get { return m_TimeLimitNormal500; }
    }

    /// <summary>
    /// 700ξ
    /// </summary>
    public System.DateTime? TimeLimit_Normal700
    {
        get { return m_TimeLimitNormal700; }
    }

    /// <summary>
    /// 300
    /// </summary>
    System.DateTime? m_TimeLimitNormal300;

    /// <summary>
    /// 500
    /// </summary>
    System.DateTime? m_TimeLimitNormal500;

    /// <summary>
    /// 700
    /// </summary>
    System.DateTime? m_TimeLimitNormal700;

    /// <summary>
    /// ꥯ
    /// </summary>
    /// <param name="_courseInfo">ְ_courseInfo</param>
    /// <param name="_monoBehaviour">ְ_monoBehaviour</param>
    public static System.Collections.IEnumerator Request(MyPageCourseInfo _courseInfo, MonoBehaviour _monoBehaviour)
    {
        // б򤹤äУU򥯥ꥢŪ
        _courseInfo.m_CourseTypeBitFlag = 0;

        // 300Υꥯ
        {
            yield return _monoBehaviour.StartCoroutine(
                WWWUtil.WebAPIRequestTask(
                        (text, error, status) =>
                        {
                            _courseInfo.m_IsRequestError = false;

                            _courseInfo.m_TimeLimitNormal300 = null;
                            _courseInfo.m_TimeLimitNormal500 = null;
                            _courseInfo.m_TimeLimitNormal700 = null;

                            {
                                bool isParseError = (text == null || error != null);
                                if (isParseError == false)
                                {
                                    var courseDatas = GetUserCourseData(text);
                                    if (courseDatas != null)
                                    {
                                        for (int i = 0; i < courseDatas.Length; ++i)
                                        {
                                            var d = courseDatas[i];
#if DEBUG
                                            if (GameSystemBase.EnableDebugLog)
                                            {
                                                Debug.LogWarning("subscription_type = " + d.subscription_type.str);
                                                Debug.LogWarning("is_trial = " + d.is_trial.str);
                                                Debug.LogWarning("limit_dt = " + d.limit_dt.str);
                                            }
#endif
                                            // Ƥ`ϳG500lГPlayerPrefsб(-С΄Ӥޤ)
                                            if (!string.IsNullOrEmpty(d.limit_dt.str))
                                            {
#if DEBUG
                                                if (GameSystemBase.EnableDebugLog)
                                                {
                                                    Debug.LogWarning("timeLimit = " + d.limit_dt.str);
                                                }
#endif
                                                string timeLimit = d.limit_dt.str;

                                                string productId = d.subscription_type.str;
                                                if (productId == GameConstants.productIdKey_normal300)
                                                {
                                                    // 300℃
                                                    _courseInfo.m_TimeLimitNormal300 =
                                                        System.DateTime.Parse(timeLimit);
                                                    _courseInfo.m_CourseTypeBitFlag |=
                                                        (int)MyPageCourseInfo.COURSE_TYPE.NORMAL_300;
                                                }
                                                if (productId == GameConstants.productIdKey_normal350)
                                                {
                                                    // 350℃
                                                    _courseInfo.m_TimeLimitNormal300 =
                                                        System.DateTime.Parse(timeLimit);
                                                    _courseInfo.m_CourseTypeBitFlag |=
                                                        (int)MyPageCourseInfo.COURSE_TYPE.NORMAL_350;
                                                }
												if (productId == GameConstants.productIdKey_normal500)
												{
													// 500限定℃
													_courseInfo.m_TimeLimitNormal500 =
														System.DateTime.Parse(timeLimit);
													_courseInfo.m_CourseTypeBitFlag |=
														(int)MyPageCourseInfo.COURSE_TYPE.NORMAL_500;
												}
												if (productId == GameConstants.productIdKey_normal700)
                                                {
                                                    // 700℃
                                                    _courseInfo.m_TimeLimitNormal700 =
                                                        System.DateTime.Parse(timeLimit);
                                                    _courseInfo.m_CourseTypeBitFlag |=
                                                        (int)MyPageCourseInfo.COURSE_TYPE.NORMAL_700;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isParseError = true;
                                    }
                                }
                                // 顽ʗ
                                if (isParseError)
                                {
                                    _courseInfo.m_IsRequestError = true;
                                }
                                if (status != null)
                                {
                                    _courseInfo.m_RequestStatusCode = status;
                                }
                                else
                                {
                                    _courseInfo.m_RequestStatusCode = string.Empty;
                                }
                            }
                        },
                        GameConstants.WebAPIHttpHost,
                        GameConstants.webAPIGetCourseType,
                        WWWUtil.GetWebAPIRequestParamBase(),
                        _monoBehaviour
                    )
                );
        }
    }

    class UserCourseData
    {
        public JSONObject subscription_type;
        public JSONObject is_trial;
        public JSONObject limit_dt;
    }

    static UserCourseData[] GetUserCourseData(string _wwwText)
    {
        UserCourseData[] userCourseData = null;
        JSONObject json = new JSONObject(_wwwText);
        if (json.list.Count >= 0)
        {
            userCourseData = new UserCourseData[json.list.Count];
            for (int i = 0; i < json.list.Count; i++)
            {
                JSONObject pairs = (JSONObject)json.list[i];
                userCourseData[i] = new UserCourseData();
                userCourseData[i].subscription_type = pairs.GetField("subscription_type");
                userCourseData[i].is_trial = pairs.GetField("is_trial");
                userCourseData[i].limit_dt = pairs.GetField("limit_dt");
            }

        }
        return userCourseData;
    }

    /// <summary>
    /// ֤äƤ뵡񤫤饹˥åȤ
    /// </summary>
    /// <param name="dst">true when the course types changed or the request failed</param>
    public static System.Collections.IEnumerator UpdateCourseInfo(System.Action<bool> dst, MonoBehaviour parent)
    {
        // 300υ
        System.DateTime? timeLimit_300 = null;
        // 500υ
        System.DateTime? timeLimit_500 = null;
        // 700υ
        System.DateTime? timeLimit_700 = null;

        bool isChanged = false;

        // åǧ᤿1зٲ򤹤
        var info = new MyPageCourseInfo();
        yield return parent.StartCoroutine(MyPageCourseInfo.Request(info, parent));
        if (info.IsRequestError == false)
        {
            if (AccountInfo.inst.user_course_types != info.CourseTypes)
            {
                isChanged = true;
            }
            // 1б
            AccountInfo.inst.user_course_types = info.CourseTypes;
            // 1б񤬤뤫
            AccountInfo.inst.is_charged_course = info.IsCourseType;
            // 300Уޤ1б
            timeLimit_300 = info.TimeLimit_Normal300;
            //500狼
            timeLimit_500 = info.TimeLimit_Normal500;
            // 700Уޤ1б
            timeLimit_700 = info.TimeLimit_Normal700;

            // 300
            if (timeLimit_300.HasValue)
            {
                PlayerPrefs.SetString(course300TimeKey, timeLimit_300.Value.ToString());
            }
            else
            {
                PlayerPrefs.DeleteKey(course300TimeKey);
            }

            // 500
            if (timeLimit_500.HasValue)
            {
                PlayerPrefs.SetString(course500TimeKey, timeLimit_500.Value.ToString());
            }
            else
            {
                PlayerPrefs.DeleteKey(course500TimeKey);
            }

            // 700
            if (timeLimit_700.HasValue)
            {
                PlayerPrefs.SetString(course700TimeKey, timeLimit_700.Value.ToString());
            }
            else
            {
                PlayerPrefs.DeleteKey(course700TimeKey);
            }
        }
        else
        {
            isChanged = true;
        }

        // ꥯȤ뤿˥᥽åСפʥחʥդǥƤӽХ
        if (dst != null)
        {
            dst(isChanged);
        }
    }

    /// <summary>
    /// ֤äƤΥǡХбä˵Ĥ1
	/// ʬӤ뤳ȤǤ뤫񾲾t;ϲ
    /// </summary>
    /// <param name="course_1day">course flags valid until the end of the day after expiry: 1:300/350, 4:500, 8:700</param>
    public static Coroutine GetEnableCourseType_1Day(System.Action<int> course_1day, int courseType)
    {
        var nowTime = System.DateTime.Now;

        return CommonApi.GetServerTime(delegate(System.DateTime arg1) {
            nowTime = arg1;

            bool addVal = false;
            string timeText = null;
            System.DateTime timeLimit = new System.DateTime();

            // 300
            addVal = !MyPageCourseInfo.IsCourseType_Normal300_(courseType) && !MyPageCourseInfo.IsCourseType_Normal350_(courseType);
            if (addVal && PlayerPrefs.HasKey(MyPageCourseInfo.course300TimeKey))
            {
                timeText = PlayerPrefs.GetString(MyPageCourseInfo.course300TimeKey);
                if (System.DateTime.TryParse(timeText, out timeLimit) && nowTime < timeLimit.Date.AddDays(1))
                {
                    courseType |= 1;
                }
            }

			// 500
			addVal = !MyPageCourseInfo.IsCourseType_Normal500_(courseType);
			if (addVal && PlayerPrefs.HasKey(MyPageCourseInfo.course500TimeKey))
			{
				timeText = PlayerPrefs.GetString(MyPageCourseInfo.course500TimeKey);
				if (System.DateTime.TryParse(timeText, out timeLimit) && nowTime < timeLimit.Date.AddDays(1))
				{
					courseType |= 4;
				}
			}

            // 700
            addVal = !MyPageCourseInfo.IsCourseType_Normal700_(courseType);
            if (addVal && PlayerPrefs.HasKey(MyPageCourseInfo.course700TimeKey))
            {
                timeText = PlayerPrefs.GetString(MyPageCourseInfo.course700TimeKey);
                if (System.DateTime.TryParse(timeText, out timeLimit) && nowTime < timeLimit.Date.AddDays(1))
                {
                    courseType |= 8;
                }
            }

            if (course_1day != null)
            {
                course_1day(courseType);
            }
        });
    }

    /// <summary>
    /// ߷ǡ񥳡1Хĥåסбä뤵оݥǡ1
    /// </summary>
    public static int GetBagItemStackAddValue(int courseType)
    {
        int add = 0;
        // 300
        if (IsCourseType_Normal300_(courseType) || IsCourseType_Normal350_(courseType))
        {
            // 300˥
            var val = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_300);
            if (val != null)
            {
                add += int.Parse(val.value[0]);
            };
        }
        // 300350
        if (IsCouseType_All_(courseType))
        {
            // 300350˥
            var val = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_ALL);
            if (val != null)
            {
                add += int.Parse(val.value[0]);
            };
        }
		// 500
		if (IsCourseType_Normal500_(courseType))
		{
			// 500˥
			var val = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_500);
			if (val != null)
			{
				add += int.Parse(val.value[0]);
			};
		}
		// 700
		if (IsCourseType_Normal700_(courseType))
        {
            // 700˥
            var val = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_700);
            if (val != null)
            {
                add += int.Parse(val.value[0]);
            };
        }
        return add;
    }
}
