/*
 * Turns a sales bill's line items into XML strings made only of attributes, and stores them in the
 * FDetailXml and FCommissionXml fields. FormatDetailXml picks the writer. FormatNewXml emits every
 * row in full, while FormatModifyXml pairs each current row with a row of the saved bill
 * FBackBillData by dlyorder and emits only the commission changes. That pairing depends on a
 * compared flag on the saved rows, which is cleared before matching and set as each saved row is
 * claimed. FormatDeleteXml produces only the commission string and FormatDraftXml only the detail
 * string. Every override calls its base method first and then assigns its own result, and every
 * attribute is appended through ReplaceSpecialChar with a format string, a value and a trailing
 * space.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Formats a sales bill into detail XML and commission XML. Commission amounts are tracked by
    /// SettleTotal on keys made of product, customer, block, production date and four custom types.
    /// New bills book amounts positively, edits send differences, and deletions send reversals.
    /// </summary>
    public class BillCommissionPriceXml : BillBaseXml
    {
        /// <summary>
        /// The voucher type is handed straight to BillBaseXml. No fields are declared in this
        /// class, so everything the formatting methods produce is kept in FDetailXml and
        /// FCommissionXml, and the saved rows are read from FBackBillData.
        /// </summary>
        public BillCommissionPriceXml(int AVchType)
            : base(AVchType)
        { }

        #region private void FormatNewXml(BillData ABillData)
        /// <summary>
        /// Builds the XML for a bill that has not been saved yet. Each line item gives one detail
        /// record and one commission record holding its full discounttotal. No comparison with
        /// saved rows is made.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            //单据详细的原xml               
            StringBuilder stbDetail = new StringBuilder();

            //新的佣金xml
            StringBuilder stbCommission = new StringBuilder();


            // Both documents are opened before the loop and closed after it. A bill with no line
            // items therefore still yields two well-formed documents, each an empty Root element,
            // and both fields are still assigned.
            stbDetail.Append("<Root>");
            stbCommission.Append("<Root>");

            // Rows are taken in the order of ABillData.Details with no filtering, so a row with a
            // zero or negative discounttotal still gets a detail record and a commission record.
            // Example: a bill of two rows gives two detail records and two commission records, one
            // pair per row, in the same order.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                // Each record is a single self-closing element that holds all its values as
                // attributes. The attribute list, its order and its number formats are the same as
                // in FormatModifyXml, so a bill produces the same detail document whether it is
                // saved new or saved again after editing.
                stbDetail.Append("<Record ");
                // Each attribute is followed by a single space as the separator before the next
                // attribute or the closing "/>".
                stbDetail.Append(ReplaceSpecialChar(@"RowNo=""{0}""{1}", ADetail.rowNo, @" "));
                // Vchcode, Vchtype, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come from the
                // bill header and are repeated unchanged on every row record. All other attributes
                // are read from the row itself.
                stbDetail.Append(ReplaceSpecialChar(@"Vchcode=""{0}""{1}", ABillData.vchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Vchtype=""{0}""{1}", ABillData.vchtype, @" "));
                // The bill date is sent as yyyy-MM-dd with no time part, so every record on one
                // bill shares the same day.
                stbDetail.Append(ReplaceSpecialChar(@"Date=""{0}""{1}", ABillData.billdate.ToString("yyyy-MM-dd"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Period=""{0}""{1}", ABillData.period, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ETypeID=""{0}""{1}", ABillData.etypeid, @" "));
                // KTypeID and KTypeID2 are read per row, so different lines of one bill can carry
                // different values here, while the header values written just above stay the same
                // for every line.
                stbDetail.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", ADetail.ktypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"KTypeID2=""{0}""{1}", ADetail.ktypeid2, @" "));
                // PTypeID is read per row and is also the first field of the commission key
                // written further down.
                stbDetail.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                // ProjectID comes from the bill header here, while the draft XML takes it from
                // each row.
                stbDetail.Append(ReplaceSpecialChar(@"ProjectID=""{0}""{1}", ABillData.projectid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ETypeID2=""{0}""{1}", ABillData.etypeid2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                // BlockNo and ProDate are passed as they stand, with no format string. The same
                // two values are also part of the commission key below and go through the same
                // call, so the text they become here is the text the commission key carries.
                stbDetail.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"CostMode=""{0}""{1}", ADetail.costmode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchcode=""{0}""{1}", ADetail.sourcevchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchtype=""{0}""{1}", ADetail.sourcevchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceDlyorder=""{0}""{1}", ADetail.sourcedlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Unit=""{0}""{1}", ADetail.unit, @" "));
                // Qty, Total, Discount and the other amounts are passed with no format string.
                // Among the numbers, only the three price fields and Freedom14 to Freedom16 have a
                // fixed count of decimals. Example: a Qty of 3 is written in its default form, not
                // padded to six decimals as a price would be.
                stbDetail.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", ADetail.qty, @" "));
                // Prices are written with exactly six decimals. Example: 12.5 becomes 12.500000.
                stbDetail.Append(ReplaceSpecialChar(@"Price=""{0}""{1}", ADetail.price.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Total=""{0}""{1}", ADetail.total, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Discount=""{0}""{1}", ADetail.discount, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DiscountPrice=""{0}""{1}", ADetail.discountprice.ToString("0.000000"), @" "));
                // DiscountTotal is the figure that the commission record for this same row sends
                // as SettleTotal, so the two documents agree on that amount row by row.
                stbDetail.Append(ReplaceSpecialChar(@"DiscountTotal=""{0}""{1}", ADetail.discounttotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Tax=""{0}""{1}", ADetail.tax, @" "));
                // TaxPrice uses the same six-decimal format as Price and DiscountPrice, so all
                // three round at the sixth decimal. Example: 0.1234567 is written as 0.123457.
                stbDetail.Append(ReplaceSpecialChar(@"TaxPrice=""{0}""{1}", ADetail.taxprice.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TaxTotal=""{0}""{1}", ADetail.taxtotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Tax_Total=""{0}""{1}", ADetail.tax_total, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Qty2=""{0}""{1}", ADetail.qty2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InvoceTotal=""{0}""{1}", ADetail.invoicetotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Comment=""{0}""{1}", ADetail.comment, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UsedType=""{0}""{1}", ADetail.usedtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Pdetail=""{0}""{1}", ADetail.pdetail, @" "));
                // The four custom IDs ftypeid, stypeid, c3typeid and c4typeid go out as
                // UserDefined01 to UserDefined04 here and as Custom1 to Custom4 in the commission
                // record, in that same order. Changing one mapping without the other would make
                // the two documents name different values for the same slot.
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined01=""{0}""{1}", ADetail.ftypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined02=""{0}""{1}", ADetail.stypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined03=""{0}""{1}", ADetail.c3typeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined04=""{0}""{1}", ADetail.c4typeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", ADetail.qtyother, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WTypeID=""{0}""{1}", ADetail.wtypeid, @" "));
                // Dlyorder is the row identity that FormatModifyXml uses to pair a current row
                // with its saved copy. A row carrying 0 is booked as new there instead of being
                // compared.
                stbDetail.Append(ReplaceSpecialChar(@"Dlyorder=""{0}""{1}", ADetail.dlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom01=""{0}""{1}", ADetail.freedom01, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom02=""{0}""{1}", ADetail.freedom02, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom03=""{0}""{1}", ADetail.freedom03, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom04=""{0}""{1}", ADetail.freedom04, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom05=""{0}""{1}", ADetail.freedom05, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom06=""{0}""{1}", ADetail.freedom06, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom07=""{0}""{1}", ADetail.freedom07, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom08=""{0}""{1}", ADetail.freedom08, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom09=""{0}""{1}", ADetail.freedom09, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom10=""{0}""{1}", ADetail.freedom10, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom11=""{0}""{1}", ADetail.freedom11, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom12=""{0}""{1}", ADetail.freedom12, @" "));
                // Freedom01 to Freedom13 are passed as they stand on the row, with no format
                // string.
                stbDetail.Append(ReplaceSpecialChar(@"Freedom13=""{0}""{1}", ADetail.freedom13, @" "));
                // Freedom14 to Freedom16 are numeric and written with eight decimals, unlike the
                // free text fields above.
                stbDetail.Append(ReplaceSpecialChar(@"Freedom14=""{0}""{1}", ADetail.freedom14.ToString("0.00000000"), @" "));
                // Example: a freedom15 value of 2.5 is written as 2.50000000.
                stbDetail.Append(ReplaceSpecialChar(@"Freedom15=""{0}""{1}", ADetail.freedom15.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom16=""{0}""{1}", ADetail.freedom16.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FreeDomDateDif=""{0}""{1}", ADetail.freedomdatedif, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InNumber=""{0}""{1}", ADetail.innumber, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InVchcode=""{0}""{1}", ADetail.invchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InVchtype=""{0}""{1}", ADetail.invchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InDlyorder=""{0}""{1}", ADetail.indlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"OfferQty=""{0}""{1}", ADetail.offerqty, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"RequireDate=""{0}""{1}", ADetail.requiredate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkHour=""{0}""{1}", ADetail.workhour, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchCode2=""{0}""{1}", ADetail.sourcevchcode2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchType2=""{0}""{1}", ADetail.sourcevchtype2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkGroupId=""{0}""{1}", ADetail.workgroupid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkPlanVchCode=""{0}""{1}", ADetail.workplanvchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FinishDate=""{0}""{1}", ADetail.finishdate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Leveal=""{0}""{1}", ADetail.leveal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ProcessTypeID=""{0}""{1}", ADetail.processtypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"NextProcessTypeID=""{0}""{1}", ADetail.nextprocesstypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ComPact=""{0}""{1}", ADetail.compact, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"CurrentStep=""{0}""{1}", ADetail.currentstep, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"AllSteps=""{0}""{1}", ADetail.allsteps, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DateBegin=""{0}""{1}", ADetail.datebegin, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TimeStamp=""{0}""{1}", ADetail.timestamp, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FixId=""{0}""{1}", ADetail.fixid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BomType=""{0}""{1}", ADetail.bomtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ReFill=""{0}""{1}", ADetail.refill, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BtypeOtherCode=""{0}""{1}", ADetail.btypeothercode, @" "));
                // The last attribute leaves a trailing space, so each record ends with a space
                // before the closing mark. The next record starts straight after it, with no
                // separator between records.
                stbDetail.Append(@"/>");


                stbCommission.Append("<Record ");
                // The commission key is product, customer, BlockNo, ProDate and the four custom
                // types. FormatModifyXml compares these same fields to decide
                // between a delta and a full reversal.
                stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                // BTypeID is taken from the bill header, not the row, so every commission record
                // of one bill carries the same value. Saved rows keep their own btypeid, which is
                // why FormatModifyXml compares the header value with each saved row's value.
                stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                // A difference in any one of Custom1 to Custom4 between a current row and its
                // saved partner makes FormatModifyXml send a full booking and a full reversal
                // instead of a difference.
                stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", ADetail.ftypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", ADetail.stypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", ADetail.c3typeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", ADetail.c4typeid, @" "));
                // Commission records always carry Qty 0. Only SettleTotal carries the amount.
                stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                // The settled amount is the discounted total, so tax and invoice totals do not
                // affect commission.
                stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", ADetail.discounttotal, @" "));
                stbCommission.Append(@"/>");

            }

            stbDetail.Append("</Root>");
            stbCommission.Append("</Root>");

            // Both fields are assigned on every call, even when there are no rows. This differs
            // from FormatModifyXml, which leaves FCommissionXml as it was if it wrote no
            // commission record.
            FDetailXml = stbDetail.ToString();
            FCommissionXml = stbCommission.ToString();

        }
        #endregion

        #region private void FormatModifyXml(BillData ABillData)
        /// <summary>
        /// Builds the XML for a bill that already exists. The detail XML is rebuilt in full, but
        /// the commission XML carries only the differences between the current rows and the saved
        /// rows in FBackBillData.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // The two builders are filled independently. The detail document always gets one
            // record per current row, while each current row adds zero, one or two commission
            // records depending on the pairing below, and each unclaimed saved row adds one more.
            StringBuilder stbDetail = new StringBuilder();
            StringBuilder stbCommission = new StringBuilder();

            // This is set to true whenever any branch below appends a commission record. It is
            // never set back to false inside the method, and at the end it decides whether
            // FCommissionXml is replaced.
            bool nIsContinue = false;

            // The Root tags are written before the flags are reset and before any pairing, so the
            // outer structure of both documents does not depend on how the matching turns out.
            stbDetail.Append("<Root>");
            stbCommission.Append("<Root>");

            // This runs before any matching. Both loops below skip saved rows whose compared flag
            // is 1, so the flags must start out clear for this bill.
            ReSetBackBillData();

            // Example: the saved rows are dlyorder 5 with 100 and dlyorder 6 with 40, and the
            // current rows are dlyorder 5 with 120 and dlyorder 0 with 30. Row 5 claims saved row
            // 5 with equal keys and sends +20, the new row sends +30, and the trailing loop sends
            // -40 for saved row 6. Current rows are visited in list order, and that order decides
            // which saved row each one claims when several share a dlyorder.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                // The detail record is written before the commission branch for this row and does
                // not depend on it. Every current row therefore appears in the detail document,
                // even one that adds no commission record.
                stbDetail.Append("<Record ");
                stbDetail.Append(ReplaceSpecialChar(@"RowNo=""{0}""{1}", ADetail.rowNo, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Vchcode=""{0}""{1}", ABillData.vchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Vchtype=""{0}""{1}", ABillData.vchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Date=""{0}""{1}", ABillData.billdate.ToString("yyyy-MM-dd"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Period=""{0}""{1}", ABillData.period, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ETypeID=""{0}""{1}", ABillData.etypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", ADetail.ktypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"KTypeID2=""{0}""{1}", ADetail.ktypeid2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                // ProjectID comes from the header here as well, the same as in FormatNewXml.
                stbDetail.Append(ReplaceSpecialChar(@"ProjectID=""{0}""{1}", ABillData.projectid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ETypeID2=""{0}""{1}", ABillData.etypeid2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"CostMode=""{0}""{1}", ADetail.costmode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchcode=""{0}""{1}", ADetail.sourcevchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchtype=""{0}""{1}", ADetail.sourcevchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceDlyorder=""{0}""{1}", ADetail.sourcedlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Unit=""{0}""{1}", ADetail.unit, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", ADetail.qty, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Price=""{0}""{1}", ADetail.price.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Total=""{0}""{1}", ADetail.total, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Discount=""{0}""{1}", ADetail.discount, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DiscountPrice=""{0}""{1}", ADetail.discountprice.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DiscountTotal=""{0}""{1}", ADetail.discounttotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Tax=""{0}""{1}", ADetail.tax, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TaxPrice=""{0}""{1}", ADetail.taxprice.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TaxTotal=""{0}""{1}", ADetail.taxtotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Tax_Total=""{0}""{1}", ADetail.tax_total, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Qty2=""{0}""{1}", ADetail.qty2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InvoceTotal=""{0}""{1}", ADetail.invoicetotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Comment=""{0}""{1}", ADetail.comment, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UsedType=""{0}""{1}", ADetail.usedtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Pdetail=""{0}""{1}", ADetail.pdetail, @" "));
                // These four UserDefined values are also compared below as part of the commission
                // key. A change in one of them updates this detail record and also makes the row
                // send a full booking and a full reversal.
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined01=""{0}""{1}", ADetail.ftypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined02=""{0}""{1}", ADetail.stypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined03=""{0}""{1}", ADetail.c3typeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined04=""{0}""{1}", ADetail.c4typeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", ADetail.qtyother, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WTypeID=""{0}""{1}", ADetail.wtypeid, @" "));
                // The Dlyorder written here is the same value the branch below tests, and it is
                // written even for a row that has dlyorder 0.
                stbDetail.Append(ReplaceSpecialChar(@"Dlyorder=""{0}""{1}", ADetail.dlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom01=""{0}""{1}", ADetail.freedom01, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom02=""{0}""{1}", ADetail.freedom02, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom03=""{0}""{1}", ADetail.freedom03, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom04=""{0}""{1}", ADetail.freedom04, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom05=""{0}""{1}", ADetail.freedom05, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom06=""{0}""{1}", ADetail.freedom06, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom07=""{0}""{1}", ADetail.freedom07, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom08=""{0}""{1}", ADetail.freedom08, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom09=""{0}""{1}", ADetail.freedom09, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom10=""{0}""{1}", ADetail.freedom10, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom11=""{0}""{1}", ADetail.freedom11, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom12=""{0}""{1}", ADetail.freedom12, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom13=""{0}""{1}", ADetail.freedom13, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom14=""{0}""{1}", ADetail.freedom14.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom15=""{0}""{1}", ADetail.freedom15.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom16=""{0}""{1}", ADetail.freedom16.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FreeDomDateDif=""{0}""{1}", ADetail.freedomdatedif, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InNumber=""{0}""{1}", ADetail.innumber, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InVchcode=""{0}""{1}", ADetail.invchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InVchtype=""{0}""{1}", ADetail.invchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InDlyorder=""{0}""{1}", ADetail.indlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"OfferQty=""{0}""{1}", ADetail.offerqty, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"RequireDate=""{0}""{1}", ADetail.requiredate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkHour=""{0}""{1}", ADetail.workhour, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchCode2=""{0}""{1}", ADetail.sourcevchcode2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchType2=""{0}""{1}", ADetail.sourcevchtype2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkGroupId=""{0}""{1}", ADetail.workgroupid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkPlanVchCode=""{0}""{1}", ADetail.workplanvchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FinishDate=""{0}""{1}", ADetail.finishdate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Leveal=""{0}""{1}", ADetail.leveal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ProcessTypeID=""{0}""{1}", ADetail.processtypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"NextProcessTypeID=""{0}""{1}", ADetail.nextprocesstypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ComPact=""{0}""{1}", ADetail.compact, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"CurrentStep=""{0}""{1}", ADetail.currentstep, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"AllSteps=""{0}""{1}", ADetail.allsteps, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DateBegin=""{0}""{1}", ADetail.datebegin, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TimeStamp=""{0}""{1}", ADetail.timestamp, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FixId=""{0}""{1}", ADetail.fixid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BomType=""{0}""{1}", ADetail.bomtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ReFill=""{0}""{1}", ADetail.refill, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BtypeOtherCode=""{0}""{1}", ADetail.btypeothercode, @" "));
                stbDetail.Append(@"/>");

                // A row with dlyorder 0 is treated as new. No saved row is looked up for it, and
                // its whole discounttotal goes out as a positive commission.
                if (ADetail.dlyorder == 0)
                {
                    nIsContinue = true;
                    stbCommission.Append("<Record ");
                    // This record is the same one FormatNewXml writes for the row, so a row added
                    // during an edit is booked the same way as a row on a new bill.
                    stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", ADetail.ftypeid, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", ADetail.stypeid, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", ADetail.c3typeid, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", ADetail.c4typeid, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                    stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", ADetail.discounttotal, @" "));
                    stbCommission.Append(@"/>");
                }
                else
                {
                    //判断与FBackBillData是否存在颜色尺码匹配

                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // Saved rows that earlier current rows have already claimed are skipped.
                        // This way one saved row pays off against at most one current row.
                        if (FBackBillData.Details[i].compared == 1)
                        {
                            continue;
                        }

                        // Example with a repeated dlyorder: the saved rows with dlyorder 7 hold 10
                        // and then 20, and one current row with dlyorder 7 holds 15. The current
                        // row claims the saved row of 10 and, with equal keys, sends +5. The saved
                        // row of 20 stays unclaimed, and the trailing loop sends -20 for it.
                        BillDetail tempBillDetail = FBackBillData.Details[i];
                        // Current and saved rows are paired only by dlyorder. A product change on
                        // the same dlyorder still counts as a pair, and the key comparison below
                        // then sends a full reversal.
                        if (ADetail.dlyorder == tempBillDetail.dlyorder)
                        {
                            // Marking the row here keeps the trailing loop from reversing it a
                            // second time.
                            FBackBillData.Details[i].compared = 1;

                            // This is the net change in the settled amount. For example, saved 100
                            // and now 120 gives 20, and saved 100 and now 80 gives -20.
                            double FDis = ADetail.discounttotal - tempBillDetail.discounttotal;

                            // PTypeID is part of this test, so a product change alone also takes
                            // the full path. If any key in the test differs, the delta would land
                            // on the wrong commission key. Instead, the new row is booked in full
                            // and the old row is reversed in full.
                            if (!ADetail.ptypeid.Equals(tempBillDetail.ptypeid)
                                || !ABillData.btypeid.Equals(tempBillDetail.btypeid)
                                || !ADetail.blockno.Equals(tempBillDetail.blockno)
                                || !ADetail.prodate.Equals(tempBillDetail.prodate)
                                || !ADetail.ftypeid.Equals(tempBillDetail.ftypeid)
                                || !ADetail.stypeid.Equals(tempBillDetail.stypeid)
                                || !ADetail.c3typeid.Equals(tempBillDetail.c3typeid)
                                || !ADetail.c4typeid.Equals(tempBillDetail.c4typeid))
                            {
                                // Example: saved 100 under customer A, now 120 under customer B.
                                // This sends +120 for B here and -100 for A in the next record.
                                nIsContinue = true;
                                stbCommission.Append("<Record ");
                                // The positive record uses the current row's keys and the bill
                                // header's btypeid, the same as the record FormatNewXml would send
                                // for this row.
                                stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", ADetail.ftypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", ADetail.stypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", ADetail.c3typeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", ADetail.c4typeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", ADetail.discounttotal, @" "));
                                stbCommission.Append(@"/>");


                                // This record is built from the saved row's own ptypeid and
                                // btypeid, not the current bill's, so the reversal hits the key
                                // that was originally booked.
                                stbCommission.Append("<Record ");
                                stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", tempBillDetail.ptypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", tempBillDetail.btypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", tempBillDetail.blockno, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", tempBillDetail.prodate, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", tempBillDetail.ftypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", tempBillDetail.stypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", tempBillDetail.c3typeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", tempBillDetail.c4typeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                                // This is a negative full amount, so it cancels what the saved row
                                // settled.
                                stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", -1 * tempBillDetail.discounttotal, @" "));
                                stbCommission.Append(@"/>");
                            }
                            else
                            {
                                // When all the keys match, only the difference FDis is sent. An
                                // unchanged amount still produces a record with SettleTotal 0.
                                nIsContinue = true;
                                stbCommission.Append("<Record ");
                                // Every key here matches the saved row, so writing the current
                                // row's keys sends the difference to the same key the saved row
                                // was booked under.
                                stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", ADetail.ftypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", ADetail.stypeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", ADetail.c3typeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", ADetail.c4typeid, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                                stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", FDis, @" "));
                                stbCommission.Append(@"/>");
                            }
                            // Only the first unclaimed saved row with this dlyorder is used. Any
                            // further saved rows with the same dlyorder are left to the trailing
                            // loop.
                            break;
                        }
                    }
                }
            }

            //两单相同dlyOrder直接用不同色按原值走负佣金
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Saved rows still unclaimed here have no current row with the same dlyorder, so
                // they count as deleted.
                if (FBackBillData.Details[i].compared == 1)
                {
                    continue;
                }
                // The reversal is built only from the saved row, including its own btypeid. A bill
                // whose header customer has changed still cancels deleted rows under the customer
                // they were saved with.
                BillDetail tempBillDetail = FBackBillData.Details[i];
                // Any unclaimed saved row sets the flag. Removing every line item from an existing
                // bill therefore still replaces FCommissionXml, with one negative record per saved
                // row.
                nIsContinue = true;
                stbCommission.Append("<Record ");
                stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", tempBillDetail.ptypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", tempBillDetail.btypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", tempBillDetail.blockno, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", tempBillDetail.prodate, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", tempBillDetail.ftypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", tempBillDetail.stypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", tempBillDetail.c3typeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", tempBillDetail.c4typeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                // Each deleted row is reversed by its full saved discounttotal. Example: a removed
                // row of 50 sends SettleTotal -50.
                stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", -1 * tempBillDetail.discounttotal, @" "));
                stbCommission.Append(@"/>");
            }

            stbDetail.Append("</Root>");
            stbCommission.Append("</Root>");

            // The detail document is assigned every time, so it reflects the current rows even
            // when the commission field is left unchanged below.
            FDetailXml = stbDetail.ToString();


            // FCommissionXml is assigned only when at least one commission record was written. If
            // no record was written, whatever value it already held is left as it is.
            if (nIsContinue)
            {
                FCommissionXml = stbCommission.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Chooses between full output and difference output. Import always goes through
        /// FormatNewXml, even when the bill state is view or edit.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base formatting runs first, and the fields set below replace whatever it put
            // into FDetailXml and FCommissionXml.
            base.FormatDetailXml(ABillData);

            // Imported bills have no saved rows to compare against, so they take the full positive
            // path regardless of state.
            if (FBillProcessType == TBillProcessType.bptImport)
                FormatNewXml(ABillData);
            else if (BillState == TBillState.bsview || BillState == TBillState.bsEdit)
                FormatModifyXml(ABillData);
            else
                FormatNewXml(ABillData);

        }

        /// <summary>
        /// Deleting a bill sends one negative commission record per line item, so that everything
        /// previously settled is cancelled. Example: rows of 100 and 30 send -100 and -30.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base handling runs first. Only FCommissionXml is assigned afterwards.
            base.FormatDeleteXml(ABillData);

            //单据详细的原xml               
            StringBuilder stbDetail = new StringBuilder();

            //新的佣金xml
            StringBuilder stbCommission = new StringBuilder();


            stbDetail.Append("<Root>");
            // A bill with no line items gives a commission document that holds only an empty Root
            // element, and that document is still assigned to FCommissionXml.
            stbCommission.Append("<Root>");

            // Each row of the bill being deleted gives one reversal, keyed the same way as the
            // positive record FormatNewXml writes for that row.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                stbCommission.Append("<Record ");
                // PTypeID, BlockNo, ProDate and Custom1 to Custom4 come from the row, and BTypeID
                // from the header. These are the same sources FormatNewXml uses for the positive
                // record.
                stbCommission.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom1=""{0}""{1}", ADetail.ftypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom2=""{0}""{1}", ADetail.stypeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom3=""{0}""{1}", ADetail.c3typeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Custom4=""{0}""{1}", ADetail.c4typeid, @" "));
                stbCommission.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", 0, @" "));
                // The sign is flipped here. The amounts come from the bill as it is being deleted,
                // not from FBackBillData.
                stbCommission.Append(ReplaceSpecialChar(@"SettleTotal=""{0}""{1}", -1 * ADetail.discounttotal, @" "));
                stbCommission.Append(@"/>");

            }

            stbDetail.Append("</Root>");
            stbCommission.Append("</Root>");

            FCommissionXml = stbCommission.ToString();
        }

        /// <summary>
        /// Drafts save only the line items. No commission XML is produced here, so saving a draft
        /// moves no commission.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs before the detail document is built here, and
            // FDetailXml is then replaced with this method's result.
            base.FormatDraftXml(ABillData);

            //单据详细的原xml               
            StringBuilder stbDetail = new StringBuilder();
            // With no line items the result is an empty Root element, and it is still assigned.
            stbDetail.Append("<Root>");

            // Rows are written in list order with no filtering. This path reads no saved rows and
            // touches no compared flags.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                stbDetail.Append("<Record ");
                // RowNo comes first, as in the saved-bill record. The draft inserts ATypeID
                // between Period and BTypeID, so the two layouts differ early in the attribute
                // list.
                stbDetail.Append(ReplaceSpecialChar(@"RowNo=""{0}""{1}", ADetail.rowNo, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Vchcode=""{0}""{1}", ABillData.vchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Vchtype=""{0}""{1}", ABillData.vchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Date=""{0}""{1}", ABillData.billdate.ToString("yyyy-MM-dd"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Period=""{0}""{1}", ABillData.period, @" "));
                // The draft record carries extra row fields, ATypeID, MTypeID, Position, Position2
                // and DifAtype, that the saved bill XML does not include.
                stbDetail.Append(ReplaceSpecialChar(@"ATypeID=""{0}""{1}", ADetail.atypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ETypeID=""{0}""{1}", ABillData.etypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"KTypeID=""{0}""{1}", ADetail.ktypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"KTypeID2=""{0}""{1}", ADetail.ktypeid2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", ADetail.ptypeid, @" "));
                // In drafts, ProjectID is read from each row rather than from the bill header.
                stbDetail.Append(ReplaceSpecialChar(@"ProjectID=""{0}""{1}", ADetail.projectid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"MTypeID=""{0}""{1}", ADetail.mtypeid, @" "));
                // ETypeID2 still comes from the header, as in the other detail writers, even
                // though ProjectID is read from the row in drafts.
                stbDetail.Append(ReplaceSpecialChar(@"ETypeID2=""{0}""{1}", ABillData.etypeid2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Position=""{0}""{1}", ADetail.position, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Position2=""{0}""{1}", ADetail.position2, @" "));
                // The DifAtype attribute takes its value from orec.
                stbDetail.Append(ReplaceSpecialChar(@"DifAtype=""{0}""{1}", ADetail.orec, @" "));
                // From BlockNo to the end, the attributes, their order and their number formats
                // match the saved-bill record that FormatNewXml and FormatModifyXml write.
                stbDetail.Append(ReplaceSpecialChar(@"BlockNo=""{0}""{1}", ADetail.blockno, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ProDate=""{0}""{1}", ADetail.prodate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"CostMode=""{0}""{1}", ADetail.costmode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchcode=""{0}""{1}", ADetail.sourcevchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchtype=""{0}""{1}", ADetail.sourcevchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceDlyorder=""{0}""{1}", ADetail.sourcedlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Unit=""{0}""{1}", ADetail.unit, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", ADetail.qty, @" "));
                // Price, DiscountPrice and TaxPrice keep six decimals in drafts as well.
                stbDetail.Append(ReplaceSpecialChar(@"Price=""{0}""{1}", ADetail.price.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Total=""{0}""{1}", ADetail.total, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Discount=""{0}""{1}", ADetail.discount, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DiscountPrice=""{0}""{1}", ADetail.discountprice.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DiscountTotal=""{0}""{1}", ADetail.discounttotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Tax=""{0}""{1}", ADetail.tax, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TaxPrice=""{0}""{1}", ADetail.taxprice.ToString("0.000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TaxTotal=""{0}""{1}", ADetail.taxtotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Tax_Total=""{0}""{1}", ADetail.tax_total, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Qty2=""{0}""{1}", ADetail.qty2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InvoceTotal=""{0}""{1}", ADetail.invoicetotal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Comment=""{0}""{1}", ADetail.comment, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UsedType=""{0}""{1}", ADetail.usedtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Pdetail=""{0}""{1}", ADetail.pdetail, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined01=""{0}""{1}", ADetail.ftypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined02=""{0}""{1}", ADetail.stypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined03=""{0}""{1}", ADetail.c3typeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"UserDefined04=""{0}""{1}", ADetail.c4typeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"QtyOther=""{0}""{1}", ADetail.qtyother, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WTypeID=""{0}""{1}", ADetail.wtypeid, @" "));
                // Dlyorder is sent as it stands on the row. Within this class, only
                // FormatModifyXml reads it, to pair current rows with saved rows.
                stbDetail.Append(ReplaceSpecialChar(@"Dlyorder=""{0}""{1}", ADetail.dlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom01=""{0}""{1}", ADetail.freedom01, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom02=""{0}""{1}", ADetail.freedom02, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom03=""{0}""{1}", ADetail.freedom03, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom04=""{0}""{1}", ADetail.freedom04, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom05=""{0}""{1}", ADetail.freedom05, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom06=""{0}""{1}", ADetail.freedom06, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom07=""{0}""{1}", ADetail.freedom07, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom08=""{0}""{1}", ADetail.freedom08, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom09=""{0}""{1}", ADetail.freedom09, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom10=""{0}""{1}", ADetail.freedom10, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom11=""{0}""{1}", ADetail.freedom11, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom12=""{0}""{1}", ADetail.freedom12, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom13=""{0}""{1}", ADetail.freedom13, @" "));
                // Freedom14 to Freedom16 keep the same eight-decimal format as in the saved-bill
                // path.
                stbDetail.Append(ReplaceSpecialChar(@"Freedom14=""{0}""{1}", ADetail.freedom14.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom15=""{0}""{1}", ADetail.freedom15.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Freedom16=""{0}""{1}", ADetail.freedom16.ToString("0.00000000"), @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FreeDomDateDif=""{0}""{1}", ADetail.freedomdatedif, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InNumber=""{0}""{1}", ADetail.innumber, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InVchcode=""{0}""{1}", ADetail.invchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InVchtype=""{0}""{1}", ADetail.invchtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"InDlyorder=""{0}""{1}", ADetail.indlyorder, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"OfferQty=""{0}""{1}", ADetail.offerqty, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"RequireDate=""{0}""{1}", ADetail.requiredate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkHour=""{0}""{1}", ADetail.workhour, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchCode2=""{0}""{1}", ADetail.sourcevchcode2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"SourceVchType2=""{0}""{1}", ADetail.sourcevchtype2, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkGroupId=""{0}""{1}", ADetail.workgroupid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"WorkPlanVchCode=""{0}""{1}", ADetail.workplanvchcode, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FinishDate=""{0}""{1}", ADetail.finishdate, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"Leveal=""{0}""{1}", ADetail.leveal, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ProcessTypeID=""{0}""{1}", ADetail.processtypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"NextProcessTypeID=""{0}""{1}", ADetail.nextprocesstypeid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ComPact=""{0}""{1}", ADetail.compact, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"CurrentStep=""{0}""{1}", ADetail.currentstep, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"AllSteps=""{0}""{1}", ADetail.allsteps, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"DateBegin=""{0}""{1}", ADetail.datebegin, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"TimeStamp=""{0}""{1}", ADetail.timestamp, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"FixId=""{0}""{1}", ADetail.fixid, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"BomType=""{0}""{1}", ADetail.bomtype, @" "));
                stbDetail.Append(ReplaceSpecialChar(@"ReFill=""{0}""{1}", ADetail.refill, @" "));
                // BtypeOtherCode is the last attribute in all three detail writers, so the record
                // closes right after it.
                stbDetail.Append(ReplaceSpecialChar(@"BtypeOtherCode=""{0}""{1}", ADetail.btypeothercode, @" "));
                stbDetail.Append(@"/>");
            }

            stbDetail.Append("</Root>");

            // Only FDetailXml is assigned here. FCommissionXml keeps whatever value it held before
            // this method ran, including any value the base call left in it.
            FDetailXml = stbDetail.ToString();
        }
    }
}
