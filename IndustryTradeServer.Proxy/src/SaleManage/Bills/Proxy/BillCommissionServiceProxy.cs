/*
 * Client proxy for the consignment delivery bill. It extends BillParentServiceProxy with three
 * additions: loading header data from other bills, a customer balance and credit-limit query, and
 * building copied data from a source bill. Arguments are wrapped in a HashObject and sent by
 * operation name through Invoke.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Bills.Proxy; 


namespace IndustryTradeServer.SaleManage.Bills.Proxy{
	/// <summary>
	/// 委托代销发货单业务代理类
	/// </summary>
	public class BillCommissionServiceProxy : BillParentServiceProxy{
		public BillCommissionServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillCommissionService.ajax")
		{
		}

		/// <summary>
		/// 获取其它单据类型的表头数据
		/// </summary>
		/// <param name="vchcodes">vchcode串</param>
		/// <param name="onSuccess">回调方法</param>
		public void LoadOtherBillData(string vchcodes,string dlyorders,WebServiceSucceedEventHandler<IHashObject> onSuccess){
			// vchcodes and dlyorders are each passed as a single string rather than a list; only a
			// callback form exists.
			base.Invoke<IHashObject>("LoadOtherBillData",new HashObject(new string[]{"vchcodes","dlyorders"},new object[]{vchcodes,dlyorders}),onSuccess);
		}
		
		/// <summary>
        /// 获取业务往来余额和信用额度
		/// </summary>
		/// <param name="btypeId">客户ID</param>
		/// <param name="onSuccess">回调方法</param>
		public void GetBtypeRaRpDateLimit(string btypeId,string arapSQL,WebServiceSucceedEventHandler<IHashObject> onSuccess){
            // Both keys go in one HashObject; the blocking overload below sends exactly the same
            // pair.
            base.Invoke<IHashObject>("GetBtypeRaRpDateLimit", new HashObject(new string[] { "btypeId", "arapSQL" }, new object[] { btypeId, arapSQL }), onSuccess);
		}

        /// <summary>
        /// 获取业务往来余额和信用额度
        /// </summary>
        /// <param name="btypeId">客户ID</param>
        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string arapSQL) {
            return base.Invoke<IHashObject>("GetBtypeRaRpDateLimit", new HashObject(new string[] { "btypeId", "arapSQL" }, new object[] { btypeId, arapSQL }));
        }

		/// <summary>
		/// 获取复制的数据
		/// </summary>
		/// <param name="sourcevchvode">来源单据的vchcode</param>
		/// <param name="sourcevchtype">来源单据类型</param>
		/// <param name="dvchtype">目标单据类型</param>
		/// <param name="onSuccess">回调方法</param>
		public void LoadBuildData(int sourcevchvode,int sourcevchtype,int dvchtype,WebServiceSucceedEventHandler<IHashObject> onSuccess){
			// The key is spelled "sourcevchvode" to match the parameter. The three ints are sent
			// in order: source code, source type, target type.
			base.Invoke<IHashObject>("LoadBuildData",new HashObject(new string[]{"sourcevchvode","sourcevchtype","dvchtype"},new object[]{sourcevchvode,sourcevchtype,dvchtype}),onSuccess);
		}
	}
}
