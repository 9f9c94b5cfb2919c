/*
 * Loads data for a check bill whose rows (DlyCheck) are drawn from order rows, and links it to
 * related documents. LoadBillData reuses the base loading and, for an opened bill, exposes its
 * list rows as detail rows. LoadPrevNextBillDetail fills PrevBill with the order documents the
 * check rows came from and NextBill with check documents that name this bill as their source.
 * LoadOtherBillData takes comma-separated voucher codes and detail-row ids, filters them through
 * ToIdList, and returns the matching order detail rows with their remaining quantity.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class BillBuySendCheckService : CommonServer.Bills.BillParentService
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper,TBillLoadParams FBillLoadParams)
        {
            RetBillData res = base.LoadBillData(dbHelper, FBillLoadParams);
            // Only an opened bill gets details; otherwise the base result is returned unchanged.
            if (res.openBill)
            {
                // Select() with no filter returns every row of listData as an array, so details
                // mirror the list table.
                res.details = res.listData.Select();
            }
            return res;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
          #region Prev data
          // The base call runs first; PrevBill and NextBill are then overwritten by the two
          // queries below.
          base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Previous documents are order index rows (DlyNdxOrder) that appear as
            // SourceVchcode/SourceVchtype on any DlyCheck row of this bill; grouping collapses an
            // order referenced by several rows into one result row.
            string strSQL = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdxOrder
                           Where exists(Select 1 From DlyCheck Where SourceVchcode = DlyNdxOrder.Vchcode and SourceVchtype = DlyNdxOrder.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(strSQL);

            #endregion

            #region Next data
            // Next documents are check index rows whose DlyCheck rows carry this bill's code and
            // type as their source.
            strSQL = @"Select Vchcode, Vchtype, Number, 0 as BillType
                    From DlyNdxCheck Where exists(Select 1 From DlyCheck Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdxCheck.Vchcode)
                    Group By Vchcode, Vchtype, Number
                    Order By Vchtype, Number";

            // The second query reuses the same parameter names, so the parameters from the first
            // query are cleared before they are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(strSQL);

            #endregion
        }

        /// <summary>
        /// Trims each comma-separated token and keeps only those that parse as a long, so the
        /// result can be placed straight into an SQL IN list; for example " 12, x,34 " becomes
        /// "12,34".
        /// </summary>
        private static string ToIdList(string ids)
        {
            // Null or empty input is returned as it is; the caller treats both as "nothing to
            // load".
            if (string.IsNullOrEmpty(ids))
                return ids;
            // If no token parses, the join yields an empty string, which the caller also treats as
            // nothing to load.
            return string.Join(",", ids.Split(',')
                .Select(s => s.Trim())
                .Where(s => { long v; return long.TryParse(s, out v); })
                .ToArray());
        }

        [WebMethod]
        public RetBillData LoadOtherBillData(string vchcodes,string dlyorders)
        {
            // One helper covers the single query below and is disposed when the method returns.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only details is set on this result; no other field is filled here.
                RetBillData ret = new RetBillData();
                // {0} takes the voucher codes and {1} the detail-row ids, which also restrict the
                // two quantity subqueries. Qty is the stored quantity minus iniToQtyBuySendCheck,
                // plus iniToQtyReject, minus the summed draft quantity of vchtype 146 check rows,
                // plus the summed draft 拒收 quantity of vchtype 147 rows: with 100, 30, 5, 20 and
                // 10 that is 100 - 30 + 5 - 20 + 10 = 65. Custom columns are blanked unless the
                // product enables them, and any CostMode not listed maps to an empty string.
                string strSql = @"Select ndx.VchCode, ndx.Number As ordernumber, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId, 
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
                                IsNull(d.PtypeId, '') as PtypeId, 
                                IsNull(d.KtypeId, '') as KtypeId, 
                                d.BlockNo, d.ProDate, d.ProduceDate,
                                Case When p.bCustom1 = 1 Then IsNull(d.UserDefined01, '') Else '' End as FtypeId, 
                                Case When p.bCustom2 = 1 Then IsNull(d.UserDefined02, '') Else '' End as StypeId, 
                                Case When p.bCustom3 = 1 Then IsNull(d.Custom3, '') Else '' End as c3typeid, 
                                Case When p.bCustom4 = 1 Then IsNull(d.Custom4, '') Else '' End as c4typeid, 
                                p.bBlockNo as ManageBlockNo,
			                    p.bCustom1 as ManageCustom1,
			                    p.bCustom2 as ManageCustom2,
			                    p.bCustom3 as ManageCustom3,
			                    p.bCustom4 as ManageCustom4,
                                IsNull(p.UserCode, '') as pUserCode, 
                                IsNull(p.FullName, '') as pFullName, 
                                IsNull(p.Name, '') as pname, 
                                IsNull(p.NamePy, '') as pnamepy, 
                                IsNull(p.Area, '') as parea, 
                                IsNull(p.SafeDayCount, '') as psafedaycount, 
								case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, 
                                IsNull(p.UnitOther, '') as punitother, 
                                IsNull(p.Unit1, '') as BillUnit, 
								IsNull(p.Unit1, '') as BaseUnit,
                                IsNull(p.Unit2, '') as BillUnitFZ,IsNull(p.Unit3, '') as BillUnitFZ2, 
                                IsNull(p.Standard, '') as Standard, 
                                IsNull(p.Type, '') as Type, 
                                IsNull(p.BarCode, '') as barcode,Isnull(p.Unitfz,'') as UnitFz, 
                                IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
                                IsNull(d.Comment, '') as Comment, 
                                1 As Unit, d.DlyOrder, d.Qty - d.iniToQtyBuySendCheck + d.iniToQtyReject - IsNull(a.Qty,0) + IsNull(c.Qty, 0) As Qty,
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
                                d.FreeDom11, d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16, d.FreeDomDateDif
                                From BakDlyOrder d 
                                Left Join (Select SourceDlyorder,Sum(Qty) As Qty From DlyCheck Where Vchtype = 146 And Draft = 2 
                                And SourceDlyorder In ({1}) Group By SourceDlyorder) a On a.SourceDlyorder = d.Dlyorder 
                                Left Join (Select SourceDlyorder2,Sum(Qty) As Qty From DlyCheck Where Vchtype = 147 And Draft = 2
                                And UsedType = 2 And Mode = '拒收' And SourceDlyorder2 In ({1}) Group By SourceDlyorder2) c On c.SourceDlyorder2 = d.Dlyorder 
                                Left Join DlyNdxOrder ndx On d.VchCode = ndx.VchCode 
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Stock k On d.KtypeId = k.TypeId
                                Left Join Ptype p On d.PtypeId = p.TypeId 
                                Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where d.VchCode in ({0}) and d.DlyOrder in ({1})
                                Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";

                // Both lists are filtered before use, so "5, abc,7" becomes "5,7" and an input
                // with no numeric token becomes empty.
                vchcodes = ToIdList(vchcodes);
                dlyorders = ToIdList(dlyorders);
                // The query needs both lists; if either is empty after filtering, no SQL runs and
                // details is left null.
                if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                {
                    ret.details = null;
                }
                else
                {
                    // Select("1 = 1") matches every row, so details holds all returned rows in the
                    // query's date, voucher, row-number order.
                    ret.details = dbHelper.ExecuteSQL(string.Format(strSql, vchcodes, dlyorders)).Select("1 = 1");
                }
                return ret;


            }
        }
        
    }
}
