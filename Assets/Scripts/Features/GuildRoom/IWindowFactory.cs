/// <summary>
/// Opens a window of a feature by its window type number (each feature's WindowFactory numbers its own windows).
/// </summary>
public interface IWindowFactory
{
	void CreateWindow(int window_type);
}
