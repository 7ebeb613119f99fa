/*
 * Pairs a time-limited resource element with its response data; the element is readonly after
 * construction, while packet can be replaced.
 */
namespace PaidShop
{
	public class TimeLimitResourcePack
	{
		public readonly TimeLimitResourceElement element;
		public TimeLimitResourceListResponsePacket.ResourceData packet;
		private TimeLimitResourcePack() { }


		public TimeLimitResourcePack(TimeLimitResourceElement element, TimeLimitResourceListResponsePacket.ResourceData packet)
		{
			this.element = element;

			this.packet = packet;
		}
	}
}
