/// <summary>
/// One debuff of a skill boost (SkillBoostInfoResponsePacket.m_buffDfee, converted from the web
/// API's buff entries). No caller reads a value from it yet.
/// </summary>
public class DEBUFFInfo
{
}
