/*
 * Serves a sales commission bill through web methods built on the shared bill service. Opening a
 * bill keeps only the detail rows whose usedtype is 1. The prev/next view gets two lists: source
 * documents that this bill's DlyOther lines point to, and documents whose DlySale, DlyOther or
 * DlyStock lines name this bill as their source. LoadOtherBillData pulls chosen detail lines of
 * other order documents by comma-separated id lists. GetBtypeRaRpDateLimit compares a customer's
 * current receivables with its limit, and LoadBuildData produces the detail rows for a bill
 * derived from a source bill. Each web method opens its own database helper in a using block, so
 * the connection is released when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Bills
{
    /// <summary>
    /// 销售佣金单。
    /// </summary>
    public class BillCommissionService : BillParentService
    {
        #region 系统方法
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The base class loads the bill first. Only when openBill is set are the details replaced
        /// by the listData rows matching usedtype = 1; otherwise details stay as the base class
        /// left them.
        /// </summary>
        protected override RetBillData LoadBillData(Galbenia.Web.Script.DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retBillData.openBill)
                retBillData.details = retBillData.listData.Select("usedtype = 1");
            return retBillData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base call runs first, and both PrevBill and NextBill are then overwritten with
            // the two queries below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Source documents come from both the order index (DlyNdxOrder) and the posted index
            // (DlyNdx), matched on the SourceVchcode/SourceVchtype of this bill's DlyOther lines.
            // Group By folds duplicates when several detail lines point to the same source, and
            // BillType is always 0.
            string defSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                                Select Vchcode, Vchtype, Number From DlyNdxOrder
                                Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdxOrder.Vchcode and SourceVchtype = DlyNdxOrder.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                                Union All
                                Select Vchcode, Vchtype, Number From DlyNdx
                                Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(defSql);

            // Downstream documents are DlyNdx rows that have a DlySale, DlyOther or DlyStock line
            // naming this bill as its source. Inside each exists, the index row is matched on
            // Vchcode alone.
            defSql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlySale Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyOther Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // The command still holds @Vchcode and @Vchtype from the first query, so they are
            // cleared before being added again rather than added as a second pair with the same
            // names.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(defSql);
        }
        #endregion

        #region 加载其他单据资料，销售[SourceVchtype=21]
        [WebMethod]
        public RetBillData LoadOtherBillData(string vchcodes, string dlyorders)
        {
            // Returns detail lines from BakDlyOrder, joined to their order header and lookup
            // tables, limited to the given document codes and line ids. Both inputs are
            // comma-separated numbers. When either list yields no usable number, details is set to
            // null rather than to an empty array.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                // Warehouse rule: when a line has no KtypeId, the product's default warehouse is
                // used only if dbo.GetHasOneKright(@UserId, ...) returns 1; otherwise it is blank.
                // The same expression drives the Stock join, so kUserCode and kFullName follow the
                // chosen warehouse. Custom fields are blanked unless the product's matching
                // bCustom flag is 1, and batch number and production date unless bBlockNo is 1.
                // ToQty adds ToQty and IniToQty. {0} and {1} receive the numeric id lists.
                string dSql = @"Select ndx.VchCode, ndx.VchType, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId, 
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
                                Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright(@UserId,IsNull(p.KtypeId, '')) = 1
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
                                br.fullname AS pbrandtypename,
                                Cast(d.DlyOrder as nVarchar) as SerialGuid,
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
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
                                d.BtypeOtherCode, d.PriceTraceSign, d.DetailSign
                                From BakDlyOrder d 
                                Left Join DlyNdxOrder ndx On d.VchCode = ndx.VchCode 
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Ptype p On d.PtypeId = p.TypeId 
                                Left Join Stock k On Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright(@UserId,IsNull(p.KtypeId, '')) = 1
                                Then IsNull(p.KtypeId, '') Else '' End Else IsNull(d.KtypeId, '') End = k.TypeId
                                Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where d.VchCode in ({0}) and d.DlyOrder in ({1}) 
                                Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";
                // Example: vchcodes " 12,abc,7" becomes "12,7". A value with no number in it, such
                // as "x", gives "", which takes the null-details branch below.
                string vchcodeList = string.IsNullOrEmpty(vchcodes) ? "" : ToIdList(vchcodes);
                string dlyorderList = string.IsNullOrEmpty(dlyorders) ? "" : ToIdList(dlyorders);
                if (string.IsNullOrEmpty(vchcodeList) || string.IsNullOrEmpty(dlyorderList))
                    retBillData.details = null;
                else
                {
                    // @UserId is referenced only by the warehouse expressions. Select("1 = 1")
                    // returns every row of the result as a DataRow array.
                    dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                    retBillData.details = dbHelper.ExecuteSQL(string.Format(dSql, vchcodeList, dlyorderList)).Select("1 = 1");
                }
                return retBillData;
            }
        }

        /// <summary>
        /// Splits on commas, trims each piece and keeps only pieces that parse as a long under the
        /// invariant culture, re-formatting each one. For example " 5,abc,-3, 0010" gives
        /// "5,-3,10". An empty string splits into a single empty piece that fails to parse, so it
        /// gives "". Because each kept piece is a formatted long, the joined text contains only
        /// digits, minus signs and commas when it is placed into the IN lists.
        /// </summary>
        private static string ToIdList(string ids)
        {
            List<string> result = new List<string>();
            foreach (string item in ids.Split(','))
            {
                long value;
                if (long.TryParse(item.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    result.Add(value.ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", result.ToArray());
        }
        #endregion

        #region 获取客户应收账款的期限天数对比情况
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string arapSQL)
        {
            // The customer's ArLimit is read from BType, and the current receivable comes from
            // BillFunc.GetBtypeCurrentARAP using the caller's arapSQL. An ArLimit of 0 skips the
            // comparison entirely.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retValue = new HashObject();

                string btypeName = BaseLocalData.GetBctypeFullName(btypeId);
                dbHelper.AddParameter("@BtypeId", btypeId);
                string defSql = "Select ArLimit From BType Where TypeId = @BtypeId";
                double arlimit = AppUtils.ToDouble(dbHelper.ExecuteScalerSQL(defSql));
                double artotal = BillFunc.GetBtypeCurrentARAP(dbHelper, btypeId, arapSQL);
                // Example: with a limit of 5000, a total of 5000 gives retcode -1 with the
                // "reached" message, and 6200 gives the "exceeded" message. A total of 4000 leaves
                // retcode and errmessage unset.
                if (arlimit != 0 && artotal >= arlimit)
                {
                    retValue["retcode"] = -1;
                    if (artotal == arlimit)
                    {
                        // The amounts appear in the message only when both CheckViewCost for
                        // function number GetBillFunctionNo(11) and GetLimit(1948) pass. Otherwise
                        // the message names the customer only.
                        if(!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(11))
                           || !CommonFunc.GetLimit(1948))
                            retValue["errmessage"] = string.Format("当前客户({0})的应收账款已达到应收上限。", btypeName);
                        else
                            retValue["errmessage"] = string.Format("当前客户({0})的应收账款[{1}]已达到应收上限[{2}]。", btypeName, artotal, arlimit);
                    }
                    else
                    {
                        if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(11))
                           || !CommonFunc.GetLimit(1948))
                            retValue["errmessage"] = string.Format("当前客户({0})的应收账款已超过应收上限。", btypeName);
                        else
                            retValue["errmessage"] = string.Format("当前客户({0})的应收账款[{1}]已超过应收上限[{2}]。", btypeName, artotal, arlimit);
                    }
                }
                // artotal is set on every path, so a caller can read the current receivable even
                // when no retcode was set.
                retValue["artotal"] = artotal;
                return retValue;
            }
        }
        #endregion

        /// <summary>
        /// 加载生成的单据资料
        /// </summary>
        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            // The header comes from LoadBuildNdxData on the source bill. The detail builder is
            // chosen by dvchtype: 26 and 47 each have their own procedure, and any other value
            // uses the commission-back procedure. serialdata is filled only in that last branch.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                // This empty table is replaced in every branch below.
                DataTable dt = new DataTable();
                if (dvchtype == 26)
                    dt = BillProcFactory.P_BuildBill_CommissionToCommissionJS(sourcevchvode);
                else if (dvchtype == 47)
                    dt = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                else
                {
                    dt = BillProcFactory.P_BuildBill_BillCommissionToBillCommissionBack(sourcevchvode);

                    // Returns the serial numbers on the source bill's lines, but leaves out an SN
                    // when a DlyOther line with VchType 30 and Draft 2, sourced from the same line
                    // (SourceDlyOrder), already carries that SN. As a result, serials already
                    // taken onto such a line are not offered again.
                    string defSql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                       not exists(Select 1 From DlyOther detail Where VchType = 30 and Draft = 2 and SourceDlyOrder = d.DlyOrder and 
				                                    exists(Select 1 From DlySN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";

                    dbHelper.AddParameter("@VchType", sourcevchtype);
                    dbHelper.AddParameter("@VchCode", sourcevchvode);
                    retBillData.serialdata = dbHelper.ExecuteSQL(defSql).Select("1 = 1");
                }
                // Select with an always-true filter hands back every built row as the details
                // array.
                retBillData.details = dt.Select(" 1 = 1 ");
                return retBillData;
            }
        }
    }
}
