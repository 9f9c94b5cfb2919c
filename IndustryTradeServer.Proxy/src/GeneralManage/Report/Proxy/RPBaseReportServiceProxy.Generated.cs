using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
    /// <summary>
    /// [生成]日记账查询基类服务
    /// </summary>
    public abstract class RPBaseReportServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RPBaseReportServiceProxy"/> class. 
        /// </summary>
        protected RPBaseReportServiceProxy(string servicePath)
            : base(servicePath)
        {
        }

        /// <summary>
        /// 查询所有数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <param name="onSuccess"></param>
		public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
			// The whole query is nested as one value under the key "queryParams" rather than
			// spread out as separate keys.
			base.Invoke<IHashObject>("GetGridData", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
		}

        /// <summary>
        /// 查询权限
        /// </summary>
        /// <param name="functionNo"></param>
        /// <param name="detailNo"></param>
        /// <param name="onSuccess"></param>
		public void GetDetailLimit(int functionNo, int detailNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// These keys are camel-cased ("functionNo", "detailNo"), unlike the lowercase keys in
			// CheckPreview, and must match the server's spelling exactly.
			base.Invoke<bool>("GetDetailLimit", new HashObject(new string[] { "functionNo", "detailNo" }, new object[] { functionNo, detailNo }), onSuccess, null);
		}

        /// <summary>
        /// 查询权限
        /// </summary>
        /// <param name="functionNo"></param>
        /// <param name="detailNo"></param>
		public bool GetDetailLimit(int functionNo, int detailNo)
        {
			return base.Invoke<bool>("GetDetailLimit", new HashObject(new string[] { "functionNo", "detailNo" }, new object[] { functionNo, detailNo })); 
		}

        /// <summary>
        /// 加载单据行表数据0   
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="onSuccess"></param>
		public void LoadVoucher(int vchcode, WebServiceSucceedEventHandler<int> onSuccess)
        {
			// The server returns an int here, not the rows of the voucher.
			base.Invoke<int>("LoadVoucher", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}

        /// <summary>
        /// 加载单据行表数据0   
        /// </summary>
        /// <param name="vchcode"></param>
		public int LoadVoucher(int vchcode)
        {
			return base.Invoke<int>("LoadVoucher", new HashObject(new string[] { "vchcode" }, new object[] { vchcode })); 
		}

        /// <summary>
        /// 获得标签条件
        /// </summary>
        /// <param name="typeids"></param>
        /// <param name="onSuccess"></param>
		public void GetLabelCondition(IHashObject typeids, WebServiceSucceedEventHandler<string> onSuccess)
        {
			// The returned condition string is built on the server from the typeids map.
			base.Invoke<string>("GetLabelCondition", new HashObject(new string[] { "typeids" }, new object[] { typeids }), onSuccess, null);
		}
    }
}
