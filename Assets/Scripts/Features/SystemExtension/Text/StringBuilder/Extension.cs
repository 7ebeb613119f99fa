namespace SystemExtension.Text.StringBuilder
{
  public static class Extension
  {
    /// <summary>
    /// AppendFormat followed by a line break.
    /// </summary>
    public static System.Text.StringBuilder AppendLineFormat(this System.Text.StringBuilder builder, string format, params object[] args)
    {
      return builder.AppendFormat(format, args).AppendLine();
    }
  }
}
