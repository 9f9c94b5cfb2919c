/*
 * Turns a purchase order's detail lines into XML text that is stored in fields of the base class:
 * FDetailXml holds one Record element per line, FToQtyXml holds quantity changes for lines drawn
 * from a source order, and FOutQtyXml holds changes for lines tied to an in-production line. The
 * base class reaches this code through three overrides, and each one calls its base version first.
 * FormatDetailXml picks between FormatNewXml, which sends full quantities, and FormatModifyXml,
 * which compares each line with the backup copy FBackBillData and sends only the differences.
 * FormatDeleteXml sends every linked quantity negated, and FormatDraftXml writes detail lines
 * only.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// 采购订单信息解析阶层
    /// </summary>
    public class BillBuyOrderXml : BillBaseXml
    {
        /// <summary>
        /// AVchType is passed on unchanged to the base class.
        /// </summary>
        public BillBuyOrderXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// Builds the XML for an order saved as new or copied. There is no earlier saved state to
        /// compare against, so each linked line adds its full quantity.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // The three builders run side by side. xmlStr holds every detail line; toQtyStr holds
            // the changes to ordered quantities on source orders; OutQtyStr holds the changes to
            // in-production quantities.
            StringBuilder xmlStr;
            StringBuilder toQtyStr;
            StringBuilder OutQtyStr;
            // Both flags start false and are set only when a record is appended to the matching
            // builder. The closing step reads them to decide whether FToQtyXml and FOutQtyXml are
            // assigned at all.
            bool toQtyState = false;
            bool outQtyState = false;
            xmlStr = new StringBuilder();
            toQtyStr = new StringBuilder();
            OutQtyStr = new StringBuilder();
            // Each builder gets its opening Root tag here and its closing tag after the loop, so
            // an order with an empty Details list still produces <Root></Root> in FDetailXml.
            xmlStr.Append("<Root>");
            toQtyStr.Append("<Root>");
            OutQtyStr.Append("<Root>");
            // Records are written in the order of ABillData.Details. RowNo is taken from each
            // line, not from its place in the loop, so the Record order and the RowNo values match
            // only if the list is already in row order.
            foreach (BillDetail bd in ABillData.Details)
            {
                // The element is opened without a closing '>': all of its values are written as
                // attributes, and the element is closed as an empty element with '/>' after the
                // last one.
                xmlStr.Append("<Record ");
                // Each attribute is written as name="value" followed by a single space, so the
                // attributes stay apart inside the Record element.
                xmlStr.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", bd.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come
                // from the bill header, so every Record repeats the same header values. All other
                // attributes come from the line itself.
                xmlStr.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is formatted on its own as yyyy-MM-dd, so the value does not change
                // with the client's culture settings.
                xmlStr.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                xmlStr.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                xmlStr.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 are taken per line, so lines of one order can name
                // different values here even though BTypeID and ETypeID are shared.
                xmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", bd.ktypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", bd.ktypeid2, " "));
                xmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                xmlStr.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                xmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", bd.blockno, " "));
                // ProDate, ProduceDate and the later date-like fields (RequireDate, FinishDate,
                // DateBegin, ToDate) are handed over with no format string, unlike the header Date
                // above, so they appear in whatever form ReplaceSpecialChar gives the raw value.
                xmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", bd.prodate, " "));
                xmlStr.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", bd.producedate, " "));
                xmlStr.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", bd.costmode, " "));
                // SourceVchcode, SourceVchtype and SourceDlyorder name the source line.
                // SourceDlyorder is also the value tested after the Record is closed to decide
                // whether this line writes an ordered-quantity record.
                xmlStr.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", bd.sourcevchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", bd.sourcevchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", bd.sourcedlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", bd.unit, " "));
                // Qty in the detail Record is the line's full current quantity. For a new order it
                // is also the figure that both quantity records below carry.
                xmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", bd.qty, " "));
                // Prices are sent with six decimals and the Freedom14–16 fields with eight. Most
                // other values go through ReplaceSpecialChar without an explicit format.
                xmlStr.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", bd.price.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", bd.total, " "));
                xmlStr.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", bd.discount, " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", bd.discountprice.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", bd.discounttotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", bd.tax, " "));
                xmlStr.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", bd.taxprice.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", bd.taxtotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", bd.tax_total, " "));
                xmlStr.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", bd.qty2, " "));
                xmlStr.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", bd.invoicetotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", bd.comment, " "));
                xmlStr.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", bd.usedtype, " "));
                xmlStr.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", bd.pdetail, " "));
                // UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and c4typeid in
                // that order, so the attribute names do not match the field names.
                xmlStr.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", bd.ftypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", bd.stypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", bd.c3typeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", bd.c4typeid, " "));
                // QtyOther is written only as a plain attribute here. Neither quantity builder
                // reads it.
                xmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", bd.qtyother, " "));
                xmlStr.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", bd.wtypeid, " "));
                // Dlyorder is written as it stands. FormatModifyXml uses this same field to pair a
                // line with its backup copy and treats 0 there as a line not yet saved.
                xmlStr.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", bd.dlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", bd.freedom01, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", bd.freedom02, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", bd.freedom03, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", bd.freedom04, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", bd.freedom05, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", bd.freedom06, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", bd.freedom07, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", bd.freedom08, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", bd.freedom09, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", bd.freedom10, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", bd.freedom11, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", bd.freedom12, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", bd.freedom13, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", bd.freedom14.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", bd.freedom15.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", bd.freedom16.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", bd.freedomdatedif, " "));
                // The In* attributes name the in-production line. The same InDlyorder, InVchtype
                // and InVchcode values, with PTypeID, make up the record written to OutQtyStr
                // below.
                xmlStr.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", bd.innumber, " "));
                xmlStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", bd.offerqty, " "));
                xmlStr.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", bd.requiredate, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", bd.workhour, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", bd.sourcevchcode2, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", bd.sourcevchtype2, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", bd.workgroupid, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", bd.workplanvchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", bd.finishdate, " "));
                xmlStr.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", bd.leveal, " "));
                xmlStr.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", bd.processtypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", bd.nextprocesstypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", bd.compact, " "));
                xmlStr.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", bd.currentstep, " "));
                xmlStr.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", bd.allsteps, " "));
                xmlStr.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", bd.datebegin, " "));
                xmlStr.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", bd.timestamp, " "));
                xmlStr.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", bd.fixid, " "));
                xmlStr.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", bd.bomtype, " "));
                xmlStr.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", bd.refill, " "));
                xmlStr.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", bd.btypeothercode, " "));
                xmlStr.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", bd.detailsign, " "));
                xmlStr.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", bd.todate, " "));
                // The three _Unit prices use the same six-decimal format as Price, DiscountPrice
                // and TaxPrice, so all six price attributes have the same precision.
                xmlStr.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", bd.price_unit.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", bd.discountprice_unit.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", bd.taxprice_unit.ToString("0.000000"), " "));
                // After '/>' the Record is complete, and every value lives in attributes with no
                // child text. The quantity tests below use the same bd and add nothing to xmlStr.
                xmlStr.Append(@"/>");

                // Only lines that were drawn from a source document (sourcedlyorder != 0) change
                // the ordered quantity on that source. Lines entered by hand produce no record
                // here.
                if (bd.sourcedlyorder != 0)
                {
                    toQtyState = true;
                    // AppendOrderRecord is given the builder, the line and the quantity to write.
                    // Here it gets the full bd.qty, while FormatModifyXml passes a difference or a
                    // negated saved quantity, and FormatDeleteXml passes a negated quantity, so
                    // the same call serves every sign.
                    AppendOrderRecord(toQtyStr, bd, bd.qty);
                }

                // Only lines linked to an in-production source (indlyorder != 0) produce a record
                // that moves the in-production quantity.
                if (bd.indlyorder != 0)
                {
                    outQtyState = true;
                    // This record carries the product, the three keys of the in-production line
                    // and the full quantity. For example, a line with qty 5 writes a Record whose
                    // Qty is 5, and nothing else from the line.
                    OutQtyStr.Append("<Record ");
                    OutQtyStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", bd.qty, " "));
                    OutQtyStr.Append(@"/>");
                }
            }
            // The closing tags are appended to all three builders even when no quantity record was
            // written. Only the flags decide which quantity strings are kept.
            xmlStr.Append(@"</Root>");
            toQtyStr.Append(@"</Root>");
            OutQtyStr.Append(@"</Root>");
            // FDetailXml is replaced on every call, even for an empty order, unlike the two
            // quantity fields below it.
            this.FDetailXml = xmlStr.ToString();
            // The quantity XML is assigned only when at least one record was written. With no
            // linked lines, FToQtyXml and FOutQtyXml keep whatever value they had before, which
            // base.FormatDetailXml may have set, rather than being given an empty <Root></Root>.
            if (toQtyState) this.FToQtyXml = toQtyStr.ToString();
            if (outQtyState) this.FOutQtyXml = OutQtyStr.ToString();
        }

        /// <summary>
        /// Builds the XML for an edited order. Each current line is compared with the backup copy
        /// so that only the differences reach the quantity totals.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // The setup matches FormatNewXml. What differs is the backup comparison that follows
            // the detail Record for each line.
            StringBuilder xmlStr;
            StringBuilder toQtyStr;
            StringBuilder OutQtyStr;
            // Here the flags can also be set by the deleted-line pass after the main loop, so an
            // edit that only removes lines still assigns the quantity fields.
            bool toQtyState = false;
            bool outQtyState = false;
            xmlStr = new StringBuilder();
            toQtyStr = new StringBuilder();
            OutQtyStr = new StringBuilder();
            xmlStr.Append("<Root>");
            toQtyStr.Append("<Root>");
            OutQtyStr.Append("<Root>");
            //初始化备份单据中该单据的标识为0
            ReSetBackBillData();

            // The outer loop walks the edited lines, and for each saved one the inner loop
            // searches the backup list. The work therefore grows with the product of the two line
            // counts.
            foreach (BillDetail bd in ABillData.Details)
            {
                // The detail Record is built attribute for attribute as in FormatNewXml. A change
                // to the attribute list has to be made there too, and also in FormatDraftXml,
                // whose list is slightly different.
                xmlStr.Append("<Record ");
                xmlStr.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", bd.rowNo, " "));
                xmlStr.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                xmlStr.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                xmlStr.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", bd.ktypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", bd.ktypeid2, " "));
                xmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                xmlStr.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                xmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", bd.blockno, " "));
                xmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", bd.prodate, " "));
                xmlStr.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", bd.producedate, " "));
                xmlStr.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", bd.costmode, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", bd.sourcevchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", bd.sourcevchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", bd.sourcedlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", bd.unit, " "));
                // Qty here is the full current quantity even for a saved line. Only the quantity
                // XML switches to differences.
                xmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", bd.qty, " "));
                xmlStr.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", bd.price.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", bd.total, " "));
                xmlStr.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", bd.discount, " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", bd.discountprice.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", bd.discounttotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", bd.tax, " "));
                xmlStr.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", bd.taxprice.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", bd.taxtotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", bd.tax_total, " "));
                xmlStr.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", bd.qty2, " "));
                xmlStr.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", bd.invoicetotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", bd.comment, " "));
                xmlStr.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", bd.usedtype, " "));
                xmlStr.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", bd.pdetail, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", bd.ftypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", bd.stypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", bd.c3typeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", bd.c4typeid, " "));
                xmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", bd.qtyother, " "));
                xmlStr.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", bd.wtypeid, " "));
                // This is the value tested after the Record is closed. 0 sends the line down the
                // new-line branch, and any other value starts the search in the backup.
                xmlStr.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", bd.dlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", bd.freedom01, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", bd.freedom02, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", bd.freedom03, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", bd.freedom04, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", bd.freedom05, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", bd.freedom06, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", bd.freedom07, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", bd.freedom08, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", bd.freedom09, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", bd.freedom10, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", bd.freedom11, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", bd.freedom12, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", bd.freedom13, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", bd.freedom14.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", bd.freedom15.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", bd.freedom16.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", bd.freedomdatedif, " "));
                xmlStr.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", bd.innumber, " "));
                xmlStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", bd.offerqty, " "));
                xmlStr.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", bd.requiredate, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", bd.workhour, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", bd.sourcevchcode2, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", bd.sourcevchtype2, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", bd.workgroupid, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", bd.workplanvchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", bd.finishdate, " "));
                xmlStr.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", bd.leveal, " "));
                xmlStr.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", bd.processtypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", bd.nextprocesstypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", bd.compact, " "));
                xmlStr.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", bd.currentstep, " "));
                xmlStr.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", bd.allsteps, " "));
                xmlStr.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", bd.datebegin, " "));
                xmlStr.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", bd.timestamp, " "));
                xmlStr.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", bd.fixid, " "));
                xmlStr.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", bd.bomtype, " "));
                xmlStr.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", bd.refill, " "));
                xmlStr.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", bd.btypeothercode, " "));
                xmlStr.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", bd.detailsign, " "));
                xmlStr.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", bd.todate, " "));
                xmlStr.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", bd.price_unit.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", bd.discountprice_unit.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", bd.taxprice_unit.ToString("0.000000"), " "));
                xmlStr.Append(@"/>");

                // A dlyorder of 0 marks a line that has not yet been saved. No backup line can
                // match it, so its whole quantity is added, as in FormatNewXml.
                if (bd.dlyorder == 0)	//新的明细行
                {
                    // A line inserted during the edit is treated exactly as in FormatNewXml. With
                    // no source line, no ordered-quantity record is written.
                    if (bd.sourcedlyorder != 0)
                    {
                        toQtyState = true;
                        AppendOrderRecord(toQtyStr, bd, bd.qty);
                    }

                    if (bd.indlyorder != 0)
                    {
                        outQtyState = true;
                        // This record matches the one in FormatNewXml and carries the full bd.qty,
                        // because there is no saved amount to subtract.
                        OutQtyStr.Append("<Record ");
                        OutQtyStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                        OutQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                        OutQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                        OutQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                        OutQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", bd.qty, " "));
                        OutQtyStr.Append(@"/>");
                    }
                }
                else	//以前存在的明细行，只要修改
                {
                    // Search the backup lines, which hold the values as they were when the order
                    // was loaded, for the one with the same dlyorder. Each backup line can be
                    // matched once only, and the break below stops the search after the first
                    // match.
                    for (int i = 0; i < this.FBackBillData.Details.Count; i++)
                    {
                        // Backup lines already paired with an earlier edited line are skipped. If
                        // two edited lines share a dlyorder, the second can only pair with a later
                        // backup line of that dlyorder, and with none, it writes no quantity
                        // record.
                        if (this.FBackBillData.Details[i].compared == 1)
                        {
                            continue;
                        }
                        BillDetail bdBak = this.FBackBillData.Details[i];
                        // Pairing uses dlyorder alone, and product or warehouse are not compared,
                        // so a line whose product was changed still pairs with its old backup
                        // line. If no backup line matches, the loop ends and this line adds
                        // nothing to either quantity builder.
                        if (bd.dlyorder == bdBak.dlyorder)
                        {
                            // Marking the backup line here is what keeps it out of the
                            // deleted-line pass after the loop. It is also why ReSetBackBillData
                            // has to clear every mark before the loop starts.
                            FBackBillData.Details[i].compared = 1;
                            // Only the change is sent for an existing line, because the server
                            // adds Qty to the running totals. For example, a line saved with qty
                            // 10 and edited to 12 sends +2, and one edited to 7 sends -3. Sending
                            // bd.qty would count the old 10 twice.
                            double qtyChange = ClientCommonLibrary.Common.Func.ToQty(bd.qty - bdBak.qty);
                            // qtyChange2 is worked out but never written to any of the XML
                            // strings.
                            double qtyChange2 = ClientCommonLibrary.Common.Func.ToQty(bd.qtyother - bdBak.qtyother);
                            //在订量=在订量+ 单据.数量 - 备份单据.数量
                            if (bd.sourcedlyorder != 0 && bd.sourcedlyorder == bdBak.sourcedlyorder && bd.sourcevchcode == bdBak.sourcevchcode && Math.Abs(qtyChange) > 0.00001)
                            {
                                // First case: the same source line before and after, with a
                                // quantity that moved. A line saved at 4 and now 4.5 writes +0.5.
                                // An unchanged quantity on an unchanged source fails this test and
                                // the next one, and writes nothing.
                                toQtyState = true;
                                AppendOrderRecord(toQtyStr, bd, qtyChange);
                            }
                            else if (bd.sourcedlyorder != bdBak.sourcedlyorder || bd.sourcevchcode != bdBak.sourcevchcode)
                            {
                                // Second case: the line now points to a different source, because
                                // either the source dlyorder or the source vchcode differs.
                                // Sourcevchtype is not part of this test. For example, a line
                                // moved from source A at qty 6 to source B at qty 9 writes +9 for
                                // B and -6 for A.
                                if (bd.sourcedlyorder != 0)
                                {
                                    toQtyState = true;
                                    AppendOrderRecord(toQtyStr, bd, bd.qty);
                                }
                                // Either side can be 0. A line newly linked to a source writes
                                // only the +qty record, and a line unlinked from one writes only
                                // the -qty record.
                                if (bdBak.sourcedlyorder != 0)
                                {
                                    toQtyState = true;
                                    // bdBak is passed rather than bd, so this record names the old
                                    // source line and uses the saved quantity.
                                    AppendOrderRecord(toQtyStr, bdBak, -1.0 * bdBak.qty);
                                }
                            }
                            //在制量=在制量+ 单据.数量 - 备份单据.数量
                            if (bd.indlyorder != 0 && bd.indlyorder == bdBak.indlyorder && bd.invchcode == bdBak.invchcode && bd.invchtype == bdBak.invchtype)
                            {
                                // The 0.00001 tolerance keeps rounding noise in the double
                                // subtraction from producing a record. An unchanged quantity
                                // therefore leaves the totals alone.
                                if (Math.Abs(qtyChange) > 0.00001)
                                {
                                    // The same qtyChange as for the source order is used, so both
                                    // totals move by bd.qty minus bdBak.qty. Unlike the source
                                    // test, this key test also compares invchtype.
                                    outQtyState = true;
                                    OutQtyStr.Append("<Record ");
                                    OutQtyStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                                    // Qty carries the signed difference. For example, a line saved
                                    // at 12 and edited to 15 writes 3, and one edited from 15 back
                                    // to 12 writes -3.
                                    OutQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qtyChange, " "));
                                    OutQtyStr.Append(@"/>");
                                }
                            }
                            else
                            {
                                // This branch is reached when any of the three in-production keys
                                // changed, or when bd.indlyorder is 0. With both sides 0, neither
                                // record below is written.
                                if (bd.indlyorder != 0)
                                {
                                    // Under the new in-production key, the full current quantity
                                    // is added.
                                    outQtyState = true;
                                    OutQtyStr.Append("<Record ");
                                    OutQtyStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", bd.qty, " "));
                                    OutQtyStr.Append(@"/>");
                                }
                                // The record that reverses the old source's quantity carries no
                                // PTypeID attribute, while the record for the new source does.
                                if (bdBak.indlyorder != 0)
                                {
                                    outQtyState = true;
                                    OutQtyStr.Append("<Record ");
                                    OutQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bdBak.indlyorder, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bdBak.invchtype, " "));
                                    OutQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bdBak.invchcode, " "));
                                    // The saved quantity is negated, so a backup line of 6 writes
                                    // -6 against its old in-production line.
                                    OutQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * bdBak.qty, " "));
                                    OutQtyStr.Append(@"/>");
                                }
                            }
                            // The search stops after the first match. Other backup lines with the
                            // same dlyorder stay unmarked and are reversed by the deleted-line
                            // pass below.
                            break;
                        }
                    }
                }
            }
            // Any backup line left with compared != 1 after the loop has no counterpart in the
            // edited order, so the user deleted it. Its full quantity is sent back negated so the
            // source's ordered quantity and the in-production quantity drop by what the line had
            // added.
            for (int i = 0; i < this.FBackBillData.Details.Count; i++)
            {
                if (this.FBackBillData.Details[i].compared == 1)
                {
                    continue;
                }
                // The reversal uses the backup line's own keys, because the edited order has no
                // line to take them from. For example, a deleted line saved at qty 4 against a
                // source writes -4 to the ordered-quantity builder.
                BillDetail bdBak = this.FBackBillData.Details[i];
                if (bdBak.sourcedlyorder != 0)
                {
                    toQtyState = true;
                    AppendOrderRecord(toQtyStr, bdBak, -1.0 * bdBak.qty);
                }
                if (bdBak.indlyorder != 0)
                {
                    // As with the other in-production reversal above, this record has no PTypeID
                    // attribute.
                    outQtyState = true;
                    OutQtyStr.Append("<Record ");
                    OutQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bdBak.indlyorder, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bdBak.invchtype, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bdBak.invchcode, " "));
                    OutQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * bdBak.qty, " "));
                    OutQtyStr.Append(@"/>");
                }
            }
            // The closing and assignment steps are the same as in FormatNewXml. A record written
            // only by the deleted-line pass is enough to set the matching flag.
            xmlStr.Append(@"</Root>");
            toQtyStr.Append(@"</Root>");
            OutQtyStr.Append(@"</Root>");
            this.FDetailXml = xmlStr.ToString();
            if (toQtyState) this.FToQtyXml = toQtyStr.ToString();
            if (outQtyState) this.FOutQtyXml = OutQtyStr.ToString();
        }

        /// <summary>
        /// The base formatting runs first, and this class then overrides the detail and quantity
        /// XML. A copied order is handled as new even when the bill is in edit state, because it
        /// has no saved lines whose quantities need reversing.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            //先执行基类的格式化Xml
            base.FormatDetailXml(ABillData);

            //格式化Xml
            if (FBillProcessType == TBillProcessType.CopyBill)
            {
                // CopyBill is tested before BillState, so this branch wins even when BillState is
                // Edit or AddBackInto.
                FormatNewXml(ABillData);
            }
            else if (BillState == TBillState.Edit || BillState == TBillState.AddBackInto)
            {
                // Editing and AddBackInto both have a backup copy to compare against, so they take
                // the delta path.
                FormatModifyXml(ABillData);
            }
            else
            {
                // Every other state takes the full-quantity path, and FBackBillData is not read
                // there.
                FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Deleting reverses everything the order added. Every linked line sends its quantity
        /// negated, and no detail XML is built here.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            //先执行基类的生成XML
            base.FormatDeleteXml(ABillData);

            //删除时只需要生成数量改变的Xml
            StringBuilder toQtyStr = new StringBuilder();
            // Only the two quantity builders are created, because delete writes no FDetailXml
            // here. The field keeps whatever it held after base.FormatDeleteXml.
            StringBuilder outQtyStr = new StringBuilder();
            bool toQtyState = false;
            bool outQtyState = false;
            toQtyStr.Append("<Root>");
            outQtyStr.Append("<Root>");
            // The lines are taken from ABillData as passed in, with no backup comparison, so each
            // linked line is reversed in full. For example, a source-linked line with qty 3 writes
            // -3.
            foreach (BillDetail bd in ABillData.Details)
            {
                if (bd.sourcedlyorder != 0)
                {
                    toQtyState = true;
                    // The quantity is negated because this record takes the line's ordered
                    // quantity back off the source order.
                    AppendOrderRecord(toQtyStr, bd, -1.0 * bd.qty);
                }

                // Unlike the reversal records in FormatModifyXml, this in-production record
                // includes PTypeID.
                if (bd.indlyorder != 0)
                {
                    outQtyState = true;
                    outQtyStr.Append("<Record ");
                    outQtyStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                    outQtyStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                    outQtyStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                    outQtyStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                    // Negating the full quantity means a line of 7.5 writes -7.5 against its
                    // in-production line.
                    outQtyStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * bd.qty, " "));
                    outQtyStr.Append(@"/>");
                }
            }
            // The closing tags are added whether or not any record was written. The flags below
            // decide what is assigned.
            toQtyStr.Append(@"</Root>");
            outQtyStr.Append(@"</Root>");

            // As on save, the quantity XML is set only when a linked line exists.
            if (toQtyState) this.FToQtyXml = toQtyStr.ToString();
            if (outQtyState) this.FOutQtyXml = outQtyStr.ToString();
        }

        /// <summary>
        /// A draft records only the detail lines and produces no quantity XML, so the source orders
        /// and the in-production quantities are not touched until the order is actually saved.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            //先执行基类的生成XML
            base.FormatDraftXml(ABillData);

            //存为草稿时需要生成详细Xml
            StringBuilder xmlStr;

            // Only one builder is made. Neither quantity field is assigned in this method, so any
            // value left by base.FormatDraftXml or an earlier call stays in place.
            xmlStr = new StringBuilder();
            xmlStr.Append("<Root>");
            // Every line is written, linked or not, and no flag or quantity test is involved.
            foreach (BillDetail bd in ABillData.Details)
            {
                xmlStr.Append("<Record ");
                xmlStr.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", bd.rowNo, " "));
                xmlStr.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                xmlStr.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Unlike the save paths, the draft record also carries ATypeID, MTypeID and the
                // Position fields. It takes ProjectID from the line, where the save paths take it
                // from the bill header.
                xmlStr.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", bd.atypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", bd.ktypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", bd.ktypeid2, " "));
                xmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", bd.ptypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", bd.projectid, " "));
                xmlStr.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", bd.mtypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                xmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", bd.position, " "));
                xmlStr.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", bd.position2, " "));
                // The attribute is named DifAtype, but its value is read from bd.orec.
                xmlStr.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", bd.orec, " "));
                // From BlockNo onward, the attributes follow the same order and formatting as the
                // save paths.
                xmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", bd.blockno, " "));
                xmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", bd.prodate, " "));
                xmlStr.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", bd.producedate, " "));
                xmlStr.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", bd.costmode, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", bd.sourcevchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", bd.sourcevchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", bd.sourcedlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", bd.unit, " "));
                xmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", bd.qty, " "));
                xmlStr.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", bd.price.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", bd.total, " "));
                xmlStr.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", bd.discount, " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", bd.discountprice.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", bd.discounttotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", bd.tax, " "));
                xmlStr.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", bd.taxprice.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", bd.taxtotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", bd.tax_total, " "));
                xmlStr.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", bd.qty2, " "));
                xmlStr.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", bd.invoicetotal, " "));
                xmlStr.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", bd.comment, " "));
                xmlStr.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", bd.usedtype, " "));
                xmlStr.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", bd.pdetail, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", bd.ftypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", bd.stypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", bd.c3typeid, " "));
                xmlStr.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", bd.c4typeid, " "));
                xmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", bd.qtyother, " "));
                xmlStr.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", bd.wtypeid, " "));
                // Dlyorder is written as it stands. A draft is not compared with a backup, so
                // lines with 0 and lines with any other value are written alike.
                xmlStr.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", bd.dlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", bd.freedom01, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", bd.freedom02, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", bd.freedom03, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", bd.freedom04, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", bd.freedom05, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", bd.freedom06, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", bd.freedom07, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", bd.freedom08, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", bd.freedom09, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", bd.freedom10, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", bd.freedom11, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", bd.freedom12, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", bd.freedom13, " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", bd.freedom14.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", bd.freedom15.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", bd.freedom16.ToString("0.00000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", bd.freedomdatedif, " "));
                xmlStr.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", bd.innumber, " "));
                xmlStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", bd.invchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", bd.invchtype, " "));
                xmlStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", bd.indlyorder, " "));
                xmlStr.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", bd.offerqty, " "));
                xmlStr.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", bd.requiredate, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", bd.workhour, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", bd.sourcevchcode2, " "));
                xmlStr.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", bd.sourcevchtype2, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", bd.workgroupid, " "));
                xmlStr.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", bd.workplanvchcode, " "));
                xmlStr.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", bd.finishdate, " "));
                xmlStr.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", bd.leveal, " "));
                xmlStr.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", bd.processtypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", bd.nextprocesstypeid, " "));
                xmlStr.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", bd.compact, " "));
                xmlStr.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", bd.currentstep, " "));
                xmlStr.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", bd.allsteps, " "));
                xmlStr.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", bd.datebegin, " "));
                xmlStr.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", bd.timestamp, " "));
                xmlStr.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", bd.fixid, " "));
                xmlStr.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", bd.bomtype, " "));
                xmlStr.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", bd.refill, " "));
                xmlStr.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", bd.btypeothercode, " "));
                xmlStr.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", bd.detailsign, " "));
                xmlStr.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", bd.todate, " "));
                xmlStr.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", bd.price_unit.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", bd.discountprice_unit.ToString("0.000000"), " "));
                xmlStr.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", bd.taxprice_unit.ToString("0.000000"), " "));
                xmlStr.Append(@"/>");
            }
            xmlStr.Append(@"</Root>");

            // FDetailXml is replaced on every draft call, so a draft with no lines stores
            // <Root></Root>.
            this.FDetailXml = xmlStr.ToString();
        }
    }
}
