/*
 * Backs the account analysis page for either receivables or payables, chosen by the IsAR
 * parameter. Initialize builds a query parameter set, fresh or taken from the page parameters, and
 * fills Context with the unit list, the account-year date configuration and the login date as end
 * date. The web methods list leaf units the current user may see, filtered by area prefix, and
 * read or save the date configuration through stored procedures. AcountAnalysisBTypeDataSource
 * runs the same unit query and marks the units named in a ';'-separated selection list.
 */
using System;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.XiWa;
using CommonServer.Report;
using ServerCommonLibrary;

namespace IndustryTradeServer.CAManage.Report
{
    public class AcountAnalysisQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            HashObject queryParam;
            // A page opened with at most one parameter gets fresh defaults with an empty
            // selection; otherwise the page parameters are cloned and used as the query.
            if (PageParams.Count <= 1)
            {
                queryParam = new HashObject();
                queryParam["AreaTypeId"] = "00000";
                queryParam["btypeidlist"] = "";
                queryParam["IsAR"] = PageParams.GetValue<string>("IsAR");
                Context["BType"] = GetBtypeList(queryParam);
                // The same IsAR key is read as an int here and as a string above.
                Context["Date"] = GetDateList(PageParams.GetValue<int>("IsAR"));
                Context["queryParam"] = queryParam;
                Context["btypeidlist"] = "";                
            }
            else
            {
                queryParam = (HashObject)PageParams.Clone();
                queryParam["AreaTypeId"] = "00000";
                queryParam["btypeidlist"] = queryParam.GetValue<string>("btypeidlist");
                queryParam["IsAR"] = queryParam.GetValue<string>("IsAR");
                Context["BType"] = GetBtypeList(queryParam);
                Context["Date"] = GetDateList(PageParams.GetValue<int>("IsAR"));
                Context["queryParam"] = queryParam;
                Context["btypeidlist"] = queryParam.GetValue<string>("btypeidlist");
            }
            // The report end date defaults to the current user's login date.
            Context["EndDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        [WebMethod]
        public DataTable GetBtypeList(IHashObject queryParams)
        {
            DataTable dt = new DataTable();
            string aretypeid = queryParams.GetValue<string>("AreaTypeId");
            string isar = queryParams.GetValue<string>("IsAR");
            // "" or "00000" becomes "%" and later gets another "%" appended, matching every area;
            // "001" becomes "001%".
            if (aretypeid == "" || aretypeid == "00000")
                aretypeid = "%";
            // Lists only leaf units (sonnum = 0) whose Isclient equals IsAR, excluding the root
            // "00000". Rows must match the area prefix and be among the ids GetUserBrights returns
            // for the current user, and are ordered by UserCode.
            string sqlText = "Select TypeID,FullName,UserCode From Btype " +
                " Where Isclient = @IsAR and sonnum = 0 and typeid <> '00000' and AreaTypeid like @AreaTypeId and TypeID in (select btypeid from dbo.GetUserBrights(@UserId)) Order By UserCode";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@IsAR", isar);
                dbHelper.AddParameter("@AreaTypeId", aretypeid + "%");
                dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteSQL(sqlText);
            }
        }

        private DataTable SetSelectBType(DataTable dt, string btypeidlist)
        {
            if (btypeidlist == "")
                return dt;
            string[] selectid = btypeidlist.Split(new char[] { ';' });
            dt.Columns.Add("select");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["select"] = 0;
                for (int j = 0; j < selectid.Length; j++)
                {
                    if (selectid[j] == dt.Rows[i]["typeid"].ToString())
                    {
                        dt.Rows[i]["select"] = 1;
                        break;
                    }
                }
            }
            return dt;
        }

        [WebMethod]
        public DataTable GetBType(string areatypeid)
        {
            // Unlike GetBtypeList, IsAR comes from the page parameters, not from the caller.
            string isAR = PageParams.GetValue<string>("IsAR");
            if (areatypeid == "" || areatypeid == "00000")
                areatypeid = "%";
            string sqlText = "Select TypeID,FullName,UserCode From Btype " +
                " Where Isclient = @IsAR and sonnum = 0 and typeid <> '00000' and AreaTypeid like @AreaTypeId and TypeID in (select btypeid from dbo.GetUserBrights(@UserId)) Order By UserCode";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@IsAR", isAR);
                dbHelper.AddParameter("@AreaTypeId", areatypeid + "%");
                dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteSQL(sqlText);
            }
        }

        [WebMethod]
        public DataTable GetDateList(int IsAR)
        {
            return OperationReportProc.P_Jxc_GetAccountYearCfg(IsAR);
        }

        [WebMethod]
        public bool SaveDateConfig(IHashObject list)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A missing Xml value defaults to "" and a missing IsAR to 0 before the procedure
                // call.
                dbHelper.AddParameter("@Xml", list.GetValue<string>("Xml", ""));
                dbHelper.AddParameter("@IsAR", list.GetValue<int>("IsAR", 0));
                dbHelper.ExecuteNonQueryProcedure("P_Jxc_SaveAccountYearCfg");
            }
            // Returns true whenever P_Jxc_SaveAccountYearCfg runs without throwing.
            return true;
        }
    }

    [Serializable]
    public class AcountAnalysisBTypeDataSource : BaseReportPagerSource
    {
        public AcountAnalysisBTypeDataSource(string value,HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Uses the same unit query and filters as GetBtypeList, but on the DbHelper supplied
            // by the base pager.
            string isAR = queryParams.GetValue<string>("IsAR");
            DataTable dt = new DataTable();
            string aretypeid = queryParams.GetValue<string>("AreaTypeId");
            if (aretypeid == "" || aretypeid == "00000")
                aretypeid = "%";
            string sqlText = "Select TypeID,FullName,UserCode From Btype " +
                " Where Isclient = @IsAR and sonnum = 0 and typeid <> '00000' and AreaTypeid like @AreaTypeId and TypeID in (select btypeid from dbo.GetUserBrights(@UserId)) Order By UserCode";
            dbHelper.AddParameter("@IsAR", isAR);
            dbHelper.AddParameter("@AreaTypeId", aretypeid + "%");
            dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
            return SetSelectBType(dbHelper.ExecuteSQL(sqlText), queryParams.GetValue<string>("btypeidlist"));
        }

        /// <summary>
        /// An empty list returns the table unchanged, with no select column. Otherwise every row
        /// gets select 0, or 1 when its typeid exactly matches an entry. Example: "00001;00003"
        /// marks those two rows 1 and all others 0. The "typeid" lookup finds the query's TypeID
        /// column because DataTable column names match case-insensitively when no exact match
        /// exists.
        /// </summary>
        private DataTable SetSelectBType(DataTable dt, string btypeidlist)
        {
            if (btypeidlist == "")
                return dt;
            string[] selectid = btypeidlist.Split(new char[] { ';' });
            dt.Columns.Add("select");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["select"] = 0;
                for (int j = 0; j < selectid.Length; j++)
                {
                    if (selectid[j] == dt.Rows[i]["typeid"].ToString())
                    {
                        dt.Rows[i]["select"] = 1;
                        break;
                    }
                }
            }
            return dt;
        }
    }
}
