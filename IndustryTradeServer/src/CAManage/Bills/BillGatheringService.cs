/*
 * Web service for the VchType.BillGathering bill page, built on BillParentService. Bill loading is
 * extended with two detail sets: list rows with usedtype 1, and balance rows from a stored
 * procedure, with separate draft and posted variants. PrevBill is replaced by the bills that
 * ARSettles links to this one as the settling voucher. Further web methods load balance rows for
 * the chosen filters, read the AR and pre-AR account ids, and get or set the UnSettledTotalIntoAR
 * client setting.
 */
using System;
using System.Data;
using System.Web;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.CAManage.Bills
{
    public class BillGatheringService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["gridatypeid"] = CommonFunc.GetATypeId(Convert.ToInt32(VchType.BillGathering));
        }
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData result = base.LoadBillData(dbHelper, FBillLoadParams);
            // A bill with any index rows counts as opened, whatever the base method decided.
            if (result.ndxData.Rows.Count > 0) result.openBill = true;
            if (result.openBill)
            {
                // DataTable.Select returns the matching list rows as a DataRow array.
                result.details = result.listData.Select("usedtype = 1");

                // These parameters sit on the shared dbHelper until the procedure call below
                // consumes them.
                dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                dbHelper.AddParameter("@ArSettleType", FBillLoadParams.ArSettleType);
                // Drafts read the draft procedure and posted bills the regular one. Select("1 =
                // 1") turns every returned row into an array.
                if (!FBillLoadParams.Draft)
                    result.details2 = dbHelper.ExecuteProcedure("P_Bill_GetGatheringBalance").Select("1 = 1");
                else
                    result.details2 = dbHelper.ExecuteProcedure("P_Bill_GetGatheringBalanceDraft").Select("1 = 1");

                // The final flag depends only on the two arrays. For example, index rows present
                // but both arrays empty gives false.
                result.openBill = result.details.Length > 0 || result.details2.Length > 0;
            }
            return result;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // The query returns the distinct bills from DlyNdx and DlyNdxArApIni that have an
            // ARSettles row naming this bill as SettleVchcode/SettleVchtype. DlyNdxArApIni rows
            // report BillType 0, and DlyNdx rows report their CancelType. Results are ordered by
            // Vchtype, then Number.
            string sql = @"Select Vchcode, Vchtype, Number, BillType From (
                             Select Vchcode, Vchtype, Number, CancelType as BillType From DlyNdx
                             Where exists(Select 1 From ARSettles Where Vchcode = DlyNdx.Vchcode and Vchtype = DlyNdx.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                             Union All 
                             Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdxArApIni
                             Where exists(Select 1 From ARSettles Where Vchcode = DlyNdxArApIni.Vchcode and Vchtype = DlyNdxArApIni.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number, BillType
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // This replaces whatever PrevBill the base method set.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
        }

        [WebMethod]
        public DataTable LoadBtypeData(IHashObject bananceParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillBalanceParams blanceParams = new TBillBalanceParams();
                // The client hash is copied into a typed parameter object before its fields are
                // bound.
                blanceParams.FromHash(bananceParams);

                // This calls the same procedure LoadBillData uses, but adds @cMode "Settle", the
                // operator and the filter fields to @VchCode and @ArSettleType.
                dbHelper.AddParameter("@cMode", "Settle");
                dbHelper.AddParameter("@VchCode", blanceParams.VchCode);
                dbHelper.AddParameter("@ArSettleType", blanceParams.ArSettleType);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", blanceParams.BtypeId);
                dbHelper.AddParameter("@PtypeId", blanceParams.PtypeId);
                dbHelper.AddParameter("@BeginDate", blanceParams.BeginDate);
                dbHelper.AddParameter("@EndDate", blanceParams.EndDate);
                dbHelper.AddParameter("@MtypeId", blanceParams.MtypeId);
                return dbHelper.ExecuteProcedure("P_Bill_GetGatheringBalance");
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetDefaultAtypeId()
        {
            // Returns the same value Initialize stores in Context["gridatypeid"].
            return CommonFunc.GetATypeId(Convert.ToInt32(VchType.BillGathering));
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetARAtypeid()
        {
            IHashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Each entry is the AtypeID row of t_cw_SubjectContrast for the given
                // ProjectNameEN, converted with ToString.
                result["preAR"] = dbHelper.ExecuteScalerSQL("Select AtypeID From t_cw_SubjectContrast Where ProjectNameEN = 'PRE_AR_ID'").ToString();
                result["AR"] = dbHelper.ExecuteScalerSQL("Select AtypeID From t_cw_SubjectContrast Where ProjectNameEN = 'AR_ID'").ToString();
            }

            return result;
        }

        [WebMethod, NeedSyncProxy]
        public bool GetUnSettledTotalIntoAR()
        {
            // The result is true only when the value read equals "1".
            return ConfigCommon.GetConfig("UnSettledTotalIntoAR", "1", "BillGathering", "ClientConfig") == "1";
        }

        [WebMethod, NeedSyncProxy]
        public void SetUnSettledTotalIntoAR(bool isIntoAR)
        {
            // The flag is stored as "1" or "0", the form GetUnSettledTotalIntoAR compares against.
            ConfigCommon.SetConfig("UnSettledTotalIntoAR", isIntoAR ? "1" : "0", "BillGathering", "ClientConfig");
        }
    }
}
