/*
 * Turns an opening commission bill into two XML strings, FDetailXml with one full attribute row
 * per bill line and FCommissionXml with short commission rows, which the base class then uses.
 * FormatDetailXml picks the builder. A newly added bill gets rows with positive amounts. A
 * modified bill gets rows built by comparing each line with its stored copy in FBackBillData.
 * FormatDeleteXml emits negated rows for every line. Each attribute is appended through
 * ReplaceSpecialChar with a name="{0}" pattern, the value, and a single space as the trailing
 * separator argument.
 */
using System;
using System.Text;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;


namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// 期初提成单Xml对象
    /// </summary>
    public class BillIniCommissionXml : BillBaseXml
    {
        /// <summary>
        /// Passes the voucher type straight to the base constructor. This class sets no state of
        /// its own at construction.
        /// </summary>
        public BillIniCommissionXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// Xml格式化（新增单据）
        /// </summary>
        /// <param name="ABillData">单据信息</param>
        private void FormatNewXml(BillData ABillData)
        {
            // Builds both XML strings for a bill treated as new. Every line of ABillData.Details
            // yields exactly one detail Record and one commission Record, in the same order. Both
            // fields are overwritten whatever they held before.
            StringBuilder strDetailXml = new StringBuilder();
            StringBuilder strCommissionXml = new StringBuilder();

            // Both documents share a single <Root> wrapper. With no detail lines the result is
            // "<Root></Root>" for each.
            strDetailXml.Append("<Root>");
            strCommissionXml.Append("<Root>");

            foreach (BillDetail d in ABillData.Details)
            {
                // Each Record is a self-closing element. Every attribute call ends with a space,
                // so attributes never run together and the last one is followed by a space before
                // "/>".
                strDetailXml.Append("<Record ");
                strDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", d.rowNo, " "));
                // Header values (code, type, date, period, unit, staff, project) are copied onto
                // every row. The receiver therefore does not need a separate header element to
                // read them.
                strDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is written in yyyy-MM-dd form, with no time part. For example, a bill
                // dated 5 March of some year becomes "YYYY-03-05".
                strDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                strDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));

                strDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", d.ktypeid2, " "));
                strDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                strDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));

                strDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                strDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                strDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", d.costmode, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", d.sourcevchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", d.sourcevchtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", d.sourcedlyorder, " "));

                strDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", d.unit, " "));
                strDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                // Prices are written with six fixed decimals, for example 3.5 becomes "3.500000".
                // Plain quantities and totals use the value's default ToString.
                strDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", d.price.ToString("0.000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", d.total, " "));
                strDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", d.discount, " "));
                strDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", d.discountprice.ToString("0.000000"), " "));

                strDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", d.discounttotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", d.tax, " "));
                strDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", d.taxprice.ToString("0.000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", d.taxtotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", d.tax_total, " "));
                strDetailXml.Append(ReplaceSpecialChar("SettlePrice=\"{0}\"{1}", d.settleprice, " "));

                strDetailXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", d.settletotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", d.qty2, " "));
                // The attribute name is emitted exactly as spelled here while the value comes from
                // invoicetotal. Renaming the attribute changes the XML the receiver gets.
                strDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", d.invoicetotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", d.comment, " "));
                strDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", d.usedtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", d.pdetail, " "));

                // The four UserDefined attributes carry ftypeid, stypeid, c3typeid and c4typeid.
                // The commission row carries the same four fields as Custom1 to Custom4, so a
                // change to one mapping should be mirrored in the other.
                strDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", d.ftypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", d.stypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", d.c3typeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", d.c4typeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                strDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", d.wtypeid, " "));

                strDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", d.dlyorder, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", d.freedom01, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", d.freedom02, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", d.freedom03, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", d.freedom04, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", d.freedom05, " "));

                strDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", d.freedom06, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", d.freedom07, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", d.freedom08, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", d.freedom09, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", d.freedom10, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", d.freedom11, " "));

                strDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", d.freedom12, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", d.freedom13, " "));
                // Freedom14 to Freedom16 are written with eight fixed decimals, for example 0.25
                // becomes "0.25000000". The other Freedom values are written as they are.
                strDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", d.freedom14.ToString("0.00000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", d.freedom15.ToString("0.00000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", d.freedom16.ToString("0.00000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", d.freedomdatedif, " "));

                strDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", d.innumber, " "));
                strDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                strDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", d.offerqty, " "));
                strDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", d.requiredate, " "));

                strDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", d.workhour, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", d.sourcevchcode2, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", d.sourcevchtype2, " "));
                strDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", d.workgroupid, " "));
                strDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", d.workplanvchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", d.finishdate, " "));

                strDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", d.leveal, " "));
                strDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", d.processtypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", d.nextprocesstypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", d.compact, " "));
                strDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", d.currentstep, " "));
                strDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", d.allsteps, " "));

                strDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", d.datebegin, " "));
                strDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", d.timestamp, " "));
                strDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", d.fixid, " "));
                strDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", d.bomtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", d.refill, " "));
                strDetailXml.Append("/>");

                // The commission row keeps only the product, unit, block, production date and four
                // custom keys, plus quantity and settle total. On a new bill these amounts are
                // written as positive values.
                strCommissionXml.Append("<Record ");
                strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", d.settletotal, " "));
                strCommissionXml.Append("/>");
            }

            strDetailXml.Append("</Root>");
            strCommissionXml.Append("</Root>");

            // Both strings are assigned unconditionally, unlike the modify path, which may leave
            // FCommissionXml untouched.
            FDetailXml = strDetailXml.ToString();
            FCommissionXml = strCommissionXml.ToString();
        }

        /// <summary>
        /// Xml格式化（修改单据）
        /// </summary>
        /// <param name="ABillData">单据信息</param>
        private void FormatModifyXml(BillData ABillData)
        {
            // Builds the same detail XML as FormatNewXml, but the commission XML carries only the
            // changes against the stored copy in FBackBillData. Lines are matched by dlyorder. New
            // lines add full amounts, matched lines add a delta or a reverse-and-replace pair, and
            // stored lines with no match are reversed.
            StringBuilder strDetailXml = new StringBuilder();
            StringBuilder strCommissionXml = new StringBuilder();
            // This is a local flag, not a field. It becomes true as soon as any commission Record
            // is appended and decides at the end whether FCommissionXml is replaced.
            bool FCommissionFlag = false;

            strDetailXml.Append("<Root>");
            strCommissionXml.Append("<Root>");

            // This runs before the loop because the matching below reads and sets the compared
            // flag on FBackBillData.Details. Moving it after the loop, or dropping it, changes
            // which stored lines count as matched.
            ReSetBackBillData();
            foreach (BillDetail d in ABillData.Details)
            {
                // The detail Record is built attribute for attribute the same as in FormatNewXml.
                // Any attribute added or changed there must be repeated here, or new and modified
                // bills will produce different detail XML.
                strDetailXml.Append("<Record ");
                strDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", d.rowNo, " "));
                strDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                strDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));

                strDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", d.ktypeid2, " "));
                strDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                strDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));

                strDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                strDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                strDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", d.costmode, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", d.sourcevchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", d.sourcevchtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", d.sourcedlyorder, " "));

                strDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", d.unit, " "));
                strDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                strDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", d.price.ToString("0.000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", d.total, " "));
                strDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", d.discount, " "));
                strDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", d.discountprice.ToString("0.000000"), " "));

                strDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", d.discounttotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", d.tax, " "));
                strDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", d.taxprice.ToString("0.000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", d.taxtotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", d.tax_total, " "));
                strDetailXml.Append(ReplaceSpecialChar("SettlePrice=\"{0}\"{1}", d.settleprice, " "));

                strDetailXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", d.settletotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", d.qty2, " "));
                strDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", d.invoicetotal, " "));
                strDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", d.comment, " "));
                strDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", d.usedtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", d.pdetail, " "));

                strDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", d.ftypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", d.stypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", d.c3typeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", d.c4typeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                strDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", d.wtypeid, " "));

                strDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", d.dlyorder, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", d.freedom01, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", d.freedom02, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", d.freedom03, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", d.freedom04, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", d.freedom05, " "));

                strDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", d.freedom06, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", d.freedom07, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", d.freedom08, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", d.freedom09, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", d.freedom10, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", d.freedom11, " "));

                strDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", d.freedom12, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", d.freedom13, " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", d.freedom14.ToString("0.00000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", d.freedom15.ToString("0.00000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", d.freedom16.ToString("0.00000000"), " "));
                strDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", d.freedomdatedif, " "));

                strDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", d.innumber, " "));
                strDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                strDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", d.offerqty, " "));
                strDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", d.requiredate, " "));

                strDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", d.workhour, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", d.sourcevchcode2, " "));
                strDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", d.sourcevchtype2, " "));
                strDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", d.workgroupid, " "));
                strDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", d.workplanvchcode, " "));
                strDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", d.finishdate, " "));

                strDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", d.leveal, " "));
                strDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", d.processtypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", d.nextprocesstypeid, " "));
                strDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", d.compact, " "));
                strDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", d.currentstep, " "));
                strDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", d.allsteps, " "));

                strDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", d.datebegin, " "));
                strDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", d.timestamp, " "));
                strDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", d.fixid, " "));
                strDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", d.bomtype, " "));
                strDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", d.refill, " "));
                strDetailXml.Append("/>");

                // A line whose dlyorder is zero has no stored counterpart. Its full quantity and
                // settle total are added as one positive commission Record, exactly as for a new
                // bill.
                if (d.dlyorder == 0) //此为新增的行
                {
                    FCommissionFlag = true;
                    strCommissionXml.Append("<Record ");
                    strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", d.settletotal, " "));
                    strCommissionXml.Append("/>");
                }
                else
                {
                    // Linear scan of the stored lines for the first one not yet matched that has
                    // the same dlyorder. If none is found, this line adds no commission Record at
                    // all.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // Skipping stored lines already marked as compared means each stored line
                        // is matched at most once. With two current lines sharing a dlyorder, the
                        // second can only match another stored line carrying that dlyorder.
                        if (FBackBillData.Details[i].compared == 1)
                        { }
                        else if (d.dlyorder == FBackBillData.Details[i].dlyorder)
                        {
                            // The mark is what keeps this stored line out of the reversal loop
                            // after the main loop.
                            FBackBillData.Details[i].compared = 1;
                            BillDetail BackBillDetail = FBackBillData.Details[i];

                            // Deltas are new minus stored, passed through Func.ToQty and
                            // Func.ToTotal. For example, stored qty 10 and settle total 100
                            // against new qty 12 and 130 give qty 2 and total 30.
                            double qty = Func.ToQty(d.qty - BackBillDetail.qty);
                            double total = Func.ToTotal(d.settletotal - BackBillDetail.settletotal);

                            // If any identifying key differs, the line cannot be adjusted by a
                            // delta. Note that this test reads the line's own btypeid, while the
                            // new Record below writes BTypeID from the bill header.
                            if ((!d.ptypeid.Equals(BackBillDetail.ptypeid)) ||
                                (!d.btypeid.Equals(BackBillDetail.btypeid)) ||
                                (!d.blockno.Equals(BackBillDetail.blockno)) ||
                                (!d.prodate.Equals(BackBillDetail.prodate)) ||
                                (!d.ftypeid.Equals(BackBillDetail.ftypeid)) ||
                                (!d.stypeid.Equals(BackBillDetail.stypeid)) ||
                                (!d.c3typeid.Equals(BackBillDetail.c3typeid)) ||
                                (!d.c4typeid.Equals(BackBillDetail.c4typeid)))
                            {
                                // Key change: the new line is added in full and the stored line is
                                // fully reversed. For example, stored product A with qty 10 and
                                // total 100, changed to product B with qty 12 and total 130,
                                // yields B with 12 and 130, then A with -10 and -100.
                                FCommissionFlag = true;
                                strCommissionXml.Append("<Record ");
                                strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", d.settletotal, " "));
                                strCommissionXml.Append("/>");

                                // The reversal Record takes every key from the stored line,
                                // including its own btypeid, so it cancels exactly what the stored
                                // line recorded.
                                strCommissionXml.Append("<Record ");
                                strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", BackBillDetail.ptypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", BackBillDetail.btypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", BackBillDetail.blockno, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", BackBillDetail.prodate, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", BackBillDetail.ftypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", BackBillDetail.stypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", BackBillDetail.c3typeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", BackBillDetail.c4typeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * BackBillDetail.qty, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * BackBillDetail.settletotal, " "));
                                strCommissionXml.Append("/>");
                            }
                            else
                            {
                                // Keys unchanged: one Record carries only the delta. The flag is
                                // set and a Record is written even when both deltas are zero, for
                                // example when only a comment changed.
                                FCommissionFlag = true;
                                strCommissionXml.Append("<Record ");
                                strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qty, " "));
                                strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", total, " "));
                                strCommissionXml.Append("/>");
                            }
                            // Stop at the first match so a single current line never consumes more
                            // than one stored line.
                            break;
                        }
                    }
                }
            }

            // Any stored line still unmarked has no current counterpart, meaning it was removed
            // from the bill. Each one gets a fully negated Record.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1)
                { }
                else
                {
                    BillDetail BackBillDetail = FBackBillData.Details[i];
                    FCommissionFlag = true;
                    strCommissionXml.Append("<Record ");
                    strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", BackBillDetail.ptypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", BackBillDetail.btypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", BackBillDetail.blockno, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", BackBillDetail.prodate, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", BackBillDetail.ftypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", BackBillDetail.stypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", BackBillDetail.c3typeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", BackBillDetail.c4typeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * BackBillDetail.qty, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * BackBillDetail.settletotal, " "));
                    strCommissionXml.Append("/>");
                }
            }

            strDetailXml.Append("</Root>");
            strCommissionXml.Append("</Root>");

            // The detail XML is always replaced, even when no commission change was found.
            FDetailXml = strDetailXml.ToString();

            // When no Record was appended, FCommissionXml keeps the value it had on entry. That
            // happens only when no line was new, matched or removed, for example with no current
            // lines and no stored lines.
            if (FCommissionFlag)
                FCommissionXml = strCommissionXml.ToString();
        }

        /// <summary>
        /// Runs the base formatting first, then fills the commission-specific XML. A client-side
        /// add always takes the new-bill path, even if BillState is a modify state. Otherwise
        /// TModify and TToModify take the delta path and every other state falls back to the
        /// new-bill path.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);

            if (FBillProcessType == TBillProcessType.TClientAdd)
                FormatNewXml(ABillData);
            else if (BillState == TBillState.TModify || BillState == TBillState.TToModify)
                FormatModifyXml(ABillData);
            else
                FormatNewXml(ABillData);
        }

        /// <summary>
        /// Xml格式化（删除单据）
        /// </summary>
        /// <param name="ABillData">单据信息</param>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // After the base delete formatting, builds a commission XML that negates every current
            // line. FCommissionXml is always replaced, with "<Root></Root>" when there are no
            // lines.
            base.FormatDeleteXml(ABillData);
            {
                StringBuilder strCommissionXml = new StringBuilder();
                strCommissionXml.Append("<Root>");

                foreach (BillDetail d in ABillData.Details)
                {
                    strCommissionXml.Append("<Record ");
                    strCommissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                    // Both amounts are multiplied by -1 to undo the line. For example, qty 5 with
                    // settle total 80 is written as -5 and -80.
                    strCommissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * d.qty, " "));
                    strCommissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * d.settletotal, " "));
                    strCommissionXml.Append("/>");
                }

                strCommissionXml.Append("</Root>");
                FCommissionXml = strCommissionXml.ToString();
            }
        }
    }
}
