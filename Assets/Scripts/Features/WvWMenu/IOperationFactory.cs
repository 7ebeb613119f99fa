/*
 * Creates the WvW menu operations as interfaces; the simple command lists come as an array with
 * one source per list, and the rest come singly.
 */
namespace WvWMenu
{
	public interface IOperationFactory
	{
		IFieldInfoAcquisition CreateFieldInfoAcquisition();
		IForceInfoAcquisition CreateForceInfoAcquisition();
		IRacentLogListAcquisition CreateRacentLogListAcquisition();
		IRescueCommandManager CreateRescueCommandManager();
		ISimpleCommandListAcquisition[] CreateSimpleCommandListAcquisitions();
		ISimpleCommandManager CreateSimpleCommandManager();
	}
}
