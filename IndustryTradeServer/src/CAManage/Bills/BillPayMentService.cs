/*
 * Serves the payment bill. It extends the shared bill loader so that a loaded payment also carries
 * its balance rows and the list of documents it settles against. Web methods fetch balance rows
 * for a BtypeId, return the default and AP account ids, and read or write the UnSettledTotalIntoAP
 * client setting.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using CommonServer.Bills;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.CAManage.Bills
{
    public class BillPayMentService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData billData = base.LoadBillData(dbHelper, FBillLoadParams);
            // A header row alone marks the bill open before its details are checked.
            if (billData.ndxData.Rows.Count > 0) billData.openBill = true;
            if (billData.openBill)
            {
                // Rows with usedtype 1 form the first detail set. Select with "1 = 1" below
                // returns every row of the procedure's result as an array.
                billData.details = billData.listData.Select("usedtype = 1");
                dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                dbHelper.AddParameter("@ApSettleType", FBillLoadParams.ApSettleType);
                // Drafts read balances from the draft procedure and posted bills from the regular
                // one; both receive the same two parameters.
                if (!FBillLoadParams.Draft)
                    billData.details2 = dbHelper.ExecuteProcedure("P_Bill_GetPayMentBalance").Select("1 = 1");
                else
                    billData.details2 = dbHelper.ExecuteProcedure("P_Bill_GetPayMentBalanceDraft").Select("1 = 1");
                // The bill stays open only if at least one detail set has rows, so a header with
                // no rows of either kind is reported as not open.
                billData.openBill = billData.details.Length > 0 || billData.details2.Length > 0;
            }
            return billData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Collects each document, from both DlyNdx and DlyNdxArApIni, that has an APSettles
            // row pointing at this bill. Grouping removes duplicates when several settle rows name
            // the same document, and the result replaces the PrevBill that the base set.
            string sql = @"Select Vchcode, Vchtype, Number, BillType From (
                             Select Vchcode, Vchtype, Number, CancelType as BillType From DlyNdx
                             Where exists(Select 1 From APSettles Where Vchcode = DlyNdx.Vchcode and Vchtype = DlyNdx.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                             Union All 
                             Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdxArApIni
                             Where exists(Select 1 From APSettles Where Vchcode = DlyNdxArApIni.Vchcode and Vchtype = DlyNdxArApIni.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number, BillType
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
        }

        [WebMethod]
        public DataTable LoadBtypeData(IHashObject bananceParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillBalanceParams balanceParams = new TBillBalanceParams();
                balanceParams.FromHash(bananceParams);
                // Calls the same procedure as LoadBillData, but in "Settle" mode with the operator
                // id and with BtypeId, PtypeId, date-range and MtypeId filters.
                dbHelper.AddParameter("@cMode", "Settle");
                dbHelper.AddParameter("@VchCode", balanceParams.VchCode);
                dbHelper.AddParameter("@ApSettleType", balanceParams.ApSettleType);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", balanceParams.BtypeId);
                dbHelper.AddParameter("@PtypeId", balanceParams.PtypeId);
                dbHelper.AddParameter("@BeginDate", balanceParams.BeginDate);
                dbHelper.AddParameter("@EndDate", balanceParams.EndDate);
                dbHelper.AddParameter("@MtypeId", balanceParams.MtypeId);
                return dbHelper.ExecuteProcedure("P_Bill_GetPayMentBalance");
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetDefaultAtypeId()
        {
            return CommonFunc.GetATypeId(41);
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetAPAtypeid()
        {
            IHashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both ids are read from t_cw_SubjectContrast by their ProjectNameEN key and
                // returned as strings under "preAP" and "AP".
                result["preAP"] = dbHelper.ExecuteScalerSQL("Select AtypeID From t_cw_SubjectContrast Where ProjectNameEN = 'PRE_AP_ID'").ToString();
                result["AP"] = dbHelper.ExecuteScalerSQL("Select AtypeID From t_cw_SubjectContrast Where ProjectNameEN = 'AP_ID'").ToString();
            }
            return result;
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool GetUnSettledTotalIntoAP()
        {
            // Returns true only when the value read is "1"; SetUnSettledTotalIntoAP writes "1" or
            // "0" under the same key, section and group.
            return ConfigCommon.GetConfig("UnSettledTotalIntoAP", "1", "BillPayMent", "ClientConfig") == "1";
        }

        [WebMethod]
        [NeedSyncProxy]
        public void SetUnSettledTotalIntoAP(bool isIntoAP)
        {
            ConfigCommon.SetConfig("UnSettledTotalIntoAP", isIntoAP ? "1" : "0", "BillPayMent", "ClientConfig");
        }
    }
}
