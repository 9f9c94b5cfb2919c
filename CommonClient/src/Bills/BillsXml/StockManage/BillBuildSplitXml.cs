/*
 * Turns a bill's detail rows into three XML strings kept in inherited fields: full row records in
 * FDetailXml, write-back records for linked source rows in FOutQtyXml, and stock records in
 * FStockXml. FormatDetailXml runs the base step and then one of two formatters. FormatNewXml
 * writes every row in full. FormatModifyXml compares the rows with the saved original in
 * FBackBillData, using a compared flag on each original row. FormatDeleteXml writes only reversing
 * write-back and stock records, and FormatDraftXml writes only row records. The new, modify and
 * delete paths skip current rows whose used type is neither Stock nor GetWorkOrder.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Formats the detail, write-back and stock XML for this voucher type. Stock-type rows are
    /// treated as outgoing stock, and work-order rows as incoming stock.
    /// </summary>
    public class BillBuildSplitXml : BillBaseXml
    {
        /// <summary>
        /// The voucher type is handed unchanged to the base formatter.
        /// </summary>
        public BillBuildSplitXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// 格式化明细xml
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // Three builders run side by side over the same rows. lXml gathers the full row
            // records for FDetailXml, lRtXml the write-back records for FOutQtyXml, and lStockXml
            // the stock records for FStockXml. A handled row adds exactly one record to lXml and
            // one to lStockXml. It adds at most one record to lRtXml, and only when it has a
            // source link.
            StringBuilder lXml = new StringBuilder();
            StringBuilder lRtXml = new StringBuilder();
            StringBuilder lStockXml = new StringBuilder();
            // Becomes true only when a write-back record is appended, and FOutQtyXml is replaced
            // only when it is true. FStockXml needs no such flag in this method, because every
            // handled row writes a stock record. A bill with handled rows therefore always gets
            // new stock XML here.
            bool lRt = false;

            // The root tags are opened before the loop and closed after it. A bill whose Details
            // list is empty, or holds only rows of other used types, still yields an empty
            // <Root></Root> element for the detail and stock XML.
            lXml.Append("<Root>");
            lRtXml.Append("<Root>");
            lStockXml.Append("<Root>");

            // Rows are handled in the order of ABillData.Details, and the records in all three
            // strings keep that order. A row whose usedtype matches neither Stock nor GetWorkOrder
            // falls through both branches. It adds nothing to any builder, so it is missing from
            // the detail XML as well as from the write-back and stock XML.
            foreach (BillDetail iDetail in ABillData.Details)
            {
                if (iDetail.usedtype == (int)TUsedType.Stock)
                {
                    // Each ReplaceSpecialChar call below gets three arguments: a name="{0}"
                    // pattern, the value for {0}, and a single space for {1}. The space separates
                    // the attribute from the next one, and the last attribute is followed by the
                    // closing "/>". The work-order branch and both branches of FormatModifyXml
                    // repeat these names in the same order. The draft formatter adds five more.
                    lXml.Append("<Record ");
                    // RowNo is taken from rowNo and Dlyorder from the separate dlyorder field. A
                    // row's position on the bill and the key used to pair it with its original
                    // during an edit can therefore differ.
                    lXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", iDetail.rowNo, " "));
                    // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2
                    // come from the bill header. Every row record of the same bill repeats the
                    // same values for them. Changing a header field changes every row record, but
                    // never the write-back or stock records, which carry no header fields.
                    lXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    lXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    // The date is written with a fixed year-month-day pattern, so its layout does
                    // not depend on the client's regional settings.
                    lXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                    lXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    lXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                    // KTypeID and KTypeID2 are both written to the row record. Only KTypeID goes
                    // into the stock record, and only KTypeID is part of the key compared when a
                    // bill is edited. A change to KTypeID2 alone therefore moves no stock.
                    lXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", iDetail.ktypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    // ProDate and ProduceDate are separate fields. ProDate is also part of the
                    // stock key written below and compared during edits. ProduceDate appears only
                    // in the row record.
                    lXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", iDetail.producedate, " "));
                    lXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", iDetail.costmode, " "));
                    // The three Source fields and SourceVchCode2 and SourceVchType2 further down
                    // are copied into the row record only. Write-back records are keyed by the In
                    // fields, not by these. Changing a Source field moves no quantity on any other
                    // bill.
                    lXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", iDetail.sourcevchcode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", iDetail.sourcevchtype, " "));
                    lXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", iDetail.sourcedlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", iDetail.unit, " "));
                    // Stock-type rows are saved as outflows, so every quantity and amount is
                    // negated. Prices and rates stay positive. For example, qty 5 at price 2 is
                    // saved as Qty -5, Price 2.000000 and Total -10.
                    lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                    // Prices use a fixed six-decimal pattern. Freedom14 to Freedom16 below use
                    // eight decimals. Both patterns follow the current culture's decimal
                    // separator.
                    lXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", iDetail.price.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * iDetail.total, " "));
                    lXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", iDetail.discount, " "));
                    lXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", iDetail.discountprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * iDetail.discounttotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", iDetail.tax, " "));
                    lXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", iDetail.taxprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * iDetail.taxtotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * iDetail.tax_total, " "));
                    // Qty2, InvoceTotal, OfferQty and WorkHour keep the row's own sign even in
                    // this outgoing branch. Only Qty, Total, DiscountTotal, TaxTotal, Tax_Total
                    // and QtyOther are negated. A maintainer adding a new quantity attribute has
                    // to choose between these two groups.
                    lXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", iDetail.qty2, " "));
                    lXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", iDetail.invoicetotal, " "));
                    lXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", iDetail.comment, " "));
                    lXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", iDetail.usedtype, " "));
                    lXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", iDetail.pdetail, " "));
                    // The four custom IDs ftypeid, stypeid, c3typeid and c4typeid are written here
                    // as UserDefined01 to UserDefined04. They reappear as Custom1 to Custom4 in
                    // the stock record. There, together with the product, location, batch and
                    // ProDate, they make up the key at which stock is booked.
                    lXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", iDetail.stypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", iDetail.c4typeid, " "));
                    // QtyOther follows the same sign rule as Qty, so the stock record below
                    // carries both quantities with the same sign. A row of qty 5 and qtyother 2 is
                    // saved as Qty -5 and QtyOther -2.
                    lXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * iDetail.qtyother, " "));
                    lXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", iDetail.wtypeid, " "));
                    // FormatModifyXml pairs current rows with original rows by this value and
                    // treats 0 as a row with no original. The value written here is what a later
                    // edit of this bill has to match.
                    lXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", iDetail.dlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", iDetail.freedom01, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", iDetail.freedom02, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", iDetail.freedom03, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", iDetail.freedom04, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", iDetail.freedom05, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", iDetail.freedom06, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", iDetail.freedom07, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", iDetail.freedom08, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", iDetail.freedom09, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", iDetail.freedom10, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", iDetail.freedom11, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", iDetail.freedom12, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", iDetail.freedom13, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", iDetail.freedom14.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", iDetail.freedom15.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", iDetail.freedom16.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", iDetail.freedomdatedif, " "));
                    // InNumber, InVchcode, InVchtype and InDlyorder describe the linked source
                    // row. The last three, together with PTypeID, are all that the write-back
                    // record below carries. InDlyorder 0 means no link.
                    lXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", iDetail.innumber, " "));
                    lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                    lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                    lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", iDetail.offerqty, " "));
                    lXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", iDetail.requiredate, " "));
                    lXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", iDetail.workhour, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", iDetail.sourcevchcode2, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", iDetail.sourcevchtype2, " "));
                    lXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", iDetail.workgroupid, " "));
                    lXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", iDetail.workplanvchcode, " "));
                    lXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", iDetail.finishdate, " "));
                    lXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", iDetail.leveal, " "));
                    lXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", iDetail.processtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", iDetail.nextprocesstypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", iDetail.compact, " "));
                    lXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", iDetail.currentstep, " "));
                    lXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", iDetail.allsteps, " "));
                    lXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", iDetail.datebegin, " "));
                    lXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", iDetail.timestamp, " "));
                    lXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", iDetail.fixid, " "));
                    lXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", iDetail.bomtype, " "));
                    lXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", iDetail.refill, " "));
                    lXml.Append(@"/>");

                    // An indlyorder of 0 means the row is not linked to a source row, so no
                    // write-back record is made.
                    if (iDetail.indlyorder != 0)
                    {
                        lRt = true;
                        // The write-back record names the source row by InDlyorder, InVchtype and
                        // InVchcode, plus the product. It carries no location, batch, custom
                        // attribute or QtyOther, so only the main quantity moves on the source
                        // row.
                        lRtXml.Append("<Record ");
                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                        // The write-back quantity stays positive for both row types on a new bill.
                        // Only the stock record and the saved record carry the type's sign.
                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                        lRtXml.Append(@"/>");
                    }

                    // Every stock-type row writes one stock record, whether or not it is linked.
                    // The record holds only the stock key and the two quantities. Prices, amounts
                    // and dates other than ProDate are left out.
                    lStockXml.Append("<Record ");
                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                    // Negated to match the saved record, so a stock-type row lowers stock at its
                    // location, batch and custom attributes.
                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * iDetail.qtyother, " "));
                    lStockXml.Append(@"/>");
                }
                else if (iDetail.usedtype == (int)TUsedType.GetWorkOrder)
                {
                    // The attributes and their order are the same as in the stock-type branch.
                    // Only Qty, Total, DiscountTotal, TaxTotal, Tax_Total and QtyOther differ, and
                    // here they keep their sign. For example, qty 5 at price 2 with total 10 is
                    // saved as Qty 5, Price 2.000000 and Total 10, where a stock-type row would
                    // show -5 and -10.
                    lXml.Append("<Record ");
                    lXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", iDetail.rowNo, " "));
                    lXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    lXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    lXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                    lXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    lXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", iDetail.ktypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", iDetail.producedate, " "));
                    lXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", iDetail.costmode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", iDetail.sourcevchcode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", iDetail.sourcevchtype, " "));
                    lXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", iDetail.sourcedlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", iDetail.unit, " "));
                    // Work-order rows are saved unsigned as inflows, the reverse of the stock-type
                    // branch above.
                    lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                    lXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", iDetail.price.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", iDetail.total, " "));
                    lXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", iDetail.discount, " "));
                    lXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", iDetail.discountprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", iDetail.discounttotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", iDetail.tax, " "));
                    lXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", iDetail.taxprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", iDetail.taxtotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", iDetail.tax_total, " "));
                    lXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", iDetail.qty2, " "));
                    lXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", iDetail.invoicetotal, " "));
                    lXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", iDetail.comment, " "));
                    lXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", iDetail.usedtype, " "));
                    lXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", iDetail.pdetail, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", iDetail.stypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", iDetail.c4typeid, " "));
                    lXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                    lXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", iDetail.wtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", iDetail.dlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", iDetail.freedom01, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", iDetail.freedom02, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", iDetail.freedom03, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", iDetail.freedom04, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", iDetail.freedom05, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", iDetail.freedom06, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", iDetail.freedom07, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", iDetail.freedom08, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", iDetail.freedom09, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", iDetail.freedom10, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", iDetail.freedom11, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", iDetail.freedom12, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", iDetail.freedom13, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", iDetail.freedom14.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", iDetail.freedom15.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", iDetail.freedom16.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", iDetail.freedomdatedif, " "));
                    lXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", iDetail.innumber, " "));
                    lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                    lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                    lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", iDetail.offerqty, " "));
                    lXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", iDetail.requiredate, " "));
                    lXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", iDetail.workhour, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", iDetail.sourcevchcode2, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", iDetail.sourcevchtype2, " "));
                    lXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", iDetail.workgroupid, " "));
                    lXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", iDetail.workplanvchcode, " "));
                    lXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", iDetail.finishdate, " "));
                    lXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", iDetail.leveal, " "));
                    lXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", iDetail.processtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", iDetail.nextprocesstypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", iDetail.compact, " "));
                    lXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", iDetail.currentstep, " "));
                    lXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", iDetail.allsteps, " "));
                    lXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", iDetail.datebegin, " "));
                    lXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", iDetail.timestamp, " "));
                    lXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", iDetail.fixid, " "));
                    lXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", iDetail.bomtype, " "));
                    lXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", iDetail.refill, " "));
                    lXml.Append(@"/>");

                    // The write-back record has the same form and the same positive Qty as in the
                    // stock-type branch. A linked source row receives the row's quantity unsigned,
                    // whichever of the two types the row has. Only the row record and the stock
                    // record depend on the type.
                    if (iDetail.indlyorder != 0)
                    {
                        lRt = true;
                        lRtXml.Append("<Record ");
                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                        lRtXml.Append(@"/>");
                    }

                    // The stock record for a work-order row keeps Qty and QtyOther unsigned. A qty
                    // of 5 adds 5 at the row's product, location, batch, ProDate and custom
                    // attributes. A stock-type row of the same size would write -5 there.
                    lStockXml.Append("<Record ");
                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                    lStockXml.Append(@"/>");
                }
            }

            lXml.Append("</Root>");

            lRtXml.Append("</Root>");

            lStockXml.Append("</Root>");


            // FDetailXml and FStockXml are always replaced by this method, whatever they held
            // before. FOutQtyXml is the only one of the three that can keep an earlier value. For
            // example, a new bill with two unlinked rows replaces the detail and stock XML and
            // leaves FOutQtyXml unchanged.
            FDetailXml = lXml.ToString();
            // When no row has a source link, FOutQtyXml keeps whatever value it held before,
            // instead of being set to an empty root.
            if (lRt)
                FOutQtyXml = lRtXml.ToString();
            FStockXml = lStockXml.ToString();
        }

        /// <summary>
        /// Builds the records for an edited bill. The detail XML holds every current row in full.
        /// The return and stock XML hold only the differences from the original bill in
        /// FBackBillData. FOutQtyXml is assigned only if a return record was written, and FStockXml
        /// only if a stock record was written; otherwise both keep their previous values.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // lXml is filled exactly as in FormatNewXml. lRtXml and lStockXml receive records only
            // from three places: rows added during the edit, the comparison with a matched
            // original row, and the sweep over unclaimed original rows after the loop.
            StringBuilder lXml = new StringBuilder();
            StringBuilder lRtXml = new StringBuilder();
            StringBuilder lStockXml = new StringBuilder();
            bool lRt = false;
            // The stock XML needs its own flag here. Suppose every current row has a non-zero
            // dlyorder that matches no original row, and no original row is left for the sweep.
            // Then lStockXml stays empty, and FStockXml keeps its previous value instead of
            // becoming an empty root.
            bool lStock = false;

            lXml.Append("<Root>");
            lRtXml.Append("<Root>");
            lStockXml.Append("<Root>");
            // Runs before the loop so the compared flags on the original rows start cleared. Each
            // original row can then be matched at most once, and the sweep after the loop can find
            // the rows that no current row claimed.
            ReSetBackBillData();

            // Each current row of a handled type is first written in full to lXml. It is then
            // sorted by dlyorder. 0 goes to the path for added rows, and any other value goes to
            // the search for its original row in FBackBillData.
            foreach (BillDetail iDetail in ABillData.Details)
            {
                if (iDetail.usedtype == (int)TUsedType.Stock)
                {
                    // Built exactly as in FormatNewXml's stock-type branch, with the same
                    // attribute order and the same negated amounts. A row saved through an edit is
                    // stored the same way as one saved on a new bill, so a later edit can compare
                    // the two.
                    lXml.Append("<Record ");
                    lXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", iDetail.rowNo, " "));
                    lXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    lXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    lXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                    lXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    lXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", iDetail.ktypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", iDetail.producedate, " "));
                    lXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", iDetail.costmode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", iDetail.sourcevchcode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", iDetail.sourcevchtype, " "));
                    lXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", iDetail.sourcedlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", iDetail.unit, " "));
                    lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                    lXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", iDetail.price.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * iDetail.total, " "));
                    lXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", iDetail.discount, " "));
                    lXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", iDetail.discountprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * iDetail.discounttotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", iDetail.tax, " "));
                    lXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", iDetail.taxprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * iDetail.taxtotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * iDetail.tax_total, " "));
                    lXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", iDetail.qty2, " "));
                    lXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", iDetail.invoicetotal, " "));
                    lXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", iDetail.comment, " "));
                    lXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", iDetail.usedtype, " "));
                    lXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", iDetail.pdetail, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", iDetail.stypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", iDetail.c4typeid, " "));
                    lXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * iDetail.qtyother, " "));
                    lXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", iDetail.wtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", iDetail.dlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", iDetail.freedom01, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", iDetail.freedom02, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", iDetail.freedom03, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", iDetail.freedom04, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", iDetail.freedom05, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", iDetail.freedom06, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", iDetail.freedom07, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", iDetail.freedom08, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", iDetail.freedom09, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", iDetail.freedom10, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", iDetail.freedom11, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", iDetail.freedom12, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", iDetail.freedom13, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", iDetail.freedom14.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", iDetail.freedom15.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", iDetail.freedom16.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", iDetail.freedomdatedif, " "));
                    lXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", iDetail.innumber, " "));
                    lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                    lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                    lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", iDetail.offerqty, " "));
                    lXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", iDetail.requiredate, " "));
                    lXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", iDetail.workhour, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", iDetail.sourcevchcode2, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", iDetail.sourcevchtype2, " "));
                    lXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", iDetail.workgroupid, " "));
                    lXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", iDetail.workplanvchcode, " "));
                    lXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", iDetail.finishdate, " "));
                    lXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", iDetail.leveal, " "));
                    lXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", iDetail.processtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", iDetail.nextprocesstypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", iDetail.compact, " "));
                    lXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", iDetail.currentstep, " "));
                    lXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", iDetail.allsteps, " "));
                    lXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", iDetail.datebegin, " "));
                    lXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", iDetail.timestamp, " "));
                    lXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", iDetail.fixid, " "));
                    lXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", iDetail.bomtype, " "));
                    lXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", iDetail.refill, " "));
                    lXml.Append(@"/>");


                    // A dlyorder of 0 marks a row added during this edit. It has no original to
                    // compare with, so its return and stock records are written in full, exactly
                    // as for a new bill.
                    if (iDetail.dlyorder == 0)
                    {
                        // An added row is handled as on a new bill. A linked added row writes its
                        // full positive quantity to the write-back XML. Every added row writes a
                        // stock record with the outgoing, negated quantity. For example, an added
                        // stock-type row of qty 4 linked to a source row gives write-back Qty 4
                        // and stock Qty -4.
                        if (iDetail.indlyorder != 0)
                        {
                            lRt = true;
                            lRtXml.Append("<Record ");
                            lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                            lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                            lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                            lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                            lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                            lRtXml.Append(@"/>");
                        }

                        // Setting lStock here makes sure FStockXml is replaced even when this
                        // added row is the only change in the edit. Without it, the stock record
                        // just appended would be dropped.
                        lStock = true;
                        lStockXml.Append("<Record ");
                        lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                        lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                        lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * iDetail.qtyother, " "));
                        lStockXml.Append(@"/>");


                    }
                    else
                    {
                        //和原单据比较获得单据需更新（红单进行更改）的库存（在库与应出）和差异部分（蓝单追加）的库存
                        for (int i = 0; i < FBackBillData.Details.Count; i++)
                        {
                            // Skips original rows already paired with an earlier current row, so
                            // two current rows sharing a dlyorder never both offset the same
                            // original row.
                            if (FBackBillData.Details[i].compared == 1)
                                continue;
                            // Pairing uses dlyorder alone and does not look at the original row's
                            // used type. An original work-order row with this dlyorder is paired
                            // here too, and its quantity enters this branch's negated difference.
                            BillDetail lBackBillDetailRecord = FBackBillData.Details[i];
                            // Rows are paired only by dlyorder. A current row with a non-zero
                            // dlyorder that matches no unclaimed original row writes no return
                            // record and no stock record here.
                            if (iDetail.dlyorder == lBackBillDetailRecord.dlyorder)
                            {
                                //查找到匹配记录
                                FBackBillData.Details[i].compared = 1;
                                // Stock-type rows leave stock, so the stock change is the negated
                                // quantity difference. For example, original 10 and edited 7 give
                                // lQty = -(7 - 10) = 3, which puts 3 units back into stock.
                                double lQty = -1 * (iDetail.qty - lBackBillDetailRecord.qty);
                                // QtyOther's difference uses the same negated rule as Qty. For
                                // example, 4 before and 1 after give lQtyOther 3. Only lQty is
                                // checked against the tolerance for the write-back record.
                                // lQtyOther is used only in the stock record when the key is
                                // unchanged.
                                double lQtyOther = -1 * (iDetail.qtyother - lBackBillDetailRecord.qtyother);

                                //如果物料编号(iDetail.ptypeid)与关联单据的源单明细行号(iDetail.indlyorder)相同，
                                //并且关联单据号(iDetail.invchcode)与关联单据类型(iDetail.invchtype)相同，
                                //则进行核对，发生插入操作替换时，应将核对之外的记录合并为一条自动插入<Return></Return>中
                                if (iDetail.indlyorder != 0 &&
                                    iDetail.indlyorder == lBackBillDetailRecord.indlyorder &&
                                    iDetail.invchcode == lBackBillDetailRecord.invchcode &&
                                    iDetail.invchtype == lBackBillDetailRecord.invchtype)
                                {
                                    // Treats differences of 0.00001 or less as unchanged, so
                                    // rounding noise on doubles writes no return record. The flag
                                    // lRt is set only when a record is actually written.
                                    if (Math.Abs(lQty) > 0.00001)
                                    {
                                        //数量变化
                                        lRt = true;
                                        // Writes -lQty, which is new minus old. For example,
                                        // original 10 and edited 7 give lQty 3 and a write-back
                                        // Qty of -3. Together with the +10 written when the bill
                                        // was new, the source row's total becomes 7.
                                        lRtXml.Append("<Record ");
                                        // PTypeID is not part of the link test above. If only the
                                        // product changed while the link stayed the same, the
                                        // difference is written under the current row's PTypeID.
                                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lQty, " "));
                                        lRtXml.Append(@"/>");
                                    }
                                }
                                else
                                {
                                    // The source link changed, so the two sides are written
                                    // separately. The new source row is charged the full new
                                    // quantity, and the old source row below is credited the full
                                    // old quantity as a negative value.
                                    if (iDetail.indlyorder != 0)
                                    {
                                        // This path is reached when the link differs in
                                        // indlyorder, invchcode or invchtype, or when the current
                                        // row is unlinked. For example, a row moved from source A
                                        // with qty 10 to source B with qty 7 writes Qty 7 for B
                                        // here and Qty -10 for A below. With the +10 written
                                        // earlier, A ends at 0 and B at 7.
                                        lRt = true;
                                        lRtXml.Append("<Record ");
                                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                                        lRtXml.Append(@"/>");
                                    }
                                    // This also covers a link that was added or removed. If the
                                    // current indlyorder is 0, only this reversal is written. If
                                    // the original indlyorder is 0, only the record above is
                                    // written. If both are 0, no write-back record is written.
                                    if (lBackBillDetailRecord.indlyorder != 0)
                                    {
                                        lRt = true;
                                        lRtXml.Append("<Record ");
                                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackBillDetailRecord.ptypeid, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBackBillDetailRecord.indlyorder, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBackBillDetailRecord.invchtype, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBackBillDetailRecord.invchcode, " "));
                                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackBillDetailRecord.qty, " "));
                                        lRtXml.Append(@"/>");
                                    }
                                }

                                //如果关联单据的源单明细行号(iDetail.indlyorder)存在，则根据发生的数量变化更新库存
                                //物料编号+库位编号+批次号+日期+4个辅助属性+关联单据类型+关联单据号+关联单据明细行号相同，则进行比较，若相同则不进行处理；否则分别更新，若出库数量为正数则数量与原单相反
                                //如果物料编号或库位编号或批次号或日期或4个辅助属性不相同，则红单冲抵原值或补充一条红单，蓝单增加新值
                                if (iDetail.ptypeid != lBackBillDetailRecord.ptypeid ||
                                    iDetail.ktypeid != lBackBillDetailRecord.ktypeid ||
                                    iDetail.blockno != lBackBillDetailRecord.blockno ||
                                    iDetail.prodate != lBackBillDetailRecord.prodate ||
                                    iDetail.ftypeid != lBackBillDetailRecord.ftypeid ||
                                    iDetail.stypeid != lBackBillDetailRecord.stypeid ||
                                    iDetail.c3typeid != lBackBillDetailRecord.c3typeid ||
                                    iDetail.c4typeid != lBackBillDetailRecord.c4typeid)
                                {
                                    // When any part of the stock key differs, the change cannot be
                                    // booked at one key. The current row is booked in full at its
                                    // new key, and the original booking is reversed at its old
                                    // key. For example, moving stock from location K1 with 10 to
                                    // K2 with 8 writes -8 at K2 and +10 at K1. lQty is not used on
                                    // this path.
                                    lStock = true;
                                    lStockXml.Append("<Record ");
                                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                                    // The new row is written with the stock-type sign, as a
                                    // negated outflow.
                                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * iDetail.qtyother, " "));
                                    lStockXml.Append(@"/>");

                                    // The reversal record is built only from the original row's
                                    // fields. It lands on the product, location, batch, ProDate
                                    // and custom attributes that the original bill changed, not on
                                    // the current row's key.
                                    lStockXml.Append("<Record ");
                                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackBillDetailRecord.ptypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBackBillDetailRecord.ktypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBackBillDetailRecord.blockno, " "));
                                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBackBillDetailRecord.prodate, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBackBillDetailRecord.ftypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBackBillDetailRecord.stypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBackBillDetailRecord.c3typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBackBillDetailRecord.c4typeid, " "));
                                    // The old row's quantity is written positive, which cancels
                                    // the negative outflow that was booked when the original bill
                                    // was saved.
                                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBackBillDetailRecord.qty, " "));
                                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBackBillDetailRecord.qtyother, " "));
                                    lStockXml.Append(@"/>");
                                }
                                else
                                {
                                    // The stock record is written even when lQty is 0, so
                                    // FStockXml is replaced on any matched row, including an
                                    // unchanged one.
                                    lStock = true;
                                    // With an unchanged key, a single record carries the
                                    // difference at that key. For example, original 10 and edited
                                    // 7 give Qty 3, which puts 3 back. Identical quantities give
                                    // Qty 0, and lQtyOther is written in the same way.
                                    lStockXml.Append("<Record ");
                                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lQtyOther, " "));
                                    lStockXml.Append(@"/>");
                                }
                                // Stops at the first unclaimed original row with the same
                                // dlyorder. Any later original rows with that dlyorder stay
                                // unclaimed and are reversed in the sweep after the loop.
                                break;
                            }
                        }
                    }

                }
                else if (iDetail.usedtype == (int)TUsedType.GetWorkOrder)
                {
                    // Written exactly as in FormatNewXml's work-order branch: the same attributes
                    // and order, with quantities and amounts left unsigned. Only the signs on the
                    // write-back and stock paths below differ from the stock-type branch of this
                    // method.
                    lXml.Append("<Record ");
                    lXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", iDetail.rowNo, " "));
                    lXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    lXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    lXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                    lXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    lXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", iDetail.ktypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                    lXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                    lXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", iDetail.producedate, " "));
                    lXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", iDetail.costmode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", iDetail.sourcevchcode, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", iDetail.sourcevchtype, " "));
                    lXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", iDetail.sourcedlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", iDetail.unit, " "));
                    lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                    lXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", iDetail.price.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", iDetail.total, " "));
                    lXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", iDetail.discount, " "));
                    lXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", iDetail.discountprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", iDetail.discounttotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", iDetail.tax, " "));
                    lXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", iDetail.taxprice.ToString("0.000000"), " "));
                    lXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", iDetail.taxtotal, " "));
                    lXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", iDetail.tax_total, " "));
                    lXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", iDetail.qty2, " "));
                    lXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", iDetail.invoicetotal, " "));
                    lXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", iDetail.comment, " "));
                    lXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", iDetail.usedtype, " "));
                    lXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", iDetail.pdetail, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", iDetail.stypeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", iDetail.c4typeid, " "));
                    lXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                    lXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", iDetail.wtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", iDetail.dlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", iDetail.freedom01, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", iDetail.freedom02, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", iDetail.freedom03, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", iDetail.freedom04, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", iDetail.freedom05, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", iDetail.freedom06, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", iDetail.freedom07, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", iDetail.freedom08, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", iDetail.freedom09, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", iDetail.freedom10, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", iDetail.freedom11, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", iDetail.freedom12, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", iDetail.freedom13, " "));
                    lXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", iDetail.freedom14.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", iDetail.freedom15.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", iDetail.freedom16.ToString("0.00000000"), " "));
                    lXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", iDetail.freedomdatedif, " "));
                    lXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", iDetail.innumber, " "));
                    lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                    lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                    lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                    lXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", iDetail.offerqty, " "));
                    lXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", iDetail.requiredate, " "));
                    lXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", iDetail.workhour, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", iDetail.sourcevchcode2, " "));
                    lXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", iDetail.sourcevchtype2, " "));
                    lXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", iDetail.workgroupid, " "));
                    lXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", iDetail.workplanvchcode, " "));
                    lXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", iDetail.finishdate, " "));
                    lXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", iDetail.leveal, " "));
                    lXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", iDetail.processtypeid, " "));
                    lXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", iDetail.nextprocesstypeid, " "));
                    lXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", iDetail.compact, " "));
                    lXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", iDetail.currentstep, " "));
                    lXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", iDetail.allsteps, " "));
                    lXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", iDetail.datebegin, " "));
                    lXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", iDetail.timestamp, " "));
                    lXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", iDetail.fixid, " "));
                    lXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", iDetail.bomtype, " "));
                    lXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", iDetail.refill, " "));
                    lXml.Append(@"/>");

                    if (iDetail.dlyorder == 0)
                    {
                        // An added linked work-order row writes its full positive quantity to the
                        // write-back XML, the same as an added stock-type row. Its stock record
                        // below is positive instead of negated. For example, an added row of qty 4
                        // gives write-back Qty 4 and stock Qty 4.
                        if (iDetail.indlyorder != 0)
                        {
                            lRt = true;
                            lRtXml.Append("<Record ");
                            lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                            lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                            lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                            lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                            lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                            lRtXml.Append(@"/>");
                        }

                        // As in the stock-type branch, the flag makes sure this added row's stock
                        // record reaches FStockXml even when nothing else changed.
                        lStock = true;
                        lStockXml.Append("<Record ");
                        lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                        lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                        lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                        lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                        lStockXml.Append(@"/>");
                    }
                    else
                    {
                        //和原单据比较获得单据需更新（红单进行更改）的库存（在库与应出）和差异部分（蓝单追加）的库存
                        for (int i = 0; i < FBackBillData.Details.Count; i++)
                        {
                            if (FBackBillData.Details[i].compared == 1)
                                continue;
                            BillDetail lBackBillDetailRecord = FBackBillData.Details[i];
                            // Pairing again uses dlyorder alone and ignores the original row's
                            // used type. An original stock-type row with this dlyorder is paired
                            // here, and its quantity enters the unsigned difference computed
                            // below.
                            if (iDetail.dlyorder == lBackBillDetailRecord.dlyorder)
                            {
                                //查找到匹配记录
                                FBackBillData.Details[i].compared = 1;
                                // The difference is not negated. For example, original 10 and
                                // edited 7 give lQty = -3, which removes 3 units from stock. The
                                // return record uses the same value, so the source row again
                                // receives new minus old.
                                double lQty = iDetail.qty - lBackBillDetailRecord.qty;
                                // QtyOther uses the same unsigned difference as Qty. For example,
                                // 2 before and 5 after give lQtyOther 3.
                                double lQtyOther = iDetail.qtyother - lBackBillDetailRecord.qtyother;

                                //如果物料编号(iDetail.ptypeid)与关联单据的源单明细行号(iDetail.indlyorder)相同，
                                //并且关联单据号(iDetail.invchcode)与关联单据类型(iDetail.invchtype)相同，
                                //则进行核对，发生插入操作替换时，应将核对之外的记录合并为一条自动插入<Return></Return>中
                                if (iDetail.indlyorder != 0 &&
                                    iDetail.indlyorder == lBackBillDetailRecord.indlyorder &&
                                    iDetail.invchcode == lBackBillDetailRecord.invchcode &&
                                    iDetail.invchtype == lBackBillDetailRecord.invchtype)
                                {
                                    if (Math.Abs(lQty) > 0.00001)
                                    {
                                        //数量变化
                                        lRt = true;
                                        lRtXml.Append("<Record ");
                                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                                        // The value written is lQty itself, which is already new
                                        // minus old. The stock-type branch gets the same value by
                                        // negating its own lQty, so write-back records have the
                                        // same sign for both types. For example, 10 before and 12
                                        // after writes Qty 2.
                                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                        lRtXml.Append(@"/>");
                                    }
                                }
                                else
                                {
                                    // Link changes are handled exactly as in the stock-type
                                    // branch. The new source row gets the full current quantity,
                                    // and the old one gets the negated original quantity, whatever
                                    // the row's type. For example, a row moved from A with 10 to B
                                    // with 12 writes B 12 and A -10.
                                    if (iDetail.indlyorder != 0)
                                    {
                                        lRt = true;
                                        lRtXml.Append("<Record ");
                                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                                        lRtXml.Append(@"/>");
                                    }
                                    if (lBackBillDetailRecord.indlyorder != 0)
                                    {
                                        lRt = true;
                                        lRtXml.Append("<Record ");
                                        lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackBillDetailRecord.ptypeid, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBackBillDetailRecord.indlyorder, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBackBillDetailRecord.invchtype, " "));
                                        lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBackBillDetailRecord.invchcode, " "));
                                        lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackBillDetailRecord.qty, " "));
                                        lRtXml.Append(@"/>");
                                    }
                                }

                                //如果关联单据的源单明细行号(iDetail.indlyorder)存在，则根据发生的数量变化更新库存
                                //物料编号+库位编号+批次号+日期+4个辅助属性+关联单据类型+关联单据号+关联单据明细行号相同，则进行比较，若相同则不进行处理；否则分别更新，若出库数量为正数则数量与原单相反
                                //如果物料编号或库位编号或批次号或日期或4个辅助属性不相同，则红单冲抵原值或补充一条红单，蓝单增加新值

                                if (iDetail.ptypeid != lBackBillDetailRecord.ptypeid ||
                                    iDetail.ktypeid != lBackBillDetailRecord.ktypeid ||
                                    iDetail.blockno != lBackBillDetailRecord.blockno ||
                                    iDetail.prodate != lBackBillDetailRecord.prodate ||
                                    iDetail.ftypeid != lBackBillDetailRecord.ftypeid ||
                                    iDetail.stypeid != lBackBillDetailRecord.stypeid ||
                                    iDetail.c3typeid != lBackBillDetailRecord.c3typeid ||
                                    iDetail.c4typeid != lBackBillDetailRecord.c4typeid)
                                {
                                    // A changed stock key writes two records: the current row in
                                    // full at its new key, and the reversal of the original at its
                                    // old key. For example, changing batch B1 with qty 10 to batch
                                    // B2 with qty 12 writes +12 at B2 and -10 at B1.
                                    lStock = true;
                                    lStockXml.Append("<Record ");
                                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                                    // The new row is written with its positive incoming quantity.
                                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                                    lStockXml.Append(@"/>");

                                    lStockXml.Append("<Record ");
                                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackBillDetailRecord.ptypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBackBillDetailRecord.ktypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBackBillDetailRecord.blockno, " "));
                                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBackBillDetailRecord.prodate, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBackBillDetailRecord.ftypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBackBillDetailRecord.stypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBackBillDetailRecord.c3typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBackBillDetailRecord.c4typeid, " "));
                                    // The old row is negated, which cancels the incoming stock
                                    // booked by the original bill.
                                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackBillDetailRecord.qty, " "));
                                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBackBillDetailRecord.qtyother, " "));
                                    lStockXml.Append(@"/>");
                                }
                                else
                                {
                                    // With the same key, the single record carries the plain
                                    // difference. 10 before and 12 after give Qty 2. An unchanged
                                    // row gives Qty 0 but still sets lStock, so FStockXml is
                                    // replaced.
                                    lStock = true;
                                    lStockXml.Append("<Record ");
                                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lQtyOther, " "));
                                    lStockXml.Append(@"/>");
                                }
                                break;
                            }

                        }
                    }
                }
            }

            // Any original row still unclaimed was deleted during the edit, so its effect is fully
            // reversed. This includes rows whose dlyorder was shared with an earlier matched row.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                //处理红单多余明细
                if (FBackBillData.Details[i].compared == 1)
                    continue;

                // The sweep reads only the original rows that no current row claimed. Current rows
                // are no longer involved, so every record written here uses the original row's
                // values alone.
                BillDetail lBackBillDetailRecord = FBackBillData.Details[i];
                // An unlinked original row has nothing to give back on a source row, so only its
                // stock record is written.
                if (lBackBillDetailRecord.indlyorder != 0)
                {
                    // The write-back reversal carries the negated original quantity for either row
                    // type. For example, deleting a linked row of 6 writes Qty -6, which cancels
                    // the +6 written when it was saved.
                    lRt = true;
                    lRtXml.Append("<Record ");
                    lRtXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackBillDetailRecord.ptypeid, " "));
                    lRtXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBackBillDetailRecord.indlyorder, " "));
                    lRtXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBackBillDetailRecord.invchtype, " "));
                    lRtXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBackBillDetailRecord.invchcode, " "));
                    // Gives the old source row back its quantity as a negative value, using the
                    // same sign convention as the delete formatter.
                    lRtXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackBillDetailRecord.qty, " "));
                    lRtXml.Append(@"/>");
                }

                // A stock record is written for every unclaimed row, even one whose used type is
                // neither Stock nor GetWorkOrder. Any deleted row therefore makes FStockXml be
                // replaced.
                lStock = true;
                lStockXml.Append("<Record ");
                // KTypeID is not written in this position. It is appended after Custom4 inside the
                // type branches below, so these reversal records list their attributes in a
                // different order from the other stock records.
                lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackBillDetailRecord.ptypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBackBillDetailRecord.blockno, " "));
                lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBackBillDetailRecord.prodate, " "));
                lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBackBillDetailRecord.ftypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBackBillDetailRecord.stypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBackBillDetailRecord.c3typeid, " "));
                lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBackBillDetailRecord.c4typeid, " "));
                // Reversal signs depend on the original row's type. Stock-type rows are written
                // positive to undo an outflow, and work-order rows negative to undo an inflow. A
                // row of any other type gets no KTypeID, Qty or QtyOther attribute.
                if (lBackBillDetailRecord.usedtype == (int)TUsedType.Stock)
                {
                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBackBillDetailRecord.ktypeid, " "));
                    // For example, a deleted stock-type row of 6 writes Qty 6 here, which cancels
                    // the -6 written when it was saved.
                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBackBillDetailRecord.qty, " "));
                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBackBillDetailRecord.qtyother, " "));
                }
                else if (lBackBillDetailRecord.usedtype == (int)TUsedType.GetWorkOrder)
                {
                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBackBillDetailRecord.ktypeid, " "));
                    // For example, a deleted work-order row of 6 writes Qty -6 here, which cancels
                    // the +6 written when it was saved.
                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackBillDetailRecord.qty, " "));
                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBackBillDetailRecord.qtyother, " "));
                }
                lStockXml.Append(@"/>");
            }


            lXml.Append("</Root>");

            lRtXml.Append("</Root>");

            lStockXml.Append("</Root>");

            // FDetailXml is always replaced. For example, an edit that only changes the comment on
            // one linked row still writes a stock record with Qty 0, so FStockXml is replaced. It
            // writes no write-back record, so FOutQtyXml keeps its earlier value.
            FDetailXml = lXml.ToString();

            if (lRt)
                FOutQtyXml = lRtXml.ToString();
            if (lStock)
                FStockXml = lStockXml.ToString();
        }

        /// <summary>
        /// Picks the detail formatter. New bills always build full records. An existing bill is
        /// compared with its original copy only in the modify and verify-look states. Every other
        /// state is formatted as if new, with no comparison and no reversal of the original rows.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base formatter runs first, so any field it fills can then be replaced by the
            // formatter chosen below.
            base.FormatDetailXml(ABillData);

            // The process type is tested before the state. A bill whose process type is new always
            // goes to FormatNewXml, whatever BillState holds.
            if (FBillProcessType == TBillProcessType.bpTypeNew)
                FormatNewXml(ABillData);
            else
            {
                // Only these two states use FormatModifyXml, which reads FBackBillData and its
                // compared flags. In every other state FBackBillData is not consulted by this
                // method.
                if (BillState == TBillState.bsModify || BillState == TBillState.bsVerifyLook)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds the records that undo a whole bill. The write-back XML receives every linked
        /// row's quantity negated, for both row types. Stock signs are the reverse of those used
        /// for a new bill: stock-type rows are written positive and work-order rows negative.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base delete formatter runs first. This method then replaces FStockXml and, when
            // some row is linked, FOutQtyXml. It does not set FDetailXml.
            base.FormatDeleteXml(ABillData);
            StringBuilder lXml = new StringBuilder();

            StringBuilder lStockXml = new StringBuilder();

            // lRt decides whether FOutQtyXml is replaced. If no row is linked, the write-back XML
            // keeps whatever it held when this method started.
            bool lRt = false;

            lXml.Append("<Root>");

            lStockXml.Append("<Root>");

            // The delete records are built from the rows of ABillData, not from FBackBillData.
            // They reverse the rows exactly as they are passed in. A row of any other used type
            // writes neither a write-back record nor a stock record.
            foreach (BillDetail iDetail in ABillData.Details)
            {
                if (iDetail.usedtype == (int)TUsedType.Stock)
                {
                    // For example, a linked stock-type row of qty 5 writes write-back Qty -5. This
                    // cancels the +5 written for it when the bill was saved as new.
                    if (iDetail.indlyorder != 0)
                    {
                        lRt = true;
                        lXml.Append("<Record ");
                        lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                        lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                        lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                        lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                        // Negated so that the source row takes back the quantity credited when
                        // this bill was saved.
                        lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                        lXml.Append(@"/>");
                    }

                    // The key fields are the same ones the saved stock record used. A qty of 5
                    // that was written as -5 on save is undone here by +5 at the same location,
                    // batch, ProDate and custom attributes.
                    lStockXml.Append("<Record ");
                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                    // Positive, which cancels the negative outflow written for a stock-type row.
                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                    lStockXml.Append(@"/>");
                }
                else if (iDetail.usedtype == (int)TUsedType.GetWorkOrder)
                {
                    // The write-back sign here is the same as in the stock-type branch. Work-order
                    // rows also reverse their write-back with a negated quantity, because both
                    // types wrote a positive one when saved.
                    if (iDetail.indlyorder != 0)
                    {
                        lRt = true;
                        lXml.Append("<Record ");
                        lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                        lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                        lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                        lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                        lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                        lXml.Append(@"/>");
                    }

                    // For example, a work-order row of 5 that added 5 to stock when saved writes
                    // Qty -5 here, at the same key fields.
                    lStockXml.Append("<Record ");
                    lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                    lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iDetail.ftypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iDetail.stypeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iDetail.c3typeid, " "));
                    lStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iDetail.c4typeid, " "));
                    // Negated, which cancels the incoming stock written for a work-order row.
                    lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * iDetail.qty, " "));
                    lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * iDetail.qtyother, " "));
                    lStockXml.Append(@"/>");
                }
            }

            lXml.Append("</Root>");

            lStockXml.Append("</Root>");

            // Here the record builder named lXml carries the write-back records. It is assigned
            // only when at least one row has a source link. FStockXml is always replaced.
            if (lRt)
                FOutQtyXml = lXml.ToString();
            // FStockXml is replaced on every delete, even with an empty <Root></Root> when no row
            // has a handled used type.
            FStockXml = lStockXml.ToString();
        }

        /// <summary>
        /// Builds the records for a draft. Every row is written whatever its used type, with
        /// quantities and amounts unsigned, and no write-back or stock records are produced.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Only FDetailXml is assigned after the base step. Whatever the base draft formatter
            // or an earlier call left in FOutQtyXml and FStockXml stays there.
            base.FormatDraftXml(ABillData);
            StringBuilder lXml = new StringBuilder();

            lXml.Append("<Root>");

            // Rows keep the order of ABillData.Details. There is no dlyorder pairing and no link
            // handling, so each call rebuilds the whole draft detail XML from the current rows.
            foreach (BillDetail iDetail in ABillData.Details)
            {
                // Apart from the five attributes added for drafts, the names and order match the
                // row records of the other formatters. A draft row therefore carries every field a
                // saved row does, plus those five.
                lXml.Append("<Record ");
                lXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", iDetail.rowNo, " "));
                lXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                lXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Only drafts carry the account, project, MTypeID, position and DifAtype
                // attributes. The project comes from the detail row here, while the other
                // formatters take it from the bill header.
                lXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", iDetail.atypeid, " "));
                lXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                lXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", iDetail.ktypeid, " "));
                lXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", iDetail.ktypeid2, " "));
                lXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", iDetail.ptypeid, " "));
                lXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", iDetail.projectid, " "));
                lXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", iDetail.mtypeid, " "));
                lXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", iDetail.position, " "));
                lXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", iDetail.position2, " "));
                // DifAtype is filled from the orec field of the row.
                lXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", iDetail.orec, " "));
                lXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iDetail.blockno, " "));
                lXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iDetail.prodate, " "));
                lXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", iDetail.producedate, " "));
                lXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", iDetail.costmode, " "));
                lXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", iDetail.sourcevchcode, " "));
                lXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", iDetail.sourcevchtype, " "));
                lXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", iDetail.sourcedlyorder, " "));
                lXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", iDetail.unit, " "));
                // Quantities and amounts are unsigned for every row here. A stock-type row of qty
                // 5 at price 2 with total 10 shows Qty 5 and Total 10 in a draft, but Qty -5 and
                // Total -10 once saved as a new bill.
                lXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", iDetail.qty, " "));
                lXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", iDetail.price.ToString("0.000000"), " "));
                lXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", iDetail.total, " "));
                lXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", iDetail.discount, " "));
                lXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", iDetail.discountprice.ToString("0.000000"), " "));
                lXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", iDetail.discounttotal, " "));
                lXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", iDetail.tax, " "));
                lXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", iDetail.taxprice.ToString("0.000000"), " "));
                lXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", iDetail.taxtotal, " "));
                lXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", iDetail.tax_total, " "));
                lXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", iDetail.qty2, " "));
                lXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", iDetail.invoicetotal, " "));
                lXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", iDetail.comment, " "));
                lXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", iDetail.usedtype, " "));
                lXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", iDetail.pdetail, " "));
                lXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", iDetail.ftypeid, " "));
                lXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", iDetail.stypeid, " "));
                lXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", iDetail.c3typeid, " "));
                lXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", iDetail.c4typeid, " "));
                lXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", iDetail.qtyother, " "));
                lXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", iDetail.wtypeid, " "));
                lXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", iDetail.dlyorder, " "));
                lXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", iDetail.freedom01, " "));
                lXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", iDetail.freedom02, " "));
                lXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", iDetail.freedom03, " "));
                lXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", iDetail.freedom04, " "));
                lXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", iDetail.freedom05, " "));
                lXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", iDetail.freedom06, " "));
                lXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", iDetail.freedom07, " "));
                lXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", iDetail.freedom08, " "));
                lXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", iDetail.freedom09, " "));
                lXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", iDetail.freedom10, " "));
                lXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", iDetail.freedom11, " "));
                lXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", iDetail.freedom12, " "));
                lXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", iDetail.freedom13, " "));
                lXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", iDetail.freedom14.ToString("0.00000000"), " "));
                lXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", iDetail.freedom15.ToString("0.00000000"), " "));
                lXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", iDetail.freedom16.ToString("0.00000000"), " "));
                lXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", iDetail.freedomdatedif, " "));
                lXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", iDetail.innumber, " "));
                lXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", iDetail.invchcode, " "));
                lXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", iDetail.invchtype, " "));
                lXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", iDetail.indlyorder, " "));
                lXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", iDetail.offerqty, " "));
                lXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", iDetail.requiredate, " "));
                lXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", iDetail.workhour, " "));
                lXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", iDetail.sourcevchcode2, " "));
                lXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", iDetail.sourcevchtype2, " "));
                lXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", iDetail.workgroupid, " "));
                lXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", iDetail.workplanvchcode, " "));
                lXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", iDetail.finishdate, " "));
                lXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", iDetail.leveal, " "));
                lXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", iDetail.processtypeid, " "));
                lXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", iDetail.nextprocesstypeid, " "));
                lXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", iDetail.compact, " "));
                lXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", iDetail.currentstep, " "));
                lXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", iDetail.allsteps, " "));
                lXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", iDetail.datebegin, " "));
                lXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", iDetail.timestamp, " "));
                lXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", iDetail.fixid, " "));
                lXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", iDetail.bomtype, " "));
                lXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", iDetail.refill, " "));
                lXml.Append(@"/>");
            }

            lXml.Append("</Root>");

            // FDetailXml is always replaced, with an empty <Root></Root> for a draft that has no
            // rows.
            FDetailXml = lXml.ToString();
        }
    }
}
