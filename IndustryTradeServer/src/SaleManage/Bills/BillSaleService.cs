/*
 * Serves the sale bill. Loading a saved bill splits its rows into details and two footer sets.
 * Navigation lists the bills this one came from and the bills made from it. Build data prefills a
 * new bill of another type from a source sale, and other-bill data pulls order detail rows by id
 * lists. Two checks compare a settlement unit's current receivables with its receivable limit.
 * Most web methods open their own DbHelper in a using block, while the two overrides work on the
 * helper passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using CommonServer;
using CommonServer.Bills;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Bills
{
    public class BillSaleService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// After the base load, rows with usedtype 1 become the details. Footer rows with usedtype
        /// 2 and 6 are taken from listData when the bill is a draft (draft = 1) and from otherData
        /// otherwise.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retData.openBill)
            {
                retData.details = retData.listData.Select("usedtype = 1");
                // Reads row 0 of the header table, so an opened bill needs at least one header row
                // here.
                if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) != 1)
                {
                    retData.detailsfoot = retData.otherData.Select("usedtype = 2");
                    retData.detailsfoot2 = retData.otherData.Select("usedtype = 6");
                }
                else
                {
                    retData.detailsfoot = retData.listData.Select("usedtype = 2");
                    retData.detailsfoot2 = retData.listData.Select("usedtype = 6");
                }
            }
            return retData;
        }

        /// <summary>
        /// Replaces the base's PrevBill and NextBill with two queries keyed on this bill's code and
        /// type. Each query's Group By folds rows that show up in more than one union branch into
        /// one.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Previous bills are the order headers (DlyNdxOrder) and bill headers (DlyNdx) that
            // some DlySale row of this bill names as its source. All of them get BillType 0.
            string prevBillSQL = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                                Select Vchcode, Vchtype, Number From DlyNdxOrder
                                Where exists(Select 1 From DlySale Where SourceVchcode = DlyNdxOrder.Vchcode and SourceVchtype = DlyNdxOrder.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                                Union All
                                Select Vchcode, Vchtype, Number From DlyNdx
                                Where exists(Select 1 From DlySale Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // Runs with the two parameters just added to this helper.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(prevBillSQL);
            // Next bills come from four sources: bills whose DlySale rows name this bill as
            // source, invoices built from it (BillType = InvoiceType), settlement bills linked
            // through ARSettles of another voucher type (BillType = CancelType), and bills whose
            // DlyStock rows name it as source.
            string nextBillSQL = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlySale Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.InvoiceType as BillType
                        From T_Jxc_InvoiceDlyNdx n Inner Join T_Jxc_InvoiceDly d On n.Vchcode = d.Vchcode 
                        Where d.SourceVchtype = @Vchtype and d.SourceVchcode = @Vchcode
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                        From DlyNdx n Inner Join ARSettles ar On n.Vchcode = ar.SettleVchcode and n.Vchtype = ar.SettleVchtype
                        Where ar.Vchcode = @Vchcode and ar.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // Clears the parameter list so the second query starts fresh instead of getting a
            // second @Vchcode and @Vchtype added to the same command.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(nextBillSQL);
        }

        [WebMethod]
        [NeedSyncProxy]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, int cMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();
                retData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable details = new DataTable();
                // Only five target types have a build procedure. Any other dvchtype keeps the
                // empty table, so details becomes an empty array. cMode matters only for the
                // invoice case.
                switch (dvchtype)
                {
                    case (int)VchType.BillSaleBack:
                        details = BillProcFactory.P_BuildBill_BillSaleToBillSaleBack(sourcevchvode);
                        break;
                    case (int)VchType.BillSaleInvoice:
                        details = BillProcFactory.P_BuildBill_ToBillSaleInvoice(cMode, sourcevchvode);
                        break;
                    case (int)VchType.BillGathering:
                        details = BillProcFactory.P_BuildBill_BillSaleToBillGathering(sourcevchvode);
                        break;
                    case (int)VchType.BillFactStockInLib:
                        details = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);
                        break;
                    case (int)VchType.BillFactStockOutLib:
                        details = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                        break;
                }
                // The always-true filter returns every row of the table as a DataRow array.
                retData.details = details.Select(" 1 = 1 ");
                dbHelper.AddParameter("@VchCode", sourcevchvode);
                dbHelper.AddParameter("@VchType", sourcevchtype);
                // Runs P_Xiwa_JxcLoadOther with the source code and type. Its usedtype 2 rows
                // become the footer.
                retData.otherData = dbHelper.ExecuteProcedure("P_Xiwa_JxcLoadOther");
                retData.detailsfoot = retData.otherData.Select("usedtype = 2");
                // Returns the source bill's serial numbers, leaving out any serial number already
                // on a DlySale row with VchType 45 and Draft 2. Such a row counts when it names
                // the same source line (SourceDlyOrder) and carries the same SN in DlySN.
                string serialSQL = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                       not exists(Select 1 From DlySale detail Where VchType = 45 and Draft = 2 and SourceDlyOrder = d.DlyOrder and 
					                                    exists(Select 1 From DlySN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                dbHelper.AddParameter("@VchType", sourcevchtype);
                dbHelper.AddParameter("@VchCode", sourcevchvode);
                // Every serial row is returned as a DataRow array.
                retData.serialdata = dbHelper.ExecuteSQL(serialSQL).Select("1 = 1");
                return retData;
            }
        }

        [WebMethod]
        public RetBillData LoadOtherBillData(string billDate, string vchcodes, string dlyorders)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();
                // {0} takes the voucher codes and {1} the line numbers. {2} takes the current user
                // id, which GetHasOneKright uses to pick a warehouse: the line's own KtypeId if
                // set, else the product's default warehouse if the user holds that right, else an
                // empty one. Custom and block number fields are blanked unless the product's
                // matching flag is 1.
                string ndxSQL = @"Select ndx.Vchtype, ndx.VchCode, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId, 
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
                                Cast(d.DlyOrder as nVarchar) as SerialGuid,
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
                                br.fullname AS pbrandtypename,
                                IsNull(d.Comment, '') as Comment, 
                                d.Unit, d.DisCount, d.DlyOrder, d.QtyOther, d.Qty, d.ToQty + d.IniToQty As ToQty, 
                                d.Price, d.Total, d.DisCountPrice, d.DisCountTotal, d.Tax, d.TaxPrice, 
                                d.TaxTotal, d.Tax_Total, 
                                Case When p.bBlockNo = 1 Then IsNull(d.BlockNo, '') Else '' End as BlockNo, 
                                Case When p.bBlockNo = 1 Then IsNull(d.ProDate, '') Else '' End as ProDate, 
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
                                0 as loadptypeprice, d.BtypeOtherCode, d.PriceTraceSign, d.DetailSign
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
                // Both lists are reduced to comma-separated integers before they go into the SQL
                // text.
                string safeVchcodes = string.IsNullOrEmpty(vchcodes) ? string.Empty : ToNumberList(vchcodes);
                string safeDlyorders = string.IsNullOrEmpty(dlyorders) ? string.Empty : ToNumberList(dlyorders);
                // If either list ends up empty, for example vchcodes "x", details is null and no
                // query runs.
                if (string.IsNullOrEmpty(safeVchcodes) || string.IsNullOrEmpty(safeDlyorders))
                    retData.details = null;
                else
                {
                    // Fills the three placeholders and returns every row as a DataRow array.
                    DataTable details = dbHelper.ExecuteSQL(string.Format(ndxSQL, safeVchcodes, safeDlyorders, CurrentUser.GetCurrentUserId()));
                    retData.details = details.Select("1 = 1");
                }
                return retData;
            }
        }

        /// <summary>
        /// Same reduction as the commission bill service. Example: "'5', 9 ,abc" gives "5,9".
        /// </summary>
        private static string ToNumberList(string values)
        {
            List<string> items = new List<string>();
            foreach (string item in values.Split(','))
            {
                long number;
                if (long.TryParse(item.Trim().Trim('\''), out number))
                    items.Add(number.ToString());
            }
            return string.Join(",", items.ToArray());
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetBtypeRpDate(string btypeId, string billdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return BillFunc.GetBtypeArApDate(dbHelper, (int)VchType.BillSale, btypeId, billdate);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetBtypeSettleARAP(string settleBtypeId, string arapSQL)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retData = new HashObject();
                string btypeFullName = BaseLocalData.GetBctypeFullName(settleBtypeId);
                dbHelper.AddParameter("@BtypeId", settleBtypeId);
                string typeSQL = "Select ArLimit From BType Where TypeId = @BtypeId";
                double arLimit = AppUtils.ToDouble(dbHelper.ExecuteScalerSQL(typeSQL));
                double artotal = BillFunc.GetBtypeCurrentARAP(dbHelper, settleBtypeId, arapSQL);               
                // Example: limit 1000 and total 1200 gives retcode -1 and the "exceeded" message.
                // Total 1000 gives the "reached" message, and total 900 gives no retcode.
                if (arLimit != 0 && artotal >= arLimit)
                {
                    retData["retcode"] = -1;
                    if (artotal == arLimit)
                    {
                        // The amounts are shown only when the user may view cost for the sale bill
                        // function and also holds right KEY0215. Otherwise the message names only
                        // the unit.
                        if(!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)VchType.BillSale)) || !CommonFunc.GetLimit((int)KeyType.KEY0215))
                            retData["errmessage"] = string.Format("当前结算单位({0})的应收账款已达到应收上限。", btypeFullName);
                        else
                            retData["errmessage"] = string.Format("当前结算单位({0})的应收账款[{1}]已达到应收上限[{2}]。", btypeFullName, artotal, arLimit);
                    }
                    else
                    {
                        if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)VchType.BillSale)) || !CommonFunc.GetLimit((int)KeyType.KEY0215))
                            retData["errmessage"] = string.Format("当前结算单位({0})的应收账款已超过应收上限。", btypeFullName);
                        else
                            retData["errmessage"] = string.Format("当前结算单位({0})的应收账款[{1}]已超过应收上限[{2}]。", btypeFullName, artotal, arLimit);
                    } 
                }
                // Set on every path, so callers get the total even when no limit is hit.
                retData["artotal"] = artotal;
                return retData;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string settleBtypeId, string billdate, string arapSQL)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retData = new HashObject();
                // Computed before the limit query, so the date comes back alongside the limit
                // result.
                string rpDate = BillFunc.GetBtypeArApDate(dbHelper, (int)VchType.BillSale, btypeId, billdate);
                string btypeFullName = BaseLocalData.GetBctypeFullName(settleBtypeId);
                dbHelper.AddParameter("@BtypeId", settleBtypeId);
                string typeSQL = "Select ArLimit From BType Where TypeId = @BtypeId";
                double arLimit = AppUtils.ToDouble(dbHelper.ExecuteScalerSQL(typeSQL));
                double artotal = BillFunc.GetBtypeCurrentARAP(dbHelper, settleBtypeId, arapSQL);
                if (arLimit != 0 && artotal >= arLimit)
                {
                    retData["retcode"] = -1;
                    if (artotal == arLimit)
                    {
                        if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)VchType.BillSale)) || !CommonFunc.GetLimit((int)KeyType.KEY0215))
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款已达到应收上限。", btypeFullName);
                        else
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款[{1}]已达到应收上限[{2}]。", btypeFullName, artotal, arLimit);
                    }
                    else
                    {
                        if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)VchType.BillSale)) || !CommonFunc.GetLimit((int)KeyType.KEY0215))
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款已超过应收上限。", btypeFullName);
                        else
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款[{1}]已超过应收上限[{2}]。", btypeFullName, artotal, arLimit);
                    }
                }
                retData["artotal"] = artotal;
                // Set on every path, like artotal.
                retData["gatheringdate"] = rpDate;
                return retData;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Parameters go on in the order P_Jxc_GetBillTemplateList reads them. The template
                // id travels as @Custom3, paging is off with a page size of 50, and @PageTotal is
                // an input-output parameter.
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
                BillProcFactory factory = new BillProcFactory(dbHelper);
                DataTable retable = factory.P_Jxc_GetBillTemplateList();

                // Hands CommonFunc the condition that the template returned no rows, together with
                // a message that the template has no detail lines and may have been deleted by
                // another user.
                CommonFunc.CheckError(retable.Rows.Count <= 0, "您选择的模板无明细，请检查是否被其他用户删除。");

                // Adds discount, price and isfromqtyorbtype columns, then every freedom column,
                // before the loop writes to freedom01 to freedom16.
                CommonFunc.CreateColumn(retable, "discount", typeof(decimal));
                CommonFunc.CreateColumn(retable, "price", typeof(decimal));
                CommonFunc.CreateColumn(retable, "isfromqtyorbtype", typeof(bool));

                CommonFunc.CreateAllFreeDomColumn(retable);

                //处理自定义属性
                string billFreeDomProcName = GetBillFreeDomProcName(dbHelper, vchtype);
                // Each line uses the procedure name looked up once above, this line's ptypeid, and
                // empty custom, block number and production date values.
                foreach (DataRow row in retable.Rows)
                {
                    //处理自定义属性
                    TBillFreeDomParam billFreeDomParam = new TBillFreeDomParam();
                    billFreeDomParam.VchType = vchtype;
                    billFreeDomParam.ProcNames = billFreeDomProcName;
                    billFreeDomParam.BillDate = billData;
                    billFreeDomParam.BtypeId = btypeId;
                    billFreeDomParam.KtypeId = ktypeId;
                    billFreeDomParam.PtypeId = row["ptypeid"].ToString();
                    billFreeDomParam.Custom1 = "";
                    billFreeDomParam.Custom2 = "";
                    billFreeDomParam.Custom3 = "";
                    billFreeDomParam.Custom4 = "";
                    billFreeDomParam.BlockNo = "";
                    billFreeDomParam.ProDate = "";
                    // The first unit is used for every line.
                    billFreeDomParam.BillUnit = 1;
                    // The returned values are copied one-for-one into freedom01 to freedom16 of
                    // the same row.
                    TBillFreeDomInfo billFreeDom = BillFunc.GetBillFreeDom(dbHelper, billFreeDomParam);
                    row["freedom01"] = billFreeDom.FreeDom01;
                    row["freedom02"] = billFreeDom.FreeDom02;
                    row["freedom03"] = billFreeDom.FreeDom03;
                    row["freedom04"] = billFreeDom.FreeDom04;
                    row["freedom05"] = billFreeDom.FreeDom05;
                    row["freedom06"] = billFreeDom.FreeDom06;
                    row["freedom07"] = billFreeDom.FreeDom07;
                    row["freedom08"] = billFreeDom.FreeDom08;
                    row["freedom09"] = billFreeDom.FreeDom09;
                    row["freedom10"] = billFreeDom.FreeDom10;
                    row["freedom11"] = billFreeDom.FreeDom11;
                    row["freedom12"] = billFreeDom.FreeDom12;
                    row["freedom13"] = billFreeDom.FreeDom13;
                    row["freedom14"] = billFreeDom.FreeDom14;
                    row["freedom15"] = billFreeDom.FreeDom15;
                    row["freedom16"] = billFreeDom.FreeDom16;
                }
                return retable;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CompareVchFormat()
        {
            // Compares the voucher format of the sale return bill with that of the sale bill; the
            // answer comes from BillFunc.
            return BillFunc.CompareVchFormat((int)VchType.BillSaleBack, (int)VchType.BillSale);
        }

        /// <summary>
        /// 通过vchcode,vchtype检查是否已经开票
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <param name="mode"></param>
        [WebMethod]
        [NeedSyncProxy]
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            // All three values are passed through unchanged; the check and its outcome come from
            // BillProcFactory.
            BillProcFactory.CheckBeforeInvoice(vchtype, vchcode, mode);
        }
    }
}
