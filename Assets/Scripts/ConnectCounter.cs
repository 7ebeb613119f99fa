public partial class ConnectCounter {

	// Singleton
	static ConnectCounter instance = null;

	int m_count = 0;

	ConnectCounter () {}

	public static ConnectCounter GetInstance ()
	{
		if (instance == null) {
			instance = new ConnectCounter ();
		}
		
		return instance;
	}
	
	// 接続数の増減（1 → Create, 0 → Delete）
	public void PlusCount ()
	{
		// The connect dialog is created only on the step from zero to one open connection.
		if (++m_count == 1) CommonUtilBase.CreateConnectDialog();
	}
	
	public void MinusCount ()
	{
		// Extra MinusCount calls clamp the count at zero and repeat the delete, so unbalanced
		// calls never push the count negative.
		if (--m_count <= 0) {
			m_count = 0;
			CommonUtilBase.DeleteConnectDialog();
		}
	}
	
	public void ResetCount ()
	{
		m_count = 0;
		CommonUtilBase.DeleteConnectDialog();
	}
}
