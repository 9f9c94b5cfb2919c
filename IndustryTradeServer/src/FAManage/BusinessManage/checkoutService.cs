/*
 * Month-end closing page service. Initialize refuses to open until the opening close is done, then
 * publishes the current period. The web methods pass through to CheckOutDAL, and
 * HasNextAccountYear looks for period rows of the following year.
 */
using System;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using ServerCommonLibrary;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 月末结账界面服务类。
    /// </summary>
    public class CheckOutService : FAManageService
    {
        /// <summary>
        /// 初始化页面。
        /// </summary>
        public override void Initialize()
        {
            // [检查] 是否已初始化。
            CommonFunc.CheckError(this.isInit, "必须期初结账后才能使用此功能。");
            // 系统初始化。
            base.Initialize();
            // The check above runs before base.Initialize, so the page fails before any
            // initialization when iniover is not "1".
            Context["ISCMSQ"] = true;
            // The six-digit current period string is turned into an int and then formatted for
            // display.
            Context["Period"] = MonthCommon.FormatSimplePeriod(AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix()));
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject IsHaveJZSY()
        {
            return CheckOutDAL.IsHaveJZSY();
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool IntfIsNeedDo(int period)
        {
            return CheckOutDAL.IntfIsNeedDo(period);
        }

        [NeedSyncProxy]
        [WebMethod]
        public int CheckOut()
        {
            // Closes the month in mode "C" and returns the procedure's return value.
            return CheckOutDAL.CheckOut("C");
        }

        private bool isInit
        {
            get
            {
                // Despite the name, this is true only while iniover is not "1", that is, when the
                // opening close is still pending.
                return !GetSysValue("iniover").Equals("1");
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool HasNextAccountYear(int AYear)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_Gbl_MonthProc Where [Year] = @Year) 
                                    Select 1 
                                Else 
                                    Select 0";
                // Checks the year after the given one, so year N looks for T_Gbl_MonthProc rows of
                // year N + 1.
                dbHelper.AddParameter("@Year", AYear + 1);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
