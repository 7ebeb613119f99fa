/// <summary>
/// 汎用ウィンドウの作成を行うクラスの基底クラス。
/// </summary>
public abstract class ICommonWindowBuilder
{
	/// <summary>
	/// 汎用ウィンドウのインスタンスを生成する。
	/// </summary>
	public virtual void CreateInstance(){ }

	/// <summary>
	/// 汎用ウィンドウに表示するテキストを設定する。
	/// </summary>
	public virtual void SetTexts(){ }

	/// <summary>
	/// Buttonのコマンドを設定する。
	/// </summary>
	public virtual void SetButtonCommands(){ }

	/// <summary>
	/// バーリストマネージャーに、バーを設定する。
	/// </summary>
	public virtual void SetBar(){ }

	/// <summary>
	/// LateUpdateごとにやる処理を登録する。
	/// </summary>
	public virtual void SetUpdateCommand(){ }

	/// <summary>
	/// 作成したWindowを取得するプロパティ。
	/// </summary>
	/// <value>作成したWindow。</value>
	public virtual ICommonWindow window
	{
		// Returns null unless a subclass overrides it, so callers must check before use.
		get { return null; }
	}
}
