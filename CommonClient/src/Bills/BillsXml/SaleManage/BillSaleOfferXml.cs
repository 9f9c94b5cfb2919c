/*
 * Turns a sales quotation's BillData into XML strings and stores them in the inherited FDetailXml,
 * FToQtyXml and FOutQtyXml fields. FormatDetailXml chooses the path. FormatNewXml charges each
 * line's full quantity to any referenced source order line or incoming line. FormatModifyXml pairs
 * edited lines with saved lines in FBackBillData by Dlyorder and writes only signed changes.
 * FormatDeleteXml writes negated quantities, and FormatDraftXml writes detail records only. Every
 * string built here is a Root element holding self-closing Record elements, and each attribute is
 * produced by ReplaceSpecialChar.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Builds the detail and quantity XML for a sales quotation. Detail XML lists every line item.
    /// ToQty XML carries quantity changes against source orders, keyed by OrderVchcode and
    /// OrderDlyorder. OutQty XML carries quantity changes against incoming documents, keyed by
    /// InVchcode, InVchtype and InDlyorder. Signed quantities keep the open quantities on those
    /// documents correct.
    /// </summary>
    public class BillSaleOfferXml : BillBaseXml
    {
         /// <summary>
         /// The voucher type is passed through unchanged to the base class.
         /// </summary>
         public BillSaleOfferXml(int AVchType): base(AVchType)
         {
             
         }

         /// <summary>
         /// 新单
         /// </summary>
         /// <param name="ABillData"></param>
         private void FormatNewXml(BillData ABillData)
         {
             // Three buffers are filled in a single pass over the lines. Every line gets a detail
             // record. Lines with a source order line also get a ToQty record, and lines with an
             // incoming line also get an OutQty record.
             StringBuilder sbDetailXml = new StringBuilder();
             StringBuilder sbToQtyXml = new StringBuilder();
             StringBuilder sbOutQtyXml = new StringBuilder();

             // These flags record whether any ToQty or OutQty record was written. The assignments
             // after the loop depend on them, so a buffer that stays empty never reaches its
             // field.
             bool bToQty = false;
             bool bOutQty = false;

             // Each buffer opens its Root here and is closed after the loop. With an empty Details
             // list, the detail XML is just an empty Root pair.
             sbDetailXml.Append("<Root>");
             sbToQtyXml.Append("<Root>");
             sbOutQtyXml.Append("<Root>");
             // Lines are written in the order of ABillData.Details, and nothing here filters them.
             // A line with quantity zero still gets a full detail record.
             foreach (BillDetail billDetail in ABillData.Details)
             {
                 // Each attribute comes from a format string with the value in slot 0 and a single
                 // space in slot 1. A record therefore reads like <Record RowNo="1" Vchcode="..."
                 // ... /> with a space before the closing slash.
                 sbDetailXml.Append("<Record ");
                 sbDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", billDetail.rowNo, " "));
                 // Vchcode, Vchtype, Date, Period, BTypeID and ETypeID come from the bill header.
                 // Every record of one bill repeats the same values for them. KTypeID, PTypeID and
                 // most later attributes come from the line itself.
                 sbDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                 // Dates use the fixed format yyyy-MM-dd, so the text does not depend on the
                 // client culture.
                 sbDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                 // KTypeID and KTypeID2 are read from each line, so two lines of one bill may
                 // carry different values.
                 sbDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", billDetail.ktypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", billDetail.ktypeid2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                 // ProjectID and ETypeID2 are also read from the header on this path. Every record
                 // of the bill therefore shows the same project and the same ETypeID2.
                 sbDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", billDetail.blockno, " "));
                 // ProDate is passed with no format string, unlike the header Date above. Its text
                 // follows the value's own default formatting.
                 sbDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", billDetail.prodate, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", billDetail.costmode, " "));
                 // These three Source attributes repeat the same source reference that decides,
                 // after the record closes, whether a ToQty record is written. A SourceDlyorder of
                 // zero means the line has no source order line.
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", billDetail.sourcevchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", billDetail.sourcevchtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", billDetail.sourcedlyorder, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", billDetail.unit, " "));
                 // Qty, Total, Discount and the other amounts are passed without an explicit
                 // format string. Only the prices and Freedom14 to Freedom16 get fixed decimals.
                 sbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", billDetail.qty, " "));
                 // Unit prices are fixed at six decimals. Freedom14 to Freedom16 below are fixed
                 // at eight.
                 sbDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", billDetail.price.ToString("0.000000"), " "));
                 // A total can therefore show a different number of decimals than its six-decimal
                 // price. For example, a price of 2.5 is written as 2.500000, while its total is
                 // written with the value's default formatting.
                 sbDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", billDetail.total, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", billDetail.discount, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", billDetail.discountprice.ToString("0.000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", billDetail.discounttotal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", billDetail.tax, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", billDetail.taxprice.ToString("0.000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", billDetail.taxtotal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", billDetail.tax_total, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", billDetail.qty2, " "));
                 // The attribute name InvoceTotal is spelled differently from the field
                 // invoicetotal. Renaming the attribute changes the XML text that reaches the
                 // receiver.
                 sbDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", billDetail.invoicetotal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", billDetail.comment, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", billDetail.usedtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", billDetail.pdetail, " "));
                 // UserDefined01 to UserDefined04 are filled from ftypeid, stypeid, c3typeid and
                 // c4typeid, in that order. The attribute names do not follow the field names.
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", billDetail.ftypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", billDetail.stypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", billDetail.c3typeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", billDetail.c4typeid, " "));
                 // QtyOther appears only in the detail record. No quantity record built in this
                 // class carries it; they all use Qty.
                 sbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", billDetail.qtyother, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", billDetail.wtypeid, " "));
                 // Dlyorder is the key FormatModifyXml uses to pair an edited line with its saved
                 // copy. On that path, zero marks a line added since the save.
                 sbDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", billDetail.dlyorder, " "));
                 // Freedom01 to Freedom13 are passed with no format string.
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", billDetail.freedom01, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", billDetail.freedom02, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", billDetail.freedom03, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", billDetail.freedom04, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", billDetail.freedom05, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", billDetail.freedom06, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", billDetail.freedom07, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", billDetail.freedom08, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", billDetail.freedom09, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", billDetail.freedom10, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", billDetail.freedom11, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", billDetail.freedom12, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", billDetail.freedom13, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", billDetail.freedom14.ToString("0.00000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", billDetail.freedom15.ToString("0.00000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", billDetail.freedom16.ToString("0.00000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", billDetail.freedomdatedif, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", billDetail.innumber, " "));
                 // These three values are copied again into the OutQty record below. The detail
                 // record and the quantity record therefore always name the same incoming line.
                 sbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", billDetail.offerqty, " "));
                 // RequireDate, FinishDate and DateBegin are passed without a format string,
                 // unlike the yyyy-MM-dd header Date.
                 sbDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", billDetail.requiredate, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", billDetail.workhour, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", billDetail.sourcevchcode2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", billDetail.sourcevchtype2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", billDetail.workgroupid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", billDetail.workplanvchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", billDetail.finishdate, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", billDetail.leveal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", billDetail.processtypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", billDetail.nextprocesstypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", billDetail.compact, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", billDetail.currentstep, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", billDetail.allsteps, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", billDetail.datebegin, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", billDetail.timestamp, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", billDetail.fixid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", billDetail.bomtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", billDetail.refill, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", billDetail.btypeothercode, " "));
                 // Every record closes as a self-closing element, so no child elements are ever
                 // written under a Record.
                 sbDetailXml.Append("/>");


                 // A non-zero SourceDlyorder means the line came from a source order. Its whole
                 // quantity is recorded against that order line. A zero value writes no record.
                 if (billDetail.sourcedlyorder != 0)
                 {
                     // AppendOrderRecord receives three things: the buffer, the line that supplies
                     // the order reference, and the signed quantity to write. On this path the
                     // quantity is the full positive line quantity.
                     bToQty = true;
                     AppendOrderRecord(sbToQtyXml, billDetail, billDetail.qty);
                 }

                 // A non-zero InDlyorder means the line references an incoming document. Its whole
                 // quantity is recorded against that document line.
                 if (billDetail.indlyorder != 0)
                 {
                     bOutQty = true;
                     // An OutQty record carries only PTypeID, the three incoming keys and Qty. No
                     // unit, price or row number is sent.
                     sbOutQtyXml.Append("<Record ");
                     sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                     // Qty is the line's own quantity here. A line with quantity 5 and a non-zero
                     // InDlyorder writes 5 against that incoming line.
                     sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", billDetail.qty, " "));
                     sbOutQtyXml.Append("/>");
                 }
             }
             // Closing tags are appended even to buffers that received no record. The flag checks
             // below then decide whether those buffers are used at all.
             sbDetailXml.Append("</Root>");
             sbToQtyXml.Append("</Root>");
             sbOutQtyXml.Append("</Root>");

             // The quantity XML is assigned only when at least one record exists; otherwise the
             // field keeps its previous value.
             FDetailXml = sbDetailXml.ToString();
             // For example, if every line has SourceDlyorder zero, FToQtyXml is left untouched. It
             // keeps any text from an earlier call on this object.
             if (bToQty) FToQtyXml = sbToQtyXml.ToString();
             if (bOutQty) FOutQtyXml = sbOutQtyXml.ToString();
         }

         /// <summary>
         /// 修改单
         /// </summary>
         /// <param name="ABillData"></param>
         private void FormatModifyXml(BillData ABillData)
         {
             // The buffers and flags work as in FormatNewXml. The difference is that quantity
             // records here may hold signed deltas rather than full line quantities.
             StringBuilder sbDetailXml = new StringBuilder();
             StringBuilder sbToQtyXml = new StringBuilder();
             StringBuilder sbOutQtyXml = new StringBuilder();

             bool bToQty = false;
             bool bOutQty = false;

             sbDetailXml.Append("<Root>");
             sbToQtyXml.Append("<Root>");
             sbOutQtyXml.Append("<Root>");

             // This runs before the matching loop, which reads and sets the compared flags on
             // FBackBillData.Details.
             ReSetBackBillData();
             // The outer loop walks the edited lines. Each line either takes the added-line branch
             // or searches FBackBillData for its saved copy.
             foreach (BillDetail billDetail in ABillData.Details)
             {
                 // The detail record has exactly the same attributes and formats as in
                 // FormatNewXml. Only the quantity records differ between the two paths.
                 sbDetailXml.Append("<Record ");
                 sbDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", billDetail.rowNo, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", billDetail.ktypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", billDetail.ktypeid2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", billDetail.blockno, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", billDetail.prodate, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", billDetail.costmode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", billDetail.sourcevchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", billDetail.sourcevchtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", billDetail.sourcedlyorder, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", billDetail.unit, " "));
                 // This Qty is the edited quantity. The matching loop below subtracts the saved
                 // line's Qty from it.
                 sbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", billDetail.qty, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", billDetail.price.ToString("0.000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", billDetail.total, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", billDetail.discount, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", billDetail.discountprice.ToString("0.000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", billDetail.discounttotal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", billDetail.tax, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", billDetail.taxprice.ToString("0.000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", billDetail.taxtotal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", billDetail.tax_total, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", billDetail.qty2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", billDetail.invoicetotal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", billDetail.comment, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", billDetail.usedtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", billDetail.pdetail, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", billDetail.ftypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", billDetail.stypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", billDetail.c3typeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", billDetail.c4typeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", billDetail.qtyother, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", billDetail.wtypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", billDetail.dlyorder, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", billDetail.freedom01, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", billDetail.freedom02, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", billDetail.freedom03, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", billDetail.freedom04, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", billDetail.freedom05, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", billDetail.freedom06, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", billDetail.freedom07, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", billDetail.freedom08, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", billDetail.freedom09, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", billDetail.freedom10, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", billDetail.freedom11, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", billDetail.freedom12, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", billDetail.freedom13, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", billDetail.freedom14.ToString("0.00000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", billDetail.freedom15.ToString("0.00000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", billDetail.freedom16.ToString("0.00000000"), " "));
                 sbDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", billDetail.freedomdatedif, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", billDetail.innumber, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", billDetail.offerqty, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", billDetail.requiredate, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", billDetail.workhour, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", billDetail.sourcevchcode2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", billDetail.sourcevchtype2, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", billDetail.workgroupid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", billDetail.workplanvchcode, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", billDetail.finishdate, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", billDetail.leveal, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", billDetail.processtypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", billDetail.nextprocesstypeid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", billDetail.compact, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", billDetail.currentstep, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", billDetail.allsteps, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", billDetail.datebegin, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", billDetail.timestamp, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", billDetail.fixid, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", billDetail.bomtype, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", billDetail.refill, " "));
                 sbDetailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", billDetail.btypeothercode, " "));
                 sbDetailXml.Append("/>");

                 // A row with no Dlyorder was added during this edit and has no saved counterpart.
                 // It therefore claims its full quantity, exactly as in FormatNewXml, and skips
                 // the matching loop below.
                 if (billDetail.dlyorder == 0)
                 {
                     if (billDetail.sourcedlyorder != 0)
                     {
                         bToQty = true;
                         AppendOrderRecord(sbToQtyXml, billDetail, billDetail.qty);
                     }

                     if (billDetail.indlyorder != 0)
                     {
                         bOutQty = true;
                         sbOutQtyXml.Append("<Record ");
                         sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                         sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                         sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                         sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                         sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", billDetail.qty, " "));
                         sbOutQtyXml.Append("/>");
                     }

                     // Skipping the search matters here. A Dlyorder of zero could otherwise match
                     // a saved line that also has zero and turn a full charge into a delta.
                     continue;
                 }

                 // Pairs the edited row with the saved row that has the same Dlyorder. A saved row
                 // flagged compared has already been paired and is skipped, so each saved row is
                 // consumed at most once. The break after a match stops the search at the first
                 // pair.
                 for (int i = 0; i < FBackBillData.Details.Count; i++)
                 {
                     if (FBackBillData.Details[i].compared == 1)
                     {
                         continue;
                     }

                     BillDetail billDetailBack = FBackBillData.Details[i];
                     // Suppose no saved line has this Dlyorder, or every such line is already
                     // flagged. The loop then ends without a match, and this edited line writes no
                     // quantity record at all. A second edited line with the same Dlyorder as an
                     // earlier one ends up in this case.
                     if (billDetail.dlyorder == billDetailBack.dlyorder)
                     {
                         // The flag is set before any record is written. The removed-line pass at
                         // the end then never releases this saved line's quantity a second time.
                         FBackBillData.Details[i].compared = 1;

                         // Only the change is sent, not the new total. For example, if the saved
                         // quantity was 10 and the edited quantity is 7, then -3 is sent, and the
                         // source order gets 3 back as open.
                         double difQty = Func.ToQty(billDetail.qty - billDetailBack.qty);
                         double difQty2 = Func.ToQty(billDetail.qtyother - billDetailBack.qtyother);

                         // The 1e-5 tolerance treats rounding noise as no change, so an unchanged
                         // row writes no ToQty record. The source reference is taken from the
                         // edited row.
                         if (billDetail.sourcedlyorder != 0 && billDetail.sourcedlyorder == billDetailBack.sourcedlyorder
                              && billDetail.sourcevchcode == billDetailBack.sourcevchcode && Math.Abs(difQty) > 1e-5)
                         {
                             // Only SourceDlyorder and SourceVchcode decide whether the source
                             // reference is unchanged; SourceVchtype is not compared. The incoming
                             // check below compares all three of its keys.
                             bToQty = true;
                             AppendOrderRecord(sbToQtyXml, billDetail, difQty);
                         }
                         else if (billDetail.sourcedlyorder != billDetailBack.sourcedlyorder
                              || billDetail.sourcevchcode != billDetailBack.sourcevchcode)
                         {
                             // The source reference changed, so the new one is charged in full and
                             // the old one is released in full. For example, a saved line with
                             // quantity 10 on order line A, edited to quantity 8 on order line B,
                             // writes +8 for B and -10 for A. If both sides have SourceDlyorder
                             // zero, this branch is never entered.
                             if (billDetail.sourcedlyorder != 0)
                             {
                                 bToQty = true;
                                 AppendOrderRecord(sbToQtyXml, billDetail, billDetail.qty);
                             }

                             // The saved line supplies the old reference here, which is why it is
                             // passed instead of the edited line.
                             if (billDetailBack.sourcedlyorder != 0)
                             {
                                 bToQty = true;
                                 AppendOrderRecord(sbToQtyXml, billDetailBack, -1 * billDetailBack.qty);
                             }
                         }

                         // The same incoming line on the same voucher code and type is still
                         // referenced, so only the quantity change is recorded, and only when it
                         // is non-zero.
                         if (billDetail.indlyorder != 0 && billDetail.indlyorder == billDetailBack.indlyorder
                              && billDetail.invchcode == billDetailBack.invchcode && billDetail.invchtype == billDetailBack.invchtype)
                         {
                             // For example, saved quantity 6 and edited quantity 9 on the same
                             // incoming line write +3. Equal quantities write nothing.
                             if (Math.Abs(difQty) > 1e-5)
                             {
                                 bOutQty = true;
                                 sbOutQtyXml.Append("<Record ");
                                 sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                                 // Qty here is difQty, the Func.ToQty result for the difference,
                                 // not the line quantity.
                                 sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", difQty, " "));
                                 sbOutQtyXml.Append("/>");
                             }
                         }
                         else
                         {
                             // This branch runs when the incoming reference differs or either side
                             // has none. Each side with a non-zero InDlyorder gets a full record:
                             // the edited line positive, the saved line negative. When both sides
                             // are zero, neither record is written.
                             if (billDetail.indlyorder != 0)
                             {
                                 bOutQty = true;
                                 sbOutQtyXml.Append("<Record ");
                                 sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", billDetail.qty, " "));
                                 sbOutQtyXml.Append("/>");
                             }

                             if (billDetailBack.indlyorder != 0)
                             {
                                 bOutQty = true;
                                 sbOutQtyXml.Append("<Record ");
                                 // All four values come from the saved line, so the release lands
                                 // on the incoming line it held before the edit.
                                 sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetailBack.ptypeid, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetailBack.indlyorder, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetailBack.invchtype, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetailBack.invchcode, " "));
                                 sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * billDetailBack.qty, " "));
                                 sbOutQtyXml.Append("/>");
                             }
                         }

                         // Breaking here stops an edited line from consuming a second saved line
                         // that shares its Dlyorder.
                         break;
                     }
                 }
             }

             // Saved rows still not flagged compared have no edited row with the same Dlyorder, so
             // they were removed. Their full saved quantities are released as negatives on both
             // the source order and the incoming document.
             for (int i = 0; i < FBackBillData.Details.Count; i++)
             {
                 if (FBackBillData.Details[i].compared == 1)
                 {
                     continue;
                 }
                 // This pass must run after the outer loop, once every surviving line has flagged
                 // its saved copy. If it ran earlier, it would release lines that are still on the
                 // bill. For example, a deleted saved line with quantity 6 and a source order line
                 // writes -6 there.
                 BillDetail billDetail = FBackBillData.Details[i];
                 if (billDetail.sourcedlyorder != 0)
                 {
                     bToQty = true;
                     AppendOrderRecord(sbToQtyXml, billDetail, -1 * billDetail.qty);
                 }

                 if (billDetail.indlyorder != 0)
                 {
                     bOutQty = true;
                     sbOutQtyXml.Append("<Record ");
                     sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                     sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * billDetail.qty, " "));
                     sbOutQtyXml.Append("/>");
                 }
             }

             sbDetailXml.Append("</Root>");
             sbToQtyXml.Append("</Root>");
             sbOutQtyXml.Append("</Root>");

             // FDetailXml is always replaced. FToQtyXml and FOutQtyXml are only assigned when at
             // least one record was written; otherwise whatever they held before is left as is,
             // rather than being set to an empty Root.
             FDetailXml = sbDetailXml.ToString();
             if (bToQty) FToQtyXml = sbToQtyXml.ToString();
             if (bOutQty) FOutQtyXml = sbOutQtyXml.ToString();
         }

        /// <summary>
        /// The base implementation runs first. Afterwards the chosen private method assigns
        /// FDetailXml itself, and assigns the quantity fields only when records were written.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            // A new bill always uses the full-quantity path. An edit of a locked or inputting bill
            // uses the difference path against the saved copy. Every other state falls back to the
            // full-quantity path.
            if (FBillProcessType == TBillProcessType.bptNewBill)
                FormatNewXml(ABillData);
            else if (BillState == TBillState.bsVCHLocked || BillState == TBillState.bsVCHInputing)
                FormatModifyXml(ABillData);
            else
                FormatNewXml(ABillData);
        }

        /// <summary>
        /// 删除单
        /// </summary>
        /// <param name="ABillData"></param>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // Deleting writes no detail XML. It only releases every referenced quantity by sending
            // the negated line quantity. For example, a line with quantity 4 sends -4 to both its
            // source order and its incoming document when both references are non-zero.
            base.FormatDeleteXml(ABillData);
            // No detail buffer is built, and this method does not assign FDetailXml.
            StringBuilder sbToQtyXml = new StringBuilder();
            StringBuilder sbOutQtyXml = new StringBuilder();

            bool bToQty = false;
            bool bOutQty = false;

            sbToQtyXml.Append("<Root>");
            sbOutQtyXml.Append("<Root>");
            // Quantities come from the lines passed in, not from FBackBillData. The amount
            // released equals whatever ABillData holds at deletion.
            foreach (BillDetail billDetail in ABillData.Details)
            {
                // A line with SourceDlyorder zero writes no ToQty record, and a line with
                // InDlyorder zero writes no OutQty record. A line with both zero adds nothing to
                // either buffer.
                if (billDetail.sourcedlyorder != 0)
                {
                    bToQty = true;
                    AppendOrderRecord(sbToQtyXml, billDetail, -1 * billDetail.qty);
                }

                if (billDetail.indlyorder != 0)
                {
                    bOutQty = true;
                    // The record layout matches the OutQty records on the saving paths; only Qty
                    // is negated.
                    sbOutQtyXml.Append("<Record ");
                    sbOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                    sbOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                    sbOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                    sbOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                    sbOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * billDetail.qty, " "));
                    sbOutQtyXml.Append("/>");
                }

            }
            sbToQtyXml.Append("</Root>");
            sbOutQtyXml.Append("</Root>");
            // As with saving, the quantity XML is only assigned when a record was written.
            if (bToQty) FToQtyXml = sbToQtyXml.ToString();
            if (bOutQty) FOutQtyXml = sbOutQtyXml.ToString();
        }

        /// <summary>
        /// A draft writes detail XML only, with no ToQty or OutQty records, so keeping a draft
        /// never changes open quantities on source orders or incoming documents.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // After the base call, only FDetailXml is assigned here. FToQtyXml and FOutQtyXml keep
            // whatever they held before.
            base.FormatDraftXml(ABillData);
            StringBuilder sbDetailXml = new StringBuilder();
            sbDetailXml.Append("<Root>");
            // Every line is written in list order, with no branching on references, because this
            // path produces no quantity records.
            foreach (BillDetail billDetail in ABillData.Details)
            {
                sbDetailXml.Append("<Record ");
                sbDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", billDetail.rowNo, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Unlike the saving paths, the draft also records ATypeID, MTypeID, Position,
                // Position2 and DifAtype. DifAtype is filled from orec.
                sbDetailXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", billDetail.atypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", billDetail.ktypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", billDetail.ktypeid2, " "));
                sbDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", billDetail.ptypeid, " "));
                // Here ProjectID comes from the line. The saving paths take it from the bill
                // header.
                sbDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", billDetail.projectid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", billDetail.mtypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", billDetail.position, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", billDetail.position2, " "));
                sbDetailXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", billDetail.orec, " "));
                // From BlockNo onward, the attributes and their formats match the saving paths
                // exactly.
                sbDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", billDetail.blockno, " "));
                sbDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", billDetail.prodate, " "));
                sbDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", billDetail.costmode, " "));
                sbDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", billDetail.sourcevchcode, " "));
                sbDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", billDetail.sourcevchtype, " "));
                sbDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", billDetail.sourcedlyorder, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", billDetail.unit, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", billDetail.qty, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", billDetail.price.ToString("0.000000"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", billDetail.total, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", billDetail.discount, " "));
                sbDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", billDetail.discountprice.ToString("0.000000"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", billDetail.discounttotal, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", billDetail.tax, " "));
                sbDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", billDetail.taxprice.ToString("0.000000"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", billDetail.taxtotal, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", billDetail.tax_total, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", billDetail.qty2, " "));
                sbDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", billDetail.invoicetotal, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", billDetail.comment, " "));
                sbDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", billDetail.usedtype, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", billDetail.pdetail, " "));
                sbDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", billDetail.ftypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", billDetail.stypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", billDetail.c3typeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", billDetail.c4typeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", billDetail.qtyother, " "));
                sbDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", billDetail.wtypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", billDetail.dlyorder, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", billDetail.freedom01, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", billDetail.freedom02, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", billDetail.freedom03, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", billDetail.freedom04, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", billDetail.freedom05, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", billDetail.freedom06, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", billDetail.freedom07, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", billDetail.freedom08, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", billDetail.freedom09, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", billDetail.freedom10, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", billDetail.freedom11, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", billDetail.freedom12, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", billDetail.freedom13, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", billDetail.freedom14.ToString("0.00000000"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", billDetail.freedom15.ToString("0.00000000"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", billDetail.freedom16.ToString("0.00000000"), " "));
                sbDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", billDetail.freedomdatedif, " "));
                sbDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", billDetail.innumber, " "));
                sbDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", billDetail.invchcode, " "));
                sbDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", billDetail.invchtype, " "));
                sbDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", billDetail.indlyorder, " "));
                sbDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", billDetail.offerqty, " "));
                sbDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", billDetail.requiredate, " "));
                sbDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", billDetail.workhour, " "));
                sbDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", billDetail.sourcevchcode2, " "));
                sbDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", billDetail.sourcevchtype2, " "));
                sbDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", billDetail.workgroupid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", billDetail.workplanvchcode, " "));
                sbDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", billDetail.finishdate, " "));
                sbDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", billDetail.leveal, " "));
                sbDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", billDetail.processtypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", billDetail.nextprocesstypeid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", billDetail.compact, " "));
                sbDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", billDetail.currentstep, " "));
                sbDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", billDetail.allsteps, " "));
                sbDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", billDetail.datebegin, " "));
                sbDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", billDetail.timestamp, " "));
                sbDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", billDetail.fixid, " "));
                sbDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", billDetail.bomtype, " "));
                sbDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", billDetail.refill, " "));
                sbDetailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", billDetail.btypeothercode, " "));
                sbDetailXml.Append("/>");
            }
            // The Root is closed the same way as on the other paths. An empty line list gives an
            // empty Root pair here too.
            sbDetailXml.Append("</Root>");
            FDetailXml = sbDetailXml.ToString();
        }

    }
}
