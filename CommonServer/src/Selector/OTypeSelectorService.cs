/*
 * Provides a selector for type records whose page title depends on the bill's vchtype; the chosen
 * title also configures the OType basic-info object. GetSonData returns rows under a type-code
 * prefix. Grid data comes from FeeProjectSelectorPagerSource, which runs separate tree and list
 * procedures keyed by vchtype; the list is also filtered by text, current user and a match flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    public class OTypeSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            // vchtype 11 selects the first title, 37, 175, 185 and -145 select the second, and any
            // other value selects the third.
            int vchType = PageParams.Clone().GetValue<int>("vchtype");
            if (vchType == 11) {
                Context["Title"] = "抹零类型";
            }
            else if (vchType == 37 ||
                vchType == 175 ||
                vchType == 185 ||
                vchType == -145) { 
                Context["Title"] = "费用项目";
            }
            else {
                Context["Title"] = "业务类型";
            }
            // The title is read back from Context, so basicinfo is built with exactly the string
            // the page shows.
            basicinfo = new ServerCommonLibrary.Common.OType(Context["Title"].ToString());
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                sql.AddParameter("@parid", parid);
                // The prefix match is parameterised: parid 0001 matches typeid 0001 and 000105,
                // but only rows whose sonnum is 0 and deleted is 0 are returned.
                string strSQL = "select * from difatype where typeid like @parid + '%' and sonnum = 0 and deleted = 0";
                return DbHelper.DataTableToObjectList(sql.ExecuteSQL(strSQL));
            }
        }
        #region IBaseSelectorService 成员

        public override DataTable GetDataFromDB(string tablename)
        {
            return new DataTable();
        }

        [WebMethod]
        public bool Delete(IHashObject param)
        {
            return BaseInfoProc.P_Jxc_ModifyDiff(param);
        }

        [WebMethod]
        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new FeeProjectSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion
    }

    [Serializable]
    public class FeeProjectSelectorPagerSource : BaseSelectorPagerSource
    {
        public FeeProjectSelectorPagerSource(string value, HashObject queryParams) 
            : base(value, queryParams)
        {
        }
        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            // Here vchtype is bound as a string, while Initialize reads it as an int.
            dbHelper.AddParameter("@nvchtype", queryParams.GetValue<string>("vchtype"));
            return ServerCommonLibrary.Proc.BaseInfoProc.P_XiWa_GetOTypeTree(dbHelper);
        }
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            // filterStr is read through the dictionary indexer rather than GetValue, unlike the
            // other values bound here.
            dbHelper.AddParameter("@custom1", ((IDictionary<string, object>)queryParams)["filterStr"].ToString());
            dbHelper.AddParameter("@custom2", queryParams.GetValue<string>("vchtype"));
            dbHelper.AddParameter("@operatorid",CurrentUser.GetCurrentUserId());
            // IsMatch defaults to 0 when the query does not carry it.
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch",0));
            return ServerCommonLibrary.Proc.BaseInfoProc.P_XIWA_GetOTypeList(dbHelper);
        }
    }
}
