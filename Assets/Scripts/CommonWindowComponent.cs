using UnityEngine;

/// <summary>
/// コモンウィンドウの操作
/// </summary>
public interface ICommonWindow
{
	/// <summary>
	/// テキストの設定
	/// </summary>
	void SetText(int index , string text);

	/// <summary>
	/// ボタンが押された時の処理を設定
	/// 
	/// 1.まだこの名前のボタンがなければボタンを作成後登録
	/// 2.ボタンがあれば登録を更新
	/// </summary>
	/// <param name="button_name">ボタン名.</param>
	/// <param name="command">コマンド.</param>
	void AddButtonCommand(string button_name , ICommand command);

	/// <summary>
	/// バーを追加
	/// </summary>
	void SetBars(int index , object[] meta_datas);

	/// <summary>
	/// バーをクリック時の処理を設定
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="bar_command">Bar command.</param>
	void SetBarCommand(int index , IBarCommand bar_command);

	/// <summary>
	/// ウインドウ更新時に行われる処理を設定
	/// </summary>
	/// <param name="update_command">Update command.</param>
	void SetUpdateCommand(ICommand update_command);

	/// <summary>
	/// ゲームオブジェクトのアクティブを設定
	/// </summary>
	/// <param name="object_name">Object name.</param>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	void SetObjectActive(string object_name , bool flag);
}

/// <summary>
/// コモンウィンドウの外部から操作できるインターフェース
/// </summary>
public abstract class CommonWindowComponent : UiPanelControl , ICommonWindow
{
	public virtual void SetText(int index, string text){}
	public virtual void AddButtonCommand (string button_name, ICommand command){}
	public virtual void SetBars (int index, object[] meta_datas){}
	public virtual void SetBarCommand (int index, IBarCommand bar_command){}
	public virtual void SetUpdateCommand (ICommand update_command){}
	public virtual void SetObjectActive (string object_name, bool flag){}
}
