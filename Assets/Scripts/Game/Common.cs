/// <summary>Shared names of the client's local files.</summary>
public static class Common
{
	/// <summary>Folder under the cache where downloaded movies are kept (the movie's own path follows).</summary>
	public const string MOVIE_DIRECTORY = "/Movie/";
}
