using UnityEngine;

namespace PaidShop
{
	public partial class GachaSpinData
	{
		/// <summary>The draw request sent to the server, waited for through ActivityEnd.</summary>
		public Coroutine dstResult { get; set; }
	}
}
