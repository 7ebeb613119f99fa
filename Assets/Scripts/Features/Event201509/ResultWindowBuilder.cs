namespace Event201509
{
	/// <summary>
	/// The steps ResultWindowDirector runs, in its order, to build the event's result window.
	/// </summary>
	public interface ResultWindowBuilder
	{
		void Init();
		void CreateWindow();
		void SetBattleResult();
		void SetRank();
		void SetName();
		void SetLevel();
		void SetKill();
		void SetBattleResultTop10();
		void SetCloseButtonCommand();
		ResultWindow result_window { get; }
	}
}
