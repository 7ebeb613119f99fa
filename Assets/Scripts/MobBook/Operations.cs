/*
 * Holds the set of list-acquisition objects the monster book uses and connects them.
 * CreateOperations must be called before any property is read, because every property stays null
 * until then. It asks the factory for all seven objects, then wires the field list to the field
 * filter and points the field, race and element filters at the single whole-monster list object.
 * The race and element list acquisitions receive no links here. Reassigning a property afterwards
 * does not update the links made earlier, so filters keep pointing at the objects they were given.
 */
namespace MobBook
{
	/// <summary>
	/// 操作
	/// </summary>
	public class Operations
	{
		/// <summary>
		/// フィールド
		/// </summary>
		public IFieldListAcquisition field_list_acquisition { get; set; }

		/// <summary>
		/// 種
		/// </summary>
		public IRaceListAcquisition race_list_acquisition { get; set; }

		/// <summary>
		/// 属性
		/// </summary>
		public IElementListAcquisition element_list_acquisition { get; set; }

		/// <summary>
		/// モンスター
		/// </summary>
		public IMobListAcquisiton mob_list_acquisition { get; set; }

		/// <summary>
		/// フィルタリングのフィールドモンスター
		/// </summary>
		public IFilteringFieldMobListAcquisition filtering_field_mob_list_acquisition { get; set; }

		/// <summary>
		/// フィルタリングの種モンスター
		/// </summary>
		public IFilteringRaceMobListAcquisition filtering_race_mob_list_acquisition { get; set; }


		/// <summary>
		/// フィルタリングの属性モンスター
		/// </summary>
		public IFilteringElementMobListAcquisition filtering_element_mob_list_acquisition { get; set; }


		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="factory">ファクトリー</param>
		public void CreateOperations(IOperationFactory factory)
		{
			field_list_acquisition = factory.CreateFieldListAcquisition();
			race_list_acquisition = factory.CreateRaceListAcquisition();
			element_list_acquisition = factory.CreateElementListAcquisition();
			mob_list_acquisition = factory.CreateMobListAcquisition();
			filtering_field_mob_list_acquisition = factory.CreateFilteringFieldMobListAcquisition();
			filtering_race_mob_list_acquisition = factory.CreateFilteringRaceMobListAcquisiton();
			filtering_element_mob_list_acquisition = factory.CreateFilteringElementMobListAcquisition();

			// 依存関係の解決
			field_list_acquisition.field_mob_list = filtering_field_mob_list_acquisition;
			// All three filters share this one instance, since the factory itself returns a new
			// object on each call.
			filtering_field_mob_list_acquisition.all_mob_list_acquisition = mob_list_acquisition;
			filtering_race_mob_list_acquisition.all_mob_list_acquisition = mob_list_acquisition;
			filtering_element_mob_list_acquisition.all_mob_list_acquisition = mob_list_acquisition;
		}
	}
}
