/*
 * Gives serial-number proxies a shared base that only forwards their service path.
 */
using Carpa.Net;

namespace CommonServer.Bills.SerialNumber.Proxy
{
	public abstract class SerialNumberParentServiceProxy : PageServiceProxy
	{
		protected SerialNumberParentServiceProxy(string servicePath) : base(servicePath) { }

	}
}
