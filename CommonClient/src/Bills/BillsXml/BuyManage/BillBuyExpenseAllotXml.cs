/*
 * Builds the purchase-expense allotment XML for a bill. The base class formats its own detail
 * output first. The detail rows are then split by usedtype into two separate Root documents: one
 * of fee-allotment records for usedtype 1 and one of expense records for usedtype 2. The two
 * strings are stored in the inherited FFeeAllotXml and FExpenseAllotXml fields. Deleting a bill
 * runs this same detail formatting after the base delete formatting, so both strings are rebuilt
 * on deletes as well.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// 费用单据-成单-保存 类
    /// </summary>
    public class BillBuyExpenseAllotXml : BillBaseXml
    {
        public BillBuyExpenseAllotXml(int AVchType) :
            base(AVchType)
        {
        }

        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);
            FormatDetailXml(ABillData);
        }

        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            StringBuilder AFeeXml = new StringBuilder();
            StringBuilder AExpenseXml = new StringBuilder();
            // The flags record whether any row reached each branch. Both builders always hold at
            // least the Root tags, so whether a document is empty is judged by the flags, not by
            // its text.
            bool AHasFee = false, AHasExpense = false;
            AFeeXml.Append("<Root>");
            AExpenseXml.Append("<Root>");
            // Rows are routed by usedtype: 1 goes to the fee builder, 2 goes to the expense
            // builder, and any other value contributes nothing to either.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                if (ADetail.usedtype == 1)       //采购入库费用单据-费用分摊
                {
                    AHasFee = true;
                    AFeeXml.Append("<Record ");
                    AFeeXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", ADetail.rowNo, " "));
                    // Fee records take Vchcode, Vchtype, Date and Period from the bill header, so
                    // every fee record of one bill repeats the same four values.
                    AFeeXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", ADetail.atypeid, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", ADetail.total, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ADetail.orec, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ADetail.dlyorder, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ADetail.sourcevchcode, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ADetail.sourcevchtype, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ADetail.sourcedlyorder, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", 1, " "));
                    AFeeXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", ADetail.comment, " "));
                    AFeeXml.Append("/>");
                }
                else if (ADetail.usedtype == 2) //采购入库费用单据-费用分摊
                {
                    AHasExpense = true;
                    AExpenseXml.Append("<Record ");
                    AExpenseXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", ADetail.rowNo, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ADetail.btypeid, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", ADetail.total, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("FeeTypeID=\"{0}\"{1}", ADetail.feetypeid, " "));
                    // Expense records point at the source document: their Vchcode, Dlyorder and
                    // Vchtype are the row's source values, not the bill's own code.
                    AExpenseXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ADetail.sourcevchcode, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ADetail.sourcedlyorder, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ADetail.sourcevchtype, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                    AExpenseXml.Append(this.ReplaceSpecialChar("Draft=\"{0}\"{1}", ABillData.draft, " "));
                    AExpenseXml.Append("/>");
                }
            }
            AFeeXml.Append("</Root>");
            AExpenseXml.Append("</Root>");
            // Each field is assigned only when at least one row matched; otherwise it keeps its
            // earlier value. For example, rows with usedtype 2, 0 and 2 leave FFeeAllotXml
            // untouched and its shell string is discarded. FExpenseAllotXml gets two Records, and
            // the usedtype 0 row appears in neither.
            if (AHasFee) FFeeAllotXml = AFeeXml.ToString();
            if (AHasExpense) FExpenseAllotXml = AExpenseXml.ToString();
        }
    }
}
