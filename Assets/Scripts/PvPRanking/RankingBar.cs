using System;
using UnityEngine;
using UnityObject = UnityEngine.Object;


namespace PvPRanking {

	/// <summary>
	/// ランキング要素の棒クラス
	/// </summary>
	public class RankingBar : BarBase{

		/// <summary>
		/// ランキング順位のラベル
		/// </summary>
		[SerializeField] UILabel m_ranking_label;

		/// <summary>
		/// 名前のラベル
		/// </summary>
		[SerializeField] UILabel m_name_label;

		/// <summary>
		/// レベルのラベル
		/// </summary>
		[SerializeField] UILabel m_level_label;

		/// <summary>
		/// 表彰のラベル
		/// </summary>
		[SerializeField] UILabel m_score_label;

		/// <summary>
		/// リーグランクの王冠のスプライト
		/// </summary>
		[SerializeField] UISprite m_league_rank_sprite;

		/// <summary>
		/// メタデータ管理クラス
		/// </summary>
		private BarMetaData m_meta_data;


		/// <summary>
		/// メタデータをセットする
		/// </summary>
		public override object MetaData{
			get{ return  m_meta_data;}
			set{

				m_meta_data = (BarMetaData)value;

				// A ranking of zero or below means out of rank and shows the out-of-rank text
				// instead of a number.
				if(m_meta_data.ranking > 0){

					//ランク外でない場合順位
					m_ranking_label.text = m_meta_data.ranking.ToString();

				}else{

					//ランク外の場合
					m_ranking_label.text = StringTable.GetStringTable(StringTable.TableData.RANKING_NO1_OUTRANK);

				}
				m_name_label.text = m_meta_data.name;
				m_level_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.RANKING_LEVEL), m_meta_data.level );

				// Ranking type 2 takes the league branch: score shows as a league result only when
				// a crown rank exists, otherwise the out-of-rank text replaces it.
				if(m_meta_data.ranking_type != 2){
					m_score_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.RANKING_PVP_RESULT), m_meta_data.score );
					m_league_rank_sprite.enabled = false;
				}else{
					//リーグのランキングは王冠が表示されることがある
					LeagueUtil.SetRankSprite(m_league_rank_sprite, m_meta_data.league_rank);
					// The crown is hidden for league rank 0, even though the sprite is still set
					// first.
					m_league_rank_sprite.enabled = (m_meta_data.league_rank != 0);
					if(m_meta_data.league_rank != 0){
						m_score_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.RANKING_LEAGUE_RESULT), m_meta_data.score );
					}else{
						m_score_label.text = StringTable.GetStringTable(StringTable.TableData.RANKING_NO1_OUTRANK);
					}
				}
				// The level label stays visible only for ranking type 0; the text is still filled
				// in for the other types.
				m_level_label.enabled = (m_meta_data.ranking_type == 0);
			}
		}


		/// <summary>
		/// 棒のメタデータ
		/// </summary>
		public class BarMetaData{

			/// <summary>
			/// ランキング順位
			/// </summary>
			public int ranking;


			/// <summary>
			/// 相手のID
			/// </summary>
			public int id;


			/// <summary>
			/// 名前
			/// </summary>
			public string name;


			/// <summary>
			/// レベル
			/// </summary>
			public int level;


			/// <summary>
			/// 戦績
			/// </summary>
			public int score;


			/// <summary>
			/// リーグランク
			/// </summary>
			public int league_rank;


			/// <summary>
			/// ランキングタイプ
			/// </summary>
			public int ranking_type;


			/// <summary>
			/// The parameterless constructor leaves every field at its default: ranking 0 shows as
			/// out of rank and name is null.
			/// </summary>
			public BarMetaData(){}


			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="ranking">ランキング順位</param>
			/// <param name="id">相手のID</param>
			/// <param name="name">名前</param>
			/// <param name="level">レベル</param>
			/// <param name="score">戦績</param>
			/// <param name="league_rank">リーグランク</param>
			/// <param name="ranking_type">ランキングタイプ</param>
			public BarMetaData(int ranking, int id , string name, int level, int score, int league_rank, int ranking_type){
				this.ranking = ranking;
				this.id = id;
				this.name = name;
				this.level = level;
				this.score = score;
				this.league_rank = league_rank;
				this.ranking_type = ranking_type;
			}
		}
	}

}
