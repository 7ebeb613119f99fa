namespace GuildRoom
{
    /// <summary>
    /// 選択された生産アイテムを管理するクラス
    /// </summary>
    public class SelectProductionSituationManager : ISelectProductionSituationManager
    {
        /// <summary>
        /// 選択した生産状態の情報を設定、取得
        /// </summary>
        public ProductionSituation situation { get { return this.m_situation; } set { this.m_situation = value; } }

        /// <summary>選択された生産状態の情報</summary>
        private ProductionSituation m_situation;
    }
}
