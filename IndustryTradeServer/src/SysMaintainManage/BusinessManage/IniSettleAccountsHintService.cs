/*
 * Builds the two label texts of the opening-close confirmation prompt. The stored Openperiod
 * system value is converted to an integer, formatted by MonthCommon.FormatSimplePeriod, and
 * inserted at both places in the first text.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class IniSettleAccountsHintService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["lblText1"] = string.Format("当前会计期间是{0},你不能录入{0}以前的数据。如果开账", 
                MonthCommon.FormatSimplePeriod(Convert.ToInt32(GetPeriod())));
            Context["lblText2"] = "期间不对，请到【会计期间设置】中修改，确定期初结账吗？";
        }
        /// <summary>
        /// 获取开账期间
        /// </summary>
        /// <returns></returns>
        private string GetPeriod()
        {
            return CommonFunc.GetSysValue("Openperiod");
        }
    }
}
