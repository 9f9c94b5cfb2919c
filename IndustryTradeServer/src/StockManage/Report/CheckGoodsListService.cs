/*
 * Serves a report page over PanDianNdx records. Initialize sets function number 1060 before the
 * base setup and stores a ManageRight flag in Context, read from T_GBL_SysCon. The two grid
 * factories hand the query parameters to the CheckGoodsList data sources. Web methods check
 * whether a record still exists, delete one through a stored procedure, and test whether Stock
 * holds any real rows.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class CheckGoodsListService : BaseReportService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize runs, so any use the base setup makes of functionno
            // sees 1060.
            functionno = 1060;
            base.Initialize();
            Context["ManageRight"] = ManageBaseInfoRight();
        }

        private bool ManageBaseInfoRight()
        {
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                // Yields 1 when any row with ConID 134 through 138 inclusive has Stats = 1, else
                // 0, so ExecuteIntSQL always reads one value.
                string sql = @"IF EXISTS(SELECT * FROM dbo.T_GBL_SysCon WHERE ConID BETWEEN 134 AND 138 AND Stats = 1) SELECT 1 ELSE SELECT 0";
                return (dbhelper.ExecuteIntSQL(sql) == 1);
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CheckGoodsListDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CheckGoodsListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        public bool CheckIsDeleteByOthers(int rec)
        {
            // Counts rows with this Rec. A count of zero returns true, meaning the record no
            // longer exists.
            string sql = string.Format("select count(1) as cunt from PanDianNdx where Rec={0}", rec);
            using (var d = AppUtils.CreateDBHelper())
            {
                return d.ExecuteIntSQL(sql) <= 0;
            }
        }

        [WebMethod,NeedSyncProxy]
        public void DeleteCheckRecord(int nrec)
        {
            // Mode "D" with the record number, followed by six empty strings.
            OperationReportProc.P_Xiwa_PanDianNdx(
                new object[] { "D", nrec, "", "","","","", "" });
        }

        [WebMethod,NeedSyncProxy]
        public bool CheckHasStock()
        {
            // True only when Stock has a row whose TypeID differs from '00000'.
            string sql = @"IF EXISTS(SELECT 1 FROM Stock WHERE TypeID <> '00000')SELECT 1 ELSE SELECT 0";

            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                     return (dbhelper.ExecuteIntSQL(sql) == 1);
            }
        }
    }
}
