/*
 * Builds the row-level XML for expense write-off bills on top of BillBaseXml's header handling.
 * Deleting a bill runs the base delete formatting and then FormatDetailXml, while a draft goes
 * through FormatDraftXml. Both walk BillData.Details in order and write one self-closing Record
 * element per detail under a single Root element, then store the text in the inherited FDetailXml
 * field. Header values such as vchcode, vchtype, date, period and the B and E type ids are copied
 * onto every row. The two builders write the same attributes, except that the draft form adds
 * Position and Position2 and does not call ReSetBackBillData.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// Only the detail-row XML differs from BillBaseXml here; the vch type given at construction
    /// goes straight to the base, and every other formatting step is inherited unchanged.
    /// </summary>
    public class BillExpenseWipeOutXml : BillBaseXml
    {
        #region 构造方法

        /// <summary>
        /// AVchType is passed unchanged to BillBaseXml; this constructor adds no state of its own,
        /// so FDetailXml and ReplaceSpecialChar, which the overrides use, belong to the base.
        /// </summary>
        public BillExpenseWipeOutXml(int AVchType)
            : base(AVchType)
        {

        }

        #endregion

        #region 重载方法

        /// <summary>
        /// 删除单据时提交xml
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            //表头
            base.FormatDeleteXml(ABillData);
            //明细行
            FormatDetailXml(ABillData);
        }

        /// <summary>
        /// 表体
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base detail step runs first, so whatever it prepares is in place before this
            // override builds its own text. Any value it leaves in FDetailXml is replaced by the
            // assignment at the end of this method.
            base.FormatDetailXml(ABillData);
            // One StringBuilder collects the whole document, avoiding a new string per attribute
            // when a bill has many rows of 84 attributes each.
            StringBuilder vStrXml = new StringBuilder();
            // Root is opened before the loop and closed after it, so a bill with no detail rows
            // still yields the well-formed pair <Root></Root>; a null Details collection would
            // instead make the foreach throw.
            vStrXml.Append("<Root>");
            // ReSetBackBillData is called once per build, after Root is opened and before any row
            // is read; FormatDraftXml has no matching call, so the two paths differ here.
            ReSetBackBillData();
            // Rows come out in the enumeration order of Details, and RowNo is copied from each
            // item rather than counted here, so gaps or repeats in rowNo pass through as they are.
            foreach (BillDetail item in ABillData.Details)
            {
                // Each element starts as "<Record " and every attribute below ends in a space, so
                // a finished row reads like <Record RowNo="1" ... ReFill="0" />.
                vStrXml.Append("<Record ");
                // Each ReplaceSpecialChar call gets a format whose {0} slot takes the value and
                // whose {1} slot takes a single space, the separator before the next attribute;
                // nothing in this method escapes quotes or angle brackets itself.
                vStrXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                // Vchcode, Vchtype, Date and Period, and further down BTypeID, ETypeID and
                // ETypeID2, come from the bill header rather than the item, so every Record
                // repeats the same header values.
                vStrXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as a four-digit year, two-digit month and two-digit day
                // joined by hyphens, with no time part, so any time of day on billdate is dropped.
                vStrXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // DifAtype is filled from item.orec, not from a field of the same name, so a
                // search by attribute name will not lead to the source property.
                vStrXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                vStrXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                vStrXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Prices are fixed to six rounded decimals, for example 12.5 becomes 12.500000 and
                // 1.23456789 becomes 1.234568. The format follows the current culture, so a
                // culture with a comma decimal separator writes 12,500000. Totals and quantities
                // get no format and keep their default text form.
                vStrXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                vStrXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                vStrXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                // UserDefined01 to UserDefined04 take ftypeid, stypeid, c3typeid and c4typeid in
                // that order, so the attribute number, not the field name, fixes the mapping.
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                // Freedom01 to Freedom13 go out in their default text form, while Freedom14 to
                // Freedom16 below are fixed to eight decimals.
                vStrXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Eight decimals here against six for prices: 0.5 becomes 0.50000000 and
                // 2.123456789 rounds to 2.12345679, again using the current culture's decimal
                // separator.
                vStrXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                vStrXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                vStrXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                vStrXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                vStrXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                vStrXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                vStrXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                vStrXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                // The Record is closed as an empty element; no child nodes are written, so all row
                // data lives in attributes.
                vStrXml.Append("/>");
            }
            // Root is closed only after every detail has been appended, and FDetailXml is assigned
            // after that, so an exception part-way through the loop leaves FDetailXml as it was
            // rather than half-written.
            vStrXml.Append("</Root>");
            // The result is stored in the inherited FDetailXml field rather than returned, so
            // callers read it from there after this method runs; each call replaces the previous
            // value entirely.
            this.FDetailXml = vStrXml.ToString();
        }

        /// <summary>
        /// Builds the per-row XML for a draft with its own copy of the attribute loop, so an
        /// attribute added to FormatDetailXml has to be added here too for the two outputs to
        /// match.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs first; as in FormatDetailXml, whatever FDetailXml
            // held is overwritten by the assignment at the end.
            base.FormatDraftXml(ABillData);
            StringBuilder vStrXml = new StringBuilder();
            vStrXml.Append("<Root>");
            // There is no ReSetBackBillData call before this loop. An empty Details list still
            // gives <Root></Root>, and rows follow the enumeration order of Details.
            foreach (BillDetail item in ABillData.Details)
            {
                vStrXml.Append("<Record ");
                // Same Record layout as the delete path: header fields are repeated on every row
                // and each attribute is followed by a space for the next one.
                vStrXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 appear only in the draft XML, right after ETypeID2, so a
                // draft row carries 86 attributes against 84 in a FormatDetailXml row.
                vStrXml.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                vStrXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                vStrXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Price, DiscountPrice and TaxPrice use the same six fixed decimals in the current
                // culture as the delete path, so both outputs write prices the same way.
                vStrXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                vStrXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                vStrXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                // Same UserDefined01 to UserDefined04 mapping from ftypeid, stypeid, c3typeid and
                // c4typeid as in FormatDetailXml.
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to Freedom16 keep the eight-decimal format used in FormatDetailXml.
                vStrXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                vStrXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                vStrXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                vStrXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                vStrXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                vStrXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                vStrXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                vStrXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                vStrXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                vStrXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                vStrXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                vStrXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                vStrXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                // Self-closing Record, as in the delete path.
                vStrXml.Append("/>");
            }
            vStrXml.Append("</Root>");
            // Writes to the same FDetailXml field as FormatDetailXml, so whichever of the two ran
            // last decides the stored detail XML.
            this.FDetailXml = vStrXml.ToString();
        }

        #endregion
    }
}
