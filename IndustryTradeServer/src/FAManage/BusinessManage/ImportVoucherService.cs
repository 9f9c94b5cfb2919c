/*
 * Fills the page Context with system settings, the current period and several date bounds, and
 * passes voucher calls on to CommonFunc and ImportVoucherDAL. Initialize runs the base setup
 * before it adds its own keys. The web methods check nothing themselves and return what the
 * helpers give, apart from ReadDlyData, which wraps its two results in one object.
 */
using System;


using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.FAManage.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 导入凭证
    /// </summary>
    public class ImportVoucherService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["inidate"] = CommonFunc.GetSysValue("inidate");
            Context["Period"] = CommonFunc.GetPeriod();

            Context["JxcAndCw"] = CommonFunc.GetSysValue("JxcAndCw");

            string strPeriodToStartDate = string.Empty;
            string strPeriodToEndDate = string.Empty;
            // AccountDateEnds writes both strings through ref; they start empty, so if it sets
            // nothing the page gets empty strings.
            MonthCommon.AccountDateEnds(ref strPeriodToStartDate, ref strPeriodToEndDate);
            
            Context["PeriodToStartDate"] = strPeriodToStartDate;
            Context["PeriodToEndDate"] = strPeriodToEndDate;

            // Each '-' becomes '.', so a yyyy-MM-dd value reaches the page as yyyy.MM.dd.
            // PeriodToStartDate and PeriodToEndDate above keep the form AccountDateEnds gave them.
            Context["CurrPeriodToStartDate"] = CommonFunc.CurrPeriodToStartDate().Replace("-",".");
            Context["CurrPeriodToEndDate"] = CommonFunc.CurrPeriodToEndDate().Replace("-", ".");
            Context["LogOnDate"] = CurrentUser.GetCurrentLogOnDate();
         
        }

        [WebMethod, NeedSyncProxy]
        public string GetMessage(int msgNo)
        {
            return CommonFunc.GetMessage(msgNo);
        }


        /// <summary>
        /// 生成凭证
        /// </summary>
        /// <param name="mode">新增=1,修改=2</param>
        /// <param name="strMode">1=转出数据，0=不转</param>
        /// <param name="strVCode">凭证递增号</param>
        /// <param name="strVType">凭证类型</param>
        /// <param name="makeBillDate">凭证日期</param>
        /// <param name="strVOldCode">系统凭证号</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject ExecMerge(int mode, string strMode,string strVCode, string strVType, string makeBillDate, string strVOldCode)
        {
            

            // All six arguments reach the DAL unchanged; the mode and flag codes are not checked
            // here.
            return ImportVoucherDAL.ExecMerge(mode,strMode,strVCode,strVType,makeBillDate,strVOldCode);
        }

        /// <summary>
        /// 读取凭证SQL
        /// </summary>
        /// <param name="pageParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject ReadDlyData(IHashObject pageParams)
        {
            // The DAL's table and its out return code go back in one object under the keys
            // dataTable and returnValue, so one web call returns both.
            IHashObject ho = new HashObject();
            int retCode;
            ho["dataTable"] = ImportVoucherDAL.ReadDlyData(pageParams, out retCode);
            ho["returnValue"] = retCode;

            return ho;
        }
    }
}
