/*
 * Declares an empty class with no members in the SmartBeat namespace.
 */
namespace SmartBeat {
	public class SmartBeatIOSBinding {
	}
}
