/*
 * Online-user report. The page service sets single-page mode and builds the data source from its
 * query parameters. The data source runs P_OA_OnlineQuery and adds an isonline column: 在线 when the
 * row's fullname is in the online-user list for the current database, 离线 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.Report
{
    public class OnlineQueryService : BaseReportService
    {
        public override void Initialize()
        {
            // Set before base.Initialize so the base setup already sees single-page mode.
            UseDoublePage = false;
            base.Initialize();
            Context["queryParams"] = this.queryParams;
            Context["dataSource"] = GetGridData((HashObject)this.queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new OnlineQueryDataSource(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class OnlineQueryDataSource : BaseReportPagerSource
    {
        public OnlineQueryDataSource(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            base.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Online users are fetched for the connection's database name. The match uses the
            // full-name text, so an operator appears online only if the list holds the exact same
            // name.
            IList<string> userList = PushServiceDelegate.DoGetOnLineUserCount(dbHelper.Connection.Database);
            DataTable dataTable = OASystemProc.P_OA_OnlineQuery(dbHelper, (HashObject)queryParams);
                
            // The column is added without a type, so it holds the status text as a string.
            dataTable.Columns.Add("isonline");

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (userList.Contains(dataTable.Rows[i]["fullname"].ToString()))
                    dataTable.Rows[i]["isonline"] = "在线";
                else
                    dataTable.Rows[i]["isonline"] = "离线";
            }
            return dataTable;
        }
    }
}
