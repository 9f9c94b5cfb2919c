/*
 * Turns a sales-return voucher held in BillData into XML strings stored in inherited fields:
 * FDetailXml for the rows, FToQtyXml for sales order line quantities, FOutQtyXml for receipt line
 * quantities, FStockXml for stock and FJsXml for settlements. FormatDetailXml chooses between two
 * builders. FormatNewXml writes each row's full quantity. FormatModifyXml matches rows by dlyorder
 * against the saved rows in FBackBillData and writes only differences and reversals.
 * FormatDeleteXml writes the same kinds of quantities negated, and FormatDraftXml writes only
 * detail XML, with settlement rows included. Each override calls its base method first and then
 * assigns fields of its own, and the settlement list set through MulSettleData is read by both
 * FormatJsXml and FormatDraftXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Builds the XML a sales-return voucher sends for save, post, edit, delete and draft. Besides
    /// the detail rows, it produces the stock changes, the sales order and receipt quantity
    /// changes, and the settlement records.
    /// </summary>
    public class BillSaleBackXml : BillBaseXml
    {
        /// <summary>
        /// This is compared with each row's sourcevchtype. Only rows whose source voucher type
        /// equals this value update sales order quantities.
        /// </summary>
        private const Int32 SaleOrderVchType = 11;

        /// <summary>
        /// This holds the settlement records for the voucher. It is read by FormatJsXml and
        /// FormatDraftXml.
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();

        /// <summary>
        /// The constructor only passes AVchType to the base class. FMulSettledData already starts
        /// as an empty list from its field initializer, so FormatJsXml and FormatDraftXml find no
        /// settlements until MulSettleData is set.
        /// </summary>
        public BillSaleBackXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// The setter replaces the list reference and does not copy it. Items must be
        /// TSettledRecord, and a null list makes the Count checks throw.
        /// </summary>
        public IList MulSettleData
        {
            // Returns the stored list itself rather than a copy, so items a caller adds after
            // reading it are seen by the next FormatJsXml or FormatDraftXml call.
            get { return FMulSettledData; }
            set { FMulSettledData = value; }
        }

        #region 组织主子表数据
        // Appends one Record that moves AQty on the sales order line ADetail was taken from.
        private void AppendSaleRecord(StringBuilder ASb, BillDetail ADetail, Double AQty)
        {
            ASb.Append("<Record ");
            ASb.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ADetail.ptypeid, " "));
            // SaleVchcode and SaleDlyorder take the given row's sourcevchcode and sourcedlyorder.
            // FormatModifyXml sometimes passes the saved row instead of the current one, so a
            // reversing record names the sales order line the voucher pointed to before the edit.
            ASb.Append(this.ReplaceSpecialChar("SaleVchcode=\"{0}\"{1}", ADetail.sourcevchcode, " "));
            ASb.Append(this.ReplaceSpecialChar("SaleDlyorder=\"{0}\"{1}", ADetail.sourcedlyorder, " "));
            // AQty is written with default double formatting and may be negative. Callers pass a
            // full quantity, a difference, or a quantity times -1, so this one helper serves both
            // adding to an order line and taking back from it.
            ASb.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", AQty, " "));
            ASb.Append("/>");
        }

        /// <summary>
        /// Builds the XML for a voucher whose rows are all new. Every row is written to the detail
        /// XML and every row's full quantity goes to the stock XML. Rows linked to a sales order or
        /// a receipt line also add their full quantity to those documents.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // There is one builder for each output string. Each gets the same Root wrapper, so an
            // output with no records ends up as the text <Root></Root>.
            StringBuilder LDetailXml = new StringBuilder();
            StringBuilder LToQtyXml = new StringBuilder();
            StringBuilder LOutQtyXml = new StringBuilder();
            StringBuilder LStockXml = new StringBuilder();
            // Both flags start false and are set by the first record written to the sales order or
            // receipt builder. The end of the method reads them to decide whether FToQtyXml and
            // FOutQtyXml are assigned at all.
            Boolean LIsDeleteSale = false;
            Boolean LIsDeleteWare = false;

            LDetailXml.Append("<Root>");
            LToQtyXml.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");

            // Each row writes one detail record and one stock record, plus a sales order record
            // and a receipt record when it is linked to them. With no rows, the loop body never
            // runs and every builder holds only its Root tags.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                //处理主表数据
                LDetailXml.Append("<Record ");
                // RowNo comes from the row. Vchcode, Vchtype, Date, Period, BTypeID, ETypeID,
                // ProjectID and ETypeID2 come from the bill header, so every record of one voucher
                // repeats the same header values.
                LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is written as yyyy-MM-dd. For example, 3 March 2024 becomes 2024-03-03.
                LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                // The yyyy-MM-dd pattern is repeated in FormatModifyXml and FormatDraftXml, so the
                // Date attribute has the same form whichever path builds the rows.
                LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID, BlockNo, ProDate and the four UserDefined values are the same row
                // fields that form the stock key below, so a detail record and its stock record
                // describe the same stock slot.
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                // Unlike the bill date, ProDate is written as held on the row, with no explicit
                // pattern.
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                // The three Source attributes are written for every row, linked or not. Whether
                // they also produce a sales order record is decided after the detail record is
                // closed.
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                // Qty is written as held on the row, with default formatting. The same unchanged
                // qty later feeds this row's sales order, receipt and stock records in this
                // method.
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                // Unit prices carry six decimals, so 12.5 is written as 12.500000. Totals and
                // quantities use the default formatting of their type.
                LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LDetail.discounttotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LDetail.taxtotal, " "));
                // TaxTotal and Tax_Total are separate attributes filled from the row's taxtotal
                // and tax_total. Neither is computed from the other here.
                LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LDetail.tax_total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                // UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and c4typeid.
                // The stock record sends the same four values as Custom1 to Custom4.
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                // Dlyorder is the row's own line number. FormatModifyXml treats 0 as a new row and
                // any other value as the key it uses to find the matching saved row.
                LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                // Freedom14 to Freedom16 are formatted with eight fixed decimals, for example 1.5
                // becomes 1.50000000. The other Freedom fields go out as they are.
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                // InNumber and the In attributes are written for every row. InDlyorder also
                // decides below whether a receipt record is written.
                LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                // The remaining attributes are copied straight from the row in a fixed order that
                // FormatModifyXml and FormatDraftXml repeat line for line. An attribute added here
                // does not appear in the other two builders.
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", LDetail.btypeothercode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", LDetail.detailsign, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", LDetail.pricetracesign, " "));

                LDetailXml.Append("/>");

                //处理赠品的出库数量增加
                if (LDetail.sourcedlyorder != 0 && LDetail.sourcevchtype == SaleOrderVchType)
                {
                    // This flag tracks whether any record was written. It decides whether
                    // FToQtyXml is replaced at the end.
                    LIsDeleteSale = true;
                    AppendSaleRecord(LToQtyXml, LDetail, LDetail.qty);
                }

                //处理赠品的入库数量
                if (LDetail.indlyorder != 0)
                {
                    // Unlike the sales order check, this needs only a nonzero indlyorder and does
                    // not test invchtype. InVchtype and InVchcode are copied into the record
                    // together with InDlyorder.
                    LIsDeleteWare = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                    // The full qty is sent as held on the row, so a row of 3 gives a record of 3
                    // for its receipt line.
                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                    LOutQtyXml.Append("/>");
                }

                //处理库存表
                LStockXml.Append("<Record ");
                // The stock key is PTypeID, KTypeID, BlockNo, ProDate and Custom1 to Custom4.
                // KTypeID2 from the detail record is not part of it, so only the row's ktypeid is
                // used for stock here.
                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                // Qty and QtyOther are the row's full values as held. FormatDeleteXml writes the
                // same key with both negated.
                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LStockXml.Append("/>");
            }

            // The closing tags are added to all four builders, including those with no records, so
            // any string assigned below is a complete Root element.
            LDetailXml.Append("</Root>");
            LToQtyXml.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");

            // The detail XML replaces whatever the base class set, on every call, even when it
            // holds no records.
            this.FDetailXml = LDetailXml.ToString();
            // An empty <Root></Root> is never assigned. When no row links to a sales order,
            // FToQtyXml keeps its earlier value.
            if (LIsDeleteSale)
                this.FToQtyXml = LToQtyXml.ToString();

            // The same rule applies to the receipt XML: FOutQtyXml changes only when some row has
            // a nonzero indlyorder.
            if (LIsDeleteWare)
                this.FOutQtyXml = LOutQtyXml.ToString();

            // The stock XML is assigned even when the voucher has no rows. In that case it is just
            // <Root></Root>.
            this.FStockXml = LStockXml.ToString();
        }

        /// <summary>
        /// Builds the XML for saving an edited or copied voucher. Rows already saved are compared
        /// with the rows the server holds in FBackBillData. Only the quantity differences go into
        /// the sales order, receipt and stock XML, so saving again does not count a quantity twice.
        /// The detail XML still lists every current row.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // These are the same four builders as in FormatNewXml. Here the stock builder may also
            // end up with no records, so it gets a flag of its own.
            StringBuilder LDetailXml = new StringBuilder();
            StringBuilder LToQtyXml = new StringBuilder();
            StringBuilder LOutQtyXml = new StringBuilder();
            StringBuilder LStockXml = new StringBuilder();
            Boolean LIsDeleteSale = false;
            Boolean LIsDeleteWare = false;
            // Set whenever a stock record is written. New, matched and removed rows all write
            // stock, so this flag stays false only when none of those exist, for example a voucher
            // with no current and no saved rows.
            Boolean LIsStock = false;

            LDetailXml.Append("<Root>");
            LToQtyXml.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");

            // This runs before either loop, because both loops read FBackBillData.Details and its
            // compared marks. Without it, the matching below works against whatever rows and marks
            // were left from an earlier call.
            this.ReSetBackBillData();  

            // Each current row goes to the detail XML first. Its quantity records then depend on
            // dlyorder: 0 means the row was never saved, and any other value is looked up among
            // the saved rows.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                //处理主表数据
                LDetailXml.Append("<Record ");
                // The detail record matches FormatNewXml attribute for attribute, so the detail
                // content does not depend on whether the build is full or differential.
                LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LDetail.discounttotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LDetail.taxtotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LDetail.tax_total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", LDetail.btypeothercode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", LDetail.detailsign, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", LDetail.pricetracesign, " "));
                LDetailXml.Append("/>");

                //修改单据如果是新增行需要处理如下
                if (LDetail.dlyorder == 0)
                {
                    //处理赠品的出库数量增加
                    if (LDetail.sourcedlyorder != 0 && LDetail.sourcevchtype == SaleOrderVchType)
                    {
                        LIsDeleteSale = true;
                        AppendSaleRecord(LToQtyXml, LDetail, LDetail.qty);
                    }

                    //处理赠品的入库数量
                    if (LDetail.indlyorder != 0)
                    {
                        // This is the same receipt record as in FormatNewXml, with the full qty.
                        LIsDeleteWare = true;
                        LOutQtyXml.Append("<Record ");
                        LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                        LOutQtyXml.Append("/>");
                    }

                    //处理库存表
                    LIsStock = true;
                    // The new row's full qty and qtyother go to stock under the row's own key. No
                    // reversing record is needed because nothing was booked for this row before.
                    LStockXml.Append("<Record ");
                    LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                    LStockXml.Append("/>");
                }
                else
                {
                    //因为退货表存在被收款的数据无法删除所以在此进行比较处理
                    #region 处理单据修改情况
                    for (int LI = 0; LI < this.FBackBillData.Details.Count; LI++)
                    {
                        //已经比较过了，继续找下一条
                        if (this.FBackBillData.Details[LI].compared == 1)
                            continue;

                        // Rows match only on dlyorder. A current row with a nonzero dlyorder that
                        // matches no saved row runs through the whole loop without writing a sales
                        // order, receipt or stock record, so only its detail record is sent.
                        BillDetail LBackDetail = this.FBackBillData.Details[LI];
                        //匹配到相同的记录
                        if (LDetail.dlyorder == LBackDetail.dlyorder)
                        {
                            // The mark must be set here. The loop after the main loop treats every
                            // unmarked saved row as deleted and reverses its quantities in full.
                            this.FBackBillData.Details[LI].compared = 1;
                            //求两行记录数量的差额
                            Double LDeltaQty = Func.ToQty(LDetail.qty - LBackDetail.qty);
                            // Both differences are current minus saved, passed through Func.ToQty.
                            // For example, saved qty 10 and current qty 7 give LDeltaQty -3, and
                            // saved qtyother 2 with current qtyother 2 gives LDeltaQtyOther 0.
                            Double LDeltaQtyOther = Func.ToQty(LDetail.qtyother - LBackDetail.qtyother);

                            //处理赠品的出库数量增加 (the difference only while the source line is unchanged)
                            if (LDetail.sourcedlyorder != 0 && 
                                LDetail.sourcedlyorder == LBackDetail.sourcedlyorder &&
                                LDetail.sourcevchcode == LBackDetail.sourcevchcode &&
                                Math.Abs(LDeltaQty) > 0.00001 && 
                                LDetail.sourcevchtype == SaleOrderVchType)
                            {
                                LIsDeleteSale = true;
                                AppendSaleRecord(LToQtyXml, LDetail, LDeltaQty);
                            }
                            // The source line changed: the new one gets the full qty, the old one
                            // the saved qty negated.
                            else if (LDetail.sourcedlyorder != LBackDetail.sourcedlyorder ||
                                LDetail.sourcevchcode != LBackDetail.sourcevchcode)
                            {
                                if (LDetail.sourcedlyorder != 0 && LDetail.sourcevchtype == SaleOrderVchType)
                                {
                                    LIsDeleteSale = true;
                                    AppendSaleRecord(LToQtyXml, LDetail, LDetail.qty);
                                }
                                // The saved row is tested against its own sourcevchtype. A row
                                // moved from another source type onto an order line writes only
                                // the positive record, and a row moved the other way writes only
                                // the negative one.
                                if (LBackDetail.sourcedlyorder != 0 && LBackDetail.sourcevchtype == SaleOrderVchType)
                                {
                                    LIsDeleteSale = true;
                                    AppendSaleRecord(LToQtyXml, LBackDetail, LBackDetail.qty * -1);
                                }
                            }

                            //两行记录都有入库单的情况
                            if (LDetail.indlyorder != 0 &&
                                LDetail.indlyorder == LBackDetail.indlyorder &&
                                LDetail.invchcode == LBackDetail.invchcode &&
                                LDetail.invchtype == LBackDetail.invchtype)
                            {
                                if (Math.Abs(LDeltaQty) > 0.00001)
                                {
                                    LIsDeleteWare = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDeltaQty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                            }
                            else
                            {
                                //处理入库赠品出库数量
                                if (LDetail.indlyorder != 0)
                                {
                                    LIsDeleteWare = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                                    LOutQtyXml.Append("/>");
                                }

                                if (LBackDetail.indlyorder != 0)
                                {
                                    LIsDeleteWare = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBackDetail.indlyorder, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBackDetail.invchtype, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBackDetail.invchcode, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetail.qty * -1, " "));
                                    LOutQtyXml.Append("/>");
                                }
                            }

                            //处理库存表
                            if (!LDetail.ptypeid.Equals(LBackDetail.ptypeid) ||
                                !LDetail.ktypeid.Equals(LBackDetail.ktypeid) ||
                                !LDetail.blockno.Equals(LBackDetail.blockno) ||
                                !LDetail.prodate.Equals(LBackDetail.prodate) ||
                                !LDetail.ftypeid.Equals(LBackDetail.ftypeid) ||
                                !LDetail.stypeid.Equals(LBackDetail.stypeid) ||
                                !LDetail.c3typeid.Equals(LBackDetail.c3typeid) ||
                                !LDetail.c4typeid.Equals(LBackDetail.c4typeid))
                            {
                                // Any change in the stock key writes two full records, one for the
                                // current key with the current quantities and one for the saved
                                // key, reversed. The difference is not used here because the two
                                // quantities belong to different stock slots.
                                LIsStock = true;
                                LStockXml.Append("<Record ");
                                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                                LStockXml.Append("/>");

                                // This is the reversing half of the pair: the saved row's key with
                                // negated qty and qtyother. For example, 5 units moved from
                                // warehouse A to B gives +5 at B and -5 at A.
                                LStockXml.Append("<Record ");
                                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBackDetail.ktypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBackDetail.blockno, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBackDetail.prodate, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBackDetail.ftypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBackDetail.stypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBackDetail.c3typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBackDetail.c4typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetail.qty * -1, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBackDetail.qtyother * -1, " "));
                                LStockXml.Append("/>");
                            }
                            else
                            {
                                // The key is unchanged, so one record carries the differences. It
                                // is written even when both differences are 0. For example, qty 10
                                // to 7 with qtyother 2 to 2 sends Qty -3 and QtyOther 0 for the
                                // same key.
                                LIsStock = true;
                                LStockXml.Append("<Record ");
                                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDeltaQty, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDeltaQtyOther, " "));
                                LStockXml.Append("/>");
                            }
                            // Stops at the first match, so later saved rows with the same dlyorder
                            // stay unmarked. Those rows are then reversed as deleted.
                            break;
                        }
                    }
                    #endregion
                }
            }

            //处理退货单中被删除的记录
            for (int LI = 0; LI < this.FBackBillData.Details.Count; LI++)
            { 
                //找到了不需处理
                if (this.FBackBillData.Details[LI].compared == 1)
                    continue;
                // A saved row still unmarked after the main loop has no current row with its
                // dlyorder. It counts as removed, and its quantities are reversed in full, in the
                // same way FormatDeleteXml reverses every row of a voucher.
                BillDetail LBackDetail = this.FBackBillData.Details[LI];

                //处理赠品的出库数量增加
                if (LBackDetail.sourcedlyorder != 0 && LBackDetail.sourcevchtype == SaleOrderVchType)
                {
                    LIsDeleteSale = true;
                    AppendSaleRecord(LToQtyXml, LBackDetail, LBackDetail.qty * -1);
                }

                 //处理赠品的入库数量
                if (LBackDetail.indlyorder != 0)
                {
                    // The receipt reversal needs only a nonzero indlyorder on the saved row, which
                    // mirrors the condition used when the row was added.
                    LIsDeleteWare = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBackDetail.indlyorder, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBackDetail.invchtype, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBackDetail.invchcode, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetail.qty * -1, " "));
                    LOutQtyXml.Append("/>");
                }

                // Stock is reversed under the saved row's key and with both its quantities
                // negated, because a removed row has no current key to use.
                LIsStock = true;
                LStockXml.Append("<Record ");
                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBackDetail.ktypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBackDetail.blockno, " "));
                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBackDetail.prodate, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBackDetail.ftypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBackDetail.stypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBackDetail.c3typeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBackDetail.c4typeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetail.qty * -1, " "));
                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBackDetail.qtyother * -1, " "));
                LStockXml.Append("/>");
            }

            LDetailXml.Append("</Root>");
            LToQtyXml.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");

            // The detail XML is replaced on every call. It lists all current rows, whether they
            // are new, matched or unmatched.
            this.FDetailXml = LDetailXml.ToString();
            // The sales order and receipt XML are assigned only when a record was written. An edit
            // that touches neither leaves those fields as they were before this method.
            if(LIsDeleteSale)
                this.FToQtyXml = LToQtyXml.ToString();

            if (LIsDeleteWare)
                this.FOutQtyXml = LOutQtyXml.ToString();

            // FStockXml is replaced only when at least one stock record was written. Otherwise it
            // keeps the value it had before this method ran.
            if (LIsStock)
                this.FStockXml = LStockXml.ToString();
        }

        #endregion

        #region 覆盖父基类方法

        /// <summary>
        /// Chooses between a full build and a differential build. Posting always uses the full
        /// build, whatever the bill state. Modify and Copy states use the comparison against the
        /// saved rows, and every other state uses the full build.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base class runs first. The fields assigned below then replace any detail,
            // quantity and stock XML that it produced.
            base.FormatDetailXml(ABillData);
            //此部分过账不受状态限制(草稿不可过账)
            if (this.FBillProcessType == TBillProcessType.Post)
            {
                // Posting always takes the full build, so a voucher in Modify state that is being
                // posted sends full quantities and FBackBillData is not read on this path.
                this.FormatNewXml(ABillData);
            }
            else
            {
                // Both Modify and Copy go through FormatModifyXml, so for either state the rows
                // held in FBackBillData decide which quantities are sent as differences.
                if (this.BillState == TBillState.Modify || this.BillState == TBillState.Copy)
                    this.FormatModifyXml(ABillData);
                else
                    this.FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds the settlement XML from MulSettleData. Each Total is negated, so a settled 100 is
        /// sent as -100, which matches the return direction.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            // This runs before the empty check, so when there are no settlements the base call is
            // the only thing that acts on FJsXml.
            base.FormatJsXml(ABillData);
            //若存在结算数据则组织结算表
            if (FMulSettledData.Count <= 0)
                return;

            // Reached only with at least one settlement. Records are written in list order, one
            // Record per item.
            StringBuilder LJsXml = new StringBuilder();
            LJsXml.Append("<Root>");

            for (int LI = 0; LI < FMulSettledData.Count; LI++)
            {
                // Every item in MulSettleData must be a TSettledRecord. Any other item throws
                // InvalidCastException here.
                TSettledRecord LReocrd = (TSettledRecord)FMulSettledData[LI];
                LJsXml.Append("<Record ");
                LJsXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}",LReocrd.RowNo," "));
                LJsXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LReocrd.DlyOrder, " "));
                LJsXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LReocrd.ATypeId, " "));
                // Only Total is negated. RowNo, Dlyorder, ATypeID and the Freedom values go out as
                // held on the record.
                LJsXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * LReocrd.Total, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LReocrd.freedom01, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LReocrd.freedom02, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LReocrd.freedom03, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LReocrd.freedom04, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LReocrd.freedom05, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LReocrd.freedom06, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LReocrd.freedom07, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LReocrd.freedom08, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LReocrd.freedom09, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LReocrd.freedom10, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LReocrd.freedom11, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LReocrd.freedom12, " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LReocrd.freedom13, " "));
                // As on the detail rows, Freedom14 to Freedom16 get eight fixed decimals and the
                // other Freedom values use default formatting.
                LJsXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LReocrd.freedom14.ToString("0.00000000"), " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LReocrd.freedom15.ToString("0.00000000"), " "));
                LJsXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LReocrd.freedom16.ToString("0.00000000"), " "));
                LJsXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LReocrd.freedomdatedif, " "));
                LJsXml.Append("/>");
            }

            LJsXml.Append("</Root>");
            // FJsXml is overwritten only here, after at least one record has been built.
            this.FJsXml = LJsXml.ToString();
        }

        /// <summary>
        /// Builds the XML that undoes a voucher on delete. Every linked sales order, receipt and
        /// stock quantity is sent negated, so 5 units become -5. The detail XML is left to the base
        /// class.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base call comes first. This method then assigns quantity and stock XML but never
            // assigns FDetailXml.
            base.FormatDeleteXml(ABillData);
            // There are three builders here, since no detail record is built on delete.
            StringBuilder LToQtyXml = new StringBuilder();
            StringBuilder LOutQtyXml = new StringBuilder();
            StringBuilder LStockXml = new StringBuilder();
            Boolean LIsDeleteSale = false;
            Boolean LIsDeleteWare = false;

            LToQtyXml.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");

            // Every row passed in is reversed, with no comparison against saved rows. For example,
            // a voucher with rows of 3 and 5 sends stock records of -3 and -5.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                //处理赠品的出库数量增加
                if (LDetail.sourcedlyorder != 0 && LDetail.sourcevchtype == SaleOrderVchType)
                {
                    LIsDeleteSale = true;
                    // Negating the quantity reverses the earlier increase on the sales order line.
                    AppendSaleRecord(LToQtyXml, LDetail, LDetail.qty * -1);
                }

                //处理赠品的入库数量
                if (LDetail.indlyorder != 0)
                {
                    // The receipt reversal uses the same test as FormatNewXml, a nonzero
                    // indlyorder. Deleting a set of rows therefore negates exactly the receipt
                    // records that a full build of those rows writes.
                    LIsDeleteWare = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty * -1, " "));
                    LOutQtyXml.Append("/>");
                }

                //处理库存
                LStockXml.Append("<Record ");
                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                // Both qty and qtyother are negated under the row's own stock key.
                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty * -1, " "));
                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother * -1, " "));
                LStockXml.Append("/>");
            }

            // The closing tags go on all three builders before the flags decide which of them are
            // kept.
            LToQtyXml.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");

            if(LIsDeleteSale)
                this.FToQtyXml = LToQtyXml.ToString();

            if (LIsDeleteWare)
                this.FOutQtyXml = LOutQtyXml.ToString();

            // As on save, the stock XML is always assigned, while the sales order and receipt XML
            // are assigned only when a linked row exists.
            this.FStockXml = LStockXml.ToString();
        }

        /// <summary>
        /// Builds draft XML. Drafts write only the detail rows and no quantity, stock or settlement
        /// XML, so saving a draft changes no linked quantities.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base call comes first. Afterwards only FDetailXml is assigned, so the quantity,
            // stock and settlement fields keep whatever the base call left in them.
            base.FormatDraftXml(ABillData);
            StringBuilder LDetailXml = new StringBuilder();
            LDetailXml.Append("<Root>");
            // Goods rows are written first and settlement rows after them, all inside one Root
            // element.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                //处理主表数据
                LDetailXml.Append("<Record ");
                LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Unlike the save path, draft rows also carry ATypeID, MTypeID, Position,
                // Position2 and DifAtype. ProjectID comes from the row, not from the bill header.
                LDetailXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LDetail.atypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LDetail.projectid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LDetail.mtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", LDetail.position, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", LDetail.position2, " "));
                // DifAtype is filled from the row's orec field.
                LDetailXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LDetail.orec, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                // Quantities and prices are formatted as on the save path: six decimals for the
                // three unit prices and default formatting for the rest.
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LDetail.discounttotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LDetail.taxtotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LDetail.tax_total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", LDetail.btypeothercode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", LDetail.detailsign, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", LDetail.pricetracesign, " "));

                LDetailXml.Append("/>");
            }
            
            //若存在结算数据则组织明细行
            if (FMulSettledData.Count > 0)
            {
                // The foreach casts each list item to TSettledRecord, so an item of any other type
                // throws InvalidCastException here, just as in FormatJsXml.
                foreach (TSettledRecord LReocrd in FMulSettledData)
                {
                    // Each settlement is written as a Record with the same attribute names as a
                    // goods row, inside the same Root.
                    LDetailXml.Append("<Record ");
                    LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LReocrd.RowNo, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    // ATypeID comes from the settlement, and the header attributes come from the
                    // bill, as they do for goods rows.
                    LDetailXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LReocrd.ATypeId, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                    // Fields that only goods rows use get fixed values. The type IDs, text
                    // attributes and dates are empty strings and most numbers are 0, so no stock
                    // key or warehouse is attached to a settlement row.
                    LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", "", " "));
                    // DifAtype and CostMode are the constant 0 rather than values taken from a
                    // row.
                    LDetailXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", 0, " "));
                    // Unit, Discount and UsedType take the literals 1, 1 and 2. These are the only
                    // values they ever have on a settlement row.
                    LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", 1, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", 0, " "));
                    // Price and the other price attributes are the integer 0, so they are written
                    // without the six decimals that goods rows use.
                    LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", 0, " "));
                    // Total, DiscountTotal and Tax_Total all carry the same settled amount. For
                    // example, a 100 settlement writes 100 in all three.
                    LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LReocrd.Total, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", 1, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", 0, " "));
                    // Here the settled amount keeps its sign, while FormatJsXml writes the same
                    // Total negated.
                    LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LReocrd.Total, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LReocrd.Total, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
                    // Dlyorder and RowNo come from the settlement record, so they must not collide
                    // with those of the goods rows written above.
                    LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LReocrd.DlyOrder, " "));
                    // The Freedom values come from the settlement record and are formatted as in
                    // FormatJsXml.
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LReocrd.freedom01, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LReocrd.freedom02, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LReocrd.freedom03, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LReocrd.freedom04, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LReocrd.freedom05, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LReocrd.freedom06, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LReocrd.freedom07, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LReocrd.freedom08, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LReocrd.freedom09, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LReocrd.freedom10, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LReocrd.freedom11, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LReocrd.freedom12, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LReocrd.freedom13, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LReocrd.freedom14.ToString("0.00000000"), " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LReocrd.freedom15.ToString("0.00000000"), " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LReocrd.freedom16.ToString("0.00000000"), " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LReocrd.freedomdatedif, " "));
                    // The In, source, work and process attributes are blank or 0, so a settlement
                    // row carries no receipt link and no source link.
                    LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", "", " "));
                    LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", 0, " "));
                    // A settlement record ends after ReFill, so it has no BtypeOtherCode,
                    // DetailSign or PriceTraceSign attribute, unlike the goods rows written above
                    // it.
                    LDetailXml.Append("/>");
                }
            }

            LDetailXml.Append("</Root>");
            // FDetailXml is replaced with the goods rows and settlement rows together. With no
            // rows and no settlements it is just <Root></Root>.
            this.FDetailXml = LDetailXml.ToString();
        }
        #endregion
    }
}
