/*
 * Serves the purchase inquiry list report and deletes inquiry bills, each stored as a header row
 * in T_XunJia_AskNdx and detail rows in T_XunJia_AskDly. The service returns one of two
 * data-source objects. Both read from the same stored procedure and return its first table.
 * Deleting by id and clearing by date each run a header delete and a detail delete through
 * separate helper instances. Success is reported only when both statements ran.
 */
using System;
using System.Linq;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;
using System.Data;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class BillInquirePriceListService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Returns a pager source bound to the shared connection string and the caller's query
        /// parameters. The rows are read only when the base class calls DoQuery.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BillInquirePriceDataSource(AppUtils.ConnectionString, queryParams);

        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BillInquirePriceDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Deletes the header first and then the details. Both steps match on the same vchcode, so
        /// the order does not change which rows go. The outer helper is not passed to either step.
        /// </summary>
        [WebMethod]
        public bool DeleteByVchCode(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                bool isDeleteInx = DeleteIndex(vchcode);
                bool isDeleteDly = DeleteDetail(vchcode);
                if (isDeleteDly == false || isDeleteInx == false)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// The SQL yields 1 or 0, so this returns true only while a header row with this vchcode
        /// still exists.
        /// </summary>
        [WebMethod]
        public bool CheckIsDeleteInx(int vchcode)
        {
            using(DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(select 1 from T_XunJia_AskNdx where vchcode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                return dbHelper.ExecuteIntSQL(sql) > 0;
            }
        }

        /// <summary>
        /// 删除指定ID的单头单据
        /// </summary>
        /// <param name="vchcode">单据ID</param>
        /// <returns>布尔:是否删除成功</returns>
        private bool DeleteIndex(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "delete from T_XunJia_AskNdx where vchcode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);

                // ExecuteNonQuerySQL yields an affected-row count, so a vchcode that matches
                // nothing still returns true (0 >= 0). The result reports that the statement ran,
                // not that rows were removed.
                return dbHelper.ExecuteNonQuerySQL(sql) >= 0;
            }
        }

        /// <summary>
        /// 删除指定ID的单身单据
        /// </summary>
        private bool DeleteDetail(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "delete  from T_XunJia_AskDly where vchcode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                return dbHelper.ExecuteNonQuerySQL(sql) >= 0;
            }
        }

        /// <summary>
        /// 清理指定日期前的采购询价单
        /// </summary>
        [WebMethod]
        public bool DeleteByTidy(string date)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Details must go before headers. The detail delete finds its vchcodes by querying
                // T_XunJia_AskNdx, so removing headers first would leave their details in place.
                bool isDeleteDly = DeleteDetailTidy(date);
                bool isDeleteInx = DeleteIndexTidy(date);
                if (!isDeleteInx || !isDeleteDly)
                    return false;
                else
                    return true;
            }
        }

        private bool DeleteIndexTidy(string date)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows with an empty invadate are excluded and never cleared, whatever the cutoff.
                string sql = "delete from T_XunJia_AskNdx where invadate < @iniDate and invadate <> ''";
                dbHelper.AddParameter("@iniDate", date);
                return dbHelper.ExecuteNonQuerySQL(sql) >= 0;
            }
        }

        private bool DeleteDetailTidy(string date)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "delete from dbo.T_XunJia_AskDly where vchcode in (select vchcode from T_XunJia_AskNdx where invadate < @iniDate and invadate <> '')";
                dbHelper.AddParameter("@iniDate", date);
                return dbHelper.ExecuteNonQuerySQL(sql) >= 0;
            }
        }
    }


    [Serializable]
    public class BillInquirePriceDataSource : BaseReportPagerSource
    {
        public BillInquirePriceDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Assigns queryParams on this instance so DoQuery can read them and cast them back to
            // HashObject.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure returns an array of tables. Only the first is used, and no totals
            // table is kept.
            DataTable[] result = BillProcFactory.P_BS_XJ_GetXunJiaDetail(dbHelper, (HashObject)queryParams);
            return result[0];
        }
    }

    [Serializable]
    public class BillInquirePriceDataSourceOther : BaseReportPagerSourceOther
    {
        public BillInquirePriceDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = BillProcFactory.P_BS_XJ_GetXunJiaDetail(dbHelper, (HashObject)queryParams);
            return result[0];
        }
    }

}
