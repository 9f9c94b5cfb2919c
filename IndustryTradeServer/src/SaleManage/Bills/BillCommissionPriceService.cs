/*
 * Loads bills through BillParentService with three changes. Detail rows of an opened bill are cut
 * to those with usedtype = 1. The previous-bill lookup is replaced by a query for the bills that
 * the current bill's DlyOther lines name as their source. LoadOtherBillData reads chosen DlyOther
 * lines with joined names and amounts with their signs flipped. It takes two comma lists and turns
 * each value into its own SQL parameter through AddListParameters before filling the two IN
 * clauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using System.Text.RegularExpressions;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Bills;
using CommonServer.Report;
using ServerCommonLibrary;

namespace IndustryTradeServer.SaleManage.Bills
{
    public class BillCommissionPriceService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 装入单据数据
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Only an opened bill is filtered: details becomes the listData rows whose usedtype is
            // 1, as a row array. Otherwise details stays as the base set it.
            if (retBillData.openBill)
                retBillData.details = retBillData.listData.Select("usedtype = 1");
            return retBillData;
        }
        /// <summary>
        /// 装入上一单据，下一单据的数据
        /// </summary>
        /// <param name="dbHelper">数据访问器</param>
        /// <param name="vchcode">单据内码</param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="retViewBill">返回数据</param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base runs first and this code then replaces only PrevBill, so the base's
            // previous-bill table is overwritten and the rest of retViewBill is kept.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            //取得前一张单据
            string s_SQLPrevBill = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            // The query returns the DlyNdx bills that the current bill's DlyOther lines cite as
            // their source. Group By lists each source once even when several lines point to it,
            // and BillType is always 0.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // Rows come sorted by Vchtype and then Number. An empty table means no line of the
            // current bill has a source.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(s_SQLPrevBill);
        }
        /// <summary>
        /// 将原单发生的其他项。
        /// </summary>
        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            // Returns the base result unchanged; the override only puts WebMethod on it.
            RetBillData bill = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            return bill;
        }
        /// <summary>
        /// 装入费用单其他项数据
        /// </summary>
        [WebMethod]
        public RetBillData LoadOtherBillData(string vchcodes, string dlyorders)
        {
            // Opens its own DbHelper, so the list parameters added below last only for this call.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                // Lines come from DlyOther with DlyNdx, Btype, Employee, DepartMent, Stock, Ptype,
                // Custom1, Custom2, BrandType and Mtype left-joined, so a missing match gives ''
                // where IsNull wraps the column and null elsewhere. Total, DiscountTotal,
                // TaxTotal, Tax_Total, Qty, ToQty and QtyOther come back negated, so a stored Qty
                // of 5 is read as -5; prices keep their sign. A Unit of 0 or 1 comes back as 1,
                // and CostMode 0, 1, 3 and 4 get text labels while any other code gives ''.
                string sql = @"Select ndx.Vchcode, ndx.VchType, ndx.Number, ndx.BtypeId, ndx.ProjectId,ndx.ktypeid, ndx.EtypeId, ndx.UserDefined01, ndx.UserDefined02, 
                                    ndx.UserDefined03, ndx.UserDefined04, ndx.UserDefined05, ndx.UserDefined06, ndx.UserDefined07, ndx.UserDefined08, ndx.UserDefined09, ndx.UserDefined10, 
									ndx.UserDefined11, ndx.UserDefined12, ndx.UserDefined13, ndx.UserDefined14, ndx.UserDefined15, ndx.UserDefined16, ds.PtypeId,
                                    IsNull(b.FullName, '') as bFullName,
                                    IsNull(e.FullName, '') as eFullName,
                                    IsNull(de.FullName, '') as dFullName,
                                    IsNull(k.UserCode, '') as kUserCode,
                                    IsNull(k.FullName, '') as kFullName,
                                    ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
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
                                    dbo.fn_GetBarCode(p.typeid, 1) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                                    IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                    IsNull(p.PrePrice4, 0) as RetailPrice, 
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
                                    ds.BlockNo, ds.ProDate, -1 * ds.Qty as Qty, -1*ds.Qty as ToQty, -1 * ds.QtyOther as QtyOther, 
                                    ds.Comment, ds.DlyOrder, 
                                    ds.FreeDom01, ds.FreeDom02, ds.FreeDom03, ds.FreeDom04, ds.FreeDom05, ds.FreeDom06, ds.FreeDom07, ds.FreeDom08, ds.FreeDom09, ds.FreeDom10, 
                                    ds.FreeDom11, ds.FreeDom12, ds.FreeDom13, ds.FreeDom14, ds.FreeDom15, ds.FreeDom16, ds.FreeDomDateDif, ds.BtypeOtherCode 
                                From DlyOther ds 
                                Left Join DlyNdx ndx On ds.VchCode = ndx.VchCode
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Stock k On ndx.KtypeId = k.TypeId 
                                Left Join Ptype p On ds.PtypeId = p.TypeId 
                                Left Join Custom1 c1 On ds.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On ds.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where ds.VchCode in ({0}) and DlyOrder in ({1})";
				// If either list is null or empty, no query runs and details stays null, so
				// callers must treat null as meaning there are no lines.
				if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                    retBillData.details = null;
                else
                    retBillData.details = dbHelper.ExecuteSQL(string.Format(sql, AddListParameters(dbHelper, "@Vchcode", vchcodes), AddListParameters(dbHelper, "@DlyOrder", dlyorders))).Select("1 = 1");

                return retBillData;
            }
        }

        /// <summary>
        /// 将逗号分隔的值逐个作为参数加入，返回参数名列表
        /// </summary>
        private static string AddListParameters(DbHelper dbHelper, string prefix, string values)
        {
            // RemoveEmptyEntries drops empty pieces, so "3,,4" gives two items. Names are numbered
            // by kept item, giving @DlyOrder0,@DlyOrder1 for that prefix.
            string[] items = values.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> names = new List<string>();
            for (int index = 0; index < items.Length; index++)
            {
                // A name is the prefix plus the position, so two calls on one helper need
                // different prefixes. Values are trimmed and go in only as parameters; only the
                // generated names enter the SQL text.
                string name = prefix + index;
                dbHelper.AddParameter(name, items[index].Trim());
                names.Add(name);
            }
            return string.Join(",", names.ToArray());
        }
    }
}
