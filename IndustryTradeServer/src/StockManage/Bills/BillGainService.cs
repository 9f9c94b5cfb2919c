/*
 * Bill service for a stock bill type built on BillParentService. When a bill is open, loading
 * keeps only detail rows with usedtype = 1. LoadOtherBill further narrows those rows to the
 * DlyOrder numbers the caller selected. LoadBuildData builds header and detail rows from a source
 * bill through BillProcFactory. The previous and next bill lists in the view are replaced with
 * bills linked through DlyOther and DlyStock.
 */
using System;
using System.Data;
using System.Globalization;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using CommonServer.Bills;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.StockManage.Bills
{
    public class BillGainService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();            
        }

        /// <summary>
        /// 重载加载单据订单的方法
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="FBillLoadParams"></param>
        /// <returns></returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base method loads everything first. When openBill is true, details are replaced
            // by the listData rows with usedtype = 1; otherwise the base details are kept.
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retBillData.openBill)
                retBillData.details = retBillData.listData.Select("usedtype = 1");

            return retBillData;
        }

        /// <summary>
        /// 加载其它已保存过的单据，查看该单据是否已经生成过其它单据
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            RetBillData bill = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);

            // Details become null when the bill is not open or no DlyOrder list was given. Callers
            // must handle a null details array.
            if (bill.openBill && !string.IsNullOrEmpty(dlyorders))
                bill.details = bill.listData.Select("usedtype = 1 and DlyOrder in (" + ToDlyOrderList(dlyorders) + ")");
            else
                bill.details = null;

            return bill;
        }

        private static string ToDlyOrderList(string dlyorders)
        {
            // Splits on commas, trims each part, parses it as a long, and writes it back in
            // invariant culture. For example, " 12, 7" becomes "12,7". An empty or non-numeric
            // part makes long.Parse throw FormatException, and a value beyond the long range
            // throws OverflowException.
            string[] parts = dlyorders.Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = long.Parse(parts[i].Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            return string.Join(",", parts);
        }

        /// <summary>
        /// 生成单据体数据
        /// </summary>
        /// <param name="sourcevchvode"></param>
        /// <param name="sourcevchtype"></param>
        /// <param name="dvchtype"></param>
        /// <returns></returns>
        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();

                // Header data comes from the source bill's code and type.
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);

                DataTable details = new DataTable();
                //配件库存单生成配件领料单逻辑
                details = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);

                // The always-true filter returns every row of the built table as a DataRow array,
                // which is the form RetBillData.details uses.
                retBillData.details = details.Select(" 1 = 1 ");

                return retBillData;
            }
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base runs first, so the PrevBill and NextBill assignments below replace whatever
            // the base set in those two properties.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            //能查询到前面的单据
            string strSQL = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            // The previous-bill query finds DlyNdx rows that DlyOther records as the source of
            // this bill, with BillType fixed at 0.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            retViewBill.PrevBill = dbHelper.ExecuteSQL(strSQL);

            //能查询到后面的单据
            strSQL = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";

            // The same helper is reused, so the parameters from the first query are cleared before
            // the same names are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            // The next-bill query lists DlyNdx bills whose DlyStock rows name this bill as their
            // source. The match back to DlyNdx uses Vchcode only.
            retViewBill.NextBill = dbHelper.ExecuteSQL(strSQL);
        }
    }
}
