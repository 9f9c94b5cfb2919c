/*
 * Serves the voucher search page. Initialize first copies the sort setting from client config into
 * PageParams, runs the search with those parameters, and puts the result table, manager, sort flag
 * and foreign-currency flag into Context. The web methods delete or reverse a voucher by its code
 * through VoucherDAL, save the sort setting back to the same config key, rerun the search, check a
 * function permission, and load header or detail rows for a set of voucher codes that are passed
 * as XML to stored procedures.
 */
namespace IndustryTradeServer.FAManage.BusinessManage
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using IndustryTradeServer.FAManage.Common;
    using IndustryTradeServer.FAManage.DAL.BusinessManage;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System.Data;
    using System.Runtime.CompilerServices;

    public class VoucherSearchService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The setting must be in PageParams before the search call, so that both the search
            // and the SortVoucherType flag below see it. "1" is the value SetSortVoucherType
            // writes for true.
            base.PageParams["SortVoucherType"] = ConfigCommon.GetConfig("SortVoucherNo", "1", "VoucherSearch", "ClientConfig");
            // VoucherSearchData also writes lReturn into PageParams as a side effect, because the
            // same object is passed in.
            base.Context["dataSource"] = this.VoucherSearchData((HashObject) base.PageParams);
            base.Context["Manager"] = CommonFunc.GetManager();
            base.Context["SortVoucherType"] = base.PageParams.GetValue<string>("SortVoucherType") == "1";
            base.Context["ForeignInUse"] = base.PageParams.GetValue<bool>("ForeignInUse", false);
        }


        [WebMethod, NeedSyncProxy]
        public IHashObject DeleteVoucher(int vchcode)
        {
            return VoucherDAL.VoucherCreateDlyAgain(vchcode, 0);
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject RedVoucher(int vchcode)
        {
            return VoucherDAL.VoucherChargeOff(vchcode);
        }

        [NeedSyncProxy, WebMethod]
        public void SetSortVoucherType(bool isSortVoucherType)
        {
            ConfigCommon.SetConfig("SortVoucherNo", isSortVoucherType ? "1" : "0", "VoucherSearch", "ClientConfig");
        }

        [WebMethod, NeedSyncProxy]
        public DataTable VoucherSearchData(HashObject param)
        {
            int lReturn;
            DataTable table = FinanceReportProc.VoucherSearch(param, out lReturn);
            // The procedure's out value is stored in the param object, so a caller that keeps that
            // object, as Initialize does with PageParams, can read it after the call.
            param["lReturn"] = lReturn;
            return table;
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }
        [WebMethod, NeedSyncProxy]
        public DataTable P_CW_LoadAllDlyndx(string vchcodeXml)
        {
            // The using block disposes the helper once the procedure has returned its table.
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@VchcodeXml", vchcodeXml);
                return helper.ExecuteProcedure("P_CW_LoadAllDlyndx");
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable P_CW_LoadAllDly(string vchcodeXml)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@VchcodeXml", vchcodeXml);
                return helper.ExecuteProcedure("P_CW_LoadAllDly");
            }
        }
    }
}
