/*
 * A page service for reversing a checkout. Setup is refused until the opening balances are closed,
 * and it then puts the period to display in the page context. UnCheckOut calls the shared checkout
 * routine with mode "U" and returns its integer result.
 */
using System;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class UnCheckOutService : FAManageService
    {
        /// <summary>
        /// 是否未初始化
        /// </summary>
        private bool isInit
        {
            get
            {
                return !GetSysValue("iniover").Equals("1");
            }
        }
        
        public override void Initialize()
        {
            // Runs before base.Initialize, so a page opened before the opening balances are closed
            // gets no context at all.
            CommonFunc.CheckError(isInit, "必须期初结账后才能使用此功能。");
            base.Initialize();
            this.Context["ISCMSQ"] = true;
            // When CheckOut12 is not "1", the period shown is the one before the current six-digit
            // period. When it is "1", the current period itself is shown.
            if (CommonFunc.GetSysValue("CheckOut12") != "1")
                this.Context["Period"] = MonthCommon.FormatSimplePeriod(MonthCommon.GetPrePeriod(AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix()))); 
            else
                this.Context["Period"] = MonthCommon.FormatSimplePeriod(AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix()));  
        }

        /// <summary>
        /// 反结账
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int UnCheckOut()
        {
            return CheckOutDAL.CheckOut("U"); 
        }
    }
}
