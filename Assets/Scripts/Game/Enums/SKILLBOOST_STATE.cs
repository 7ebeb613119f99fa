/// <summary>State of a skill boost: none, boosting, or cooling down after it.</summary>
public enum SKILLBOOST_STATE
{
	SKILLBOOST_NONE = 0,
	NONE = SKILLBOOST_NONE,
	SKILLBOOST_BOOST = 1,
	BOOST = SKILLBOOST_BOOST,
	SKILLBOOST_COOL_TIME = 2,
	COOL = SKILLBOOST_COOL_TIME,
}
