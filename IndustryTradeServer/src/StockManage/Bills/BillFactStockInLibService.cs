/*
 * Loads bills and the source-bill data used to build DlyStock bills from DlyBuy, DlySale and
 * DlyOther lines. The class extends BillParentService. Its LoadBillData override adds a warehouse
 * position flag to the base load, and LoadBuildData reuses that override. LoadPrevNextBillDetail
 * replaces the base links with bills tied through SourceVchCode and SourceVchType. Each web method
 * opens its own DbHelper in a using block, adds parameters to it, then runs one or more statements
 * on it. LoadOtherBill does the most work: it cleans the id lists, picks a detail query by parent
 * bill type, returns ToQty (the quantity already taken into posted DlyStock lines) and lists
 * serial numbers not yet used by such lines.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CommonServer;
using CommonServer.Bills;
using ServerCommonLibrary;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Bills
{
    /// <summary>
    /// Bill service whose public methods are exposed through the WebMethod attribute. This class
    /// declares no fields, and each method works only through the DbHelper it creates or is given.
    /// </summary>
    public class BillFactStockInLibService : BillParentService
    {
        /// <summary>
        /// Adds nothing of its own; it only runs the base initialization.
        /// </summary>
        public override void Initialize()
        {
 	        base.Initialize();

        }

        /// <summary>
        /// 装载单据内容的虚函数
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="FBillLoadParams"></param>
        /// <returns></returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base result supplies every field read below (openBill, listData, ndxData,
            // retHash). This override only adds to it, so when openBill is false the base result
            // is returned unchanged.
            RetBillData data = base.LoadBillData(dbHelper, FBillLoadParams);

            // openBill gates the extra work, so ndxData and the Stock table are only read for a
            // bill that opened.
            if (data.openBill)
            {
                // details keeps, as a DataRow array, only the rows of listData whose usedtype is
                // 1. Rows with any other usedtype stay in listData but are left out of details.
                data.details = data.listData.Select("usedtype = 1");

                // The warehouse id is taken from the first row of ndxData, so an opened bill must
                // have at least one header row; with none, Rows[0] throws.
                string ktypeId = data.ndxData.Rows[0]["ktypeid"].ToString();
                // The query yields 1 when a Stock row with this TypeId has bPosition = 1, and 0
                // otherwise, including when no Stock row has that id. GetStockManagePosition runs
                // the same text for an id passed by the client.
                string sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                                 Select 1 
                              Else 
                                 Select 0";
                // The parameter is added on the caller's helper just before execution. The 0/1
                // result is then stored in retHash under ManagePosition through its IDictionary
                // view, so the flag travels with the bill data.
                dbHelper.AddParameter("@KtypeId", ktypeId);

                ((IDictionary<string, object>)data.retHash)["ManagePosition"] = dbHelper.ExecuteIntSQL(sql);
            }
            return data;
        }

        /// <summary>
        /// Web method that answers the same 0/1 position question as LoadBillData, for any
        /// warehouse id and on its own connection; an id with no Stock row gives 0.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public int GetStockManagePosition(string ktypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                                 Select 1 
                              Else 
                                 Select 0";
                dbHelper.AddParameter("@KtypeId", ktypeId);
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        /// <summary>
        /// 装载创建生成单据明细数据
        /// </summary>
        /// <param name="sourcevchvode"></param>
        /// <param name="sourcevchtype"></param>
        /// <returns></returns>
        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype)
        {
            // Only VchCode and VchType are set on the load parameters; every other TBillLoadParams
            // member keeps its default.
            TBillLoadParams par = new TBillLoadParams();
            par.VchCode = sourcevchvode;
            par.VchType = sourcevchtype;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This calls the override above, not only the base, so ManagePosition is added to
                // retHash when the bill opens.
                RetBillData data = LoadBillData(dbHelper, par);
                // Replaces the details set by the override with a narrower filter: usedtype must
                // be 1 and sourcedlyorder must be 0. For example, rows with (usedtype,
                // sourcedlyorder) of (1,0), (1,5) and (2,0) leave only the first.
                data.details = data.listData.Select("usedtype = 1 and sourcedlyorder = 0");

                return data;
            }
        }

        /// <summary>
        /// 根据多个VchCode和DlyOders装载查单和其它入库单
        /// </summary>
        /// <param name="vchcodelist"></param>
        /// <param name="dlyorders"></param>
        /// <param name="sourcevchtype"></param>
        /// <returns></returns>
        [WebMethod]
        public RetBillData LoadOtherBill(string vchcodelist, string dlyorders, int sourcevchtype)
        {
            // Both lists are rebuilt by ToIdList before they are pasted into SQL IN clauses and a
            // DataTable filter, so only integer items survive. For example, " 12, x,7" becomes
            // "12,7".
            vchcodelist = ToIdList(vchcodelist);
            dlyorders = ToIdList(dlyorders);
            // One helper serves both the detail query and the serial query, and is disposed when
            // the using block ends.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A fresh RetBillData is filled here without the base loader, so only listData,
                // details and serialdata are set on it.
                RetBillData data = new RetBillData();
                string sql = "";
                // The branch is chosen by GetParVchtype(sourcevchtype), not by sourcevchtype
                // itself, so several source types share one query. The raw sourcevchtype is still
                // what the serial lookup below filters on. A value that matches none of the cases
                // leaves sql as the empty string.
                switch (GetParVchtype(sourcevchtype))
                {
                    // Lines come from DlyBuy. ToQty adds IniToFactQty to the summed Qty of posted
                    // (draft = 2) DlyStock lines sourced from the same VchCode, VchType and
                    // DlyOrder. IsNull turns a missing sum into 0, so DlyStock sums of 3 and an
                    // IniToFactQty of 2 give 5, and no DlyStock lines give IniToFactQty alone. The
                    // subquery counts only source types 6, 34 and 161.
                    case 6:
                    case 34:
                    case 161:
                        // All four queries return the same column set: detail fields, product data
                        // from PTYPE, header data from DLYNDX, and name lookups through left
                        // joins, so a missing reference gives '' or NULL. SerialGuid is DlyOrder
                        // as text, and pCostMode maps CostMode 0, 1, 3 and 4 to labels and any
                        // other value to ''. Only draft = 2 rows of the VchCodes filled into {0}
                        // are read, ordered by VchCode, RowNo, DlyOrder.
                        sql = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate, O.ProduceDate,
                                    O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10,
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    O.Qty,
                                    IsNull(source.Qty,0) + O.IniToFactQty as ToQty, IsNull(O.QtyOther, 0) as QtyOther,
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE,
                                    O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE as PUserCode,
                                    P.FULLNAME as PFullName, P.Standard, P.Unit1 as BillUnit, P.Unit2 as BillUnitFZ,P.Unit3 as BillUnitFZ2,O.Unit,
                                    Isnull(p.unit1, '') as BaseUnit,                                    
                                    IsNull(P.UNIT1, '') as PUnit1,
                                    Isnull(p.Unitfz,'') as UnitFz,
                                    p.Name as pName, p.NamePy as pNamePy, p.Area as pArea, p.SafeDayCount as pSafeDayCount, 
                                    p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, p.unitother as pUnitother,
                                    P.Standard, P.Type, dbo.fn_GetBarCode(p.typeid,o.Unit) as barcode, P.UnitRate1,P.UnitRate2,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                    p.bBlockNo as ManageBlockNo,
                                    p.bCustom1 as ManageCustom1,
                                    p.bCustom2 as ManageCustom2,
                                    p.bCustom3 as ManageCustom3,
                                    p.bCustom4 as ManageCustom4,
                                    p.ManSerialNum as ManageSerialNo,
                                    k.bPosition as ManagePosition,
                                    Cast(o.DlyOrder as nVarchar) as SerialGuid,
                                    IsNull(k.UserCode, '') as kUserCode,
                                    IsNull(k.FullName, '') as kFullName,
                                    IsNull(c1.FullName, '') as ct1fullname,
                                    IsNull(c2.FullName, '') as ct2fullname,
                                    IsNull(ndx.ProjectId, '') as ProjectId,
                                    IsNull(de.FullName, '') as dFullName,
                                    IsNull(b.TypeId, '') as BtypeId,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(ndx.ETypeId, '') as EtypeId,
                                    IsNull(e.FullName, '') as eFullName,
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
                                    IsNull(ndx.Summary, '') as ndxSummary,
                                    br.fullname AS pbrandtypename, O.BtypeOtherCode, p.Tax
                                   FROM DlyBuy O
                                   LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                                   LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                    Left Join Btype b On ndx.BtypeId = b.TypeId
                                    Left Join Department de On ndx.ProjectId = de.TypeId
                                    Left Join Employee e On ndx.EtypeId = e.TypeId
                                    Left Join Stock k On o.KtypeId = k.TypeId
                                    Left Join Custom1 c1 On o.UserDefined01 = c1.TypeId
                                    Left Join Custom2 c2 On o.UserDefined02 = c2.TypeId
                                    Left Join BrandType br On p.BrandTypeId = br.TypeId
                                    Left Join Mtype m on ndx.MtypeId = m.TypeId
                                    Left Join (Select Sum(Qty) as Qty, Sum(QtyOther) as QtyOther,SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 and SourceVchType in (6, 34, 161)
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                  WHERE O.VCHCODE in ({0}) AND
                                        O.draft = 2 and
                                        UsedType = 1 
                                  ORDER BY VCHCODE, RowNo, DLYORDER";
                        break;
                    // Lines come from DlySale. Unlike the DlyBuy branch, ToQty is the raw summed
                    // DlyStock Qty with no IsNull, so a line with no posted DlyStock line sourced
                    // from it gets NULL rather than 0. The subquery counts only source types 11
                    // and 45.
                    case 11:
                    case 45:
                        sql = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.KTypeID, O.BlockNo, O.ProDate, O.ProduceDate,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10,
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    o.Qty,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    source.Qty as ToQty, IsNull(O.QtyOther, 0) as QtyOther,
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE,
                                    O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE as PUserCode,
                                    P.FULLNAME as PFullName, P.Standard, P.Unit1 as BillUnit, P.Unit2 as BillUnitFZ,P.Unit3 as BillUnitFZ2,O.Unit,
                                    Isnull(p.unit1, '') as BaseUnit,                                    
                                    IsNull(P.UNIT1, '') as PUnit1,
                                    Isnull(p.Unitfz,'') as UnitFz,
                                    p.Name as pName, p.NamePy as pNamePy, p.Area as pArea, p.SafeDayCount as pSafeDayCount, 
                                    p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, p.unitother as pUnitother,
                                    P.Standard, P.Type, dbo.fn_GetBarCode(p.typeid,o.Unit) as barcode, P.UnitRate1,P.UnitRate2,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                    p.bBlockNo as ManageBlockNo,
                                    p.bCustom1 as ManageCustom1,
                                    p.bCustom2 as ManageCustom2,
                                    p.bCustom3 as ManageCustom3,
                                    p.bCustom4 as ManageCustom4,
                                    p.ManSerialNum as ManageSerialNo,
                                    k.bPosition as ManagePosition,
                                    Cast(o.DlyOrder as nVarchar) as SerialGuid,
                                    IsNull(k.UserCode, '') as kUserCode,
                                    IsNull(k.FullName, '') as kFullName,
                                    IsNull(c1.FullName, '') as ct1fullname,
                                    IsNull(c2.FullName, '') as ct2fullname,
                                    IsNull(ndx.ProjectId, '') as ProjectId,
                                    IsNull(de.FullName, '') as dFullName,
                                    IsNull(b.TypeId, '') as BtypeId,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(ndx.ETypeId, '') as EtypeId,
                                    IsNull(e.FullName, '') as eFullName,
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
                                    IsNull(ndx.Summary, '') as ndxSummary,
                                    br.fullname AS pbrandtypename, O.BtypeOtherCode, p.Tax
                                   FROM DlySale O
                                   LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                   LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                    Left Join Btype b On ndx.BtypeId = b.TypeId
                                    Left Join Department de On ndx.ProjectId = de.TypeId
                                    Left Join Employee e On ndx.EtypeId = e.TypeId
                                    Left Join Stock k On o.KtypeId = k.TypeId
                                    Left Join Custom1 c1 On o.UserDefined01 = c1.TypeId
                                    Left Join Custom2 c2 On o.UserDefined02 = c2.TypeId
                                    Left Join BrandType br On p.BrandTypeId = br.TypeId
                                    Left Join Mtype m on ndx.MtypeId = m.TypeId
                                    Left Join (Select Sum(Qty) as Qty, Sum(QtyOther) as QtyOther,SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 and SourceVchType in (11, 45)
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                  WHERE O.VCHCODE in ({0}) AND
                                       O.draft = 2 and 
                                       UsedType = 1
                                  ORDER BY VCHCODE, RowNo, DLYORDER";
                        break;
                    // Lines come from DlyOther with UsedType = 1. The DlyStock subquery has no
                    // SourceVchType filter, but the join still requires SourceVchType to equal the
                    // line's own VchType, so only lines sourced from that type add to ToQty. ToQty
                    // is NULL when none match.
                    case 9:
                    case 14:
                    case 25:
                    case 30:
                    case 140:
                    case 141:
                        sql = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate, O.ProduceDate,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid, 
                                    O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10,
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    O.Qty,
                                    source.Qty as ToQty, IsNull(O.QtyOther, 0) as QtyOther,
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE,
                                    O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE as PUserCode,
                                    P.FULLNAME as PFullName, P.Standard, P.Unit1 as BillUnit, P.Unit2 as BillUnitFZ,P.Unit3 as BillUnitFZ2,O.Unit,
                                    Isnull(p.unit1, '') as BaseUnit,
                                    IsNull(P.UNIT1, '') as PUnit1,
                                    Isnull(p.Unitfz,'') as UnitFz,
                                    p.Name as pName, p.NamePy as pNamePy, p.Area as pArea, p.SafeDayCount as pSafeDayCount, 
                                    p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, p.unitother as pUnitother,
                                    P.Standard, P.Type, dbo.fn_GetBarCode(p.typeid,o.Unit) as barcode, P.UnitRate1,P.UnitRate2,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                    p.bBlockNo as ManageBlockNo,
                                    p.bCustom1 as ManageCustom1,
                                    p.bCustom2 as ManageCustom2,
                                    p.bCustom3 as ManageCustom3,
                                    p.bCustom4 as ManageCustom4,
                                    p.ManSerialNum as ManageSerialNo,
                                    k.bPosition as ManagePosition,
                                    Cast(o.DlyOrder as nVarchar) as SerialGuid,
                                    IsNull(k.UserCode, '') as kUserCode,
                                    IsNull(k.FullName, '') as kFullName,
                                    IsNull(c1.FullName, '') as ct1fullname,
                                    IsNull(c2.FullName, '') as ct2fullname,
                                    IsNull(ndx.ProjectId, '') as ProjectId,
                                    IsNull(de.FullName, '') as dfullname,
                                    IsNull(b.TypeId, '') as BtypeId,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(ndx.ETypeId, '') as EtypeId,
                                    IsNull(e.FullName, '') as eFullName,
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
                                    IsNull(ndx.Summary, '') as ndxSummary,
                                    br.fullname AS pbrandtypename, O.BtypeOtherCode, p.Tax
                                   FROM DlyOther O
                                   LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                                   LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                    Left Join Btype b On ndx.BtypeId = b.TypeId
                                    Left Join Department de On ndx.ProjectId = de.TypeId
                                    Left Join Employee e On ndx.EtypeId = e.TypeId
                                    Left Join Stock k On o.KtypeId = k.TypeId
                                    Left Join Custom1 c1 On o.UserDefined01 = c1.TypeId
                                    Left Join Custom2 c2 On o.UserDefined02 = c2.TypeId
                                    Left Join BrandType br On p.BrandTypeId = br.TypeId
                                    Left Join Mtype m on ndx.MtypeId = m.TypeId
                                    Left Join (Select Sum(Qty) as Qty, Sum(QtyOther) as QtyOther, SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                  WHERE O.VCHCODE in ({0}) AND
                                        O.draft = 2 and
                                        UsedType = 1 
                                  ORDER BY VCHCODE, RowNo, DLYORDER";
                        break;
                    // This branch also reads DlyOther, but it takes rows with UsedType = 2 instead
                    // of 1. It counts only DlyStock lines whose SourceVchType is 16; otherwise it
                    // matches the branch above.
                    case 16:
                        sql = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate, O.ProduceDate,
                                    O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10,
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    o.Qty,
                                    source.Qty as ToQty, IsNull(O.QtyOther, 0) as QtyOther,
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE,
                                    O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE as PUserCode,
                                    P.FULLNAME as PFullName, P.Standard, P.Unit1 as BillUnit, P.Unit2 as BillUnitFZ,P.Unit3 as BillUnitFZ2,O.Unit,
                                    Isnull(p.unit1, '') as BaseUnit,
                                    IsNull(P.UNIT1, '') as PUnit1,
                                    Isnull(p.Unitfz,'') as UnitFz,
                                    p.Name as pName, p.NamePy as pNamePy, p.Area as pArea, p.SafeDayCount as pSafeDayCount, 
                                    p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, p.unitother as pUnitother,
                                    P.Standard, P.Type, dbo.fn_GetBarCode(p.typeid,o.Unit) as barcode, P.UnitRate1,P.UnitRate2,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                    p.bBlockNo as ManageBlockNo,
                                    p.bCustom1 as ManageCustom1,
                                    p.bCustom2 as ManageCustom2,
                                    p.bCustom3 as ManageCustom3,
                                    p.bCustom4 as ManageCustom4,
                                    p.ManSerialNum as ManageSerialNo,
                                    k.bPosition as ManagePosition,
                                    Cast(o.DlyOrder as nVarchar) as SerialGuid,
                                    IsNull(k.UserCode, '') as kUserCode,
                                    IsNull(k.FullName, '') as kFullName,
                                    IsNull(c1.FullName, '') as ct1fullname,
                                    IsNull(c2.FullName, '') as ct2fullname,
                                    IsNull(ndx.ProjectId, '') as ProjectId,
                                    IsNull(de.FullName, '') as dFullName,
                                    IsNull(b.TypeId, '') as BtypeId,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(ndx.ETypeId, '') as EtypeId,
                                    IsNull(e.FullName, '') as eFullName,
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
                                    IsNull(ndx.Summary, '') as ndxSummary,
                                    br.fullname AS pbrandtypename, O.BtypeOtherCode, p.Tax
                                   FROM DlyOther O
                                   LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                                   LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                    Left Join Btype b On ndx.BtypeId = b.TypeId
                                    Left Join Department de On ndx.ProjectId = de.TypeId
                                    Left Join Employee e On ndx.EtypeId = e.TypeId
                                    Left Join Stock k On o.KtypeId = k.TypeId
                                    Left Join Custom1 c1 On o.UserDefined01 = c1.TypeId
                                    Left Join Custom2 c2 On o.UserDefined02 = c2.TypeId
                                    Left Join BrandType br On p.BrandTypeId = br.TypeId
                                    Left Join Mtype m on ndx.MtypeId = m.TypeId
                                    Left Join (Select Sum(Qty) as Qty, Sum(QtyOther) as QtyOther, SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 and SourceVchType = 16
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                  WHERE O.VCHCODE in ({0}) AND
                                        O.draft = 2 and
                                        UsedType = 2
                                  ORDER BY VCHCODE, RowNo, DLYORDER";
                        break;
                }
                // The chosen query runs with the cleaned id list in place of {0}, so listData
                // holds every qualifying line of all the requested bills.
                data.listData = dbHelper.ExecuteSQL(string.Format(sql, vchcodelist));
                data.details = data.listData.Select("DlyOrder in (" + dlyorders + ")");
                
                // Gets the serial numbers of the same bills and detail lines, filtered on the raw
                // sourcevchtype. Any SN already recorded in DlyStockSN for a posted (Draft = 2)
                // DlyStock line is left out when that line's SourceVchType and SourceDlyOrder
                // match the serial's own type and line. The inner test does not compare
                // SourceVchCode.
                sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchCode in ({0}) and DlyOrder in ({1}) and VchType = @VchType and
                            not exists(Select 1 From DlyStock detail Where Draft = 2 and SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and
                                        exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                // {0} and {1} receive the cleaned lists, and @VchType is the only bound parameter.
                // It is added to the same helper after the detail query has already run.
                sql = string.Format(sql, vchcodelist, dlyorders);
                dbHelper.AddParameter("@VchType", sourcevchtype);
                DataTable dtSerial = dbHelper.ExecuteSQL(sql);
                // Select with an always-true filter turns the whole serial table into a DataRow
                // array in table order, matching the type that details uses.
                data.serialdata = dtSerial.Select("1 = 1");

                return data;
            }
        }

        /// <summary>
        /// Keeps only the comma-separated items that parse as Int32 after trimming, and writes each
        /// back in plain form. For example, " 07, 3a, -2,,5" becomes "7,-2,5". Items outside the
        /// Int32 range are dropped. Duplicates and order are kept, and null, empty or wholly
        /// invalid input yields an empty string.
        /// </summary>
        private static string ToIdList(string list)
        {
            List<string> ids = new List<string>();
            if (!string.IsNullOrEmpty(list))
            {
                foreach (string item in list.Split(','))
                {
                    int id;
                    if (int.TryParse(item.Trim(), out id))
                        ids.Add(id.ToString());
                }
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Returns the unused serial numbers of one source bill as a plain DataTable. It uses the
        /// same exclusion rule as the serial query in LoadOtherBill, but has no detail-line filter.
        /// </summary>
        [WebMethod]
        public DataTable LoadSerialInfo(int sourcevchcode, int sourcevchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchCode in ({0}) and VchType = @VchType and
                            not exists(Select 1 From DlyStock detail Where Draft = 2 and SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and
                                        exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                // sourcevchcode is an int, so the formatted IN list always holds exactly one
                // number; the type goes in separately as @VchType.
                sql = string.Format(sql, sourcevchcode);
                dbHelper.AddParameter("@VchType", sourcevchtype);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 创建单据的服务函数
        /// </summary>
        /// <param name="vchType"></param>
        /// <param name="srcVchCode"></param>
        /// <param name="useAuditing"></param>
        /// <param name="billName"></param>
        /// <returns></returns>
        [WebMethod]
        public DefaultRetData BuildBill(int vchType, int srcVchCode, bool useAuditing, string billName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DefaultRetData retValue = new DefaultRetData();

                // billProc is built on the same helper that receives the parameters below, and
                // P_Fact_CopytoOtherDraft takes only useAuditing. The parameters are therefore all
                // added to that helper before the call.
                BillProcFactory billProc = new BillProcFactory(dbHelper);

                // The draft number is obtained before the copy, so the same value is passed to the
                // procedure as @szNumber and quoted in the success message.
                string szNumber = BillFunc.GetBillNumber(vchType, CurrentUser.GetCurrentLogOnDate(), "");

                // The source type is fixed at 46 whatever vchType is; only srcVchCode comes from
                // the caller. @szDate uses the same log-on date that was used to obtain the
                // number.
                dbHelper.AddParameter("@srcVchtype", 46);
                dbHelper.AddParameter("@srcVchCode", srcVchCode);
                dbHelper.AddParameter("@Vchtype", vchType);
                dbHelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
                dbHelper.AddParameter("@szNumber", szNumber);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // Input/output parameter that starts at 0; its value is not read back in this
                // method.
                dbHelper.AddInputOutputParameter("@nNewVchcode", 0);

                retValue = billProc.P_Fact_CopytoOtherDraft(useAuditing);
                // A retCode of 0 or more counts as success; otherwise retValue is returned just as
                // the call produced it.
                if (retValue.retCode >= 0)
                {
                    // On success, errMessage is overwritten with a message built from billName and
                    // the number obtained above.
                    retValue.errMessage = string.Format("成功生成[{0}]草稿[{1}]。", billName, szNumber);
                    // SetBillNumber runs only after a successful copy, and only when
                    // CheckSysCon(72) is true, with the same vchType and log-on date used to
                    // obtain the number.
                    if (GlobalStaticParams.CheckSysCon(72))
                        BillFunc.SetBillNumber(vchType, CurrentUser.GetCurrentLogOnDate());
                }

                return retValue;
            }
        }

        /// <summary>
        /// 判断是否是客户
        /// </summary>
        /// <param name="BtypeId"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetBtypeIsClient(string BtypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@btypeid", BtypeId);
                // Reads isclient for the Btype row with this TypeId. The first row's value goes
                // through its text and int.Parse, so the stored value must read as an integer; an
                // id with no row returns 0.
                DataTable dt = dbHelper.ExecuteSQL("select isclient from btype where typeid = @btypeid");
                if (dt.Rows.Count > 0) return int.Parse(dt.Rows[0][0].ToString());
                return 0;
            }
        }

        /// <summary>
        /// Sets PrevBill to the headers this bill's DlyStock lines name as their source, and
        /// NextBill to the headers of DlyBuy, DlySale and DlyOther lines that name this bill as
        /// their source.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base fills retViewBill first; PrevBill and NextBill are then overwritten, so
            // whatever the base put there does not survive.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Lists each DlyNdx header that some DlyStock line of this bill names through
            // SourceVchcode and SourceVchtype. GROUP BY collapses duplicates, BillType is always
            // 0, and rows are ordered by Vchtype then Number.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyStock Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

            // Gathers the headers whose DlyBuy, DlySale or DlyOther lines name this bill as their
            // source, matching the header only by Vchcode. UNION ALL can repeat a header found
            // through several lines or tables, and GROUP BY collapses it to one row.
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyBuy Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlySale Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyOther Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // Clears the first query's parameters before the same two names are added again, so
            // the second query sees each name once.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// 取转换数量
        /// </summary>
        /// <param name="vchtype">要查询的单据类型</param>
        /// <param name="vchcode">要查询的单据编号</param>
        /// <param name="dlyorder">要查询的单据明细编号</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public double GetToQty(int vchtype, int vchcode, int dlyorder)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Sums Qty of usedtype = 1 lines in dlybuy and dlyother whose source is the given
                // bill line. IsNull gives 0 when there are none; a dlybuy line of 3 and a dlyother
                // line of 2 yield 5. DlySale and DlyStock lines are not counted, and the three
                // ints are formatted directly into the SQL text.
                return Convert.ToDouble(dbHelper.ExecuteScalerSQL(string.Format(@"Select IsNull(Sum(Qty),0) as Qty From (
                    Select Qty From dlybuy Where SourceVchtype = {0} And SourceVchcode = {1} And SourceDlyorder = {2} And usedtype = 1
                    union all
                    Select Qty From dlyother Where SourceVchtype = {0} And SourceVchcode = {1} And SourceDlyorder = {2} And usedtype = 1
                    ) a", vchtype, vchcode, dlyorder)));
            }
        }
    }
}
