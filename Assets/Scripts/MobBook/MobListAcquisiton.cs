using System.Collections;
using UnityEngine;

namespace MobBook
{
	/// <summary>
	/// モブ情報取得クラス
	/// </summary>
    public class MobListAcquisiton : IMobListAcquisiton
    {
		public MobListAcquisiton()
		{

		}

		private MobBar.BarMetaData[] m_mobs = new MobBar.BarMetaData[0];

		public MobBar.BarMetaData[] mobs { get { return m_mobs; } }

		/// <summary>
		/// 開始
		/// </summary>
        public Coroutine UpdateStart(System.Action dst)
        {

			return CommonUtilBase.StartCoroutine(UpdateTask(dst));
		}

		/// <summary>
		/// Runs as a coroutine; the connect counter is raised before the request and lowered
		/// after every row is built, or as soon as the request yields no records, then the callback runs.
		/// </summary>
		public IEnumerator UpdateTask(System.Action dst)
		{
			MobBookListGetResponse.MobInfo[] mob_inofs = null;

			ConnectCounter.GetInstance().PlusCount();

			yield return CommonUtilBase.StartCoroutine(CommonApi.MobBookListGetAll((result, infos)=> {
				mob_inofs = infos;
			}));

			if (mob_inofs == null)
			{
				ConnectCounter.GetInstance().MinusCount();
				dst();
				yield break;
			}

			// Groups the server records by monster number, so one monster with several collected
			// items gets one list of item numbers.
			var itemNosByMob = new CompactDictionary<int, System.Collections.Generic.List<int>>();

			for (int it = 0; it < mob_inofs.Length; it++)
			{

				var mob_info = mob_inofs[it];
				System.Collections.Generic.List<int> itemNos = null;

				if (!itemNosByMob.TryGetValue(mob_info.mob_no, out itemNos))
				{
					itemNos = new System.Collections.Generic.List<int>();

					//monsterNo Keyにしてデータを取ってくる

					itemNosByMob.Add(mob_info.mob_no, itemNos);
				}

				itemNos.Add(mob_info.item_no);
			}
			//ここまでモブID全体探索でアイテムID探し


			var monsterCollectsElements = GlobalResources.GLOBAL_RESOURCES.monsterCollectsData.AllData();

			int max_count = monsterCollectsElements.Count;

			//LocalDataの準備
			m_mobs = new MobBar.BarMetaData[max_count];

			// One row per sheet entry, in sheet order; monsters the server did not return get an
			// empty item array and the not-owned flag.
			for (int mobIndex = 0; mobIndex < max_count; mobIndex++)
			{

				//monster_noの為にシートデータから
				var monster_no = monsterCollectsElements[mobIndex].monster_no;

				// false 所持していないモンスター
				System.Collections.Generic.List<int> itemNos = null;
				bool have_mob = itemNosByMob.TryGetValue(monster_no,out itemNos);	

				int[] data = null;
				if (!have_mob)
				{
					data = new int[0];
				}
				else
				{
					data = itemNos.ToArray();
				}

				m_mobs[mobIndex] = new MobBar.BarMetaData(monster_no, data, have_mob);
			}

			// If the request fails to fill the records, the early return above has already run
			// this decrement and the callback.
			ConnectCounter.GetInstance().MinusCount();
			dst();
		}
	}
}
