/*
 * Drives the profit-and-loss transfer page. Initialize puts the current period and the
 * YearProfit_ID contrast account into the context. Each web method passes straight to
 * BusinessManageDAL to list the accounts, set an account's selected flag, run the pre-check,
 * perform the transfer, or test whether a period is checked out.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 结转损益
    /// </summary>
    public class JZSYService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["curPeriod"] = CommonFunc.GetPeriod();
            Context["ProfitATypeId"] = CommonFunc.GetContrastAtypeId("YearProfit_ID");
        }
        
        /// <summary>
        /// 期初是否完成
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public bool GetIsInit()
        {
            // Returns true when iniover is anything other than "1", e.g. "0" or an empty value
            // both give true.
            return CommonFunc.GetSysValue("iniover") != "1";
        }

        /// <summary>
        /// 更新是否选择标志
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public void UpdateSelected(string atypeId, bool selected)
        {
            BusinessManageDAL.UpdateSelected(atypeId, selected);
        }
        /// <summary>
        /// 获取结转损益会计科目
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject P_CW_GetJZSYList()
        {
           return BusinessManageDAL.P_CW_GetJZSYList();
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject CheckJZSY()
        {
            return BusinessManageDAL.P_CW_CheckJZSY();
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject JZSYRun(int makeVoucher, IHashObject atypeList)
        {
            // The DAL takes the arguments in the reverse order: atypeList first, then makeVoucher.
            return BusinessManageDAL.P_CW_JZSYAtype01(atypeList,makeVoucher);
        }
        /// <summary>
        /// 检测当前会计期间是否结账
        /// </summary>
        [NeedSyncProxy, WebMethod]

        public bool CheckPeriodIsCheckOut(int Period)
        {
            return BusinessManageDAL.CheckPeriodIsCheckOut(Period);
        }
    }
}
