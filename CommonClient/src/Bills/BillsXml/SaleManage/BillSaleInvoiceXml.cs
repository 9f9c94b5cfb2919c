/*
 * Builds a bill's detail section as one XML string. The string holds a Root element with one
 * self-closing Record per detail row. Each Record has the bill's header values (code, type, date,
 * period, BTypeID, ETypeID) followed by the row's goods, source link, quantity, price, total,
 * invoice figures and Freedom fields. FormatDetailXml runs the base version and ReSetBackBillData
 * first. It leaves the finished text in FDetailXml.
 */
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    public class BillSaleInvoiceXml : BillBaseXml
    {
        public BillSaleInvoiceXml(int AVchType)
            : base(AVchType)
        { }

        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);

            // The XML is assembled by hand. Each attribute goes through ReplaceSpecialChar with a
            // name="{0}" pattern, the value, and a space in the {1} slot that separates it from
            // the next attribute.
            StringBuilder temp = new StringBuilder();
            temp.Append("<Root>");

            // Called once for the whole bill, before any row is written.
            ReSetBackBillData();
            // An empty Details collection still yields a valid document, just <Root></Root>.
            foreach (BillDetail detail in ABillData.Details)
            {
                temp.Append("<Record ");
                temp.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                // Header values come from ABillData rather than the row, so they are identical on
                // every Record.
                temp.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                temp.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                temp.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                temp.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                temp.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                temp.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                temp.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));

                temp.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                temp.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                temp.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                temp.Append(ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", detail.sourcetimestamp, " "));

                temp.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                // Prices are formatted with six decimals, so 12.5 becomes 12.500000, while Qty and
                // Total are passed unformatted. ToString uses the current culture's decimal
                // separator.
                temp.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", detail.price.ToString("0.000000"), " "));
                temp.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                temp.Append(ReplaceSpecialChar("InvoiceQty=\"{0}\"{1}", detail.invoiceqty, " "));
                temp.Append(ReplaceSpecialChar("InvoicePrice=\"{0}\"{1}", detail.invoiceprice.ToString("0.000000"), " "));
                temp.Append(ReplaceSpecialChar("InvoiceTotal=\"{0}\"{1}", detail.invoicetotal, " "));

                temp.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));

                temp.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                temp.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                temp.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                temp.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                temp.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                temp.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                temp.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                temp.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                temp.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                temp.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                temp.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                temp.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                temp.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                temp.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                // Only Freedom14 to Freedom16 get fixed formatting, eight decimals, so 0.25
                // becomes 0.25000000. The other Freedom fields are passed as they are.
                temp.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                temp.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                temp.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                temp.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                // Records have no child elements, so every value lives in an attribute.
                temp.Append("/>");
            }
            temp.Append("</Root>");

            // Replaces any earlier FDetailXml with the complete document for this bill.
            FDetailXml = temp.ToString();
        }
    }

}
