/*
 * Turns a purchase inbound bill's rows into XML strings and stores them in inherited fields: a
 * detail payload, a source order quantity payload, an inbound row quantity payload and a stock
 * payload. FormatDetailXml first runs the base formatter, then picks one of two writers.
 * FormatNewXml posts each row's full quantity. FormatModifyXml diffs the new rows against the
 * saved rows in FBackBillData, using their compared marks. FormatDeleteXml posts every quantity
 * with the sign flipped, and FormatDraftXml builds only a wider detail payload. All order records
 * are built by AppendOrderRecord, so the three quantity-posting paths share one record shape.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// 采购入库单
    /// </summary>
    public class BillInstockXml : BillBaseXml
    {
        /// <summary>
        /// 新增/删除/草稿
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatNewXml(BillData ABillData)
        {
            // FormatNewXml writes four separate payloads in one pass over the rows: the detail
            // rows, the source order quantities, the inbound row quantities and the stock changes.
            // Each payload wraps its Record elements in one Root element.
            StringBuilder ls_detail = new StringBuilder();
            // Order records go here through AppendOrderRecord. Each one carries a signed Qty
            // against the source line named by sourcevchcode, sourcevchtype and sourcedlyorder,
            // along with the row's second source fields.
            StringBuilder ls_toqty = new StringBuilder();
            // Inbound records go here. Each is keyed by PTypeID and the InDlyorder, InVchtype and
            // InVchcode triple, and carries Qty only, never qtyother.
            StringBuilder ls_outqty = new StringBuilder();
            // Stock records go here. Unlike the other two quantity payloads, every row writes one,
            // keyed by product, store, batch, production date and the four custom IDs, with both
            // Qty and QtyOther.
            StringBuilder ls_stock = new StringBuilder();

            // These flags record whether a payload received any record, so that an empty Root is
            // never assigned to FToQtyXml or FOutQtyXml.
            bool ToQtyFlag = false, OutQtyFlag = false;

            // The four Root elements are opened before the loop and closed after it, so all
            // records of one payload sit inside a single element. Anything appended after the
            // closing tags would fall outside the document element.
            ls_detail.Append("<Root>");
            ls_toqty.Append("<Root>");
            ls_outqty.Append("<Root>");
            ls_stock.Append("<Root>");

            // Records follow the order of ABillData.Details. RowNo is read from each row's rowNo
            // field rather than from the loop position, so the numbers sent are whatever the rows
            // already hold.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                // The header values vchcode, vchtype, billdate, period, btypeid, etypeid,
                // projectid and etypeid2 are repeated in every row record. A bill of three rows
                // therefore writes the same Vchcode three times.
                ls_detail.Append("<Record ");
                // ReplaceSpecialChar formats each attribute as Name="value" followed by one space,
                // which separates it from the next attribute and from the closing "/>".
                ls_detail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lBillDetail.rowNo, " "));
                ls_detail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is written as yyyy-MM-dd, so its format does not depend on the client's
                // culture.
                ls_detail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ls_detail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                ls_detail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 come from the row, so rows on one bill can name different
                // stores. BTypeID and ETypeID come from the header and are the same on every
                // record.
                ls_detail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                ls_detail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                ls_detail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ls_detail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                // ProDate is part of the stock key written further down. ProduceDate appears only
                // in this detail record and never affects which stock record a row posts to.
                ls_detail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                ls_detail.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lBillDetail.producedate, " "));
                ls_detail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lBillDetail.costmode, " "));
                // These three source attributes name the same source line that AppendOrderRecord
                // writes as OrderVchcode, OrderVchtype and OrderDlyorder, so the detail record and
                // its order record agree on the source.
                ls_detail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lBillDetail.sourcevchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lBillDetail.sourcevchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lBillDetail.sourcedlyorder, " "));
                // The second source triple is copied unchanged into both this record and the order
                // record. No condition in this class tests it.
                ls_detail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lBillDetail.sourcevchcode2, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lBillDetail.sourcevchtype2, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", lBillDetail.sourcedlyorder2, " "));
                ls_detail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lBillDetail.unit, " "));
                ls_detail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                // Prices are written with six decimal places. Totals and quantities go through the
                // default formatting instead.
                ls_detail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lBillDetail.price.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lBillDetail.total, " "));
                ls_detail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lBillDetail.discount, " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lBillDetail.discountprice.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lBillDetail.discounttotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lBillDetail.tax, " "));
                ls_detail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lBillDetail.taxprice.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lBillDetail.taxtotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lBillDetail.tax_total, " "));
                ls_detail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lBillDetail.qty2, " "));
                ls_detail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lBillDetail.invoicetotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lBillDetail.comment, " "));
                ls_detail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lBillDetail.usedtype, " "));
                ls_detail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lBillDetail.pdetail, " "));
                // The user-defined detail attributes take ftypeid, stypeid, c3typeid and c4typeid,
                // the same values the stock payload sends as Custom1 to Custom4.
                ls_detail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lBillDetail.stypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                ls_detail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                ls_detail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lBillDetail.wtypeid, " "));
                // Dlyorder is the value FormatModifyXml pairs rows on. A row whose dlyorder is 0
                // is handled there as newly added, with full quantities.
                ls_detail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lBillDetail.dlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lBillDetail.freedom01, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lBillDetail.freedom02, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lBillDetail.freedom03, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lBillDetail.freedom04, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lBillDetail.freedom05, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lBillDetail.freedom06, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lBillDetail.freedom07, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lBillDetail.freedom08, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lBillDetail.freedom09, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lBillDetail.freedom10, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lBillDetail.freedom11, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lBillDetail.freedom12, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lBillDetail.freedom13, " "));
                // Freedom14 to Freedom16 are numeric and are written with eight decimal places,
                // unlike the other Freedom fields.
                ls_detail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lBillDetail.freedom14.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lBillDetail.freedom15.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lBillDetail.freedom16.ToString("0.00000000"), " "));
                // FreeDomDateDif and the attributes after it go back to default formatting, like
                // Freedom01 to Freedom13.
                ls_detail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lBillDetail.freedomdatedif, " "));
                // InNumber and the inbound triple are written on every detail record. That
                // includes rows whose indlyorder is 0, which get no inbound record.
                ls_detail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lBillDetail.innumber, " "));
                ls_detail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lBillDetail.offerqty, " "));
                ls_detail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lBillDetail.requiredate, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lBillDetail.workhour, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lBillDetail.workgroupid, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lBillDetail.workplanvchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lBillDetail.finishdate, " "));
                ls_detail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lBillDetail.leveal, " "));
                ls_detail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lBillDetail.processtypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lBillDetail.nextprocesstypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lBillDetail.compact, " "));
                ls_detail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lBillDetail.currentstep, " "));
                ls_detail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lBillDetail.allsteps, " "));
                ls_detail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lBillDetail.datebegin, " "));
                ls_detail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lBillDetail.timestamp, " "));
                ls_detail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lBillDetail.fixid, " "));
                ls_detail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lBillDetail.bomtype, " "));
                ls_detail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lBillDetail.refill, " "));
                ls_detail.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", lBillDetail.btypeothercode, " "));
                ls_detail.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", lBillDetail.detailsign, " "));
                // The three _Unit prices use the same six-decimal format as Price, DiscountPrice
                // and TaxPrice. When the current culture uses a dot separator, a price of 2.5 is
                // written as 2.500000.
                ls_detail.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", lBillDetail.price_unit.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", lBillDetail.discountprice_unit.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", lBillDetail.taxprice_unit.ToString("0.000000"), " "));
                ls_detail.Append("/>");

                // Only rows copied from a source order (sourcedlyorder not 0) report a quantity
                // back to that order. On a new bill the full row quantity is sent, with a positive
                // sign.
                if (lBillDetail.sourcedlyorder != 0)
                {
                    // The flag is set only on this branch. If every row has sourcedlyorder 0,
                    // FToQtyXml keeps whatever value it had before this call.
                    ToQtyFlag = true;

                    AppendOrderRecord(ls_toqty, lBillDetail, lBillDetail.qty);
                }

                // Only rows that reference an inbound row (indlyorder not 0) post to the inbound
                // payload, again with the full positive quantity.
                if (lBillDetail.indlyorder != 0)
                {
                    OutQtyFlag = true;

                    // The inbound record leaves out store, batch and custom IDs, so inbound
                    // postings are tracked per inbound line and product only.
                    ls_outqty.Append("<Record ");
                    ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                    ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                    ls_outqty.Append("/>");
                }

                // Every row adds stock, whatever its references. The stock key is ptypeid,
                // ktypeid, blockno, prodate and the four custom IDs, and the same key fields are
                // compared when a bill is modified.
                ls_stock.Append("<Record ");
                ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                // Both quantities are posted in full. A row with qty 5 and qtyother 2 posts Qty 5
                // and QtyOther 2 to its stock key.
                ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                ls_stock.Append("/>");
            }
            // Closing tags are written even for payloads that received no records. The flags below
            // decide whether such a payload is kept, not its content.
            ls_detail.Append("</Root>");
            ls_toqty.Append("</Root>");
            ls_outqty.Append("</Root>");
            ls_stock.Append("</Root>");

            // The detail payload is always assigned, even when there are no rows, which gives an
            // empty <Root></Root>. The stock payload is also always assigned.
            FDetailXml = ls_detail.ToString();
            // Source order and inbound payloads are assigned only when at least one row carried a
            // reference. Otherwise those fields are left as they were.
            if (ToQtyFlag)
                FToQtyXml = ls_toqty.ToString();
            // Like the source order payload, the inbound payload is kept only when a row with a
            // nonzero indlyorder set its flag.
            if (OutQtyFlag)
                FOutQtyXml = ls_outqty.ToString();
            // Because this assignment is unconditional, FStockXml holds this bill's stock payload
            // after every call, whatever it held before.
            FStockXml = ls_stock.ToString();
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatModifyXml(BillData ABillData)
        {
            // These are the same four builders as in FormatNewXml. Here, though, the three
            // quantity payloads carry changes relative to the saved bill rather than full row
            // quantities.
            StringBuilder ls_detail = new StringBuilder();
            StringBuilder ls_toqty = new StringBuilder();
            StringBuilder ls_outqty = new StringBuilder();
            StringBuilder ls_stock = new StringBuilder();

            // StockFlag is needed here because, unlike in FormatNewXml, the stock payload is
            // assigned only when some record was written.
            bool ToQtyFlag = false, OutQtyFlag = false, StockFlag = false;

            ls_detail.Append("<Root>");
            ls_toqty.Append("<Root>");
            ls_outqty.Append("<Root>");
            ls_stock.Append("<Root>");

            // The matching loop below reads the compared marks on FBackBillData.Details and sets
            // them to 1. Those marks decide which saved rows are later treated as deleted, so this
            // call has to come before any matching.
            ReSetBackBillData();
            // Every new row writes a full detail record whether or not it matches a saved row, so
            // FDetailXml describes the whole new bill.
            foreach (BillDetail lBillDetailNew in ABillData.Details)
            {
                // The attribute list matches the one in FormatNewXml, so the detail payload has
                // the same shape whichever writer FormatDetailXml picks. A field added to one list
                // and not the other would make that shape depend on bill state.
                ls_detail.Append("<Record ");
                ls_detail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lBillDetailNew.rowNo, " "));
                ls_detail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ls_detail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                ls_detail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetailNew.ktypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lBillDetailNew.ktypeid2, " "));
                ls_detail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                ls_detail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ls_detail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetailNew.blockno, " "));
                ls_detail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetailNew.prodate, " "));
                ls_detail.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lBillDetailNew.producedate, " "));
                ls_detail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lBillDetailNew.costmode, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lBillDetailNew.sourcevchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lBillDetailNew.sourcevchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lBillDetailNew.sourcedlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lBillDetailNew.sourcevchcode2, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lBillDetailNew.sourcevchtype2, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", lBillDetailNew.sourcedlyorder2, " "));
                ls_detail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lBillDetailNew.unit, " "));
                // The detail record carries the full new quantity, not the difference. Only the
                // three quantity payloads below carry deltas.
                ls_detail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetailNew.qty, " "));
                ls_detail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lBillDetailNew.price.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lBillDetailNew.total, " "));
                ls_detail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lBillDetailNew.discount, " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lBillDetailNew.discountprice.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lBillDetailNew.discounttotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lBillDetailNew.tax, " "));
                ls_detail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lBillDetailNew.taxprice.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lBillDetailNew.taxtotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lBillDetailNew.tax_total, " "));
                ls_detail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lBillDetailNew.qty2, " "));
                ls_detail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lBillDetailNew.invoicetotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lBillDetailNew.comment, " "));
                ls_detail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lBillDetailNew.usedtype, " "));
                ls_detail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lBillDetailNew.pdetail, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lBillDetailNew.ftypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lBillDetailNew.stypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lBillDetailNew.c3typeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lBillDetailNew.c4typeid, " "));
                ls_detail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetailNew.qtyother, " "));
                ls_detail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lBillDetailNew.wtypeid, " "));
                // This Dlyorder is the value compared against the FBackBillData rows below to find
                // the saved counterpart.
                ls_detail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lBillDetailNew.dlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lBillDetailNew.freedom01, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lBillDetailNew.freedom02, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lBillDetailNew.freedom03, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lBillDetailNew.freedom04, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lBillDetailNew.freedom05, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lBillDetailNew.freedom06, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lBillDetailNew.freedom07, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lBillDetailNew.freedom08, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lBillDetailNew.freedom09, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lBillDetailNew.freedom10, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lBillDetailNew.freedom11, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lBillDetailNew.freedom12, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lBillDetailNew.freedom13, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lBillDetailNew.freedom14.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lBillDetailNew.freedom15.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lBillDetailNew.freedom16.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lBillDetailNew.freedomdatedif, " "));
                ls_detail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lBillDetailNew.innumber, " "));
                ls_detail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetailNew.invchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetailNew.invchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetailNew.indlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lBillDetailNew.offerqty, " "));
                ls_detail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lBillDetailNew.requiredate, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lBillDetailNew.workhour, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lBillDetailNew.workgroupid, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lBillDetailNew.workplanvchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lBillDetailNew.finishdate, " "));
                ls_detail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lBillDetailNew.leveal, " "));
                ls_detail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lBillDetailNew.processtypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lBillDetailNew.nextprocesstypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lBillDetailNew.compact, " "));
                ls_detail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lBillDetailNew.currentstep, " "));
                ls_detail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lBillDetailNew.allsteps, " "));
                ls_detail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lBillDetailNew.datebegin, " "));
                ls_detail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lBillDetailNew.timestamp, " "));
                ls_detail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lBillDetailNew.fixid, " "));
                ls_detail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lBillDetailNew.bomtype, " "));
                ls_detail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lBillDetailNew.refill, " "));
                ls_detail.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", lBillDetailNew.btypeothercode, " "));
                ls_detail.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", lBillDetailNew.detailsign, " "));
                ls_detail.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", lBillDetailNew.price_unit.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", lBillDetailNew.discountprice_unit.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", lBillDetailNew.taxprice_unit.ToString("0.000000"), " "));
                ls_detail.Append("/>");

                // A row with dlyorder 0 has no saved counterpart, so it is treated like a row on a
                // new bill: the full quantity goes to the source order, inbound and stock
                // payloads.
                if (lBillDetailNew.dlyorder == 0)
                {
                    // The rule is the same as in FormatNewXml: only a nonzero sourcedlyorder
                    // writes an order record, with the full quantity and a positive sign.
                    if (lBillDetailNew.sourcedlyorder != 0)
                    {
                        ToQtyFlag = true;

                        AppendOrderRecord(ls_toqty, lBillDetailNew, lBillDetailNew.qty);
                    }
                    // A nonzero indlyorder posts the full quantity to that inbound line. For a new
                    // row of 6, the record carries Qty="6".
                    if (lBillDetailNew.indlyorder != 0)
                    {
                        OutQtyFlag = true;

                        ls_outqty.Append("<Record ");
                        ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                        ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetailNew.indlyorder, " "));
                        ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetailNew.invchtype, " "));
                        ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetailNew.invchcode, " "));
                        ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetailNew.qty, " "));
                        ls_outqty.Append("/>");
                    }

                    // Every unmatched new row writes a stock record, so any bill that contains
                    // such a row has FStockXml assigned.
                    StockFlag = true;

                    ls_stock.Append("<Record ");
                    ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                    ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetailNew.ktypeid, " "));
                    ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetailNew.blockno, " "));
                    ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetailNew.prodate, " "));
                    ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetailNew.ftypeid, " "));
                    ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetailNew.stypeid, " "));
                    ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetailNew.c3typeid, " "));
                    ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetailNew.c4typeid, " "));
                    // Full quantities are posted because there is no saved row to subtract. A new
                    // row of 4 with qtyother 1 adds Qty 4 and QtyOther 1.
                    ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetailNew.qty, " "));
                    ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetailNew.qtyother, " "));
                    ls_stock.Append("/>");
                }
                else
                {
                    // The new row is matched to the first saved row that has the same dlyorder and
                    // has not already been claimed. That saved row is marked compared = 1 so it is
                    // not reused and is not reversed as deleted in the loop after this one.
                    for (int i = 0; i < FBackBillData.Details.Count; ++i)
                    {
                        // Skipping claimed rows lets duplicates pair in order. With two saved rows
                        // of dlyorder 7, the first new row with 7 takes the earlier one, and a
                        // second new row with 7 takes the later one.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;

                        // Pairing uses dlyorder alone. A saved row with a different product, store
                        // or quantity still pairs, and those differences are handled further down
                        // as key changes or deltas.
                        BillDetail lBillDetailBack = FBackBillData.Details[i];
                        if (lBillDetailNew.dlyorder == lBillDetailBack.dlyorder)
                        {
                            FBackBillData.Details[i].compared = 1;
                            // Both changes are deltas between the new and saved values. For
                            // example, a new qty of 12 against a saved qty of 10 gives lQty = 2,
                            // and a new qty of 8 against 10 gives -2. Func.ToQty is applied to the
                            // raw difference.
                            double lQty = Func.ToQty(lBillDetailNew.qty - lBillDetailBack.qty);
                            // lQtyOther is used only in the stock delta record. The order and
                            // inbound payloads never carry qtyother.
                            double lQtyOther = Func.ToQty(lBillDetailNew.qtyother - lBillDetailBack.qtyother);

                            // Changes of 1e-05 or less count as no change, so an edit that leaves
                            // the quantity the same adds no source order record. The delta is
                            // sent only while the row keeps the same source reference.
                            if (lBillDetailNew.sourcedlyorder != 0 && lBillDetailNew.sourcedlyorder == lBillDetailBack.sourcedlyorder
                                && lBillDetailNew.sourcevchcode == lBillDetailBack.sourcevchcode && Math.Abs(lQty) > 1e-05)
                            {
                                ToQtyFlag = true;

                                // lQty can be negative here. A row lowered from 10 to 6 posts Qty
                                // -4 to the same source line.
                                AppendOrderRecord(ls_toqty, lBillDetailNew, lQty);
                            }
                            // When the source reference changed, the full new quantity goes to the
                            // new source and the full saved quantity is given back to the old one.
                            else if (lBillDetailNew.sourcedlyorder != lBillDetailBack.sourcedlyorder
                                || lBillDetailNew.sourcevchcode != lBillDetailBack.sourcevchcode)
                            {
                                // Only sourcedlyorder and sourcevchcode are compared, so a change
                                // in sourcevchtype or in the second source fields alone never
                                // reaches this branch. When the reference is unchanged and the
                                // change is within 1e-05, neither this branch nor the one above
                                // writes anything.
                                if (lBillDetailNew.sourcedlyorder != 0)
                                {
                                    ToQtyFlag = true;

                                    AppendOrderRecord(ls_toqty, lBillDetailNew, lBillDetailNew.qty);
                                }
                                if (lBillDetailBack.sourcedlyorder != 0)
                                {
                                    ToQtyFlag = true;

                                    // The record is built from the saved row, so the reversal uses
                                    // the saved product and saved source fields, including the
                                    // saved second source triple.
                                    AppendOrderRecord(ls_toqty, lBillDetailBack, -1.0 * lBillDetailBack.qty);
                                }
                            }

                            // The delta is posted to the inbound row only when the row still
                            // points at the same inbound row: the same indlyorder, invchcode and
                            // invchtype.
                            if (lBillDetailNew.indlyorder != 0
                                && lBillDetailNew.indlyorder == lBillDetailBack.indlyorder
                                && lBillDetailNew.invchcode == lBillDetailBack.invchcode
                                && lBillDetailNew.invchtype == lBillDetailBack.invchtype)
                            {
                                // When the inbound reference is the same, an unchanged quantity
                                // writes no inbound record.
                                if (Math.Abs(lQty) > 1e-05)
                                {
                                    // For a row still on the same inbound line that goes from 10
                                    // to 7, this writes Qty="-3".
                                    OutQtyFlag = true;

                                    ls_outqty.Append("<Record ");
                                    ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetailNew.indlyorder, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetailNew.invchtype, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetailNew.invchcode, " "));
                                    // lQty is the difference computed above, not the row quantity,
                                    // so the inbound line is adjusted by the change only.
                                    ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                    ls_outqty.Append("/>");
                                }
                            }
                            else
                            {
                                // When the inbound reference changed, the full new quantity goes
                                // to the new reference and the full saved quantity is taken back
                                // from the old one. For example, a saved 10 on row A and a new 12
                                // on row B give +12 for B and -10 for A.
                                if (lBillDetailNew.indlyorder != 0)
                                {
                                    // This branch also runs when neither row references an inbound
                                    // line; both checks are then false and nothing is written. It
                                    // also runs when only invchtype changed, which gives a full
                                    // posting to the new triple and a full reversal from the old
                                    // one.
                                    OutQtyFlag = true;

                                    ls_outqty.Append("<Record ");
                                    ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetailNew.indlyorder, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetailNew.invchtype, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetailNew.invchcode, " "));
                                    // The full new quantity is posted, not lQty, because the new
                                    // inbound line had nothing from this row before.
                                    ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetailNew.qty, " "));
                                    ls_outqty.Append("/>");
                                }
                                // The saved row's ptypeid is used here, not the new one, so the
                                // reversal lands on the goods that were originally recorded.
                                if (lBillDetailBack.indlyorder != 0)
                                {
                                    // The reversal is skipped when the saved row had no inbound
                                    // reference, so a row that gains an inbound link writes only
                                    // the positive record above.
                                    OutQtyFlag = true;

                                    ls_outqty.Append("<Record ");
                                    ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailBack.ptypeid, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetailBack.indlyorder, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetailBack.invchtype, " "));
                                    ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetailBack.invchcode, " "));
                                    // The saved quantity is negated whatever the new quantity is:
                                    // a saved 10 gives Qty="-10".
                                    ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * lBillDetailBack.qty, " "));
                                    ls_outqty.Append("/>");
                                }
                            }

                            // Any change to the stock key (ptypeid, ktypeid, blockno, prodate or
                            // any of the four custom IDs) turns the change into two records: the
                            // full new quantity on the new key and the full saved quantity removed
                            // from the old key. A delta would post to only one of the two keys.
                            if (!lBillDetailNew.ptypeid.Equals(lBillDetailBack.ptypeid)
                                || !lBillDetailNew.ktypeid.Equals(lBillDetailBack.ktypeid)
                                || !lBillDetailNew.blockno.Equals(lBillDetailBack.blockno)
                                || !lBillDetailNew.prodate.Equals(lBillDetailBack.prodate)
                                || !lBillDetailNew.ftypeid.Equals(lBillDetailBack.ftypeid)
                                || !lBillDetailNew.stypeid.Equals(lBillDetailBack.stypeid)
                                || !lBillDetailNew.c3typeid.Equals(lBillDetailBack.c3typeid)
                                || !lBillDetailNew.c4typeid.Equals(lBillDetailBack.c4typeid))
                            {
                                // Both records below are written on a key change even when the
                                // quantity is unchanged. A row of 10 moved from one batch to
                                // another writes +10 on the new batch and -10 on the old one.
                                StockFlag = true;

                                ls_stock.Append("<Record ");
                                ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetailNew.ktypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetailNew.blockno, " "));
                                ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetailNew.prodate, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetailNew.ftypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetailNew.stypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetailNew.c3typeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetailNew.c4typeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetailNew.qty, " "));
                                // QtyOther is also posted in full on the new key, together with
                                // Qty.
                                ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetailNew.qtyother, " "));
                                ls_stock.Append("/>");

                                // This reversal of the saved row keeps stock on the old key
                                // correct. For example, a saved 10 in store A moved to 12 in store
                                // B gives +12 for B and -10 for A.
                                ls_stock.Append("<Record ");
                                // The reversal is keyed entirely by the saved row's fields, so it
                                // lands on the exact stock key the saved bill posted to.
                                ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailBack.ptypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetailBack.ktypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetailBack.blockno, " "));
                                ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetailBack.prodate, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetailBack.ftypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetailBack.stypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetailBack.c3typeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetailBack.c4typeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * lBillDetailBack.qty, " "));
                                // Both quantities are negated. A saved row with qty 10 and
                                // qtyother 3 writes Qty -10 and QtyOther -3.
                                ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * lBillDetailBack.qtyother, " "));
                                ls_stock.Append("/>");
                            }
                            else
                            {
                                // When the key is unchanged, one delta record is written. It is
                                // written even when lQty and lQtyOther are both zero, because no
                                // threshold is applied here.
                                StockFlag = true;

                                // The key fields here come from the new row, and on this branch
                                // they equal the saved row's. The delta therefore lands on the
                                // same key the saved bill used: a row that stays in the same store
                                // and batch and goes from 10 to 12 posts Qty 2.
                                ls_stock.Append("<Record ");
                                ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailNew.ptypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetailNew.ktypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetailNew.blockno, " "));
                                ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetailNew.prodate, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetailNew.ftypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetailNew.stypeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetailNew.c3typeid, " "));
                                ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetailNew.c4typeid, " "));
                                // lQty and lQtyOther are differences, not totals. For example,
                                // qtyother going from 3 to 5 posts QtyOther = 2.
                                ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lQtyOther, " "));
                                ls_stock.Append("/>");
                            }
                            // Only one saved row is consumed per new row. Without the break, a
                            // second saved row with the same dlyorder would also be marked and
                            // diffed against this row.
                            break;
                        }
                    }
                }
            }

            // Saved rows still unmarked after matching had no counterpart among the new rows, so
            // they are treated as removed. All of their quantities are reversed, using the saved
            // row's own values.
            for (int i = 0; i < FBackBillData.Details.Count; ++i)
            {
                // This loop has to run after the matching loop, because it relies on every paired
                // saved row already being marked. Run earlier, it would reverse rows that are
                // still on the bill.
                if (FBackBillData.Details[i].compared == 1)
                    continue;

                // Every record in this body reads from the saved row, since there is no new row to
                // take values from.
                BillDetail lBillDetailBack = FBackBillData.Details[i];

                if (lBillDetailBack.sourcedlyorder != 0)
                {
                    // The flag is set here even when no new row has a source, so FToQtyXml is
                    // assigned when the only source activity is a removal.
                    ToQtyFlag = true;

                    // The sign is negative so the server gives the removed quantity back to the
                    // source order.
                    AppendOrderRecord(ls_toqty, lBillDetailBack, -1.0 * lBillDetailBack.qty);
                }
                // A removed row of 4 on an inbound line writes Qty="-4" for that line.
                if (lBillDetailBack.indlyorder != 0)
                {
                    OutQtyFlag = true;

                    // The reversal uses the saved row's ptypeid and inbound triple, matching what
                    // the saved bill posted.
                    ls_outqty.Append("<Record ");
                    ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailBack.ptypeid, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetailBack.indlyorder, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetailBack.invchtype, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetailBack.invchcode, " "));
                    ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * lBillDetailBack.qty, " "));
                    ls_outqty.Append("/>");
                }

                // Every removed row writes a stock reversal, so StockFlag is set whenever at least
                // one saved row is left unmatched.
                StockFlag = true;

                // The stock key is the saved row's, so the removal comes off the key the saved
                // bill posted to.
                ls_stock.Append("<Record ");
                ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetailBack.ptypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetailBack.ktypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetailBack.blockno, " "));
                ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetailBack.prodate, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetailBack.ftypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetailBack.stypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetailBack.c3typeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetailBack.c4typeid, " "));
                // A removed row with qty 8 and qtyother 2 writes Qty -8 and QtyOther -2.
                ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * lBillDetailBack.qty, " "));
                ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * lBillDetailBack.qtyother, " "));
                ls_stock.Append("/>");
            }

            ls_detail.Append("</Root>");
            ls_toqty.Append("</Root>");
            ls_outqty.Append("</Root>");
            ls_stock.Append("</Root>");
            
            // FDetailXml holds only the new rows. Removed rows appear only as reversals in the
            // quantity payloads, never as detail records.
            FDetailXml = ls_detail.ToString();
            // The three flagged payloads are assigned only when at least one record was written.
            // When nothing is written, FToQtyXml, FOutQtyXml and FStockXml are not touched by this
            // method and keep whatever value they already had.
            if (ToQtyFlag)
                FToQtyXml = ls_toqty.ToString();
            if (OutQtyFlag)
                FOutQtyXml = ls_outqty.ToString();
            // Unlike FormatNewXml, the stock payload here is also conditional. Every matched row
            // writes a stock record, so it stays unassigned only when the bill has no rows at all.
            if (StockFlag)
                FStockXml = ls_stock.ToString();
        }

        /// <summary>
        /// The voucher type is passed on to the base class unchanged.
        /// </summary>
        public BillInstockXml(int AVchType)
            : base(AVchType)
        {
        }

        // Appends one record for the row's source order and second contract, with the given Qty, to sb.
        private void AppendOrderRecord(StringBuilder sb, BillDetail detail, double qty)
        {
            sb.Append("<Record ");
            // Every value comes from detail, so the caller decides which row's references are
            // posted: the saved row for reversals, the new row otherwise.
            sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
            // The source triple is written under Order names here. The detail record writes the
            // same values as SourceVchcode, SourceDlyorder and SourceVchtype.
            sb.Append(ReplaceSpecialChar("OrderVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
            sb.Append(ReplaceSpecialChar("OrderDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
            sb.Append(ReplaceSpecialChar("OrderVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
            // The second source fields keep their Source names in both the order payload and the
            // detail payload.
            sb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
            sb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail.sourcevchtype2, " "));
            sb.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", detail.sourcedlyorder2, " "));
            // qty arrives already signed and is written with default formatting. Callers pass the
            // full row quantity, a delta, or a negated saved quantity.
            sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qty, " "));
            sb.Append("/>");
        }
        /// <summary>
        /// 增、删、改、草稿
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs first, so anything it sets on the shared XML fields can be
            // overwritten by the writers called below.
            base.FormatDetailXml(ABillData);
            
            // BillNormal and BillDraft always go to FormatNewXml. Any other process type uses
            // FormatModifyXml only when BillState is BillModify or BillEdit, and falls back to
            // FormatNewXml for every other state. Only FormatModifyXml reads
            // FBackBillData.Details, so only that path depends on the saved rows.
            if (FBillProcessType == TBillProcessType.BillNormal || FBillProcessType == TBillProcessType.BillDraft)
                FormatNewXml(ABillData);
            else
                if (BillState == TBillState.BillModify || BillState == TBillState.BillEdit)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
        }

        /// <summary>
        /// A delete reverses every effect the bill had. Each payload gets the row quantities with
        /// the sign flipped, and no detail payload is built here.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base delete formatter runs first. The order and inbound fields assigned below
            // replace anything it set only when their flags are set, while FStockXml is replaced
            // unconditionally.
            base.FormatDeleteXml(ABillData);

            // There is no detail builder, because a delete sends only reversals. This method does
            // not assign FDetailXml.
            StringBuilder ls_toqty = new StringBuilder();
            StringBuilder ls_outqty = new StringBuilder();
            StringBuilder ls_stock = new StringBuilder();

            // Only two flags are needed, because the stock payload is assigned whatever the rows
            // are.
            bool ToQtyFlag = false, OutQtyFlag = false;

            ls_toqty.Append("<Root>");
            ls_outqty.Append("<Root>");
            ls_stock.Append("<Root>");

            // Rows come from ABillData, not FBackBillData, so the reversals use the quantities on
            // the bill passed in.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                if (lBillDetail.sourcedlyorder != 0)
                {
                    ToQtyFlag = true;

                    // The negative quantity returns the received amount to the source order. For
                    // example, a row of 10 posts Qty = -10.
                    AppendOrderRecord(ls_toqty, lBillDetail, -1.0 * lBillDetail.qty);
                }

                if (lBillDetail.indlyorder != 0)
                {
                    OutQtyFlag = true;

                    ls_outqty.Append("<Record ");
                    ls_outqty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                    ls_outqty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                    // For a row of 5 on an inbound line, this writes Qty="-5" to that line.
                    ls_outqty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * lBillDetail.qty, " "));
                    ls_outqty.Append("/>");
                }

                // Every row writes a stock reversal on its own key, whatever its source or inbound
                // references.
                ls_stock.Append("<Record ");
                ls_stock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                ls_stock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                ls_stock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                // Stock is always reduced by the full row quantity and by the full qtyother.
                ls_stock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * lBillDetail.qty, " "));
                ls_stock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * lBillDetail.qtyother, " "));
                ls_stock.Append("/>");
            }

            // Closing tags go on all three builders even when no record was appended. An unused
            // order or inbound payload is then a bare Root pair that its flag keeps from being
            // assigned.
            ls_toqty.Append("</Root>");
            ls_outqty.Append("</Root>");
            ls_stock.Append("</Root>");

            if (ToQtyFlag)
                FToQtyXml = ls_toqty.ToString();
            if (OutQtyFlag)
                FOutQtyXml = ls_outqty.ToString();
            // The stock payload is always assigned, even when there are no rows. The other two are
            // assigned only when a referenced row exists.
            FStockXml = ls_stock.ToString();
        }

        /// <summary>
        /// The draft detail payload carries more fields than the posted one: ATypeID, MTypeID,
        /// Position, Position2 and DifAtype. No quantity payloads are built, so a draft does not
        /// touch orders, inbound rows or stock here.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatter runs first, and the FDetailXml assigned at the end replaces
            // whatever it set on that field.
            base.FormatDraftXml(ABillData);

            // Only a detail builder exists, so FToQtyXml, FOutQtyXml and FStockXml are not
            // assigned by this method.
            StringBuilder ls_detail = new StringBuilder();
            ls_detail.Append("<Root>");

            // Rows are written in list order with no flag, so an empty row list still yields a
            // Root element with no records.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                ls_detail.Append("<Record ");
                ls_detail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lBillDetail.rowNo, " "));
                ls_detail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ls_detail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID comes from the row and is written only in the draft detail record.
                ls_detail.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", lBillDetail.atypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                ls_detail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                // Unlike the other writers, the draft takes ProjectID from the row rather than
                // from the bill header.
                ls_detail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", lBillDetail.projectid, " "));
                // MTypeID, Position and Position2 are likewise row fields that appear only in this
                // draft record.
                ls_detail.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", lBillDetail.mtypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ls_detail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lBillDetail.position, " "));
                ls_detail.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", lBillDetail.position2, " "));
                // DifAtype is filled from the row's orec field.
                ls_detail.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", lBillDetail.orec, " "));
                // Apart from ATypeID, MTypeID, Position, Position2, DifAtype and the row-level
                // ProjectID, the attributes from here on match the posted detail record in name
                // and order.
                ls_detail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                ls_detail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                ls_detail.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lBillDetail.producedate, " "));
                ls_detail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lBillDetail.costmode, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lBillDetail.sourcevchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lBillDetail.sourcevchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lBillDetail.sourcedlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lBillDetail.sourcevchcode2, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lBillDetail.sourcevchtype2, " "));
                ls_detail.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", lBillDetail.sourcedlyorder2, " "));
                ls_detail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lBillDetail.unit, " "));
                // Quantity and price attributes use the same formats as the posted writers:
                // default formatting for quantities and totals, six decimals for prices and eight
                // for Freedom14 to Freedom16.
                ls_detail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                ls_detail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lBillDetail.price.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lBillDetail.total, " "));
                ls_detail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lBillDetail.discount, " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lBillDetail.discountprice.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lBillDetail.discounttotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lBillDetail.tax, " "));
                ls_detail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lBillDetail.taxprice.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lBillDetail.taxtotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lBillDetail.tax_total, " "));
                ls_detail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lBillDetail.qty2, " "));
                ls_detail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lBillDetail.invoicetotal, " "));
                ls_detail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lBillDetail.comment, " "));
                ls_detail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lBillDetail.usedtype, " "));
                ls_detail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lBillDetail.pdetail, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lBillDetail.stypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                ls_detail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                ls_detail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                ls_detail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lBillDetail.wtypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lBillDetail.dlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lBillDetail.freedom01, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lBillDetail.freedom02, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lBillDetail.freedom03, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lBillDetail.freedom04, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lBillDetail.freedom05, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lBillDetail.freedom06, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lBillDetail.freedom07, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lBillDetail.freedom08, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lBillDetail.freedom09, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lBillDetail.freedom10, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lBillDetail.freedom11, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lBillDetail.freedom12, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lBillDetail.freedom13, " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lBillDetail.freedom14.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lBillDetail.freedom15.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lBillDetail.freedom16.ToString("0.00000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lBillDetail.freedomdatedif, " "));
                ls_detail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lBillDetail.innumber, " "));
                ls_detail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                ls_detail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                ls_detail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lBillDetail.offerqty, " "));
                ls_detail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lBillDetail.requiredate, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lBillDetail.workhour, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lBillDetail.workgroupid, " "));
                ls_detail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lBillDetail.workplanvchcode, " "));
                ls_detail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lBillDetail.finishdate, " "));
                ls_detail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lBillDetail.leveal, " "));
                ls_detail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lBillDetail.processtypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lBillDetail.nextprocesstypeid, " "));
                ls_detail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lBillDetail.compact, " "));
                ls_detail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lBillDetail.currentstep, " "));
                ls_detail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lBillDetail.allsteps, " "));
                ls_detail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lBillDetail.datebegin, " "));
                ls_detail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lBillDetail.timestamp, " "));
                ls_detail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lBillDetail.fixid, " "));
                ls_detail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lBillDetail.bomtype, " "));
                ls_detail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lBillDetail.refill, " "));
                ls_detail.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", lBillDetail.btypeothercode, " "));
                ls_detail.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", lBillDetail.detailsign, " "));
                ls_detail.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", lBillDetail.price_unit.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", lBillDetail.discountprice_unit.ToString("0.000000"), " "));
                ls_detail.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", lBillDetail.taxprice_unit.ToString("0.000000"), " "));
                ls_detail.Append("/>");
            }

            ls_detail.Append("</Root>");
            // FDetailXml is assigned unconditionally, so after a draft call it holds this bill's
            // rows, or an empty Root when there are none.
            FDetailXml = ls_detail.ToString();
        }
    }
}
