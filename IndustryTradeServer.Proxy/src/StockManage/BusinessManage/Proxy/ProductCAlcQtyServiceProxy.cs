/*
 * Remote calls for process costing of products via ProductCAlcQtyService. DoQuery, GetProdureDly
 * and ProductCAlcQty each send a bill id as an int under the key "id" and return an IList.
 * GetAllTemplate sends a product id string under "ptypeid" and also returns an IList. Every call
 * has a callback form and a form that returns the list.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.BusinessManage.Proxy
{
	/// <summary>
	/// 产品工序成本计算Proxy
	/// </summary>
	public class ProductCAlcQtyServiceProxy : PageServiceProxy
	{
        /// <summary>
        /// For id 42, DoQuery, GetProdureDly and ProductCAlcQty all build the same request with one
        /// entry, "id" holding 42. Only the operation name string tells them apart, so a typo there
        /// still yields a well-formed request under a different name, and nothing in this class
        /// catches it. The path keeps the "CAlc" capitalisation of the class name.
        /// </summary>
        public ProductCAlcQtyServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.BusinessManage.ProductCAlcQtyService.ajax") { }
		
		#region Methods

        #region DoQuery 
        /// <summary>	
        /// 获取计算工序好的数据	
        /// </summary>	
        /// <param name="id">单据ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void DoQuery(System.Int32 id, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("DoQuery", new HashObject(new string[] { "id" }, new object[] { id }), onSuccess); }	
        /// <summary>	
        /// 获取计算工序好的数据	
        /// </summary>	
        /// <param name="id">单据ID</param>	
        public IList DoQuery(System.Int32 id)  { return Invoke<IList>("DoQuery", new HashObject(new string[] { "id" }, new object[] { id })); }	
        #endregion	
        #region GetProdureDly 
        /// <summary>	
        /// 得到工序的投入产出表数据	
        /// </summary>	
        /// <param name="id">单据ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetProdureDly(System.Int32 id, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("GetProdureDly", new HashObject(new string[] { "id" }, new object[] { id }), onSuccess); }	
        /// <summary>	
        /// 得到工序的投入产出表数据	
        /// </summary>	
        /// <param name="id">单据ID</param>	
        public IList GetProdureDly(System.Int32 id)  { return Invoke<IList>("GetProdureDly", new HashObject(new string[] { "id" }, new object[] { id })); }	
        #endregion	
        #region ProductCAlcQty 
        /// <summary>	
        /// 计算出工序成本	
        /// </summary>	
        /// <param name="id">单据ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void ProductCAlcQty(System.Int32 id, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("ProductCAlcQty", new HashObject(new string[] { "id" }, new object[] { id }), onSuccess); }	
        /// <summary>	
        /// 计算出工序成本	
        /// </summary>	
        /// <param name="id">单据ID</param>	
        public IList ProductCAlcQty(System.Int32 id)  { return Invoke<IList>("ProductCAlcQty", new HashObject(new string[] { "id" }, new object[] { id })); }	
        #endregion	
        #region GetAllTemplate 
        /// <summary>	
        /// 获取产品的工序单	
        /// </summary>	
        /// <param name="ptypeid">产品sid</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetAllTemplate(System.String ptypeid, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("GetAllTemplate", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }), onSuccess); }	
        /// <summary>	
        /// 获取产品的工序单	
        /// </summary>	
        /// <param name="ptypeid">产品sid</param>	
        public IList GetAllTemplate(System.String ptypeid)  { return Invoke<IList>("GetAllTemplate", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid })); }	
        #endregion	
		#endregion
	}
}
