/// <summary>
/// 再転生システム用ユーティリティ
/// </summary>
public sealed class ReincarnationUtil : ReincarnationUtilBase
{
}
