/*
 * Backs the commission-return bill page. It narrows loaded bill details to usedtype = 1 rows and
 * fills the previous and next bill lists linked through the Source columns. It also loads source
 * bill lines and their serial numbers for building a return. LoadOtherBillData takes
 * comma-separated voucher codes and detail orders from the caller, reduces each list to parsed
 * numbers with ToIdList, and formats them into IN clauses. LoadBuildData hands both header and
 * detail loading to BillProcFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Bills
{
    public class BillCommissionBackService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData vData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Only when a bill was opened are its details replaced by the listData rows whose
            // usedtype is 1.
            if (vData.openBill)
                vData.details = vData.listData.Select("usedtype = 1");
            return vData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Previous bills are the headers that this bill's DlyOther lines name through
            // SourceVchcode and SourceVchtype. The grouping keeps one row per header.
            string vCmdText = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(vCmdText);


            // Next bills are the headers of DlySale, DlyOther or DlyStock lines that name this
            // bill as their source. UNION ALL can repeat a header, and the GROUP BY folds repeats
            // into one row. Within each branch, only Vchcode is matched against DlyNdx.
            vCmdText = @"Select Vchcode, Vchtype, Number, BillType From (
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

            // The parameters from the first query are still on the command. Clearing them before
            // adding @Vchcode and @Vchtype again keeps the same names from being declared twice.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(vCmdText);
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            // The extra serial-number query runs only when the base call opened the bill.
            RetBillData vData = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            if (vData.openBill)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    // Returns this bill's serial numbers, leaving out any SN that already appears
                    // on a draft=2 DlyOther line of VchType 30 whose SourceDlyOrder is this line's
                    // DlyOrder.
                    string cmdText = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                       not exists(Select 1 From DlyOther detail Where VchType = 30 and Draft = 2 and SourceDlyOrder = d.DlyOrder and 
				                                    exists(Select 1 From DlySN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                    dbHelper.AddParameter("@VchType", vchtype);
                    dbHelper.AddParameter("@VchCode", vchcode);
                    DataTable dt = dbHelper.ExecuteSQL(cmdText);
                    // Select("1 = 1") returns every row as a DataRow array, which is the form that
                    // serialdata and details hold.
                    vData.serialdata = dt.Select("1 = 1");
                }
            }
            return vData;
        }

        [WebMethod]
        public RetBillData LoadOtherBillData(string vchcodes,string dlyorders)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData vData = new RetBillData();

                string cmdText = @"Select ndx.Vchcode, ndx.VchType, ndx.Number, ndx.BtypeId, ndx.ProjectId,ndx.ktypeid as ndxktypeid, ndx.EtypeId, ndx.UserDefined01, ndx.UserDefined02, 
                                    ndx.UserDefined03, ndx.UserDefined04, ndx.UserDefined05, ndx.UserDefined06, ndx.UserDefined07, ndx.UserDefined08, ndx.UserDefined09, ndx.UserDefined10, 
									ndx.UserDefined11, ndx.UserDefined12, ndx.UserDefined13, ndx.UserDefined14, ndx.UserDefined15, ndx.UserDefined16, ds.PtypeId,
                                    ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(e.FullName, '') as eFullName,
                                    IsNull(de.FullName, '') as dFullName,
                                    IsNull(k.UserCode, '') as ndxkUserCode,
                                    IsNull(k.FullName, '') as ndxkFullName,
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
                                    p.ManSerialNum as ManageSerialNo,
                                    br.fullname AS pbrandtypename,
		                            Cast(ds.DlyOrder as nVarchar) as SerialGuid,
                                    Case When (ds.unit = 1 or ds.unit = 0) then 1 Else ds.unit End As Unit, 
                                    ds.Price, -1 * ds.Total as Total, ds.Discount, ds.DiscountPrice, -1 * ds.DiscountTotal as DiscountTotal, 
                                    ds.Tax, ds.TaxPrice, -1 * ds.TaxTotal as TaxTotal, -1 * ds.Tax_Total as Tax_Total,
                                    ds.BlockNo, ds.ProDate, ds.ProduceDate, -1 * ds.Qty as Qty,bd.ToQty as ToQty, -1 * ds.QtyOther as QtyOther, 
                                    ds.Comment, ds.DlyOrder, settle.Qty AS SettleQty, 
                                    ds.FreeDom01, ds.FreeDom02, ds.FreeDom03, ds.FreeDom04, ds.FreeDom05, ds.FreeDom06, ds.FreeDom07, ds.FreeDom08, ds.FreeDom09, ds.FreeDom10, 
                                    ds.FreeDom11, ds.FreeDom12, ds.FreeDom13, ds.FreeDom14, ds.FreeDom15, ds.FreeDom16, ds.FreeDomDateDif, ds.BtypeOtherCode, ds.DetailSign,
                                    ds.Ktypeid, IsNull(k2.UserCode, '') as kUserCode, IsNull(k2.FullName, '') as kFullName
                                From DlyOther ds
                                Left Join (Select ISNULL(-1*Sum(Qty),0) as Qty, SourceDlyOrder, SourceVchCode, SourceVchType 
                                           From dbo.DlySale Where  Draft = 2 AND Vchtype = 26 
                                           Group By SourceDlyOrder, SourceVchCode, SourceVchType 
                                           ) settle 
                                On ds.VchCode = settle.SourceVchCode and ds.DlyOrder = settle.SourceDlyOrder AND ds.Vchtype = settle.SourceVchType
                                Left Join ( Select ISNULL(Sum(Qty),0) as ToQty, SourceDlyOrder, SourceVchCode, SourceVchType  
                                            From dbo.DlyOther Where  Draft = 2 and usedtype = 1 AND Vchtype = 30     
                                            Group By SourceDlyOrder, SourceVchCode, SourceVchType  
                                            ) bd On ds.VchCode = bd.SourceVchCode and ds.DlyOrder = bd.SourceDlyOrder and ds.Vchtype = bd.SourceVchType 
                                Left Join DlyNdx ndx On ds.VchCode = ndx.VchCode
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Stock k On ndx.KtypeId = k.TypeId 
                                Left Join Stock k2 On ds.KtypeId = k2.TypeId 
                                Left Join Ptype p On ds.PtypeId = p.TypeId 
                                Left Join Custom1 c1 On ds.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On ds.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where ds.VchCode in ({0}) and DlyOrder in ({1})";
                // If either list is empty or null, details is set to null, serialdata stays unset
                // and no query runs.
                if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                    vData.details = null;
                else
                {
                    // The formatted IN lists come from ToIdList, so they hold only parsed numbers
                    // and commas, or the word NULL.
                    string vchcodeList = ToIdList(vchcodes);
                    string dlyorderList = ToIdList(dlyorders);
                    // Quantities and amounts are multiplied by -1 in the select. ToQty sums the
                    // draft=2, usedtype=1, VchType 30 DlyOther lines sourced from each line.
                    // SettleQty sums the negated Qty of draft=2, VchType 26 DlySale lines. Both
                    // are NULL when nothing matches. The two IN lists are applied independently,
                    // so a listed DlyOrder matches under any listed VchCode.
                    vData.details = dbHelper.ExecuteSQL(string.Format(cmdText, vchcodeList, dlyorderList)).Select("1 = 1");

                    string cmdText2 = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode in ({0}) and DlyOrder in ({1}) and 
                                       not exists(Select 1 From DlyOther detail Where VchType = 30 and Draft = 2 and SourceDlyOrder = d.DlyOrder and 
				                                    exists(Select 1 From DlySN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                    cmdText2 = string.Format(cmdText2, vchcodeList, dlyorderList);

                    // The first query took no parameters, so @VchType is the only one on the
                    // command. The value 25 fixes the voucher type that the serial rows are read
                    // from.
                    dbHelper.AddParameter("@VchType", 25);
                    DataTable dt = dbHelper.ExecuteSQL(cmdText2);
                    vData.serialdata = dt.Select("1 = 1");
                }
                return vData;
            }
        }

        private static string ToIdList(string values)
        {
            List<string> ids = new List<string>();
            foreach (string item in values.Split(','))
            {
                long id;
                // Each entry is trimmed of spaces and single quotes before parsing. For example, "
                // '12', 7,abc" yields 12 and 7, while abc fails TryParse and is dropped, giving
                // "12,7".
                if (long.TryParse(item.Trim().Trim('\'').Trim(), out id))
                    ids.Add(id.ToString());
            }
            // If nothing parsed, "NULL" makes the IN clause match no rows instead of leaving it
            // empty.
            return ids.Count == 0 ? "NULL" : string.Join(",", ids.ToArray());
        }

        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData vData = new RetBillData();
                
                // Header data comes from LoadBuildNdxData, which takes the code first and then the
                // type.
                vData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                // This procedure takes the type first and then the code, the reverse of the call
                // above.
                DataTable dt = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);

                // Every returned row becomes a detail line of the bill being built.
                vData.details = dt.Select(" 1 = 1 ");
                return vData;
            }
        }
    }
}
