/*
 * Web methods for the profit-and-loss carry-forward setup page. Each method is a stateless
 * wrapper: it checks the opening-close flag, or it delegates to BusinessManageDAL, BaseLocalData,
 * VoucherDAL or CommonFunc to save a carry-forward account pairing, list the pairings, test
 * whether a period is closed, look up account codes and names, and find a contrast account by
 * name.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class JZSYConfigService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 损益结转界面相关函数
        /// <summary>
        /// 判断期初是否已经结账
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool GetIsInit()
        {
            // Same check as the exchange gain/loss page: true while iniover is not "1".
            return (CommonFunc.GetSysValue("iniover") != "1");
        }
        [NeedSyncProxy]
        [WebMethod]
        public void SaveJZAType(string atypeId, string profitATypeId, int propertyId)
        {
            // Stores the link from atypeId to its profit account, together with propertyId,
            // through the DAL. No value comes back to the client.
            BusinessManageDAL.SaveJZAType(atypeId, profitATypeId, propertyId);
        }
        
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject P_CW_GetJZSYList()
        {
             // Returns the carry-forward list exactly as the DAL builds it.
             return  BusinessManageDAL.P_CW_GetJZSYList();
        }
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckPeriodIsCheckOut(int Period)
        {
            // Passes the period number unchanged to the DAL closing check.
            return BusinessManageDAL.CheckPeriodIsCheckOut(Period);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetATypeUserCode(string typeId)
        {
            // Reads the account's user code from BaseLocalData, not from the database directly.
            return BaseLocalData.GetAtypeUserCode(typeId);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetATypeFullName(string typeId)
        {
            return BaseLocalData.GetAtypeFullName(typeId);
        }
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckAtypeIsStock(string ptypeid)
        {
            // The parameter is named ptypeid, but it is passed to the account stock check as the
            // account id.
            return VoucherDAL.CheckAtypeIsStock(ptypeid);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetContrastAtypeId(string name)
        {
            // Looks up an account id by the given name through CommonFunc.
            return CommonFunc.GetContrastAtypeId(name);
        }
        #endregion


       
    }
   

}
