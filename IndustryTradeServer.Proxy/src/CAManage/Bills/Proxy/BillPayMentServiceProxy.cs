/*
 * Client proxy for the payment bill service. It builds on BillParentServiceProxy, so it keeps the
 * inherited bill operations and adds account and settlement queries. Each call wraps its arguments
 * in a HashObject and forwards them by operation name through Invoke. Calls that take no arguments
 * still send an empty HashObject. Most operations have a callback overload and a blocking overload
 * that returns the result.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Bills.Proxy;
using System.Collections;


namespace IndustryTradeServer.CAManage.Bills.Proxy
{
    /// <summary>
    /// 作用：领款单的业务调用服务
    /// </summary>
	public class BillPayMentServiceProxy : BillParentServiceProxy{
        /// <summary>
        /// All operations in this class are sent to BillPayMentService.ajax through this base path.
        /// </summary>
        public BillPayMentServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillPayMentService.ajax")
        { }

		/// <summary>
		/// 加载销售单位信息
		/// </summary>
		/// <param name="bananceParams">统制科目内码</param>
		public void LoadBtypeData(IHashObject bananceParams,WebServiceSucceedEventHandler<IList> onSuccess){
			// Only a callback form exists here. The whole bananceParams object is nested as one
			// value under the key "bananceParams" rather than spread into separate keys.
			base.Invoke<IList>("LoadBtypeData",new HashObject(new string[]{"bananceParams"},new object[]{bananceParams}),onSuccess);
		}
		/// <summary>
		/// 查询默认交易科目
		/// </summary>
		/// <param name="onSuccess"></param>
		public void GetDefaultAtypeId(WebServiceSucceedEventHandler<string> onSuccess){
			base.Invoke<string>("GetDefaultAtypeId",new HashObject(),onSuccess);
		}

		/// <summary>
		/// 查询默认交易科目
		/// </summary>
		public string GetDefaultAtypeId(){
			// This blocking form returns the server's string directly instead of through a
			// callback.
			return base.Invoke<string>("GetDefaultAtypeId",new HashObject());
		}

		/// <summary>
		/// 查询预付账款及现金科目内码
		/// </summary>
		/// <param name="onSuccess"></param>
		public void GetAPAtypeid(WebServiceSucceedEventHandler<IHashObject> onSuccess){
			base.Invoke<IHashObject>("GetAPAtypeid",new HashObject(),onSuccess);
		}

		/// <summary>
		/// 查询预付账款及现金科目内码
		/// </summary>
		public IHashObject GetAPAtypeid(){
			return base.Invoke<IHashObject>("GetAPAtypeid",new HashObject());
		}

		/// <summary>
		/// 判断单据明细行中是否有未结算金额
		/// </summary>
		/// <param name="onSuccess">回调方法</param>
		public void GetUnSettledTotalIntoAP(WebServiceSucceedEventHandler<bool> onSuccess){
			base.Invoke<bool>("GetUnSettledTotalIntoAP",new HashObject(),onSuccess);
		}

		/// <summary>
		/// 判断单据明细行中是否有未结算金额
		/// </summary>
		public bool GetUnSettledTotalIntoAP(){
			return base.Invoke<bool>("GetUnSettledTotalIntoAP",new HashObject());
		}

		/// <summary>
		/// 设置是否已经存放
		/// </summary>
		/// <param name="isIntoAP">是否存放从应收中</param>
		/// <param name="onSuccess">回调方法</param>
		public void SetUnSettledTotalIntoAP(bool isIntoAP,WebServiceSucceedEventHandler onSuccess){
			// The non-generic handler is used because this operation returns no value, so the
			// callback only signals completion.
			base.Invoke("SetUnSettledTotalIntoAP",new HashObject(new string[]{"isIntoAP"},new object[]{isIntoAP}),onSuccess);
		}

		/// <summary>
		/// 设置是否已经存放
		/// </summary>
		/// <param name="isIntoAP">是否存放从应收中</param>
		public void SetUnSettledTotalIntoAP(bool isIntoAP){
			// The blocking form sends the same isIntoAP key and returns nothing.
			base.Invoke("SetUnSettledTotalIntoAP",new HashObject(new string[]{"isIntoAP"},new object[]{isIntoAP}));
		}
    }
}
