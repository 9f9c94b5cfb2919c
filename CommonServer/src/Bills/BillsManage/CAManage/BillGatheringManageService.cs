/*
 * Backs the server side of a bill page. Each web method opens its own DbHelper and converts the
 * incoming hash with FromHash into TBillLoadParams or TBillProcessParam. It then delegates to
 * BillProcessFunc, or to BillCheckFunc.CheckBillGathering for checks. LoadBillData also takes
 * balance rows from P_Bill_GetGatheringBalance as a second detail set.
 */
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.CAManage
{
    public class BillGatheringManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }


        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillLoadParams();
                param.FromHash(loadParams);

                var data = BillProcessFunc.LoadBillData(db, param);
                // openBill is forced to true whenever ndxData has rows. When it has none, the
                // value from BillProcessFunc is kept.
                if(data.ndxData.Rows.Count>0) data.openBill = true;
                if (data.openBill)
                {
                    // DataTable.Select returns an array of the DataRows whose usedtype is 1.
                    data.details = data.listData.Select("usedtype = 1");
                    db.AddParameter("@VchCode", param.VchCode);
		            db.AddParameter("@ArSettleType", param.ArSettleType);
                    // The filter "1 = 1" keeps every row of the procedure's table as a DataRow
                    // array. The procedure is run with the VchCode and ArSettleType parameters
                    // added above.
                    data.details2 =db.ExecuteProcedure("P_Bill_GetGatheringBalance").Select("1 = 1");
                    
                    // Example: index rows exist, but no detail row has usedtype 1 and the
                    // procedure returns no rows. Both arrays are then empty, so openBill becomes
                    // false again.
                    data.openBill = data.details.Length > 0 || data.details2.Length >0  ;
                }
                
                return data;
            }
        }


        #region 增、改、删、查 单据

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The DbHelper is disposed when the using block ends, so each call works on its
                // own connection helper.
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(db, param);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(db, param);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(db, param);
            }
        }
        #endregion

        /// <summary>
        /// 检查是否能操作单据
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                // Checks go to the gathering-specific routine in BillCheckFunc.
                return BillCheckFunc.CheckBillGathering(db, param);
            }
        }
    }
}
