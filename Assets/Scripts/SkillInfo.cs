/// <summary>
/// Plain data holder for a skill's name, level, SP use and texture name, all set by the
/// constructor; skillNo and skillItemNo stay 0 until assigned elsewhere.
/// </summary>
public class SkillInfo
{
    public string skillName;
    public int skillLevel;
    public int skillUseSp;
    public string textureName;
    public int skillNo;
    public int skillItemNo;

    public SkillInfo(string in_skillName, int in_skillLevel, int in_skillUseSp, string in_textureName)
    {
        skillName = in_skillName;
        skillLevel = in_skillLevel;
        skillUseSp = in_skillUseSp;
        textureName = in_textureName;
    }
}
