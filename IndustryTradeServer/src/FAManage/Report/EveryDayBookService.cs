/*
 * Builds a daily ledger for one accounting subject from the P_CW_GetEveryDayData stored procedure.
 * Initialize writes defaults into PageParams, sets a year caption and loads the first result
 * through GetDataSource, so the page opens with data. GetDataSource is also a web method. When it
 * is called directly it uses only the keys the caller sends, so ShowType and is_SummFlat must then
 * come from the client. The other two methods are lookups passed to shared helpers.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.BusinessManage;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using System.Data.SqlClient;
using ServerCommonLibrary;

namespace IndustryTradeServer.FAManage.Report
{
    public class EveryDayBookService : FAManageService
    {
        /// <summary>
        /// 为此服务执行初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            PageParams["cMode"] = "E";
            // A 30-character string of '1' that is sent unchanged as @SummaryFormat.
            PageParams["is_SummFlat"] = new string('1', 30);
            PageParams["prm_atypeid"] = PageParams.GetValue<string>("condition04");
            PageParams["prm_select"] = PageParams.GetValue<int>("condition08") == 1 ? "ATYPECW" : "ATYPECW_A";   //科目类别
            // ShowType is 1 only when condition21 is positive, for example 3 gives 1; zero or a
            // negative value gives 0.
            if (AppUtils.ToInt32(PageParams.GetValue<string>("condition21")) > 0)
            {
                PageParams["ShowType"] = 1;
            }
            else
            {
                PageParams["ShowType"] = 0;
            }
            Context["caption"] = string.Format("{0}年", CommonFunc.GetCurrentYear());
            // The cast needs PageParams to be a HashObject at run time; otherwise it throws before
            // Context gets dataSource.
            Context["dataSource"] = GetDataSource((HashObject)PageParams);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDataSource(HashObject queryParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@AtypeId", queryParams.GetValue<string>("condition04"));
                // Both dates are parsed and written again as yyyy-MM-dd, so the procedure gets one
                // format whatever form ToDateTime accepted.
                db.AddParameter("@BeginDate", AppUtils.ToDateTime(queryParams.GetValue<string>("beginDate")).ToString("yyyy-MM-dd"));
                db.AddParameter("@EndDate", AppUtils.ToDateTime(queryParams.GetValue<string>("endDate")).ToString("yyyy-MM-dd"));
                db.AddParameter("@ForeignId", AppUtils.ToInt32(queryParams["condition21"]));
                db.AddParameter("@nAccount", AppUtils.ToInt32(queryParams["condition08"]));
                db.AddParameter("@DeployType", AppUtils.ToInt32(queryParams["condition07"]));
                // @ShowForeign and @ForeignId both come from condition21 when Initialize set
                // ShowType, so the two agree on that path.
                db.AddParameter("@ShowForeign", AppUtils.ToInt32(queryParams["ShowType"]));
                db.AddParameter("@SummaryFormat", queryParams.GetValue<string>("is_SummFlat"));
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                return db.ExecuteProcedure("P_CW_GetEveryDayData");
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetLastDateTime(string strDate)
        {
            return CommonFunc.GetLastDateTime(strDate);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetATypeInfo(string typeId)
        {
            return FACommonDAL.GetATypeInfoByID(typeId);
        }
    }
}
