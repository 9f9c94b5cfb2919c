/*
 * Backs the cashier page, which lists vouchers for a date range and applies cashier actions to
 * them. Both web methods pass their arguments straight to the cashier data-access class. A
 * per-client setting for sorting by voucher type is read at start-up and written back by
 * SetSortVoucherType.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;
using IndustryTradeServer.FAManage.DAL;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class CashierService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["CurrentYear"] = CommonFunc.GetCurrentYear();
            
            // The setting defaults to "1" when nothing is stored. It is kept in PageParams and, on
            // the next line, turned into a bool for the page.
            PageParams["SortVoucherType"] = ConfigCommon.GetConfig("SortVoucherType", "1",  "Cashier", "ClientConfig");
            // Only the exact string "1" counts as true; any other stored value turns sorting off.
            Context["SortVoucherType"] = PageParams.GetValue<string>("SortVoucherType") == "1"  ;
        }

        [WebMethod, NeedSyncProxy]
        public  DataTable GetCashier(string startDate, String endDate, Int32 cashier, String summFlat,int ii_checkVoucherNo)
        {
            return DAL.BusinessManage.CashierDAL.GetCashier(startDate, endDate, cashier, summFlat, ii_checkVoucherNo);
        }

        [WebMethod, NeedSyncProxy]
        public HashObject Cashier(String mode,Int32 vchCode,String szCashier,String szMessage)
        {
            return DAL.BusinessManage.CashierDAL.Cashier(mode, vchCode, szCashier, szMessage);
        }
        [WebMethod, NeedSyncProxy]
        public void SetSortVoucherType(bool isSortVoucherType)
        {
            // The flag is written as "1" or "0", the same form Initialize reads back.
            ConfigCommon.SetConfig("SortVoucherType", isSortVoucherType ? "1" : "0", "Cashier", "ClientConfig");
        }
    }
}
