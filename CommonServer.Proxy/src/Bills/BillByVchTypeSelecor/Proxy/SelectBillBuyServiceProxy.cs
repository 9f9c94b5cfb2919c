//----------------------------------------------------------------------------------
// 生成类 CommonServer.Bills.BillByVchTypeSelecor.Proxy.SelectBillBuyServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-17 16:09:20.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------

using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
	/// <summary>
	/// 进货单弹出框显示。
	/// </summary>
	public class SelectBillBuyServiceProxy : BaseBillSelectorServiceProxy  // SelectBillBuyServicePath
	{
		/// <summary>
		/// 实例化 SelectBillBuyServiceProxy。
		/// </summary>
		public SelectBillBuyServiceProxy()
			: base( "CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillBuyService.ajax" )
		{
		
		}


		#region GetDetail
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetDetail"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="queryParams"></param>
		public void GetDetail( IHashObject  queryParams , WebServiceSucceedEventHandler<IList> onSuccess )
		{
			// Sends the GetDetail request with queryParams nested under one "queryParams" key
			// rather than spread into separate keys. The list result is delivered to onSuccess,
			// and nothing is returned here. Both GetDetail overloads must keep the method name and
			// key spelled the same.
			Invoke<IList>( "GetDetail", new HashObject( new string[] { "queryParams" }, queryParams ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetDetail"
        /// </summary>
        public IList GetDetail(IHashObject queryParams)
        {
            // This overload sends the same method name and single-key parameter table, but takes
            // no callback. It returns the IList from Invoke directly to the caller.
            return Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, queryParams));
        }

		#endregion
	}
}
