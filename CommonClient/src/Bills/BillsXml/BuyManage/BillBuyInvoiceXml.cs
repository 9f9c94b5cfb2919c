/*
 * Builds the detail XML for this bill type. After the base class formats its part, FormatDetailXml
 * writes a Root element holding one self-closing Record element per detail row and stores the text
 * in FDetailXml. Each attribute is produced by ReplaceSpecialChar from a name="{0}" pattern
 * followed by a space, so the attributes come out space-separated.
 */
using System.Text;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    public class BillBuyInvoiceXml : BillBaseXml
    {
        public BillBuyInvoiceXml(int AVchType)
            : base(AVchType)
        {
        }

        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);

            StringBuilder sb = new StringBuilder();

            sb.Append("<Root>");
            // This is called once, before the loop; the rows are then written in Details order,
            // and an empty Details list gives "<Root></Root>".
            ReSetBackBillData();
            foreach (BillDetail item in ABillData.Details)
            {
                sb.Append(@"<Record ");
                sb.Append(ReplaceSpecialChar(@"RowNo=""{0}""{1}", item.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID and ETypeID come from the bill header,
                // so every record repeats the same values.
                sb.Append(ReplaceSpecialChar(@"Vchcode=""{0}""{1}", ABillData.vchcode, " "));
                sb.Append(ReplaceSpecialChar(@"Vchtype=""{0}""{1}", ABillData.vchtype, " "));
                sb.Append(ReplaceSpecialChar(@"Date=""{0}""{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb.Append(ReplaceSpecialChar(@"Period=""{0}""{1}", ABillData.period, " "));
                sb.Append(ReplaceSpecialChar(@"BTypeID=""{0}""{1}", ABillData.btypeid, " "));
                sb.Append(ReplaceSpecialChar(@"ETypeID=""{0}""{1}", ABillData.etypeid, " "));
                sb.Append(ReplaceSpecialChar(@"PTypeID=""{0}""{1}", item.ptypeid, " "));
                sb.Append(ReplaceSpecialChar(@"SourceVchcode=""{0}""{1}", item.sourcevchcode, " "));
                sb.Append(ReplaceSpecialChar(@"SourceVchtype=""{0}""{1}", item.sourcevchtype, " "));
                sb.Append(ReplaceSpecialChar(@"SourceDlyorder=""{0}""{1}", item.sourcedlyorder, " "));
                sb.Append(ReplaceSpecialChar(@"SourceTimeStamp=""{0}""{1}", item.sourcetimestamp, " "));
                // Qty, Total, InvoiceQty and InvoiceTotal use the default double text for the
                // current culture. Prices are fixed to six decimals, so a price of 12.5 is written
                // as "12.500000".
                sb.Append(ReplaceSpecialChar(@"Qty=""{0}""{1}", item.qty, " "));
                sb.Append(ReplaceSpecialChar(@"Price=""{0}""{1}", item.price.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar(@"Total=""{0}""{1}", item.total, " "));
                sb.Append(ReplaceSpecialChar(@"InvoiceQty=""{0}""{1}", item.invoiceqty, " "));
                sb.Append(ReplaceSpecialChar(@"InvoicePrice=""{0}""{1}", item.invoiceprice.ToString("0.000000"), " "));
                sb.Append(ReplaceSpecialChar(@"InvoiceTotal=""{0}""{1}", item.invoicetotal, " "));
                sb.Append(ReplaceSpecialChar(@"UsedType=""{0}""{1}", item.usedtype, " "));
                sb.Append(ReplaceSpecialChar(@"Dlyorder=""{0}""{1}", item.dlyorder, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom01=""{0}""{1}", item.freedom01, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom02=""{0}""{1}", item.freedom02, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom03=""{0}""{1}", item.freedom03, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom04=""{0}""{1}", item.freedom04, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom05=""{0}""{1}", item.freedom05, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom06=""{0}""{1}", item.freedom06, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom07=""{0}""{1}", item.freedom07, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom08=""{0}""{1}", item.freedom08, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom09=""{0}""{1}", item.freedom09, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom10=""{0}""{1}", item.freedom10, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom11=""{0}""{1}", item.freedom11, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom12=""{0}""{1}", item.freedom12, " "));
                sb.Append(ReplaceSpecialChar(@"Freedom13=""{0}""{1}", item.freedom13, " "));
                // freedom14 to freedom16 get eight decimals; for example, 3 is written as
                // "3.00000000".
                sb.Append(ReplaceSpecialChar(@"Freedom14=""{0}""{1}", item.freedom14.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar(@"Freedom15=""{0}""{1}", item.freedom15.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar(@"Freedom16=""{0}""{1}", item.freedom16.ToString("0.00000000"), " "));
                sb.Append(ReplaceSpecialChar(@"FreeDomDateDif=""{0}""{1}", item.freedomdatedif, " "));
                // Each record is closed as an empty element; no child nodes are written.
                sb.Append(@"/>");
            }
            sb.Append("</Root>");
            // The finished string replaces any earlier FDetailXml value.
            FDetailXml = sb.ToString();
        }
    }
}
