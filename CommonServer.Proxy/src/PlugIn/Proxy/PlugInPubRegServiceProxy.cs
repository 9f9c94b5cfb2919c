/*
 * Proxy for the PlugInPubRegService endpoint with one check, CheckKeyNo, offered as a callback
 * call and as a direct bool-returning call.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.PlugIn;

namespace CommonServer.PlugIn.Proxy
{
	///<summary>
	///PlugInPublicRegistr.aspx
	///</summary>
	public class PlugInPubRegServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public PlugInPubRegServiceProxy()
			:base("CommonServer/CommonServer.PlugIn.PlugInPubRegService.ajax")
		{
		}
		public void CheckKeyNo(string ADogNo, string AMobile, string AFileName, string AKeyNo, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The four strings go out under their own parameter names, paired with values by
			// index, so both arrays must keep the same order.
			this.Invoke<bool>("CheckKeyNo", new HashObject(new string[]{"ADogNo","AMobile","AFileName","AKeyNo"},new object[]{ADogNo,AMobile,AFileName,AKeyNo}),onSuccess);
		}
		public bool CheckKeyNo(string ADogNo, string AMobile, string AFileName, string AKeyNo)
		{
			return this.Invoke<bool>("CheckKeyNo", new HashObject(new string[]{"ADogNo","AMobile","AFileName","AKeyNo"},new object[]{ADogNo,AMobile,AFileName,AKeyNo}));
		}
	}
}
