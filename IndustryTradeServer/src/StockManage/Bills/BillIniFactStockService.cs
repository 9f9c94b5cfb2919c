/*
 * Loads bill data for this service and builds bill lines from DlyIni lines picked by the caller.
 * LoadBillData extends the base load: when a bill is opened it copies all list rows into details
 * and sets ManagePosition from its warehouse's bPosition flag. GetStockManagePosition runs that
 * same warehouse check for any warehouse id. LoadOtherBillData takes comma-separated voucher codes
 * and line orders, keeps only the integer tokens, and returns the matching DlyIni lines joined
 * with product, warehouse and header data. It also returns the quantity already drawn into
 * DlyIniFact and the serial numbers not yet used. LoadPrevNextBillDetail replaces PrevBill with
 * the DlyNdxIni headers that the current bill's DlyIniFact lines name as their source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Bills
{
    [Description("期初库存录入"), AjaxNamespace("BillIniFactStockService")]
    public class BillIniFactStockService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();

        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData ret = base.LoadBillData(dbHelper, FBillLoadParams);

            if (ret.openBill)
            {
                // A filter that is always true makes Select return every row of listData as an
                // array, which is the form details holds.
                ret.details = ret.listData.Select("1 = 1");

                // Reads the warehouse from the first header row, so ndxData must have at least one
                // row whenever openBill is true.
                String KtypeId = ret.ndxData.Rows[0]["ktypeid"].ToString();

                // The query yields 1 when the warehouse has bPosition = 1 and 0 otherwise,
                // including when no warehouse has that id.
                String sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                                 Select 1 
                              Else 
                                 Select 0";

                dbHelper.AddParameter("@KtypeId", KtypeId);

                ret.retHash["ManagePosition"] = dbHelper.ExecuteIntSQL(sql);
            }

            return ret;
        }

        //load 其他单据
        [WebMethod]
        public RetBillData LoadOtherBillData(String vchcodes, String dlyorders)
        {
            // Both arguments are comma-separated integer lists. The two lists filter
            // independently, so any listed line order matches under any listed voucher code, not
            // as pairs.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData ret = new RetBillData();

                // ToQty sums the Qty of DlyIniFact lines whose source is this line with source
                // type 201, and is null when no such line exists. FtypeId, StypeId, c3typeid and
                // c4typeid stay blank unless the product's matching bCustom flag is 1.
                String sql = @"Select ndx.VchCode, ndx.Number, ndx.Date, 
                                IsNull(ndx.BtypeId, '') as BtypeId, 
                                IsNull(ndx.ProjectId, '') as ProjectId, 
                                IsNull(ndx.EtypeId, '') as EtypeId, 
                                IsNull(b.FullName, '') as bFullName,
                                IsNull(e.FullName, '') as eFullName,
                                IsNull(de.FullName, '') as dFullName,
                                IsNull(o.KtypeId, '') as KtypeId,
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
                                O.VchType, O.PTYPEID, O.BlockNo, O.ProDate,
                                O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10, 
                                o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                o.Qty, source.Qty as ToQty, 
                                IsNull(O.QtyOther, 0) as QtyOther,
                                0 as ToQtyOther,
                                O.Unit,
                                O.DLYORDER as DLYORDER, O.COMMENT,
                                Case When p.bCustom1 = 1 Then IsNull(o.UserDefined01, '') Else '' End as FtypeId, 
                                Case When p.bCustom2 = 1 Then IsNull(o.UserDefined02, '') Else '' End as StypeId,
                                Case When p.bCustom3 = 1 Then IsNull(o.Custom3, '') Else '' End as c3typeid, 
                                Case When p.bCustom4 = 1 Then IsNull(o.Custom4, '') Else '' End as c4typeid,  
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
                                dbo.fn_GetBarCode(p.typeid, o.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz, 
                                IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                dbo.fn_GetRetailPrice(p.typeid,o.unit) as RetailPrice, 
                                p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, 
                                p.bBlockNo as ManageBlockNo,
                                p.bCustom1 as ManageCustom1, 
                                p.bCustom2 as ManageCustom2,
                                p.bCustom3 as ManageCustom3, 
                                p.bCustom4 as ManageCustom4, 
                                p.ManSerialNum as ManageSerialNo,
                                Cast(o.DlyOrder as nVarchar) as SerialGuid,
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
                                k.bPosition as ManagePosition,
                                br.fullname AS pbrandtypename
                                FROM DlyIni O
                                LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                                LEFT JOIN Stock k ON O.KtypeId = k.TYPEID
                                LEFT JOIN DlyNdxIni NDX ON O.VCHCODE = NDX.VCHCODE
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Custom1 c1 On o.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On o.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Left Join (Select Sum(Qty) as Qty, Sum(QtyOther) as ToQtyOther, SourceVchCode, SourceVchType, SourceDlyOrder
                                            From DlyIniFact
                                            Where SourceVchType = 201
                                            Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                        On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                WHERE O.VCHCODE in ({0}) AND
                                    o.DlyOrder in ({1})
                                ORDER BY o.VCHCODE, RowNo, DLYORDER";

                // When either list is null or empty, details is null, serialdata is left unset and
                // no query runs.
                if (String.IsNullOrEmpty(vchcodes) || String.IsNullOrEmpty(dlyorders)) ret.details = null;
                else
                {
                    // Both lists are reduced to integers before being formatted into the IN
                    // clauses, so only digits, signs and commas reach the SQL text.
                    String safeVchcodes = ToIntList(vchcodes);
                    String safeDlyorders = ToIntList(dlyorders);

                    ret.details = dbHelper.ExecuteSQL(String.Format(sql, safeVchcodes, safeDlyorders)).Select("1 = 1");

                    // Picks serial numbers of the chosen type-201 lines, skipping any serial
                    // already recorded in DlyStockSN for a DlyIniFact line that was sourced from
                    // the same line order.
                    sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = 201 and VchCode in ({0}) and DlyOrder in ({1}) and
                        	    not exists(Select 1 From DlyIniFact detail Where SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and
                                       exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";

                    ret.serialdata = dbHelper.ExecuteSQL(String.Format(sql, safeVchcodes, safeDlyorders)).Select("1 = 1");
                }

                return ret;
            }
        }

        /// <summary>
        /// Splits on commas, trims each token and keeps only tokens that parse as int, re-rendered
        /// in canonical form. For example, " 5, 08,abc" gives "5,8". Null gives an empty string,
        /// and so does an empty string, because its single empty token fails to parse.
        /// </summary>
        private static String ToIntList(String values)
        {
            List<String> items = new List<String>();
            if (values == null) return String.Empty;
            foreach (String item in values.Split(','))
            {
                int value;
                if (int.TryParse(item.Trim(), out value)) items.Add(value.ToString());
            }
            return String.Join(",", items.ToArray());
        }

        [WebMethod, NeedSyncProxy]
        public int GetStockManagePosition(String ktypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same check as in LoadBillData: 1 when the given warehouse has bPosition = 1, 0
                // otherwise.
                String sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                                 Select 1 
                              Else 
                                 Select 0";

                dbHelper.AddParameter("@KtypeId", ktypeId);

                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base runs first so its results are in place; PrevBill is then overwritten below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Finds the DlyNdxIni headers that some DlyIniFact row of this bill names as its
            // source voucher and type. BillType is always 0, and rows are ordered by type and then
            // number.
            String sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdxIni
                             Where exists(Select 1 From DlyIniFact Where SourceVchcode = DlyNdxIni.Vchcode and SourceVchtype = DlyNdxIni.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
        }

    }
}
