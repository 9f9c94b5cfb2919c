/*
 * Pager source for user-defined archive data. It calls the user-defined procedure with the query
 * parameters, and when no mode is given it sets one first.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

using CommonServer.Report;

namespace CommonServer.Selector
{
    [System.Serializable]
    public class UserDefinedPagerSource : BaseDbReportPagerSource
    {
        public UserDefinedPagerSource(string dbConnection,
            HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable tmpDataTable = null;

            // An empty cMode is filled before the call: "Q" when userDefined has text, otherwise
            // "B"; an existing cMode is kept. The mode is written into queryParams, so later
            // queries on this source reuse it.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("cMode", string.Empty)))
            {
                if (!string.IsNullOrEmpty(queryParams.GetValue<string>("userDefined")))
                {
                    queryParams["cMode"] = "Q";
                    tmpDataTable = ServerCommonLibrary.Proc.BaseInfoProc.P_BS_CW_GetUserDefined(queryParams);
                }
                else
                {
                    queryParams["cMode"] = "B";
                    tmpDataTable = ServerCommonLibrary.Proc.BaseInfoProc.P_BS_CW_GetUserDefined(queryParams);
                }
            }
            else
                tmpDataTable = ServerCommonLibrary.Proc.BaseInfoProc.P_BS_CW_GetUserDefined(queryParams);

            return tmpDataTable;
        }
    }
}
