/*
 * Base for financial report pages. Initialize clones PageParams into queryParams and publishes it
 * to Context together with the period list and the current period's start and end dates.
 * GetAllTree builds a fixed root with typeid "AAAAA", whose single child is a "我的账簿" node. That
 * node gets one child per row returned by DoQuery, which subclasses override; the base version
 * returns null, leaving the node empty. The remaining web methods convert periods to dates, look
 * up accounts and check rights, treating an empty id or "00000" as permitted.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report
{   
    public abstract class FinancialParentService : PageService
    {
        /// <summary>
        /// Label and fullname of the account-book node in the tree, also used in the empty-name
        /// error message.
        /// </summary>
        public const string RootText = "我的账簿";
        /// <summary>
        /// Replaced in Initialize by PageParams.Clone(); subclasses add their own keys only after
        /// base.Initialize.
        /// </summary>
        protected IHashObject queryParams = new HashObject();
        public override void Initialize()
        {
            base.Initialize();
            this.queryParams = this.PageParams.Clone();
            this.Context["queryParams"] = this.queryParams;  

            this.Context["PeriodData"] = MonthCommon.GetPeriodHashData(true);

            string bdate = "";
            string edate = "";
            // The dates shown at load come from GetPeriod, i.e. the current period.
            MonthCommon.SixPeriodToDate(this.GetPeriod(), ref bdate, ref edate);
            this.Context["StartDate"] = bdate;
            this.Context["EndDate"] = edate;
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetPeriodDate(int Period, int ret)
        {
            // ret 0 selects the period's start date; any other value, not only 1, selects the end
            // date.
            if (ret == 0)
                return MonthCommon.SixPeriodToStartDate(Period);
            else
                return MonthCommon.SixPeriodToEndDate(Period);
        }

        [NeedSyncProxy]
        [WebMethod]
        public int GetPeriod()
        {
            return ServerCommonLibrary.Common.AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix());
        }
        protected TreeNodeData GetAllTree(IHashObject param)
        {
            TreeNodeData parent = new TreeNodeData();
            HashObject hash = new HashObject();
            hash.Add("typeid", "AAAAA");
            parent.Data = hash;
            parent.AddChild(this.GetStapleTree(param,"R"));
            return parent;
        }
        protected TreeNodeData GetStapleTree(IHashObject hs,string acMode)
        {
            HashObject data0 = new HashObject();
            // sonnum is fixed at 10 on the account-book node whatever the row count.
            data0["sonnum"] = 10;
            data0["fullname"] = FinancialParentService.RootText;
            TreeNodeData node = new TreeNodeData(FinancialParentService.RootText, data0);
            IHashObject param = new HashObject();
            // The mode and book name are set on the clone returned by hs.Clone(), not directly on
            // hs.
            param = hs.Clone();
            param["as_mode"] = acMode;
            // Mode "R" clears ls_BookName; any other mode requires the caller to have supplied a
            // non-empty ls_BookName, which is passed to CheckError with the empty-name message.
            if (acMode == "R")
                param["ls_BookName"] = "";
            else
            {
                CommonFunc.CheckError(param.GetValue<string>("ls_BookName", "") == "", string.Format("{0}名称不能为空。", FinancialParentService.RootText));
            }
            //取得数据表  
            DataTable data = this.DoQuery(param);

            // A null result, as the base DoQuery gives, returns the account-book node with no
            // children.
            if (data == null)
                return node;

            foreach (DataRow row in data.Rows)
            {
                // Each row's bookname is the label and the DataRow itself becomes the node data.
                node.AddChild(row["bookname"].ToString(), row);
            }

            return node;
        }
        [WebMethod]
        [NeedSyncProxy]
        public virtual DataTable DoQuery(IHashObject param)
        {
            // Returning null means "no rows"; GetStapleTree handles it by leaving the node empty.
            return null;
        }
        #region 会计科目等相关

        protected void DoJudgeAtype(string usercode, DbHelper dbHelper)
        {
            // Empty input is checked before splitting, so a code like "1001 Cash" is reduced to
            // "1001" and matched on usercode alone.
            CommonFunc.CheckError(usercode == string.Empty, "请先输入正确的会计科目的编号。");
            usercode = usercode.Split(' ')[0].Trim();
            string sql = "if exists (select 1 from atypecw where usercode = @UserCode) select 1 else select 0";
            dbHelper.AddParameter("@UserCode", usercode);
            CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 0, "请先输入正确的会计科目的编号。");
        }
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetOneAtype(string as_FiltStr, bool ab_Class)
        {
            IHashObject param = new HashObject();
            param["@prm_FiltStr"] = as_FiltStr;
            param["@prm_Mode"] = -2;
            if (ab_Class)
            {
                // ab_Class true sends "CLASS" as the parent id, false sends an empty string.
                param["@prm_Parid"] = "CLASS";
            }
            else
            {
                param["@prm_Parid"] = "";
            }
            DataTable dRet = ServerCommonLibrary.Proc.FinanceReportProc.AtypeSelect(param);
            // An empty result raises the "does not exist or is sealed" error instead of returning
            // an empty table.
            CommonFunc.CheckError(dRet.Rows.Count < 1, "会计科目不存在或已封存，请您先输入正确的会计科目。");
            return dRet;
        }
        //不用异步
        [WebMethod]
        [NeedSyncProxy]
        public bool ATypeHasRights(string typeId)
        {
            // Null, empty or "00000" skips the DAL and grants access; any other id is checked by
            // FACommonDAL.
            if (!string.IsNullOrEmpty(typeId) && typeId != "00000")
            {
                return FACommonDAL.ATypeHasRights(typeId);
            }
            return true;
        }
        //是否有客户权限
        [NeedSyncProxy]
        [WebMethod]
        public bool BTypeHasRights(string typeId)
        {
            // Same short-circuit as ATypeHasRights, for customer ids.
            if (!string.IsNullOrEmpty(typeId) && typeId != "00000")
            {
                return FACommonDAL.BTypeHasRights(typeId);
            }
            return true;
        }
        [NeedSyncProxy]
        [WebMethod]
        public bool DepartmentHasRights(string typeId)
        {
            // Same short-circuit again, for department ids.
            if (!string.IsNullOrEmpty(typeId) && typeId != "00000")
            {
                return FACommonDAL.DepartmentHasRights(typeId);
            }
            return true;
        }
        #endregion
    }
}
