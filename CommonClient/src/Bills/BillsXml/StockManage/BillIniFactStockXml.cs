/*
 * Builds the XML strings a stock-related bill is saved with: one detail document holding every
 * attribute of each line, and one stock-change document holding signed quantities keyed by
 * product, store, position, block number, production date and four custom type IDs.
 * FormatDetailXml is the entry point for saving: it either writes every line's full quantity or,
 * for a modified or fetched bill, compares the lines against the saved copy in FBackBillData and
 * writes only the differences. FormatDeleteXml writes every line with its quantities negated. All
 * results are handed back through the inherited FDetailXml and FStockXml fields.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Overrides the two formatting hooks of BillBaseXml; the vch type is passed straight to the
    /// base constructor and holds no state of its own here.
    /// </summary>
    public class BillIniFactStockXml : BillBaseXml
    {
        /// <summary>
        /// Only forwards AVchType to the base class; this class needs no setup beyond the fields
        /// the base class already owns.
        /// </summary>
        public BillIniFactStockXml(Int32 AVchType)
            : base(AVchType)
        {

        }

        /// <summary>
        /// Writes both documents from scratch, one Record per detail line in each, with the stock
        /// quantities taken at full value. It is used for bills with no saved version to compare
        /// against, and in any state other than Modify or Fetch. An empty Details list yields
        /// "&lt;Root&gt;&lt;/Root&gt;" for both strings.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // Holds the detail document: one self-closing Record element per line, with every
            // column set as an attribute.
            StringBuilder DocumentXmlStr = new StringBuilder();
            // Holds the stock document. Its Records carry only the stock key and the two
            // quantities, so each of them stands for a change to one stock balance.
            StringBuilder StockXmlStr = new StringBuilder();
            // Both documents share the same Root/Record shape, so whatever reads them can walk the
            // Record children in the same way.
            DocumentXmlStr.Append("<Root>");
            StockXmlStr.Append("<Root>");
            // Lines are written in the order of ABillData.Details, and the two builders grow in
            // step, so the n-th Record of each document comes from the same line.
            foreach (BillDetail Detail in ABillData.Details)
            {
                // The opening tag is left unclosed here; the attribute calls that follow each end
                // with the space passed as {1}, which keeps the attributes apart until "/>" closes
                // the element.
                DocumentXmlStr.Append("<Record ");
                // ReplaceSpecialChar gets a format string whose {0} is the field value and whose
                // {1} is the trailing space, and its result is appended. Every attribute in this
                // file uses the same pattern.
                DocumentXmlStr.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", Detail.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID and ETypeID, as well as ProjectID and
                // ETypeID2 further down, come from the bill header, so each Record repeats the
                // same header values.
                DocumentXmlStr.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is formatted before it is passed on, so a bill dated 5 March of a year
                // is written as yyyy-MM-dd with leading zeros, for example 2024-03-05, whatever
                // the culture.
                DocumentXmlStr.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 are both written here, but only KTypeID goes into the stock
                // document below; KTypeID2 never affects the stock quantities.
                DocumentXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", Detail.ktypeid2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                // ProjectID is taken from the header, not from the line, so every line of one bill
                // carries the same project.
                DocumentXmlStr.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", Detail.position2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                // ProDate is passed as the detail value without a format string, unlike the header
                // Date, so its text is whatever the value's default string form gives.
                DocumentXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", Detail.costmode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", Detail.sourcevchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", Detail.sourcevchtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", Detail.sourcedlyorder, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", Detail.unit, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Detail.qty, " "));
                // Prices are fixed to six decimals: a price of 12.5 is written as "12.500000".
                // Totals and quantities are passed unformatted.
                DocumentXmlStr.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", Detail.price.ToString("0.000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", Detail.total, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", Detail.discount, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", Detail.discountprice.ToString("0.000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", Detail.discounttotal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", Detail.tax, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", Detail.taxprice.ToString("0.000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", Detail.taxtotal, " "));
                // Tax_Total is a separate attribute from TaxTotal above; each one reads its own
                // field of the detail.
                DocumentXmlStr.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", Detail.tax_total, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", Detail.qty2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", Detail.invoicetotal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", Detail.comment, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", Detail.usedtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", Detail.pdetail, " "));
                // UserDefined01 to UserDefined04 take ftypeid, stypeid, c3typeid and c4typeid. The
                // same four values appear as Custom1 to Custom4 in the stock document, where they
                // form part of the stock key.
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", Detail.ftypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", Detail.stypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", Detail.c3typeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", Detail.c4typeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Detail.qtyother, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", Detail.wtypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", Detail.dlyorder, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", Detail.freedom01, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", Detail.freedom02, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", Detail.freedom03, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", Detail.freedom04, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", Detail.freedom05, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", Detail.freedom06, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", Detail.freedom07, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", Detail.freedom08, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", Detail.freedom09, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", Detail.freedom10, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", Detail.freedom11, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", Detail.freedom12, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", Detail.freedom13, " "));
                // Freedom14 to Freedom16 are the only Freedom fields given a format, eight
                // decimals: 0.5 is written as "0.50000000". Freedom01 to Freedom13 are passed as
                // they are.
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", Detail.freedom14.ToString("0.00000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", Detail.freedom15.ToString("0.00000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", Detail.freedom16.ToString("0.00000000"), " "));
                // FreeDomDateDif and the In* fields below are copied from the detail without any
                // check or change.
                DocumentXmlStr.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", Detail.freedomdatedif, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", Detail.innumber, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", Detail.invchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", Detail.invchtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", Detail.indlyorder, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", Detail.offerqty, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", Detail.requiredate, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", Detail.workhour, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", Detail.sourcevchcode2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", Detail.sourcevchtype2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", Detail.workgroupid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", Detail.workplanvchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", Detail.finishdate, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", Detail.leveal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", Detail.processtypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", Detail.nextprocesstypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", Detail.compact, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", Detail.currentstep, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", Detail.allsteps, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", Detail.datebegin, " "));
                // TimeStamp is copied from the line as given; this method never reads or compares
                // it.
                DocumentXmlStr.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", Detail.timestamp, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", Detail.fixid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", Detail.bomtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", Detail.refill, " "));
                // Closes the detail Record. Because every attribute call adds a trailing space,
                // the element ends with a space before "/>".
                DocumentXmlStr.Append("/>");

                // In this path every line produces one stock Record, whether or not its quantity
                // is zero.
                StockXmlStr.Append("<Record ");
                // The attributes from PTypeID to Custom4 form the stock key; FormatModifyXml
                // compares exactly these fields to decide whether a saved line has moved.
                StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                // Custom1 to Custom4 read the same detail fields as UserDefined01 to UserDefined04
                // above.
                StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail.ftypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail.stypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail.c3typeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail.c4typeid, " "));
                // The full current quantity is written with its own sign. For example, a line with
                // qty 8 and qtyother 2 yields Qty="8" and QtyOther="2".
                StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Detail.qty, " "));
                StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Detail.qtyother, " "));
                StockXmlStr.Append("/>");
            }
            // Both documents are closed only after the loop, so an empty Details list still gives
            // a well-formed "<Root></Root>".
            DocumentXmlStr.Append("</Root>");
            StockXmlStr.Append("</Root>");
            // Both inherited fields are overwritten on every call, so nothing from an earlier
            // format of this object is left in them.
            this.FDetailXml = DocumentXmlStr.ToString();
            this.FStockXml = StockXmlStr.ToString();
        }

        /// <summary>
        /// Handles bills that already have a saved version. The detail document is rebuilt in full,
        /// exactly as in FormatNewXml, but the stock document holds only the differences from the
        /// saved lines in FBackBillData. Lines with dlyorder 0 count as new; other lines are paired
        /// with a saved line by dlyorder; saved lines left unpaired are written back as negative
        /// amounts.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            StringBuilder DocumentXmlStr = new StringBuilder();
            StringBuilder StockXmlStr = new StringBuilder();
            // Set by every branch that adds a stock Record; it decides at the end whether
            // FStockXml is assigned at all.
            Boolean HasChange = false;
            DocumentXmlStr.Append("<Root>");
            StockXmlStr.Append("<Root>");

            // Called before any matching is done, because the loops below read and set the
            // compared mark on FBackBillData.Details to pair each saved line at most once.
            ReSetBackBillData();

            // Each current line is handled on its own; the saved lines it pairs with are marked,
            // so the final loop can find the saved lines no current line claimed.
            foreach (BillDetail Detail in ABillData.Details)
            {
                // The detail Record is written for every line, changed or not, with the same
                // attributes and formats as in FormatNewXml; a change to the attribute list needs
                // to be made in both places.
                DocumentXmlStr.Append("<Record ");
                DocumentXmlStr.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", Detail.rowNo, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", Detail.ktypeid2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", Detail.position2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", Detail.costmode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", Detail.sourcevchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", Detail.sourcevchtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", Detail.sourcedlyorder, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", Detail.unit, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Detail.qty, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", Detail.price.ToString("0.000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", Detail.total, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", Detail.discount, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", Detail.discountprice.ToString("0.000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", Detail.discounttotal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", Detail.tax, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", Detail.taxprice.ToString("0.000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", Detail.taxtotal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", Detail.tax_total, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", Detail.qty2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", Detail.invoicetotal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", Detail.comment, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", Detail.usedtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", Detail.pdetail, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", Detail.ftypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", Detail.stypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", Detail.c3typeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", Detail.c4typeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Detail.qtyother, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", Detail.wtypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", Detail.dlyorder, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", Detail.freedom01, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", Detail.freedom02, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", Detail.freedom03, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", Detail.freedom04, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", Detail.freedom05, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", Detail.freedom06, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", Detail.freedom07, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", Detail.freedom08, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", Detail.freedom09, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", Detail.freedom10, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", Detail.freedom11, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", Detail.freedom12, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", Detail.freedom13, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", Detail.freedom14.ToString("0.00000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", Detail.freedom15.ToString("0.00000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", Detail.freedom16.ToString("0.00000000"), " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", Detail.freedomdatedif, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", Detail.innumber, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", Detail.invchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", Detail.invchtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", Detail.indlyorder, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", Detail.offerqty, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", Detail.requiredate, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", Detail.workhour, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", Detail.sourcevchcode2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", Detail.sourcevchtype2, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", Detail.workgroupid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", Detail.workplanvchcode, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", Detail.finishdate, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", Detail.leveal, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", Detail.processtypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", Detail.nextprocesstypeid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", Detail.compact, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", Detail.currentstep, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", Detail.allsteps, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", Detail.datebegin, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", Detail.timestamp, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", Detail.fixid, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", Detail.bomtype, " "));
                DocumentXmlStr.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", Detail.refill, " "));
                DocumentXmlStr.Append("/>");

                // A dlyorder of 0 is taken to mean the line has no saved counterpart, so its full
                // quantity counts as a change and no saved line is searched.
                if (Detail.dlyorder == 0)
                {
                    HasChange = true;
                    // Same shape as the new-bill stock Record: the current key with the full qty
                    // and qtyother, for example Qty="3" for a line added with quantity 3.
                    StockXmlStr.Append("<Record ");
                    StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail.ftypeid, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail.stypeid, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail.c3typeid, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail.c4typeid, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Detail.qty, " "));
                    StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Detail.qtyother, " "));
                    StockXmlStr.Append("/>");
                }
                else
                {
                    // Searches the saved lines for one with the same dlyorder. If no unpaired
                    // saved line matches, the loop ends without writing anything to the stock
                    // document for this line.
                    for (int i = 0; i < this.FBackBillData.Details.Count; i++)
                    {
                        // Skips saved lines that an earlier current line has already claimed, so
                        // two current lines with the same dlyorder can't both pair with one saved
                        // line.
                        if (this.FBackBillData.Details[i].compared == 1)
                        {
                            continue;
                        }
                        BillDetail Detail_Bak = this.FBackBillData.Details[i];
                        // Pairing is by dlyorder alone; the stock key is compared only once a pair
                        // has been found.
                        if (Detail.dlyorder == Detail_Bak.dlyorder)
                        {
                            // The mark is set before the comparison, so a paired saved line is
                            // left out of the final loop even when it yields no stock Record
                            // because nothing changed.
                            this.FBackBillData.Details[i].compared = 1;
                            // Both deltas are new minus saved and go through Func.ToQty before the
                            // threshold test below; they are only written when the stock key is
                            // unchanged.
                            Double DecQty = (Func.ToQty(Detail.qty - Detail_Bak.qty));
                            Double DecQtyOther = (Func.ToQty(Detail.qtyother - Detail_Bak.qtyother));
                            // The saved line matched by dlyorder is compared on product, stock location
                            // (store, position, block number, production date) and the four custom
                            // type IDs. If any of these differ, the change can't be sent as a
                            // single quantity delta, because the old stock sits under a different
                            // key. Instead, two records are written: the full new quantity under
                            // the new key and the negated old quantity under the old key. For
                            // example, if a line moves from store A qty 5 to store B qty 7, the
                            // records are +7 at B and -5 at A.
                            if (!Detail.ktypeid.Equals(Detail_Bak.ktypeid) ||
                                (!Detail.ptypeid.Equals(Detail_Bak.ptypeid)) ||
                                (!Detail.position.Equals(Detail_Bak.position)) ||
                                (!Detail.blockno.Equals(Detail_Bak.blockno)) ||
                                (!Detail.prodate.Equals(Detail_Bak.prodate)) ||
                                (!Detail.ftypeid.Equals(Detail_Bak.ftypeid)) ||
                                (!Detail.stypeid.Equals(Detail_Bak.stypeid)) ||
                                (!Detail.c3typeid.Equals(Detail_Bak.c3typeid)) ||
                                (!Detail.c4typeid.Equals(Detail_Bak.c4typeid)))
                            {
                                // Both records below are written together, so the stock document
                                // may hold more Records than there are lines.
                                HasChange = true;
                                StockXmlStr.Append("<Record ");
                                StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail.ftypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail.stypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail.c3typeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail.c4typeid, " "));
                                // The first record carries the full current quantities, not a
                                // delta, because nothing has yet been booked under the new key.
                                StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Detail.qty, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Detail.qtyother, " "));
                                StockXmlStr.Append("/>");

                                // The second record is built entirely from the saved line's
                                // fields, so it targets the old key even where only one of the
                                // nine key fields differs.
                                StockXmlStr.Append("<Record ");
                                StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail_Bak.ptypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail_Bak.ktypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail_Bak.position, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail_Bak.blockno, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail_Bak.prodate, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail_Bak.ftypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail_Bak.stypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail_Bak.c3typeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail_Bak.c4typeid, " "));
                                // The saved quantities are negated: a saved qty of 5 becomes
                                // Qty="-5", which takes back what was booked under the old key.
                                StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * Detail_Bak.qty), " "));
                                StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * Detail_Bak.qtyother), " "));
                                StockXmlStr.Append("/>");
                            }
                            else if (Math.Abs(DecQty) > 0.00001 || Math.Abs(DecQtyOther) > 0.00001)
                            {
                                // The key is the same, so only the quantity delta is written, and
                                // only when either delta exceeds 0.00001 in size. Example: saved
                                // qty 10, current qty 12 gives Qty="2"; current qty 8 gives
                                // Qty="-2"; a delta of 0.000001 on both quantities writes nothing.
                                HasChange = true;
                                StockXmlStr.Append("<Record ");
                                StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail.ftypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail.stypeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail.c3typeid, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail.c4typeid, " "));
                                // The delta is written as the Double from ToQty without a format
                                // string, so its text is that value's default string form.
                                StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", DecQty, " "));
                                StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", DecQtyOther, " "));
                                StockXmlStr.Append("/>");
                            }
                            // Stops the search after the first pair, so each current line uses at
                            // most one saved line.
                            break;
                        }
                    }
                }
            }
            // Runs after all current lines have been handled. Any saved line still not marked has
            // no current line with its dlyorder, which is taken to mean the line was removed from
            // the bill.
            for (int i = 0; i < this.FBackBillData.Details.Count; i++)
            {
                if (this.FBackBillData.Details[i].compared == 1)
                {
                    continue;
                }
                BillDetail Detail_Bak = this.FBackBillData.Details[i];
                // Each removed line counts as a change on its own, even if every current line
                // matched its saved line unchanged.
                HasChange = true;
                StockXmlStr.Append("<Record ");
                StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail_Bak.ptypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail_Bak.ktypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail_Bak.position, " "));
                StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail_Bak.blockno, " "));
                StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail_Bak.prodate, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail_Bak.ftypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail_Bak.stypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail_Bak.c3typeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail_Bak.c4typeid, " "));
                // The removed line's quantities are negated, as in the moved-key case: a saved
                // line with qty 4 and qtyother 1 gives Qty="-4" and QtyOther="-1".
                StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * Detail_Bak.qty), " "));
                StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * Detail_Bak.qtyother), " "));
                StockXmlStr.Append("/>");
            }
            // The detail document is closed and assigned in all cases; only the stock document
            // depends on HasChange.
            DocumentXmlStr.Append("</Root>");
            StockXmlStr.Append("</Root>");
            this.FDetailXml = DocumentXmlStr.ToString();
            // When no line was added, moved, changed beyond the threshold or removed, FStockXml is
            // not assigned here and keeps whatever value it held before this call.
            if (HasChange)
                this.FStockXml = StockXmlStr.ToString();
        }

        /// <summary>
        /// Runs the base formatting first, then picks how the stock document is built from the
        /// process type and the bill state.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs before either helper, so FDetailXml and FStockXml end up with the
            // values the helper below writes, not any the base call may set.
            base.FormatDetailXml(ABillData);
            // A bill processed as New always gets full quantities, whatever its BillState, because
            // there is no saved version to compare against.
            if (this.FBillProcessType == TBillProcessType.New)
                FormatNewXml(ABillData);
            else
            {
                // Only Modify and Fetch compare against FBackBillData; any other state falls back
                // to full quantities, the same as a new bill.
                if ((this.BillState == TBillState.Modify) || (this.BillState == TBillState.Fetch))
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds only the stock document for deleting the bill: every line's quantities are taken
        /// back in full, negated. FDetailXml is not assigned in this method.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base delete formatting runs first; this override then sets FStockXml itself.
            base.FormatDeleteXml(ABillData);
            // Unlike FormatModifyXml, this compares nothing against FBackBillData; it reads the
            // lines passed in, with no check of dlyorder.
            StringBuilder StockXmlStr = new StringBuilder();
            StockXmlStr.Append("<Root>");
            // One Record per line, each in the same key shape as the other stock documents, so one
            // reader can handle adds, changes and deletes alike.
            foreach (BillDetail Detail in ABillData.Details)
            {
                StockXmlStr.Append("<Record ");
                StockXmlStr.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                StockXmlStr.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                StockXmlStr.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", Detail.ftypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", Detail.stypeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", Detail.c3typeid, " "));
                StockXmlStr.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", Detail.c4typeid, " "));
                // Negating turns the booked amount into its reversal: a line with qty 6 and
                // qtyother 0 is written as Qty="-6" and QtyOther="0".
                StockXmlStr.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * Detail.qty), " "));
                StockXmlStr.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * Detail.qtyother), " "));
                StockXmlStr.Append("/>");
            }
            StockXmlStr.Append("</Root>");
            // Always assigned, even for an empty Details list, which gives "<Root></Root>" with no
            // Records.
            this.FStockXml = StockXmlStr.ToString();
        }
    }

}
