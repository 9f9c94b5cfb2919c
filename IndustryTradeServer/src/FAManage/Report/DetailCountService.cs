/*
 * Web methods for the account journal (daily ledger) report. Initialize refuses the page while the
 * opening balances are unclosed, then puts the year, period and CheckOut12 values into the
 * context. GetSubjectDiary and GetDataSource both map client keys onto the parameters of
 * P_CW_GetSubjectDiary. They differ in display mode and in how they treat carry-forward and
 * unposted vouchers. The remaining methods fetch prior totals, daily amounts, month-end dates,
 * account direction, account info and the account's code-plus-path label.
 */
using System.Data;



using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using IndustryTradeServer.FAManage.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Web;

namespace IndustryTradeServer.FAManage.Report
{
    public class DetailCountService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The condition is true whenever iniover is not "1"; in that case the message saying
            // the period must be closed first is raised.
            CommonFunc.CheckError(CommonFunc.GetSysValue("iniover") != "1", "系统未期初结账，不能使用该功能。");
            Context["year"] = CommonFunc.GetCurrentYear();
            // A display form of the same year: year N becomes "N年".
            Context["curYear"] = string.Format("{0}年", CommonFunc.GetCurrentYear());
            Context["period"] = AppUtils.ToInt32(CommonFunc.GetSysValue("period"));
            // Passed to the page as an int; a missing or non-numeric value goes through
            // AppUtils.ToInt32.
            Context["CheckOut12"] = AppUtils.ToInt32(CommonFunc.GetSysValue("CheckOut12"));
        }

        /// <summary>
        /// 获取科目日记账
        /// calling:"IndustryTradeServer.FAManage.Report.DetailCountService.GetSubjectDiary", param
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetSubjectDiary(IHashObject queryParam)
        {
            IHashObject param = new HashObject();
            // Original-currency mode: the journal shows amounts in their own currency.
            param["cMode"] = "P";//取数据显示风格:P-原币 ,D-借方折合本位币 ,C-贷方折合本位币
            param["SAtypeId"] = queryParam.GetValue<string>("atypeBegin");//科目开始编号 
            param["EAtypeId"] = queryParam.GetValue<string>("atypeEnd");//科目结束编号
            param["beginDate"] = queryParam.GetValue<string>("beginDate");//开始日期
            param["endDate"] = queryParam.GetValue<string>("endDate");//结束日期
            // Fixed at 1, so this view includes the period profit-and-loss carry-forward entries.
            param["lSealUpKeep"] = 1;//是否包括期间损益结转 1-包括 0 -不包括
            param["lFs"] = queryParam.GetValue<int>("lFs");//是否包括未记账凭证 1-包括 0 -不包括
            // This 0 is replaced by isMerge a few lines below, so the client's value is the one
            // that reaches the procedure.
            param["IsMerge"] = 0;//科目是否受受合并级次影响

            param["lAccounte"] = queryParam.GetValue<int>("isAccounte");//是否包括已核销期间
            param["IsMerge"] = queryParam.GetValue<int>("isMerge");//科目是否受受合并级次影响
            // Unlike GetDataSource, there is no default here, so the client must send ForeignId.
            param["ForeignId"] = queryParam.GetValue<int>("ForeignId");//科合并级次
            // The Btype, Etype, Dtype and Mtype filters default to an empty string when the client
            // leaves them out.
            param["BtypeId"] = queryParam.GetValue<string>("BtypeId","");//客户开始编号
            param["EtypeId"] = queryParam.GetValue<string>("EtypeId","");//客户结束编号
            param["DtypeId"] = queryParam.GetValue<string>("DtypeId","");//部门开始编号
            param["MtypeId"] = queryParam.GetValue<string>("MtypeId","");//物料开始编号

            return FinanceReportProc.P_CW_GetSubjectDiary(param);
        }

        /// <summary>
        /// 获得早于beginDate的日记账
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject P_CW_GetCurrentTotal(IHashObject param)
        {
            // Passes param straight through; the result holds totals for dates before beginDate.
            return FinanceReportProc.P_CW_GetCurrentTotal(param);
        }

        /// <summary>
        /// 获得发生额
        /// </summary>
        /// <param name="sDate"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject P_CW_GetCurrDateOccur(string sDate, IHashObject param)
        {
            // Returns the amounts that occurred on sDate, using the same filter object as the
            // journal query.
            return FinanceReportProc.P_CW_GetCurrDateOccur(sDate, param);
        }

        /// <summary>
        /// 返回日记账的数据结果集
        /// </summary>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetDataSource(HashObject queryParam)
        {
            IHashObject param = new HashObject();
            // Base-currency debit mode, in contrast to the "P" mode used by GetSubjectDiary.
            param["cMode"] = "D";//取数据显示风格:P-原币 ,D-借方折合本位币 ,C-贷方折合本位币
            param["SAtypeId"] = queryParam.GetValue<string>("atypeBegin");//科目开始编号 
            param["EAtypeId"] = queryParam.GetValue<string>("atypeEnd");//科目结束编号
            param["beginDate"] = queryParam.GetValue<string>("beginDate");//开始日期
            param["endDate"] = queryParam.GetValue<string>("endDate");//结束日期
            // Carry-forward entries and unposted vouchers are both left out here, whatever the
            // client sends.
            param["lSealUpKeep"] = 0;//是否包括期间损益结转 1-包括 0 -不包括
            param["lFs"] = 0;//是否包括未记账凭证 1-包括 0 -不包括
            param["lAccounte"] = queryParam.GetValue<int>("isAccounte");//是否包括已核销期间

            param["IsMerge"] = queryParam.GetValue<int>("isMerge");//科目是否受受合并级次影响
            param["BtypeId"] = queryParam.GetValue<string>("BtypeId","");//客户开始编号
            param["EtypeId"] = queryParam.GetValue<string>("EtypeId","");//客户结束编号
            param["DtypeId"] = queryParam.GetValue<string>("DtypeId","");//部门开始编号
            param["MtypeId"] = queryParam.GetValue<string>("MtypeId","");//物料开始编号
            // ForeignId and ShowType default to 0 when the client leaves them out.
            param["ForeignId"] = queryParam.GetValue<int>("ForeignId",0);//合并级数
            param["ShowType"] = queryParam.GetValue<int>("ShowType",0);//显示风格

            DataTable dtSource = FinanceReportProc.P_CW_GetSubjectDiary(param);
            return dtSource;
        }

        //得到月份末尾的日期。
        [WebMethod]
        [NeedSyncProxy]
        public string GetLastDateTime(string strDate)
        {
            // Returns the last date of the month that contains strDate, as computed by CommonFunc.
            return CommonFunc.GetLastDateTime(strDate);
        }

        /// <summary>
        /// 获取科目方向
        /// 1-增加方向借方，-1为贷方 
        /// </summary>
        /// <param name="atypeID"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetAtypeDirction(string atypeID)
        {
            // Keeps only the first character of the direction string, so "1" stays "1" but "-1"
            // becomes "-". An empty string would make Substring throw.
            return DAL.Report.ReportDAL.GetDirection(atypeID).Substring(0, 1);
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetAtypeInfoByID(string atypeID)
        {
            return DAL.BusinessManage.FACommonDAL.GetATypeInfoByID(atypeID);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetAtypeFullPath(string AtypeId, string ASepator = "")
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                string sqlext = "Select UserCode From AtypeCw Where TypeId = @TypeId";
                db.AddParameter("@TypeId",AtypeId);
                // A missing code (null) becomes an empty string, so the label then starts with the
                // separator.
                var code = db.ExecuteScalerSQL(sqlext);
                string strCode = (code == null ? "" : code.ToString());
                // The path uses "->" between levels, and ASepator goes only between the code and
                // the path. For example, code 1001 with separator " " gives "1001 " followed by
                // the path.
                return strCode + ASepator + DAL.BusinessManage. FACommonDAL.GetATypeFullPath(db, AtypeId, "->");

            }

        }

    }
}
