/*
 * Proxy for the plug-in unregistered file service with one argumentless call,
 * GetAllPlugInFileName. It offers a handler form and a form that returns the IList of file names
 * directly.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.PlugIn.Proxy
{
	/// <summary>
	/// 未建立插件数据登记簿  的摘要说明
	/// </summary>
	public class PlugInUnRegFileServiceProxy : PageServiceProxy
	{
		public PlugInUnRegFileServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.PlugIn.PlugInUnRegFileService.ajax")
		{ }
		#region 公共内容
		#region 获取所有的插件文件名
		/// <summary>
		/// 获取所有的插件文件名
		/// </summary>
		public void GetAllPlugInFileName(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// Sends an empty HashObject because this call takes no parameters.
			Invoke<IList>("GetAllPlugInFileName",
				new HashObject(),
				onSuccess);
		}
        /// <summary>
        /// 获取所有的插件文件名
        /// </summary>
		public IList GetAllPlugInFileName()
		{
			return Invoke<IList>("GetAllPlugInFileName",
			new HashObject());
		}
		#endregion
		#endregion
	}
}
