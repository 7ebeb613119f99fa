/*
 * Creates the WvW menu operation objects and returns each one through its interface. Every call
 * returns a new instance, so no state is shared between calls.
 */
namespace WvWMenu {
	public class OperationFactory: IOperationFactory {
		public OperationFactory() {
		}

		public IForceInfoAcquisition CreateForceInfoAcquisition() {
			return new ForceInfoAcquisition();
		}

		public IRacentLogListAcquisition CreateRacentLogListAcquisition() {
			return new RacentLogListAcquisition();
		}

		/// <summary>
		/// The order is fixed: the map list is at index 0 and the world list at index 1.
		/// </summary>
		public ISimpleCommandListAcquisition[] CreateSimpleCommandListAcquisitions() {
			return new ISimpleCommandListAcquisition[] { 
				new InMapSimpleCommandListAcquisition(),
				new InWorldSimpleCommandListAcquisition()
			};
		}

		public IFieldInfoAcquisition CreateFieldInfoAcquisition() {
			return new FieldInfoAcquisition();
		}

		public ISimpleCommandManager CreateSimpleCommandManager() {
			return new SimpleCommandManager();
		}

		public IRescueCommandManager CreateRescueCommandManager() {
			return new RescueCommandManager();
		}
	}
}
