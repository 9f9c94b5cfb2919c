/*
 * Runs the common-summary selector. Initialize builds one query hash from BaseMode and filterStr
 * and gives a clone of it to a SummaryPagerSource for paged loading. It then sets cMode A on the
 * original hash and loads a full list that starts with an all-summaries row. GetData chooses the
 * procedure mode from the hash: an explicit cMode wins, otherwise Q is used when an Abstract
 * filter is present and B when it is not. Delete and the paging switch are thin wrappers over
 * BaseInfoProc and a system setting.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using ServerCommonLibrary;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace CommonServer.Selector
{
    public class SummaryListService : PageService
    {
        public override void Initialize()
        {
            HashObject queryObj = new HashObject();
            queryObj["BaseMode"] = this.PageParams.GetValue<string>("BaseMode");
            // ParTypeId and TypeId start at 0 for both the pager query and the list query.
            queryObj["ParTypeId"] = 0;
            queryObj["TypeId"] = 0;
            queryObj["Abstract"] = this.PageParams.GetValue<string>("filterStr");

            base.Initialize();
            this.Context["baseInfoCaption"] = "常用摘要";

            // The clone is taken before cMode A is set below. The pager's hash therefore has no
            // cMode, and GetData chooses Q or B for it.
            this.Context["dataSource"] = new SummaryPagerSource(AppUtils.ConnectionString, (HashObject)queryObj.Clone());

            queryObj["cMode"] ="A";
            this.Context["ListSource"] =GetList(queryObj);
            // Only BaseMode JTC checks the function limit; any other mode gets IsLimit true.
            if (queryObj.GetValue<string>("BaseMode", "") == "JTC")
                this.Context["IsLimit"] = CommonFunc.GetLimit(1026);
            else
                this.Context["IsLimit"] = true;
        }

        [WebMethod]
        [NeedSyncProxy]
         public bool IsDBToPager()
         {
            // Returns the negation of the system setting: the setting being true gives false.
            return !CommonFunc.GetSysCon(159);
         }

        [WebMethod]
        public DataTable GetList(HashObject pa)
        {
            GetData gData = new GetData();
            DataTable dt = gData.QueryBaseData(pa);
            // The added row fills five columns by position, so the procedure's result must have at
            // least five columns. Inserting it at index 0 puts it before every fetched row.
            DataRow row = dt.NewRow();
            row[0] = 0;
            row[1] = "《所有摘要》";
            row[2] = 0;
            row[3] = "";
            row[4] = "";
            dt.Rows.InsertAt(row, 0);
            return dt;
        }

        [WebMethod]
        public bool Delete(string cmode, int id, int parid)
        {
            // Any result of 0 or more counts as success; a negative result gives false.
            return BaseInfoProc.P_CW_DelAbstractItem(id, parid, cmode) >= 0;
        }
    }

    [Serializable]
    public class SummaryPagerSource : BaseDbReportPagerSource
    {
        public SummaryPagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            GetData gData = new GetData();
            // Each page query hands the stored queryParams to GetData, which may write cMode into
            // them.
            return gData.QueryBaseData(queryParams);
        }
    }

    public class GetData
    {
        public DataTable QueryBaseData(IHashObject queryParams)
        {
            DataTable dt;
            // GetData writes the chosen mode back into the hash it receives. For example,
            // {Abstract: rent} with no cMode becomes cMode Q, while {cMode: A} goes to the
            // procedure unchanged.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("cMode", string.Empty)))
            {
                if (!string.IsNullOrEmpty(queryParams.GetValue<string>("Abstract")))
                {
                    queryParams["cMode"] = "Q";
                    dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
                }
                else
                {
                    queryParams["cMode"] = "B";
                    dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
                }
            }
            else
            {
                dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
            }
            
            return dt;
        }
    }
}
