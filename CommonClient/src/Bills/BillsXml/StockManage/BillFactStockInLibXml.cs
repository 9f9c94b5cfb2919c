/*
 * Builds the XML payloads for a stock receipt bill and stores them in the inherited fields
 * FDetailXml, FOutQtyXml and FStockXml. Each payload is one Root element that holds one Record
 * element for each row or posting. FormatDetailXml picks the path: FormatNewXml posts every row in
 * full, and FormatModifyXml compares the current rows with the stored original in FBackBillData
 * and posts only the net stock and issue-line changes. FormatDeleteXml posts every row's
 * quantities negated, and FormatDraftXml writes only detail rows. Each override calls its base
 * method first, and FormatModifyXml needs ReSetBackBillData to clear the compared flags before it
 * pairs rows by dlyorder.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// 实物单据－成品入库Xml
    /// </summary>
    public class BillFactStockInLibXml : BillBaseXml
    {
        /// <summary>
        /// The voucher type is passed straight to the base class, which uses it for the shared
        /// header handling.
        /// </summary>
        public BillFactStockInLibXml(int AVchType)
            : base(AVchType)
        {

        }

        /// <summary>
        /// Builds the payloads for a receipt posted in full, with no comparison against an
        /// original. Every row adds its full quantity to stock. A row with an InDlyorder also posts
        /// its full quantity to the linked issue line.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // There is one builder for each payload. The detail builder gets one Record for every
            // row. The stock builder also gets one Record for every row. The issue-line builder
            // gets a Record only for a linked row.
            StringBuilder LSbDetailXml = new StringBuilder();//明细XML
            StringBuilder LSbOtuQtyXml = new StringBuilder();//成品出库XML
            StringBuilder LSbStockXml = new StringBuilder();//库存XML
            // This flag alone decides whether FOutQtyXml is assigned at the end. It cannot be read
            // from the builder, because the builder always holds at least the Root tags.
            bool LHaveOutQtyXml = false;

            // All three Root tags are opened before the loop and closed after it. A bill with no
            // rows therefore still produces an empty Root element in each builder.
            LSbDetailXml.Append("<Root>");
            LSbOtuQtyXml.Append("<Root>");
            LSbStockXml.Append("<Root>");

            // Rows are written in the order of ABillData.Details and are not sorted or filtered.
            // Each row yields one detail Record and one stock Record, and the issue-line Record is
            // the only optional one.
            foreach (BillDetail lDetail in ABillData.Details)
            {
                // Each attribute call passes a template that puts the value in {0} and the given
                // space in {1}. Attributes therefore come out separated by a space, and the last
                // one is followed by a space before the closing />.
                LSbDetailXml.Append("<Record ");
                LSbDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come
                // from the bill header rather than the row. Every Record of one bill repeats the
                // same values for them.
                LSbDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as a four-digit year, a two-digit month and a two-digit
                // day joined by hyphens. The time of day is dropped.
                LSbDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lDetail.ktypeid2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", lDetail.position2, " "));
                // BlockNo and ProDate also appear in the stock Record. There they are part of the
                // key that FormatModifyXml compares when it decides whether a change can be posted
                // as a delta.
                LSbDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                // ProDate and ProduceDate both take lDetail.prodate.
                LSbDetailXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lDetail.prodate, " "));
                // CostMode and the Source fields are copied from the row as given. No method in
                // this class reads them back or branches on them.
                LSbDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lDetail.costmode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lDetail.unit, " "));
                // Qty is the row's full quantity. The issue-line and stock Records below reuse
                // lDetail.qty and lDetail.qtyother unchanged, so all three payloads agree on the
                // amount.
                LSbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                // The price columns are written with six decimals and the Freedom14 to Freedom16
                // columns with eight. Other numeric fields use the default ToString of their type.
                LSbDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lDetail.price.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lDetail.total, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                // Example of the six-decimal format: a discount price of 12.5 is written as
                // 12.500000, and 1.23456789 is rounded to 1.234568.
                LSbDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lDetail.discountprice.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lDetail.discounttotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lDetail.tax, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lDetail.taxprice.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lDetail.taxtotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lDetail.tax_total, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lDetail.invoicetotal, " "));
                // Comment is free text from the row. Like every other value, it goes through
                // ReplaceSpecialChar before it is added to the builder.
                LSbDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lDetail.pdetail, " "));
                // The four row ids ftypeid, stypeid, c3typeid and c4typeid are written here as
                // UserDefined01 to UserDefined04. The same values appear as Custom1 to Custom4 in
                // the stock Record, where they are part of the stock key.
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                // QtyOther travels next to Qty in all three payloads. It is diffed, negated and
                // posted in the same way as Qty.
                LSbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lDetail.wtypeid, " "));
                // Dlyorder is the key FormatModifyXml uses to pair a current row with its stored
                // original. A value of 0 there marks a row added during an edit.
                LSbDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                // Example of the eight-decimal format: 0.5 becomes 0.50000000.
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                // InVchcode, InVchtype and InDlyorder are repeated in the issue-line Record below.
                // Together with PTypeID, they are all that Record carries besides the two
                // quantities.
                LSbDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lDetail.innumber, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lDetail.offerqty, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lDetail.requiredate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lDetail.workhour, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lDetail.workgroupid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lDetail.workplanvchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lDetail.finishdate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lDetail.leveal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lDetail.processtypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lDetail.nextprocesstypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lDetail.compact, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lDetail.currentstep, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lDetail.allsteps, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lDetail.datebegin, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lDetail.timestamp, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lDetail.fixid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lDetail.bomtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lDetail.refill, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", lDetail.btypeothercode, " "));
                // The detail Record is closed before the issue-line and stock builders are written
                // to for this row. Each builder's Records therefore stay in row order.
                LSbDetailXml.Append("/>");

                // An InDlyorder of 0 means the row is not linked to an issue line, so no record is
                // written to the issue-line XML for it.
                if (lDetail.indlyorder != 0)
                {
                    // The flag is set only inside this branch. A bill in which every row has
                    // InDlyorder 0 leaves it false.
                    LHaveOutQtyXml = true;
                    // The issue-line Record holds the product, the three link keys and both
                    // quantities. The values are positive here, and FormatDeleteXml writes the
                    // same shape with the quantities negated.
                    LSbOtuQtyXml.Append("<Record ");
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                    LSbOtuQtyXml.Append("/>");
                }

                // Every row adds a stock Record with its full quantity. Example: a row with qty 10
                // and qtyother 2 writes Qty 10 and QtyOther 2 under its PTypeID, KTypeID,
                // Position, BlockNo, ProDate and four custom ids.
                LSbStockXml.Append("<Record ");
                LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lDetail.ftypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lDetail.stypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lDetail.c3typeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lDetail.c4typeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                LSbStockXml.Append("/>");
            }
            // The closing tags are added only after the loop, so every Record ends up inside its
            // Root.
            LSbDetailXml.Append("</Root>");
            LSbOtuQtyXml.Append("</Root>");
            LSbStockXml.Append("</Root>");
            // FDetailXml is assigned unconditionally, so a bill with no rows still yields an empty
            // Root element.
            FDetailXml = LSbDetailXml.ToString();
            // FOutQtyXml is set only when some row is linked. If no row is linked, the field is
            // not assigned here. FStockXml is always set, even when there are no rows and it holds
            // only an empty Root.
            if (LHaveOutQtyXml)
                FOutQtyXml = LSbOtuQtyXml.ToString();
            FStockXml = LSbStockXml.ToString();
        }

        /// <summary>
        /// Builds the payloads for editing a receipt that has already been saved. The detail XML
        /// always carries every current row. The stock and issue-line XML carry only the net effect
        /// of the edit compared with the stored original in FBackBillData.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // These are the same three builders as in FormatNewXml. The detail builder gets every
            // current row, and the other two get only deltas, full postings for added rows and
            // reversals.
            StringBuilder LSbDetailXml = new StringBuilder();//明细XML
            StringBuilder LSbOtuQtyXml = new StringBuilder();//成品出库XML
            StringBuilder LSbStockXml = new StringBuilder();//库存XML
            bool LHaveOutQtyXml = false;
            // This flag stays false only when nothing produced a stock Record, for example when
            // both the current and the stored bill have no rows. In that case FStockXml is left
            // untouched at the end.
            bool LHaveFactStockXml = false;
            // Opening all three Root tags before both loops lets the matching loop and the
            // trailing reversal loop add to the same builders.
            LSbDetailXml.Append("<Root>");
            LSbOtuQtyXml.Append("<Root>");
            LSbStockXml.Append("<Root>");
            // ReSetBackBillData is called before the matching loop. The loop skips any original
            // row whose compared flag is 1, so this call has to come first. If it did not, flags
            // left over from an earlier pass would hide the original rows, and their reversals
            // would be lost.
            ReSetBackBillData();
            // Each current row is first written in full to the detail payload. Its dlyorder then
            // decides whether it is treated as added or compared with an original.
            foreach (BillDetail lDetail in ABillData.Details)
            {
                // The detail Record layout matches FormatNewXml attribute for attribute, so the
                // detail payload has the same shape whichever path built it.
                LSbDetailXml.Append("<Record ");
                LSbDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lDetail.ktypeid2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", lDetail.position2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lDetail.prodate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lDetail.costmode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lDetail.unit, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lDetail.price.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lDetail.total, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lDetail.discountprice.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lDetail.discounttotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lDetail.tax, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lDetail.taxprice.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lDetail.taxtotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lDetail.tax_total, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lDetail.invoicetotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lDetail.pdetail, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lDetail.wtypeid, " "));
                // The Dlyorder written here is the same value the branch below tests to choose
                // between posting in full and diffing.
                LSbDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lDetail.innumber, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lDetail.offerqty, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lDetail.requiredate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lDetail.workhour, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lDetail.workgroupid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lDetail.workplanvchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lDetail.finishdate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lDetail.leveal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lDetail.processtypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lDetail.nextprocesstypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lDetail.compact, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lDetail.currentstep, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lDetail.allsteps, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lDetail.datebegin, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lDetail.timestamp, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lDetail.fixid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lDetail.bomtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lDetail.refill, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", lDetail.btypeothercode, " "));
                LSbDetailXml.Append("/>");

                // A dlyorder of 0 marks a row added during this edit. It has no stored original,
                // so it is posted like a new receipt, with its full quantity going to stock and to
                // its linked issue line.
                if (lDetail.dlyorder == 0)
                {
                    // For an added row the link test is the same as in FormatNewXml: only a
                    // nonzero indlyorder produces an issue-line Record, and it carries the full
                    // quantity.
                    if (lDetail.indlyorder != 0)
                    {
                        LHaveOutQtyXml = true;
                        LSbOtuQtyXml.Append("<Record ");
                        LSbOtuQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                        LSbOtuQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                        LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                        LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                        LSbOtuQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                        LSbOtuQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                        LSbOtuQtyXml.Append("/>");
                    }

                    // The stock Record for an added row is always written with positive
                    // quantities, exactly as FormatNewXml would write it.
                    LHaveFactStockXml = true;
                    LSbStockXml.Append("<Record ");
                    LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lDetail.ftypeid, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lDetail.stypeid, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lDetail.c3typeid, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lDetail.c4typeid, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                    LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                    LSbStockXml.Append("/>");
                }
                else
                {
                    // Matches this row to the stored original by dlyorder. Each original row is
                    // paired at most once: a paired row is marked compared = 1 so a later row with
                    // the same dlyorder cannot claim it, and the break on the first match stops
                    // the search.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // The flag is checked before dlyorder. If two current rows share a
                        // dlyorder, the second one pairs with the next unflagged original that has
                        // that dlyorder, if there is one.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        // lBackDetail supplies the original's quantities, link keys and stock key.
                        // Of these stored values, only the compared flag is changed.
                        BillDetail lBackDetail = FBackBillData.Details[i];
                        if (lDetail.dlyorder == lBackDetail.dlyorder)
                        {
                            // Setting the flag here also keeps this original out of the trailing
                            // loop that reverses removed rows. A paired original is therefore
                            // never both diffed and reversed.
                            FBackBillData.Details[i].compared = 1;
                            // Func.ToQty is applied to the differences before they are compared
                            // with the 0.00001 threshold and posted. The raw difference of two
                            // doubles may carry floating-point noise.
                            double temp = Func.ToQty(lDetail.qty - lBackDetail.qty);
                            // temp1 is the same rounded difference for qtyother. Example: qty
                            // going from 10 to 7 with qtyother staying at 4 gives temp -3 and
                            // temp1 0, so only the main quantity changes.
                            double temp1 = Func.ToQty(lDetail.qtyother - lBackDetail.qtyother);

                            // The row is linked to the same issue line as before, so only the net
                            // quantity change is posted against it. Example: stored 10, now 7,
                            // posts -3. When neither difference is above 0.00001, the record is
                            // skipped, so a rounding leftover does not create a posting.
                            if (lDetail.indlyorder != 0 && lDetail.indlyorder == lBackDetail.indlyorder && lDetail.invchcode == lBackDetail.invchcode && lDetail.invchtype == lBackDetail.invchtype)
                            {
                                if (System.Math.Abs(temp) > 0.00001 || System.Math.Abs(temp1) > 0.00001)
                                {
                                    LHaveOutQtyXml = true;
                                    LSbOtuQtyXml.Append("<Record ");
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                                    // Qty and QtyOther here are temp and temp1, the differences,
                                    // rather than the row's own quantities.
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", temp, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", temp1, " "));
                                    LSbOtuQtyXml.Append("/>");
                                }
                            }
                            else
                            {
                                // The else branch covers a changed link, a link that was added or
                                // dropped, and rows with no link on either side. The current link,
                                // if there is one, gets the row's full new quantity.
                                if (lDetail.indlyorder != 0)
                                {
                                    LHaveOutQtyXml = true;
                                    LSbOtuQtyXml.Append("<Record ");
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                                    LSbOtuQtyXml.Append("/>");
                                }
                                // The old link, if there is one, is reversed in full. Example: a
                                // row with 10 posted to one issue line, now 8 on another, writes
                                // +8 against the new line and -10 against the old one. With no
                                // link on either side, neither Record is written.
                                if (lBackDetail.indlyorder != 0)
                                {
                                    LHaveOutQtyXml = true;
                                    LSbOtuQtyXml.Append("<Record ");
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackDetail.ptypeid, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBackDetail.indlyorder, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBackDetail.invchtype, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBackDetail.invchcode, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackDetail.qty, " "));
                                    LSbOtuQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBackDetail.qtyother, " "));
                                    LSbOtuQtyXml.Append("/>");
                                }
                            }
                            // The stock key is product, kind, position, batch, production date and the four
                            // custom ids. If any of them changed, the delta cannot go onto one
                            // stock row. So the new row is posted in full and the old row is
                            // reversed in full. Example: moving 10 units from one position to
                            // another posts +10 at the new position and -10 at the old one.
                            if (!(lDetail.ptypeid.Equals(lBackDetail.ptypeid) && lDetail.ktypeid.Equals(lBackDetail.ktypeid) &&
                                lDetail.position.Equals(lBackDetail.position) &&
                                lDetail.blockno.Equals(lBackDetail.blockno) &&
                                lDetail.prodate.Equals(lBackDetail.prodate) &&
                                lDetail.ftypeid.Equals(lBackDetail.ftypeid) &&
                                lDetail.stypeid.Equals(lBackDetail.stypeid) &&
                                lDetail.c3typeid.Equals(lBackDetail.c3typeid) &&
                                lDetail.c4typeid.Equals(lBackDetail.c4typeid)))
                            {
                                // The first of the two Records posts the current row in full under
                                // its own key.
                                LHaveFactStockXml = true;
                                LSbStockXml.Append("<Record ");
                                LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lDetail.ftypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lDetail.stypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lDetail.c3typeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lDetail.c4typeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                                LSbStockXml.Append("/>");

                                // The reversal Record takes every key field from lBackDetail, so
                                // it names the key the original was posted under, even when only
                                // one field such as BlockNo changed.
                                LSbStockXml.Append("<Record ");
                                LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackDetail.ptypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBackDetail.ktypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lBackDetail.position, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBackDetail.blockno, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBackDetail.prodate, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBackDetail.ftypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBackDetail.stypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBackDetail.c3typeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBackDetail.c4typeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackDetail.qty, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBackDetail.qtyother, " "));
                                LSbStockXml.Append("/>");
                            }
                            else
                            {
                                // With the same stock key on both sides, one Record carries the
                                // differences. There is no 0.00001 check here, so an unchanged row
                                // still writes a Record with zero quantities and sets
                                // LHaveFactStockXml. Example: 10 changed to 12 writes Qty 2.
                                LHaveFactStockXml = true;
                                LSbStockXml.Append("<Record ");
                                LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lDetail.ftypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lDetail.stypeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lDetail.c3typeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lDetail.c4typeid, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", temp, " "));
                                LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", temp1, " "));
                                LSbStockXml.Append("/>");
                            }
                            break;
                        }
                    }
                }
            }

            // Original rows still not marked compared were removed in this edit. Their stock and
            // any linked issue quantity are posted back negated, which makes the deletion net out.
            // Without this loop, stock added by a removed row would stay in place.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                // A removed original's issue line is reversed just like a changed link: the stored
                // link gets its full quantities negated, and an original with InDlyorder 0 writes
                // no issue-line Record.
                BillDetail lBackDetail = FBackBillData.Details[i];
                if (lBackDetail.indlyorder != 0)
                {
                    LHaveOutQtyXml = true;
                    LSbOtuQtyXml.Append("<Record ");
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackDetail.ptypeid, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBackDetail.indlyorder, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBackDetail.invchtype, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBackDetail.invchcode, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackDetail.qty, " "));
                    LSbOtuQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBackDetail.qtyother, " "));
                    LSbOtuQtyXml.Append("/>");
                }

                // The stock reversal for a removed row is always written. Example: a removed row
                // with qty 5 and qtyother 1 writes Qty -5 and QtyOther -1 under its original key.
                LHaveFactStockXml = true;
                LSbStockXml.Append("<Record ");
                LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackDetail.ptypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBackDetail.ktypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lBackDetail.position, " "));
                LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBackDetail.blockno, " "));
                LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBackDetail.prodate, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBackDetail.ftypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBackDetail.stypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBackDetail.c3typeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBackDetail.c4typeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackDetail.qty, " "));
                LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBackDetail.qtyother, " "));
                LSbStockXml.Append("/>");
            }


            // The Roots are closed only after both loops. In the stock and issue-line payloads,
            // reversals for removed rows therefore follow the Records for current rows.
            LSbDetailXml.Append("</Root>");
            LSbOtuQtyXml.Append("</Root>");
            LSbStockXml.Append("</Root>");
            // FDetailXml holds every current row, whether edited or not. Removed rows simply no
            // longer appear in it.
            FDetailXml = LSbDetailXml.ToString();
            // FOutQtyXml is set only when at least one linked-issue record was written. Otherwise
            // the field keeps whatever value it already held.
            if (LHaveOutQtyXml)
                FOutQtyXml = LSbOtuQtyXml.ToString();
            // Unlike FormatNewXml, FStockXml is assigned here only when at least one stock record
            // was produced.
            if (LHaveFactStockXml)
                FStockXml = LSbStockXml.ToString();
        }

        /// <summary>
        /// Chooses how to build the payload. A draft, or a bill whose state is neither bsStart nor
        /// bsVerifyBack, is formatted as new. Only bsStart and bsVerifyBack go through the diff
        /// against the stored original. The base class runs first.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base method runs first. Both branches below always assign FDetailXml, so any
            // value the base call put there is replaced.
            base.FormatDetailXml(ABillData);
            // The draft check comes before the state check, so a draft goes to FormatNewXml even
            // when BillState is bsStart or bsVerifyBack.
            if (FBillProcessType == TBillProcessType.bpDraft)
                FormatNewXml(ABillData);
            else
            {
                // Example: a non-draft bill in bsVerifyBack runs FormatModifyXml, which reads
                // FBackBillData.Details for the stored original. A non-draft bill in any other
                // state posts every row in full through FormatNewXml.
                if (BillState == TBillState.bsStart || BillState == TBillState.bsVerifyBack)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Reverses a deleted receipt. Every row's stock quantity is posted negated, and so is the
        /// quantity on any linked issue line, which undoes what FormatNewXml posted. Despite its
        /// name, LSbDetailXml holds the issue-line records here, not the detail rows.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base method runs first. This method never assigns FDetailXml, so whatever the
            // base call left there stays.
            base.FormatDeleteXml(ABillData);
            StringBuilder LSbDetailXml = new StringBuilder();//成品出库XML
            StringBuilder LSbStockXml = new StringBuilder();//库存XML
            // This flag plays the same role as in FormatNewXml: it alone decides whether
            // FOutQtyXml is written.
            bool LHaveOutQtyXml = false;

            LSbDetailXml.Append("<Root>");
            LSbStockXml.Append("<Root>");

            // The reversal is built from ABillData alone, not from FBackBillData. Its negated
            // quantities offset the earlier postings only when the rows passed in carry the same
            // keys and quantities that were posted.
            foreach (BillDetail lDetail in ABillData.Details)
            {
                if (lDetail.indlyorder != 0)
                {
                    LHaveOutQtyXml = true;
                    LSbDetailXml.Append("<Record ");
                    LSbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                    LSbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                    LSbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                    LSbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                    // Example: a linked row with qty 10 and qtyother 2 writes Qty -10 and QtyOther
                    // -2 against its issue line.
                    LSbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lDetail.qty, " "));
                    LSbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lDetail.qtyother, " "));
                    LSbDetailXml.Append("/>");
                }

                // Every row gets a stock reversal, linked or not, under the same key fields
                // FormatNewXml wrote for it.
                LSbStockXml.Append("<Record ");
                LSbStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                LSbStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                LSbStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lDetail.ftypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lDetail.stypeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lDetail.c3typeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lDetail.c4typeid, " "));
                LSbStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lDetail.qty, " "));
                LSbStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lDetail.qtyother, " "));
                LSbStockXml.Append("/>");
            }
            LSbDetailXml.Append("</Root>");
            LSbStockXml.Append("</Root>");

            // As in FormatNewXml, FOutQtyXml is assigned only when some row has a link. FStockXml
            // is always assigned.
            if (LHaveOutQtyXml)
                FOutQtyXml = LSbDetailXml.ToString();
            FStockXml = LSbStockXml.ToString();
        }

        /// <summary>
        /// A draft stores only the detail rows and writes no stock or issue-line XML. Its column
        /// set is not the same as the one in FormatNewXml: it adds ATypeID, MTypeID and DifAtype,
        /// and takes ProjectID from the row instead of the bill header.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base method runs first. Only FDetailXml is assigned here, so FOutQtyXml and
            // FStockXml keep whatever value they held before.
            base.FormatDraftXml(ABillData);
            StringBuilder LSbDetailXml = new StringBuilder();//明细XML
            LSbDetailXml.Append("<Root>");
            foreach (BillDetail lDetail in ABillData.Details)
            {
                LSbDetailXml.Append("<Record ");
                LSbDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID sits between Period and BTypeID, so the attribute order in a draft
                // Record is not the same as in FormatNewXml.
                LSbDetailXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", lDetail.atypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lDetail.ktypeid2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                // Because the value comes from the row, a draft can carry a different ProjectID on
                // each Record. The posting paths write one header value for the whole bill.
                LSbDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", lDetail.projectid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", lDetail.mtypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", lDetail.position2, " "));
                // The DifAtype attribute is filled from lDetail.orec.
                LSbDetailXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", lDetail.orec, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lDetail.prodate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lDetail.costmode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lDetail.unit, " "));
                // Quantities are written exactly as entered. No stock or issue-line payload is
                // built here, so nothing in this method depends on the sign or size of qty.
                LSbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lDetail.price.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lDetail.total, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lDetail.discountprice.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lDetail.discounttotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lDetail.tax, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lDetail.taxprice.ToString("0.000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lDetail.taxtotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lDetail.tax_total, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lDetail.invoicetotal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lDetail.pdetail, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lDetail.wtypeid, " "));
                // Dlyorder is written to the draft Record in the same form as in the other detail
                // layouts.
                LSbDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lDetail.innumber, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lDetail.offerqty, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lDetail.requiredate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lDetail.workhour, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lDetail.workgroupid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lDetail.workplanvchcode, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lDetail.finishdate, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lDetail.leveal, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lDetail.processtypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lDetail.nextprocesstypeid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lDetail.compact, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lDetail.currentstep, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lDetail.allsteps, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lDetail.datebegin, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lDetail.timestamp, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lDetail.fixid, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lDetail.bomtype, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lDetail.refill, " "));
                LSbDetailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", lDetail.btypeothercode, " "));
                LSbDetailXml.Append("/>");
            }
            LSbDetailXml.Append("</Root>");
            // FDetailXml is always assigned, so an empty draft yields an empty Root element.
            FDetailXml = LSbDetailXml.ToString();
        }
    }
}
