/*
 * Loads bill data for one bill type and narrows its detail rows to those with usedtype = 1. This
 * happens both when a bill is opened normally and when rows are pulled from another bill by their
 * DlyOrder numbers. LoadPrevNextBillDetail adds two linked-bill lists on top of the base result:
 * bills this one was built from, found through DlyOther, and stock bills built from this one,
 * found through DlyStock. LoadBuildData starts a new bill from a source bill, taking the header
 * from BillProcFactory and, as details, every row the building procedure returns.
 */
using System;
using System.Linq;
using CommonServer.Bills;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Bills;
using System.Web.UI.WebControls;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Bills
{
    /// <summary>
    /// 丢失单
    /// </summary>
    public class BillLoseService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// 加载单据数据
        /// </summary>
        /// <param name="dbHelper">数据库操作实例</param>
        /// <param name="FBillLoadParams">加载数据包含的信息</param>
        /// <returns>如果是打开单据则返回单据数据，否则返回一空的单据数据</returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base call fills listData. When the bill is being opened, details holds only the
            // listData rows with usedtype = 1; for a new bill, details stays as the base left it.
            RetBillData billData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (billData.openBill)
                billData.details = billData.listData.Select("usedtype = 1");
            return billData;
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            RetBillData billData = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            // Details are set only when a bill was opened and order numbers were given; in every
            // other case details is null. Example: dlyorders "3, 5" gives the filter usedtype = 1
            // and DlyOrder in (3,5).
            if (billData.openBill && !string.IsNullOrEmpty(dlyorders))
                billData.details = billData.listData.Select("usedtype = 1 and DlyOrder in (" + ToOrderList(dlyorders) + ")");
            else
                billData.details = null;
            return billData;
        }

        private static string ToOrderList(string dlyorders)
        {
            // Each comma-separated piece is trimmed, parsed as an int and written back, so "3, 07"
            // becomes "3,7". A piece that is empty or not a number makes int.Parse throw
            // FormatException before any filter is built.
            return string.Join(",", dlyorders.Split(',').Select(s => int.Parse(s.Trim()).ToString()).ToArray());
        }

        /// <summary>
        ///载入前一张后一张单据明细数据
        /// </summary>
        /// <param name="dbHelper">数据库操作实例</param>
        /// <param name="vchcode">单据内码</param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="retViewBill"><returns>前一张后一张单据数据</returns></param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // PrevBill lists the bills named as SourceVchcode/SourceVchtype on this bill's
            // DlyOther rows. Group By collapses repeats when several rows point at one source
            // bill, and BillType is always 0.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

            // NextBill lists the bills whose DlyStock rows name this bill as their source; the
            // match against DlyNdx uses Vchcode only.
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // Clearing the list before adding @Vchcode and @Vchtype again keeps the second query
            // from carrying two copies of each name if the first pair is still on the command.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }


        /// <summary>
        /// 根据来源单据加载生成单据的数据
        /// </summary>
        /// <param name="sourcevchvode">来源单据内码</param>
        /// <param name="sourcevchtype">来源单据类型</param>
        /// <param name="dvchtype">目标单据类型</param>
        /// <returns>返回单据数据</returns>
        [WebMethod]

        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData result = new RetBillData();
                // The header comes from the source bill. The details are every row
                // P_BuildBill_ToBillFactStockOutLib returns for it; the filter 1 = 1 is true for
                // each row, so Select just turns the table into a DataRow array.
                result.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);

                DataTable dtLoadNote = new DataTable();
                dtLoadNote = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                result.details = dtLoadNote.Select(" 1 = 1 ");
                return result;
            }
        }

        
    }

}
