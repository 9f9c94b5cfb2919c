/*
 * Turns a stock-receipt voucher's rows into XML strings and stores them in the inherited fields
 * FDetailXml, FOutQtyXml and FStockXml. FormatDetailXml sends the rows either to FormatNewXml or
 * to FormatModifyXml. FormatNewXml posts every row at its full quantity. FormatModifyXml pairs
 * each row with the saved copy in FBackBillData and posts only the differences. FormatDeleteXml
 * negates every row, and FormatDraftXml builds only the detail list. Each override calls its base
 * method first and assigns fields afterwards, so a field assigned here replaces what the base call
 * left, and a field skipped here keeps its earlier value.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.StockManage {
    /// <summary>
    /// Builds the detail, outsourced-quantity and stock-movement XML for a stock-receipt voucher.
    /// Each XML is one Root element holding one self-closing Record element per row. Every
    /// attribute goes through ReplaceSpecialChar with a trailing space as the third argument, so
    /// attributes stay separated inside a Record.
    /// </summary>
    public class BillInLibXml : BillBaseXml {
        /// <summary>
        /// AVchType is passed unchanged to the base class.
        /// </summary>
        public BillInLibXml(int AVchType) : base(AVchType) { }

        /// <summary>
        /// 库存明细实体Xml
        /// </summary>
        private void FormatNewXml(BillData ABillData) {
            // This handles a voucher with no saved copy to compare against, so every row is posted
            // at its full quantity. Details, outsourced quantities and stock movements are built
            // together in one pass over the rows.
            StringBuilder sb = new StringBuilder();
            // sbOutQty collects the records that change quantities on outsourced rows. Each record
            // names the product and the outsourced row by InDlyorder, InVchtype and InVchcode, and
            // carries a signed Qty.
            StringBuilder sbOutQty = new StringBuilder();
            // sbStock collects stock movements. In this method every quantity written to it is the
            // row's value as entered, with no sign change, so each row adds to stock.
            StringBuilder sbStock = new StringBuilder();
            // This flag becomes true only when some row links to an outsourced row. The outsourced
            // XML is published only if it is true.
            bool IsOutQty = false;
            // All three buffers are opened before the loop so that any row can append to any of
            // them. They are closed together after the loop.
            sb.Append("<Root>");
            sbOutQty.Append("<Root>");
            sbStock.Append("<Root>");

            // Rows are visited in the order of ABillData.Details, and the records in each XML keep
            // that order. An empty Details list gives three empty Root elements, and of those only
            // FDetailXml and FStockXml are published.
            foreach (var det in ABillData.Details) {
                #region sb
                // The Record is left open here and is closed with "/>" after the last attribute,
                // so every detail attribute has to be appended between these two points.
                sb.Append("<Record ");

                // The attribute order here matches the order in FormatModifyXml, so new and edited
                // vouchers send the same detail layout.
                sb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", det.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come
                // from the bill header, so every Record of one voucher repeats the same values for
                // them. All other attributes come from the row.
                sb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                // Vchtype is read from ABillData, not from the AVchType given to the constructor,
                // and this class does not compare the two.
                sb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is sent as yyyy-MM-dd whatever the client culture is.
                sb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));

                sb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID is also part of the stock key written further down. KTypeID2 appears
                // only in the detail record and never reaches the stock XML.
                sb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                sb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", det.ktypeid2, " "));
                sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));

                // ProjectID is the header value, so every Record of the voucher carries the same
                // project, even when the rows hold different ones.
                sb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                sb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                sb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                // ProDate is passed with no format string, unlike the bill date above. The same
                // value is also part of the stock key below.
                sb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                sb.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", det.producedate, " "));
                sb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", det.costmode, " "));
                // The Source attributes are only echoed in the detail record. None of them is used
                // in the outsourced or stock records.
                sb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", det.sourcevchcode, " "));
                sb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", det.sourcevchtype, " "));
                // SourceDlyorder is only echoed. It is separate from Dlyorder and InDlyorder,
                // which are the fields that drive the matching and outsourced logic in this class.
                sb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", det.sourcedlyorder, " "));

                sb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", det.unit, " "));
                // Qty is the row's entered quantity. The same value is reused, unchanged, as the
                // amount in the outsourced and stock records built for this row below.
                sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                // Unit prices are sent with six decimals. Freedom14 to Freedom16 use eight.
                sb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", det.price.ToString("0.000000"), " "));
                // Total, Discount and the other amount fields are passed with no format string.
                // Only the unit prices and Freedom14 to Freedom16 get a fixed number of decimals.
                sb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", det.total, " "));
                sb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", det.discount, " "));
                sb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", det.discountprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", det.discounttotal, " "));

                sb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", det.tax, " "));
                sb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", det.taxprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", det.taxtotal, " "));
                sb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", det.tax_total, " "));
                sb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", det.qty2, " "));
                // The attribute name InvoceTotal differs from the field det.invoicetotal. This
                // line is the only link between them, so renaming either one changes what is sent.
                sb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", det.invoicetotal, " "));
                sb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", det.comment, " "));
                sb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", det.usedtype, " "));
                sb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", det.pdetail, " "));
                // UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and c4typeid.
                // The stock XML sends the same four values as Custom1 to Custom4, so both places
                // must keep reading the same fields.
                sb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", det.ftypeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", det.stypeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", det.c3typeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", det.c4typeid, " "));

                // QtyOther is the second quantity that stock records carry next to Qty. On edit,
                // its difference is computed the same way as the difference for Qty.
                sb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", det.qtyother, " "));
                sb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", det.wtypeid, " "));
                // Dlyorder is echoed as the row holds it. FormatNewXml never reads it, but
                // FormatModifyXml uses this value to pair rows with the saved copy.
                sb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", det.dlyorder, " "));

                sb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", det.freedom01, " "));
                sb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", det.freedom02, " "));
                sb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", det.freedom03, " "));
                sb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", det.freedom04, " "));
                sb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", det.freedom05, " "));
                sb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", det.freedom06, " "));
                sb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", det.freedom07, " "));
                sb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", det.freedom08, " "));
                sb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", det.freedom09, " "));
                sb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", det.freedom10, " "));
                sb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", det.freedom11, " "));
                sb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", det.freedom12, " "));
                sb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", det.freedom13, " "));
                // The eight-decimal format pads and rounds. For example, 1.5 becomes 1.50000000.
                // Freedom01 to Freedom13 are sent with no formatting.
                sb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", det.freedom14.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", det.freedom15.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", det.freedom16.ToString("0.00000000"), " "));
                // FreeDomDateDif, like Freedom01 to Freedom13, is sent with no format string.
                sb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", det.freedomdatedif, " "));

                // InVchcode, InVchtype and InDlyorder are echoed here for every row. The
                // outsourced record below carries the same three values only when InDlyorder is
                // nonzero.
                sb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", det.innumber, " "));
                sb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                sb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                sb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));

                // The attributes from OfferQty through BtypeOtherCode are echoed from the row and
                // play no other part in this class.
                sb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", det.offerqty, " "));
                sb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", det.requiredate, " "));
                sb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", det.workhour, " "));
                sb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", det.sourcevchcode2, " "));
                sb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", det.sourcevchtype2, " "));
                sb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", det.workgroupid, " "));
                sb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", det.workplanvchcode, " "));
                sb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", det.finishdate, " "));
                sb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", det.leveal, " "));
                sb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", det.processtypeid, " "));
                sb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", det.nextprocesstypeid, " "));
                sb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", det.compact, " "));
                sb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", det.currentstep, " "));
                sb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", det.allsteps, " "));
                sb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", det.datebegin, " "));
                // TimeStamp is passed through as the row holds it, and nothing in this class reads
                // it.
                sb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", det.timestamp, " "));
                sb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", det.fixid, " "));
                sb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", det.bomtype, " "));
                sb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", det.refill, " "));
                sb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", det.btypeothercode, " "));

                // The _Unit prices use the same six-decimal format as Price, DiscountPrice and
                // TaxPrice. For example, 2.5 becomes 2.500000.
                sb.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", det.price_unit.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", det.discountprice_unit.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", det.taxprice_unit.ToString("0.000000"), " "));
                // This closes the detail Record. FormatModifyXml and FormatDraftXml each build
                // their own copy of this attribute list, so an attribute added for all detail XML
                // has to be added in each of them.
                sb.Append("/>");
                #endregion

                #region sbOutQty
                // A nonzero indlyorder means the row takes quantity from an outsourced row. That
                // row gets the full positive quantity here, for example Qty 5 adds 5.
                if (det.indlyorder != 0) {
                    // Once set, IsOutQty stays true for the rest of the loop, so a single
                    // outsourced row is enough to publish the whole outsourced buffer.
                    IsOutQty = true;

                    // The outsourced Record has only five attributes, in the order PTypeID,
                    // InDlyorder, InVchtype, InVchcode, Qty. The edit and delete paths write them
                    // in the same order.
                    sbOutQty.Append("<Record ");
                    sbOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                    sbOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));
                    sbOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                    sbOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                    // Outsourced records carry only Qty. QtyOther is never part of them, here or
                    // in the edit and delete paths.
                    sbOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                    sbOutQty.Append("/>");
                }
                #endregion

                #region sbStock
                // Every row, outsourced or not, adds its full quantity to stock under its key. The
                // key is the product, the warehouse, the batch, the expiry date and the four
                // custom fields.
                sbStock.Append("<Record ");
                // Stock attributes follow a fixed order: the product, then KTypeID, BlockNo and
                // ProDate, then the four custom fields, then both quantities. The edit and delete
                // paths use the same order.
                sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", det.ftypeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", det.stypeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", det.c3typeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", det.c4typeid, " "));
                // Both quantities are added as entered. For example, a row with Qty 5 and QtyOther
                // 2 writes Qty="5" and QtyOther="2".
                sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", det.qtyother, " "));
                sbStock.Append("/>");
                #endregion
            }
            // The Roots are closed only after the loop. Closing one earlier would leave later
            // records outside it.
            sb.Append("</Root>");
            // sbOutQty is closed even when it holds no records. Whether it is published depends on
            // the flag below, not on its content.
            sbOutQty.Append("</Root>");
            sbStock.Append("</Root>");
            // FDetailXml is replaced on every call, so the detail list always reflects the rows
            // passed in.
            this.FDetailXml = sb.ToString();
            // With no outsourced row, FOutQtyXml is not assigned here. It keeps whatever value it
            // already had.
            if (IsOutQty)
                this.FOutQtyXml = sbOutQty.ToString();
            // FStockXml is always set, even when Details is empty. In that case it is an empty
            // Root.
            this.FStockXml = sbStock.ToString();
        }

        /// <summary>
        /// 库存明细实体Xml
        /// </summary>
        private void FormatModifyXml(BillData ABillData) {
            // On edit, each current row is matched to the saved copy by dlyorder. Only the
            // differences are sent as outsourced and stock records. The full detail list is still
            // sent as it is.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbOutQty = new StringBuilder();
            StringBuilder sbStock = new StringBuilder();
            // IsOutQty is set by any branch that writes an outsourced record: a new row, a changed
            // link, a quantity difference or a deleted saved row.
            bool IsOutQty = false;
            // Unlike FormatNewXml, stock XML is published only if at least one stock record was
            // written.
            bool IsStock = false;
            // The Roots are opened before both loops, because the matching loop and the deletion
            // loop below both append to sbOutQty and sbStock.
            sb.Append("<Root>");
            sbOutQty.Append("<Root>");
            sbStock.Append("<Root>");

            //重置备份单据明细状态
            this.ReSetBackBillData();

            // Matching relies on the compared marks on FBackBillData's rows, so they are reset
            // first. Otherwise a mark left from an earlier call would hide a saved row from
            // matching, and that row would then be treated as deleted.
            foreach (var det in ABillData.Details) {
                #region sb
                // The detail record is built for every row, new or saved, before the row is
                // classified. FDetailXml therefore always lists the full current voucher.
                sb.Append("<Record ");

                // From here to the closing tag, the detail attributes match FormatNewXml attribute
                // for attribute and format for format.
                sb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", det.rowNo, " "));
                sb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                sb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));

                sb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                sb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", det.ktypeid2, " "));
                sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));

                sb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                sb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                sb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                sb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                sb.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", det.producedate, " "));
                sb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", det.costmode, " "));
                sb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", det.sourcevchcode, " "));
                sb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", det.sourcevchtype, " "));
                sb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", det.sourcedlyorder, " "));

                sb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", det.unit, " "));
                // Qty here is the current full quantity, not a difference. Only the outsourced and
                // stock records below use differences.
                sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                sb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", det.price.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", det.total, " "));
                sb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", det.discount, " "));
                sb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", det.discountprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", det.discounttotal, " "));

                sb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", det.tax, " "));
                sb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", det.taxprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", det.taxtotal, " "));
                sb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", det.tax_total, " "));
                sb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", det.qty2, " "));
                sb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", det.invoicetotal, " "));
                sb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", det.comment, " "));
                sb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", det.usedtype, " "));
                sb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", det.pdetail, " "));
                sb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", det.ftypeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", det.stypeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", det.c3typeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", det.c4typeid, " "));

                sb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", det.qtyother, " "));
                sb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", det.wtypeid, " "));
                // The same Dlyorder value decides, below, whether the row is new or is paired with
                // a saved row.
                sb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", det.dlyorder, " "));

                sb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", det.freedom01, " "));
                sb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", det.freedom02, " "));
                sb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", det.freedom03, " "));
                sb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", det.freedom04, " "));
                sb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", det.freedom05, " "));
                sb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", det.freedom06, " "));
                sb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", det.freedom07, " "));
                sb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", det.freedom08, " "));
                sb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", det.freedom09, " "));
                sb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", det.freedom10, " "));
                sb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", det.freedom11, " "));
                sb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", det.freedom12, " "));
                sb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", det.freedom13, " "));
                sb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", det.freedom14.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", det.freedom15.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", det.freedom16.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", det.freedomdatedif, " "));

                sb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", det.innumber, " "));
                sb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                sb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                // The InDlyorder written here is the current link. The saved link is read from the
                // paired saved row further down.
                sb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));

                sb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", det.offerqty, " "));
                sb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", det.requiredate, " "));
                sb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", det.workhour, " "));
                sb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", det.sourcevchcode2, " "));
                sb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", det.sourcevchtype2, " "));
                sb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", det.workgroupid, " "));
                sb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", det.workplanvchcode, " "));
                sb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", det.finishdate, " "));
                sb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", det.leveal, " "));
                sb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", det.processtypeid, " "));
                sb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", det.nextprocesstypeid, " "));
                sb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", det.compact, " "));
                sb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", det.currentstep, " "));
                sb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", det.allsteps, " "));
                sb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", det.datebegin, " "));
                sb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", det.timestamp, " "));
                sb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", det.fixid, " "));
                sb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", det.bomtype, " "));
                sb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", det.refill, " "));
                sb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", det.btypeothercode, " "));

                sb.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", det.price_unit.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", det.discountprice_unit.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", det.taxprice_unit.ToString("0.000000"), " "));
                sb.Append("/>");
                #endregion

                // A dlyorder of 0 means the row was never saved. It is posted at its full
                // quantity, just as in FormatNewXml.
                if (det.dlyorder == 0) {
                    #region sbOutQty
                    // A new row follows the FormatNewXml rule: an outsourced record is written
                    // only for a nonzero indlyorder, at the full positive quantity.
                    if (det.indlyorder != 0) {
                        IsOutQty = true;

                        // This is the same record shape as in FormatNewXml, with the row's full
                        // current quantity.
                        sbOutQty.Append("<Record ");
                        sbOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                        sbOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));
                        sbOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                        sbOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                        sbOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                        sbOutQty.Append("/>");
                    }
                    #endregion

                    #region sbStock
                    // IsStock is set for each new row, so a voucher with at least one unsaved row
                    // always publishes its stock XML.
                    IsStock = true;
                    sbStock.Append("<Record ");
                    sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                    sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                    sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                    sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                    sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", det.ftypeid, " "));
                    sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", det.stypeid, " "));
                    sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", det.c3typeid, " "));
                    sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", det.c4typeid, " "));

                    // Nothing was posted before for a new row, so its whole quantity is added. For
                    // example, a new row of 3 sends Qty 3.
                    sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                    sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", det.qtyother, " "));
                    sbStock.Append("/>");
                    #endregion
                } else {
                    //修改的情况，明细行的序号重排列了
                    for (int i = 0; i < FBackBillData.Details.Count; i++) {
                        #region 序号相同的配对
                        // A saved row that is already marked has been taken by an earlier current
                        // row. It is skipped, so one saved row never pairs with two current rows.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        // backEntity supplies the saved values that det is compared with for the
                        // rest of this match.
                        var backEntity = FBackBillData.Details[i];
                        // Pairing is by dlyorder, not by position, because rows may have been
                        // renumbered or reordered since the save.
                        if (det.dlyorder == backEntity.dlyorder) {
                            //匹配上的，做记号
                            FBackBillData.Details[i].compared = 1;

                            //数量变化量
                            double qtyChange = Func.ToQty(det.qty - backEntity.qty);
                            // Both differences are current minus saved and go through Func.ToQty.
                            // For example, a saved Qty of 10 and a current Qty of 7 give qtyChange
                            // -3, which lowers stock by 3 when the key is unchanged.
                            double qtyOtherChange = Func.ToQty(det.qtyother - backEntity.qtyother);
                            #region 委外情况
                            // The outsourced link counts as unchanged only when indlyorder,
                            // invchcode and invchtype all match. In that case only the quantity
                            // difference is sent.
                            if (det.indlyorder != 0 && det.indlyorder == backEntity.indlyorder && det.invchcode == backEntity.invchcode && det.invchtype == backEntity.invchtype) {
                                //仅数量有变化的情况
                                if (Math.Abs(qtyChange) > 0.00001) {
                                    // Reached only when the quantity moved by more than 0.00001 on
                                    // an unchanged link. For example, 5 to 8 sends Qty 3 and 8 to
                                    // 5 sends Qty -3, while 5 to 5 sends nothing.
                                    IsOutQty = true;
                                    sbOutQty.Append("<Record ");
                                    sbOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                                    // This sends the signed difference qtyChange, not det.qty, so
                                    // the outsourced row moves only by the edited amount.
                                    sbOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qtyChange, " "));
                                    sbOutQty.Append("/>");
                                }
                            }
                            else {
                                //现在是委外，增加现在的委外数量
                                if (det.indlyorder != 0) {
                                    // Reached when the current row is outsourced but its link
                                    // differs from the saved one, or when the saved row was not
                                    // outsourced. The new link receives the full current quantity,
                                    // for example 8 sends Qty 8.
                                    IsOutQty = true;
                                    sbOutQty.Append("<Record ");
                                    sbOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                                    sbOutQty.Append("/>");
                                }
                                //原来是委外，原来的委外数量冲回
                                if (backEntity.indlyorder != 0) {
                                    // Reached when the saved row was outsourced and its link no
                                    // longer matches. One row can write both records: a saved link
                                    // with 10 and a new link with 8 give +8, then -10. When
                                    // neither row is outsourced, neither record is written.
                                    IsOutQty = true;
                                    sbOutQty.Append("<Record ");
                                    sbOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backEntity.ptypeid, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", backEntity.indlyorder, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", backEntity.invchtype, " "));
                                    sbOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", backEntity.invchcode, " "));
                                    // The reversal uses the saved row's product and link, not the
                                    // current row's, so it undoes exactly what was posted before.
                                    sbOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backEntity.qty, " "));
                                    sbOutQty.Append("/>");
                                }
                            }
                            #endregion
                            #region 仓库  仓位  批号 有效期  自定义  数量变化量
                            // If any part of the stock key differs, a single delta would post to
                            // the wrong key. So the new key gets the full current quantity, and
                            // the old key gets the saved quantity negated.
                            if (!det.ptypeid.Equals(backEntity.ptypeid) || !det.ktypeid.Equals(backEntity.ktypeid) || !det.blockno.Equals(backEntity.blockno) || !det.prodate.Equals(backEntity.prodate) ||
                                !det.ftypeid.Equals(backEntity.ftypeid) || !det.stypeid.Equals(backEntity.stypeid) || !det.c3typeid.Equals(backEntity.c3typeid) || !det.c4typeid.Equals(backEntity.c4typeid)) {
                                //如果有仓库  仓位  批号 有效期  自定义   的变化， 则 冲掉原来的， 同时加新增的
                                IsStock = true;
                                //增加新的
                                sbStock.Append("<Record ");
                                // Within one row, the addition is written first and the reversal
                                // second. For example, a saved row of 10 at one KTypeID edited to
                                // 8 at another sends Qty 8 at the new key, then Qty -10 at the old
                                // key.
                                sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                                sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", det.ftypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", det.stypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", det.c3typeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", det.c4typeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                                sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", det.qtyother, " "));
                                sbStock.Append("/>");

                                //冲掉原使用信息
                                sbStock.Append("<Record ");
                                // The reversal takes every key field from backEntity, so the old
                                // key is reversed in full even when only one of its eight fields
                                // changed.
                                sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backEntity.ptypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", backEntity.ktypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", backEntity.blockno, " "));
                                sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", backEntity.prodate, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", backEntity.ftypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", backEntity.stypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", backEntity.c3typeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", backEntity.c4typeid, " "));
                                // Qty and QtyOther are negated from the saved row, not from the
                                // difference, because the whole earlier posting leaves the old
                                // key.
                                sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backEntity.qty, " "));
                                sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * backEntity.qtyother, " "));
                                sbStock.Append("/>");
                            }
                            else {
                                //变化部分计算
                                IsStock = true;
                                // The key is the same on both sides, so one record with the
                                // differences is enough. It is written even when both differences
                                // are zero, so an untouched row still sends Qty 0 and QtyOther 0.
                                sbStock.Append("<Record ");
                                sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                                sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", det.ftypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", det.stypeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", det.c3typeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", det.c4typeid, " "));
                                sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Convert.ToDouble(qtyChange), " "));
                                sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Convert.ToDouble(qtyOtherChange), " "));
                                sbStock.Append("/>");
                            }
                            #endregion
                            // Each current row consumes at most one saved row. If nothing matched,
                            // the row gets no outsourced or stock record in this loop.
                            break;
                        }
                        #endregion
                    }
                }
            }

            #region 原存在数据的 现在删除的
            // Saved rows still unmarked after matching no longer appear in the voucher. Their
            // outsourced and stock effects are reversed in full. This must run after the matching
            // loop, because it relies on the compared marks that loop sets.
            for (int i = 0; i < FBackBillData.Details.Count; i++) {
                // Only saved rows left unmarked by the matching loop get past this check. That
                // covers a dlyorder no current row carries, and a second saved row with a dlyorder
                // that another saved row already used.
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                // backEntity here is a saved row that no current row consumed.
                var backEntity = FBackBillData.Details[i];

                //先冲掉委外的
                if (backEntity.indlyorder != 0) {
                    // The outsourced reversal uses the saved link and the full saved quantity. For
                    // example, a deleted row of 4 sends Qty -4 to its outsourced row.
                    IsOutQty = true;
                    sbOutQty.Append("<Record ");
                    sbOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backEntity.ptypeid, " "));
                    sbOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", backEntity.indlyorder, " "));
                    sbOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", backEntity.invchtype, " "));
                    sbOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", backEntity.invchcode, " "));
                    sbOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backEntity.qty, " "));
                    sbOutQty.Append("/>");
                }

                //冲掉被删除行的库存
                IsStock = true;
                // Every unmatched saved row sets IsStock, so deleting any row publishes the stock
                // XML.
                sbStock.Append("<Record ");
                sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", backEntity.ptypeid, " "));
                sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", backEntity.ktypeid, " "));
                sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", backEntity.blockno, " "));
                sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", backEntity.prodate, " "));
                sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", backEntity.ftypeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", backEntity.stypeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", backEntity.c3typeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", backEntity.c4typeid, " "));
                // Both quantities are fully negated. A deleted saved row with Qty 4 and QtyOther 1
                // sends -4 and -1 at its old key.
                sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * backEntity.qty, " "));
                sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * backEntity.qtyother, " "));
                sbStock.Append("/>");
            }
            #endregion

            // The Roots are closed only after both loops, so the reversals for deleted rows sit in
            // the same Root as the records for new and matched rows.
            sb.Append("</Root>");
            // All three Roots are closed before any field is assigned, so each published XML is
            // always complete.
            sbOutQty.Append("</Root>");
            sbStock.Append("</Root>");
            this.FDetailXml = sb.ToString();
            // Each XML is assigned only if something was written to it. An edit with no outsourced
            // or stock change leaves these fields as they were.
            if (IsOutQty)
                this.FOutQtyXml = sbOutQty.ToString();

            // IsStock stays false only when no row is new, no current row found a saved match and
            // no saved row was left unmatched. Every matched row writes a stock record.
            if (IsStock)
                this.FStockXml = sbStock.ToString();
        }

        /// <summary>
        /// 明细实体Xml
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData) {
            // The base class runs first. Then this override builds the XML specific to stock
            // receipts.
            base.FormatDetailXml(ABillData);
            // A voucher generated from another bill is always treated as new, whatever BillState
            // is.
            if (this.FBillProcessType == TBillProcessType.Bill) {
                //生单操作
                FormatNewXml(ABillData);
            }
            else {
                //编辑，复制
                if (this.BillState == ClientCommonLibrary.Bills.Common.TBillState.Modify || this.BillState == ClientCommonLibrary.Bills.Common.TBillState.Maintain) {
                    //编辑操作
                    FormatModifyXml(ABillData);
                }
                else {
                    //新增，复制
                    FormatNewXml(ABillData);
                }
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDeleteXml(BillData ABillData) {
            // Deleting reverses everything the voucher posted. Every stock and outsourced quantity
            // is sent negated, using the rows in ABillData, so for example a row of 5 sends -5.
            base.FormatDeleteXml(ABillData);
            // sb and sbStock have the same roles as the outsourced and stock buffers on save, but
            // every quantity written into them is negated.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbStock = new StringBuilder();
            // Here sb holds the outsourced records rather than the detail records. FDetailXml is
            // not set by this method.
            bool isOutQty = false;
            // Both Roots are opened even for an empty Details list. FStockXml then becomes an
            // empty Root, and FOutQtyXml is left as it was.
            sb.Append("<Root>");
            sbStock.Append("<Root>");
            // The negation is built from ABillData.Details, not from FBackBillData, so it reverses
            // exactly the quantities those rows hold. A row that is not in ABillData gets no
            // reversal.
            foreach (var det in ABillData.Details) {
                // A row with indlyorder 0 writes only a stock reversal. A linked row writes both
                // an outsourced reversal and a stock reversal.
                if (det.indlyorder != 0) {
                    #region sb
                    isOutQty = true;
                    sb.Append("<Record ");
                    sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                    sb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));
                    sb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                    sb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                    // Only Qty is negated for the outsourced row. For example, a linked row with
                    // Qty 6 sends -6.
                    sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * det.qty, " "));
                    sb.Append("/>");
                    #endregion
                }
                #region sbStock
                // Every row gets a stock reversal, outsourced or not, matching the stock record
                // FormatNewXml writes for every row.
                sbStock.Append("<Record ");
                sbStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));
                sbStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                sbStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                sbStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                sbStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", det.ftypeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", det.stypeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", det.c3typeid, " "));
                sbStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", det.c4typeid, " "));
                // Both quantities are negated. For example, Qty 5 and QtyOther 2 send -5 and -2 at
                // the row's key.
                sbStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * det.qty, " "));
                sbStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * det.qtyother, " "));
                sbStock.Append("/>");
                #endregion
            }
            sb.Append("</Root>");
            sbStock.Append("</Root>");
            // The outsourced XML is published only if some row was outsourced. The stock XML is
            // always published, even when it is empty.
            if (isOutQty)
                this.FOutQtyXml = sb.ToString();
            this.FStockXml = sbStock.ToString();
        }

        /// <summary>
        /// 草稿明细实体Xml
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDraftXml(BillData ABillData) {
            // A draft sends only the detail XML, so saving a draft posts no stock or outsourced
            // quantity changes.
            base.FormatDraftXml(ABillData);
            // One buffer is enough, because a draft builds neither outsourced nor stock records.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            foreach (var det in ABillData.Details) {
                #region sb
                sb.Append("<Record ");

                // Apart from the extra draft fields and the row-level ProjectID, the attribute
                // order follows the posted detail layout in FormatNewXml.
                sb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", det.rowNo, " "));
                sb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date uses the same yyyy-MM-dd format as the posted detail XML.
                sb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));

                // Unlike the posted detail XML, a draft also carries ATypeID, MTypeID, Position,
                // Position2 and DifAtype.
                sb.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", det.atypeid, " "));
                // BTypeID and ETypeID come from the header, as in the posted layout. ATypeID just
                // before them comes from the row.
                sb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", det.ktypeid, " "));
                sb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", det.ktypeid2, " "));
                sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", det.ptypeid, " "));

                // ProjectID comes from the row here. In the posted detail XML it comes from the
                // bill header.
                sb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", det.projectid, " "));
                sb.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", det.mtypeid, " "));
                sb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));

                sb.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", det.position, " "));
                sb.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", det.position2, " "));
                // DifAtype is filled from det.orec.
                sb.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", det.orec, " "));

                // From BlockNo on, the attributes follow the same order and formats as the posted
                // detail record, with six decimals for prices and eight for Freedom14 to
                // Freedom16.
                sb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", det.blockno, " "));
                sb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", det.prodate, " "));
                sb.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", det.producedate, " "));
                sb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", det.costmode, " "));
                sb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", det.sourcevchcode, " "));
                sb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", det.sourcevchtype, " "));
                sb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", det.sourcedlyorder, " "));

                // The block from Unit through DiscountTotal is the same as in the posted layout.
                sb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", det.unit, " "));
                sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", det.qty, " "));
                sb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", det.price.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", det.total, " "));
                sb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", det.discount, " "));
                sb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", det.discountprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", det.discounttotal, " "));

                sb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", det.tax, " "));
                sb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", det.taxprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", det.taxtotal, " "));
                sb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", det.tax_total, " "));
                sb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", det.qty2, " "));
                sb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", det.invoicetotal, " "));
                sb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", det.comment, " "));
                sb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", det.usedtype, " "));
                sb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", det.pdetail, " "));
                sb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", det.ftypeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", det.stypeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", det.c3typeid, " "));
                sb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", det.c4typeid, " "));

                sb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", det.qtyother, " "));
                sb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", det.wtypeid, " "));
                // Dlyorder is echoed unchanged. A draft does no row matching, so a value of 0 has
                // no special effect here.
                sb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", det.dlyorder, " "));

                sb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", det.freedom01, " "));
                sb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", det.freedom02, " "));
                sb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", det.freedom03, " "));
                sb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", det.freedom04, " "));
                sb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", det.freedom05, " "));
                sb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", det.freedom06, " "));
                sb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", det.freedom07, " "));
                sb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", det.freedom08, " "));
                sb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", det.freedom09, " "));
                sb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", det.freedom10, " "));
                sb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", det.freedom11, " "));
                sb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", det.freedom12, " "));
                sb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", det.freedom13, " "));
                sb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", det.freedom14.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", det.freedom15.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", det.freedom16.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", det.freedomdatedif, " "));

                sb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", det.innumber, " "));
                sb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", det.invchcode, " "));
                sb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", det.invchtype, " "));
                sb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", det.indlyorder, " "));

                sb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", det.offerqty, " "));
                sb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", det.requiredate, " "));
                sb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", det.workhour, " "));
                sb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", det.sourcevchcode2, " "));
                sb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", det.sourcevchtype2, " "));
                sb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", det.workgroupid, " "));
                sb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", det.workplanvchcode, " "));
                sb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", det.finishdate, " "));
                sb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", det.leveal, " "));
                sb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", det.processtypeid, " "));
                sb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", det.nextprocesstypeid, " "));
                sb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", det.compact, " "));
                sb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", det.currentstep, " "));
                sb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", det.allsteps, " "));
                sb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", det.datebegin, " "));
                sb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", det.timestamp, " "));
                sb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", det.fixid, " "));
                sb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", det.bomtype, " "));
                sb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", det.refill, " "));
                sb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", det.btypeothercode, " "));

                sb.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", det.price_unit.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", det.discountprice_unit.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", det.taxprice_unit.ToString("0.000000"), " "));
                // Each draft Record is closed here, one per row. An empty Details list gives an
                // empty Root.
                sb.Append("/>");
                #endregion
            }
            sb.Append("</Root>");

            // Only FDetailXml is assigned, so FOutQtyXml and FStockXml keep whatever they held
            // before or whatever the base call set.
            this.FDetailXml = sb.ToString();
        }
    }
}
