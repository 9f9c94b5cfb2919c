/*
 * Loads and builds stock-out bills whose lines come from purchase, sale or other source vouchers.
 * The overridden LoadBillData and LoadPrevNextBillDetail hook into the base bill service's
 * loading: they narrow the details, add a warehouse storage-location flag, and replace the
 * previous/next lists with the bill's source and derived bills. LoadBuildData and LoadOtherBill
 * turn source voucher lines into draft details, each with an issued-quantity figure and the serial
 * numbers not yet issued. LoadSerialInfo repeats the serial lookup for one whole voucher, and
 * GetToQty totals the sale and other lines drawn from one source line. BuildBill reserves a bill
 * number, copies a source voucher into a draft through a stored procedure, and advances the number
 * only when the copy succeeds and a system setting allows it. Each service method opens its own
 * DbHelper and adds every named parameter to it before the call that runs the query.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using System.Data;
using ServerCommonLibrary;

namespace IndustryTradeServer.StockManage.Bills
{
    /// <summary>
    /// Derives from the shared BillParentService. The two protected overrides run on a DbHelper
    /// supplied by their caller, while each public service method creates and disposes its own.
    /// </summary>
    public class BillFactStockOutLibService : CommonServer.Bills.BillParentService
    {
        /// <summary>
        /// Adds no setup of its own and only defers to the base, so all initialization comes from
        /// BillParentService.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 载入老单子资料
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="FBillLoadParams"></param>
        /// <returns></returns>
        protected override ServerCommonLibrary.Bills.RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base load must run first, because the steps below read openBill, listData and
            // ndxData from the result it returns.
            RetBillData ret = base.LoadBillData(dbHelper, FBillLoadParams);
            // When openBill is false, the base result's details and retHash are returned
            // untouched, so that result gets no ManagePosition entry from this method.
            if (ret.openBill)
            {
                // When an existing bill is opened, only the detail rows with usedtype 1 are shown
                // as the bill's lines.
                ret.details = ret.listData.Select("usedtype = 1");
            }

            //载入仓库的仓位信息
            if (ret.openBill)
            {
                // The warehouse is taken from the first header row, so an opened bill is expected
                // to have exactly one index row.
                string ktypeId = ret.ndxData.Rows[0]["ktypeid"].ToString();
                // The query returns 1 if the warehouse has storage-location management (bPosition
                // = 1), else 0. It always yields exactly one row, so ExecuteIntSQL gets a value
                // even for an unknown warehouse.
                string sqlstr = "if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) \r\n                                 Select 1 \r\n                              Else \r\n                                 Select 0";
                // The warehouse id goes in as a parameter, not spliced text. It was read from the
                // header row as a string, so an empty ktypeid matches no warehouse and the query
                // yields 0.
                dbHelper.AddParameter("@KtypeId", ktypeId);
                // The client reads this flag under the key "ManagePosition". It matches the
                // per-line ManagePosition column that LoadOtherBill returns.
                ret.retHash["ManagePosition"] = dbHelper.ExecuteIntSQL(sqlstr);
            }

            // For an opened bill, ret now carries the usedtype-1 details and the ManagePosition
            // flag. Otherwise it is exactly what the base load returned.
            return ret;
        }

        /// <summary>
        /// 获取仓库的仓位启用情况
        /// </summary>
        /// <param name="ktypeId"></param>
        [WebMethod,NeedSyncProxy]
        public int GetStockManagePosition(string ktypeId)
        {
            // The helper lives only for this call. The using block disposes it whether the int is
            // returned or the query throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same text as the check in LoadBillData, so a client can get the flag for any
                // warehouse id without loading a bill and sees the same 0 or 1 answer. The two
                // copies need to change together.
                string sqlstr = "if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) \r\n                                 Select 1 \r\n                              Else \r\n                                 Select 0";
                dbHelper.AddParameter("@KtypeId", ktypeId);
                // The query always yields one row, so the result is 1 for a warehouse with
                // bPosition = 1 and 0 for any other or unknown id.
                return dbHelper.ExecuteIntSQL(sqlstr);
            }
        }

        /// <summary>
        /// 根据来源单子生成草稿
        /// </summary>
        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype)
        {
            // Only VchCode and VchType are set below. Every other load option keeps the default of
            // a new TBillLoadParams.
            TBillLoadParams loadparam = new TBillLoadParams();
            // The source voucher's own code and type are used as the bill to load, so the draft
            // starts from a full load of that source bill.
            loadparam.VchCode = sourcevchvode;
            loadparam.VchType = sourcevchtype;

            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                // Calls this class's own override, so an opened source bill also gets the
                // ManagePosition flag in retHash before its details are replaced below.
                RetBillData ret = LoadBillData(dbhelper, loadparam);
                // This overrides the usedtype-only filter applied inside LoadBillData.
                ret.details = ret.listData.Select("usedtype = 1 and sourcedlyorder = 0");
                // ret is handed back after the helper is disposed. Its tables and row arrays were
                // already filled in memory inside the using block.
                return ret;
            }
        }

        /// <summary>
        /// Rebuilds a comma-separated id list from parsed longs, e.g. " 12,007 ,," gives "12,7".
        /// Null or empty input is returned unchanged, so callers still receive null or "" for an
        /// empty list.
        /// </summary>
        private static string ToIntList(string list)
        {
            // Keeping null as null matters because string.Format later prints a null argument as
            // nothing, the same as "".
            if (string.IsNullOrEmpty(list))
                return list;
            // Each piece is trimmed, blanks are dropped, and the rest is parsed as a long and
            // printed back. So "+5" gives "5", " -3" gives "-3", and ", ," gives "". A non-numeric
            // piece throws FormatException and a value beyond the long range throws
            // OverflowException, before the caller runs any query.
            return string.Join(",", list.Split(',')
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .Select(s => long.Parse(s).ToString())
                .ToArray());
        }

        /// <summary>
        /// Builds draft lines from one or more source vouchers of one kind. vchcodelist and
        /// dlyorders are comma-separated id lists, and sourcevchtype picks the source table and
        /// also filters the serial numbers. In the result, listData holds every usedtype-1 line of
        /// the listed vouchers, details holds only the requested lines, and serialdata holds the
        /// serial numbers still free on those lines.
        /// </summary>
        [WebMethod]
        public RetBillData LoadOtherBill(string vchcodelist,string dlyorders, int sourcevchtype)
        {
            // Each comma-separated id is trimmed, parsed as a long and written back, so the string
            // spliced into the IN (...) lists below holds only digits, commas and minus signs.
            // Blank entries are dropped, so "3, ,5" becomes "3,5". A non-numeric entry throws
            // FormatException before any SQL runs.
            vchcodelist = ToIntList(vchcodelist);
            // The dlyorders list is spliced both into a DataTable filter and into the
            // serial-number SQL, so it gets the same numeric normalization as the voucher codes.
            dlyorders = ToIntList(dlyorders);
            // One helper serves both the line query and the serial-number query, which run in that
            // order.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // ret starts empty here rather than from LoadBillData, so this method fills only
                // listData, details and serialdata and sets nothing on ndxData or retHash.
                RetBillData ret = new RetBillData();
                // Receives the serial-number rows before they are copied into the serialdata
                // array.
                DataTable orderRsTbl;
                // Starts empty, so a parent type outside the switch still reaches string.Format
                // with a defined string.
                string sqlstr = "";

          // The source bill table depends on the parent voucher type. 6/34/161 read DlyBuy, 11/45
          // read DlySale, and 9/14/25/30/140/141 and 16 read DlyOther. Any other type leaves
          // sqlstr empty, so ExecuteSQL then runs an empty statement.
          switch (GetParVchtype(sourcevchtype))
          {
              // The switch tests GetParVchtype(sourcevchtype), not sourcevchtype itself, so the
              // labels match whatever that method returns for the passed type. All four queries
              // return the same column list under the same names. That includes ManagePosition,
              // taken per line from the line's warehouse, and SerialGuid, the DlyOrder as text.
              // The client sees one schema only while every branch lists the same columns.
              case 6:
              case 34:
              case 161:
                // Quantities are negated so a stored outbound quantity shows as positive. ToQty is
                // the quantity already issued by posted stock bills (draft = 2) against this
                // source line, less IniToFactQty. This is the only branch that treats a missing
                // sum as 0, so e.g. 0 - 2 = -2 when nothing has been issued yet.
                sqlstr = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate,
                                    O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10,
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    -1 * O.Qty as Qty,
                                    IsNull(source.Qty,0) - O.IniToFactQty as ToQty, IsNull(-1 * O.QtyOther, 0) as QtyOther,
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
                                    Left Join (Select Sum(-1 * Qty) as Qty, Sum(-1 * QtyOther) as QtyOther, SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 and SourceVchType in (6, 34, 161)
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                  WHERE O.VCHCODE in ({0}) AND
                                        UsedType = 1 
                                  ORDER BY VCHCODE, RowNo, DLYORDER";
                // The purchase query, like the other three, ends with ORDER BY VchCode, RowNo,
                // DlyOrder, so listData comes back grouped by source bill in row order.
                break;
              // Sale-side parent types read DlySale, and the issued-quantity subquery sums only
              // posted stock rows whose source type is 11 or 45.
              case 11:
              case 45:
                // For sale sources ToQty is the raw summed issued quantity with no IsNull. A line
                // not yet issued yields NULL rather than 0.
                sqlstr = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate, 
                                O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid, 
                                O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10, 
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                -1 * O.Qty as Qty, 
                                source.Qty as ToQty, IsNull(-1 * O.QtyOther, 0) as QtyOther,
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
                                    Left Join (Select Sum(-1 * Qty) as Qty, Sum(-1 * QtyOther) as QtyOther, SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 and SourceVchType in (11, 45)
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                WHERE O.VCHCODE in ({0}) AND
                                    UsedType = 1 
                                ORDER BY VCHCODE, RowNo, DLYORDER";
                break;
              // Example: for a type-14 source line with VchCode 8 and DlyOrder 3, the join sums
              // only posted DlyStock rows with SourceVchType 14, SourceVchCode 8 and
              // SourceDlyOrder 3.
              case 9:
              case 14:
              case 25:
              case 30:
              case 140:
              case 141:
                // This query draws from DlyOther for the listed other-bill types. Its source
                // subquery does not restrict SourceVchType, so the join on o.VchType alone selects
                // the matching issued rows.
                sqlstr = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate,
                                    O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10, 
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    -1 * O.Qty as Qty,
                                    source.Qty as ToQty, IsNull(-1 * O.QtyOther, 0) as QtyOther,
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
                                    Left Join (Select Sum(-1 * Qty) as Qty, Sum(-1 * QtyOther) as QtyOther, SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                WHERE O.VCHCODE in ({0}) AND
                                UsedType = 1 
                                ORDER BY VCHCODE, RowNo, DLYORDER";
                break;
              // Because stock rows are summed as -1 * Qty, two posted stock rows with Qty -4 and
              // -6 against one type-16 line give that line a ToQty of 10.
              case 16:
                // Type 16 also reads DlyOther, but its issued-quantity subquery only counts stock
                // rows whose SourceVchType is 16.
                sqlstr = @"SELECT O.VchType, O.VCHCODE as VchCode, O.PTYPEID, O.BlockNo, O.ProDate,
                                    O.KTypeID,ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    O.UserDefined01 as FTypeID, O.UserDefined02 as STypeID, O.custom3 as c3typeid, O.custom4 as c4typeid,
                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, 
                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10,
                                    o.FreeDom11, o.FreeDom12, o.FreeDom13, o.FreeDom14, o.FreeDom15, o.FreeDom16, o.FreeDomDateDif, 
                                    -1 * O.Qty as Qty,
                                    source.Qty as ToQty, IsNull(-1 * O.QtyOther, 0) as QtyOther,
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
                                    Left Join (Select Sum(-1 * Qty) as Qty, Sum(-1 * QtyOther) as QtyOther, SourceVchCode, SourceVchType, SourceDlyOrder 
                                                From DlyStock 
                                                Where draft = 2 and SourceVchType = 16
                                                Group By SourceVchCode, SourceVchType, SourceDlyOrder) source
                                                On o.VchCode = source.SourceVchCode and o.VchType = source.SourceVchType and o.DlyOrder = source.SourceDlyOrder
                                  WHERE O.VCHCODE in ({0}) AND
                                        UsedType = 1
                                  ORDER BY VCHCODE, RowNo, DLYORDER";
                break;
              default:
                break;
          }
          // The {0} placeholder in every branch is the normalized voucher-code list. An empty list
          // produces "in ()", which SQL Server rejects.
          ret.listData = dbHelper.ExecuteSQL(string.Format(sqlstr, vchcodelist));
          // Only the detail rows whose DlyOrder was requested become draft details. The full
          // listData stays available for the rest of the source bill.
          ret.details = ret.listData.Select("DlyOrder in (" + dlyorders + ")");
                
          //载入序列号信息                
          sqlstr = @"Select SN, Comment, DlyOrder From DlySN d Where VchCode in ({0}) and DlyOrder in ({1}) and VchType = @VchType and
                            not exists(Select 1 From DlyStock detail Where Draft = 2 and SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and
                                        exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
          // Voucher codes and line orders are spliced in as text, which is why both lists are
          // normalized above. Only the voucher type travels as a parameter.
          sqlstr = string.Format(sqlstr, vchcodelist, dlyorders);
          dbHelper.AddParameter("@VchType", sourcevchtype);
          // Runs on the same helper after the line query, and @VchType is the only named parameter
          // this text uses.
          orderRsTbl = dbHelper.ExecuteSQL(sqlstr);
          // The "1 = 1" filter copies every row into a DataRow array, the form the serialdata
          // field holds.
          ret.serialdata = orderRsTbl.Select("1 = 1");

          // listData still holds lines outside dlyorders, while details and serialdata are
          // narrowed to the requested line orders.
          return ret;
          }
        }

        /// <summary>
        /// Returns the still-free serial numbers of one source voucher as rows of SN, Comment and
        /// DlyOrder, so a client can match them to lines by DlyOrder.
        /// </summary>
        [WebMethod]
        public DataTable LoadSerialInfo(int sourcevchcode, int sourcevchtype)
        {
            // The helper is disposed when the table is returned or the query throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same serial-number filter as LoadOtherBill, but it covers every line of a single
                // source voucher. The int code is formatted straight into the IN clause.
                string sqlstr = @"Select SN, Comment, DlyOrder From DlySN d Where VchCode in ({0}) and VchType = @VchType and
                            not exists(Select 1 From DlyStock detail Where Draft = 2 and SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and
                                        exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                // An int prints as digits with an optional minus sign, so the IN list holds
                // exactly one number. For example, 105 gives "VchCode in (105)".
                sqlstr = string.Format(sqlstr, sourcevchcode);
                // The voucher type filters DlySN and, through d.VchType, the posted stock rows
                // checked for an already issued SN.
                dbHelper.AddParameter("@VchType", sourcevchtype);
                // The result is returned as a whole table, and a voucher with no free serial
                // numbers gives no rows.
                return dbHelper.ExecuteSQL(sqlstr);
            }
        }

        /// <summary>
        /// Creates a draft by copying source voucher srcVchCode into a new bill of type vchType. It
        /// returns the procedure's result, with a success message filled in when the copy worked.
        /// </summary>
        [WebMethod]
        public DefaultRetData BuildBill(int vchType, int srcVchCode, bool useAuditing, string billName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This instance is replaced by the procedure's result below, so its defaults never
                // reach the caller.
                DefaultRetData retData = new DefaultRetData();

                // f1 is built on the helper that the parameters below are added to, and
                // P_Fact_CopytoOtherDraft is called on it only after all of them are in place.
                BillProcFactory f1 = new BillProcFactory(dbHelper);
              // The number is reserved before the copy. It is only advanced afterwards, and only
              // when the copy succeeds and system setting 72 is on.
              string szNumber = BillFunc.GetBillNumber(vchType, CurrentUser.GetCurrentLogOnDate(), "");

              // The source voucher type is fixed at 47 whatever bill is passed in. The procedure
              // writes the new voucher code back through @nNewVchcode.
              dbHelper.AddParameter("@srcVchtype", 47);
              // The caller's voucher code pairs with the fixed source type 47 set just above.
              dbHelper.AddParameter("@srcVchCode", srcVchCode);
              // vchType sets the new draft's type and also selects the number sequence that is
              // read above and advanced below.
              dbHelper.AddParameter("@Vchtype", vchType);
              // The logon date is used for the draft date and for both number calls, so all three
              // agree on one day.
              dbHelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
              dbHelper.AddParameter("@szNumber", szNumber);
              // The current user's id is recorded as the operator of the new draft.
              dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
              // Starts at 0 and is an input-output parameter so the procedure can write the new
              // voucher code into it. This method never reads the value back.
              dbHelper.AddInputOutputParameter("@nNewVchcode", 0);

              // useAuditing is passed to the factory call unchanged, and retData now holds the
              // procedure's retCode and message.
              retData = f1.P_Fact_CopytoOtherDraft(useAuditing);
                // A negative retCode means the copy failed. The number is then not advanced and
                // the message from the procedure is returned as is.
                if (retData.retCode >= 0)
                {
                    // Overwrites any message from the procedure. For example, billName "A" and
                    // number "N-12" give "成功生成[A]草稿[N-12]。".
                    retData.errMessage = string.Format("成功生成[{0}]草稿[{1}]。", billName, szNumber);

                    // The number was only read above. Advancing the sequence happens here and
                    // nowhere else in this method, and only while setting 72 is on.
                    if (GlobalStaticParams.CheckSysCon(72))
                        BillFunc.SetBillNumber(vchType, CurrentUser.GetCurrentLogOnDate());
                }
                // Returned for both outcomes. On failure the procedure's retCode and message reach
                // the caller unchanged.
                return retData;
            }
        }
        // 根据btypeid判断是否往来单位
        [WebMethod, NeedSyncProxy]
        public int GetBtypeIsClient(string BtypeId)
        {
            // Each call opens and disposes its own helper.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The type id is passed as a parameter, so any string can be looked up as it is.
                dbHelper.AddParameter("@btypeid", BtypeId);
                // At most the first row is used, and only its first column, isclient.
                DataTable iBtypeTable = dbHelper.ExecuteSQL(@"select isclient from btype where typeid = @btypeid");
                // An unknown id returns 0, the same value as a non-client. A found row is parsed
                // from its text, so the stored value must print as an integer or int.Parse throws.
                if (iBtypeTable.Rows.Count > 0)
                    return int.Parse(iBtypeTable.Rows[0][0].ToString());
                else
                    return 0;
            }
        }

        /// <summary>
        /// 装载单子的上下翻。
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <param name="retViewBill"></param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref CommonServer.Bills.RetViewBill retViewBill)
        {
            // The base class adds its own previous/next data first. The queries below then replace
            // PrevBill and NextBill on retViewBill.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            
            //载入上一张单子。
            string sqlstr = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyStock Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            // The first query lists the bills this stock bill was drawn from. These are the DlyNdx
            // headers named as SourceVchcode/SourceVchtype by any DlyStock line of bill
            // @Vchcode/@Vchtype. Group By folds repeats, so three lines from one purchase bill
            // give one row, and BillType is always 0.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // Replaces whatever PrevBill the base set, so only the source bills found above are
            // kept.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sqlstr);

            //载入下一张单子。
            sqlstr = @"Select Vchcode, Vchtype, Number, BillType From (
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
            // The parameters from the first query are cleared so @Vchcode and @Vchtype can be
            // added again without a duplicate-name error.
            dbHelper.Command.Parameters.Clear();
            // The second query lists bills derived from this one: DlyNdx rows whose DlyBuy,
            // DlySale or DlyOther lines name @Vchcode/@Vchtype as source, matched to DlyNdx by
            // Vchcode. Union All can list one bill more than once, and Group By then keeps one row
            // per Vchcode, Vchtype, Number and BillType.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // Replaces the base NextBill. Both lists are sorted by Vchtype, then Number.
            retViewBill.NextBill = dbHelper.ExecuteSQL(sqlstr);
        }

        /// <summary>
        /// 获取数量
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public double GetToQty(int vchtype,int vchcode,int dlyorder)
        {
            // Returns how much of one source line has been drawn by sale and other lines with
            // usedtype 1, as a positive total.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The three ints are formatted straight into the SQL. Only sale and other lines
                // count here, not stock lines.
                string sqlstr = string.Format(@"Select IsNull(Sum(-Qty),0) as Qty From (
                    Select Qty From dlysale Where SourceVchtype = {0} And SourceVchcode = {1} And SourceDlyorder = {2} And usedtype = 1
                    union all 
                    Select Qty From dlyother Where SourceVchtype = {0} And SourceVchcode = {1} And SourceDlyorder = {2} And usedtype = 1
                    ) a", vchtype, vchcode, dlyorder);
                return Convert.ToDouble(dbHelper.ExecuteScalerSQL(sqlstr));
            }
        }
    }
}
