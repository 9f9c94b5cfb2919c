/*
 * Client proxy for the fixed-asset bill report. It extends FixedAssetBaseServiceProxy with a
 * deletion check for one bill code and a permission check for adding opening fixed assets, each in
 * a callback and a blocking form.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;

namespace IndustryTradeServer.PAManage.Report.Proxy {
    /// <summary>
    /// 固定资产单据报表业务处理代理类
    /// </summary>
    public class FixedAssetBillServiceProxy : FixedAssetBaseServiceProxy {
        public FixedAssetBillServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.PAManage.Report.FixedAssetBillService.ajax") {
        }

		/// <summary>
		/// 判断是否删除
		/// </summary>
		/// <param name="code">单据内码</param>
		/// <param name="onSuccess">回调函数</param>
		public void CheckIsdel(int code,WebServiceSucceedEventHandler<bool> onSuccess) {
			// The bill code is sent as an int under the key "code", and the bool answer reaches
			// the callback.
			base.Invoke<bool>("CheckIsdel",new HashObject(new string[]{"code"},new object[]{code}),onSuccess);
		}

		/// <summary>
		/// 判断是否删除
		/// </summary>
		/// <param name="code">单据内码</param>
		public bool CheckIsdel(int code) {
			return base.Invoke<bool>("CheckIsdel",new HashObject(new string[]{"code"},new object[]{code}));
		}

		/// <summary>
		/// 判断是否有新增期初固定资产业务权利
		/// </summary>
		/// <param name="onSuccess">回调函数</param>
		public void CheckFixAddRight(WebServiceSucceedEventHandler onSuccess) {
			// CheckFixAddRight carries no result: the callback only reports that the call
			// finished, and the blocking form below returns nothing.
			base.Invoke("CheckFixAddRight",new HashObject(),onSuccess);
		}

		/// <summary>
		/// 判断是否有新增期初固定资产业务权利
		/// </summary>
		public void CheckFixAddRight() {
			base.Invoke("CheckFixAddRight",new HashObject());
		}
    }
}
