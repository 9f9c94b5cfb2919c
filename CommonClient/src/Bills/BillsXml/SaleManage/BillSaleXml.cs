namespace CommonClient.Bills.BillsXml.SaleManage
{
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Sale bill payload builder. Sales quantities and amounts leave the client negated, and an
    /// edited bill sends only the differences against the stored rows.
    /// </summary>
    public class BillSaleXml : BillBaseXml
    {
        /// <summary>
        /// Split settlement entries. Each item must be a TSettledRecord, and the list starts empty.
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();

        public BillSaleXml(int AVchType) : base(AVchType)
        {
        }

        /// <summary>
        /// Builds the payloads for a bill saved for the first time. There are four payloads: full
        /// detail rows, write-backs to source order lines, write-backs to inbound lines, and stock
        /// changes. Each one is a single &lt;Root&gt; element holding one &lt;Record&gt; element
        /// per row.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            StringBuilder builder4 = new StringBuilder();
            bool flag = false;
            bool flag2 = false;
            builder.Append("<Root>");
            builder2.Append("<Root>");
            builder3.Append("<Root>");
            builder4.Append("<Root>");
            foreach (BillDetail detail in ABillData.Details)
            {
                builder.Append("<Record ");
                builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                builder.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                builder.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detail.ktypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", detail.costmode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                builder.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", detail.unit, " "));
                // Sales leave stock, so quantities and amounts are sent negated here and in the
                // stock payload. Prices are not negated. Example: qty 3 at price 10 gives Qty=-3,
                // Total=-30, Price=10.000000.
                builder.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail.qty), " "));
                // All prices use six fixed decimals. Freedom14 to Freedom16 below use eight.
                builder.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", detail.price.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", (double) (-1.0 * detail.total), " "));
                builder.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", detail.discount, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detail.discountprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", (double) (-1.0 * detail.discounttotal), " "));
                builder.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", detail.tax, " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detail.taxprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", (double) (-1.0 * detail.taxtotal), " "));
                builder.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", (double) (-1.0 * detail.tax_total), " "));
                builder.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", detail.qty2, " "));
                builder.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detail.invoicetotal, " "));
                builder.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", detail.comment, " "));
                builder.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));
                builder.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detail.pdetail, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail.ftypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail.stypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail.c3typeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail.c4typeid, " "));
                builder.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (double) (-1.0 * detail.qtyother), " "));
                builder.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detail.wtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                builder.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", detail.innumber, " "));
                builder.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                builder.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                builder.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detail.offerqty, " "));
                builder.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detail.requiredate, " "));
                builder.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detail.workhour, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail.sourcevchtype2, " "));
                builder.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detail.workgroupid, " "));
                builder.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detail.workplanvchcode, " "));
                builder.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detail.finishdate, " "));
                builder.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", detail.leveal, " "));
                builder.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detail.processtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detail.nextprocesstypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", detail.compact, " "));
                builder.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detail.currentstep, " "));
                builder.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detail.allsteps, " "));
                builder.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detail.datebegin, " "));
                builder.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detail.timestamp, " "));
                builder.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", detail.fixid, " "));
                builder.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", detail.bomtype, " "));
                builder.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", detail.refill, " "));
                builder.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detail.btypeothercode, " "));
                builder.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detail.detailsign, " "));
                builder.Append(this.ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", detail.price_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", detail.discountprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", detail.taxprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", detail.pricetracesign, " "));
                builder.Append("/>");
                // Only rows drawn from a source of type 0x97 that carry a source line number get
                // an order write-back. Its quantity is positive, unlike the negated detail
                // quantity.
                if ((detail.sourcedlyorder != 0) && (detail.sourcevchtype == 0x97))
                {
                    flag = true;
                    this.AppendOrderRecord(builder2, detail, detail.qty);
                }
                // A row linked to an inbound line sends that link's quantity, positive, so the
                // inbound line's outstanding amount can be adjusted.
                if (detail.indlyorder != 0)
                {
                    flag2 = true;
                    builder3.Append("<Record ");
                    builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                    builder3.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                    builder3.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                    builder3.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                    builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                    builder3.Append("/>");
                }
                // Every row adds a stock record, negated, keyed by product, store, batch,
                // production date and the four custom keys.
                builder4.Append("<Record ");
                builder4.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder4.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder4.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder4.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder4.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail.ftypeid, " "));
                builder4.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail.stypeid, " "));
                builder4.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail.c3typeid, " "));
                builder4.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail.c4typeid, " "));
                builder4.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail.qty), " "));
                builder4.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (double) (-1.0 * detail.qtyother), " "));
                builder4.Append("/>");
            }
            builder.Append("</Root>");
            builder2.Append("</Root>");
            builder3.Append("</Root>");
            builder4.Append("</Root>");
            // The detail and stock payloads are always replaced, even when there are no rows, in
            // which case they hold an empty <Root></Root>. The two write-back payloads are
            // assigned only when a record was written.
            this.FDetailXml = builder.ToString();
            if (flag)
            {
                this.FToQtyXml = builder2.ToString();
            }
            if (flag2)
            {
                this.FOutQtyXml = builder3.ToString();
            }
            this.FStockXml = builder4.ToString();
        }

        /// <summary>
        /// Builds the payloads for an edited bill. Detail rows go out in full, as on a new bill.
        /// The order write-back, inbound write-back and stock payloads carry only what changed
        /// against the stored rows in FBackBillData, so that applying them on top of the earlier
        /// save gives the same totals as saving the edited bill from scratch.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            BillDetail detail;
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            StringBuilder builder4 = new StringBuilder();
            bool flag = false;
            bool flag2 = false;
            bool flag3 = false;
            builder.Append("<Root>");
            builder2.Append("<Root>");
            builder3.Append("<Root>");
            builder4.Append("<Root>");
            // Runs before any row is matched, because the loop below reads FBackBillData.Details
            // and relies on each row's compared mark to pair rows and to find old rows that were
            // removed.
            this.ReSetBackBillData();
            foreach (BillDetail detail3 in ABillData.Details)
            {
                BillDetail detail2;
                builder.Append("<Record ");
                builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail3.rowNo, " "));
                builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                builder.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                builder.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail3.ktypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detail3.ktypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail3.blockno, " "));
                builder.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail3.prodate, " "));
                builder.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", detail3.costmode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail3.sourcevchcode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail3.sourcevchtype, " "));
                builder.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail3.sourcedlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", detail3.unit, " "));
                builder.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail3.qty), " "));
                builder.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", detail3.price.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", (double) (-1.0 * detail3.total), " "));
                builder.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", detail3.discount, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detail3.discountprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", (double) (-1.0 * detail3.discounttotal), " "));
                builder.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", detail3.tax, " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detail3.taxprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", (double) (-1.0 * detail3.taxtotal), " "));
                builder.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", (double) (-1.0 * detail3.tax_total), " "));
                builder.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", detail3.qty2, " "));
                builder.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detail3.invoicetotal, " "));
                builder.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", detail3.comment, " "));
                builder.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail3.usedtype, " "));
                builder.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detail3.pdetail, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail3.ftypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail3.stypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail3.c3typeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail3.c4typeid, " "));
                builder.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (double) (-1.0 * detail3.qtyother), " "));
                builder.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detail3.wtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail3.dlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail3.freedom01, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail3.freedom02, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail3.freedom03, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail3.freedom04, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail3.freedom05, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail3.freedom06, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail3.freedom07, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail3.freedom08, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail3.freedom09, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail3.freedom10, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail3.freedom11, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail3.freedom12, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail3.freedom13, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail3.freedom14.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail3.freedom15.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail3.freedom16.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail3.freedomdatedif, " "));
                builder.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", detail3.innumber, " "));
                builder.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail3.invchcode, " "));
                builder.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail3.invchtype, " "));
                builder.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail3.indlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detail3.offerqty, " "));
                builder.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detail3.requiredate, " "));
                builder.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detail3.workhour, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail3.sourcevchcode2, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail3.sourcevchtype2, " "));
                builder.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detail3.workgroupid, " "));
                builder.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detail3.workplanvchcode, " "));
                builder.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detail3.finishdate, " "));
                builder.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", detail3.leveal, " "));
                builder.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detail3.processtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detail3.nextprocesstypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", detail3.compact, " "));
                builder.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detail3.currentstep, " "));
                builder.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detail3.allsteps, " "));
                builder.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detail3.datebegin, " "));
                builder.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detail3.timestamp, " "));
                builder.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", detail3.fixid, " "));
                builder.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", detail3.bomtype, " "));
                builder.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", detail3.refill, " "));
                builder.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detail3.btypeothercode, " "));
                builder.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detail3.detailsign, " "));
                builder.Append(this.ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", detail3.price_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", detail3.discountprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", detail3.taxprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", detail3.pricetracesign, " "));
                builder.Append("/>");
                // A Dlyorder of 0 marks a row added during this edit. It has no stored
                // counterpart, so it is written to all three side payloads exactly as FormatNewXml
                // would write it.
                if (detail3.dlyorder == 0)
                {
                    if ((detail3.sourcedlyorder != 0) && (detail3.sourcevchtype == 0x97))
                    {
                        flag = true;
                        this.AppendOrderRecord(builder2, detail3, detail3.qty);
                    }
                    if (detail3.indlyorder != 0)
                    {
                        flag2 = true;
                        builder3.Append("<Record ");
                        builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                        builder3.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail3.indlyorder, " "));
                        builder3.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail3.invchtype, " "));
                        builder3.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail3.invchcode, " "));
                        builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail3.qty, " "));
                        builder3.Append("/>");
                    }
                    flag3 = true;
                    builder4.Append("<Record ");
                    builder4.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail3.ktypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail3.blockno, " "));
                    builder4.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail3.prodate, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail3.ftypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail3.stypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail3.c3typeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail3.c4typeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail3.qty), " "));
                    builder4.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (double) (-1.0 * detail3.qtyother), " "));
                    builder4.Append("/>");
                }
                else
                {
                    // Pairs this row with the first stored row that has the same Dlyorder and is
                    // not yet marked compared. A row with a nonzero Dlyorder that finds no partner
                    // adds nothing to the side payloads; only its detail record is written.
                    int index = 0;
                    while (index < this.FBackBillData.Details.Count)
                    {
                        if (this.FBackBillData.Details[index].compared != 1)
                        {
                            detail2 = this.FBackBillData.Details[index];
                            if (detail3.dlyorder == detail2.dlyorder)
                            {
                                double num2;
                                double num3;
                                // Marking the partner stops it from pairing with a second row. It
                                // also keeps the partner out of the leftover pass after the loop,
                                // which reverses stored rows that are no longer on the bill.
                                this.FBackBillData.Details[index].compared = 1;
                                // Differences are taken as new minus old and then negated, the
                                // same sign rule used for sales rows. Example: old qty 5, new qty
                                // 8 gives num4 = -3 and num5 likewise for the other quantity.
                                double num4 = -1.0 * (detail3.qty - detail2.qty);
                                double num5 = -1.0 * (detail3.qtyother - detail2.qtyother);
                                // Rows whose quantity moved by 1E-05 or less add no order
                                // write-back, so rounding noise does not create records. Only a
                                // row still linked to the same source order sends the change.
                                if (((detail3.sourcedlyorder != 0) && (detail3.sourcevchtype == 0x97)) && (detail3.sourcedlyorder == detail2.sourcedlyorder)
                                    && (detail3.sourcevchcode == detail2.sourcevchcode) && (Math.Abs(num4) > 1E-05))
                                {
                                    flag = true;
                                    // Negating num4 again gives the plain increase. Example: old
                                    // 5, new 8 sends Qty=3 against the source order line.
                                    this.AppendOrderRecord(builder2, detail3, (double) (-1.0 * num4));
                                }
                                // A row relinked to another source order gives the new source its
                                // whole quantity and takes the saved quantity off the old one.
                                else if ((detail3.sourcedlyorder != detail2.sourcedlyorder) || (detail3.sourcevchcode != detail2.sourcevchcode))
                                {
                                    if ((detail3.sourcedlyorder != 0) && (detail3.sourcevchtype == 0x97))
                                    {
                                        flag = true;
                                        this.AppendOrderRecord(builder2, detail3, detail3.qty);
                                    }
                                    if ((detail2.sourcedlyorder != 0) && (detail2.sourcevchtype == 0x97))
                                    {
                                        flag = true;
                                        this.AppendOrderRecord(builder2, detail2, (double) (-1.0 * detail2.qty));
                                    }
                                }
                                // The inbound link counts as unchanged only when line, type and
                                // code all match. In that case only the quantity change is sent,
                                // using the same 1E-05 threshold.
                                if (((detail3.indlyorder != 0) && (detail3.indlyorder == detail2.indlyorder)) && ((detail3.invchcode == detail2.invchcode) && (detail3.invchtype == detail2.invchtype)))
                                {
                                    if (Math.Abs(num4) > 1E-05)
                                    {
                                        flag2 = true;
                                        builder3.Append("<Record ");
                                        builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail3.indlyorder, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail3.invchtype, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail3.invchcode, " "));
                                        builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * num4), " "));
                                        builder3.Append("/>");
                                    }
                                }
                                else
                                {
                                    if (detail3.indlyorder != 0)
                                    {
                                        flag2 = true;
                                        builder3.Append("<Record ");
                                        builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail3.indlyorder, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail3.invchtype, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail3.invchcode, " "));
                                        builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail3.qty, " "));
                                        builder3.Append("/>");
                                    }
                                    if (detail2.indlyorder != 0)
                                    {
                                        flag2 = true;
                                        builder3.Append("<Record ");
                                        builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail2.ptypeid, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail2.indlyorder, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail2.invchtype, " "));
                                        builder3.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail2.invchcode, " "));
                                        builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail2.qty), " "));
                                        builder3.Append("/>");
                                    }
                                }
                                // A change in product, store, batch, production date or any of the four
                                // custom keys means the stock moved between two different stock
                                // keys, so a net difference would land on the wrong key.
                                if (!detail3.ptypeid.Equals(detail2.ptypeid) || !detail3.ktypeid.Equals(detail2.ktypeid) || (!detail3.blockno.Equals(detail2.blockno) || (!detail3.prodate.Equals(detail2.prodate) || (!detail3.ftypeid.Equals(detail2.ftypeid) || (!detail3.stypeid.Equals(detail2.stypeid) || (!detail3.c3typeid.Equals(detail2.c3typeid) || !detail3.c4typeid.Equals(detail2.c4typeid)))))))
                                {
                                    flag3 = true;
                                    // Full reversal across keys. The new key takes the new
                                    // quantity negated and the old key gets the old quantity back.
                                    // Example: old 5 in K1, new 8 in K2 gives Qty=-8 for K2 and
                                    // Qty=5 for K1.
                                    num2 = -1.0 * detail3.qty;
                                    num3 = -1.0 * detail3.qtyother;
                                    builder4.Append("<Record ");
                                    builder4.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail3.ktypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail3.blockno, " "));
                                    builder4.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail3.prodate, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail3.ftypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail3.stypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail3.c3typeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail3.c4typeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", num2, " "));
                                    builder4.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", num3, " "));
                                    builder4.Append("/>");
                                    builder4.Append("<Record ");
                                    builder4.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail2.ptypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail2.ktypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail2.blockno, " "));
                                    builder4.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail2.prodate, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail2.ftypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail2.stypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail2.c3typeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail2.c4typeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail2.qty, " "));
                                    builder4.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail2.qtyother, " "));
                                    builder4.Append("/>");
                                }
                                else
                                {
                                    // The stock key is unchanged, so one record with the net
                                    // change is enough. This record is written even when the
                                    // change is zero. Example: old 5, new 8 gives Qty=-3.
                                    flag3 = true;
                                    num2 = -1.0 * (detail3.qty - detail2.qty);
                                    num3 = -1.0 * (detail3.qtyother - detail2.qtyother);
                                    builder4.Append("<Record ");
                                    builder4.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail3.ptypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail3.ktypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail3.blockno, " "));
                                    builder4.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail3.prodate, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail3.ftypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail3.stypeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail3.c3typeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail3.c4typeid, " "));
                                    builder4.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", num2, " "));
                                    builder4.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", num3, " "));
                                    builder4.Append("/>");
                                }
                                // Stops the search once a partner is found, so each current row
                                // pairs with at most one stored row.
                                break;
                            }
                        }
                        index++;
                    }
                }
            }
            // Leftover pass. Stored rows still unmarked were deleted in this edit, so each one is
            // fully reversed: the order and inbound write-backs send the old quantity negated, and
            // stock gets the old quantity back positive.
            int num6 = 0;
            while (num6 < this.FBackBillData.Details.Count)
            {
                if (this.FBackBillData.Details[num6].compared != 1)
                {
                    detail = this.FBackBillData.Details[num6];
                    if ((detail.sourcedlyorder != 0) && (detail.sourcevchtype == 0x97))
                    {
                        flag = true;
                        this.AppendOrderRecord(builder2, detail, (double) (-1.0 * detail.qty));
                    }
                    if (detail.indlyorder != 0)
                    {
                        flag2 = true;
                        builder3.Append("<Record ");
                        builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                        builder3.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                        builder3.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                        builder3.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                        builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail.qty), " "));
                        builder3.Append("/>");
                    }
                    flag3 = true;
                    builder4.Append("<Record ");
                    builder4.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                    builder4.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail.ftypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail.stypeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail.c3typeid, " "));
                    builder4.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail.c4typeid, " "));
                    // Stock goes back in with a positive sign because the original save sent this
                    // row's quantity negated.
                    builder4.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                    builder4.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail.qtyother, " "));
                    builder4.Append("/>");
                }
                num6++;
            }
            builder.Append("</Root>");
            builder2.Append("</Root>");
            builder3.Append("</Root>");
            builder4.Append("</Root>");
            // The detail payload is always replaced. Each side payload is assigned only when at
            // least one record was written; otherwise that field keeps whatever value it already
            // had.
            this.FDetailXml = builder.ToString();
            if (flag)
            {
                this.FToQtyXml = builder2.ToString();
            }
            if (flag2)
            {
                this.FOutQtyXml = builder3.ToString();
            }
            if (flag3)
            {
                this.FStockXml = builder4.ToString();
            }
        }

        /// <summary>
        /// Builds the payloads that reverse a deleted bill. Compared with a new save, every sign is
        /// flipped: the order and inbound write-backs send the quantity negated, and stock gets the
        /// quantity back positive.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base implementation runs first. This method then replaces FToQtyXml and
            // FOutQtyXml only when it has records for them, and always replaces FStockXml.
            base.FormatDeleteXml(ABillData);
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            bool flag = false;
            bool flag2 = false;
            builder.Append("<Root>");
            builder2.Append("<Root>");
            builder3.Append("<Root>");
            foreach (BillDetail detail in ABillData.Details)
            {
                if ((detail.sourcedlyorder != 0) && (detail.sourcevchtype == 0x97))
                {
                    flag = true;
                    // Negated so that the quantity this bill had written back to the source order
                    // line is taken off again.
                    this.AppendOrderRecord(builder, detail, (double) (-1.0 * detail.qty));
                }
                if (detail.indlyorder != 0)
                {
                    flag2 = true;
                    builder2.Append("<Record ");
                    builder2.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                    builder2.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                    builder2.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                    builder2.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                    builder2.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (double) (-1.0 * detail.qty), " "));
                    builder2.Append("/>");
                }
                builder3.Append("<Record ");
                builder3.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder3.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder3.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder3.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder3.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail.ftypeid, " "));
                builder3.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail.stypeid, " "));
                builder3.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail.c3typeid, " "));
                builder3.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail.c4typeid, " "));
                // Positive quantities return the stock that the original save had sent negated.
                builder3.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                builder3.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail.qtyother, " "));
                builder3.Append("/>");
            }
            builder.Append("</Root>");
            builder2.Append("</Root>");
            builder3.Append("</Root>");
            if (flag)
            {
                this.FToQtyXml = builder.ToString();
            }
            if (flag2)
            {
                this.FOutQtyXml = builder2.ToString();
            }
            this.FStockXml = builder3.ToString();
        }

        /// <summary>
        /// Chooses between full and difference payloads. The bppNew process type always gets the
        /// full build. Otherwise a bill in modify or browse state gets the difference build, and
        /// every other state falls back to the full build.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            if (this.FBillProcessType == TBillProcessType.bppNew)
            {
                this.FormatNewXml(ABillData);
            }
            else if ((this.BillState == TBillState.bsModify) || (this.BillState == TBillState.bsBrowse))
            {
                // The browse state also takes this path, so the stored rows in FBackBillData must
                // be available in that state too.
                this.FormatModifyXml(ABillData);
            }
            else
            {
                this.FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds the payload for a bill kept as a draft. Quantities and amounts keep the signs
        /// they have on screen instead of being negated. The rows also carry ATypeID, MTypeID,
        /// Position, Position2 and DifAtype, which the saved payloads do not, and ProjectID comes
        /// from the row here rather than from the bill.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            base.FormatDraftXml(ABillData);
            StringBuilder builder = new StringBuilder();
            builder.Append("<Root>");
            foreach (BillDetail detail in ABillData.Details)
            {
                builder.Append("<Record ");
                builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                builder.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                builder.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", detail.atypeid, " "));
                builder.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detail.ktypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", detail.projectid, " "));
                builder.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", detail.mtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", detail.position, " "));
                builder.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", detail.position2, " "));
                // DifAtype is filled from orec.
                builder.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", detail.orec, " "));
                builder.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", detail.costmode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                builder.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", detail.unit, " "));
                // Not negated, unlike the saved payloads. A draft stores the values as they were
                // entered.
                builder.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                builder.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", detail.price.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                builder.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", detail.discount, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detail.discountprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", detail.discounttotal, " "));
                builder.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", detail.tax, " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detail.taxprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", detail.taxtotal, " "));
                builder.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", detail.tax_total, " "));
                builder.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", detail.qty2, " "));
                builder.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detail.invoicetotal, " "));
                builder.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", detail.comment, " "));
                builder.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));
                builder.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detail.pdetail, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail.ftypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail.stypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail.c3typeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail.c4typeid, " "));
                builder.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail.qtyother, " "));
                builder.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detail.wtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                builder.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", detail.innumber, " "));
                builder.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                builder.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                builder.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detail.offerqty, " "));
                builder.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detail.requiredate, " "));
                builder.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detail.workhour, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail.sourcevchtype2, " "));
                builder.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detail.workgroupid, " "));
                builder.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detail.workplanvchcode, " "));
                builder.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detail.finishdate, " "));
                builder.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", detail.leveal, " "));
                builder.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detail.processtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detail.nextprocesstypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", detail.compact, " "));
                builder.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detail.currentstep, " "));
                builder.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detail.allsteps, " "));
                builder.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detail.datebegin, " "));
                builder.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detail.timestamp, " "));
                builder.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", detail.fixid, " "));
                builder.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", detail.bomtype, " "));
                builder.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", detail.refill, " "));
                builder.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detail.btypeothercode, " "));
                builder.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detail.detailsign, " "));
                builder.Append(this.ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", detail.price_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", detail.discountprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", detail.taxprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", detail.pricetracesign, " "));
                builder.Append("/>");
            }
            // Split settlement rows are appended to the same <Root> after the detail rows. Every
            // attribute a detail row has is filled, either with a fixed default or with a value
            // from the settlement record, so that both kinds of row can be read the same way.
            int num = 0;
            while (num < this.FMulSettledData.Count)
            {
                // Each entry of FMulSettledData must be a TSettledRecord. Any other object makes
                // this cast throw InvalidCastException.
                TSettledRecord record = (TSettledRecord) this.FMulSettledData[num];
                builder.Append("<Record ");
                builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", record.RowNo, " "));
                builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                builder.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                builder.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", record.ATypeId, " "));
                builder.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", 0, " "));
                // A settlement row carries money only. Qty and Price are 0, while Unit and
                // Discount are 1, so that Total, DiscountTotal and Tax_Total all equal the settled
                // amount.
                builder.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", 1, " "));
                builder.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", record.Total, " "));
                builder.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", 1, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", record.Total, " "));
                builder.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", record.Total, " "));
                builder.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", "", " "));
                // UsedType 2 is what tells these settlement rows apart from goods rows in the same
                // payload.
                builder.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                builder.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
                // Dlyorder and RowNo come from the settlement record, not from a detail row, so
                // they must not collide with the line numbers of the detail rows.
                builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", record.DlyOrder, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", record.freedom01, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", record.freedom02, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", record.freedom03, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", record.freedom04, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", record.freedom05, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", record.freedom06, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", record.freedom07, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", record.freedom08, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", record.freedom09, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", record.freedom10, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", record.freedom11, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", record.freedom12, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", record.freedom13, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", record.freedom14.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", record.freedom15.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", record.freedom16.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", record.freedomdatedif, " "));
                builder.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", "", " "));
                // These rows end at ReFill. They carry no BtypeOtherCode, DetailSign, unit prices
                // or PriceTraceSign attributes.
                builder.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", 0, " "));
                builder.Append("/>");
                num++;
            }
            builder.Append("</Root>");
            this.FDetailXml = builder.ToString();
        }

        /// <summary>
        /// Builds the settlement payload from FMulSettledData. When the list is empty, FJsXml is
        /// left as the base implementation set it.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            base.FormatJsXml(ABillData);
            if (this.FMulSettledData.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("<Root>");
                // One record per settled entry, with its row number, line number, account, amount
                // and free fields. Amounts are sent as stored, without negation.
                for (int i = 0; i < this.FMulSettledData.Count; i++)
                {
                    TSettledRecord record = (TSettledRecord) this.FMulSettledData[i];
                    builder.Append("<Record ");
                    builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", record.RowNo, " "));
                    builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", record.DlyOrder, " "));
                    builder.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", record.ATypeId, " "));
                    builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", record.Total, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", record.freedom01, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", record.freedom02, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", record.freedom03, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", record.freedom04, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", record.freedom05, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", record.freedom06, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", record.freedom07, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", record.freedom08, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", record.freedom09, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", record.freedom10, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", record.freedom11, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", record.freedom12, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", record.freedom13, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", record.freedom14.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", record.freedom15.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", record.freedom16.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", record.freedomdatedif, " "));
                    builder.Append("/>");
                }
                builder.Append("</Root>");
                this.FJsXml = builder.ToString();
            }
        }

        /// <summary>
        /// The list read by FormatDraftXml and FormatJsXml. The setter replaces the list itself
        /// rather than copying its items, so later changes the caller makes to that list show up in
        /// the next build. Assigning null makes both builders throw when they read Count.
        /// </summary>
        public IList MulSettleData
        {
            get
            {
                return this.FMulSettledData;
            }
            set
            {
                this.FMulSettledData = value;
            }
        }
    }
}
