/*
 * Handles the sale offer bill on top of the common bill service. It narrows the loaded details,
 * lists the sale orders pushed from an offer, and lets a user mark an offer finished or undo that.
 * It also supplies the check and data for pushing an offer into a sale order. CheckBillBuild
 * reports failure by throwing, so a caller runs it before LoadBuildData.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Bills
{
    /// <summary>
    /// 单据: 销售报价单 
    /// </summary>
    public class BillSaleOfferService : BillParentService
    {
        #region Initialize

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region LoadData

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retBill = base.LoadBillData(dbHelper, FBillLoadParams);

            // Only for an opened bill, details are replaced by the listData rows where usedtype =
            // 1. Otherwise the base details stay unchanged.
            if (retBill.openBill)
                retBill.details = retBill.listData.Select("usedtype = 1");

            return retBill;
        }

        /// <summary>
        /// 单据内容和前后单据(通过销售报价单下达销售订单)
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            //读取下推的下一张单据的单据类型，用于查看单据方式
            String SQL = @"Select Vchcode, Vchtype, Number, 0 as BillType
                            From DlyNdxOrder Where exists(Select 1 From BakDlyOrder Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdxOrder.Vchcode)
                            Group By Vchcode, Vchtype, Number
                            Order By Vchtype, Number";
            // Clears any parameters already on the shared command so that only these two are
            // bound.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            retViewBill.NextBill = dbHelper.ExecuteSQL(SQL);
        }

        /// <summary>
        /// 判断单据是否完成
        /// </summary>
        /// <param name="vchcode">单据号</param>
        /// <param name="type">要进行的操作类型,1表示完成,2表示撤销完成</param>
        /// <returns>返回结果及单据时间戳</returns>
        [WebMethod]
        public DefaultRetData UserFinishBill(int vchcode, int type)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BillProcFactory proc = new BillProcFactory(dbHelper);
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@Custom1", type);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // The procedure reads the three bound parameters. A negative retCode is passed to
                // CheckError with the procedure's message.
                DefaultRetData retdata = proc.P_XunJia_UserFinishBill();
                CommonFunc.CheckError(retdata.retCode < 0, retdata.errMessage);
                // The operation is logged only when the procedure succeeded. Any type other than 1
                // is logged as "UnOver".
                if (retdata.retCode >= 0)
                {
                    if (type == 1)
                        CommonFunc.OperationLog(dbHelper, "Over", 142, vchcode);
                    else
                        CommonFunc.OperationLog(dbHelper, "UnOver", 142, vchcode);
                }
                String SQL = "Select CAST(pubufts AS INT) AS TimeStamp from T_XunJia_DlyNdx where VchCode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                // Returns the bill's pubufts value, cast to int, under the key "timestamp".
                retdata.rethash["timestamp"] = dbHelper.ExecuteIntSQL(SQL);
                // retCode is set to 0 before returning, replacing whatever non-negative code the
                // procedure gave.
                retdata.retCode = 0;
                return retdata;
            }
        }
        #endregion

        #region 下推
        /// <summary>
        /// 检查是否有下推单的权限
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void CheckBillBuild(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The permission for bill function 151 is checked before any database query.
                if(!CommonFunc.GetLimit(GlobalStaticParams.GetBillFunctionNo(151)))
                    throw new Exception("你没有销售订单的权限,不能下达销售订单。");

                // Yields 1 when the offer's index row still exists and 0 when it does not.
                String SQL = @"if exists(select 1 from T_XunJia_DlyNdx Where VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                if(dbHelper.ExecuteIntSQL(SQL) == 0)
                    throw new Exception("单据已经被删除或反审核，不能下达销售订单。");
            }
        }

        /// <summary>
        /// 加载下推的数据
        /// </summary>
        /// <param name="vchcode">单据内码</param>
        [WebMethod]
        public RetBillData LoadBuildData(int vchcode)
        {
            // Header data is loaded for bill type 143, and the details come from the push
            // procedure. Select(" 1 = 1") returns every row as an array.
            return new RetBillData
            {
                ndxData = BillProcFactory.LoadBuildNdxData(vchcode, 143),
                details = BillProcFactory.P_BuildBill_BillSaleOfferToBillSaleOrder(vchcode).Select(" 1 = 1"),
            };
        }

        #endregion
    }
}
