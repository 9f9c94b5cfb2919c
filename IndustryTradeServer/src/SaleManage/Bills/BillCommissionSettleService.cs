/*
 * Backs the sales commission-settlement bill. Loading a saved bill splits its rows by usedtype
 * into main detail and two footer sets. The previous/next view lists source and follow-on
 * documents linked to the bill. Web methods fetch source lines from other-bill rows, a partner's
 * receivable balance and collection date, build-bill data, and a pre-invoice check. LoadBillData
 * and LoadPrevNextBillDetail use the DbHelper handed in by the base class, while the web methods
 * open their own in a using block. LoadOtherBillData puts only numbered parameter names produced
 * by AddInParameters into its IN lists, never the raw input text.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using CommonServer.Bills;

namespace IndustryTradeServer.SaleManage.Bills
{
    /// <summary>
    /// Extends BillParentService by overriding Initialize, LoadBillData and LoadPrevNextBillDetail,
    /// and adds web methods for the client page.
    /// </summary>
    public class BillCommissionSettleService : BillParentService
    {
        #region 关键字: 初始化

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region 关键字: 加载清单

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {

            // The base class fills ndxData, listData and otherData; the rows below are split out
            // only when the bill is actually opened (openBill).
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);

            if (retData.openBill)
            {
                // usedtype 1 marks main detail lines; DataTable.Select returns a DataRow[]
                // filtered from listData, not a new table.
                retData.details = retData.listData.Select("usedtype = 1");
                // Rows[0] needs at least one header row. The header's draft flag picks the footer
                // source: for draft 1 footers come from listData, for any other value (for example
                // 2) they come from otherData.
                if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) != 1)
                {
                    // usedtype 2 goes to detailsfoot and usedtype 6 to detailsfoot2; the same
                    // split is used in both branches.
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
       

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base fills retViewBill first; PrevBill and NextBill are then overwritten with
            // the queries below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Earlier documents are the DlyNdx headers named as SourceVchcode/SourceVchtype on
            // this bill's DlySale lines, with BillType fixed at 0. Group By collapses duplicates
            // when several lines share one source.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From DlySale Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql); //前推单据集

            // Later documents are the union of invoices whose detail lines cite this bill
            // (BillType = InvoiceType) and settlement documents linked through ARSettles (BillType
            // = CancelType). The settlement part excludes headers with this bill's own vchtype.
            // Union All plus Group By leaves one row per document.
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select n.Vchcode, n.Vchtype, n.Number, n.InvoiceType as BillType
                        From T_Jxc_InvoiceDlyNdx n Inner Join T_Jxc_InvoiceDly d On n.Vchcode = d.Vchcode 
                        Where d.SourceVchtype = @Vchtype and d.SourceVchcode = @Vchcode
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                        From DlyNdx n Inner Join ARSettles ar On n.Vchcode = ar.SettleVchcode and n.Vchtype = ar.SettleVchtype
                        Where ar.Vchcode = @Vchcode and ar.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // The first query's @Vchcode/@Vchtype are still on the shared command, so they are
            // cleared before the same two names are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// Takes comma-separated vchcodes and dlyorders and returns matching DlyOther lines with
        /// header, partner, stock and product details. Both lists filter independently, so vchcodes
        /// "5,6" with dlyorders "1,2" can return any of 5/1, 5/2, 6/1 and 6/2 that exist.
        /// </summary>
        [WebMethod]
        public RetBillData LoadOtherBillData(string vchcodes, string dlyorders)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();
                // Qty and the total columns are negated. ToQty sums DlySale vchtype 26 draft 2
                // lines sourced from each line, and BackQty sums DlyOther vchtype 30 draft 2
                // usedtype 1 lines. A unit of 0 or 1 is returned as 1. {0} and {1} receive
                // parameter names only.
                string sql = @"Select ndx.Vchcode, ndx.VchType, ndx.Number, ndx.BtypeId, Cast('' as nVarchar(25)) as SettleBtypeId, ndx.ProjectId, ndx.EtypeId, ndx.Summary, ndx.UserDefined01, ndx.UserDefined02, 
                                    ndx.UserDefined03, ndx.UserDefined04, ndx.UserDefined05, ndx.UserDefined06, ndx.UserDefined07, ndx.UserDefined08, ndx.UserDefined09, ndx.UserDefined10, 
									ndx.UserDefined11, ndx.UserDefined12, ndx.UserDefined13, ndx.UserDefined14, ndx.UserDefined15, ndx.UserDefined16, ds.PtypeId,
                                    ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(settle.FullName, '') as settlebfullname,
                                    IsNull(e.FullName, '') as eFullName,
                                    IsNull(de.FullName, '') as dFullName,
                                    IsNull(k.UserCode, '') as kUserCode,
                                    IsNull(k.FullName, '') as kFullName,
                                    IsNull(ds.UserDefined01, '') as FtypeId, 
                                    IsNull(ds.UserDefined02, '') as StypeId,
                                    IsNull(ds.Custom3, '') as c3typeid, 
                                    IsNull(ds.Custom4, '') as c4typeid, 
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
                                    dbo.fn_GetBarCode(p.typeid, ds.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                                    IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                    dbo.fn_GetRetailPrice(p.typeid,ds.unit) as RetailPrice, 
                                    IsNull(c1.FullName, '') as ct1fullname,
                                    IsNull(c2.FullName, '') as ct2fullname,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, 
                                    p.bBlockNo as ManageBlockNo,
                                    p.bCustom1 as ManageCustom1, 
                                    p.bCustom2 as ManageCustom2,
                                    p.bCustom3 as ManageCustom3, 
                                    p.bCustom4 as ManageCustom4,  
                                    br.fullname AS pbrandtypename,
                                    Case When (ds.unit = 1 or ds.unit = 0) then 1 Else ds.unit End As Unit, 
                                    ds.Price, -1 * ds.Total as Total, ds.Discount, ds.DiscountPrice, -1 * ds.DiscountTotal as DiscountTotal, 
                                    ds.Tax, ds.TaxPrice, -1 * ds.TaxTotal as TaxTotal, -1 * ds.Tax_Total as Tax_Total,
                                    ds.BlockNo, ds.ProDate, -1 * ds.Qty as Qty, bd.Qty as ToQty, back.ToQty as BackQty, -1 * ds.QtyOther as QtyOther, 
                                    ds.Comment, ds.DlyOrder, 
                                    ds.FreeDom01, ds.FreeDom02, ds.FreeDom03, ds.FreeDom04, ds.FreeDom05, ds.FreeDom06, ds.FreeDom07, ds.FreeDom08, ds.FreeDom09, ds.FreeDom10, 
                                    ds.FreeDom11, ds.FreeDom12, ds.FreeDom13, ds.FreeDom14, ds.FreeDom15, ds.FreeDom16, ds.FreeDomDateDif, ds.DetailSign 
                                From DlyOther ds 
                                Left Join (Select Sum(ISNULL(Qty,0)) as ToQty, SourceDlyOrder, SourceVchCode, SourceVchType
                                           From DlyOther Where vchtype = 30 and Draft = 2 and usedtype = 1 AND Vchtype = 30 
                                           Group By SourceDlyOrder, SourceVchCode, SourceVchType ) back
                                On ds.VchCode = back.SourceVchCode and ds.DlyOrder = back.SourceDlyOrder and ds.Vchtype = back.SourceVchType
                                Left Join (Select ISNULL(-1*Sum(Qty),0) as Qty, SourceDlyOrder, SourceVchCode 
                               					 From dbo.DlySale Where  Draft = 2 AND Vchtype = 26  
                               					 Group By SourceDlyOrder, SourceVchCode  
                               					) bd On ds.VchCode = bd.SourceVchCode and ds.DlyOrder = bd.SourceDlyOrder 
                                Left Join DlyNdx ndx On ds.VchCode = ndx.VchCode
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Btype settle On ndx.SettleBtypeId = settle.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Stock k On ndx.KtypeId = k.TypeId 
                                Left Join Ptype p On ds.PtypeId = p.TypeId 
                                Left Join Custom1 c1 On ds.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On ds.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where ds.VchCode in ({0}) and DlyOrder in ({1})";
                // An empty list on either side returns null details without touching the database.
                if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                    retData.details = null;
                else
                {
                    string vchcodeParams = AddInParameters(dbHelper, "@Vchcode", vchcodes);
                    string dlyorderParams = AddInParameters(dbHelper, "@DlyOrder", dlyorders);
                    // If no item in a list parses as an integer, no names are produced, and the
                    // query is skipped rather than run with an empty IN ().
                    if (string.IsNullOrEmpty(vchcodeParams) || string.IsNullOrEmpty(dlyorderParams))
                        retData.details = null;
                    else
                        retData.details = dbHelper.ExecuteSQL(string.Format(sql, vchcodeParams, dlyorderParams)).Select("1 = 1");
                }
                return retData;
            }
        }

        private static string AddInParameters(DbHelper dbHelper, string prefix, string values)
        {
            List<string> names = new List<string>();
            foreach (string item in values.Split(','))
            {
                int value;
                if (!int.TryParse(item.Trim().Trim('\''), out value))
                    continue;
                string name = prefix + names.Count;
                dbHelper.AddParameter(name, value);
                names.Add(name);
            }
            return string.Join(",", names.ToArray());
        }

        //获取上应收和日期
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string settleBtypeId, string billdate, string arapSQL)
        {
            // artotal is looked up for the settlement partner with the caller's arapSQL passed
            // through unchanged. gatheringdate uses the trading partner, bill type 26 and the bill
            // date.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject data = new HashObject();
                data["artotal"] = BillFunc.GetBtypeCurrentARAP(dbHelper, settleBtypeId, arapSQL);
                data["gatheringdate"] = BillFunc.GetBtypeArApDate(dbHelper, 26, btypeId, billdate);
                return data;
            }
        }
        [WebMethod]
        [NeedSyncProxy]
        public string GetBtypeRpDate(string btypeId,string billdate)
        {
            // Returns the same bill-type-26 collection date as gatheringdate above, without the
            // receivable total.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return BillFunc.GetBtypeArApDate(dbHelper, 26, btypeId, billdate);
            }
        }


        #endregion

        #region 关键字: 生成单据

        /// <summary>
        /// The header comes from the source bill's vchcode and vchtype. The detail rows come from
        /// P_BuildBill_ToBillSaleInvoice, which receives only invoiceType and the source vchcode.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int invoiceType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();
                retData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable returnData = new DataTable();
                returnData = BillProcFactory.P_BuildBill_ToBillSaleInvoice(invoiceType, sourcevchvode);
                retData.details = returnData.Select(" 1 = 1 ");

                return retData;
            }
        }

        /// <summary>
        /// Passes vchtype, vchcode and mode unchanged to BillProcFactory.CheckBeforeInvoice and
        /// returns nothing to the caller.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            BillProcFactory.CheckBeforeInvoice(vchtype, vchcode, mode);
        }
        #endregion
    }
}
