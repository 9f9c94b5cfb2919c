/*
 * Report page with one web method that passes mode, the start and end period and the include flag
 * unchanged to DepartMentLostDAL and returns its table. Initialize adds nothing beyond the base
 * class.
 */
using System.Web.UI.WebControls;
using System.Data;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report
{
    public class BusinessAccountCompareBookService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetBusinessAccountCompareBookData(int mode, int startPeriod, int endPeriod, bool isContainHanpend)
        {
            return DepartMentLostDAL.GetBusinessAccountCompareBookData(mode, startPeriod,endPeriod,isContainHanpend);
        }
    }
}
