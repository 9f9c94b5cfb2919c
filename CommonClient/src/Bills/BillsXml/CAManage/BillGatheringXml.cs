/*
 * Turns a bill and its detail rows into flat XML text: a Root element holding one self-closing
 * Record element per row, with each value written as a quoted attribute. Rows are split by their
 * jsdetail flag. FormatDetailXml writes rows whose flag is not 1 to FDetailXml, FormatJsXml writes
 * rows flagged 1 to FJsXml keyed by their source document, and FormatDraftXml writes every row to
 * FDetailXml. Each override runs the base class version first and then assigns its own string, so
 * any value the base left in that field is replaced. FormatDeleteXml reuses the detail path, and
 * because the draft and detail paths share FDetailXml, whichever runs last decides its content.
 */
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// Adds no fields of its own; every result is stored in FDetailXml or FJsXml, which come from
    /// BillBaseXml.
    /// </summary>
    public class BillGatheringXml : BillBaseXml
    {
        /// <summary>
        /// The voucher type is handed to the base class unchanged, and the constructor does nothing
        /// else.
        /// </summary>
        public BillGatheringXml(int AVchType) : base(AVchType) 
        {

        }


        protected override void FormatDeleteXml(BillData ABillData)
        {
            // Base delete work runs first; the detail XML is then rebuilt from the same ABillData,
            // so after a delete FDetailXml holds the non-flagged rows exactly as FormatDetailXml
            // writes them.
            base.FormatDeleteXml(ABillData);

            // This is a virtual call, so it runs this class's FormatDetailXml, which itself first
            // calls the base FormatDetailXml; a subclass overriding FormatDetailXml would change
            // what a delete produces.
            FormatDetailXml(ABillData);
        }

        /// <summary>
        /// Builds FDetailXml from the rows whose jsdetail is not 1; header values such as Vchcode,
        /// Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and DifAtype come from ABillData and
        /// repeat on every record, while the rest come from the row.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // Base work runs before the builder starts, and the assignment at the end replaces
            // anything the base stored in FDetailXml.
            base.FormatDetailXml(ABillData);

            // A fresh builder on each call means nothing from an earlier call leaks into the new
            // string.
            StringBuilder LBuilder = new StringBuilder();
            LBuilder.Append("<Root>");
            // Runs once per call, before any row is examined, so it happens even when Details is
            // empty or every row is flagged 1.
            ReSetBackBillData();          
            // Rows are written in the order Details yields them, with no sorting and no removal of
            // repeated rows; an empty list produces just <Root></Root>, and a null Details throws
            // NullReferenceException at the foreach before FDetailXml is assigned.
            foreach (BillDetail item in ABillData.Details) 
            {             
                //是结算单就跳过
                if (item.jsdetail == 1)
                {
                    // Flagged rows are left out here because FormatJsXml writes them to FJsXml; a
                    // row with jsdetail 0, 2 or any other value stays in, so together the two
                    // methods place each row in exactly one of the two strings.
                    continue;           
                }
                // The trailing space after Record separates the element name from the first
                // attribute.
                LBuilder.Append("<Record ");
                // Each attribute follows one pattern: the format string wraps the value in quotes
                // and the third argument fills {1} with a space, so rowNo 3 gives RowNo="3"
                // followed by a space ready for the next attribute.
                LBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}",item.rowNo," "));
                LBuilder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The custom pattern yields a four-digit year, two-digit month and two-digit day
                // joined by dashes, so the date carries no time part.
                LBuilder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LBuilder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LBuilder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid , " "));
                // ATypeID just above comes from the row, but BTypeID and ETypeID come from the
                // bill header, so every record of one bill carries the same BTypeID and ETypeID.
                LBuilder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid , " "));
                LBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid , " "));
                LBuilder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2 , " "));
                LBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid , " "));
                // ProjectID and DifAtype here are taken from the bill header; FormatDraftXml takes
                // them from the row (projectid and orec) instead, so the two strings can differ
                // for the same bill.
                LBuilder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LBuilder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid , " "));
                LBuilder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LBuilder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype , " "));
                LBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno , " "));
                LBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                LBuilder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode , " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode , " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype , " "));
                LBuilder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder , " "));
                LBuilder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit , " "));
                LBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty , " "));
                // Price, DiscountPrice and TaxPrice are fixed to six decimals, rounding extra
                // digits: 12.5 becomes 12.500000 and 1.2345678 becomes 1.234568; the decimal
                // separator follows the current culture.
                LBuilder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                LBuilder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount , " "));
                LBuilder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000") , " "));
                LBuilder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal , " "));
                LBuilder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax , " "));
                LBuilder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000") , " "));
                LBuilder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal , " "));
                LBuilder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total , " "));
                LBuilder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2 , " "));
                LBuilder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal , " "));
                LBuilder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                LBuilder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                LBuilder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));                             
                // The UserDefined01 to UserDefined04 attributes carry ftypeid, stypeid, c3typeid
                // and c4typeid, so attribute names and row property names do not match here.
                LBuilder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                LBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                LBuilder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07 , " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to Freedom16 are fixed to eight decimals, so 0.125 is written as
                // 0.12500000; Freedom01 to Freedom13 get no format argument.
                LBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                LBuilder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                LBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                LBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                LBuilder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                LBuilder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                LBuilder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                LBuilder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                LBuilder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                LBuilder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                LBuilder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                LBuilder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                LBuilder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                LBuilder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                LBuilder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp , " "));
                LBuilder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                LBuilder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                LBuilder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill , " "));
                // The Record closes right after the last attribute's trailing space, so a row with
                // refill 0 ends as ReFill="0" />.
                LBuilder.Append("/>");
            }

            // Root is closed even when no record was written, so a bill whose rows are all flagged
            // 1 still yields <Root></Root>.
            LBuilder.Append("</Root>");


            // Assigned only after the whole loop finishes, so an exception from any row leaves
            // FDetailXml as the base call left it.
            this.FDetailXml = LBuilder.ToString();
        }


        /// <summary>
        /// Builds FJsXml from the rows whose jsdetail is 1, writing a short record per row: its row
        /// number, the source document keys, SourceTimeStamp, Total and the Freedom attributes.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            // Unlike FormatDetailXml, this method does not call ReSetBackBillData.
            base.FormatJsXml(ABillData);


            StringBuilder LBuilder = new StringBuilder();

            LBuilder.Append("<Root>");
            // Walks the same Details list as FormatDetailXml but keeps the opposite rows; an empty
            // list, or one with no flagged row, gives <Root></Root>.
            foreach (BillDetail item in ABillData.Details)
            {
                //不是结算单就跳过
                if (item.jsdetail != 1)
                {
                    continue;
                }
                LBuilder.Append("<Record ");
                LBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}",item.rowNo," "));
                // In this string Vchcode, Vchtype and Dlyorder hold the row's sourcevchcode,
                // sourcevchtype and sourcedlyorder, so each record points at the source document
                // the row refers to rather than at this bill.
                LBuilder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                LBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                // SourceTimeStamp travels with the source keys; no header value such as the bill
                // date or BTypeID is written here.
                LBuilder.Append(ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", item.sourcetimestamp, " "));
                LBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Same eight-decimal format as in the detail string, so the Freedom14 to Freedom16
                // text matches between FDetailXml and FJsXml for the same row.
                LBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                LBuilder.Append("/>");
            }
            LBuilder.Append("</Root>");

            // Stored in FJsXml, separate from FDetailXml, so this method and FormatDetailXml can
            // run in either order without replacing each other's output.
            this.FJsXml = LBuilder.ToString();
        }
        /// <summary>
        /// Builds FDetailXml from every row with no jsdetail filter and no ReSetBackBillData call,
        /// and adds Position and Position2 attributes that the detail string lacks.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Base draft work runs first; the assignment at the end replaces whatever FDetailXml
            // held, including the output of an earlier FormatDetailXml call.
            base.FormatDraftXml(ABillData);
            
            StringBuilder LBuilder = new StringBuilder();

            LBuilder.Append("<Root>");
            // Because nothing is skipped, rows flagged 1 appear here with their full detail
            // attributes, and each row in Details yields one record in list order.
            foreach (BillDetail item in ABillData.Details)
            {
                LBuilder.Append("<Record ");
                LBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}",item.rowNo," "));
                LBuilder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LBuilder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LBuilder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LBuilder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                LBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // ProjectID comes from the row's projectid here, where FormatDetailXml uses the
                // bill header's value.
                LBuilder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                LBuilder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 are written only in this method, not in FormatDetailXml
                // or FormatJsXml.
                LBuilder.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                LBuilder.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                // DifAtype takes the row's orec value in this method, while FormatDetailXml fills
                // the same attribute from the bill's difatype.
                LBuilder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                LBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                LBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                LBuilder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                LBuilder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                LBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Same six-decimal pattern as the detail string, e.g. 12.5 becomes 12.500000, so
                // prices read alike in both outputs.
                LBuilder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                LBuilder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                LBuilder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                LBuilder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                LBuilder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                LBuilder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                LBuilder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                LBuilder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                LBuilder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                LBuilder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                LBuilder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                LBuilder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                LBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                LBuilder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                LBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                LBuilder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                LBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                LBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                LBuilder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                LBuilder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                LBuilder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                LBuilder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                LBuilder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                LBuilder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                LBuilder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                LBuilder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                LBuilder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                LBuilder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                LBuilder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                LBuilder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                LBuilder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                LBuilder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                LBuilder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                LBuilder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                // ReFill is the last attribute, so the record again ends with its trailing space
                // before the closing tag.
                LBuilder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                LBuilder.Append("/>");
            }
            LBuilder.Append("</Root>");

            // Written to FDetailXml, the same field FormatDetailXml fills, so whichever of the two
            // runs last decides the detail string.
            this.FDetailXml = LBuilder.ToString();
        }


    }
}
