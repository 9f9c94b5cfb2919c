/*
 * Turns a bill into XML text in three documents. The detail document has one Record per line. The
 * out-quantity document has Records for lines that carry a nonzero indlyorder. The stock document
 * subtracts each line's quantity at one location (ktypeid2, position) and adds it at another
 * (ktypeid, position2). FormatDetailXml chooses between a full build and a diff against the back
 * copy held in FBackBillData. FormatDeleteXml writes the mirror of a full build, and
 * FormatDraftXml writes detail Records only. Results land in the inherited FDetailXml, FOutQtyXml
 * and FStockXml fields.
 */
namespace CommonClient.Bills.BillsXml.StockManage
{
	using System;
	using System.Text;
	
	/// <summary>
	/// The class declares no fields of its own; every builder works on state inherited from
	/// BillBaseXml. Each builder opens its documents with "&lt;Root&gt;" before looping and closes
	/// them with "&lt;/Root&gt;" after, so an empty bill still yields "&lt;Root&gt;&lt;/Root&gt;"
	/// wherever a document is assigned.
	/// </summary>
	public class BillFactStockAllotXml : BillBaseXml
	{
	    /// <summary>
	    /// Passes the bill type straight to BillBaseXml; nothing else is set here.
	    /// </summary>
	    public BillFactStockAllotXml(int AVchType) : base(AVchType)
	    {
	    }
	    
	    /// <summary>
	    /// Builds all three documents from the bill alone, with no comparison to any earlier saved
	    /// copy, so whole line quantities count. Each line yields one detail Record, at most one
	    /// out-quantity Record and exactly two stock Records. A bill with 3 lines, one of them with
	    /// a nonzero indlyorder, therefore gives 3 detail, 1 out-quantity and 6 stock Records.
	    /// </summary>
	    private void FormatNewXml(ClientCommonLibrary.Bills.Common.BillData ABillData)
	    {
	        // The three builders fill side by side in one pass over the lines, so the Records in
	        // each document keep the order of ABillData.Details.
	        StringBuilder LDetailXml = new StringBuilder();
	        // Out-quantity Records go here; the builder is filled only for lines with a nonzero
	        // indlyorder and may stay empty apart from its root tags.
	        StringBuilder LOutQtyXml = new StringBuilder();
	        // Stock Records go here, always two per line in this method.
	        StringBuilder LStockXml = new StringBuilder();
	        
	        // Stays false unless some line has a nonzero indlyorder; at the end it decides whether
	        // FOutQtyXml is replaced at all.
	        bool LHasOutQty = false;
	        
	        // Opening tags go on before the loop and the closing tags after it, so the documents
	        // are well formed even when Details is empty.
	        LDetailXml.Append("<Root>");
	        LOutQtyXml.Append("<Root>");
	        LStockXml.Append("<Root>");
	        
	        // Lines are written in list order. There is no filtering, so a line with zero quantity
	        // still gets its detail Record and both stock Records.
	        foreach (ClientCommonLibrary.Bills.Common.BillDetail LBillDetail in ABillData.Details )
	        {
	 			// Each attribute comes from ReplaceSpecialChar given a Name="{0}"{1} pattern, the
	 			// value, and a single space for {1}. That space separates the attributes, and the
	 			// last one leaves a space before "/>".
	 			LDetailXml.Append("<Record ");
	            LDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
	            // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 are
	            // read from the bill header, so every Record repeats the same header values; all
	            // other attributes come from the line.
	            LDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
	            // The format yyyy-MM-dd gives a four-digit year, two-digit month and two-digit day
	            // with no time part.
	            LDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
	            LDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
	            // Both location keys are written raw here. In the stock Records below, ktypeid2
	            // names the side that loses quantity and ktypeid names the side that gains it.
	            LDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
	            // Position pairs with ktypeid2 and Position2 pairs with ktypeid in the stock
	            // Records, not by matching suffixes.
	            LDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", LBillDetail.position2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                // SourceVchcode, SourceVchtype and SourceDlyorder are copied into the detail
                // Record only. None of them drives the out-quantity or stock documents, which key
                // on the In* fields instead.
                LDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
	            // Qty and QtyOther are the line's values with no sign change; signs are flipped
	            // only in the stock and out-quantity documents.
	            LDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
	            // Price, DiscountPrice and TaxPrice are fixed to six decimals, so 3.5 becomes
	            // "3.500000". Totals, discount, tax and quantities are passed as they are.
	            LDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
	           	LDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
	            LDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
	            LDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
	 			LDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));
                LDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
	            // The four UserDefined slots carry ftypeid, stypeid, c3typeid and c4typeid. The
	            // same four fields reappear as Custom1 to Custom4 in every stock Record.
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
	            // Dlyorder is the key FormatModifyXml uses to pair a line with its back copy.
	            LDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
	            // Freedom14 to Freedom16 are fixed to eight decimals, so 1.25 becomes
	            // "1.25000000"; Freedom01 to Freedom13 are passed as they are.
	            LDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
	            // InVchcode, InVchtype and InDlyorder also form the key of the out-quantity Record
	            // below; a nonzero InDlyorder is the only test for writing one.
	            LDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
				LDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
	            LDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
	            LDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
	            LDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
	            LDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
	            LDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
	            LDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));
	            // Closes the detail Record; the detail document gets one Record per line whatever
	            // the quantities.
	            LDetailXml.Append("/>");
	            
	            // Lines with indlyorder zero write no out-quantity Record. Every other line writes
	            // its full qty and qtyother with the same sign the line has.
	            if ( LBillDetail.indlyorder != 0 )
	            {
	                LHasOutQty = true;
	                // Only the key and quantities go in. Two lines with the same key therefore
	                // give two separate Records, not one summed Record.
	                LOutQtyXml.Append("<Record ");
	                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
	                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
	            	// Full line quantities with unchanged sign, because in a full build the whole
	            	// line counts against its source.
	            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
	            	LOutQtyXml.Append("/>");
	            }
	            
            	// First stock Record: the location named by ktypeid2 and position, with quantities
            	// negated. For example, qty 10 and qtyother 2 give Qty="-10" QtyOther="-2".
            	LStockXml.Append("<Record ");
	            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                // The attribute is named KTypeID but holds ktypeid2; the second Record below puts
                // ktypeid under the same attribute name.
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
				LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetail.qty, " "));
	            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LBillDetail.qtyother, " "));
                LStockXml.Append("/>");
                
                // Second stock Record: the location named by ktypeid and position2, with
                // quantities as they are, so the pair nets to zero across locations. With the
                // example above this one has Qty="10" QtyOther="2". Product, block number,
                // production date and custom fields are the same in both Records.
                LStockXml.Append("<Record ");
                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
				LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
                LStockXml.Append("/>");
	        }
	        
	        // Closing tags go on unconditionally, so even an empty document reads "<Root></Root>".
	        LDetailXml.Append("</Root>");
	        LOutQtyXml.Append("</Root>");
	        LStockXml.Append("</Root>");
	        
	        // FDetailXml and FStockXml are always replaced. FOutQtyXml is replaced only when an
	        // out-quantity Record was written; otherwise the field keeps whatever it held before
	        // this call.
	        this.FDetailXml = LDetailXml.ToString();
	        if (LHasOutQty) this.FOutQtyXml = LOutQtyXml.ToString();
	        this.FStockXml = LStockXml.ToString();
	    }
	    
	    /// <summary>
	    /// Builds the detail document in full, but writes out-quantity and stock Records only for
	    /// the change from FBackBillData to ABillData. Lines with dlyorder zero are written as in a
	    /// full build. Every other line is paired with the first unpaired back line of the same
	    /// dlyorder and written as a delta. Back lines left unpaired at the end are reversed.
	    /// Pairing marks each back line through its compared flag, so a back line is consumed at
	    /// most once.
	    /// </summary>
	    private void FormatModifyXml(ClientCommonLibrary.Bills.Common.BillData ABillData)
	    {
	        // Same three builders and root tags as FormatNewXml; only the choice of out-quantity
	        // and stock Records differs.
	        StringBuilder LDetailXml = new StringBuilder();
	        StringBuilder LOutQtyXml = new StringBuilder();
	        StringBuilder LStockXml = new StringBuilder();
	        
	        // A modify with no quantity, item or location change writes no stock Record. LHasStock
	        // then stays false and FStockXml is left as it was.
	        bool LHasOutQty = false;
	        bool LHasStock = false;
	        
	        LDetailXml.Append("<Root>");
	        LOutQtyXml.Append("<Root>");
	        LStockXml.Append("<Root>");
	        
	        // Runs before the loop reads or sets any compared flag on FBackBillData.Details. Both
	        // the pairing below and the leftover pass after it depend on the flag values this call
	        // leaves.
	        this.ReSetBackBillData();
	        
	        // Detail Records are written for every line exactly as in FormatNewXml, whether or not
	        // the line is later paired.
	        foreach (ClientCommonLibrary.Bills.Common.BillDetail LBillDetail in ABillData.Details )
	        {
	 			LDetailXml.Append("<Record ");
	            LDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
	            LDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", LBillDetail.position2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                LDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
	           	LDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
	            LDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
	            LDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
	 			LDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));
                LDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
	            // This dlyorder is the pairing key tested below; zero sends the line down the
	            // full-build path.
	            LDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
				LDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
	            LDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
	            LDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
	            LDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
	            LDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
	            LDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
	            LDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));
	            LDetailXml.Append("/>");
	            
	            // A dlyorder of zero sends the line down the full-build path without searching
	            // FBackBillData. It writes an out-quantity Record when indlyorder is nonzero and
	            // both stock Records with whole quantities.
	            if ( LBillDetail.dlyorder == 0 )
	            {
	            	if ( LBillDetail.indlyorder != 0 )
		            {
		                LHasOutQty = true;
		                LOutQtyXml.Append("<Record ");
		                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
		                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
		                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
		            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
		            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
		            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
		            	LOutQtyXml.Append("/>");
		            }
		            
		            // Same pair as a full build: ktypeid2/position loses the whole quantity and
		            // ktypeid/position2 gains it.
		            LHasStock = true;
	            	LStockXml.Append("<Record ");
		            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
	                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
	                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
	                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
					LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetail.qty, " "));
		            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LBillDetail.qtyother, " "));
	                LStockXml.Append("/>");
	                
	                LStockXml.Append("<Record ");
	                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
	                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
	                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
	                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
					LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
		            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
	                LStockXml.Append("/>");
	            }else
	            {
	            	// A stored line whose dlyorder matches no unpaired back line gets no
	            	// out-quantity or stock Record, only its detail Record.
	            	int LIndex;
	            	for (LIndex = 0; LIndex < this.FBackBillData.Details.Count; LIndex ++)
	            	{
	            		// Back lines already paired are skipped. If two new lines share a
	            		// dlyorder, the second is paired with a different back line or with none.
	            		if (this.FBackBillData.Details[LIndex].compared == 1) continue;
	            		// Held as the candidate for both the dlyorder test and the deltas below.
	            		ClientCommonLibrary.Bills.Common.BillDetail LOldDetail = this.FBackBillData.Details[LIndex];
	            		if (LBillDetail.dlyorder == LOldDetail.dlyorder)
	            		{
	            			// The back line is marked before any Record is written, so the
	            			// leftover pass after the main loop will not reverse it.
	            			this.FBackBillData.Details[LIndex].compared = 1;
	            			// Offsets are new minus old, passed through Func.ToQty. Old qty 10 and
	            			// new qty 12 give an offset of 2; old 10 and new 7 give -3.
	            			double LOffsetQty = ClientCommonLibrary.Common.Func.ToQty(LBillDetail.qty - LOldDetail.qty);
	            			// qtyother is offset the same way; either offset alone above the
	            			// threshold triggers the writes that test them.
	            			double LOffsetQtyOther = ClientCommonLibrary.Common.Func.ToQty(LBillDetail.qtyother - LOldDetail.qtyother);
	            			// A delta is sent only when the new line has a nonzero indlyorder and
	            			// both versions carry the same InDlyorder, InVchcode and InVchtype.
	            			if ( LBillDetail.indlyorder != 0 && 
	            				LBillDetail.indlyorder == LOldDetail.indlyorder && 
	            				LBillDetail.invchcode == LOldDetail.invchcode && 
	            				LBillDetail.invchtype == LOldDetail.invchtype )
	            			{
			            		// Differences within 1e-05 in both quantities count as no change,
			            		// so 10 against 10.000001 writes nothing. A change in either qty
			            		// or qtyother writes both offsets.
			            		if ( Math.Abs(LOffsetQty) > 1e-05 || 
			            		    Math.Abs(LOffsetQtyOther) > 1e-05)
			            		{
				            		// The key here equals the old one, and only the offsets are
				            		// sent; old 10 and new 12 write Qty="2".
				            		LHasOutQty = true;
					                LOutQtyXml.Append("<Record ");
					                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
					                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
					                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LOffsetQty, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOffsetQtyOther, " "));
					            	LOutQtyXml.Append("/>");
			            		}
	            			}else
	            			{
		            			// Reached when the key changed or the new indlyorder is zero. The
		            			// new source gets the full new quantity, and the old source, if
		            			// any, gets the full old quantity negated. Moving 10 from key X to
		            			// key Y writes +10 for Y and -10 for X.
		            			if ( LBillDetail.indlyorder != 0 )
					            {
					            	LHasOutQty = true;
					                LOutQtyXml.Append("<Record ");
					                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
					                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
					                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
					            	LOutQtyXml.Append("/>");
					            }
					            
					            // Uses the old line's own ptypeid and key, so the reversal lands
					            // on what was written before even if the product changed.
					            if ( LOldDetail.indlyorder != 0 )
					            {
					            	LHasOutQty = true;
					                LOutQtyXml.Append("<Record ");
					                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
					                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LOldDetail.indlyorder, " "));
					                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LOldDetail.invchtype, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LOldDetail.invchcode, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LOldDetail.qty, " "));
					            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LOldDetail.qtyother, " "));
					            	LOutQtyXml.Append("/>");
					            }
	            			}   
				            
				            // A change in product, block number, production date or any of the four custom
				            // fields means the goods are a different stock item. The old movement
				            // cannot be adjusted in place, so it is fully reversed and the new one
				            // is fully applied. Warehouse or position changes are then covered
				            // too, because all four records carry their own keys.
				            if ( !LBillDetail.ptypeid.Equals(LOldDetail.ptypeid) ||
				            	!LBillDetail.blockno.Equals(LOldDetail.blockno) ||
				            	!LBillDetail.prodate.Equals(LOldDetail.prodate) ||
				            	!LBillDetail.ftypeid.Equals(LOldDetail.ftypeid) ||
				            	!LBillDetail.stypeid.Equals(LOldDetail.stypeid) ||
				            	!LBillDetail.c3typeid.Equals(LOldDetail.c3typeid) ||
				            	!LBillDetail.c4typeid.Equals(LOldDetail.c4typeid) )
				            {
				            	// Four Records are written in this order. The new quantity comes
				            	// off at the new ktypeid2/position, and the old quantity returns
				            	// to the old ktypeid2/position. The new quantity is added at the
				            	// new ktypeid/position2, and the old quantity comes off the old
				            	// ktypeid/position2. Old 10 of block B1 and new 10 of block B2 at
				            	// unchanged locations write -10 B2, +10 B1, +10 B2, -10 B1. Both
				            	// sides are written in full, so no quantity offset is needed on
				            	// this path.
				            	LHasStock = true;
				            	LStockXml.Append("<Record ");
					            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
				                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
				                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
				                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
								LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetail.qty, " "));
					            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LBillDetail.qtyother, " "));
				                LStockXml.Append("/>");
				                
				                // Old ktypeid2/position side gets the old quantity back as a
				                // positive value, undoing its earlier negative Record.
				                LStockXml.Append("<Record ");
				                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LOldDetail.ktypeid2, " "));
				                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LOldDetail.position, " "));
				                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LOldDetail.blockno, " "));
				                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LOldDetail.prodate, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LOldDetail.ftypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LOldDetail.stypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LOldDetail.c3typeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LOldDetail.c4typeid, " "));
								LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LOldDetail.qty, " "));
					            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOldDetail.qtyother, " "));
				                LStockXml.Append("/>");
				                
				                LStockXml.Append("<Record ");
				                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
				                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
				                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
								LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
					            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
				                LStockXml.Append("/>");
				                
				                // Old ktypeid/position2 side loses the old quantity, undoing its
				                // earlier positive Record.
				                LStockXml.Append("<Record ");
				                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LOldDetail.ktypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LOldDetail.position2, " "));
				                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LOldDetail.blockno, " "));
				                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LOldDetail.prodate, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LOldDetail.ftypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LOldDetail.stypeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LOldDetail.c3typeid, " "));
				                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LOldDetail.c4typeid, " "));
								LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1*LOldDetail.qty, " "));
					            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1*LOldDetail.qtyother, " "));
				                LStockXml.Append("/>");
				            }else if ( !LBillDetail.ktypeid2.Equals(LOldDetail.ktypeid2) ||
				            	!LBillDetail.position.Equals(LOldDetail.position) ||
				            	!LBillDetail.ktypeid.Equals(LOldDetail.ktypeid) ||
				            	!LBillDetail.position2.Equals(LOldDetail.position2) )
				            {
				            	// Reached when the goods are the same item but a location changed.
				            	// Each side whose location changed is rewritten in full.
				            	// LInSideStock marks the ktypeid2/position side and LOutSideStock
				            	// the ktypeid/position2 side, so the offset step below only
				            	// adjusts sides not rewritten.
				            	bool LOutSideStock = false;
					            bool LInSideStock = false;
				            	
				            	// Set unconditionally on this path, because at least one of the
				            	// two location checks below is true whenever this branch is
				            	// entered.
				            	LHasStock = true;
				            	
					            // The ktypeid2/position side moved: the new quantity comes off at
					            // the new location and the old one is given back at the old
					            // location. Old 10 at B and new 12 at C write C -12 and B +10.
					            if ( !LBillDetail.ktypeid2.Equals(LOldDetail.ktypeid2) ||
				            	    !LBillDetail.position.Equals(LOldDetail.position) )
					            {
					            	LInSideStock = true;
					            	LStockXml.Append("<Record ");
						            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
					                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
					                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
					                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
									LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetail.qty, " "));
						            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LBillDetail.qtyother, " "));
					                LStockXml.Append("/>");
					                
					                // The old location gets the old quantities as positive values,
					                // undoing the negative Record it received when the old line
					                // was written.
					                LStockXml.Append("<Record ");
					                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LOldDetail.ktypeid2, " "));
					                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LOldDetail.position, " "));
					                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LOldDetail.blockno, " "));
					                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LOldDetail.prodate, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LOldDetail.ftypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LOldDetail.stypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LOldDetail.c3typeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LOldDetail.c4typeid, " "));
									LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LOldDetail.qty, " "));
						            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOldDetail.qtyother, " "));
					                LStockXml.Append("/>");
					            }
					            
					            // The ktypeid/position2 side moved: the new quantity is added at
					            // the new location and the old one removed from the old location.
					            // Old 10 at A and new 12 at D write D +12 and A -10.
					            if ( !LBillDetail.ktypeid.Equals(LOldDetail.ktypeid) ||
				            	    !LBillDetail.position2.Equals(LOldDetail.position2) )
					            {
					            	LOutSideStock = true;
					                LStockXml.Append("<Record ");
					                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
					                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
					                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
									LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
						            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
					                LStockXml.Append("/>");
					                
					                // The old ktypeid/position2 location loses the old quantities,
					                // undoing the positive Record it received before.
					                LStockXml.Append("<Record ");
					                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LOldDetail.ktypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LOldDetail.position2, " "));
					                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LOldDetail.blockno, " "));
					                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LOldDetail.prodate, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LOldDetail.ftypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LOldDetail.stypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LOldDetail.c3typeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LOldDetail.c4typeid, " "));
									LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LOldDetail.qty, " "));
						            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LOldDetail.qtyother, " "));
					                LStockXml.Append("/>");
					            }
					            
					            // A side not rewritten above still holds the old quantity, so only
					            // the offset is applied to it. Take old 10, new 12, the ktypeid2
					            // side moved from B to C and the ktypeid side A unchanged. The
					            // writes are C -12, B +10, then A +2 here, which takes A from 10
					            // to 12.
					            if ( Math.Abs(LOffsetQty)>1e-05 || Math.Abs(LOffsetQtyOther)>1e-05)
					            {
					            	// The ktypeid2/position side kept its location, so it gets the
					            	// negated offset, matching the negative sign this side carries
					            	// in a full build.
					            	if (!LInSideStock)
					            	{
					                	LStockXml.Append("<Record ");
						                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
						                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
						                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
						                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
										LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LOffsetQty, " "));
							            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LOffsetQtyOther, " "));
						                LStockXml.Append("/>");
					            	}
					            	
					            	// The ktypeid/position2 side kept its location, so it gets the
					            	// offset as is, matching its positive sign in a full build.
					            	if (!LOutSideStock)
					            	{
					                	LStockXml.Append("<Record ");
						                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
						                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
						                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
						                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
										LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LOffsetQty, " "));
							            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOffsetQtyOther, " "));
						                LStockXml.Append("/>");
					            	}
					            }
				            }else
				            {
				            	// No item or location change, so only the quantity difference is
				            	// written, as a pair with the same signs as a full build. Old 10
				            	// and new 7 give an offset of -3, which writes Qty="3" at
				            	// ktypeid2/position and Qty="-3" at ktypeid/position2. With no
				            	// difference above 1e-05, nothing is written and this line leaves
				            	// LHasStock untouched.
				            	if ( Math.Abs(LOffsetQty)>1e-05 || Math.Abs(LOffsetQtyOther)>1e-05)
				            	{
					            	LHasStock = true;
					            	LStockXml.Append("<Record ");
						            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
					                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
					                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
					                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
									LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LOffsetQty, " "));
						            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LOffsetQtyOther, " "));
					                LStockXml.Append("/>");
					                
					                // Second half of the pair: the offset as is at
					                // ktypeid/position2.
					                LStockXml.Append("<Record ");
					                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
					                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
					                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
					                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
									LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LOffsetQty, " "));
						            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOffsetQtyOther, " "));
					                LStockXml.Append("/>");
					            }
				            }
				            
			            	// Stops at the first matching back line, so each new line pairs with
			            	// at most one back line.
			            	break;
	            		}
	            	}
	            }
	        }
	        // Back lines still unpaired after the main loop have no counterpart among the new
	        // lines, and are reversed in full as the mirror of a full build.
	        for (int LIndex = 0; LIndex < this.FBackBillData.Details.Count; LIndex ++)
        	{
        		// Only back lines never paired above reach the code below.
        		if (this.FBackBillData.Details[LIndex].compared == 1) continue;
        		ClientCommonLibrary.Bills.Common.BillDetail LOldDetail = this.FBackBillData.Details[LIndex];
	            // Their out-quantity Records carry the old quantities negated; an old line of 5
	            // writes Qty="-5" against its old key.
	            if ( LOldDetail.indlyorder != 0 )
	            {
	                LHasOutQty = true;
	                LOutQtyXml.Append("<Record ");
	                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
	                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LOldDetail.indlyorder, " "));
	                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LOldDetail.invchtype, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LOldDetail.invchcode, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LOldDetail.qty, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LOldDetail.qtyother, " "));
	            	LOutQtyXml.Append("/>");
	            }
	            
	            // Reverses the stock pair: ktypeid2/position gets the old quantity back as a
	            // positive value and ktypeid/position2 loses it. An old line of 5 writes +5, then
	            // -5.
	            LHasStock = true;
            	LStockXml.Append("<Record ");
	            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LOldDetail.ktypeid2, " "));
                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LOldDetail.position, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LOldDetail.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LOldDetail.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LOldDetail.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LOldDetail.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LOldDetail.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LOldDetail.c4typeid, " "));
				LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LOldDetail.qty, " "));
	            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOldDetail.qtyother, " "));
                LStockXml.Append("/>");
                
                LStockXml.Append("<Record ");
                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LOldDetail.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LOldDetail.ktypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LOldDetail.position2, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LOldDetail.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LOldDetail.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LOldDetail.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LOldDetail.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LOldDetail.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LOldDetail.c4typeid, " "));
				LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LOldDetail.qty, " "));
	            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LOldDetail.qtyother, " "));
                LStockXml.Append("/>");
        	}
	        
	        LDetailXml.Append("</Root>");
	        LOutQtyXml.Append("</Root>");
	        LStockXml.Append("</Root>");
	        
	        // FDetailXml is always replaced. FOutQtyXml and FStockXml are replaced only when a
	        // Record was written, so a modify that changes no quantity, source key, item or
	        // location leaves those two fields as they were.
	        this.FDetailXml = LDetailXml.ToString();
	        if (LHasOutQty) this.FOutQtyXml = LOutQtyXml.ToString();
	        if (LHasStock) this.FStockXml = LStockXml.ToString();
	    }
	    
	    /// <summary>
	    /// Entry point for the detail documents. The base work runs first, then the builder is
	    /// chosen in this order. View mode always takes the full build, even when BillState is a
	    /// modify state. Normal modify and import take the diff build. Any other state takes the
	    /// full build.
	    /// </summary>
	    protected override void FormatDetailXml(ClientCommonLibrary.Bills.Common.BillData ABillData)
	    {
	        base.FormatDetailXml(ABillData);
	        
	        // Testing the process type before BillState matters. Swapping the tests would send a
	        // viewed, modified bill through the diff build and write deltas instead of whole
	        // quantities.
	        if ( this.FBillProcessType == ClientCommonLibrary.Bills.Common.TBillProcessType.btView )
	            this.FormatNewXml(ABillData);
	        else if ( (this.BillState == ClientCommonLibrary.Bills.Common.TBillState.bsNormalModify) || 
	        	(this.BillState == ClientCommonLibrary.Bills.Common.TBillState.bsImport) )
	            this.FormatModifyXml(ABillData);
	        else
	            this.FormatNewXml(ABillData);
	    }
	    
	    /// <summary>
	    /// Writes the documents that undo a bill: out-quantity Records negated and stock Records
	    /// with signs opposite to a full build. FDetailXml is not assigned here.
	    /// </summary>
	    protected override void FormatDeleteXml(ClientCommonLibrary.Bills.Common.BillData ABillData)
	    {
	        base.FormatDeleteXml(ABillData);
	        
	        // No detail builder is created; only the two movement documents are rebuilt.
	        StringBuilder LOutQtyXml = new StringBuilder();
	        StringBuilder LStockXml = new StringBuilder();
	        
	        // Decides at the end whether FOutQtyXml is replaced, as in the full build.
	        bool LHasOutQty = false;
	        
	        LOutQtyXml.Append("<Root>");
	        LStockXml.Append("<Root>");
	        
	        // Every line in ABillData is reversed at its current values; FBackBillData is not
	        // consulted.
	        foreach (ClientCommonLibrary.Bills.Common.BillDetail LBillDetail in ABillData.Details )
	        {
	 			// A line with a nonzero indlyorder gives its quantity back to that key; qty 8
	 			// writes Qty="-8" against the line's InDlyorder, InVchtype and InVchcode.
	 			if ( LBillDetail.indlyorder != 0 )
	            {
	                LHasOutQty = true;
	                LOutQtyXml.Append("<Record ");
	                LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	                LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
	                LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetail.qty, " "));
	            	LOutQtyXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LBillDetail.qtyother, " "));
	            	LOutQtyXml.Append("/>");
	            }
	            
            	// Signs are the reverse of FormatNewXml: ktypeid2/position gets +qty and
            	// ktypeid/position2 gets -qty. A full build of the same lines followed by this
            	// document nets every location to zero; qty 10 writes +10, then -10.
            	LStockXml.Append("<Record ");
	            LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
				LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
	            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
                LStockXml.Append("/>");
                
                // Second half of the reversal at ktypeid/position2, with the quantities negated.
                LStockXml.Append("<Record ");
                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position2, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetail.c4typeid, " "));
				LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetail.qty, " "));
	            LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * LBillDetail.qtyother, " "));
                LStockXml.Append("/>");
	        }
	        
	        
	        LOutQtyXml.Append("</Root>");
	        LStockXml.Append("</Root>");
	        
	        // As in the full build, FStockXml is always replaced and FOutQtyXml only when some
	        // line had a nonzero indlyorder.
	        if (LHasOutQty) this.FOutQtyXml = LOutQtyXml.ToString();
	        this.FStockXml = LStockXml.ToString();
	    }
	    
	    /// <summary>
	    /// Builds only the detail document for a draft; this method assigns neither FOutQtyXml nor
	    /// FStockXml.
	    /// </summary>
	    protected override void FormatDraftXml(ClientCommonLibrary.Bills.Common.BillData ABillData)
	    {
	        base.FormatDraftXml(ABillData);
	        
	        // A single builder with no flag is needed, since the detail document is always
	        // assigned.
	        StringBuilder LDetailXml = new StringBuilder();
	        LDetailXml.Append("<Root>");
	        
	        foreach (ClientCommonLibrary.Bills.Common.BillDetail LBillDetail in ABillData.Details )
	        {
	 			// Same attribute layout as the other builders, with three extra attributes
	 			// (ATypeID, MTypeID and DifAtype) and ProjectID taken from the line instead of the
	 			// header.
	 			LDetailXml.Append("<Record ");
	            LDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
	            // ATypeID is read from the line; the other builders write no ATypeID.
	            LDetailXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LBillDetail.atypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
	            // Here ProjectID comes from the line's projectid, while FormatNewXml and
	            // FormatModifyXml write the header's projectid, so the two can differ.
	            LDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LBillDetail.projectid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LBillDetail.mtypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", LBillDetail.position2, " "));
	            // The DifAtype attribute takes its value from the line's orec field.
	            LDetailXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LBillDetail.orec, " "));
	            LDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                LDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
	            // Quantities are written as the line holds them; a draft writes no signed movement
	            // Records.
	            LDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
	           	LDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
	            LDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
	            LDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
	 			LDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));
                LDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
	            LDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
	            LDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
				LDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
	            LDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
	            LDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
	            LDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
	            LDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
	            LDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
	            LDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
	            LDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
	            LDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
	            LDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));
	            LDetailXml.Append("/>");
	        }
	        
	        LDetailXml.Append("</Root>");
	        
	        // Replaces FDetailXml even when Details is empty, giving "<Root></Root>".
	        this.FDetailXml = LDetailXml.ToString();
	    }
	}
}
