/*
 * Sets up and launches the menu. UIClient builds two operation sets from their factories and hands
 * them to a UIFactory along with the finish callback. It then resets the connection counter and
 * opens the force status window first. UIFactory creates each window by pairing a director with a
 * builder that receives the factory, so every builder can reach the shared operations and the
 * finish callback. FieldInfo is a plain data holder whose counts start at zero.
 */
using UnityEngine;


namespace WvWMenu {
	public class FieldInfo
	{
		public int field_no = 0;
		public int force_no = 0;
		public int occupation_object_hp = 0;
		/// <summary>
		/// The name defaults to a non-empty label rather than null.
		/// </summary>
		public string occupation_object_name = "拠点";
		public int red_player_count = 0;
		public int blue_player_count = 0;
		public int green_player_count = 0;
		public int player_count = 0;
	}



    public class UIClient
    {
        #region アクション系
        /// <summary>
        /// UIの起動
        /// </summary>
        /// <param name="dst">終了入り</param>
        public void Start(System.Action dst)
        {
            var operations = new Operations();
            operations.CreateOperations(new OperationFactory());

            var wvw_rank_operations = new WvWRank.Operations();
            wvw_rank_operations.CreateOperations(new WvWRank.OperationFactory());


            var factory = new UIFactory(dst);
            factory.operations = operations;
            factory.wvw_rank_operations = wvw_rank_operations;

            // The shared counter is reset on every launch, before any window is created.
            ConnectCounter.GetInstance().ResetCount();

            factory.CreateForceStatusWindow();
        }
        #endregion
    }

    public class UIFactory
    {
        private Operations m_operations;
        private WvWRank.Operations m_wvw_rank_operations;
        /// <summary>
        /// Callback passed in by UIClient.Start; it is exposed read-only, so it stays fixed for the
        /// factory's lifetime.
        /// </summary>
        private System.Action m_finished;

        public UIFactory(System.Action finished)
        {
            m_finished = finished;
        }

        /// <summary>
        /// Set by UIClient right after construction, before any window is created.
        /// </summary>
        public Operations operations
        {
            get { return m_operations; }
            set { m_operations = value; }
        }

        public WvWRank.Operations wvw_rank_operations
        {
            get { return m_wvw_rank_operations; }
            set { m_wvw_rank_operations = value; }
        }

        public System.Action finished {
            get { return m_finished; }
        }

        #region Director Pattern Functions
        /// <summary>
        /// 友軍情報一覧ウィンドウの作成
        /// </summary>
        /// <returns></returns>
        public ForceStatusWindow CreateForceStatusWindow()
        {
            var director = new ForceStatusWindowDirector();
            // Each Create method follows this shape: a fresh director runs a fresh builder bound
            // to this factory.
            return director.Create(new ForceStatusWindowBuilder(this));
        }

        /// <summary>
        /// 速報を見るウィンドウの作成
        /// </summary>
        /// <returns></returns>
        public RacentLogWindow CreateRacentLogWindow()
        {
            var director = new RacentLogWindowDirector();
            return director.Create(new RacentLogWindowBuilder(this));
        }

        /// <summary>
        /// 占領状況一覧ウィンドウの作成
        /// </summary>
        /// <returns></returns>
        public OccupationWindow CreateOccupationWindow()
        {
            var director = new OccupationWindowDirector();
            return director.Create(new OccupationWindowBuilder(this));
        }

        /// <summary>
        /// 簡易コマンドウィンドウの作成
        /// </summary>
        /// <returns></returns>
        public SimpleCommandWindow CreateSimpleCommandWindow()
        {
            var director = new SimpleCommandWindowDirector();
            return director.Create(new SimpleCommandWindowBuilder(this));
        }

        /// <summary>
        /// 階級情報一覧ウィンドウの作成
        /// </summary>
        /// <returns></returns>
        public WvWRank.RankGetWindow CreateRankInfoWindow()
        {
            var director = new WvWRank.RankGetWindowDirector();
            // The rank window is built by the WvWRank director but with this namespace's builder,
            // and it is returned as the base RankGetWindow type.
            return director.Create(new RankInfoWindowBuilder(this));
        }
        #endregion
    }
}
