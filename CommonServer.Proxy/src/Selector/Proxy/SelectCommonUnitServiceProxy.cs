//----------------------------------------------------------------------------------
// 生成类 CommonServer.Selector.Proxy.SelectCommonUnitServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-18 10:25:26.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------

using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
	/// <summary>
	/// 零售常用计量单位弹出框。
	/// </summary>
	public class SelectCommonUnitServiceProxy : PageServiceProxy  // SelectCommonUnitServicePath
	{
		/// <summary>
		/// 实例化 SelectCommonUnitServiceProxy。
		/// </summary>
		public SelectCommonUnitServiceProxy()
			: base( "CommonServer/CommonServer.Selector.SelectCommonUnitService.ajax" )
		{
		
		}


		#region DeleteData
		/// <summary>
		/// 使用指定参数 方法异步调用 "DeleteData"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="unitName"></param>
		public void DeleteData( string  unitName , WebServiceSucceedEventHandler<IList> onSuccess )
		{
			// Even though it deletes, this call expects an IList back, and that list reaches
			// onSuccess.
			Invoke<IList>( "DeleteData", new HashObject( new string[] { "unitName" }, unitName ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "DeleteData"
        /// </summary>
        public IList DeleteData(string unitName)
        {
            // Blocking form; it returns the list the server sends back after the delete.
            return Invoke<IList>("DeleteData", new HashObject(new string[] { "unitName" }, unitName));
        }

		#endregion
	}
}
