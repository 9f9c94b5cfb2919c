/*
 * Turns a commission sale bill into XML strings: a detail section plus ToQty (source order open
 * quantity), OutQty (settled quantity), stock and commission sections, each a Root holding
 * self-closing Record elements. FormatDetailXml chooses between a full write in FormatNewXml and a
 * difference write in FormatModifyXml, which compares each current row with the saved copy in
 * FBackBillData. FormatDeleteXml writes the reversal of a full write, and FormatDraftXml writes
 * only detail rows with their entered signs. Every override calls its base method first and then
 * assigns the inherited F...Xml fields, some of them only when a record was written, so values
 * from an earlier call can remain.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Builds the XML for a commission bill: detail lines plus the ToQty, OutQty, stock and
    /// commission sections. Each section is a Root element holding one Record per affected row.
    /// </summary>
    public class BillCommissionXml : BillBaseXml
    {
        /// <summary>
        /// This source vchtype identifies a sales order. Only rows sourced from one adjust the
        /// source order's open quantity.
        /// </summary>
        private const int VchTypeSalesOrder = 151;

        /// <summary>
        /// The voucher type goes to the base class unchanged. The class keeps no instance fields of
        /// its own, so all state it reads or writes lives in the base class.
        /// </summary>
        public BillCommissionXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// Full payload for a bill saved for the first time, or saved outside modify and delivery.
        /// Every row is written to every section, with no comparison to saved data.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // Each section has its own builder, local to this call. Nothing carries over between
            // calls except through the fields assigned at the end.
            StringBuilder ldlDetail = new StringBuilder();
            StringBuilder ldlToQty = new StringBuilder();
            StringBuilder ldlOutQty = new StringBuilder();
            StringBuilder ldlStock = new StringBuilder();
            StringBuilder ldlCommission = new StringBuilder();
            // These flags record whether any row produced a ToQty or OutQty record. At the end
            // they decide whether those two fields are assigned at all.
            Boolean lbHasToXML = false;
            Boolean lbHasOutXML = false;
            // The opening tags are written before the loop, so a bill with no rows still leaves a
            // complete empty Root in every builder once the closing tags are added.
            ldlDetail.Append("<Root>");
            ldlToQty.Append("<Root>");
            ldlOutQty.Append("<Root>");
            ldlStock.Append("<Root>");
            ldlCommission.Append("<Root>");

            // Rows are visited in collection order. Each row writes one detail, one stock and one
            // commission record, plus a ToQty or OutQty record when its links qualify. Example:
            // three rows, one of them sourced from a sales order line, give three detail, three
            // stock, three commission records and one ToQty record.
            foreach (BillDetail ldRow in ABillData.Details)
            {
                //XML of Detail
                ldlDetail.Append("<Record ");
                // Values pass through ReplaceSpecialChar before they enter the attribute. Any new
                // attribute must use it too, so that free-text fields such as Comment keep the XML
                // well formed.
                ldlDetail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", ldRow.rowNo, " "));
                // Header values such as vchcode, vchtype, period and the business and employee ids
                // are repeated on every record, so each record carries the whole context of the
                // bill.
                ldlDetail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is always written as yyyy-MM-dd, whatever the client culture.
                ldlDetail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                ldlDetail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // The warehouse ids come from the row, while BTypeID and ETypeID above come from
                // the header, so different rows can name different warehouses.
                ldlDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", ldRow.ktypeid2, " "));
                ldlDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                // ProjectID is taken from the header here. The draft payload takes it from the row
                // instead.
                ldlDetail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ldlDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                // ProDate, like RequireDate, FinishDate and DateBegin further down, is passed
                // without an explicit format, so its text depends on the default formatting of its
                // type, unlike the fixed Date format above.
                ldlDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlDetail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", ldRow.costmode, " "));
                // The three source attributes tie the row to a line of its source bill. The same
                // fields decide below whether a ToQty record is written.
                ldlDetail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ldRow.sourcevchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ldRow.sourcevchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ldRow.sourcedlyorder, " "));
                // Unit is written as held by the row. No quantity is converted between units here.
                ldlDetail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", ldRow.unit, " "));
                // Amounts and quantities in the detail XML are negated for this bill type, while
                // the ToQty, OutQty and commission records keep the positive sign. The stock
                // record uses the negated sign, since selling lowers stock.
                ldlDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty * -1, " "));
                // Unit prices are fixed at six decimals. Totals go through the default formatting.
                ldlDetail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", ldRow.price.ToString("0.000000"), " "));
                // Total, DiscountTotal, TaxTotal, Tax_Total, QtyOther and CostTotal are negated
                // like Qty, while rates and unit prices keep their sign. Example: qty 4 at price
                // 2.5 with total 10 writes Qty as -4, Price as 2.500000 and Total as -10.
                ldlDetail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", ldRow.total * -1, " "));
                // Discount and Tax are rates, so like the prices they are written with the entered
                // sign.
                ldlDetail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", ldRow.discount, " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", ldRow.discountprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", ldRow.discounttotal * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", ldRow.tax, " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", ldRow.taxprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", ldRow.taxtotal * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", ldRow.tax_total * -1, " "));
                // Qty2 and the invoice total are written with the entered sign, unlike Qty and
                // Total.
                ldlDetail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", ldRow.qty2, " "));
                // The attribute is spelled InvoceTotal in the output and is fed from invoicetotal.
                // Renaming it changes the XML this method produces.
                ldlDetail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", ldRow.invoicetotal, " "));
                ldlDetail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", ldRow.comment, " "));
                ldlDetail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", ldRow.usedtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", ldRow.pdetail, " "));
                // UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and c4typeid.
                // The stock and commission records below carry the same four ids under the names
                // Custom1 to Custom4.
                ldlDetail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", ldRow.c4typeid, " "));
                // QtyOther follows Qty and is negated.
                ldlDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ldRow.qtyother * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ldRow.wtypeid, " "));
                // Dlyorder is written as held by the row. FormatModifyXml later pairs current and
                // saved rows by this value and treats zero as a row with no saved counterpart.
                ldlDetail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ldRow.dlyorder, " "));
                // Freedom01 to Freedom13 are written with their default formatting. Only Freedom14
                // to Freedom16 get a fixed number of decimals.
                ldlDetail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", ldRow.freedom01, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", ldRow.freedom02, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", ldRow.freedom03, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", ldRow.freedom04, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", ldRow.freedom05, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", ldRow.freedom06, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", ldRow.freedom07, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", ldRow.freedom08, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", ldRow.freedom09, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", ldRow.freedom10, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", ldRow.freedom11, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", ldRow.freedom12, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", ldRow.freedom13, " "));
                // These three free fields are written with eight decimals. The other free fields
                // go through the default formatting.
                ldlDetail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", ldRow.freedom14.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", ldRow.freedom15.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", ldRow.freedom16.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", ldRow.freedomdatedif, " "));
                ldlDetail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", ldRow.innumber, " "));
                // The In attributes name the inbound row that this line settles against. A nonzero
                // InDlyorder is what triggers an OutQty record below.
                ldlDetail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", ldRow.offerqty, " "));
                ldlDetail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", ldRow.requiredate, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", ldRow.workhour, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", ldRow.sourcevchcode2, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", ldRow.sourcevchtype2, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", ldRow.workgroupid, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", ldRow.workplanvchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", ldRow.finishdate, " "));
                // The attribute names Leveal and ComPact are written exactly as spelled, and the
                // output carries these names.
                ldlDetail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", ldRow.leveal, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", ldRow.processtypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", ldRow.nextprocesstypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", ldRow.compact, " "));
                ldlDetail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", ldRow.currentstep, " "));
                ldlDetail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", ldRow.allsteps, " "));
                ldlDetail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", ldRow.datebegin, " "));
                ldlDetail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", ldRow.timestamp, " "));
                ldlDetail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", ldRow.fixid, " "));
                ldlDetail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", ldRow.bomtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", ldRow.refill, " "));
                ldlDetail.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", ldRow.btypeothercode, " "));
                ldlDetail.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", ldRow.detailsign, " "));
                // The per-unit prices use the same six-decimal format as the main prices.
                ldlDetail.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", ldRow.price_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", ldRow.discountprice_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", ldRow.taxprice_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", ldRow.pricetracesign, " "));
                ldlDetail.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", ldRow.costprice.ToString("0.000000"), " "));
                // CostTotal is negated while CostPrice keeps its sign, which matches the split
                // between totals and prices above.
                ldlDetail.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", ldRow.costtotal * -1, " "));
                // Every attribute ends with a space and the record closes with a self-closing tag.
                // This holds even when optional fields are zero or empty, because every attribute
                // is always written.
                ldlDetail.Append("/>");

                //XML of ToQty 源单在途量

                if (ldRow.sourcedlyorder != 0 && ldRow.sourcevchtype == VchTypeSalesOrder)
                {
                    // The flag is set together with the append, so a single qualifying row is
                    // enough for FToQtyXml to be replaced at the end.
                    lbHasToXML = true;
                    // The order record gets the positive entered qty. Example: qty 5 on a row
                    // sourced from a sales order line passes 5 for that line.
                    AppendOrderRecord(ldlToQty, ldRow, ldRow.qty);
                }

                //XML of OutQty 已核销量

                if (ldRow.indlyorder != 0)
                {
                    // Any row with a nonzero InDlyorder writes an OutQty record, whatever its
                    // inbound voucher type. Unlike ToQty, no voucher type is checked.
                    lbHasOutXML = true;
                    ldlOutQty.Append("<Record ");
                    ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                    // The settled quantity keeps the entered sign, so the linked inbound row gains
                    // the full row qty.
                    ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty, " "));
                    ldlOutQty.Append("/>");
                }

                //Xml Of Stock
                ldlStock.Append("<Record ");
                // The stock key is product, warehouse, block number, production date and the four
                // custom ids. KTypeID2 from the detail record is not part of it.
                ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                // Stock moves opposite to the entered quantity. Example: qty 4 writes Qty -4.
                ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty * -1), " "));
                ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (ldRow.qtyother * -1), " "));
                ldlStock.Append("/>");

                //XML of Commission
                ldlCommission.Append("<Record ");
                // The commission key combines the header BTypeID with the row's product, block
                // number, production date and custom ids. No warehouse is included.
                ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                // Commission uses the positive qty. SettleTotal takes the discounted total, not
                // the total before discount or the taxed total.
                ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty), " "));
                ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", ldRow.discounttotal, " "));
                ldlCommission.Append("/>");
            }

            // The closing tags are appended unconditionally, so each builder holds a complete Root
            // even when the loop wrote nothing into it.
            ldlDetail.Append("</Root>");
            ldlToQty.Append("</Root>");
            ldlOutQty.Append("</Root>");
            ldlStock.Append("</Root>");
            ldlCommission.Append("</Root>");
            // FDetailXml is always replaced. With no rows it becomes an empty Root.
            FDetailXml = ldlDetail.ToString();
            // FToQtyXml and FOutQtyXml are assigned only when a record was written. If no record
            // was written, any value already held in these fields is left as it is, instead of
            // being replaced by an empty Root.
            if (lbHasToXML)
                FToQtyXml = ldlToQty.ToString();
            if (lbHasOutXML)
                FOutQtyXml = ldlOutQty.ToString();
            // The stock and commission sections are always assigned on first save, even when the
            // bill has no rows, in which case they hold an empty Root.
            FStockXml = ldlStock.ToString();
            FCommissionXml = ldlCommission.ToString();
        }

        /// <summary>
        /// Payload for editing a saved bill. Detail is written in full, but the other sections
        /// carry only the differences against FBackBillData, so the server can apply them as
        /// increments.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // The builders match FormatNewXml, but here stock and commission also get flags. They
            // stay false only when no row is new, none is paired and no saved row is left over,
            // for example a bill with no rows whose saved copy is also empty.
            StringBuilder ldlDetail = new StringBuilder();
            StringBuilder ldlToQty = new StringBuilder();
            StringBuilder ldlOutQty = new StringBuilder();
            StringBuilder ldlStock = new StringBuilder();
            StringBuilder ldlCommission = new StringBuilder();
            Boolean lbHasToXML = false;
            Boolean lbHasOutXML = false;
            Boolean lbHasStockXML = false;
            Boolean lbHasCommissionXML = false;
            ldlDetail.Append("<Root>");
            ldlToQty.Append("<Root>");
            ldlOutQty.Append("<Root>");
            ldlStock.Append("<Root>");
            ldlCommission.Append("<Root>");

            // The compared flags on the saved copy have to be cleared before matching. Otherwise
            // flags left from an earlier format pass would hide saved rows from the pairing and
            // from the reversal pass below.
            ReSetBackBillData();

            // Each current row writes a full detail record. Only the four side sections depend on
            // whether the row is new, paired with a saved row, or has a dlyorder that matches
            // nothing.
            foreach (BillDetail ldRow in ABillData.Details)
            {
                //XML of Detail
                ldlDetail.Append("<Record ");
                // The detail record here repeats the FormatNewXml attributes one for one, with the
                // same negations, because the detail section is always written whole rather than
                // as a difference.
                ldlDetail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", ldRow.rowNo, " "));
                ldlDetail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                ldlDetail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", ldRow.ktypeid2, " "));
                ldlDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ldlDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlDetail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", ldRow.costmode, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ldRow.sourcevchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ldRow.sourcevchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ldRow.sourcedlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", ldRow.unit, " "));
                // Detail stays absolute even during an edit. Qty is the negated current qty, not a
                // delta. Example: saved 10, edited to 7, writes -7 here, while the stock record
                // below carries 3.
                ldlDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", ldRow.price.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", ldRow.total * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", ldRow.discount, " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", ldRow.discountprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", ldRow.discounttotal * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", ldRow.tax, " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", ldRow.taxprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", ldRow.taxtotal * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", ldRow.tax_total * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", ldRow.qty2, " "));
                ldlDetail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", ldRow.invoicetotal, " "));
                ldlDetail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", ldRow.comment, " "));
                ldlDetail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", ldRow.usedtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", ldRow.pdetail, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", ldRow.c4typeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ldRow.qtyother * -1, " "));
                ldlDetail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ldRow.wtypeid, " "));
                // The dlyorder written here is the same value that picks the new-row or paired-row
                // branch right below.
                ldlDetail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ldRow.dlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", ldRow.freedom01, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", ldRow.freedom02, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", ldRow.freedom03, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", ldRow.freedom04, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", ldRow.freedom05, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", ldRow.freedom06, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", ldRow.freedom07, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", ldRow.freedom08, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", ldRow.freedom09, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", ldRow.freedom10, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", ldRow.freedom11, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", ldRow.freedom12, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", ldRow.freedom13, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", ldRow.freedom14.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", ldRow.freedom15.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", ldRow.freedom16.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", ldRow.freedomdatedif, " "));
                ldlDetail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", ldRow.innumber, " "));
                ldlDetail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", ldRow.offerqty, " "));
                ldlDetail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", ldRow.requiredate, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", ldRow.workhour, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", ldRow.sourcevchcode2, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", ldRow.sourcevchtype2, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", ldRow.workgroupid, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", ldRow.workplanvchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", ldRow.finishdate, " "));
                ldlDetail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", ldRow.leveal, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", ldRow.processtypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", ldRow.nextprocesstypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", ldRow.compact, " "));
                ldlDetail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", ldRow.currentstep, " "));
                ldlDetail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", ldRow.allsteps, " "));
                ldlDetail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", ldRow.datebegin, " "));
                ldlDetail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", ldRow.timestamp, " "));
                ldlDetail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", ldRow.fixid, " "));
                ldlDetail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", ldRow.bomtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", ldRow.refill, " "));
                ldlDetail.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", ldRow.btypeothercode, " "));
                ldlDetail.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", ldRow.detailsign, " "));
                ldlDetail.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", ldRow.price_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", ldRow.discountprice_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", ldRow.taxprice_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", ldRow.pricetracesign, " "));
                ldlDetail.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", ldRow.costprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", ldRow.costtotal * -1, " "));
                ldlDetail.Append("/>");

                // A zero dlyorder marks a row added during this edit. Such a row has no saved
                // counterpart, so it is written in full, exactly as in FormatNewXml.
                if (ldRow.dlyorder == 0)
                {

                    //XML of ToQty 源单在途量
                    if (ldRow.sourcedlyorder != 0 && ldRow.sourcevchtype == VchTypeSalesOrder)
                    {
                        // A new row adds its full positive qty to the source order line, the same
                        // as on first save.
                        lbHasToXML = true;
                        AppendOrderRecord(ldlToQty, ldRow, ldRow.qty);
                    }

                    //XML of OutQty 已核销量

                    if (ldRow.indlyorder != 0)
                    {
                        // A new row with an inbound link adds its full qty to the settled quantity
                        // of that link.
                        lbHasOutXML = true;
                        ldlOutQty.Append("<Record ");
                        ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                        ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                        ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                        ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                        ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty, " "));
                        ldlOutQty.Append("/>");
                    }

                    //Xml Of Stock
                    lbHasStockXML = true;
                    // Setting the flag for any new row makes FStockXml be replaced at the end.
                    ldlStock.Append("<Record ");
                    ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                    ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                    ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                    ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                    ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                    ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                    ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                    ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                    // A new row during an edit moves stock by -qty, the same as on first save.
                    ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty * -1), " "));
                    ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (ldRow.qtyother * -1), " "));
                    ldlStock.Append("/>");

                    //XML of Commission
                    lbHasCommissionXML = true;
                    // The commission record for a new row uses the current header BTypeID, as on
                    // first save.
                    ldlCommission.Append("<Record ");
                    ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                    ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                    ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                    ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                    ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                    ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                    ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                    // A new row adds its positive commission qty and discounted total.
                    ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty), " "));
                    ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", ldRow.discounttotal, " "));
                    ldlCommission.Append("/>");


                }
                else
                {
                    // This is a linear scan of the saved rows for each current row, so an edit
                    // costs rows times saved rows comparisons. The compared flag makes each saved
                    // row match at most one current row.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // A saved row already paired with an earlier current row is skipped, so
                        // two current rows with the same dlyorder cannot both take the same saved
                        // row.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        BillDetail ldOldRow;
                        ldOldRow = FBackBillData.Details[i];
                        // Rows are paired only by dlyorder. If a current row has a nonzero
                        // dlyorder that matches no unflagged saved row, it writes no ToQty,
                        // OutQty, stock or commission record.
                        if (ldRow.dlyorder == ldOldRow.dlyorder)
                        {
                            // The flag has to be set here, before the after-loop pass. That pass
                            // reverses every saved row that is still unflagged, as if it had been
                            // deleted.
                            FBackBillData.Details[i].compared = 1;
                            // The three deltas are computed once for each pair and shared by the
                            // ToQty, OutQty, stock and commission branches below.
                            Double ldQty;
                            Double ldQtyOther;
                            Double ldDiscount;
                            // The deltas are old minus new, so they carry the same sign the detail
                            // XML uses for this bill. Example: saved qty 10, edited qty 7 gives -1
                            // * (7 - 10) = 3, meaning three units go back into stock.
                            ldQty = Func.ToQty(-1  * (ldRow.qty  - ldOldRow.qty ));
                            // QtyOther gets the same old-minus-new treatment and the same
                            // Func.ToQty rounding as Qty.
                            ldQtyOther = Func.ToQty(-1 * (ldRow.qtyother  - ldOldRow.qtyother));
                            // The commission delta uses the total rounding from Func.ToTotal,
                            // while the quantities use Func.ToQty.
                            ldDiscount = Func.ToTotal(-1 * (ldRow.discounttotal  - ldOldRow.discounttotal  )  );

                            //源单在途量 (the delta only while the source line is unchanged)
                            if (ldRow.sourcedlyorder != 0 && ldRow.sourcevchtype == VchTypeSalesOrder && ldRow.sourcedlyorder == ldOldRow.sourcedlyorder
                                && ldRow.sourcevchcode == ldOldRow.sourcevchcode && Math.Abs(ldQty) > 0.00001)
                            {
                                // This branch needs the same source line and source bill, the
                                // sales order type and a delta above 0.00001. A paired row with
                                // the same source and no qty change writes no ToQty record.
                                lbHasToXML = true;
                                // -1 * ldQty is new minus old in the positive sign. Example: 7 -
                                // 10 = -3 releases three units on the source order line.
                                AppendOrderRecord(ldlToQty, ldRow, (-1 * ldQty));
                            }
                            // The source line changed: the new one takes the full qty and the old
                            // one releases its whole saved qty.
                            else if (ldRow.sourcedlyorder != ldOldRow.sourcedlyorder || ldRow.sourcevchcode != ldOldRow.sourcevchcode)
                            {
                                // The new source link, if it is a sales order line, takes the full
                                // current qty. Example: a row of qty 8 moved from one order line
                                // to another writes 8 for the new line and -8 for the old one.
                                if (ldRow.sourcedlyorder != 0 && ldRow.sourcevchtype == VchTypeSalesOrder)
                                {
                                    lbHasToXML = true;
                                    AppendOrderRecord(ldlToQty, ldRow, ldRow.qty);
                                }
                                // The old link is checked against its own saved vchtype, so a row
                                // moved off a sales order still releases what it held there.
                                if (ldOldRow.sourcedlyorder != 0 && ldOldRow.sourcevchtype == VchTypeSalesOrder)
                                {
                                    lbHasToXML = true;
                                    AppendOrderRecord(ldlToQty, ldOldRow, (-1 * ldOldRow.qty));
                                }
                            }

                            //已核销量
                            if (ldRow.indlyorder != 0 && ldRow.indlyorder == ldOldRow.indlyorder && ldRow.invchcode == ldOldRow.invchcode && ldRow.invchtype == ldOldRow.invchtype)
                            {
                                // Settled quantity is adjusted only when the quantity moved. An
                                // unchanged row writes nothing here.
                                if (Math.Abs(ldQty) > 0.00001)
                                {
                                    // Same inbound link on both sides, so only the quantity
                                    // difference is sent.
                                    lbHasOutXML = true;
                                    ldlOutQty.Append("<Record ");
                                    ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                                    // The settled quantity on the same link moves by new minus
                                    // old.
                                    ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * ldQty), " "));
                                    ldlOutQty.Append("/>");
                                }
                            }
                            else
                            {
                                // The inbound link was changed, added or removed. The new link,
                                // when present, takes the full current qty.
                                if (ldRow.indlyorder != 0)
                                {
                                    lbHasOutXML = true;
                                    ldlOutQty.Append("<Record ");
                                    ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                                    // This is the full current qty, not a delta, because the new
                                    // link held nothing from this row.
                                    ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty, " "));
                                    ldlOutQty.Append("/>");
                                }
                                // The old link is released with the negated old qty. Example: an
                                // old link with qty 6 writes -6 to its row.
                                if (ldOldRow.indlyorder != 0)
                                {
                                    // The old link is released under its own saved ids, so it is
                                    // reversed even when the new row carries no link.
                                    lbHasOutXML = true;
                                    ldlOutQty.Append("<Record ");
                                    ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldOldRow.ptypeid, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldOldRow.indlyorder, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldOldRow.invchtype, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldOldRow.invchcode, " "));
                                    ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * ldOldRow.qty), " "));
                                    ldlOutQty.Append("/>");
                                }
                            }




                            //Xml Of Stock
                            if (ldRow.ptypeid != ldOldRow.ptypeid || ldRow.ktypeid != ldOldRow.ktypeid || ldRow.blockno != ldOldRow.blockno || ldRow.prodate != ldOldRow.prodate
                                || ldRow.ftypeid != ldOldRow.ftypeid || ldRow.stypeid != ldOldRow.stypeid || ldRow.c3typeid != ldOldRow.c3typeid
                                || ldRow.c4typeid != ldOldRow.c4typeid)
                            {
                                // Key changed: two records are written, one charging the full new
                                // quantity to the new key and one returning the full old quantity
                                // to the old key. Example: saved 10 in warehouse A, now 7 in
                                // warehouse B, writes -7 for B and 10 for A.
                                lbHasStockXML = true;
                                ldlStock.Append("<Record ");
                                ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                                ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                                // The new key is charged the negated current quantity, exactly as
                                // for a new row.
                                ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty * -1), " "));
                                ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (ldRow.qtyother * -1), " "));
                                ldlStock.Append("/>");
                                // This record for the old key pairs with the one above it. Remove
                                // either and stock drifts by the row's quantity.
                                ldlStock.Append("<Record ");
                                ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldOldRow.ptypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldOldRow.ktypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldOldRow.blockno, " "));
                                ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldOldRow.prodate, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldOldRow.ftypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldOldRow.stypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldOldRow.c3typeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldOldRow.c4typeid, " "));
                                // The old stock key gets back the saved quantity in the positive
                                // sign.
                                ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldOldRow.qty, " "));
                                ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ldOldRow.qtyother, " "));
                                ldlStock.Append("/>");
                            }
                            else
                            {
                                // Same key: one record carries the old-minus-new delta. It is
                                // written even when the delta is zero, so every paired row with an
                                // unchanged key appears in the stock section.
                                lbHasStockXML = true;
                                ldlStock.Append("<Record ");
                                ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                                ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                                ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                                // ldQty is already old minus new, which is the direction stock
                                // moves. Example: saved 10, edited to 12, gives -2, so two more
                                // units leave stock.
                                ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldQty, " "));
                                ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ldQtyOther, " "));
                                ldlStock.Append("/>");
                            }


                            //XML of Commission
                            if (ABillData.btypeid != ldOldRow.btypeid || ldRow.blockno != ldOldRow.blockno || ldRow.prodate != ldOldRow.prodate
                                || ldRow.ftypeid != ldOldRow.ftypeid || ldRow.stypeid != ldOldRow.stypeid || ldRow.c3typeid != ldOldRow.c3typeid
                                || ldRow.c4typeid != ldOldRow.c4typeid)
                            {
                                // The commission key is compared through the current header
                                // btypeid against the saved row's btypeid, together with block
                                // number, production date and custom ids. A change in any of them
                                // splits the update into a full add and a full reversal.
                                lbHasCommissionXML = true;
                                ldlCommission.Append("<Record ");
                                // The new commission key gets the full positive qty and discounted
                                // total, as for a new row.
                                ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                                ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty), " "));
                                ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", ldRow.discounttotal, " "));
                                ldlCommission.Append("/>");


                                // The record for the old key pairs with the one just above it, so
                                // the commission balance nets to the change.
                                ldlCommission.Append("<Record ");
                                ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldOldRow.ptypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ldOldRow.btypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldOldRow.blockno, " "));
                                ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldOldRow.prodate, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldOldRow.ftypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldOldRow.stypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldOldRow.c3typeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldOldRow.c4typeid, " "));
                                // The old commission record is fully reversed under its own key,
                                // including its saved btypeid.
                                ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * ldOldRow.qty), " "));
                                ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * ldOldRow.discounttotal), " "));
                                ldlCommission.Append("/>");
                            }
                            else
                            {
                                // Same commission key: one record carries the difference, and it
                                // is written even when nothing changed.
                                lbHasCommissionXML = true;
                                ldlCommission.Append("<Record ");
                                ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                                ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                                ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                                // ldQty and ldDiscount are in the negated detail sign, so
                                // multiplying by -1 returns them to the positive commission sign.
                                // Example: qty from 10 to 7 gives ldQty 3, which writes -3.
                                ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * ldQty), " "));
                                // ldDiscount went through Func.ToTotal, so SettleTotal here is the
                                // new minus the old discounted total. Example: 100 edited to 80
                                // gives ldDiscount 20 and writes -20.
                                ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * ldDiscount), " "));
                                ldlCommission.Append("/>");
                            }



                            // Stop at the first match, because a dlyorder pairs with at most one
                            // saved row.
                            break;
                        }

                    }
                }
            }

            // Saved rows that were never flagged no longer appear in the bill, so each one is
            // fully reversed. Its open quantity and settled quantity are negated, its stock is put
            // back at its original quantity, and its commission is negated.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Only saved rows that no current row claimed reach the body. This relies on the
                // flags set in the pairing loop after ReSetBackBillData cleared them.
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                BillDetail ldOldRow;
                ldOldRow = FBackBillData.Details[i];

                //源单在途量
                if (ldOldRow.sourcedlyorder != 0 && ldOldRow.sourcevchtype == VchTypeSalesOrder)
                {
                    // A removed row releases its source order line only when it was a sales order
                    // link, the same check used when rows are added.
                    lbHasToXML = true;
                    // This releases the whole saved quantity from the source order line.
                    AppendOrderRecord(ldlToQty, ldOldRow, (-1 * ldOldRow.qty));
                }

                //已核销量
                if (ldOldRow.indlyorder != 0)
                {
                    // A removed row with an inbound link takes its whole saved qty off that link.
                    lbHasOutXML = true;
                    ldlOutQty.Append("<Record ");
                    ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldOldRow.ptypeid, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldOldRow.indlyorder, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldOldRow.invchtype, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldOldRow.invchcode, " "));
                    // This removes the whole saved settlement from the linked inbound row.
                    ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldOldRow.qty * -1), " "));
                    ldlOutQty.Append("/>");
                }

                //Xml Of Stock
                lbHasStockXML = true;
                ldlStock.Append("<Record ");
                ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldOldRow.ptypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldOldRow.ktypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldOldRow.blockno, " "));
                ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldOldRow.prodate, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldOldRow.ftypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldOldRow.stypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldOldRow.c3typeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldOldRow.c4typeid, " "));
                // Stock at the old key is restored by the saved quantity.
                ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldOldRow.qty, " "));
                ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ldOldRow.qtyother, " "));
                ldlStock.Append("/>");

                //XML of Commission
                lbHasCommissionXML = true;
                ldlCommission.Append("<Record ");
                ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldOldRow.ptypeid, " "));
                // The saved row's own btypeid is used here, not the current header, so the
                // reversal lands on the key the row was saved under.
                ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ldOldRow.btypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldOldRow.blockno, " "));
                ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldOldRow.prodate, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldOldRow.ftypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldOldRow.stypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldOldRow.c3typeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldOldRow.c4typeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldOldRow.qty * -1), " "));
                // Commission for the removed row is negated in full.
                ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (ldOldRow.discounttotal * -1), " "));
                ldlCommission.Append("/>");
            }




            // Closing tags are appended whatever the flags say. The flags only decide which
            // builders reach the fields.
            ldlDetail.Append("</Root>");
            ldlToQty.Append("</Root>");
            ldlOutQty.Append("</Root>");
            ldlStock.Append("</Root>");
            ldlCommission.Append("</Root>");
            // FDetailXml is always replaced, even when every side section is skipped.
            FDetailXml = ldlDetail.ToString();
            // Each field is assigned only when at least one record was written. A section with no
            // records leaves that field as it was.
            if (lbHasToXML)
                FToQtyXml = ldlToQty.ToString();
            if (lbHasOutXML)
                FOutQtyXml = ldlOutQty.ToString();
            if (lbHasStockXML)
                FStockXml = ldlStock.ToString();
            if (lbHasCommissionXML)
                FCommissionXml = ldlCommission.ToString();

        }

        /// <summary>
        /// Adding always writes the full payload. Modify and delivery write differences. Any other
        /// state falls back to the full payload.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base class runs first, so this override adds its sections on top of whatever the
            // base prepares.
            base.FormatDetailXml(ABillData);
            // FBillProcessType is checked before BillState, so an add gets the full payload even
            // when BillState reads modify or delivery.
            if (FBillProcessType == TBillProcessType.bptAdd)
                FormatNewXml(ABillData);
            else if (BillState == TBillState.bsModify || BillState == TBillState.bsDelivery)
                FormatModifyXml(ABillData);
            else
                FormatNewXml(ABillData);
        }

        /// <summary>
        /// Deleting reverses every row of the bill as it is loaded. The signs are the opposite of
        /// FormatNewXml, so applying both nets to zero.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The delete payload builds no detail section, and FDetailXml is not assigned in this
            // method.
            base.FormatDeleteXml(ABillData);
            // Four builders, no detail builder. Only ToQty and OutQty get flags, as in
            // FormatNewXml.
            StringBuilder ldlToQty = new StringBuilder();
            StringBuilder ldlOutQty = new StringBuilder();
            StringBuilder ldlStock = new StringBuilder();
            StringBuilder ldlCommission = new StringBuilder();
            Boolean lbHasToXML = false;
            Boolean lbHasOutXML = false;
            ldlToQty.Append("<Root>");
            ldlOutQty.Append("<Root>");
            ldlStock.Append("<Root>");
            ldlCommission.Append("<Root>");

            // Rows are reversed as they are loaded, with no comparison against a saved copy and no
            // use of the compared flags.
            foreach (BillDetail ldRow in ABillData.Details)
            {
                //源单在途量
                if (ldRow.sourcedlyorder != 0 && ldRow.sourcevchtype == VchTypeSalesOrder)
                {
                    // Example: a row of qty 5 on a sales order line writes -5 for that line.
                    lbHasToXML = true;
                    // This negates the open quantity that FormatNewXml added for the row.
                    AppendOrderRecord(ldlToQty, ldRow, ldRow.qty * -1);
                }

                //XML of OutQty 已核销量
                if (ldRow.indlyorder != 0)
                {
                    // The settled quantity on the linked inbound row is reduced by the row qty.
                    // Example: qty 6 writes -6.
                    lbHasOutXML = true;
                    ldlOutQty.Append("<Record ");
                    ldlOutQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                    ldlOutQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty * -1, " "));
                    ldlOutQty.Append("/>");
                }

                //XML of Stock
                ldlStock.Append("<Record ");
                ldlStock.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                ldlStock.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlStock.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                // Stock gets back the positive qty, which undoes the -qty written on save.
                ldlStock.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty), " "));
                ldlStock.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (ldRow.qtyother ), " "));
                ldlStock.Append("/>");
                 
                //XML of Commission
                ldlCommission.Append("<Record ");
                ldlCommission.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                // The current header btypeid is used for every row, the same source FormatNewXml
                // reads, so the reversal hits the same commission key when the header is
                // unchanged.
                ldlCommission.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                ldlCommission.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlCommission.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", ldRow.c4typeid, " "));
                // Commission qty and SettleTotal are negated to cancel the positive values written
                // on save.
                ldlCommission.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (ldRow.qty * -1), " "));
                ldlCommission.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (ldRow.discounttotal * -1), " "));
                ldlCommission.Append("/>");
            }

            // Each builder closes its Root even when no row wrote into it.
            ldlToQty.Append("</Root>");
            ldlOutQty.Append("</Root>");
            ldlStock.Append("</Root>");
            ldlCommission.Append("</Root>");
            // As on save, these two fields are set only when a row produced a record.
            if (lbHasToXML)
                FToQtyXml = ldlToQty.ToString();
            if (lbHasOutXML)
                FOutQtyXml = ldlOutQty.ToString();
            // Stock and commission are assigned even when the bill has no rows.
            FStockXml = ldlStock.ToString();
            FCommissionXml = ldlCommission.ToString();
        }

        /// <summary>
        /// The draft payload writes only detail rows, with no stock, commission or quantity side
        /// effects. Values keep the entered sign, unlike the negated detail XML used for a real
        /// save.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs first. This method then replaces FDetailXml.
            base.FormatDraftXml(ABillData);
            StringBuilder ldlDetail = new StringBuilder();
            // The draft uses a single builder with no flags, so FDetailXml is always replaced,
            // with an empty Root when there are no rows.
            ldlDetail.Append("<Root>");
            foreach (BillDetail ldRow in ABillData.Details)
            {
                //XML of Detail
                ldlDetail.Append("<Record ");
                // The draft record carries the save attributes in the same order, plus ATypeID,
                // MTypeID, Position, Position2 and DifAtype.
                ldlDetail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", ldRow.rowNo, " "));
                ldlDetail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Drafts also carry ATypeID, MTypeID, the positions and DifAtype from the row.
                // ProjectID here comes from the row, not from the header.
                ldlDetail.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", ldRow.atypeid, " "));
                // BTypeID, ETypeID and ETypeID2 still come from the header in a draft.
                ldlDetail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ldRow.ktypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", ldRow.ktypeid2, " "));
                ldlDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ldRow.ptypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ldRow.projectid, " "));
                ldlDetail.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", ldRow.mtypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ldlDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", ldRow.position, " "));
                ldlDetail.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", ldRow.position2, " "));
                // The attribute name DifAtype is fed from orec. The server reads it under that
                // name.
                ldlDetail.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ldRow.orec, " "));
                ldlDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ldRow.blockno, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", ldRow.prodate, " "));
                ldlDetail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", ldRow.costmode, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ldRow.sourcevchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ldRow.sourcevchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ldRow.sourcedlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", ldRow.unit, " "));
                // The quantity is not negated in a draft, so loading a draft back sees the same
                // sign the user entered.
                ldlDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", ldRow.qty, " "));
                ldlDetail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", ldRow.price.ToString("0.000000"), " "));
                // Every total keeps the entered sign in a draft, as do QtyOther and CostTotal
                // below.
                ldlDetail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", ldRow.total, " "));
                ldlDetail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", ldRow.discount, " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", ldRow.discountprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", ldRow.discounttotal, " "));
                ldlDetail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", ldRow.tax, " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", ldRow.taxprice.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", ldRow.taxtotal, " "));
                ldlDetail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", ldRow.tax_total, " "));
                ldlDetail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", ldRow.qty2, " "));
                ldlDetail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", ldRow.invoicetotal, " "));
                ldlDetail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", ldRow.comment, " "));
                ldlDetail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", ldRow.usedtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", ldRow.pdetail, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", ldRow.ftypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", ldRow.stypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", ldRow.c3typeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", ldRow.c4typeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ldRow.qtyother, " "));
                ldlDetail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ldRow.wtypeid, " "));
                // Dlyorder is kept in the draft exactly as held by the row.
                ldlDetail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ldRow.dlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", ldRow.freedom01, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", ldRow.freedom02, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", ldRow.freedom03, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", ldRow.freedom04, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", ldRow.freedom05, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", ldRow.freedom06, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", ldRow.freedom07, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", ldRow.freedom08, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", ldRow.freedom09, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", ldRow.freedom10, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", ldRow.freedom11, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", ldRow.freedom12, " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", ldRow.freedom13, " "));
                // The fixed decimal formats match the real save, so a draft differs from it only
                // in sign and in the extra draft attributes.
                ldlDetail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", ldRow.freedom14.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", ldRow.freedom15.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", ldRow.freedom16.ToString("0.00000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", ldRow.freedomdatedif, " "));
                ldlDetail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", ldRow.innumber, " "));
                ldlDetail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ldRow.invchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ldRow.invchtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ldRow.indlyorder, " "));
                ldlDetail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", ldRow.offerqty, " "));
                ldlDetail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", ldRow.requiredate, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", ldRow.workhour, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", ldRow.sourcevchcode2, " "));
                ldlDetail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", ldRow.sourcevchtype2, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", ldRow.workgroupid, " "));
                ldlDetail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", ldRow.workplanvchcode, " "));
                ldlDetail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", ldRow.finishdate, " "));
                ldlDetail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", ldRow.leveal, " "));
                ldlDetail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", ldRow.processtypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", ldRow.nextprocesstypeid, " "));
                ldlDetail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", ldRow.compact, " "));
                ldlDetail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", ldRow.currentstep, " "));
                ldlDetail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", ldRow.allsteps, " "));
                ldlDetail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", ldRow.datebegin, " "));
                ldlDetail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", ldRow.timestamp, " "));
                ldlDetail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", ldRow.fixid, " "));
                ldlDetail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", ldRow.bomtype, " "));
                ldlDetail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", ldRow.refill, " "));
                ldlDetail.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", ldRow.btypeothercode, " "));
                ldlDetail.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", ldRow.detailsign, " "));
                ldlDetail.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", ldRow.price_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", ldRow.discountprice_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", ldRow.taxprice_unit.ToString("0.000000"), " "));
                ldlDetail.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", ldRow.pricetracesign, " "));
                ldlDetail.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", ldRow.costprice.ToString("0.000000"), " "));
                // CostTotal keeps the entered sign here, unlike the negated value in the saved
                // detail.
                ldlDetail.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", ldRow.costtotal, " "));
                ldlDetail.Append("/>");
            }

            // The closing tag completes the single Root of the draft.
            ldlDetail.Append("</Root>");
            // The draft sets only FDetailXml. Any other section fields are left as they are.
            FDetailXml = ldlDetail.ToString();
        }


    }
}
