/*
 * Shows the component list of one product. Initialize reads ptypeid from a copy of the page
 * parameters and fills the grid through GetList, which the page can also call directly as a web
 * method.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System.Data;
    using System.Web;
    public class SelectGoodsOrderService : PageService
    {
        public override void  Initialize()
        {
 	        base.Initialize();

            Context["dataSource"] = GetList(base.PageParams.Clone().GetValue<string>("ptypeid"));
        }

        /// <summary>
        /// 获取商品子件
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetList(string ptypeid)
        {
            return OperationReportProc.P_XiWa_GetGoodsNoList(ptypeid);
        }
    }
}
