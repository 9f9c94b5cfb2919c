using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    /// <summary>
    /// [生成]单据明细表服务
    /// </summary>
    public class GatherBillTypeDetailServiceProxy : DetailReportParentServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GatherBillTypeDetailServiceProxy"/> class. 
        /// </summary>
        public GatherBillTypeDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.GatherBillTypeDetailService.ajax")
        {
        }

        /// <summary>
        /// 检查是否是期初表
        /// </summary>
        /// <param name="functionno"></param>
        /// <param name="detailno"></param>
        /// <param name="onSuccess"></param>
		public void CheckPreview(int functionno, int detailno, WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// This asynchronous overload returns at once and reports the result through onSuccess,
			// and the trailing null passes no failure handler.
			base.Invoke<bool>("CheckPreview", new HashObject(new string[] { "functionno", "detailno" }, new object[] { functionno, detailno }), onSuccess, null);
		}

        /// <summary>
        /// 检查是否是期初表
        /// </summary>
        /// <param name="functionno"></param>
        /// <param name="detailno"></param>
		public bool CheckPreview(int functionno, int detailno)
        {
			// This overload blocks until the server answers; it sends the same keys as the
			// callback overload, so keep the two in step.
			return base.Invoke<bool>("CheckPreview", new HashObject(new string[] { "functionno", "detailno" }, new object[] { functionno, detailno })); 
		}
    }
}
