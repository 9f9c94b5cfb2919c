/*
 * Turns a bill's detail rows into three flat XML strings held in base-class fields: a full row
 * list in FDetailXml, consumption records tied to inbound rows in FOutQtyXml, and stock-change
 * records in FStockXml. FormatDetailXml is the entry point for details. It runs the base
 * formatting, then picks FormatNewXml, which writes every row as it stands, or FormatModifyXml,
 * which matches edited rows to FBackBillData by dlyorder and writes only deltas and reversals.
 * FormatDeleteXml writes the sign-reversed counterpart of what FormatNewXml writes, and
 * FormatDraftXml writes unsigned detail rows only. Each builder emits a <Root> element holding
 * self-closing <Record> elements whose attributes all come from ReplaceSpecialChar, and each
 * stores its result in fields rather than returning it.
 */
using System;
using System.Text;
using ClientCommonLibrary.Common;
using System.ServiceModel;
using System.Windows;
using ClientCommonLibrary.Bills.Common;


namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// 出库单据Xml
    /// </summary>
    public class BillFactStockOutLibXml : BillBaseXml
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AVchType"></param>
        public BillFactStockOutLibXml(int AVchType)
            : base(AVchType)
        {

        }

        /// <summary>
        /// 新增单据时格式化单据数据Xml
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatNewXml(BillData ABillData)
        {
            // Builds all three outputs in one pass over ABillData.Details. Each row yields one
            // detail record and one stock record. A consumption record is added only when the
            // row's indlyorder is nonzero. Outgoing quantities and totals are negated in the
            // detail and stock XML but written unsigned in the consumption XML.
            StringBuilder bldTemp = new StringBuilder();
            // Holds the consumption records, which are later assigned to FOutQtyXml, but only if
            // at least one was written.
            StringBuilder bldOutQty = new StringBuilder(); //消耗数据
            // Holds one stock record per row; the result is always assigned to FStockXml, even
            // when it is empty.
            StringBuilder bldStockDetail = new StringBuilder();
            // In this method Adflag guards only FOutQtyXml. FormatModifyXml uses Aflag for that
            // role and Adflag for the stock XML, so check which flag a branch sets before copying
            // code between the two.
            bool Adflag = false;
            // All three builders open their root now and close it after the loop, so an empty
            // Details list still yields a well-formed "<Root></Root>".
            bldTemp.Append("<Root>");
            bldOutQty.Append("<Root>");
            bldStockDetail.Append("<Root>");
            // Row order in the output follows the order of ABillData.Details; nothing here sorts
            // or de-duplicates rows.
            foreach (BillDetail item in ABillData.Details)
            {
                // Every ReplaceSpecialChar call receives a pattern of the form Name="{0}"{1} with
                // " " as the second argument, so attributes come out space-separated and the last
                // one leaves a trailing space before "/>".
                bldTemp.Append("<Record ");
                //轮胎专业
                bldTemp.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                //基础表头
                bldTemp.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                // Header values such as vchcode, vchtype and period are repeated on every row
                // record, so each Record carries its own copy of the bill header.
                bldTemp.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as year-month-day with no time part; the other
                // date-like fields below are passed without an explicit format.
                bldTemp.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                bldTemp.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                bldTemp.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                //基础明细表
                bldTemp.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                // KTypeID2 and Position2 are written next to KTypeID and Position only in the
                // detail XML; the stock records use only the first KTypeID and Position.
                bldTemp.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                bldTemp.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                bldTemp.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                bldTemp.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                bldTemp.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                bldTemp.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                bldTemp.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                bldTemp.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                bldTemp.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                // The quantity is negated, so a row with qty 5 is written as Qty="-5". Price,
                // discount and tax rates stay positive, while totals and the other quantity fields
                // are negated the same way.
                bldTemp.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                // Prices use a fixed six decimals, so 12.5 becomes "12.500000"; DiscountPrice and
                // TaxPrice follow the same pattern below.
                bldTemp.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                // Total, DiscountTotal, TaxTotal and Tax_Total are all negated. InvoceTotal and
                // Qty2 are written unsigned, so changing a sign rule means touching each of these
                // attributes individually.
                bldTemp.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * item.total, " "));
                bldTemp.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                bldTemp.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * item.discounttotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                bldTemp.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * item.taxtotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * item.tax_total, " "));
                bldTemp.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                bldTemp.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                bldTemp.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                bldTemp.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                // The four user-defined slots take ftypeid, stypeid, c3typeid and c4typeid. The
                // stock records send the same four values as Custom1 to Custom4, so these pairings
                // must stay aligned.
                bldTemp.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                // QtyOther is negated like Qty; in the consumption XML the same value is written
                // unsigned.
                bldTemp.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                bldTemp.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));

                // Freedom01 to Freedom13 are written with default formatting, whatever their types
                // are.
                bldTemp.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to Freedom16 are formatted with eight fixed decimals, so 2 becomes
                // "2.00000000".
                bldTemp.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                // InVchcode, InVchtype and InDlyorder also identify the inbound row in the
                // consumption record below. Their values here and there come from the same fields
                // of the same item.
                bldTemp.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                bldTemp.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                bldTemp.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                bldTemp.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                bldTemp.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                bldTemp.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                bldTemp.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                bldTemp.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                bldTemp.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                bldTemp.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                bldTemp.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));

                bldTemp.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                bldTemp.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                bldTemp.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));


                // The detail record is closed before any conditional block, so the full row XML
                // does not depend on which of the other two lists receive a record.
                bldTemp.Append("/>");
                // Rows whose indlyorder is 0 get no consumption record but still get a stock
                // record.
                if (item.indlyorder != 0)
                { //入库单行号（消耗的入库单行号）
                    // One linked row is enough for FOutQtyXml to be assigned at the end.
                    Adflag = true;
                    bldOutQty.Append("<Record ");
                    bldOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    bldOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                    bldOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                    bldOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                    // The consumption quantity is written unsigned. For qty 5 the three outputs
                    // read Qty="-5" (detail), Qty="5" (consumption) and Qty="-5" (stock).
                    bldOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                    bldOutQty.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                    bldOutQty.Append("/>");
                }
                // The stock record is unconditional, so FStockXml always has one record per detail
                // row.
                bldStockDetail.Append("<Record ");
                bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // The stock quantity is negated to match the detail record; FormatDeleteXml writes
                // the same record with a positive sign.
                bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                bldStockDetail.Append("/>");

            }
            // Closing tags are appended to all three builders even when a builder received no
            // records.
            bldTemp.Append("</Root>");
            bldOutQty.Append("</Root>");
            bldStockDetail.Append("</Root>");
            // The full detail XML replaces FDetailXml unconditionally, overwriting any value
            // base.FormatDetailXml may have placed there.
            FDetailXml = bldTemp.ToString();
            // When no row had an indlyorder, FOutQtyXml is not assigned and keeps whatever value
            // it held before this call.
            if (Adflag == true)
                FOutQtyXml = bldOutQty.ToString();
            // FStockXml is always replaced here, unlike in FormatModifyXml, where the assignment
            // is conditional.
            FStockXml = bldStockDetail.ToString();
        }

        /// <summary>
        /// 修改单时格式化单据数据Xml
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatModifyXml(BillData ABillData)
        {
            // Writes the same full detail XML as FormatNewXml, but for consumption and stock it
            // writes only changes relative to FBackBillData. Rows with dlyorder 0 are treated as
            // new. Rows matched by dlyorder produce deltas, or a reversal plus a new record. Back
            // rows left unmatched after the loop are reversed in full.
            StringBuilder bldTemp = new StringBuilder();
            StringBuilder bldOutQty = new StringBuilder();//消耗数据
            StringBuilder bldStockDetail = new StringBuilder();
            // Set when any consumption record is written; it gates the assignment of FOutQtyXml at
            // the end.
            bool Aflag = false;
            // Set when any stock record is written; it gates the assignment of FStockXml at the
            // end.
            bool Adflag = false;
            bldTemp.Append("<Root>");
            bldOutQty.Append("<Root>");
            bldStockDetail.Append("<Root>");
            // Runs before the matching loop reads the compared marks on FBackBillData and sets new
            // ones, so the loop works from whatever state this call leaves.
            ReSetBackBillData();
            // The detail record written for each row is identical to FormatNewXml's, including
            // every sign and format, so edits to one attribute list usually belong in both
            // methods.
            foreach (BillDetail item in ABillData.Details)
            {
                // Every edited row, changed or not, appears in the detail XML; only the
                // consumption and stock lists are reduced to differences.
                bldTemp.Append("<Record ");
                //轮胎专业
                bldTemp.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                //基础表头
                bldTemp.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                bldTemp.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                bldTemp.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                //基础明细表
                bldTemp.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                bldTemp.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                bldTemp.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                bldTemp.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                bldTemp.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                bldTemp.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                bldTemp.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                bldTemp.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                bldTemp.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                // The same negation applies as in FormatNewXml: Qty, Total, DiscountTotal,
                // TaxTotal, Tax_Total and QtyOther are written with the opposite sign.
                bldTemp.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                bldTemp.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * item.total, " "));
                bldTemp.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                bldTemp.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * item.discounttotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                bldTemp.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * item.taxtotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * item.tax_total, " "));
                bldTemp.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                bldTemp.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                bldTemp.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                bldTemp.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                bldTemp.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                bldTemp.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));

                bldTemp.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                bldTemp.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                bldTemp.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                bldTemp.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                bldTemp.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                bldTemp.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                bldTemp.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                bldTemp.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                bldTemp.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                bldTemp.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                bldTemp.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                bldTemp.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));

                bldTemp.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                bldTemp.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                bldTemp.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));

                // After the detail record, each row follows one of two paths: a new row (dlyorder
                // 0) or a row looked up in FBackBillData.
                bldTemp.Append("/>");//当行数据正常输出
                // A row with dlyorder 0 has no counterpart in the back data, so it is written
                // exactly as FormatNewXml would write it: consumption at +qty if linked, and stock
                // at -qty.
                if (item.dlyorder == 0) //修改，新增数据	
                {
                    // Only linked new rows get a consumption record; the stock record below is
                    // written regardless.
                    if (item.indlyorder != 0)
                    { //入库单行号（消耗的入库单行号）
                        Aflag = true;
                        bldOutQty.Append("<Record ");
                        bldOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                        bldOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                        bldOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                        bldOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                        bldOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                        bldOutQty.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                        bldOutQty.Append("/>");
                    }
                    // Marks the stock list as non-empty, because every new row contributes one
                    // stock record.
                    Adflag = true;
                    bldStockDetail.Append("<Record ");
                    bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                    bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                    bldStockDetail.Append("/>");
                }
                else
                {
                    // Scans the back rows linearly for the first unmatched one with the same
                    // dlyorder. If none matches, this row adds nothing to the consumption or stock
                    // XML, though its detail record is already written.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // Skipping rows already marked compared pairs each back row with at most
                        // one edited row. If two edited rows share a dlyorder, the second takes
                        // the next unmatched back row with that value.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;

                        BillDetail backitem = FBackBillData.Details[i];
                        // Rows are paired only by dlyorder. Product, warehouse and inbound-link
                        // changes are detected after pairing, not used for matching.
                        if (item.dlyorder == backitem.dlyorder) //相同数据
                        {
                            // Marking the back row stops the trailing loop from reversing it as if
                            // it had been removed.
                            FBackBillData.Details[i].compared = 1; //后台数据 标记为已经比较 
                            // The quantity change, sign-flipped, is passed through Func.ToQty. A
                            // row edited from 10 to 12 feeds -(12 - 10) = -2. The consumption
                            // delta below writes the negation of the result, and the stock delta
                            // writes the result itself.
                            double Ncomparedqty = Func.ToQty(-1 * (item.qty - backitem.qty));
                            // The secondary quantity gets the same treatment; an edit from 4 to 3
                            // feeds -(3 - 4) = 1.
                            double Ncomparedqtyother = Func.ToQty(-1 * (item.qtyother - backitem.qtyother));

                            // When both rows point at the same inbound row (indlyorder, invchcode
                            // and invchtype all equal and nonzero), a single delta record is
                            // enough. Otherwise the old link is reversed and the new one is
                            // consumed in full.
                            if (item.indlyorder != 0 && item.indlyorder == backitem.indlyorder && item.invchcode == backitem.invchcode && item.invchtype == backitem.invchtype)
                            { //消耗数据！
                                // Changes within 0.00001 in both quantities write no consumption
                                // record. An edit from 10 to 10.000001 therefore leaves
                                // consumption untouched.
                                if (Math.Abs(Ncomparedqty) > 0.00001 || Math.Abs(Ncomparedqtyother) > 0.00001)
                                {//有变化的数据才记录
                                    Aflag = true;
                                    bldOutQty.Append("<Record ");
                                    bldOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                                    // Writes -1 times the adjusted difference. For 10 to 12 that
                                    // is 2, meaning two more units consumed from the same inbound
                                    // row; an edit from 10 to 7 writes -3.
                                    bldOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * Ncomparedqty, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * Ncomparedqtyother, " "));
                                    bldOutQty.Append("/>");
                                }
                            }
                            else
                            { 
                                //新的消耗数据
                                if (item.indlyorder != 0)
                                {
                                    // The link changed, was added, or was removed. The current
                                    // link, if any, is consumed in full at +qty, as for a new row.
                                    Aflag = true;
                                    bldOutQty.Append("<Record ");
                                    bldOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                                    bldOutQty.Append("/>");
                                }

                                //原先的消耗数据 回充
                                if (backitem.indlyorder != 0)
                                {
                                    // The old link, if any, is released at -backitem.qty. Moving a
                                    // 4-unit row from one inbound row to another writes +4 against
                                    // the new link and -4 against the old.
                                    Aflag = true;
                                    bldOutQty.Append("<Record ");
                                    bldOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backitem.ptypeid, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", backitem.indlyorder, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", backitem.invchtype, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", backitem.invchcode, " "));
                                    // The reversal uses the back row's own quantities, not the
                                    // edited ones, so what was consumed before is what is given
                                    // back.
                                    bldOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backitem.qty, " "));
                                    bldOutQty.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * backitem.qtyother, " "));
                                    bldOutQty.Append("/>");
                                }
                            }

                            // Compares the nine fields that identify a stock record. If any of
                            // them differ, a single delta cannot express the change, so the old
                            // and new locations are written as separate records.
                            if (item.ptypeid != backitem.ptypeid ||
                                item.ktypeid != backitem.ktypeid ||
                                item.position != backitem.position ||
                                item.blockno != backitem.blockno ||
                                item.prodate != backitem.prodate ||
                                item.ftypeid != backitem.ftypeid ||
                                item.stypeid != backitem.stypeid ||
                                item.c3typeid != backitem.c3typeid ||
                                item.c4typeid != backitem.c4typeid)
                            {
                                // The new location is charged at -qty, the same sign a new row
                                // gets.
                                Adflag = true;
                                bldStockDetail.Append("<Record ");
                                bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                                bldStockDetail.Append("/>");

                                // The old location is restored at +backitem.qty. Moving a 3-unit
                                // row from one KTypeID to another writes -3 for the new one and +3
                                // for the old.
                                bldStockDetail.Append("<Record ");
                                bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backitem.ptypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", backitem.ktypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", backitem.position, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", backitem.blockno, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", backitem.prodate, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", backitem.ftypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", backitem.stypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", backitem.c3typeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", backitem.c4typeid, " "));
                                // The quantity is unsigned here, which undoes the negated quantity
                                // the back row was originally saved with.
                                bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", backitem.qty, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", backitem.qtyother, " "));
                                bldStockDetail.Append("/>");
                            }
                            else
                            {
                                // Same stock identity, so one record carries the difference. For
                                // 10 to 12 it is written as -2, the two extra units going out.
                                Adflag = true;
                                bldStockDetail.Append("<Record ");
                                bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                // Unlike the consumption delta, this record is written even when
                                // the difference is zero, so every matched row adds a stock record
                                // and sets Adflag.
                                bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Ncomparedqty, " "));
                                bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Ncomparedqtyother, " "));
                                bldStockDetail.Append("/>");
                            }
                            // Stops after the first match, so one edited row never consumes more
                            // than one back row.
                            break;  //break出循环   
                        }  //相同数据
                    }
                }
            }
            // Back rows still unmarked have no matching dlyorder in the edited bill. They are
            // treated as removed and reversed in full.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Relies on the marks set in the main loop; a back row matched there is not
                // reversed a second time here.
                if (FBackBillData.Details[i].compared == 1)
                    continue;            
                BillDetail backitem = FBackBillData.Details[i];
                // Releases consumption for a removed linked row. A removed 6-unit row writes
                // Qty="-6" here.
                if (backitem.indlyorder != 0)
                {
                    Aflag = true;
                    bldOutQty.Append("<Record ");
                    bldOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backitem.ptypeid, " "));
                    bldOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", backitem.indlyorder, " "));
                    bldOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", backitem.invchtype, " "));
                    bldOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", backitem.invchcode, " "));
                    // This sign is the same reversal used for an old link in the main loop, and
                    // the same one FormatDeleteXml writes.
                    bldOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backitem.qty, " "));
                    bldOutQty.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * backitem.qtyother, " "));
                    bldOutQty.Append("/>");
                }
                // The removed row's stock is restored at +backitem.qty, so the 6-unit example
                // writes Qty="6".
                Adflag = true;
                bldStockDetail.Append("<Record ");
                bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backitem.ptypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", backitem.ktypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", backitem.position, " "));
                bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", backitem.blockno, " "));
                bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", backitem.prodate, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", backitem.ftypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", backitem.stypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", backitem.c3typeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", backitem.c4typeid, " "));
                // The quantity is unsigned, mirroring the negated value the row was first written
                // with.
                bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", backitem.qty, " "));
                bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", backitem.qtyother, " "));
                bldStockDetail.Append("/>");
            }
            // Both lists are closed even if empty. Whether they are stored depends on the flags
            // below.
            bldTemp.Append("</Root>");
            bldOutQty.Append("</Root>");
            bldStockDetail.Append("</Root>");
            FDetailXml = bldTemp.ToString();
            // FOutQtyXml is replaced only when some consumption record was written. An edit that
            // changes only non-quantity fields leaves the previous value in place.
            if (Aflag == true)
                FOutQtyXml = bldOutQty.ToString();
            // FStockXml stays unassigned only when no stock record was written at all, for example
            // when neither the edited bill nor the back data has any rows.
            if (Adflag == true)
                FStockXml = bldStockDetail.ToString();
        }

        /// <summary>
        /// 格式化明细Xml 并且格式化出库单物料消耗数据Xml 
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base formatting runs first. Each field assigned afterwards by FormatNewXml or
            // FormatModifyXml replaces whatever the base left in it.
            base.FormatDetailXml(ABillData);
            // A bill in the btNew process type always takes the full path. Otherwise only the
            // EditingFromJm and EditingFromDraft states take the diffing path, and every other
            // state falls back to FormatNewXml.
            if (this.FBillProcessType == TBillProcessType.btNew) FormatNewXml(ABillData);
            else if (BillState == TBillState.EditingFromJm || BillState == TBillState.EditingFromDraft)
                FormatModifyXml(ABillData);
            else FormatNewXml(ABillData);
        }

        //格式化删除数据
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // Writes the reverse of FormatNewXml for each row: consumption at -qty and stock at
            // +qty. A 5-unit row that was saved as consumption 5 and stock -5 is deleted as -5 and
            // +5. FDetailXml is not rebuilt here.
            base.FormatDeleteXml(ABillData);
            // In this method bldTemp holds consumption records, not detail rows, and its result
            // goes into FOutQtyXml.
            StringBuilder bldTemp = new StringBuilder();
            StringBuilder bldStockDetail = new StringBuilder();
            // Guards only FOutQtyXml; FStockXml is assigned unconditionally below.
            bool Adflag = false;
            bldTemp.Append("<Root>");
            bldStockDetail.Append("<Root>");
            // Works from ABillData.Details alone; no comparison with FBackBillData is made on
            // delete.
            foreach (BillDetail item in ABillData.Details)
            {
                // Only rows with a nonzero indlyorder release consumption.
                if (item.indlyorder != 0)
                { //入库单行号
                    Adflag = true;
                    bldTemp.Append("<Record ");
                    bldTemp.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    bldTemp.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                    bldTemp.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                    bldTemp.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                    // Negated here, where FormatNewXml writes the quantity unsigned, so the two
                    // cancel each other.
                    bldTemp.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                    bldTemp.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                    bldTemp.Append("/>");
                }
                //基础明细表
                bldStockDetail.Append("<Record ");
                // Every row gets a stock record, matching the one-per-row record written by
                // FormatNewXml.
                bldStockDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                bldStockDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                bldStockDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                bldStockDetail.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));                
                // Positive here, cancelling the negated quantity FormatNewXml wrote to the stock
                // list.
                bldStockDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                bldStockDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                bldStockDetail.Append("/>");
            }
            // Closed even when no record was added, so the stock XML is "<Root></Root>" for an
            // empty bill.
            bldTemp.Append("</Root>");
            bldStockDetail.Append("</Root>");
            // When no row was linked, FOutQtyXml keeps the value it had after
            // base.FormatDeleteXml.
            if (Adflag == true)
                FOutQtyXml = bldTemp.ToString();
            // Always replaced, even with an empty root.
            FStockXml = bldStockDetail.ToString();
        }

        /// <summary>
        /// 格式化缓存Xml
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Writes only the detail XML and leaves FOutQtyXml and FStockXml as they were.
            // Quantities and totals are written as stored, without negation, and the row carries a
            // few attributes the other builders omit.
            base.FormatDraftXml(ABillData);
            // One Record per row, in Details order, replacing FDetailXml at the end.
            StringBuilder bldTemp = new StringBuilder();
            bldTemp.Append("<Root>");
            // An empty Details list yields "<Root></Root>" as the draft detail XML.
            foreach (BillDetail item in ABillData.Details)
            {
                bldTemp.Append("<Record ");
                //轮胎专业
                bldTemp.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                //基础表头
                bldTemp.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                bldTemp.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID is read from the row and appears only in the draft records.
                bldTemp.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));

                bldTemp.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));

                //基础明细表
                bldTemp.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                bldTemp.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // ProjectID comes from the row here, whereas FormatNewXml and FormatModifyXml take
                // it from the bill header, so the two outputs can differ for the same bill.
                bldTemp.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                // MTypeID is written only in the draft records.
                bldTemp.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                bldTemp.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                bldTemp.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                
                // The DifAtype attribute is filled from item.orec; no other builder in this class
                // writes it.
                bldTemp.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                bldTemp.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                bldTemp.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                bldTemp.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                bldTemp.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                // Unsigned, so a 5-unit row is written as Qty="5". The other quantity and total
                // attributes below are unsigned as well.
                bldTemp.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                bldTemp.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                bldTemp.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                bldTemp.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                bldTemp.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                bldTemp.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                bldTemp.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                bldTemp.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                bldTemp.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                bldTemp.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                bldTemp.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                // QtyOther is also written as stored, unlike the negated value in the new and
                // modify builders.
                bldTemp.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                bldTemp.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));

                bldTemp.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                bldTemp.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                bldTemp.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                bldTemp.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                bldTemp.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                bldTemp.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                bldTemp.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                bldTemp.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                bldTemp.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                bldTemp.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                bldTemp.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                bldTemp.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                bldTemp.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                bldTemp.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                bldTemp.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                bldTemp.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                bldTemp.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                bldTemp.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                bldTemp.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                bldTemp.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                bldTemp.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                


                // Each draft record closes the same way as the others, with the trailing space
                // before "/>".
                bldTemp.Append("/>");
            }
            // The root is closed after the last row.
            bldTemp.Append("</Root>");
            // Only FDetailXml is replaced, so any consumption or stock XML set earlier is left as
            // it was.
            FDetailXml = bldTemp.ToString();
        }
    }
}
