/*
 * Turns a bill and its detail rows into XML strings for the voucher type passed to the
 * constructor. The three overrides each run the matching BillBaseXml step first. The detail and
 * draft overrides then replace the inherited FDetailXml with a Root element that holds one
 * self-closing Record per entry in Details. Delete formatting calls the detail override
 * afterwards, so its output carries the same record list. Draft formatting builds its own
 * near-copy that reads two values from the row instead of the bill header, adds two position
 * attributes and skips the reset call.
 */
using System.Linq;

using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// Extends BillBaseXml and overrides only the delete, detail and draft formatting steps;
    /// everything not overridden here is left to the base class.
    /// </summary>
    public class BillOtherGatheringXml : BillBaseXml
    {
        #region 构造函数

        /// <summary>
        /// AVchType is handed to the base constructor unchanged; this class declares no fields of
        /// its own, so all state lives in BillBaseXml.
        /// </summary>
        public BillOtherGatheringXml(int AVchType)
            : base(AVchType) { }

        #endregion

        #region 重写函数

        /// <summary>
        /// Produces the delete XML by running the base delete step and then the detail step, in
        /// that order.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);
            // Calling through this reaches the override below, so FDetailXml ends up as the record
            // list built there, replacing any value the base delete step may have left in it;
            // swapping the two calls would let the base step run after the list is built.
            this.FormatDetailXml(ABillData);
        }

        /// <summary>
        /// Builds FDetailXml from ABillData.Details. Header values such as voucher code, type,
        /// date, period and the B, E and project IDs are copied into every record, so a bill with
        /// three rows repeats them three times.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base step runs first; the assignment at the end then overwrites FDetailXml, so
            // nothing the base wrote into that field survives this method.
            base.FormatDetailXml(ABillData);
            #region 拼装单据明细

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<Root>");
            // Called once before any record is appended; the draft builder below does not call it,
            // so draft XML is built without this step.
            this.ReSetBackBillData();

            // An empty Details list still yields the string <Root></Root>; a null list makes the
            // foreach throw NullReferenceException before FDetailXml is assigned.
            foreach (BillDetail face in ABillData.Details)
            {
                // The element is opened without closing the tag so that every following call can
                // append one attribute to it.
                sb.Append("<Record ");
                // Each attribute comes from ReplaceSpecialChar with a format where {0} is the
                // value and {1} the trailing separator; passing a single space keeps attributes
                // apart and leaves one space before the closing slash, so row 1 starts as <Record
                // RowNo="1" followed by a space.
                sb.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", face.rowNo, " "));
                sb.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as four-digit year, two-digit month and two-digit day
                // joined by hyphens, with no time part.
                sb.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                sb.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", face.atypeid, " "));
                sb.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", face.ktypeid, " "));
                sb.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", face.ktypeid2, " "));
                sb.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", face.ptypeid, " "));
                // ProjectID comes from the bill header here, so every row carries the same value;
                // the draft builder reads projectid from each row instead.
                sb.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                sb.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", face.mtypeid, " "));
                sb.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // DifAtype is taken from the header difatype in this method, while the draft
                // builder fills the same attribute from the row's orec.
                sb.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype, " "));
                sb.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", face.blockno, " "));
                sb.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", face.prodate, " "));
                sb.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", face.costmode, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", face.sourcevchcode, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", face.sourcevchtype, " "));
                sb.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", face.sourcedlyorder, " "));
                sb.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", face.unit, " "));
                sb.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", face.qty, " "));
                // Prices are fixed to six decimals, so 12.5 becomes 12.500000; totals, quantities
                // and most other numbers are passed as values without a format string.
                sb.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", face.price.ToString("0.000000"), " "));
                sb.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", face.total, " "));
                sb.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", face.discount, " "));
                sb.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", face.discountprice.ToString("0.000000"), " "));
                sb.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", face.discounttotal, " "));
                sb.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", face.tax, " "));
                sb.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", face.taxprice.ToString("0.000000"), " "));
                sb.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", face.taxtotal, " "));
                sb.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", face.tax_total, " "));
                sb.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", face.qty2, " "));
                // Attribute names do not always match field names: InvoceTotal holds invoicetotal,
                // and UserDefined01 to UserDefined04 hold ftypeid, stypeid, c3typeid and c4typeid;
                // whatever reads this XML goes by the attribute names.
                sb.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", face.invoicetotal, " "));
                sb.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", face.comment, " "));
                sb.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", face.usedtype, " "));
                sb.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", face.pdetail, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", face.ftypeid, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", face.stypeid, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", face.c3typeid, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", face.c4typeid, " "));
                sb.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", face.qtyother, " "));
                sb.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", face.wtypeid, " "));
                sb.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", face.dlyorder, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", face.freedom01, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", face.freedom02, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", face.freedom03, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", face.freedom04, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", face.freedom05, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", face.freedom06, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", face.freedom07, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", face.freedom08, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", face.freedom09, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", face.freedom10, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", face.freedom11, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", face.freedom12, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", face.freedom13, " "));
                // Freedom14 to Freedom16 get eight decimals, so 3.25 is written as 3.25000000,
                // while Freedom01 to Freedom13 are passed without a format string.
                sb.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", face.freedom14.ToString("0.00000000"), " "));
                sb.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", face.freedom15.ToString("0.00000000"), " "));
                sb.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", face.freedom16.ToString("0.00000000"), " "));
                sb.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", face.freedomdatedif, " "));
                sb.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", face.innumber, " "));
                sb.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", face.invchcode, " "));
                sb.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", face.invchtype, " "));
                sb.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", face.indlyorder, " "));
                sb.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", face.offerqty, " "));
                sb.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", face.requiredate, " "));
                sb.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", face.workhour, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", face.sourcevchcode2, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", face.sourcevchtype2, " "));
                sb.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", face.workgroupid, " "));
                sb.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", face.workplanvchcode, " "));
                sb.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", face.finishdate, " "));
                sb.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", face.leveal, " "));
                sb.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", face.processtypeid, " "));
                sb.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", face.nextprocesstypeid, " "));
                sb.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", face.compact, " "));
                sb.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", face.currentstep, " "));
                sb.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", face.allsteps, " "));
                sb.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", face.datebegin, " "));
                sb.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", face.timestamp, " "));
                sb.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", face.fixid, " "));
                sb.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", face.bomtype, " "));
                // ReFill is the last attribute in both builders; the detail and draft lists share
                // this order except for Position and Position2, so an attribute added to one list
                // is absent from the other until it is added there too.
                sb.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", face.refill, " "));
                // Closes the record as a self-closing element; no child elements or text content
                // are written.
                sb.Append("/>");
            }

            // Root is closed once after the loop, so the result is a single element whose children
            // are the records in Details order.
            sb.Append("</Root>");
            // The string is stored only after the loop finishes, so if a row throws midway
            // FDetailXml keeps the value it held after the base step.
            this.FDetailXml = sb.ToString();
            #endregion
        }
        /// <summary>
        /// Builds the draft detail list with the same loop and attribute order as FormatDetailXml,
        /// with three differences: ProjectID and DifAtype come from each row (projectid and orec)
        /// instead of the header, Position and Position2 are added, and ReSetBackBillData is not
        /// called first.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft step runs before the list is built, and FDetailXml is overwritten at
            // the end as in the detail builder.
            base.FormatDraftXml(ABillData);

            #region 拼装单据明细

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<Root>");
            // Empty or null Details behave as in the detail builder: the result is <Root></Root>,
            // or a NullReferenceException is thrown before anything is assigned.
            foreach (BillDetail face in ABillData.Details)
            {
                sb.Append("<Record ");
                sb.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", face.rowNo, " "));
                sb.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // Date and header IDs are repeated in every draft record just as in the detail
                // list, using the same hyphenated date format.
                sb.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                sb.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", face.atypeid, " "));
                sb.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", face.ktypeid, " "));
                sb.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", face.ktypeid2, " "));
                sb.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", face.ptypeid, " "));
                // Row-level projectid, so the rows of one draft can carry different project IDs.
                sb.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", face.projectid, " "));
                sb.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", face.mtypeid, " "));
                sb.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 appear only in draft records, placed right after
                // ETypeID2.
                sb.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", face.position, " "));
                sb.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", face.position2, " "));
                // The DifAtype attribute is filled from orec here, not from the header difatype
                // used by the detail builder.
                sb.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", face.orec, " "));
                sb.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", face.blockno, " "));
                sb.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", face.prodate, " "));
                sb.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", face.costmode, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", face.sourcevchcode, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", face.sourcevchtype, " "));
                sb.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", face.sourcedlyorder, " "));
                sb.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", face.unit, " "));
                sb.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", face.qty, " "));
                // Same six-decimal price formatting as the detail builder, so the two outputs
                // write prices identically.
                sb.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", face.price.ToString("0.000000"), " "));
                sb.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", face.total, " "));
                sb.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", face.discount, " "));
                sb.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", face.discountprice.ToString("0.000000"), " "));
                sb.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", face.discounttotal, " "));
                sb.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", face.tax, " "));
                sb.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", face.taxprice.ToString("0.000000"), " "));
                sb.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", face.taxtotal, " "));
                sb.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", face.tax_total, " "));
                sb.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", face.qty2, " "));
                sb.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", face.invoicetotal, " "));
                sb.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", face.comment, " "));
                sb.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", face.usedtype, " "));
                sb.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", face.pdetail, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", face.ftypeid, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", face.stypeid, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", face.c3typeid, " "));
                sb.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", face.c4typeid, " "));
                sb.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", face.qtyother, " "));
                sb.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", face.wtypeid, " "));
                sb.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", face.dlyorder, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", face.freedom01, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", face.freedom02, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", face.freedom03, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", face.freedom04, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", face.freedom05, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", face.freedom06, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", face.freedom07, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", face.freedom08, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", face.freedom09, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", face.freedom10, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", face.freedom11, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", face.freedom12, " "));
                sb.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", face.freedom13, " "));
                // Same eight-decimal formatting for Freedom14 to Freedom16 as in the detail
                // builder.
                sb.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", face.freedom14.ToString("0.00000000"), " "));
                sb.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", face.freedom15.ToString("0.00000000"), " "));
                sb.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", face.freedom16.ToString("0.00000000"), " "));
                sb.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", face.freedomdatedif, " "));
                sb.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", face.innumber, " "));
                sb.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", face.invchcode, " "));
                sb.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", face.invchtype, " "));
                sb.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", face.indlyorder, " "));
                sb.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", face.offerqty, " "));
                sb.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", face.requiredate, " "));
                sb.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", face.workhour, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", face.sourcevchcode2, " "));
                sb.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", face.sourcevchtype2, " "));
                sb.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", face.workgroupid, " "));
                sb.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", face.workplanvchcode, " "));
                sb.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", face.finishdate, " "));
                sb.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", face.leveal, " "));
                sb.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", face.processtypeid, " "));
                sb.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", face.nextprocesstypeid, " "));
                sb.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", face.compact, " "));
                sb.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", face.currentstep, " "));
                sb.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", face.allsteps, " "));
                sb.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", face.datebegin, " "));
                sb.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", face.timestamp, " "));
                sb.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", face.fixid, " "));
                sb.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", face.bomtype, " "));
                sb.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", face.refill, " "));
                sb.Append("/>");
            }

            sb.Append("</Root>");
            // This is the same inherited FDetailXml that FormatDetailXml sets, so whichever of the
            // two methods runs last decides its content.
            FDetailXml = sb.ToString();
            #endregion
        }

        #endregion
    }
}
