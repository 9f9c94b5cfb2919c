/*
 * Web service for the bill that writes off opening receivables and payables. It extends the base
 * bill loading to expose detail rows and whether the bill's unit is a client. It also replaces the
 * base next-bill list with the settlement bills linked to the bill, and reports whether a bill has
 * already been settled.
 */
using System;
using CommonServer.Bills;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using CommonServer;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.CAManage.Bills
{
    /// <summary>
    /// 应收应付款期初冲销WEB服务
    /// </summary>
    public class BillIniSettleService : BillParentService
    {
        #region 业务方法
        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region 覆盖基类方法


        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Only an opened bill is extended; otherwise the base result is returned unchanged.
            if (retBillData.openBill)
            {
                // The filter "1 = 1" matches every row, so details receives all of listData as a
                // DataRow array.
                retBillData.details = retBillData.listData.Select("1 = 1");
                // Reads btypeid from the first header row, so an opened bill must have at least
                // one ndxData row.
                String BtypeId = retBillData.ndxData.Rows[0]["btypeid"].ToString();
                String sql = @"if exists(Select 1 From Btype Where Typeid = @BtypeId and IsClient = 1) 
                                 Select 1 
                              Else 
                                 Select 0";
                dbHelper.AddParameter("@BtypeId", BtypeId);
                // IsClient is 1 when a Btype row with this id has IsClient = 1, and 0 otherwise.
                retBillData.retHash["IsClient"] = dbHelper.ExecuteIntSQL(sql);
            }
            return retBillData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Lists the bills that settled this bill from both APSettles and ARSettles. The AR
            // branch leaves out rows of the bill's own vchtype, and Group By drops rows that
            // appear in both branches. The result is ordered by type and then number, and it
            // replaces whatever the base call put in NextBill.
            String sql = @"Select Vchcode, Vchtype, Number, BillType From (
                                Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                                From DlyNdx n Inner Join APSettles ap On n.Vchcode = ap.SettleVchcode and n.Vchtype = ap.SettleVchtype
                                Where ap.Vchcode = @Vchcode and ap.Vchtype = @Vchtype
                                Union All
                                Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                                From DlyNdx n Inner Join ARSettles ar On n.Vchcode = ar.SettleVchcode and n.Vchtype = ar.SettleVchtype
                                Where ar.Vchcode = @Vchcode and ar.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                            ) as a
                            Group By Vchcode, Vchtype, Number, BillType
                            Order By Vchtype, Number";
            // The same command was handed to the base call, so its parameters are cleared before
            // @Vchcode and @Vchtype are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }
        #endregion

        #region 需要驱动的方法
        /// <summary>
        /// 该单据是否已经被应收应付冲销过
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool IsBillSettled(int Vchtype, int Vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", Vchtype);
                dbHelper.AddParameter("@vchcode", Vchcode);
                string sql = @"IF EXISTS(SELECT 1 FROM dbo.ARSettles WHERE Vchtype = @vchtype AND Vchcode = @vchcode) 
                                                OR EXISTS(SELECT 1 FROM dbo.APSettles WHERE Vchtype = @vchtype AND Vchcode = @vchcode) 
                                                SELECT 1 ELSE SELECT 0";
                // The result is 1 when either the AR or the AP settlement table references this
                // vchtype and vchcode pair.
                int isSettled = dbHelper.ExecuteIntSQL(sql);
                return isSettled == 1;
            }
        }

        #endregion
    }
}
