using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Builds the XML record sets for a commission sales return. Each set is a "&lt;Root&gt;"
    /// element holding one self-closed "&lt;Record .../&gt;" per entry, with attribute text passed
    /// through ReplaceSpecialChar. The sets are the bill lines (FDetailXml), source order
    /// quantities (FToQtyXml), outbound stock quantities (FOutQtyXml), warehouse stock (FStockXml)
    /// and the sales agent's commission account (FCommissionXml).
    /// </summary>
    public class BillCommissionBackXml : BillBaseXml
    {
        public BillCommissionBackXml(int AVchType)
            : base(AVchType)
        {

        }

        #region 格式化函数
        /// <summary>
        /// Posts every line of the bill in full, as for a bill saved for the first time. Bill
        /// lines, stock and commission are always assigned, even when Details is empty; in that
        /// case each one is just "&lt;Root&gt;&lt;/Root&gt;". The source order and outbound sets
        /// are assigned only when some line refers to them, and otherwise the fields keep their
        /// previous value.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            StringBuilder sb3 = new StringBuilder();
            StringBuilder sb4 = new StringBuilder();
            StringBuilder sb5 = new StringBuilder();
            // These flags record whether any line wrote a source order or outbound record, so that
            // an empty set never overwrites the field.
            bool BFillToQty = false;
            bool BFillOutQty = false;

            sb1.Append("<Root>");
            sb2.Append("<Root>");
            sb3.Append("<Root>");
            sb4.Append("<Root>");
            sb5.Append("<Root>");

            // Every line adds one bill record, one stock record and one commission record. It also
            // adds a source order record when sourcedlyorder is set, and an outbound record when
            // indlyorder is set.
            foreach (BillDetail item in ABillData.Details)
            {
                sb1.Append("<Record ");
                // Each attribute is formatted with a trailing space as the separator. This keeps
                // "<Record " followed by the attributes and "/>" well formed without any further
                // joining.
                sb1.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                sb1.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb1.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as yyyy-MM-dd, for example 2015-03-07, so the text does
                // not depend on the client culture.
                sb1.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb1.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                sb1.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb1.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb1.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                sb1.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                sb1.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                sb1.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                sb1.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                sb1.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb1.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb1.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.producedate, " "));
                sb1.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                sb1.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                sb1.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                sb1.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Unit prices are fixed to six decimals, so 1.5 is written as 1.500000. Totals and
                // quantities use default formatting.
                sb1.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                sb1.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                sb1.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                sb1.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                sb1.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                sb1.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                sb1.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                sb1.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                sb1.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                sb1.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                sb1.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                sb1.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                sb1.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                sb1.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                sb1.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                sb1.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                sb1.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                sb1.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                sb1.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                sb1.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                sb1.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                sb1.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                sb1.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                sb1.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                sb1.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                sb1.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                sb1.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to Freedom16 are numeric and fixed to eight decimals. Freedom01 to
                // Freedom13 go out as they are.
                sb1.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                sb1.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                sb1.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                sb1.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                sb1.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                sb1.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                sb1.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                sb1.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                sb1.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                sb1.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                sb1.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                sb1.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                sb1.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                sb1.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                sb1.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                sb1.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                sb1.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                sb1.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                sb1.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                sb1.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                sb1.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                sb1.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                sb1.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                sb1.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                sb1.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", item.pricetracesign, " "));
                sb1.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", item.costprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", item.costtotal, " "));
                sb1.Append("/>");

                //到货单
                if (item.sourcedlyorder != 0)
                {
                    BFillToQty = true;
                    // The full line quantity is posted here. Delete posts the same quantity with
                    // its sign flipped, which cancels it.
                    AppendOrderRecord(sb2, item, item.qty);
                }

                //出库单
                if (item.indlyorder != 0)
                {
                    BFillOutQty = true;
                    sb3.Append("<Record ");
                    sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    sb3.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                    sb3.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                    sb3.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                    sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                    sb3.Append("/>");
                }

                //查询所有仓库库存
                sb4.Append("<Record ");
                // Stock is keyed by product, warehouse, batch, ProDate and the four custom types.
                // An edit that changes any of these must move the quantity between keys.
                sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                sb4.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                sb4.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                sb4.Append("/>");

                //调整促销员库存账
                sb5.Append("<Record ");
                sb5.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // The commission account is keyed by the bill's BTypeID rather than by a
                // warehouse. The other key fields match the stock record.
                sb5.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb5.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb5.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb5.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                sb5.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                sb5.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                sb5.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // Quantity and settle total are posted to the commission account with their signs
                // flipped: a line of qty 4 and discounttotal 100 writes Qty -4 and SettleTotal
                // -100. Delete writes +4 and +100, so a save followed by a delete nets to zero.
                sb5.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                sb5.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * item.discounttotal), " "));
                sb5.Append("/>");
            }

            sb1.Append("</Root>");
            sb2.Append("</Root>");
            sb3.Append("</Root>");
            sb4.Append("</Root>");
            sb5.Append("</Root>");

            FDetailXml = sb1.ToString();
            // The source order and outbound fields are set only when at least one record was
            // written. Stock and commission are always set here.
            if (BFillToQty) FToQtyXml = sb2.ToString();
            if (BFillOutQty) FOutQtyXml = sb3.ToString();
            FStockXml = sb4.ToString();
            FCommissionXml = sb5.ToString();
        }

        /// <summary>
        /// Posts only the change between the edited bill and the saved copy in FBackBillData. New
        /// lines (dlyorder 0) post in full. Matched lines post a difference, or a reversal and a
        /// repost when their key changed. Saved lines left unmatched are reversed in the pass after
        /// the main loop. The bill line set is always rebuilt in full. The other four sets are
        /// assigned only when they received a record.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            StringBuilder sb3 = new StringBuilder();
            StringBuilder sb4 = new StringBuilder();
            StringBuilder sb5 = new StringBuilder();
            bool BFillToQty = false;
            bool BFillOutQty = false;
            // Unlike the new-bill path, stock and commission are also guarded by flags here. If
            // nothing changed for them, their fields keep their previous value.
            bool BFillStock = false;
            bool BFillCommission = false;

            sb1.Append("<Root>");
            sb2.Append("<Root>");
            sb3.Append("<Root>");
            sb4.Append("<Root>");
            sb5.Append("<Root>");

            // This must run before the matching loop. Both that loop and the leftover pass below
            // read and set the compared marks on FBackBillData.Details.
            ReSetBackBillData();

            foreach (BillDetail item in ABillData.Details)
            {
                sb1.Append("<Record ");
                sb1.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                sb1.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb1.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                sb1.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb1.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                sb1.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb1.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb1.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                sb1.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                sb1.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                sb1.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                sb1.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                sb1.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb1.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb1.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.producedate, " "));
                sb1.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                sb1.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                sb1.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                sb1.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                sb1.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                sb1.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                sb1.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                sb1.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                sb1.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                sb1.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                sb1.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                sb1.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                sb1.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                sb1.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                sb1.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                sb1.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                sb1.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                sb1.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                sb1.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                sb1.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                sb1.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                sb1.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                sb1.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                sb1.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                sb1.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                sb1.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                sb1.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                sb1.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                sb1.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                sb1.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                sb1.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                sb1.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                sb1.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                sb1.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                sb1.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                sb1.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                sb1.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                sb1.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                sb1.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                sb1.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                sb1.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                sb1.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                sb1.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                sb1.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                sb1.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                sb1.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                sb1.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                sb1.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                sb1.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                sb1.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                sb1.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                sb1.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                sb1.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                sb1.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                sb1.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                sb1.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", item.pricetracesign, " "));
                sb1.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", item.costprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", item.costtotal, " "));
                sb1.Append("/>");

                // A dlyorder of zero marks a line added during this edit, with no saved
                // counterpart, so it is posted exactly like a line on a new bill.
                if (item.dlyorder == 0)
                {
                    //新增
                    //到货单
                    if (item.sourcedlyorder != 0)
                    {
                        BFillToQty = true;
                        AppendOrderRecord(sb2, item, item.qty);
                    }

                    //出库单
                    if (item.indlyorder != 0)
                    {
                        BFillOutQty = true;
                        sb3.Append("<Record ");
                        sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                        sb3.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                        sb3.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                        sb3.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                        sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                        sb3.Append("/>");
                    }

                    //查询所有仓库库存
                    BFillStock = true;
                    sb4.Append("<Record ");
                    sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    sb4.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                    sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                    sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                    sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                    sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                    sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                    sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                    sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                    sb4.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                    sb4.Append("/>");

                    //调整促销员库存账
                    BFillCommission = true;
                    sb5.Append("<Record ");
                    sb5.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    sb5.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    sb5.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                    sb5.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                    sb5.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                    sb5.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                    sb5.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                    sb5.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                    sb5.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                    sb5.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * item.discounttotal), " "));
                    sb5.Append("/>");
                }
                else
                {
                    //修改
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // A saved line that is already paired is skipped, so it is never counted
                        // twice.
                        if (FBackBillData.Details[i].compared == 1) continue;
                        BillDetail storedItem = FBackBillData.Details[i];
                        if (item.dlyorder == storedItem.dlyorder)
                        {
                            // The mark keeps this saved line out of the leftover pass, which would
                            // otherwise reverse it as deleted.
                            FBackBillData.Details[i].compared = 1;
                            // The differences are new minus old and are rounded by Func.ToQty and
                            // Func.ToTotal. For example, qty 5 edited to 8 gives dflQty 3, and
                            // discounttotal 100 edited to 160 gives 60.
                            double dflQty = ClientCommonLibrary.Common.Func.ToQty(item.qty - storedItem.qty);
                            double dflQtyOther = ClientCommonLibrary.Common.Func.ToQty(item.qtyother - storedItem.qtyother);
                            double dflDiscountTotal = ClientCommonLibrary.Common.Func.ToTotal(item.discounttotal - storedItem.discounttotal);

                            //到货单 (the difference only while the source line is unchanged)
                            if (item.sourcedlyorder != 0 && item.sourcedlyorder == storedItem.sourcedlyorder
                                && item.sourcevchcode == storedItem.sourcevchcode && Math.Abs(dflQty) > 0.00001)
                            {
                                BFillToQty = true;
                                AppendOrderRecord(sb2, item, dflQty);
                            }
                            // The source line changed: the new one gets the full qty, the old one
                            // the saved qty negated.
                            else if (item.sourcedlyorder != storedItem.sourcedlyorder || item.sourcevchcode != storedItem.sourcevchcode)
                            {
                                if (item.sourcedlyorder != 0)
                                {
                                    BFillToQty = true;
                                    AppendOrderRecord(sb2, item, item.qty);
                                }
                                if (storedItem.sourcedlyorder != 0)
                                {
                                    BFillToQty = true;
                                    AppendOrderRecord(sb2, storedItem, (-1 * storedItem.qty));
                                }
                            }

                            //出库单
                            if ((item.indlyorder != 0 && item.indlyorder == storedItem.indlyorder && item.invchcode == storedItem.invchcode && item.invchtype == storedItem.invchtype))
                            {
                                // If the difference is under 0.00001, this line writes no outbound
                                // record.
                                if (Math.Abs(dflQty) > 0.00001)
                                {
                                    BFillOutQty = true;
                                    sb3.Append("<Record ");
                                    sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                    sb3.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                                    sb3.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                                    sb3.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                                    sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", dflQty, " "));
                                    sb3.Append("/>");
                                }
                            }
                            else
                            {
                                // When the outbound reference changed, was added or was removed,
                                // the new reference gets the full new quantity.
                                if (item.indlyorder != 0)
                                {
                                    BFillOutQty = true;
                                    sb3.Append("<Record ");
                                    sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                    sb3.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                                    sb3.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                                    sb3.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                                    sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                                    sb3.Append("/>");
                                }
                                // The old reference gets its full old quantity with the sign
                                // flipped. Together with the record above, this moves the whole
                                // quantity from the old reference to the new one.
                                if (storedItem.indlyorder != 0)
                                {
                                    //旧数据为出库单
                                    BFillOutQty = true;
                                    sb3.Append("<Record ");
                                    sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                                    sb3.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", storedItem.indlyorder, " "));
                                    sb3.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", storedItem.invchtype, " "));
                                    sb3.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", storedItem.invchcode, " "));
                                    sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                                    sb3.Append("/>");
                                }
                            }

                            //查询所有仓库库存
                            if (!item.ptypeid.Equals(storedItem.ptypeid) || !item.ktypeid.Equals(storedItem.ktypeid) || !item.blockno.Equals(storedItem.blockno)
                                || !item.prodate.Equals(storedItem.prodate) || !item.ftypeid.Equals(storedItem.ftypeid)
                                || !item.stypeid.Equals(storedItem.stypeid) || !item.c3typeid.Equals(storedItem.c3typeid)
                                || !item.c4typeid.Equals(storedItem.c4typeid))
                            {
                                BFillStock = true;
                                sb4.Append("<Record ");
                                sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                sb4.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                                sb4.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                                sb4.Append("/>");
                                sb4.Append("<Record ");
                                sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                                sb4.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", storedItem.ktypeid, " "));
                                sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                                sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                                sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                                sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                                sb4.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * storedItem.qtyother), " "));
                                sb4.Append("/>");
                            }
                            else
                            {
                                // When the stock key is unchanged, only the differences are
                                // posted. A stock record is written even when both are zero.
                                BFillStock = true;
                                sb4.Append("<Record ");
                                sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                sb4.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", dflQty, " "));
                                sb4.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", dflQtyOther, " "));
                                sb4.Append("/>");
                            }

                            //调整促销员库存账
                            if (!item.ptypeid.Equals(storedItem.ptypeid) || !ABillData.btypeid.Equals(storedItem.btypeid) || !item.blockno.Equals(storedItem.blockno)
                                || !item.prodate.Equals(storedItem.prodate) || !item.ftypeid.Equals(storedItem.ftypeid)
                                || !item.stypeid.Equals(storedItem.stypeid) || !item.c3typeid.Equals(storedItem.c3typeid)
                                || !item.c4typeid.Equals(storedItem.c4typeid))
                            {
                                BFillCommission = true;
                                sb5.Append("<Record ");
                                sb5.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                sb5.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                sb5.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                sb5.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                sb5.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                sb5.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                                sb5.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * item.discounttotal), " "));
                                sb5.Append("/>");
                                sb5.Append("<Record ");
                                sb5.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                                sb5.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", storedItem.btypeid, " "));
                                sb5.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                                sb5.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                                sb5.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                                sb5.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", storedItem.qty, " "));
                                sb5.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", storedItem.discounttotal, " "));
                                sb5.Append("/>");
                            }
                            else
                            {
                                // When the commission key is unchanged, the negated differences
                                // are posted. For example, qty 5 to 8 and discounttotal 100 to 160
                                // writes Qty -3 and SettleTotal -60.
                                BFillCommission = true;
                                sb5.Append("<Record ");
                                sb5.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                sb5.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                sb5.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                sb5.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                sb5.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                sb5.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                sb5.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * dflQty), " "));
                                sb5.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * dflDiscountTotal), " "));
                                sb5.Append("/>");
                            }
                            // Stops at the first match, so one edited line consumes at most one
                            // saved line.
                            break;
                        }
                    }
                }
            }

            // Any saved line still unmarked has no edited counterpart and was removed from the
            // bill. Every set that the save posted to is reversed for it: order, outbound and
            // stock get the negated quantity, and commission gets the positive values. This
            // mirrors FormatDeleteXml for that line.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1) continue;
                BillDetail storedItem = FBackBillData.Details[i];
                if (storedItem.sourcedlyorder != 0)
                {
                    BFillToQty = true;
                    AppendOrderRecord(sb2, storedItem, (-1 * storedItem.qty));
                }

                if (storedItem.indlyorder != 0)
                {
                    BFillOutQty = true;
                    sb3.Append("<Record ");
                    sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                    sb3.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", storedItem.indlyorder, " "));
                    sb3.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", storedItem.invchtype, " "));
                    sb3.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", storedItem.invchcode, " "));
                    sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                    sb3.Append("/>");
                }

                BFillStock = true;
                sb4.Append("<Record ");
                sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                sb4.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", storedItem.ktypeid, " "));
                sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                sb4.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * storedItem.qtyother), " "));
                sb4.Append("/>");

                BFillCommission = true;
                sb5.Append("<Record ");
                sb5.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                sb5.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", storedItem.btypeid, " "));
                sb5.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                sb5.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                sb5.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                sb5.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                sb5.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                sb5.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                sb5.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", storedItem.qty, " "));
                sb5.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", storedItem.discounttotal, " "));
                sb5.Append("/>");
            }

            sb1.Append("</Root>");
            sb2.Append("</Root>");
            sb3.Append("</Root>");
            sb4.Append("</Root>");
            sb5.Append("</Root>");

            FDetailXml = sb1.ToString();
            if (BFillToQty) FToQtyXml = sb2.ToString();
            if (BFillOutQty) FOutQtyXml = sb3.ToString();
            // Stock and commission stay unassigned when no record was written. The new-bill path
            // assigns them unconditionally.
            if (BFillStock) FStockXml = sb4.ToString();
            if (BFillCommission) FCommissionXml = sb5.ToString();
        }
        #endregion

        #region 重载函数
        /// <summary>
        /// Runs the base formatting first, then picks a path. The BillProcessDit process type
        /// always posts in full. Otherwise, the Modify and RedEdit states post differences against
        /// the saved copy, and every other state posts in full.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            if (FBillProcessType == TBillProcessType.BillProcessDit)
                FormatNewXml(ABillData);
            else
            {
                if (BillState == TBillState.BillStateModify || BillState == TBillState.BillStateRedEdit)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Reverses a saved bill. Order, outbound and stock get the line quantities negated. The
        /// commission account gets the quantity and discounttotal positive, because saving posted
        /// them negated. FDetailXml is not set here. The StringBuilders are numbered differently
        /// from the save paths: sb1 holds order records and sb4 holds commission records.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);

            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            StringBuilder sb3 = new StringBuilder();
            StringBuilder sb4 = new StringBuilder();
            bool BFillToQty = false;
            bool BFillOutQty = false;

            sb1.Append("<Root>");
            sb2.Append("<Root>");
            sb3.Append("<Root>");
            sb4.Append("<Root>");

            foreach (BillDetail item in ABillData.Details)
            {
                //到货单
                if (item.sourcedlyorder != 0)
                {
                    BFillToQty = true;
                    AppendOrderRecord(sb1, item, (-1 * item.qty));
                }

                //出库单
                if (item.indlyorder != 0)
                {
                    BFillOutQty = true;
                    sb2.Append("<Record ");
                    sb2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    sb2.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                    sb2.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                    sb2.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                    sb2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                    sb2.Append("/>");
                }

                //查询所有仓库库存
                sb3.Append("<Record ");
                sb3.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                sb3.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                sb3.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb3.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb3.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                sb3.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                sb3.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                sb3.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                sb3.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                sb3.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * item.qtyother), " "));
                sb3.Append("/>");

                //调整促销员库存账
                sb4.Append("<Record ");
                sb4.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // The bill's current BTypeID is used, so the reversal lands on the account the
                // bill holds at delete time.
                sb4.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb4.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb4.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb4.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                sb4.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                sb4.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                sb4.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", item.discounttotal, " "));
                sb4.Append("/>");
            }

            sb1.Append("</Root>");
            sb2.Append("</Root>");
            sb3.Append("</Root>");
            sb4.Append("</Root>");

            if (BFillToQty) FToQtyXml = sb1.ToString();
            if (BFillOutQty) FOutQtyXml = sb2.ToString();
            FStockXml = sb3.ToString();
            FCommissionXml = sb4.ToString();
        }

        /// <summary>
        /// A draft only stores bill lines. No order, outbound, stock or commission sets are built.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            base.FormatDraftXml(ABillData);
            StringBuilder sb1 = new StringBuilder();
            sb1.Append("<Root>");
            foreach (BillDetail item in ABillData.Details)
            {
                sb1.Append("<Record ");
                sb1.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                sb1.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                sb1.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                sb1.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                sb1.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Drafts carry more attributes than the save paths: ATypeID, MTypeID, Position,
                // Position2 and DifAtype. ProjectID here comes from the line, while the save paths
                // use the bill's projectid.
                sb1.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                sb1.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                sb1.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                sb1.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                sb1.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                sb1.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                sb1.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                sb1.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                sb1.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                sb1.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                sb1.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                // The DifAtype attribute takes its value from orec.
                sb1.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                sb1.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                sb1.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                sb1.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.producedate, " "));
                sb1.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                sb1.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                sb1.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                sb1.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                sb1.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                sb1.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                sb1.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                sb1.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                sb1.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                sb1.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                sb1.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                sb1.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                sb1.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                sb1.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                sb1.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                sb1.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                sb1.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                sb1.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                sb1.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                sb1.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                sb1.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                sb1.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                sb1.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                sb1.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                sb1.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                sb1.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                sb1.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                sb1.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                sb1.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                sb1.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                sb1.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                sb1.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                sb1.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                sb1.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                sb1.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                sb1.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                sb1.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                sb1.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                sb1.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                sb1.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                sb1.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                sb1.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                sb1.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                sb1.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                sb1.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                sb1.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                sb1.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                sb1.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                sb1.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                sb1.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                sb1.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                sb1.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                sb1.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                sb1.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                sb1.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                sb1.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                sb1.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                sb1.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                sb1.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", item.pricetracesign, " "));
                sb1.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", item.costprice.ToString("0.000000"), " "));
                sb1.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", item.costtotal, " "));
                sb1.Append("/>");
            }
            sb1.Append("</Root>");

            FDetailXml = sb1.ToString();
        }
        #endregion
    }
}
