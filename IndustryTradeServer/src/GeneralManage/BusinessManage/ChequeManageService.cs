/*
 * Cheque register service: the paged grid comes from CheckManageDataSource, which runs the
 * P_Xiwa_CheckManage procedure with query parameters that SetQueryParams extends with the current
 * user and logon date. The web methods read one cheque for editing, soft-delete a cheque by
 * setting deleted to 1, resolve an account full name, and test whether a cheque has left status 0.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.GeneralManage.Report;
using CommonServer.Report;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class CheckManageService : RPBaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            queryParams["user"] = CurrentUser.GetCurrentUserName();
            queryParams["logDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CheckManageDataSource(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        public IHashObject ChequeExist(int checkId)
        {
            IHashObjectList objs;
            IHashObject obj = new HashObject();
            DbHelper dbHelper = AppUtils.CreateDBHelper();
            try
            {
                // Joins AtypeCw for the bank name, using an empty string when no bank matches.
                // Checktype 0 becomes the cash cheque label and any other value the transfer
                // cheque label, and the dates are cut to char(10).
                string sql = string.Format("select isnull(b.Fullname,'') as Bankname,a.checkNum,convert(char(10),a.buytime) as buytime,a.buyman,a.useman,convert(char(10),a.usetime) as usetime,a.uselimit,a.usemoney,a.used,a.hxr,a.status,convert(char(10),a.blankouttime) as blankouttime,a.gathereid,  case a.checktype when 0 then '现金支票' else '转账支票' end as ChecktypeName  from T_CN_checkmanage a left join AtypeCw b on a.bankid = b.typeid where a.deleted = 0 and id= {0}", checkId);
                objs = DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
                // Each row is cloned over the previous one, so obj ends up holding the last row;
                // with no row it stays empty and the check below flags that the record may have
                // been deleted by another user.
                foreach(IHashObject o in objs)
                {
                    obj = o.Clone();
                }
                CommonFunc.CheckError(obj.Count == 0, "您选择的记录可能被其他用户删除，请重新查询，刷新显示。");
            }
            finally
            {
                if(dbHelper != null)
                {
                    dbHelper.Dispose();
                }
            }
            return obj;
        }

        [WebMethod]
        public void DeleteCheque(int checkId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only marks the row deleted; because ChequeExist filters on deleted = 0, the
                // cheque then reads as missing there.
                string sql = string.Format("update T_CN_checkmanage set deleted=1 where id ={0}", checkId);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }



        [NeedSyncProxy]
        [WebMethod]
        public string GetAtypeFullName(string typeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", typeid ?? string.Empty);
                DataRow row = dbHelper.ExecuteFirstRowSQL("select * from atypecw where typeid = @typeid");
                // An id that matches no row yields "全部" (all); this includes the empty string
                // bound when typeid is null.
                if (row == null) return "全部";
                else return row["fullname"].ToString();
            }
        }

        /// <summary>
        /// 判断支票是否已经领用
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckBillIsUsed(int billId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Any status other than 0 counts as used; in CheckUseService, 0 is the
                // awaiting-use state.
                return ((int)dbHelper.ExecuteScalerSQL(string.Format("SELECT status FROM dbo.T_CN_checkmanage WHERE id = {0}", billId)) != 0);
            }
        } 
    }

    [Serializable]
    public class CheckManageDataSource : BaseReportPagerSource
    {
        public CheckManageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = ReceiveAndPayOutProc.P_Xiwa_CheckManage(dbHelper, queryParams);
            // The total row count comes from the @PageTotal output parameter, and a second result
            // set, when present, becomes the summary table.
            dataCount = dbHelper.OutputParameters.GetValue<int>("@PageTotal");
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }
}
