/*
 * Supplies the monster-book operations as new concrete instances, one for each field, race,
 * element, whole-monster list and filtered list interface. Each call returns a fresh object with
 * no caching, so objects meant to be shared must be passed around by the caller, as
 * Operations.CreateOperations does.
 */
namespace MobBook
{
	public class OperationFactory : IOperationFactory
	{
		/// <summary>
		/// 生成
		/// </summary>
		public IFieldListAcquisition CreateFieldListAcquisition()
		{
			return new FieldListAcquisition();
		}

		/// <summary>
		/// 生成
		/// </summary>
		public IRaceListAcquisition CreateRaceListAcquisition()
		{
			return new RaceListAcquisition();
		}

		/// <summary>
		/// 生成
		/// </summary>
		public IElementListAcquisition CreateElementListAcquisition()
		{
			return new ElementListAcquisition();
		}

		/// <summary>
		/// 生成
		/// </summary>
		public IMobListAcquisiton CreateMobListAcquisition()
		{
			return new MobListAcquisiton();
		}

		/// <summary>
		/// 生成
		/// </summary>
		public IFilteringFieldMobListAcquisition CreateFilteringFieldMobListAcquisition()
		{
			return new FilteringFieldMobListAcquisition();
		}

		/// <summary>
		/// 生成
		/// </summary>
		public IFilteringRaceMobListAcquisition CreateFilteringRaceMobListAcquisiton()
		{
			return new FilteringRaceMobListAcquisition();
		}

		/// <summary>
		/// 生成
		/// </summary>
		public IFilteringElementMobListAcquisition CreateFilteringElementMobListAcquisition()
		{
			return new FilteringElementMobListAcquisition();
		}
	}
}
