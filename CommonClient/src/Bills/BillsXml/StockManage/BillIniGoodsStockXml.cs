/*
 * Builds the XML strings used to save, change or delete an opening-quantity goods bill: FDetailXml
 * holds one Record per bill row with every row field, and FStockXml holds signed stock quantities
 * per stock key (goods, warehouse, batch, production date and four custom fields). FormatDetailXml
 * runs the base version first, then sends supplementary execution and unmodified bills to
 * FormatNewXml, which writes each row's full quantity, and modified bills to FormatModifyXml,
 * which matches rows against FBackBillData by dlyorder and writes only the changes.
 * FormatDeleteXml writes each row's quantity negated. All three build the text by hand with
 * StringBuilder and ReplaceSpecialChar.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using System.Windows.Browser;
using System.Text;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// 期初数量
    /// 用于处理期初商品（增、改、删）
    /// </summary>
    public class BillIniGoodsStockXml : BillBaseXml
    {
        #region " Construct functions..."

        /// <summary>
        /// Only forwards the voucher type to BillBaseXml; this class keeps no state of its own and
        /// works through the base fields FDetailXml, FStockXml, FBackBillData, FBillProcessType and
        /// BillState.
        /// </summary>
        public BillIniGoodsStockXml(int AVchType)
            : base(AVchType)
        {
        }

        #endregion

        #region " Private functions..."

        /// <summary>
        /// 格式化新建期初数量XML
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // Two documents are built in the same pass: lDetail gets every field of each row,
            // lStock gets just the stock key and quantities of the same row, so both list the rows
            // in the same order.
            StringBuilder lDetail = new StringBuilder();
            StringBuilder lStock = new StringBuilder();
            // Both roots are opened before the loop, so an empty Details list still yields the
            // well-formed "<Root></Root>" for each string.
            lDetail.Append("<Root>");
            lStock.Append("<Root>");
            // Each row gives exactly one detail Record and one stock Record; no row is skipped and
            // no quantity is compared with anything, so the stock record carries the full
            // quantity.
            foreach (BillDetail BillDetail in ABillData.Details)
            {
                // The trailing space after Record and the space passed as the last argument of
                // every ReplaceSpecialChar call keep attributes apart, giving text like <Record
                // RowNo="1" Vchcode="5" ... ReFill="0" />.
                lDetail.Append("<Record ");
                // The format pattern puts the value inside double quotes as {0} and the separating
                // space as {1}; the bill-level values (vchcode, vchtype, date, period, btypeid,
                // etypeid, projectid, etypeid2) are repeated on every row's Record.
                lDetail.Append(ReplaceSpecialChar(@"RowNo=""{0}""{1}", BillDetail.rowNo, " "));
                lDetail.Append(ReplaceSpecialChar(@"Vchcode=""{0}""{1}", ABillData.vchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"Vchtype=""{0}""{1}", ABillData.vchtype, " "));
                // The bill date is written as yyyy-MM-dd, so 5 March 2024 becomes
                // Date="2024-03-05", with no time part.
                lDetail.Append(ReplaceSpecialChar(@"Date=""{0}""{1}", ABillData.billdate.ToString(@"yyyy-MM-dd"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Period=""{0}""{1}", ABillData.period, " "));
                lDetail.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ETypeID=""{0}""{1}", ABillData.etypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", BillDetail.ktypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"KTypeID2=""{0}""{1}", BillDetail.ktypeid2, " "));
                lDetail.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", BillDetail.ptypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ProjectID=""{0}""{1}", ABillData.projectid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ETypeID2=""{0}""{1}", ABillData.etypeid2, " "));
                lDetail.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", BillDetail.blockno, " "));
                lDetail.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", BillDetail.prodate, " "));
                lDetail.Append(ReplaceSpecialChar(@"CostMode=""{0}""{1}", BillDetail.costmode, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchcode=""{0}""{1}", BillDetail.sourcevchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchtype=""{0}""{1}", BillDetail.sourcevchtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceDlyorder=""{0}""{1}", BillDetail.sourcedlyorder, " "));
                lDetail.Append(ReplaceSpecialChar(@"Unit=""{0}""{1}", BillDetail.unit, " "));
                lDetail.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", BillDetail.qty, " "));
                // Prices are fixed to six decimals, so 12.5 is written as "12.500000"; totals and
                // quantities just below use the default ToString of their type.
                lDetail.Append(ReplaceSpecialChar(@"Price=""{0}""{1}", BillDetail.price.ToString(@"0.000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Total=""{0}""{1}", BillDetail.total, " "));
                lDetail.Append(ReplaceSpecialChar(@"Discount=""{0}""{1}", BillDetail.discount, " "));
                lDetail.Append(ReplaceSpecialChar(@"DiscountPrice=""{0}""{1}", BillDetail.discountprice.ToString(@"0.000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"DiscountTotal=""{0}""{1}", BillDetail.discounttotal, " "));
                lDetail.Append(ReplaceSpecialChar(@"Tax=""{0}""{1}", BillDetail.tax, " "));
                lDetail.Append(ReplaceSpecialChar(@"TaxPrice=""{0}""{1}", BillDetail.taxprice.ToString(@"0.000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"TaxTotal=""{0}""{1}", BillDetail.taxtotal, " "));
                lDetail.Append(ReplaceSpecialChar(@"Tax_Total=""{0}""{1}", BillDetail.tax_total, " "));
                lDetail.Append(ReplaceSpecialChar(@"Qty2=""{0}""{1}", BillDetail.qty2, " "));
                lDetail.Append(ReplaceSpecialChar(@"InvoceTotal=""{0}""{1}", BillDetail.invoicetotal, " "));
                lDetail.Append(ReplaceSpecialChar(@"Comment=""{0}""{1}", BillDetail.comment, " "));
                lDetail.Append(ReplaceSpecialChar(@"UsedType=""{0}""{1}", BillDetail.usedtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"Pdetail=""{0}""{1}", BillDetail.pdetail, " "));
                // The row's ftypeid, stypeid, c3typeid and c4typeid go out as UserDefined01 to
                // UserDefined04 here, and as Custom1 to Custom4 in the stock Record.
                lDetail.Append(ReplaceSpecialChar(@"UserDefined01=""{0}""{1}", BillDetail.ftypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined02=""{0}""{1}", BillDetail.stypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined03=""{0}""{1}", BillDetail.c3typeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined04=""{0}""{1}", BillDetail.c4typeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", BillDetail.qtyother, " "));
                lDetail.Append(ReplaceSpecialChar(@"WTypeID=""{0}""{1}", BillDetail.wtypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"Dlyorder=""{0}""{1}", BillDetail.dlyorder, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom01=""{0}""{1}", BillDetail.freedom01, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom02=""{0}""{1}", BillDetail.freedom02, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom03=""{0}""{1}", BillDetail.freedom03, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom04=""{0}""{1}", BillDetail.freedom04, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom05=""{0}""{1}", BillDetail.freedom05, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom06=""{0}""{1}", BillDetail.freedom06, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom07=""{0}""{1}", BillDetail.freedom07, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom08=""{0}""{1}", BillDetail.freedom08, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom09=""{0}""{1}", BillDetail.freedom09, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom10=""{0}""{1}", BillDetail.freedom10, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom11=""{0}""{1}", BillDetail.freedom11, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom12=""{0}""{1}", BillDetail.freedom12, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom13=""{0}""{1}", BillDetail.freedom13, " "));
                // Freedom14 to Freedom16 are written with eight decimals, so 0.25 becomes
                // "0.25000000", while Freedom01 to Freedom13 use default formatting.
                lDetail.Append(ReplaceSpecialChar(@"Freedom14=""{0}""{1}", BillDetail.freedom14.ToString("0.00000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom15=""{0}""{1}", BillDetail.freedom15.ToString("0.00000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom16=""{0}""{1}", BillDetail.freedom16.ToString("0.00000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"FreeDomDateDif=""{0}""{1}", BillDetail.freedomdatedif, " "));
                lDetail.Append(ReplaceSpecialChar(@"InNumber=""{0}""{1}", BillDetail.innumber, " "));
                lDetail.Append(ReplaceSpecialChar(@"InVchcode=""{0}""{1}", BillDetail.invchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"InVchtype=""{0}""{1}", BillDetail.invchtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"InDlyorder=""{0}""{1}", BillDetail.indlyorder, " "));
                lDetail.Append(ReplaceSpecialChar(@"OfferQty=""{0}""{1}", BillDetail.offerqty, " "));
                lDetail.Append(ReplaceSpecialChar(@"RequireDate=""{0}""{1}", BillDetail.requiredate, " "));
                lDetail.Append(ReplaceSpecialChar(@"WorkHour=""{0}""{1}", BillDetail.workhour, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchCode2=""{0}""{1}", BillDetail.sourcevchcode2, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchType2=""{0}""{1}", BillDetail.sourcevchtype2, " "));
                lDetail.Append(ReplaceSpecialChar(@"WorkGroupId=""{0}""{1}", BillDetail.workgroupid, " "));
                lDetail.Append(ReplaceSpecialChar(@"WorkPlanVchCode=""{0}""{1}", BillDetail.workplanvchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"FinishDate=""{0}""{1}", BillDetail.finishdate, " "));
                lDetail.Append(ReplaceSpecialChar(@"Leveal=""{0}""{1}", BillDetail.leveal, " "));
                lDetail.Append(ReplaceSpecialChar(@"ProcessTypeID=""{0}""{1}", BillDetail.processtypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"NextProcessTypeID=""{0}""{1}", BillDetail.nextprocesstypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ComPact=""{0}""{1}", BillDetail.compact, " "));
                lDetail.Append(ReplaceSpecialChar(@"CurrentStep=""{0}""{1}", BillDetail.currentstep, " "));
                lDetail.Append(ReplaceSpecialChar(@"AllSteps=""{0}""{1}", BillDetail.allsteps, " "));
                lDetail.Append(ReplaceSpecialChar(@"DateBegin=""{0}""{1}", BillDetail.datebegin, " "));
                lDetail.Append(ReplaceSpecialChar(@"TimeStamp=""{0}""{1}", BillDetail.timestamp, " "));
                lDetail.Append(ReplaceSpecialChar(@"FixId=""{0}""{1}", BillDetail.fixid, " "));
                lDetail.Append(ReplaceSpecialChar(@"BomType=""{0}""{1}", BillDetail.bomtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"ReFill=""{0}""{1}", BillDetail.refill, " "));
                // Self-closing tag; the last attribute keeps its trailing space before "/>".
                lDetail.Append(@"/>");

                // Stock Record for the same row: the eight key fields plus Qty and QtyOther at
                // their full, positive row values.
                lStock.Append("<Record ");
                lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", BillDetail.ptypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", BillDetail.ktypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", BillDetail.blockno, " "));
                lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", BillDetail.prodate, " "));
                // Custom1 to Custom4 carry the same four values that the detail Record wrote as
                // UserDefined01 to UserDefined04.
                lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", BillDetail.ftypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", BillDetail.stypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", BillDetail.c3typeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", BillDetail.c4typeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", BillDetail.qty, " "));
                lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", BillDetail.qtyother, " "));
                lStock.Append(@"/>");
            }
            // Roots are closed only after the loop, once every row has been appended.
            lDetail.Append("</Root>");
            lStock.Append("</Root>");
            // Both fields are always overwritten here, unlike FormatModifyXml, which can leave
            // FStockXml as it was.
            FDetailXml = lDetail.ToString();
            FStockXml = lStock.ToString();
        }

        /// <summary>
        /// 格式化修改期初数量XML
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // Works out stock changes for an edited bill by pairing each current row with the
            // stored row of the same dlyorder in FBackBillData; the detail XML is still rebuilt in
            // full for every current row.
            StringBuilder lDetail = new StringBuilder();
            StringBuilder lStock = new StringBuilder();
            // Set whenever any stock Record is appended; at the end it decides whether FStockXml
            // is replaced.
            Boolean isNeedChangeStock = false;
            lDetail.Append("<Root>");
            lStock.Append("<Root>");
            // Called before any matching; the loops below read FBackBillData.Details and its
            // compared flags, treating compared == 1 as already paired.
            ReSetBackBillData();
            // For each current row: write the full detail Record, then add stock records for new
            // rows, rows whose stock key changed, or rows with the same key.
            foreach (BillDetail CurBillDetail in ABillData.Details)
            {
                #region " 拼接明细"

                // Same attribute list and formatting as in FormatNewXml, so the two methods must
                // be kept in step when a field is added.
                lDetail.Append("<Record ");
                lDetail.Append(ReplaceSpecialChar(@"RowNo=""{0}""{1}", CurBillDetail.rowNo, " "));
                lDetail.Append(ReplaceSpecialChar(@"Vchcode=""{0}""{1}", ABillData.vchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"Vchtype=""{0}""{1}", ABillData.vchtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"Date=""{0}""{1}", ABillData.billdate.ToString(@"yyyy-MM-dd"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Period=""{0}""{1}", ABillData.period, " "));
                lDetail.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ETypeID=""{0}""{1}", ABillData.etypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", CurBillDetail.ktypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"KTypeID2=""{0}""{1}", CurBillDetail.ktypeid2, " "));
                lDetail.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", CurBillDetail.ptypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ProjectID=""{0}""{1}", ABillData.projectid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ETypeID2=""{0}""{1}", ABillData.etypeid2, " "));
                lDetail.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", CurBillDetail.blockno, " "));
                lDetail.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", CurBillDetail.prodate, " "));
                lDetail.Append(ReplaceSpecialChar(@"CostMode=""{0}""{1}", CurBillDetail.costmode, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchcode=""{0}""{1}", CurBillDetail.sourcevchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchtype=""{0}""{1}", CurBillDetail.sourcevchtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceDlyorder=""{0}""{1}", CurBillDetail.sourcedlyorder, " "));
                lDetail.Append(ReplaceSpecialChar(@"Unit=""{0}""{1}", CurBillDetail.unit, " "));
                lDetail.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", CurBillDetail.qty, " "));
                lDetail.Append(ReplaceSpecialChar(@"Price=""{0}""{1}", CurBillDetail.price.ToString(@"0.000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Total=""{0}""{1}", CurBillDetail.total, " "));
                lDetail.Append(ReplaceSpecialChar(@"Discount=""{0}""{1}", CurBillDetail.discount, " "));
                lDetail.Append(ReplaceSpecialChar(@"DiscountPrice=""{0}""{1}", CurBillDetail.discountprice.ToString(@"0.000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"DiscountTotal=""{0}""{1}", CurBillDetail.discounttotal, " "));
                lDetail.Append(ReplaceSpecialChar(@"Tax=""{0}""{1}", CurBillDetail.tax, " "));
                lDetail.Append(ReplaceSpecialChar(@"TaxPrice=""{0}""{1}", CurBillDetail.taxprice.ToString(@"0.000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"TaxTotal=""{0}""{1}", CurBillDetail.taxtotal, " "));
                lDetail.Append(ReplaceSpecialChar(@"Tax_Total=""{0}""{1}", CurBillDetail.tax_total, " "));
                lDetail.Append(ReplaceSpecialChar(@"Qty2=""{0}""{1}", CurBillDetail.qty2, " "));
                lDetail.Append(ReplaceSpecialChar(@"InvoceTotal=""{0}""{1}", CurBillDetail.invoicetotal, " "));
                lDetail.Append(ReplaceSpecialChar(@"Comment=""{0}""{1}", CurBillDetail.comment, " "));
                lDetail.Append(ReplaceSpecialChar(@"UsedType=""{0}""{1}", CurBillDetail.usedtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"Pdetail=""{0}""{1}", CurBillDetail.pdetail, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined01=""{0}""{1}", CurBillDetail.ftypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined02=""{0}""{1}", CurBillDetail.stypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined03=""{0}""{1}", CurBillDetail.c3typeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"UserDefined04=""{0}""{1}", CurBillDetail.c4typeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", CurBillDetail.qtyother, " "));
                lDetail.Append(ReplaceSpecialChar(@"WTypeID=""{0}""{1}", CurBillDetail.wtypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"Dlyorder=""{0}""{1}", CurBillDetail.dlyorder, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom01=""{0}""{1}", CurBillDetail.freedom01, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom02=""{0}""{1}", CurBillDetail.freedom02, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom03=""{0}""{1}", CurBillDetail.freedom03, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom04=""{0}""{1}", CurBillDetail.freedom04, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom05=""{0}""{1}", CurBillDetail.freedom05, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom06=""{0}""{1}", CurBillDetail.freedom06, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom07=""{0}""{1}", CurBillDetail.freedom07, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom08=""{0}""{1}", CurBillDetail.freedom08, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom09=""{0}""{1}", CurBillDetail.freedom09, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom10=""{0}""{1}", CurBillDetail.freedom10, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom11=""{0}""{1}", CurBillDetail.freedom11, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom12=""{0}""{1}", CurBillDetail.freedom12, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom13=""{0}""{1}", CurBillDetail.freedom13, " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom14=""{0}""{1}", CurBillDetail.freedom14.ToString("0.00000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom15=""{0}""{1}", CurBillDetail.freedom15.ToString("0.00000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"Freedom16=""{0}""{1}", CurBillDetail.freedom16.ToString("0.00000000"), " "));
                lDetail.Append(ReplaceSpecialChar(@"FreeDomDateDif=""{0}""{1}", CurBillDetail.freedomdatedif, " "));
                lDetail.Append(ReplaceSpecialChar(@"InNumber=""{0}""{1}", CurBillDetail.innumber, " "));
                lDetail.Append(ReplaceSpecialChar(@"InVchcode=""{0}""{1}", CurBillDetail.invchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"InVchtype=""{0}""{1}", CurBillDetail.invchtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"InDlyorder=""{0}""{1}", CurBillDetail.indlyorder, " "));
                lDetail.Append(ReplaceSpecialChar(@"OfferQty=""{0}""{1}", CurBillDetail.offerqty, " "));
                lDetail.Append(ReplaceSpecialChar(@"RequireDate=""{0}""{1}", CurBillDetail.requiredate, " "));
                lDetail.Append(ReplaceSpecialChar(@"WorkHour=""{0}""{1}", CurBillDetail.workhour, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchCode2=""{0}""{1}", CurBillDetail.sourcevchcode2, " "));
                lDetail.Append(ReplaceSpecialChar(@"SourceVchType2=""{0}""{1}", CurBillDetail.sourcevchtype2, " "));
                lDetail.Append(ReplaceSpecialChar(@"WorkGroupId=""{0}""{1}", CurBillDetail.workgroupid, " "));
                lDetail.Append(ReplaceSpecialChar(@"WorkPlanVchCode=""{0}""{1}", CurBillDetail.workplanvchcode, " "));
                lDetail.Append(ReplaceSpecialChar(@"FinishDate=""{0}""{1}", CurBillDetail.finishdate, " "));
                lDetail.Append(ReplaceSpecialChar(@"Leveal=""{0}""{1}", CurBillDetail.leveal, " "));
                lDetail.Append(ReplaceSpecialChar(@"ProcessTypeID=""{0}""{1}", CurBillDetail.processtypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"NextProcessTypeID=""{0}""{1}", CurBillDetail.nextprocesstypeid, " "));
                lDetail.Append(ReplaceSpecialChar(@"ComPact=""{0}""{1}", CurBillDetail.compact, " "));
                lDetail.Append(ReplaceSpecialChar(@"CurrentStep=""{0}""{1}", CurBillDetail.currentstep, " "));
                lDetail.Append(ReplaceSpecialChar(@"AllSteps=""{0}""{1}", CurBillDetail.allsteps, " "));
                lDetail.Append(ReplaceSpecialChar(@"DateBegin=""{0}""{1}", CurBillDetail.datebegin, " "));
                lDetail.Append(ReplaceSpecialChar(@"TimeStamp=""{0}""{1}", CurBillDetail.timestamp, " "));
                lDetail.Append(ReplaceSpecialChar(@"FixId=""{0}""{1}", CurBillDetail.fixid, " "));
                lDetail.Append(ReplaceSpecialChar(@"BomType=""{0}""{1}", CurBillDetail.bomtype, " "));
                lDetail.Append(ReplaceSpecialChar(@"ReFill=""{0}""{1}", CurBillDetail.refill, " "));
                lDetail.Append(@"/>");
                #endregion

                #region " 拼接期初明细"
                // A row with dlyorder 0 is never compared with stored rows: its full quantity is
                // posted as a new stock Record, and the continue skips the matching loop.
                if (CurBillDetail.dlyorder == 0)
                {
                    isNeedChangeStock = true;

                    // Same layout as the new-bill stock Record; quantities are positive and taken
                    // as they stand.
                    lStock.Append("<Record ");
                    lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", CurBillDetail.ptypeid, " "));
                    lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", CurBillDetail.ktypeid, " "));
                    lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", CurBillDetail.blockno, " "));
                    lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", CurBillDetail.prodate, " "));
                    lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", CurBillDetail.ftypeid, " "));
                    lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", CurBillDetail.stypeid, " "));
                    lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", CurBillDetail.c3typeid, " "));
                    lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", CurBillDetail.c4typeid, " "));
                    lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", CurBillDetail.qty, " "));
                    lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", CurBillDetail.qtyother, " "));
                    lStock.Append(@"/>");
                    // Skips the search below, so no stored row is marked compared by a dlyorder-0
                    // row.
                    continue;
                }

                // Linear search through the stored rows for the first unpaired one with the same
                // dlyorder; if none is found, this row adds nothing to the stock XML.
                for (int i = 0; i < FBackBillData.Details.Count; i++)
                {
                    // A stored row already paired with an earlier current row is never paired
                    // again, so each stored row is used at most once.
                    if (FBackBillData.Details[i].compared == 1)
                    {
                        continue;
                    }

                    BillDetail lOldBillDetail = FBackBillData.Details[i];

                    // dlyorder is the only pairing key; the other fields decide below which kind
                    // of stock record is written.
                    if (CurBillDetail.dlyorder == lOldBillDetail.dlyorder)
                    {
                        // Marking the stored row here keeps it out of the deleted-rows pass after
                        // the main loop.
                        FBackBillData.Details[i].compared = 1;
                        // Differences are new minus old, passed through Func.ToQty; for old 10 and
                        // new 12 lDisQty is 2. They are used only in the same-key branch.
                        Double lDisQty = Func.ToQty(CurBillDetail.qty - lOldBillDetail.qty);
                        Double lDisQtyOther = Func.ToQty(CurBillDetail.qtyother - lOldBillDetail.qtyother);

                        //检测是否修改了需要影响当前库存的内容
                        if (!CurBillDetail.ptypeid.Equals(lOldBillDetail.ptypeid)
                            || !CurBillDetail.ktypeid.Equals(lOldBillDetail.ktypeid)
                            || !CurBillDetail.blockno.Equals(lOldBillDetail.blockno)
                            || !CurBillDetail.prodate.Equals(lOldBillDetail.prodate)
                            || !CurBillDetail.ftypeid.Equals(lOldBillDetail.ftypeid)
                            || !CurBillDetail.stypeid.Equals(lOldBillDetail.stypeid)
                            || !CurBillDetail.c3typeid.Equals(lOldBillDetail.c3typeid)
                            || !CurBillDetail.c4typeid.Equals(lOldBillDetail.c4typeid))
                        {
                            // The stock key has changed: goods, warehouse, batch, production date
                            // or one of the four custom fields. The difference cannot be applied to a
                            // single key, so the new key gets the full new quantity and the old
                            // key gets the old quantity negated. For example, old warehouse A with
                            // 10 and new warehouse B with 12 give B +12 and A -10.
                            isNeedChangeStock = true;

                            lStock.Append("<Record ");
                            lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", CurBillDetail.ptypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", CurBillDetail.ktypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", CurBillDetail.blockno, " "));
                            lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", CurBillDetail.prodate, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", CurBillDetail.ftypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", CurBillDetail.stypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", CurBillDetail.c3typeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", CurBillDetail.c4typeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", CurBillDetail.qty, " "));
                            lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", CurBillDetail.qtyother, " "));
                            lStock.Append(@"/>");

                            // Reversal of the stored row at its old key; the negation happens in
                            // the Qty and QtyOther arguments below.
                            lStock.Append("<Record ");
                            lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", lOldBillDetail.ptypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", lOldBillDetail.ktypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", lOldBillDetail.blockno, " "));
                            lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", lOldBillDetail.prodate, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", lOldBillDetail.ftypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", lOldBillDetail.stypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", lOldBillDetail.c3typeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", lOldBillDetail.c4typeid, " "));
                            // Old quantities are negated inline, so old 10 gives Qty="-10".
                            lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", (-1 * lOldBillDetail.qty), " "));
                            lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", (-1 * lOldBillDetail.qtyother), " "));
                            lStock.Append(@"/>");
                        }
                        else
                        {
                            // Same stock key: one Record at that key with just the difference. Old
                            // 10 and new 12 give Qty 2; old 10 and new 7 give -3. A Record is
                            // written even when the difference is 0, and changes to fields outside
                            // the key, such as ktypeid2, unit or price, also end up here.
                            isNeedChangeStock = true;

                            lStock.Append("<Record ");
                            lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", CurBillDetail.ptypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", CurBillDetail.ktypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", CurBillDetail.blockno, " "));
                            lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", CurBillDetail.prodate, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", CurBillDetail.ftypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", CurBillDetail.stypeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", CurBillDetail.c3typeid, " "));
                            lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", CurBillDetail.c4typeid, " "));
                            // lDisQty and lDisQtyOther were worked out before the key check, so
                            // they always compare the paired rows' quantities.
                            lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", lDisQty, " "));
                            lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", lDisQtyOther, " "));
                            lStock.Append(@"/>");
                        }

                        // Stops after the first match, so one current row takes at most one stored
                        // row; if two stored rows share a dlyorder, the second stays unpaired and
                        // is reversed as deleted below.
                        break;
                    }
                }
                #endregion " 拼接期初明细"
            }
            //处理删除的分录
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Stored rows still unpaired after the main loop have no current row with their
                // dlyorder, and are treated as removed from the bill.
                if (FBackBillData.Details[i].compared == 1)
                {
                    continue;
                }

                BillDetail lOldBillDetail = FBackBillData.Details[i];
                // Any removed row means FStockXml will be replaced at the end.
                isNeedChangeStock = true;

                // The removed row's stock is reversed at its stored key; for example, a stored row
                // of 5 gives Qty="-5".
                lStock.Append("<Record ");
                lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", lOldBillDetail.ptypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", lOldBillDetail.ktypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", lOldBillDetail.blockno, " "));
                lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", lOldBillDetail.prodate, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", lOldBillDetail.ftypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", lOldBillDetail.stypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", lOldBillDetail.c3typeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", lOldBillDetail.c4typeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", (-1 * lOldBillDetail.qty), " "));
                lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", (-1 * lOldBillDetail.qtyother), " "));
                lStock.Append(@"/>");
            }
            // Closed after both the main loop and the removed-rows pass, so records from both sit
            // under one root.
            lDetail.Append("</Root>");
            lStock.Append("</Root>");
            // The detail XML is always replaced, even when no stock Record was written.
            FDetailXml = lDetail.ToString();
            // When nothing set the flag, for example when every current row has a nonzero dlyorder
            // that matches no stored row and nothing stored is left unpaired, FStockXml is not
            // assigned here and keeps whatever value it had before this call.
            if (isNeedChangeStock)
            {
                FStockXml = lStock.ToString();
            }
        }

        #endregion

        #region " Rewrite functions..."

        /// <summary>
        /// Chooses how to build the detail and stock XML after the base class has done its part.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // Base processing runs first, so the FDetailXml and FStockXml values set below replace
            // anything the base version set for them.
            base.FormatDetailXml(ABillData);
            // This check comes before the BillState test, so a modified bill under supplementary
            // execution still posts full row quantities through FormatNewXml instead of
            // differences.
            if (FBillProcessType == TBillProcessType.ADDEXEC)  //补充执行
            {
                FormatNewXml(ABillData);
            }
            else if (BillState == TBillState.Modified || BillState == TBillState.ModifiedAll)
            {
                // Only Modified and ModifiedAll bills are compared with FBackBillData; every other
                // state gets full quantities.
                FormatModifyXml(ABillData);
            }
            else
            {
                // All remaining states go through the full-quantity path.
                FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Deletion: after the base handling, every row's stock quantity is reversed.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // Base deletion handling runs first; this method itself writes only FStockXml, not
            // FDetailXml.
            base.FormatDeleteXml(ABillData);
            // Built the same way as the other stock XML, so an empty Details list gives
            // "<Root></Root>".
            StringBuilder lStock = new StringBuilder();
            lStock.Append("<Root>");
            // No pairing with FBackBillData here; each row in ABillData is reversed as it stands,
            // so the data passed in must hold the quantities that were posted.
            foreach (BillDetail BillDetail in ABillData.Details)
            {
                lStock.Append("<Record ");
                lStock.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", BillDetail.ptypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", BillDetail.ktypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", BillDetail.blockno, " "));
                lStock.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", BillDetail.prodate, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", BillDetail.ftypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", BillDetail.stypeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", BillDetail.c3typeid, " "));
                lStock.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", BillDetail.c4typeid, " "));
                // Both quantities are negated, so a row of Qty 8 and QtyOther 2 gives Qty="-8" and
                // QtyOther="-2".
                lStock.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", (-1)*BillDetail.qty, " "));
                lStock.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", (-1) * BillDetail.qtyother, " "));
                lStock.Append(@"/>");
            }
            lStock.Append("</Root>");
            // Always assigned, unlike FormatModifyXml, which sets FStockXml only when a stock
            // Record was written.
            FStockXml = lStock.ToString();
        }

        #endregion
    }
}
