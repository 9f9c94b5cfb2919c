/*
 * Server side of the payment registration bill. Each web method converts the incoming hash into a
 * typed parameter object with FromHash, opens a database helper that is disposed when the call
 * returns, and delegates to the shared bill functions. Loading also gathers the type-1 detail rows
 * and the balance rows. Checking uses the payment-specific validator instead of a generic one.
 */
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa;

namespace CommonServer.Bills.BillsManage.CAManage
{
    /// <summary>
    /// 付款登记单管理类
    /// </summary>
    public class BillPayMentManageService : BillManageService
    {
        #region 初始化
        public override void Initialize()
        {
            #region  页面参数以及页面上下文信息的设置
            base.Initialize();
            #endregion
        }
        #endregion

        #region 单据管理所需的接口函数

        /// <summary>
        /// 装载单据数据
        /// </summary>
        /// <param name="loadParams">装载参数</param>
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams loadBillParams = new TBillLoadParams();
                loadBillParams.FromHash(loadParams);
                RetBillData retBillData = BillProcessFunc.LoadBillData(dbHelper, loadBillParams);
                // Any index row marks the bill as open. This line only ever sets openBill and
                // never clears it, so a true value already returned by BillProcessFunc stays.
                if (retBillData.ndxData.Rows.Count > 0)
                    retBillData.openBill = true;
                if (retBillData.openBill)
                {
                    //类型为1的才计算金额
                    retBillData.details = retBillData.listData.Select("usedtype = 1");
                    // The same helper is reused, so these two parameters are attached right before
                    // the balance procedure runs.
                    dbHelper.AddParameter("@VchCode", loadBillParams.VchCode);
                    dbHelper.AddParameter("@ApSettleType", loadBillParams.ApSettleType);
                    // Select("1 = 1") is an always-true filter that turns every row of the
                    // procedure result into a DataRow array.
                    retBillData.details2 = dbHelper.ExecuteProcedure("P_Bill_GetPayMentBalance").Select("1 = 1");
                    // The flag is recomputed from the two arrays. A bill that has an index row but
                    // no usedtype = 1 details and no balance rows comes back with openBill false.
                    retBillData.openBill = ((retBillData.details.Length > 0) || retBillData.details2.Length > 0);
                }
                return retBillData;
            }
        }

        /// <summary>
        /// 删除单据的函数,可以重载,默认情况下还是调用common接口中的deleteBill,所有类型的删除基本流程都是一样的
        /// 因此只需要提供类型就行,后期如果有什么需要重载的操作,可以用这种方式重载
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam deleteParam = new TBillProcessParam();
                deleteParam.FromHash(ABillParams);
                // Delete, audit and save share one pattern: the hash becomes a TBillProcessParam,
                // and the common bill function runs on a helper owned by this method.
                return BillProcessFunc.DeleteBill(dbHelper, deleteParam);
            }
        }
        /// <summary>
        /// 审核单据的函数,可以重载
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam auditingParam = new TBillProcessParam();
                auditingParam.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(dbHelper, auditingParam);
            }
        }
        /// <summary>
        /// 保存单据到数据库,提供参数去操作保存某种类型的单据,可以重载
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam saveParam = new TBillProcessParam();
                saveParam.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, saveParam);
            }
        }

        /// <summary>
        /// 在付款登记单进行保存之前,要确认其数据的正确性和有效性,比如这边要确认单据如果存在付款优惠活动,那么优惠金额不能大于
        /// 实际付款金额(实际付款金额+付款优惠金额),如果是现金付款,不能超出部门账户余额,如果是银行账户付款,则不能超出该账户的余额等等.
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam saveParam = new TBillProcessParam();
                saveParam.FromHash(ABillParams);
                // Only this validation step uses the payment-specific check, and its result hash
                // is returned as is.
                return BillCheckFunc.CheckBillPayMent(dbHelper, saveParam);
            }
        }
        #endregion
    }
}
