/*
 * Builds the log and bill detail XML for opening receivable and payable entries. FormatDetailXml
 * first runs the base version, then calls ReSetBackBillData, then builds a Root element with one
 * self-closing Record per detail and stores it in the inherited FDetailXml field. Each Record
 * combines bill-level header values (date, period, BTypeID, ETypeID, ProjectID, Vchcode, Vchtype)
 * with per-row fields such as quantity, price and totals. FormatDeleteXml runs the base delete
 * formatting and then FormatDetailXml, so the delete path also produces this detail XML.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// 期初应收期初应付的日志与单据XML格式
    /// </summary>
    public class BillIniSettleXml : BillBaseXml
    {
        /// <summary>
        /// Passes the voucher type to the base class unchanged.
        /// </summary>
        public BillIniSettleXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// The base delete formatting runs first and the detail XML is rebuilt afterwards, so both
        /// are produced for a delete.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);
            FormatDetailXml(ABillData);
        }

        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base version runs before anything here, so any value it leaves in FDetailXml is
            // overwritten by the assignment at the end of this method.
            base.FormatDetailXml(ABillData);
            var builder = new StringBuilder();
            builder.Append("<Root>");
            // Called once per formatting pass, after the base call and before any row is written.
            ReSetBackBillData();
            foreach (BillDetail detail in ABillData.Details)
            {
                builder.Append("<Record ");
                builder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                builder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date uses the fixed pattern yyyy-MM-dd, four-digit year, two-digit
                // month and day joined by dashes, and is the same on every row.
                builder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                // Period, BTypeID, ETypeID and ProjectID come from the bill header, so every
                // Record repeats them.
                builder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                builder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                builder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", detail.unit, " "));
                builder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                // Price is written with six fixed decimals, e.g. 2.5 becomes "2.500000", while
                // Total and SettleTotal are passed without explicit formatting.
                builder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", detail.price.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                builder.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", detail.settletotal, " "));
                builder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", detail.comment, " "));
                builder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));
                // UserDefined01 to UserDefined04 take ftypeid, stypeid, c3typeid and c4typeid in
                // that order, the same pairing used by the purchase quality-check XML.
                builder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail.ftypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail.stypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail.c3typeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail.c4typeid, " "));
                builder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                /*自由项*/
                builder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                builder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                builder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                builder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                builder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                builder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                builder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                builder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                builder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                builder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                builder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                builder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                builder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                // Freedom14 to Freedom16 use eight fixed decimals, e.g. 0.25 becomes "0.25000000";
                // the earlier Freedom fields are passed as they are.
                builder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));

                // Each attribute already ends in a space, so the element closes as ...
                // FreeDomDateDif="x" />.
                builder.Append("/>");
            }
            builder.Append("</Root>");
            // Replaces FDetailXml with the rows built here; with no details it becomes
            // "<Root></Root>".
            FDetailXml = builder.ToString();
        }
    }
}
