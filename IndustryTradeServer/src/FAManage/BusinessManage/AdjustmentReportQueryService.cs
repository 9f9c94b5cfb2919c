/*
 * Prepares the voucher adjustment report query page: it gives the page a list of period choices
 * and the current period, and looks up a record by foreign id on request.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Collections.Generic;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证调整报告查询
    /// </summary>
    public class AdjustmentReportQueryService : PageService
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();

            // The first option, 本月, carries the value "0". After it comes one option per period
            // string from GetPeriodData, with text and value equal. For two periods P1 and P2 the
            // list is 本月/0, P1/P1, P2/P2.
            List<string> dataList = MonthCommon.GetPeriodData(true);
            List<IHashObject> hashList = new List<IHashObject>();
            HashObject allphse = new HashObject();
            allphse["text"] = "本月";
            allphse["value"] = "0";
            hashList.Add(allphse);
            for (int i = 0; i < dataList.Count; i++)
            {
                allphse = new HashObject();
                allphse["text"] = dataList[i];
                allphse["value"] = dataList[i];
                hashList.Add(allphse);
            }
            Context["PeriodData"] = hashList;
            Context["CurrPeriod"] = CommonFunc.GetPeriod();
        }
        #endregion

        #region Web方法
        [WebMethod, NeedSyncProxy]
        public DataRow GetForeignInfo(int AForeignId)
        {
            // Returns the DataRow from CommonFunc unchanged.
            return CommonFunc.GetForeignInfo(AForeignId);
        }
        #endregion
    }
}
