/*
 * Drives a common window builder through a fixed sequence of create instance, texts, button
 * commands, bar and update command, then returns the built window.
 */
using UnityEngine;


/// <summary>
/// コモンウィンドウのビルダ
/// ディレクターが命令して
/// ビルダがコモンウィンドウ作成(ウィンドウの仕組み)
/// </summary>
public class CommonWindowDirector 
{
	public ICommonWindow Create(ICommonWindowBuilder builder)
	{
		builder.CreateInstance ();

		builder.SetTexts ();

		builder.SetButtonCommands ();

		builder.SetBar ();

		builder.SetUpdateCommand ();

		return builder.window;
	}
}
