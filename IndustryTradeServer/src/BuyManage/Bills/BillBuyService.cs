/*
 * Serves bill data for the bills whose detail rows are stored in DlyBuy, for both opening and
 * building them. It splits loaded rows into detail and footer sets, lists the documents a bill
 * came from and the documents made from it, and gathers rows to build a new bill from a source
 * bill. It also loads order lines or inspection lines to pull into a bill and fills template lines
 * with their freedom values. Each web method opens its own DbHelper in a using block. On that
 * helper, parameters must be added before the SQL or procedure that reads them is run.
 * Comma-separated id lists from the client pass through ToIdList before they are put into any SQL
 * text.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using CommonServer.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.BuyManage.Bills
{
    /// <summary>
    /// Extends BillParentService by reshaping the loaded bill and by adding web methods the client
    /// calls while it edits this bill type. The load and link methods override base hooks, and the
    /// web methods stand alone.
    /// </summary>
    public class BillBuyService : BillParentService
    {
        /// <summary>
        /// Adds nothing to the base setup. It is kept so that the override point exists.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Lets the base load the bill, then divides its rows by the usedtype column. Rows with
        /// usedtype 1 become the details. Rows with usedtype 2 become the footer. Nothing is split
        /// when result.openBill is false, so details and detailsfoot keep whatever the base set.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData result = base.LoadBillData(dbHelper, FBillLoadParams);
            if (result.openBill)
            {
                // DataTable.Select with a filter returns a DataRow array, which is the type that
                // details and detailsfoot hold.
                result.details = result.listData.Select("usedtype = 1");
                // When the bill is open, ndxData must have at least one row, because row 0 is read
                // here. For a draft value of 1, the footer rows are taken from listData. For any
                // other value they are taken from otherData, so the footer source depends on the
                // bill's draft state.
                if (AppUtils.ToInt32(result.ndxData.Rows[0]["draft"]) == 1)
                    result.detailsfoot = result.listData.Select("usedtype = 2");
                else
                    result.detailsfoot = result.otherData.Select("usedtype = 2");
            }
            return result;
        }

        /// <summary>
        /// Fills two link lists for the bill named by vchcode and vchtype. PrevBill holds the
        /// documents this bill was built from. NextBill holds the documents built from it or
        /// settled against it. The base call runs first, and this method then sets both lists.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            //上一信息
            string prevSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdxOrder
                             Where exists(Select 1 From DlyBuy Where SourceVchcode = DlyNdxOrder.Vchcode and SourceVchtype = DlyNdxOrder.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                             Union All 
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyBuy Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                             Union All
                             Select Vchcode, Vchtype, Number From DlyNdxCheck
                             Where exists(Select 1 From DlyBuy Where SourceVchcode2 = DlyNdxCheck.Vchcode and SourceVchtype2 = DlyNdxCheck.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            // The query above unions three sources. Order index rows and general index rows are
            // matched through DlyBuy.SourceVchcode and SourceVchtype. Inspection index rows are
            // matched through SourceVchcode2 and SourceVchtype2. Many detail lines can point to
            // the same source, so the Group By collapses them. For example, three lines from one
            // order produce one row. BillType is always 0 here.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // ExecuteSQL runs prevSql with the two parameters just added.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(prevSql);

            //下一信息
            string nextSql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyBuy Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.InvoiceType as BillType
                        From T_Jxc_InvoiceDlyNdx n Inner Join T_Jxc_InvoiceDly d On n.Vchcode = d.Vchcode 
                        Where d.SourceVchtype = @Vchtype and SourceVchcode = @Vchcode
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                        From DlyNdx n Inner Join APSettles ap On n.Vchcode = ap.SettleVchcode and n.Vchtype = ap.SettleVchtype
                        Where ap.Vchcode = @Vchcode and ap.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                        Where exists(Select 1 From GatheringDlyJh Where GatheringVchcode = DlyNdx.Vchcode and Vchcode = @Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // Clears the parameters from the previous query so that @Vchcode and @Vchtype are not
            // added to the command a second time before nextSql runs.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // nextSql unions five kinds of follow-up documents. These are index rows whose DlyBuy
            // lines name this bill as their source, invoices whose lines name it as their source,
            // and settlement bills linked through APSettles. They also include bills linked
            // through GatheringDlyJh and index rows whose DlyStock lines name this bill as their
            // source. The settlement branch leaves out bills of the same vchtype. BillType holds
            // the invoice type or cancel type where those apply, and 0 otherwise.
            retViewBill.NextBill = dbHelper.ExecuteSQL(nextSql);
        }

        /// <summary>
        /// Builds the initial data for a new bill of type dvchtype from the source bill
        /// sourcevchvode and sourcevchtype. The header comes from LoadBuildNdxData. The detail rows
        /// come from a conversion procedure chosen by dvchtype. The footer comes from
        /// P_Xiwa_JxcLoadOther, and the serial numbers come from DlySN. cMode is used only by the
        /// case 82 conversion.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, int cMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                // The result starts empty, and each part of it is filled in turn below.
                RetBillData result = new RetBillData();

                result.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                // Starts as an empty table so that a dvchtype with no matching case still reaches
                // the Select below. In that case details ends up as an empty array.
                DataTable dtTemp = new DataTable();

                // Each case calls a different static conversion, and some of them take vchtype and
                // vchcode in the reverse order. Case 82 passes cMode instead of the source
                // vchtype, and case 66 passes only the source vchcode.
                switch (dvchtype)
                {
                    case 46://仓库直入单
                        dtTemp = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);
                        break;
                    case 47://仓库直出单
                        dtTemp = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                        break;
                    case 6://采购单转采退
                        dtTemp = BillProcFactory.P_BuildBill_BillBuyToBillBuyBack(sourcevchtype, sourcevchvode);
                        break;
                    case 82://采购单转进票
                        dtTemp = BillProcFactory.P_BuildBill_ToBillBuyInvoice(cMode, sourcevchvode);
                        break;
                    case 66://采购单转采购付款
                        dtTemp = BillProcFactory.P_BuildBill_BillBuyToBillPayMent(sourcevchvode);
                        break;
                }
                // A filter that is always true returns every row of dtTemp as a DataRow array.
                result.details = dtTemp.Select(" 1 = 1 ");
                dbHelper.AddParameter("@VchCode", sourcevchvode);
                dbHelper.AddParameter("@VchType", sourcevchtype);
                // Runs the footer procedure for the source bill using the two parameters added
                // just above.
                result.otherData = dbHelper.ExecuteProcedure("P_Xiwa_JxcLoadOther");//单据脚注
                // Only the usedtype 2 rows of the procedure result are kept as the footer. Unlike
                // LoadBillData, the draft state is never consulted here.
                result.detailsfoot = result.otherData.Select("usedtype = 2");
                // Returns the serial numbers of the source bill's lines. It leaves out each serial
                // that already appears on a line of a vchtype 6 bill with Draft 2 whose
                // SourceDlyOrder points to the same source line. In this way, serials already
                // taken by such a bill are not offered again.
                string sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                    not exists(Select 1 From DlyBuy detail Where VchType = 6 and Draft = 2 and SourceDlyOrder = d.DlyOrder and 
			                                exists(Select 1 From DlySN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                dbHelper.AddParameter("@VchType", sourcevchtype);
                dbHelper.AddParameter("@VchCode", sourcevchvode);
                // The serial rows are returned as a DataRow array, the same way the details are.
                result.serialdata = dbHelper.ExecuteSQL(sql).Select("1 = 1");
                return result;
            }
        }

        /// <summary>
        /// Loads order lines from BakDlyOrder, joined with their order index rows and name lookups,
        /// so that they can be pulled into a bill. Only lines whose VchCode is in vchcodes and
        /// whose DlyOrder is in dlyorders are returned. Both inputs are comma-separated id lists.
        /// </summary>
        [WebMethod]
        public RetBillData LoadOtherBillData(string billDate, string vchcodes, string dlyorders)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData result = new RetBillData();
                // In the SQL, {0} and {1} are filled with the id lists and {2} with the current
                // user id. ktypeId uses the line's own warehouse when it is set. Otherwise it uses
                // the product's default warehouse, but only if GetHasOneKright returns 1 for the
                // user, and an empty string if it does not. The Stock join repeats the same
                // expression so that kUserCode and kFullName match ktypeId. ToQty adds IniToQty to
                // ToQty. The custom and batch columns are blanked when the product does not manage
                // them.
                string sql = @"Select ndx.VchCode As OrderVchcode, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId, 
                                IsNull(ndx.ProjectId, '') as ProjectId, IsNull(ndx.EtypeId, '') as EtypeId, 
                                IsNull(ndx.KtypeId, '') as ndxKtypeId, 
                                IsNull(b.FullName, '') as bFullName,
                                IsNull(e.FullName, '') as eFullName,
                                IsNull(de.FullName, '') as dFullName,
                                IsNull(k.UserCode, '') as kUserCode,
                                IsNull(k.FullName, '') as kFullName,
                                ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                IsNull(ndx.UserDefined01, '') as UserDefined01, 
                                IsNull(ndx.UserDefined02, '') as UserDefined02, 
                                IsNull(ndx.UserDefined03, '') as UserDefined03,
                                IsNull(ndx.UserDefined04, '') as UserDefined04, 
                                IsNull(ndx.UserDefined05, '') as UserDefined05, 
                                IsNull(ndx.UserDefined06, '') as UserDefined06,
                                IsNull(ndx.UserDefined07, '') as UserDefined07, 
                                IsNull(ndx.UserDefined08, '') as UserDefined08, 
                                IsNull(ndx.UserDefined09, '') as UserDefined09,
                                IsNull(ndx.UserDefined10, '') as UserDefined10, 
                                IsNull(ndx.UserDefined11, '') as UserDefined11, 
                                IsNull(ndx.UserDefined12, '') as UserDefined12,
                                IsNull(ndx.UserDefined13, '') as UserDefined13, 
                                IsNull(ndx.UserDefined14, 0) as UserDefined14, 
                                IsNull(ndx.UserDefined15, 0) as UserDefined15,
                                IsNull(ndx.UserDefined16, 0) as UserDefined16, 
                                IsNull(ndx.Summary, '') as Summary, 
                                IsNull(d.PtypeId, '') as PtypeId,
                                Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                                Then IsNull(p.KtypeId, '') Else '' End Else IsNull(d.KtypeId, '') End as ktypeId,
                                Case When p.bCustom1 = 1 Then IsNull(d.UserDefined01, '') Else '' End as FtypeId, 
                                Case When p.bCustom2 = 1 Then IsNull(d.UserDefined02, '') Else '' End as StypeId, 
                                Case When p.bCustom3 = 1 Then IsNull(d.Custom3, '') Else '' End as c3typeid, 
                                Case When p.bCustom4 = 1 Then IsNull(d.Custom4, '') Else '' End as c4typeid, 
                                IsNull(p.UserCode, '') as pUserCode, 
                                IsNull(p.FullName, '') as pFullName, 
                                IsNull(p.Name, '') as pname, 
                                IsNull(p.NamePy, '') as pnamepy, 
                                IsNull(p.Area, '') as parea, 
                                IsNull(p.SafeDayCount, '') as psafedaycount, 
                                p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, 
                                IsNull(p.UnitOther, '') as punitother, 
                                IsNull(p.Unit1, '') as BillUnit, 
								IsNull(p.Unit1, '') as BaseUnit,
                                IsNull(p.Unit2, '') as BillUnitFZ,IsNull(p.Unit3, '') as BillUnitFZ2, 
                                IsNull(p.Standard, '') as Standard, 
                                IsNull(p.Type, '') as Type, 
                                dbo.fn_GetBarCode(p.typeid, d.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                                IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                dbo.fn_GetRetailPrice(p.typeid,d.unit) as RetailPrice, 
                                p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                p.bBlockNo as ManageBlockNo,
                                p.bCustom1 as ManageCustom1,
                                p.bCustom2 as ManageCustom2,
                                p.bCustom3 as ManageCustom3,
                                p.bCustom4 as ManageCustom4,
                                p.ManSerialNum as ManageSerialNo,
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
                                IsNull(d.Comment, '') as Comment, 
                                br.fullname AS pbrandtypename,
                                d.Unit, d.DisCount, d.DlyOrder As OrderDlyorder, d.QtyOther, d.Qty, d.ToQty + d.IniToQty as ToQty, 
                                d.Price, d.Total, d.DisCountPrice, d.DisCountTotal, d.Tax, d.TaxPrice, 
                                d.TaxTotal, d.Tax_Total, 
                                Case When p.bBlockNo = 1 Then IsNull(d.BlockNo, '') Else '' End as BlockNo, 
                                Case When p.bBlockNo = 1 Then IsNull(d.ProDate, '') Else '' End as ProDate, 
                                Case When p.bBlockNo = 1 Then IsNull(d.ProduceDate, '') Else '' End as ProduceDate, 
                                IsNull(d.FreeDom01, '') as FreeDom01, 
                                IsNull(d.FreeDom02, '') as FreeDom02, 
                                IsNull(d.FreeDom03, '') as FreeDom03, 
                                IsNull(d.FreeDom04, '') as FreeDom04, 
                                IsNull(d.FreeDom05, '') as FreeDom05, 
                                IsNull(d.FreeDom06, '') as FreeDom06, 
                                IsNull(d.FreeDom07, '') as FreeDom07, 
                                IsNull(d.FreeDom08, '') as FreeDom08, 
                                IsNull(d.FreeDom09, '') as FreeDom09, 
                                IsNull(d.FreeDom10, '') as FreeDom10,
                                d.FreeDom11, d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16, d.FreeDomDateDif,
                                0 As SourceVchtype2, 0 As SourceVchcode2, 0 As SourceDlyorder2, ndx.VchCode As RealSourceVchcode, ndx.Vchtype As RealSourceVchtype,
                                d.BtypeOtherCode, d.Dlyorder As SerialGuid, d.DetailSign
                                From BakDlyOrder d 
                                Left Join DlyNdxOrder ndx On d.VchCode = ndx.VchCode 
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Ptype p On d.PtypeId = p.TypeId 
                                Left Join Stock k On Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                                Then IsNull(p.KtypeId, '') Else '' End Else IsNull(d.KtypeId, '') End = k.TypeId
                                Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where d.VchCode in ({0}) and d.DlyOrder in ({1}) 
                                Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";
                // When either list is null or empty, the query is skipped and details is set to
                // null instead of an empty array, so callers must handle both cases.
                if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                    result.details = null;
                else
                {
                    // The parameters are filtered through ToIdList first. An input such as
                    // "12,'34',x" becomes "12,34". An input with no numeric id becomes NULL, so
                    // the IN clause matches no rows.
                    DataTable dtTemp = dbHelper.ExecuteSQL(string.Format(sql, ToIdList(vchcodes), ToIdList(dlyorders), CurrentUser.GetCurrentUserId()));
                    result.details = dtTemp.Select("1 = 1");
                }
                return result;
            }
        }

        /// <summary>
        /// Loads inspection lines from DlyCheck so that they can be pulled into a bill. Each line
        /// is paired with its order line in BakDlyOrder through SourceDlyorder2. Qty and ToQty come
        /// from the inspection line. Unit, prices, totals and taxes come from the order line, which
        /// also supplies OrderQty and OrderDisCount.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public RetBillData LoadBillQMCheckData(string billDate, string vchcodes, string dlyorders, bool dlyfilter)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData result = new RetBillData();
                // Differs from LoadOtherBillData in how the warehouse is chosen. Even a warehouse
                // set on the inspection line is kept only if GetHasOneKright returns 1 for the
                // user, and is blanked otherwise. Discount comes from the inspection line when its
                // Mode is '让步接收', and from the order line in all other cases.
                string sql = @"Select ndx.VchCode As SourceVchcode2, ndx.VchType As SourceVchtype2, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId,
                               IsNull(ndx.ProjectId, '') as ProjectId, IsNull(ndx.EtypeId, '') as EtypeId,
                               IsNull(b.FullName, '') as bFullName,
                               IsNull(e.FullName, '') as eFullName,
                               IsNull(de.FullName, '') as dFullName,
                               IsNull(k.UserCode, '') as kUserCode,
                               IsNull(k.FullName, '') as kFullName,
                               ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                               IsNull(ndx.UserDefined01, '') as UserDefined01,
                               IsNull(ndx.UserDefined02, '') as UserDefined02,
                               IsNull(ndx.UserDefined03, '') as UserDefined03,
                               IsNull(ndx.UserDefined04, '') as UserDefined04,
                               IsNull(ndx.UserDefined05, '') as UserDefined05,
                               IsNull(ndx.UserDefined06, '') as UserDefined06,
                               IsNull(ndx.UserDefined07, '') as UserDefined07,
                               IsNull(ndx.UserDefined08, '') as UserDefined08,
                               IsNull(ndx.UserDefined09, '') as UserDefined09,
                               IsNull(ndx.UserDefined10, '') as UserDefined10,
                               IsNull(ndx.UserDefined11, '') as UserDefined11,
                               IsNull(ndx.UserDefined12, '') as UserDefined12,
                               IsNull(ndx.UserDefined13, '') as UserDefined13,
                               IsNull(ndx.UserDefined14, 0) as UserDefined14,
                               IsNull(ndx.UserDefined15, 0) as UserDefined15,
                               IsNull(ndx.UserDefined16, 0) as UserDefined16,
                               IsNull(ndx.Summary, '') as Summary,
                               p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, p.bBlockNo as ManageBlockNo,
                               p.bCustom1 as ManageCustom1,
                               p.bCustom2 as ManageCustom2,
                               p.bCustom3 as ManageCustom3,
                               p.bCustom4 as ManageCustom4,
                               p.ManSerialNum as ManageSerialNo,
                               IsNull(d.PtypeId, '') as PtypeId,
                               Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                               Then IsNull(p.KtypeId, '') Else '' End Else Case When dbo.GetHasOneKright('{2}',IsNull(d.KtypeId, '')) = 1 
		                       Then IsNull(d.KtypeId, '') Else '' End End as ktypeId,
                               Case When p.bCustom1 = 1 Then IsNull(d.UserDefined01, '') Else Cast('' as nVarchar) End as FtypeId,
                               Case When p.bCustom2 = 1 Then IsNull(d.UserDefined02, '') Else Cast('' as nVarchar) End as StypeId,
                               Case When p.bCustom3 = 1 Then IsNull(d.Custom3, '') Else Cast('' as nVarchar) End as c3typeid,
                               Case When p.bCustom4 = 1 Then IsNull(d.Custom4, '') Else Cast('' as nVarchar) End as c4typeid,
                               IsNull(p.UserCode, '') as pUserCode, 
                               IsNull(p.FullName, '') as pFullName, 
                               IsNull(p.Name, '') as pname, 
                               IsNull(p.NamePy, '') as pnamepy, 
                               IsNull(p.Area, '') as parea, 
                               IsNull(p.SafeDayCount, '') as psafedaycount, 
                               p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, 
                               IsNull(p.UnitOther, '') as punitother, 
                               IsNull(p.Unit1, '') as BillUnit, 
							   IsNull(p.Unit1, '') as BaseUnit,
                               IsNull(p.Unit2, '') as BillUnitFZ,IsNull(p.Unit3, '') as BillUnitFZ2, 
                               IsNull(p.Standard, '') as Standard, 
                               IsNull(p.Type, '') as Type, 
                               dbo.fn_GetBarCode(p.typeid, BakDlyOrder.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                               IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                               dbo.fn_GetRetailPrice(p.typeid,BakDlyOrder.unit) as RetailPrice, 
                               IsNull(d.Comment, '') as Comment,
                               IsNull(c1.FullName, '') as ct1fullname,
                               IsNull(c2.FullName, '') as ct2fullname,
                               br.fullname AS pbrandtypename,
                               BakDlyOrder.Unit, Case When d.Mode = '让步接收' Then d.DisCount Else BakDlyOrder.Discount End As Discount, d.DlyOrder As SourceDlyorder2, BakDlyOrder.QtyOther, d.Qty, d.ToQty,
                               BakDlyOrder.Price, BakDlyOrder.Total, BakDlyOrder.DisCountPrice, BakDlyOrder.DisCountTotal, BakDlyOrder.Tax, BakDlyOrder.TaxPrice,
                               BakDlyOrder.TaxTotal, BakDlyOrder.Tax_Total, BakDlyOrder.Qty As OrderQty, BakDlyOrder.DisCount As OrderDisCount,
                               Case When p.bBlockNo = 1 Then IsNull(d.BlockNo, '') Else Cast('' as nVarchar) End as BlockNo,
                               Case When p.bBlockNo = 1 Then IsNull(d.ProDate, '') Else Cast('' as nVarchar) End as ProDate,
                               Case When p.bBlockNo = 1 Then IsNull(d.ProduceDate, '') Else Cast('' as nVarchar) End as ProduceDate,
                               IsNull(d.FreeDom01, '') as FreeDom01,
                               IsNull(d.FreeDom02, '') as FreeDom02,
                               IsNull(d.FreeDom03, '') as FreeDom03,
                               IsNull(d.FreeDom04, '') as FreeDom04,
                               IsNull(d.FreeDom05, '') as FreeDom05,
                               IsNull(d.FreeDom06, '') as FreeDom06,
                               IsNull(d.FreeDom07, '') as FreeDom07,
                               IsNull(d.FreeDom08, '') as FreeDom08,
                               IsNull(d.FreeDom09, '') as FreeDom09,
                               IsNull(d.FreeDom10, '') as FreeDom10,
                               d.FreeDom11, d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16, d.FreeDomDateDif,
                               BakDlyOrder.Vchtype As OrderVchtype, BakDlyOrder.Vchcode As OrderVchcode, BakDlyOrder.Dlyorder As OrderDlyorder,
                               ndx.VchCode As RealSourceVchcode, ndx.Vchtype As RealSourceVchtype, BakDlyOrder.BtypeOtherCode, d.Dlyorder As SerialGuid,
                               BakDlyOrder.DetailSign
                               From DlyCheck d
                               Left Join DlyNdxCheck ndx On d.VchCode = ndx.VchCode
                               Left Join BakDlyOrder On BakDlyOrder.Dlyorder = d.SourceDlyorder2
                               Left Join Btype b On ndx.BtypeId = b.TypeId
                               Left Join Employee e On ndx.EtypeId = e.TypeId
                               Left Join DepartMent de On ndx.ProjectId = de.TypeId 
                               Left Join Ptype p On d.PtypeId = p.TypeId 
                               Left Join Stock k On Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                               Then IsNull(p.KtypeId, '') Else '' End Else Case When dbo.GetHasOneKright('{2}',IsNull(d.KtypeId, '')) = 1 
		                       Then IsNull(d.KtypeId, '') Else '' End End = k.TypeId
                               Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId
                               Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId
                               Left Join BrandType br On p.BrandTypeId = br.TypeId
                               Left Join Mtype m on ndx.MtypeId = m.TypeId
                               Where d.VchCode in ({0})";
                // The dlyorders list narrows the rows only when dlyfilter is true. When it is
                // false, every inspection line of the listed vchcodes is considered.
                if (dlyfilter)
                    sql += " and d.SourceDlyOrder in ({1}) ";
                // Leaves out lines with Mode '拒收' and lines whose quantity is already used up. Abs
                // keeps the test working for negative quantities. For example, a line with Qty 10
                // and ToQty 4 is kept, and a line with Qty 10 and ToQty 10 is dropped.
                sql += " and d.Mode <> '拒收' And Abs(d.ToQty) < Abs(d.Qty) Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";
                // Placeholder {1} is still filled when dlyfilter is false, but the SQL then has no
                // {1} for it to go into.
                DataTable dtTemp = dbHelper.ExecuteSQL(string.Format(sql, ToIdList(vchcodes), ToIdList(dlyorders), CurrentUser.GetCurrentUserId()));
                // Select with no filter returns every row.
                result.details = dtTemp.Select();
                return result;
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // These parameters must all be on dbHelper before P_Jxc_GetBillTemplateList runs,
                // because the factory is built on this same helper. @PageTotal is added as an
                // input-output parameter with an initial value of 0.
                dbHelper.AddParameter("@lMode", 1);
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@szPtypeId", "");
                dbHelper.AddParameter("@szComment", "");
                dbHelper.AddParameter("@Custom1", "");
                dbHelper.AddParameter("@Custom2", "");
                dbHelper.AddParameter("@Custom3", tempId);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);
                dbHelper.AddParameter("@PageIndex", 0);
                dbHelper.AddInputOutputParameter("@PageTotal", 0);
                BillProcFactory bpFactory = new BillProcFactory(dbHelper);
                DataTable dtTemp = bpFactory.P_Jxc_GetBillTemplateList();
                // Passes the condition "no rows" to CheckError, with a message saying that the
                // template has no details and may have been deleted by another user.
                CommonFunc.CheckError(dtTemp.Rows.Count <= 0, "您选择的模板无明细，请检查是否被其他用户删除。");

                // The loop below writes freedom01 to freedom16 into every row, so the columns are
                // prepared on dtTemp before it starts.
                CommonFunc.CreateColumn(dtTemp, "discount", typeof(decimal));
                CommonFunc.CreateColumn(dtTemp, "price", typeof(decimal));
                CommonFunc.CreateAllFreeDomColumn(dtTemp);

                // The procedure names depend only on vchtype, so they are looked up once and
                // reused for every row.
                string procNames = GetBillFreeDomProcName(dbHelper, vchtype);
                TBillFreeDomParam FBillFreeDomParam;
                TBillFreeDomInfo FBillFreeDomInfo;
                // A new parameter object is built for each row. Only PtypeId changes between rows.
                foreach (DataRow dr in dtTemp.Rows)
                {
                    FBillFreeDomParam = new TBillFreeDomParam();
                    FBillFreeDomParam.VchType = vchtype;
                    FBillFreeDomParam.ProcNames = procNames;
                    FBillFreeDomParam.BillDate = billData;
                    FBillFreeDomParam.BtypeId = btypeId;
                    FBillFreeDomParam.KtypeId = ktypeId;
                    FBillFreeDomParam.PtypeId = dr["ptypeid"].ToString();
                    FBillFreeDomParam.Custom1 = "";
                    FBillFreeDomParam.Custom2 = "";
                    FBillFreeDomParam.Custom3 = "";
                    FBillFreeDomParam.Custom4 = "";
                    FBillFreeDomParam.BlockNo = "";
                    FBillFreeDomParam.ProDate = "";
                    // Custom fields, batch and production date are passed empty, and BillUnit is
                    // fixed at 1. The computed values therefore reflect the product and the header
                    // data, not any per-line choice.
                    FBillFreeDomParam.BillUnit = 1;
                    // The lookup uses the same open dbHelper as the template query.
                    FBillFreeDomInfo = BillFunc.GetBillFreeDom(dbHelper, FBillFreeDomParam);

                    // Copies the sixteen values into the row, overwriting any value the template
                    // carried for those columns.
                    dr["freedom01"] = FBillFreeDomInfo.FreeDom01;
                    dr["freedom02"] = FBillFreeDomInfo.FreeDom02;
                    dr["freedom03"] = FBillFreeDomInfo.FreeDom03;
                    dr["freedom04"] = FBillFreeDomInfo.FreeDom04;
                    dr["freedom05"] = FBillFreeDomInfo.FreeDom05;
                    dr["freedom06"] = FBillFreeDomInfo.FreeDom06;
                    dr["freedom07"] = FBillFreeDomInfo.FreeDom07;
                    dr["freedom08"] = FBillFreeDomInfo.FreeDom08;
                    dr["freedom09"] = FBillFreeDomInfo.FreeDom09;
                    dr["freedom10"] = FBillFreeDomInfo.FreeDom10;
                    dr["freedom11"] = FBillFreeDomInfo.FreeDom11;
                    dr["freedom12"] = FBillFreeDomInfo.FreeDom12;
                    dr["freedom13"] = FBillFreeDomInfo.FreeDom13;
                    dr["freedom14"] = FBillFreeDomInfo.FreeDom14;
                    dr["freedom15"] = FBillFreeDomInfo.FreeDom15;
                    dr["freedom16"] = FBillFreeDomInfo.FreeDom16;
                }
                return dtTemp;
            }
        }

        /// <summary>
        /// Looks up the partner's settlement date for billdate, using the fixed bill type 34.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetBtypeGatheringDate(string btypeId, string billdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return BillFunc.GetBtypeArApDate(dbHelper, 34, btypeId, billdate);
            }
        }

        /// <summary>
        /// Passes the fixed types 6 and 34 to CompareVchFormat and returns its result. No database
        /// helper is opened here.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CompareVchFormat()
        {
            return BillFunc.CompareVchFormat(6, 34);
        }

        /// <summary>
        /// Forwards the three values to BillProcFactory.CheckBeforeInvoice without opening a helper
        /// of its own.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            BillProcFactory.CheckBeforeInvoice(vchtype, vchcode, mode);
        }

        /// <summary>
        /// Turns a comma-separated list into a list of numbers to use in a SQL IN clause. Each item
        /// has its spaces and single quotes trimmed. Items that do not parse as a long are dropped.
        /// For example, " 5, '7' ,a" gives "5,7".
        /// </summary>
        private static string ToIdList(string ids)
        {
            List<string> list = new List<string>();
            if (!string.IsNullOrEmpty(ids))
            {
                foreach (string item in ids.Split(','))
                {
                    long id;
                    // Re-emitting id.ToString() means that only digits and an optional minus sign
                    // from a parsed long reach the SQL text. For example, "007" becomes "7".
                    if (long.TryParse(item.Trim().Trim('\''), out id))
                        list.Add(id.ToString());
                }
            }
            // An empty result returns NULL rather than an empty string. IN (NULL) matches no rows,
            // while IN () would be a SQL syntax error.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "NULL";
        }
    }
}
