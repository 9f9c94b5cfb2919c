/*
 * Backs a bill-number lookup page. Initialize lists the available voucher types and builds a paged
 * grid source for the caller's Vchtype. GetGridData wraps the query parameters in
 * BillNumberSetSource, whose DoQuery runs P_XIWA_GetBillNumberSet with a voucher-type string and a
 * bill-number filter. GetVchtype and GetVchtypeName read from dbo.GetVchtype() and can also be
 * called as web methods.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace CommonServer.Selector
{
    /// <summary>
    /// 单据编号查看
    /// </summary>
    public class BillNumberSelectorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The cloned parameters get an empty BillNumber and a copy of Vchtype in
            // VchtypeString, the two values DoQuery sends to the procedure.
            HashObject newQueryParams = PageParams.Clone() as HashObject;
            Context["Vchtype"] = newQueryParams["Vchtype"];
            Context["BillType"] = GetVchtype();

            newQueryParams["BillNumber"] = "";
            newQueryParams["VchtypeString"] = newQueryParams["Vchtype"];

            Context["dataSource"] = GetGridData(newQueryParams);
        }

        [Galbenia.Web.Ajax.WebMethod]
        public DataTable GetVchtype()
        {
            DataTable dt = new DataTable();
            HashObject paramHashs = new HashObject();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSQL = "";
                // Only leaf, non-deleted types are listed; under IsCMSQ a fixed set of vchtype
                // codes is excluded as well.
                if (CommonFunc.IsCMSQ())
                    strSQL = "SELECT TypeID, vchtype,name  FROM dbo.GetVchtype()  WHERE vchtype not in (178, 211, 212, 213, 214, 188, 189) and Deleted = 0 AND sonnum = 0  AND  ";
                else
                    strSQL = "SELECT TypeID, vchtype,name  FROM dbo.GetVchtype()  WHERE Deleted = 0 AND sonnum = 0  AND  ";
                if ("e".Equals("e"))
                    strSQL = strSQL  + "Version in('em','e')";
                else
                    strSQL = strSQL + "Version in('em','m')";

                strSQL = strSQL + "  ORDER BY TypeID";

               return  dt = dbHelper.ExecuteSQL(strSQL);
            }
        }
        [Galbenia.Web.Ajax.WebMethod, NeedSyncProxy]
        public string GetVchtypeName(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = "select name from dbo.GetVchtype() where vchtype = @vchtype";
                dbHelper.AddParameter("@vchtype", vchtype);
                DataTable dt = dbHelper.ExecuteSQL(strSql);
                // An unknown vchtype yields an empty string rather than an error.
                return dt.Rows.Count == 0 ? "" : dt.Rows[0]["name"].ToString();
            }
        }
        public BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BillNumberSetSource(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class BillNumberSetSource : BaseReportPagerSource
    {
        public BillNumberSetSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@VchtypeString", queryParams.GetValue<string>("VchtypeString"));
            dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber"));

            DataTable[] dtArr = dbHelper.ExecuteProcedureEx("P_XIWA_GetBillNumberSet");
            // The procedure may return a second result set, which becomes the summary table; the
            // first set is returned as the grid rows.
            if (dtArr.Length > 1)
                doSumTable = dtArr[1];
            return dtArr[0];
        }
    }
}
