/*
 * Pager data source that lists common vouchers. DoQuery delegates to LoadDataByProc, which opens
 * its own connection and runs a filtered SQL query. Each filter switches off when its parameter is
 * empty or 0. GetOftenVoucherService.GetIniId repeats the same query with top 1 to choose the
 * first id, so the two filter sets have to stay in step.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;
using CommonServer.Report;
using ServerCommonLibrary;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    [Serializable]
    public class GetOftenVoucherNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public GetOftenVoucherNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The helper passed in is not used, because LoadDataByProc creates and disposes its
            // own.
            return LoadDataByProc(queryParams);
        }

        /// <summary>
        /// Escapes &amp;, &lt;, ' and " as XML entities, then brackets [ and % for a literal LIKE
        /// match. &amp; goes first so the new entities are not escaped again, and [ goes before %
        /// so the added brackets stay intact. For example, "50%[a]" becomes "50[%][[]a]".
        /// </summary>
        private string SpacialReplace(string AStr)
        {
            AStr = AStr.Replace("&", "&amp;");
            AStr = AStr.Replace("<", "&lt;");
            AStr = AStr.Replace("'", "&apos;");
            AStr = AStr.Replace("\"", "&quot;");
            AStr = AStr.Replace("[", "[[]");
            AStr = AStr.Replace("%", "[%]");
            return AStr;
        }

        private DataTable LoadDataByProc(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // An empty or missing SelectIndex means 0, which the query treats as no
                // voucher-type filter. Otherwise the value is compared with vtid.
                int selectIndex = string.IsNullOrEmpty(param.GetValue<string>("SelectIndex")) ? 0 : param.GetValue<int>("SelectIndex");

                // Keeps vouchers in the configured vtGroupNo none of whose lines has an atypeid
                // absent from GetUserARights for the operator. Vouchers are then filtered by
                // number against Summary, vtid against VtId and explain against Comment. An
                // accessoryqty of 0 is shown as an empty string.
                string sql = @"SELECT a.id, a.number, a.explain, case when a.accessoryqty = 0 then '' else cast(a.accessoryqty as nvarchar) end as accessoryqty, a.vtid, b.vtName FROM T_CW_OftenVoucher a 
                         LEFT JOIN T_GBL_VoucherType b ON a.vtid = b.vtid 
                         WHERE b.GroupNo = @GroupNo and
                               NOT EXISTS (SELECT 1 FROM dbo.T_CW_OftenVouchers AS t LEFT JOIN dbo.GetUserARights(@OperatorId) AS t1 ON t.atypeid = t1.ATypeID 
                                           WHERE t.id = a.id AND t1.ATypeID IS NULL) and 
                               (@Summary = '' or a.number like dbo.DisposeCommonStringForSQLQuery(@Summary)) and
                               (@VtId = 0 or a.vtid = @VtId) and 
                               (@Explain = '' or a.explain like dbo.DisposeCommonStringForSQLQuery(@Explain)) 
                         ORDER BY a.id";
                dbHelper.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                // The hash keys differ from the SQL columns: Summary filters number and Comment
                // filters explain. Both default to "", which disables the filter.
                dbHelper.AddParameter("@Summary", param.GetValue<string>("Summary", ""));
                dbHelper.AddParameter("@VtId", selectIndex);
                dbHelper.AddParameter("@Explain", param.GetValue<string>("Comment", ""));
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
