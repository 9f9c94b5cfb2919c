/*
 * Abstract base for pages that report on accounts tracked by an auxiliary type. Initialize runs
 * the parent setup, stores the subclass's book name in queryParams, and calls the subclass's
 * AlertNotHasAss hook when the DAL finds no matching accounts. It then puts the account-book tree
 * into Context. Building that tree goes through GetStapleTree, which calls the DoQuery override
 * here, so the rows come from FinanceReportProc.GetMyAccountBook. The other web methods are thin
 * wrappers over AssReportDAL, FinanceReportProc, MonthCommon and two inline SQL queries.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport
{
    public abstract class AssReportQueryParentService : FinancialParentService
    {
        protected abstract string GetBookName();
        protected abstract void AlertNotHasAss();
        public override void Initialize()
        {
            // Must run first: the parent Initialize replaces queryParams with a clone of
            // PageParams, which would discard a bookname written before it.
            base.Initialize();
            queryParams["bookname"] = this.GetBookName();
            // Only the first character of the book name is passed, so GetBookName must return a
            // non-empty string or the indexer throws; for "SDL" the check uses 'S'.
            if(!AssReportDAL.GetHasAtypeAss(this.GetBookName()[0]))
            this.AlertNotHasAss();

            // Built after bookname is set, so the parameters cloned for DoQuery carry it.
            this.Context["treedatasource"] = this.GetAllTree(this.queryParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public TreeNodeData GetSonColAtype()
        {
            // One flat level: every row becomes a direct child of an unlabelled node.
            TreeNodeData nodeData = new TreeNodeData();
            DataTable dt = AssReportDAL.GetSonColAtypeTreeData();
            foreach (DataRow dr in dt.Rows)
            {
                IHashObject tempColumn = new HashObject();
                tempColumn["typeid"] = dr["typeid"];
                tempColumn["usercode"] = dr["usercode"];
                tempColumn["fullname"] = dr["fullname"];
                tempColumn["direction"] = dr["direction"];
                tempColumn["orderid"] = dr["orderid"];
                // The label joins code and name with one space, e.g. usercode "1001" and fullname
                // "Cash" give "1001 Cash"; DoJudgeAtype later splits on that space.
                nodeData.AddChild(string.Format("{0} {1}", tempColumn["usercode"].ToString(), tempColumn["fullname"].ToString()), tempColumn);
            }

            return nodeData;
        }

        [WebMethod]
        public void DeleteSonColAtype(int ord)
        {
            AssReportDAL.DeleteSonColAtype(ord);
        }

        [NeedSyncProxy]
        [WebMethod]
        public override DataTable DoQuery(IHashObject param)
        {
            return FinanceReportProc.GetMyAccountBook(param);
        }
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject DoQuery2(IHashObject param)
        {
            // Returns the same param instance it was given, after the procedure call has run with
            // it.
            FinanceReportProc.OperatMyAccountBook(param);
            return param;
        }


        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetStartDateAndEndDate(int start, int end)
        {
            // A bound of 0 means "current period": start 0 with end 0 gives the start and end
            // dates of the current period, while a non-zero bound is used as given.
            int period = ServerCommonLibrary.Common.AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix());
            if (start == 0)
                start = period;
            if (end == 0)
                end = period;
            IHashObject data = new HashObject();
            data["startDate"] = MonthCommon.SixPeriodToStartDate(start);
            data["endDate"] = MonthCommon.SixPeriodToEndDate(end);
            return data;
        }


        [NeedSyncProxy]
        [WebMethod]
        public int GetCurrentPeriodSix()
        {
            return ServerCommonLibrary.Common.AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix());
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetMtypeID(string atypeId)
        {
            return AssReportDAL.GetMtypeID(atypeId);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool HasVendorOrCustomerRights(string typeId)
        {
            return AssReportDAL.HasVendorOrCustomerRights(typeId);
        }
        [WebMethod]
        [NeedSyncProxy]
        public bool HasDepartmentRights(string typeId)
        {
            return AssReportDAL.HasDepartmentRights(typeId);
        }
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject HasBatchRights(string xml)
        {
            // Defaults to success; only a non-empty result from the rights query turns it into
            // failure.
            IHashObject hs = new HashObject();
            hs["bRet"] = true;
            hs["errMsg"] = string.Empty;
            DataTable dt = AssReportDAL.GetNotHaveRightsData(xml);
            if (dt.Rows.Count > 0)
            {
                hs["bRet"] = false;
                // Only the first unauthorised row is reported, by its FullName, even if several
                // are returned.
                hs["errMsg"] = dt.Rows[0]["FullName"].ToString();
            }
            return hs;
        }
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckAtypeExists(string atypeId)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // Yields 1 only when a matching AtypeCw row is not marked deleted, so deleted
                // accounts count as missing.
                string sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and Deleted = 0)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", atypeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetForeign(IHashObject param)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // The union adds a row with ForeignId 0, named "全部" (all), with Standard 2;
                // sorting by Standard descending puts it ahead of any currency whose Standard is
                // below 2.
                string sql = @"select ForeignId, Name from  (select ForeignId, Name, [Standard] from T_CW_Waibi where deleted = ''  union all  select 0 as ForeignId, '全部' as Name, 2 as [Standard])a  order by [Standard] desc, ForeignId";
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
