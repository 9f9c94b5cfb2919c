/*
 * Cheque use page service: Initialize turns the cheque status in the page parameters into three
 * Context flags that the page reads, and CheckUse writes the use details back to T_CN_checkmanage
 * according to the status sent. Status 1 stores only the use fields, statuses 2 and 3 also store
 * blankouttime and hxr, and any other status writes nothing. GetCheckStatus reads a cheque's
 * current status by its id.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class CheckUseService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            int status = PageParams.GetValue<int>("status");
            //待领用,部分领用
            if (status == 0 || status ==1)
            {
                Context["IsUse"] = true;
                Context["IsHX"] = true;
                Context["IsAbort"] = true;
            }
            else if (status == 2)
            {
                Context["IsUse"] = false;
                Context["IsHX"] = true;
                Context["IsAbort"] = false;
            }
            else if (status == 3)
            {
                Context["IsUse"] = false;
                Context["IsHX"] = false;
                Context["IsAbort"] = true;
            }
        }

        [WebMethod]
        public void CheckUse(IHashObject param)
        {
            string sql = string.Empty;
            string useman = param.GetValue<string>("useman");
            // Both dates are turned into yyyy-MM-dd text before being bound, so any time of day is
            // dropped; blankouttime is converted even though the status 1 branch never uses it.
            string usetime = param.GetValue<DateTime>("usetime").ToString("yyyy-MM-dd");
            string blankouttime = param.GetValue<DateTime>("blankouttime").ToString("yyyy-MM-dd");
            double uselimit = param.GetValue<double>("uselimit");
            double usemoney = param.GetValue<double>("usemoney");
            string gathereid = param.GetValue<string>("gathereid");
            int status = param.GetValue<int>("status");
            string used = param.GetValue<string>("used");
            string hxr = param.GetValue<string>("hxr");
            int id = param.GetValue<int>("id");

            // Status 1 leaves blankouttime and hxr in the row as they were.
            if (status == 1)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    sql = "update T_CN_checkmanage set useman=@useman,usetime=@usetime,uselimit=@uselimit,usemoney=@usemoney,gathereid=@gathereid,status=@status,used=@used where id=@id";
                    dbHelper.AddParameter("@useman", useman ?? string.Empty);
                    dbHelper.AddParameter("@usetime", usetime);
                    dbHelper.AddParameter("@uselimit", uselimit);
                    dbHelper.AddParameter("@usemoney", usemoney);
                    dbHelper.AddParameter("@gathereid", gathereid ?? string.Empty);
                    dbHelper.AddParameter("@status", status);
                    dbHelper.AddParameter("@used", used ?? string.Empty);
                    dbHelper.AddParameter("@id", id);
                    dbHelper.ExecuteNonQuerySQL(sql);
                }

            }
            else if (status == 2 || status == 3)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    sql = "update T_CN_checkmanage set useman=@useman,usetime=@usetime,blankouttime=@blankouttime,uselimit=@uselimit,usemoney=@usemoney,gathereid=@gathereid,status=@status,used=@used,hxr=@hxr where id=@id";
                    dbHelper.AddParameter("@useman", useman ?? string.Empty);
                    dbHelper.AddParameter("@usetime", usetime);
                    dbHelper.AddParameter("@blankouttime", blankouttime);
                    dbHelper.AddParameter("@uselimit", uselimit);
                    dbHelper.AddParameter("@usemoney", usemoney);
                    dbHelper.AddParameter("@gathereid", gathereid ?? string.Empty);
                    dbHelper.AddParameter("@status", status);
                    dbHelper.AddParameter("@used", used ?? string.Empty);
                    dbHelper.AddParameter("@hxr", hxr ?? string.Empty);
                    dbHelper.AddParameter("@id", id);
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
            
        }

        /// <summary>
        /// 获取支票状态
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetCheckStatus(int checkId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return (int)dbHelper.ExecuteScalerSQL(string.Format("SELECT [status] FROM dbo.T_CN_Checkmanage WHERE id = {0}", checkId));
            }
        }
    }
}
