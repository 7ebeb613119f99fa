/// <summary>
/// Camera-related settings of the characters.
/// </summary>
public static class CameraProperty
{
	/// <summary>Layers the character models (puppets) are drawn on.</summary>
	public static class CameraPropertyPuppet
	{
		/// <summary>Layer of the other players' characters (the user layer after those of AvabelLayerMask).</summary>
		public const int PLAYER = 18;
	}
}
