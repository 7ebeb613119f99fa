/// <summary>Receiver of a callback that carries one value (bar click events).</summary>
public interface GenericCallBack<T>
{
	void CallBackFunction(T value);
}
