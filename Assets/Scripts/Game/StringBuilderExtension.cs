using System.Text;

/// <summary>StringBuilder helpers of the shop's message building.</summary>
public static class StringBuilderExtension
{
	/// <summary>AppendFormat followed by a line break.</summary>
	public static StringBuilder AppendLineFormat(this StringBuilder builder, string format, params object[] args)
	{
		return builder.AppendFormat(format, args).AppendLine();
	}
}
