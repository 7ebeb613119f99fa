/// <summary>
/// Holds a skill boost's info together with the time that boost started.
/// </summary>
public class SkillBoostStatus{
    public SkillBoostInfo m_boostInfo;
    public float m_boostStartTime;

    public SkillBoostStatus(SkillBoostInfo boostInfo,float boostStartTime)
    {
        m_boostInfo = boostInfo;
        m_boostStartTime = boostStartTime;
    }
}
