namespace IndustryTradeServer.FAManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;
    using IndustryTradeServer.FAManage.DAL.Report;
    using System;
    using System.Runtime.CompilerServices;

    public class EMoneyStreamTypeInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["EMoneyStreamTypeInfoDetail"] = (HashObject) base.PageParams["baseData"];
        }

        private void RefData()
        {
            string tablename = "t_goodsprop";
            XWProfileCache.Current.InvalidateBaseInfoCache(tablename);
        }

        [WebMethod]
        public void InsertEMoneyStreamTypeInfo(HashObject hashObject)
        {
            string str = hashObject["usercode"].ToString().Substring(0, hashObject["usercode"].ToString().Length - 2);
            string str2 = hashObject["directionname"].Equals("0") ? "+" : "-";
            object[] parameters = new object[] { 0, str, hashObject["usercode"], hashObject["name"], str2, 0, 0, 0 };
            ReportDAL.P_XIWA_AddMoneyStreamType(parameters);
        }

        [WebMethod]
        public void UpdateEMoneyStreamTypeInfo(HashObject hashObject)
        {
            int id = int.Parse(hashObject["id"].ToString());
            if (id > 0)
            {
                string str = hashObject["usercode"].ToString().Substring(0, hashObject["usercode"].ToString().Length - 2);
                string str2 = hashObject["directionname"].Equals("0") ? "+" : "-";
                object[] parameters = new object[] { id, str, hashObject["usercode"], hashObject["name"], str2, 0, 0, 0 };
                ReportDAL.P_XIWA_UpdateMoneyStreamType(parameters);
            }
        }
    }
}
