/*
 * Turns a purchase bill into the XML strings the base class sends, and picks on each call between
 * posting full quantities and posting only changes. FormatDetailXml chooses FormatNewXml or
 * FormatModifyXml from the process type and the bill state. FormatModifyXml pairs current rows
 * with original rows in FBackBillData by dlyorder and flags each matched original as compared,
 * then reverses every original that is left unflagged. FormatDeleteXml writes negative quantities
 * for every current row. FormatJsXml and FormatDraftXml both read the settlement list behind
 * MulSettleData. Each override calls its base method first and then overwrites only some of the
 * F...Xml fields, so what each field ends up holding depends on which method assigned it last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using System.Collections;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// Produces the XML strings for purchase bills: detail rows, quantities counted against source
    /// orders, stock changes, and multi-account settlement rows.
    /// </summary>
    public class BillBuyXml : BillBaseXml
    {
        /// <summary>
        /// This list holds TSettledRecord items. It starts empty, so the settlement and draft code
        /// adds nothing until a caller fills it.
        /// </summary>
        private IList FMulSettledData = new ArrayList();

        /// <summary>
        /// The voucher type goes to the base class unchanged. Apart from the settlement list, this
        /// class keeps no state of its own.
        /// </summary>
        public BillBuyXml(Int32 AVchType)
            : base(AVchType)
        { }

        // Appends one record for the row's source order and second contract, with the given Qty, to sb.
        private void AppendOrderRecord(StringBuilder sb, BillDetail detail, double qty)
        {
            // The record carries the product, the source order keys and the second-contract keys.
            // Its amount is always the qty argument: the full row quantity in FormatNewXml, a
            // signed change in FormatModifyXml, or a negated quantity in FormatDeleteXml and for
            // removed rows.
            sb.Append("<Record ");
            sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
            // The row's sourcevchcode, sourcevchtype and sourcedlyorder go out here as
            // OrderVchcode, OrderVchtype and OrderDlyorder. These are different attribute names
            // from the ones the detail record uses for the same values.
            sb.Append(ReplaceSpecialChar("OrderVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
            sb.Append(ReplaceSpecialChar("OrderVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
            sb.Append(ReplaceSpecialChar("OrderDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
            //添加第二合同
            sb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
            // The second-contract fields are written on every order-link record whatever their
            // values. The callers' test on sourcedlyorder is the only condition applied before a
            // record is written.
            sb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail.sourcevchtype2, " "));
            sb.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", detail.sourcedlyorder2, " "));
            // The Qty written is the qty parameter, not detail.qty. That is why one row can
            // produce a full, a delta or a negative amount depending on the caller.
            sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qty, " "));
            sb.Append("/>");
        }
        /// <summary>
        /// Callers may replace the whole list. A null value would make the Count checks below
        /// throw.
        /// </summary>
        public IList MulSettleData
        {
            get
            {
                // The getter returns the live list, not a copy. Records a caller adds through it
                // are read by the next FormatJsXml or FormatDraftXml call.
                return FMulSettledData;
            }
            set
            {
                // The assigned list is stored as it is. Its elements are cast to TSettledRecord
                // only later, when settlement or draft XML is built, so a wrong element type fails
                // there and not here.
                this.FMulSettledData = value;
            }
        }

        /// <summary>
        /// Builds the detail, order-link and stock XML for a bill that has no original to compare
        /// against. Every row contributes its full quantity.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            //处理单据明细
            StringBuilder itemXml = new StringBuilder();
            // toItemXml gathers the order-link records and StockXml the stock records. Each
            // builder gets its Root end tag only after the loop finishes.
            StringBuilder toItemXml = new StringBuilder();
            StringBuilder outItemXml = new StringBuilder();
            StringBuilder StockXml = new StringBuilder();
            // This flag turns true as soon as any row has a nonzero sourcedlyorder. It decides
            // whether FToQtyXml is overwritten after the loop.
            Boolean IsExistsToItem = false;
            Boolean IsExistsOutItem = false;
            // The Root start tags are written before the loop. A bill with no rows still produces
            // well-formed <Root></Root> strings.
            itemXml.Append("<Root>");
            toItemXml.Append("<Root>");
            outItemXml.Append("<Root>");
            StockXml.Append("<Root>");
            // Each row produces exactly one detail record and one stock record. An order-link
            // record is added only when the row points at a source order line.
            foreach (BillDetail item in ABillData.Details)
            {
                // Every attribute is written through ReplaceSpecialChar with a trailing space as
                // its second argument, which keeps consecutive attributes separated inside the
                // Record element.
                itemXml.Append("<Record ");
                // Bill-level values (vchcode, vchtype, date, period, btypeid, etypeid, projectid,
                // etypeid2) are repeated on every row, so each detail record is self-contained.
                itemXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                itemXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                itemXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is fixed to the yyyy-MM-dd pattern so its text form does not
                // depend on the client's date settings.
                itemXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                itemXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                itemXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 both come from the row, unlike the header values written
                // around them. Only KTypeID is used again as a key in the stock record.
                itemXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                itemXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                itemXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                // The same prodate value is written under both ProDate and ProduceDate, so both
                // attribute names carry identical content.
                itemXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.prodate, " "));
                itemXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                // The source order fields are written for every row, including rows whose
                // sourcedlyorder is 0. Only the separate order-link record depends on that value.
                itemXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", item.sourcedlyorder2, " "));
                itemXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                // Qty here is the row's full current quantity. Only the order-link and stock XML
                // ever carry adjusted amounts.
                itemXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Unit prices are written with a fixed six-decimal format, while totals and
                // quantities use their default string form.
                itemXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                // Total, Discount and the total and tax values below use their default text form,
                // with no fixed number of decimals.
                itemXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                itemXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                itemXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                itemXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                // Qty2 and QtyOther are two separate values of the row. Only QtyOther is also
                // written into the stock record.
                itemXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                // The attribute is spelled InvoceTotal while the value comes from invoicetotal.
                // The spelling is part of the output, so renaming it changes the XML the receiver
                // gets.
                itemXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                itemXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                itemXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                itemXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                // The four custom type IDs ftypeid, stypeid, c3typeid and c4typeid go out as
                // UserDefined01 to 04 here and as Custom1 to Custom4 in the stock records. A
                // change to one of these fields touches both places.
                itemXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                itemXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " ")); //需要存下辅计量数量
                itemXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                // Dlyorder is the row's own line number. FormatModifyXml uses it to pair a current
                // row with its original.
                itemXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to Freedom16 are written with eight fixed decimals. The other Freedom
                // fields go out in their default form.
                itemXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                itemXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                itemXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                itemXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                itemXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                // RequireDate, FinishDate and DateBegin go out in their default string form with
                // no format applied. The header Date, by contrast, is fixed to yyyy-MM-dd.
                itemXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                itemXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                itemXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                itemXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                itemXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                itemXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                itemXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                itemXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                itemXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                itemXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                itemXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                itemXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                itemXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                itemXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                itemXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                itemXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                itemXml.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                // The per-unit price variants use the same six-decimal format as Price,
                // DiscountPrice and TaxPrice above.
                itemXml.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", item.price_unit.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", item.discountprice_unit.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", item.taxprice_unit.ToString("0.000000"), " "));
                itemXml.Append("/>");

                //存在关联订单，则需要处理生产监控的关联数
                if (item.sourcedlyorder != 0)
                {
                    // A nonzero sourcedlyorder links the row to an order line, and the order-link
                    // record then counts the row's full quantity against that line. Example: a row
                    // with qty 5 and sourcedlyorder 3 adds one record with Qty="5".
                    IsExistsToItem = true;
                    AppendOrderRecord(toItemXml, item, item.qty);
                }

                // Stock records carry only the keys that identify a stock bucket, plus qty and
                // qtyother. Positive values here add stock.
                StockXml.Append("<Record ");
                // The stock keys are ptypeid, ktypeid, blockno, prodate and the four custom type
                // IDs. FormatModifyXml compares exactly these eight fields to choose between one
                // delta record and a reverse-and-repost pair.
                StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // Qty and QtyOther are the full row amounts, the same figures written into the
                // detail record.
                StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                StockXml.Append("/>");
            }
            itemXml.Append("</Root>");
            toItemXml.Append("</Root>");
            outItemXml.Append("</Root>");
            StockXml.Append("</Root>");
            // FDetailXml is overwritten on every call. This replaces whatever base.FormatDetailXml
            // may have stored there.
            FDetailXml = itemXml.ToString();
            // The order-link XML is assigned only if some row referenced an order. Otherwise
            // FToQtyXml is left as it was before this call.
            if (IsExistsToItem)
                FToQtyXml = toItemXml.ToString();
            // Nothing in this method sets IsExistsOutItem, so FOutQtyXml is not assigned here.
            if (IsExistsOutItem)
                FOutQtyXml = outItemXml.ToString();
            // The stock XML is always assigned. It is just an empty <Root></Root> when the bill
            // has no rows.
            FStockXml = StockXml.ToString();

        }

        /// <summary>
        /// Builds the detail, order-link and stock XML for an edited bill by comparing each current
        /// row with the stored copy of the original bill in FBackBillData, so the server receives
        /// only the changes in quantity rather than the full amounts again.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            //处理单据明细
            StringBuilder itemXml = new StringBuilder();
            // These are the same four builders as in FormatNewXml. Here toItemXml and StockXml
            // receive deltas and reversals instead of full amounts.
            StringBuilder toItemXml = new StringBuilder();
            StringBuilder outItemXml = new StringBuilder();
            StringBuilder StockXml = new StringBuilder();
            Boolean IsExistsToItem = false;
            Boolean IsExistsOutItem = false;
            // Stock output has its own flag in this method. FormatNewXml, by contrast, assigns
            // FStockXml unconditionally.
            Boolean IsExistsStockItem = false;
            itemXml.Append("<Root>");
            toItemXml.Append("<Root>");
            outItemXml.Append("<Root>");
            StockXml.Append("<Root>");
            //把后台备份数据设为未处理
            this.ReSetBackBillData();
            //组合XML
            foreach (BillDetail item in ABillData.Details)
            {
                // The detail record lists the row's current values in full, with the same
                // attributes as FormatNewXml. Only the order-link and stock XML below are computed
                // against the original bill.
                itemXml.Append("<Record ");
                itemXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                itemXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                itemXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                itemXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                itemXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                itemXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                itemXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                itemXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                itemXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                itemXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.prodate, " "));
                itemXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", item.sourcedlyorder2, " "));
                itemXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                itemXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                itemXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                itemXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                itemXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                itemXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                itemXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                itemXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                itemXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                itemXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                itemXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                itemXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " ")); //需要存下辅计量数量
                itemXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                // The dlyorder written here is also the key matched against FBackBillData further
                // down.
                itemXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                itemXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                itemXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                itemXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                itemXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                itemXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                itemXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                itemXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                itemXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                itemXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                itemXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                itemXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                itemXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                itemXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                itemXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                itemXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                itemXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                itemXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                itemXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                itemXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                itemXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                itemXml.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));

                // These keep the six-decimal format used in FormatNewXml. Both paths therefore
                // write identical detail text for the same row.
                itemXml.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", item.price_unit.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", item.discountprice_unit.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", item.taxprice_unit.ToString("0.000000"), " "));

                itemXml.Append("/>");


                //对比原单据生成数量和库存的XML
                //表示不是来自订单开草稿的
                if (item.dlyorder == 0)
                {
                    // A row whose dlyorder is 0 has no original to pair with, so it is posted like
                    // a row in a new bill. Its full qty goes to the source order, if any, and its
                    // full qty and qtyother go to stock. No original row is flagged compared for
                    // it.
                    if (item.sourcedlyorder != 0)
                    {
                        IsExistsToItem = true;
                        AppendOrderRecord(toItemXml, item, item.qty);
                    }
                    // Stock is written for such a row even when its qty is 0.
                    IsExistsStockItem = true;
                    StockXml.Append("<Record ");
                    StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                    StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                    StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                    StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                    StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                    StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                    StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                    // The full quantity is used because nothing was posted for this row before.
                    StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                    StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                    StockXml.Append("/>");
                }
                else
                {
                    //循环原单据，找到匹配dlyorder的记录进行比较
                    for (int index = 0; index < FBackBillData.Details.Count; index++)
                    {
                        //已处理过后台数据不再处理
                        if (FBackBillData.Details[index].compared == 1)
                        {
                            // Each original row is consumed at most once. If two current rows
                            // share a dlyorder and only one original has it, the second current
                            // row finds no match.
                            continue;
                        }
                        // If the loop ends without finding an unflagged original with this
                        // dlyorder, the row writes no order-link or stock record at all.
                        BillDetail backitem = FBackBillData.Details[index];

                        //比较两个单据项的订单dlyorder，完全相同则进行数据性比较
                        if (item.dlyorder == backitem.dlyorder)
                        {
                            //修改后台数据为已处理
                            FBackBillData.Details[index].compared = 1;
                            //修改后单据项的实际数量
                            Double modifyqty = ClientCommonLibrary.Common.Func.ToQty(item.qty - backitem.qty);
                            // Both differences are current minus original, passed through
                            // Func.ToQty. Example: qty edited from 6 to 10 gives modifyqty from 4,
                            // while 10 to 6 gives -4, which lowers stock and the count held
                            // against the source order.
                            Double modifyqtyother = ClientCommonLibrary.Common.Func.ToQty(item.qtyother - backitem.qtyother);

                            //更新订单关联量（来源订单未变时只更新差额）
                            if (item.sourcedlyorder != 0 && item.sourcedlyorder == backitem.sourcedlyorder
                                && item.sourcevchcode == backitem.sourcevchcode && Math.Abs(modifyqty) > 0.00001)
                            {
                                // This branch needs the same nonzero source line and the same
                                // source voucher on both sides, plus a change larger than 0.00001.
                                // A smaller change with an unchanged source matches neither
                                // branch, so no order-link record is written.
                                IsExistsToItem = true;
                                //修改数量
                                AppendOrderRecord(toItemXml, item, modifyqty);
                            }
                            //来源订单已改：新来源增加全部数量，原来源扣减原数量
                            else if (item.sourcedlyorder != backitem.sourcedlyorder || item.sourcevchcode != backitem.sourcevchcode)
                            {
                                // When the source changes, the counts are moved rather than
                                // adjusted. Example: the original drew 6 from one order line and
                                // the edit draws 10 from another, so the new line gets +10 and the
                                // old line gets -6. A zero sourcedlyorder on either side skips
                                // that half.
                                if (item.sourcedlyorder != 0)
                                {
                                    IsExistsToItem = true;
                                    AppendOrderRecord(toItemXml, item, item.qty);
                                }
                                if (backitem.sourcedlyorder != 0)
                                {
                                    IsExistsToItem = true;
                                    // The reversal is built from backitem. It therefore carries
                                    // the original row's source keys and second-contract keys, not
                                    // the edited ones.
                                    AppendOrderRecord(toItemXml, backitem, -1 * backitem.qty);
                                }
                            }

                            //判断是否修改了仓库库存各项信息，修改则需增记录一条负的原记录，
                            //把原记录充抵，直接扣减原记录
                            //只修改少数数据项的单据直接扣减修改后的数量即可，如修改备注信息等
                            if (!item.ptypeid.Equals(backitem.ptypeid) ||
                                !item.ktypeid.Equals(backitem.ktypeid) ||
                                !item.blockno.Equals(backitem.blockno) ||
                                !item.prodate.Equals(backitem.prodate) ||
                                !item.ftypeid.Equals(backitem.ftypeid) ||
                                !item.stypeid.Equals(backitem.stypeid) ||
                                !item.c3typeid.Equals(backitem.c3typeid) ||
                                !item.c4typeid.Equals(backitem.c4typeid))
                            {
                                // A change in any of the eight stock keys means the amount leaves
                                // one stock bucket and enters another. A single delta record under
                                // one set of keys cannot express that.
                                IsExistsStockItem = true;
                                StockXml.Append("<Record ");
                                StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                // The edited row is posted at its full quantity under its new
                                // keys. Example: the original put 6 into one warehouse and the
                                // edit puts 10 into another, so this record adds 10 and the next
                                // subtracts 6 from the first warehouse.
                                StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                                StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                                StockXml.Append("/>");

                                // This is the reversal of the original row. It uses backitem's
                                // keys, not item's, so the amount is taken out of the bucket it
                                // was first posted to.
                                StockXml.Append("<Record ");
                                StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backitem.ptypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", backitem.ktypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", backitem.blockno, " "));
                                StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", backitem.prodate, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", backitem.ftypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", backitem.stypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", backitem.c3typeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", backitem.c4typeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backitem.qty, " "));
                                StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * backitem.qtyother, " "));
                                StockXml.Append("/>");
                            }
                            else
                            {
                                // The stock keys are unchanged, so one record carrying the delta
                                // is enough. This record is always emitted, even when the delta is
                                // zero, which means IsExistsStockItem becomes true for every
                                // matched row.
                                IsExistsStockItem = true;
                                StockXml.Append("<Record ");
                                StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                // These are the differences computed above. For a row edited from
                                // 6 to 10 with unchanged keys, this single record carries 4 after
                                // Func.ToQty.
                                StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", modifyqty, " "));
                                StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", modifyqtyother, " "));
                                StockXml.Append("/>");
                            }
                            // This stops after the first match, so one current row never consumes
                            // more than one original row with the same dlyorder.
                            break;
                        }
                    }
                }

            }
            //遍历原单据记录，未处理的扣减原单据项剩下的数量
            for (int index = 0; index < FBackBillData.Details.Count; index++)
            {
                //已处理过后台数据不再处理
                if (FBackBillData.Details[index].compared == 1)
                {
                    // Originals matched above were flagged compared. Anything reached here had no
                    // current row with its dlyorder and is treated as removed.
                    continue;
                }
                BillDetail backitem = FBackBillData.Details[index];
                //原记录指向订单改订单的单号为零
                if (backitem.sourcedlyorder != 0)
                {
                    IsExistsToItem = true;
                    // The negative quantity releases the amount that this removed row had counted
                    // against its source order.
                    AppendOrderRecord(toItemXml, backitem, -1 * backitem.qty);
                }
                // The removed row is reversed in full under its own keys. Example: an original row
                // of 6 with no current counterpart writes Qty="-6" and the negative of its
                // qtyother.
                IsExistsStockItem = true;
                StockXml.Append("<Record ");
                StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backitem.ptypeid, " "));
                StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", backitem.ktypeid, " "));
                StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", backitem.blockno, " "));
                StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", backitem.prodate, " "));
                StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", backitem.ftypeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", backitem.stypeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", backitem.c3typeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", backitem.c4typeid, " "));
                StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backitem.qty, " "));
                StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * backitem.qtyother, " "));
                StockXml.Append("/>");

            }
            itemXml.Append("</Root>");
            toItemXml.Append("</Root>");
            outItemXml.Append("</Root>");
            StockXml.Append("</Root>");
            // FDetailXml always receives the current rows in full, even when no quantity changed.
            FDetailXml = itemXml.ToString();
            // Each output field is assigned only when at least one record was produced. If none
            // was, the field is left as it was before this call, not set to an empty
            // <Root></Root>.
            if (IsExistsToItem)
                FToQtyXml = toItemXml.ToString();
            if (IsExistsOutItem)
                FOutQtyXml = outItemXml.ToString();
            if (IsExistsStockItem)
                FStockXml = StockXml.ToString();
        }


        #region 格式化内容
        /// <summary>
        /// 格式化明细信息
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base class formats its part first. This override then replaces the detail,
            // order-link and stock XML for buy bills.
            base.FormatDetailXml(ABillData);
            //新增单据
            if (this.FBillProcessType == TBillProcessType.ptAdd)
            {
                // A bill being added has no original copy to compare with, so every quantity is
                // posted in full.
                this.FormatNewXml(ABillData);
            }
            else
            {
                //修改单据重用部分
                if (this.BillState == TBillState.bsModify || this.BillState == TBillState.bsOrder)
                {
                    // In the modify and order states, the original rows in FBackBillData are
                    // compared with the current rows, so only the changes go out.
                    this.FormatModifyXml(ABillData);
                }
                else
                {
                    // Any other state with a non-add process type falls back to full quantities,
                    // exactly as for a new bill.
                    this.FormatNewXml(ABillData);
                }
            }
        }


        /// <summary>
        /// 格式化结算信息
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatJsXml(BillData ABillData)
        {
            // The base settlement XML is built first. FJsXml is replaced below only when the list
            // holds records, so an empty list leaves whatever the base call set.
            base.FormatJsXml(ABillData);
            if (FMulSettledData.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<Root>");
                // Records are written in list order. RowNo and DlyOrder are taken from each record
                // rather than numbered here.
                for (Int32 i = 0; i < FMulSettledData.Count; i++)
                {
                    // Every element of MulSettleData must be a TSettledRecord. Any other type
                    // makes this cast throw.
                    TSettledRecord record = (TSettledRecord)FMulSettledData[i];
                    sb.Append("<Record ");
                    sb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", record.RowNo, " "));
                    sb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", record.DlyOrder, " "));
                    sb.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", record.ATypeId, " "));
                    // Each settlement record carries only its line keys, account, amount and
                    // freedom fields. The bill header values are not repeated in these records,
                    // unlike the detail rows.
                    sb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", record.Total, " "));
                    sb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", record.freedom01, " "));
                    sb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", record.freedom02, " "));
                    sb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", record.freedom03, " "));
                    sb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", record.freedom04, " "));
                    sb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", record.freedom05, " "));
                    sb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", record.freedom06, " "));
                    sb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", record.freedom07, " "));
                    sb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", record.freedom08, " "));
                    sb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", record.freedom09, " "));
                    sb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", record.freedom10, " "));
                    sb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", record.freedom11, " "));
                    sb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", record.freedom12, " "));
                    sb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", record.freedom13, " "));
                    // These use the same eight-decimal format for Freedom14 to Freedom16 as the
                    // detail rows.
                    sb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", record.freedom14.ToString("0.00000000"), " "));
                    sb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", record.freedom15.ToString("0.00000000"), " "));
                    sb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", record.freedom16.ToString("0.00000000"), " "));
                    sb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", record.freedomdatedif, " "));
                    sb.Append("/>");
                }
                sb.Append("</Root>");
                // This assignment replaces the base settlement XML entirely, with nothing from the
                // base result kept inside it.
                FJsXml = sb.ToString();
            }
        }

        /// <summary>
        /// 格式化作废信息
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base deletion XML comes first. This method then sets the order-link and stock
            // XML and leaves FDetailXml as it was.
            base.FormatDeleteXml(ABillData);
            StringBuilder deleteToItemXml = new StringBuilder();
            StringBuilder deleteOutItemXml = new StringBuilder();
            StringBuilder StockXml = new StringBuilder();
            Boolean IsExistsToItem = false;
            Boolean IsExistsOutItem = false;
            deleteToItemXml.Append("<Root>");
            deleteOutItemXml.Append("<Root>");
            StockXml.Append("<Root>");
            // The current rows in ABillData are reversed directly, with no comparison against
            // FBackBillData.
            foreach (BillDetail item in ABillData.Details)
            {
                // Only rows drawn from an order line give a count back. Other rows just have their
                // stock reversed.
                if (item.sourcedlyorder != 0)
                {
                    IsExistsToItem = true;
                    // The negative quantity gives the amount back to the source order line.
                    AppendOrderRecord(deleteToItemXml, item, -1 * item.qty);
                }
                // Every row gets a stock reversal under its current keys, whatever its source.
                // Example: a row of qty 8 writes Qty="-8".
                StockXml.Append("<Record ");
                StockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                StockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                StockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                StockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                StockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                StockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // The negative stock quantity, and the negative secondary-unit quantity, take out
                // what the bill added.
                StockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * item.qty, " "));
                StockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * item.qtyother, " "));
                StockXml.Append("/>");
            }
            deleteToItemXml.Append("</Root>");
            deleteOutItemXml.Append("</Root>");
            StockXml.Append("</Root>");

            // FOutQtyXml is never assigned here, because IsExistsOutItem stays false.
            if (IsExistsToItem)
                FToQtyXml = deleteToItemXml.ToString();
            if (IsExistsOutItem)
                FOutQtyXml = deleteOutItemXml.ToString();
            // The stock XML is always assigned, even for a bill with no rows.
            FStockXml = StockXml.ToString();
        }

        /// <summary>
        /// 格式化草稿信息
        /// 草稿与正式单据一致，只是单据表体信息格式化存放到草稿详情中
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs first. This override then writes one detail string
            // holding the item rows followed by the settlement rows.
            base.FormatDraftXml(ABillData);
            StringBuilder itemXml = new StringBuilder();
            itemXml.Append("<Root>");
            // Every item row is written in full. This method builds no order-link or stock XML and
            // leaves FToQtyXml and FStockXml as they were.
            foreach (BillDetail item in ABillData.Details)
            {
                itemXml.Append("<Record ");
                itemXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                itemXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                itemXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                itemXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                itemXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Unlike the posted detail XML, draft rows also carry atypeid, mtypeid, the two
                // positions and orec (written as DifAtype), so the draft can be reopened with
                // these values intact.
                itemXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                itemXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                itemXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                itemXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // Here ProjectID comes from the row. The posted formats take it from the bill
                // header.
                itemXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                itemXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                itemXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                itemXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                itemXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                itemXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                itemXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.prodate, " "));
                itemXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                // In the draft format this attribute is spelled SourceDlyorder2, whereas the
                // posted detail XML uses SourceDlyOrder2.
                itemXml.Append(ReplaceSpecialChar("SourceDlyorder2=\"{0}\"{1}", item.sourcedlyorder2, " "));
                itemXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                itemXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                itemXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                itemXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                itemXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                itemXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                itemXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                itemXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                itemXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                itemXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                itemXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                itemXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                itemXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                // Item rows keep their own dlyorder here. The settlement rows appended below take
                // theirs from each record.
                itemXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                itemXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                itemXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                itemXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                itemXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                itemXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                itemXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                itemXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                itemXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                itemXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                itemXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                itemXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                itemXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                itemXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                itemXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                itemXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                itemXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                itemXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                itemXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                itemXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                itemXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                itemXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                itemXml.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));

                // These use the same per-unit price formats as the posted detail XML, so draft
                // rows and posted rows share one precision.
                itemXml.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", item.price_unit.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", item.discountprice_unit.ToString("0.000000"), " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", item.taxprice_unit.ToString("0.000000"), " "));

                itemXml.Append("/>");
            }
            //处理表体分摊费用信息
            for (Int32 i = 0; i < FMulSettledData.Count; i++)
            {
                // Settlement rows are appended after all item rows inside the same Root. For
                // example, three items and two settlements give five records in that order. An
                // element that is not a TSettledRecord makes this cast throw.
                TSettledRecord record = (TSettledRecord)FMulSettledData[i];

                // The row number and dlyorder come from the settlement record, so they must not
                // collide with item rows if the draft is to be split back apart.
                itemXml.Append("<Record ");
                itemXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", record.RowNo, " "));
                itemXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                itemXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                itemXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                itemXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // The account comes from the settlement record, while BTypeID, ETypeID and
                // ETypeID2 still come from the bill header.
                itemXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", record.ATypeId, " "));
                itemXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // All product and stock fields are written empty or zero. A settlement row
                // therefore carries no goods and no quantity.
                itemXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                itemXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", "", " "));
                // DifAtype and the numeric cost and source fields are written as 0. The
                // text-valued fields around them are written as empty strings.
                itemXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("SourceDlyOrder2=\"{0}\"{1}", 0, " "));
                // Unit 1 and Discount 1 are fixed values. Total, DiscountTotal and Tax_Total all
                // receive record.Total, so the amount reads the same whichever total column is
                // used.
                itemXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", 1, " "));
                // Qty and Price are 0, so the settlement amount is carried only by the total
                // columns set around them.
                itemXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", record.Total, " "));
                itemXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", 1, " "));
                itemXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", record.Total, " "));
                itemXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", record.Total, " "));
                itemXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", "", " "));
                // UsedType is fixed at 2 for these rows, while item rows carry item.usedtype. This
                // is the value that tells the two kinds of row apart in the draft.
                itemXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                itemXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
                // Dlyorder comes from the record, as in FormatJsXml. The settlement XML and the
                // draft therefore carry the same line number for each record.
                itemXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", record.DlyOrder, " "));
                // The freedom fields are copied from the record exactly as FormatJsXml writes
                // them, including the eight-decimal form of Freedom14 to Freedom16.
                itemXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", record.freedom01, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", record.freedom02, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", record.freedom03, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", record.freedom04, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", record.freedom05, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", record.freedom06, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", record.freedom07, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", record.freedom08, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", record.freedom09, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", record.freedom10, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", record.freedom11, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", record.freedom12, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", record.freedom13, " "));
                itemXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", record.freedom14.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", record.freedom15.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", record.freedom16.ToString("0.00000000"), " "));
                itemXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", record.freedomdatedif, " "));
                // The remaining inbound and production fields are filled with empty strings or
                // zeros. The settlement row thus carries the same attribute names as an item row
                // up to ReFill.
                itemXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));
                itemXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", "", " "));
                // The settlement rows stop at ReFill. They do not write BtypeOtherCode, DetailSign
                // or the per-unit price attributes that item rows include.
                itemXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", "", " "));
                itemXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", 0, " "));
                itemXml.Append("/>");

            }
            // One Root closes both kinds of row. With no items and an empty settlement list, the
            // draft detail is just <Root></Root>.
            itemXml.Append("</Root>");
            // This assignment replaces any detail XML the base draft formatting may have set.
            FDetailXml = itemXml.ToString();
        }
        #endregion
    }
}
