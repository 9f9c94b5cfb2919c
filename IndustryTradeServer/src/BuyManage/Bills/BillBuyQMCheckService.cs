/*
 * Serves the purchase quality-check bill. It builds on the base bill loading in two ways: it
 * splits detail rows into two grids and fills in linked previous and next bills. It also exposes
 * two web methods that pull source rows into a new bill. LoadOtherBillData builds its filter from
 * comma-separated voucher codes or detail-row ids, each list passed through ToIdList. It returns
 * only the rows still left to carry forward. LoadBuildData asks BillProcFactory for the header and
 * details of one source voucher. The overrides call their base versions first and then add to or
 * replace what those produced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;

using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using CommonServer;
using CommonServer.Selector;
using CommonServer.Common;
using ServerCommonLibrary;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class BillBuyQMCheckService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Runs on a DbHelper owned by the caller, so it is not disposed here; the base call does
        /// the actual loading and this override only rearranges its result.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData billDataSet = base.LoadBillData(dbHelper, FBillLoadParams);

            // Only an opened bill is split. Rows with usedtype 1 fill the first detail grid and
            // rows with usedtype 2 fill the second; rows with any other usedtype appear in
            // neither.
            if (billDataSet.openBill)
            {
                // DataTable.Select returns an array of rows that stay attached to listData; when
                // no row matches, the array is empty rather than null.
                billDataSet.details = billDataSet.listData.Select("usedtype = 1");
                billDataSet.details2 = billDataSet.listData.Select("usedtype = 2");
            }

            // When openBill is false, details and details2 are returned exactly as the base call
            // left them.
            return billDataSet;
        }
        /// <summary>
        /// Any PrevBill and NextBill values the base call produced are replaced by the two queries
        /// below.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Previous bills are the check-index bills that the current bill's DlyCheck rows name
            // as their source.
            string comm = "Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdxCheck\r\n                           Where exists(Select 1 From DlyCheck Where SourceVchcode = DlyNdxCheck.Vchcode and SourceVchtype = DlyNdxCheck.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)\r\n                           Group By Vchcode, Vchtype, Number\r\n                           Order By Vchtype, Number";
            // Both values are bound as parameters and never concatenated into the query text, so
            // the same SQL string serves every bill.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // Each returned row carries a constant BillType of 0 next to its voucher code, type
            // and number.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(comm);

            // Next bills are index bills of types 34 or 161 whose DlyBuy rows point back to this
            // bill through SourceVchcode2/SourceVchtype2.
            comm = "Select Vchcode, Vchtype, Number, 0 as BillType\r\n                    From DlyNdx Where Vchtype In (34, 161) and exists(Select 1 From DlyBuy Where SourceVchcode2 = @Vchcode and SourceVchtype2 = @Vchtype and Vchcode = DlyNdx.Vchcode)\r\n                    Group By Vchcode, Vchtype, Number\r\n                    Order By Vchtype, Number";
            // Parameters are cleared before the second query because the same names are added
            // again on the same command.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // Grouping by Vchcode, Vchtype and Number collapses the many detail rows of one target
            // bill into a single entry.
            retViewBill.NextBill = dbHelper.ExecuteSQL(comm);
        }

        /// <summary>
        /// Pulls outstanding quality-check detail rows into the calling bill, selected either by
        /// whole vouchers or by individual detail rows.
        /// </summary>
        [WebMethod]
        public RetBillData LoadOtherBillData(string vchcodes,string dlyorders)
        {
            // The helper is disposed when the method returns, including the path where no query
            // runs.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only details is filled in; every other field of the returned object keeps its
                // default value.
                RetBillData billData = new RetBillData();
                // The condition holds a format placeholder, not the ids themselves. For vchcodes
                // "5,6", it becomes "d.Vchcode in (5,6)" once string.Format runs below.
                StringBuilder condition = new StringBuilder();
                // When vchcodes is given it takes precedence and dlyorders is ignored; the format
                // argument not chosen here is still filled but goes unused.
                if (string.IsNullOrEmpty(vchcodes))
                    condition.Append("d.Dlyorder in ({1})");
                else
                    condition.Append("d.Vchcode in ({0})");
                // Only rows not yet fully carried on are returned: Qty shows the remaining Qty -
                // ToQty, and rows where ToQty has reached Qty are filtered out.
                string sql = "Select ndx.VchCode, ndx.VchType, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId, \r\n                             IsNull(ndx.ProjectId, '') as ProjectId, IsNull(ndx.EtypeId, '') as EtypeId,\r\n                             IsNull(b.FullName, '') as bFullName,\r\n                             IsNull(e.FullName, '') as eFullName,\r\n                             IsNull(de.FullName, '') as dFullName,\r\n                             ndx.MtypeId,IsNull(m.FullName, '') as mFullName,\r\n                             IsNull(ndx.UserDefined01, '') as UserDefined01,\r\n                             IsNull(ndx.UserDefined02, '') as UserDefined02,\r\n                             IsNull(ndx.UserDefined03, '') as UserDefined03,\r\n                             IsNull(ndx.UserDefined04, '') as UserDefined04,\r\n                             IsNull(ndx.UserDefined05, '') as UserDefined05,\r\n                             IsNull(ndx.UserDefined06, '') as UserDefined06,\r\n                             IsNull(ndx.UserDefined07, '') as UserDefined07,\r\n                             IsNull(ndx.UserDefined08, '') as UserDefined08,\r\n                             IsNull(ndx.UserDefined09, '') as UserDefined09,\r\n                             IsNull(ndx.UserDefined10, '') as UserDefined10,\r\n                             IsNull(ndx.UserDefined11, '') as UserDefined11,\r\n                             IsNull(ndx.UserDefined12, '') as UserDefined12,\r\n                             IsNull(ndx.UserDefined13, '') as UserDefined13,\r\n                             IsNull(ndx.UserDefined14, 0) as UserDefined14,\r\n                             IsNull(ndx.UserDefined15, 0) as UserDefined15,\r\n                             IsNull(ndx.UserDefined16, 0) as UserDefined16,\r\n                             IsNull(ndx.Summary, '') as Summary,\r\n                             IsNull(d.PtypeId, '') as PtypeId,\r\n                             IsNull(d.KtypeId, '') as KtypeId, \r\n                             d.BlockNo, d.ProDate, d.ProduceDate, NdxOrder.Number As OrderNumber,\r\n                             Case When p.bCustom1 = 1 Then IsNull(d.UserDefined01, '') Else Cast(''as nVarchar) End as FtypeId,\r\n                             Case When p.bCustom2 = 1 Then IsNull(d.UserDefined02, '') Else Cast(''as nVarchar) End as StypeId,\r\n                             Case When p.bCustom3 = 1 Then IsNull(d.Custom3, '') Else Cast(''as nVarchar) End as c3typeid,\r\n                             Case When p.bCustom4 = 1 Then IsNull(d.Custom4, '') Else Cast(''as nVarchar) End as c4typeid,\r\n                             p.bBlockNo as ManageBlockNo,\r\n\t\t\t                 p.bCustom1 as ManageCustom1,\r\n\t\t\t                 p.bCustom2 as ManageCustom2,\r\n\t\t\t                 p.bCustom3 as ManageCustom3,\r\n\t\t\t                 p.bCustom4 as ManageCustom4,\r\n                             IsNull(p.UserCode, '') as pUserCode, \r\n                             IsNull(p.FullName, '') as pFullName, \r\n                             IsNull(p.Name, '') as pname, \r\n                             IsNull(p.NamePy, '') as pnamepy, \r\n                             IsNull(p.Area, '') as parea, \r\n                             IsNull(p.SafeDayCount, '') as psafedaycount, \r\n                             IsNull(k.UserCode, '') as kUserCode,\r\n                             IsNull(k.FullName, '') as kFullName,\r\n\t\t\t\t\t\t\t case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,\r\n                             p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, \r\n                             IsNull(p.UnitOther, '') as punitother, \r\n                             IsNull(p.Unit1, '') as BillUnit,\r\n\t\t\t\t\t\t\t IsNull(p.Unit1, '') as BaseUnit,\r\n                             IsNull(p.Unit2, '') as BillUnitFZ,IsNull(p.Unit3, '') as BillUnitFZ2,\r\n                             IsNull(p.Standard, '') as Standard,\r\n                             IsNull(p.Type, '') as Type,\r\n                             IsNull(p.BarCode, '') as barcode,Isnull(p.Unitfz,'') as UnitFz,\r\n                             IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2,\r\n                             IsNull(c1.FullName, '') as ct1fullname,\r\n                             IsNull(c2.FullName, '') as ct2fullname,\r\n                             IsNull(d.Comment, '') as Comment,\r\n                             1 As Unit, d.DlyOrder, d.Qty - d.ToQty As Qty,\r\n                             IsNull(d.FreeDom01, '') as FreeDom01,\r\n                             IsNull(d.FreeDom02, '') as FreeDom02,\r\n                             IsNull(d.FreeDom03, '') as FreeDom03,\r\n                             IsNull(d.FreeDom04, '') as FreeDom04,\r\n                             IsNull(d.FreeDom05, '') as FreeDom05,\r\n                             IsNull(d.FreeDom06, '') as FreeDom06,\r\n                             IsNull(d.FreeDom07, '') as FreeDom07,\r\n                             IsNull(d.FreeDom08, '') as FreeDom08,\r\n                             IsNull(d.FreeDom09, '') as FreeDom09,\r\n                             IsNull(d.FreeDom10, '') as FreeDom10,\r\n                             d.FreeDom11, d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16, d.FreeDomDateDif,\r\n                             dlyorder.Dlyorder As SourceDlyorder2, dlyorder.Vchcode As SourceVchcode2, dlyorder.Vchtype As SourceVchtype2,dlyorder.Discount\r\n                             From DlyCheck d \r\n                             Left Join DlyNdxCheck ndx On d.VchCode = ndx.VchCode \r\n                             Left Join BakDlyOrder dlyorder On d.SourceDlyorder = dlyorder.Dlyorder\r\n                             Left Join DlyNdxOrder NdxOrder On dlyorder.VchCode = NdxOrder.VchCode \r\n                             Left Join Ptype p On d.PtypeId = p.TypeId \r\n                             Left Join Stock k On d.KtypeId = k.TypeId\r\n                             Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId\r\n                             Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId\r\n                             Left Join Btype b On ndx.BtypeId = b.TypeId\r\n                             Left Join Employee e On ndx.EtypeId = e.TypeId\r\n                             Left Join DepartMent de On ndx.ProjectId = de.TypeId\r\n                             Left Join Mtype m on ndx.MtypeId = m.TypeId\r\n                             Where " + condition.ToString() + " \r\n                             And d.Qty > d.ToQty\r\n                             Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";

                // When neither list is given, details stays null and no query runs.
                if (string.IsNullOrEmpty(vchcodes)&&string.IsNullOrEmpty(dlyorders))
                    billData.details = null;
                else
                    billData.details = dbHelper.ExecuteSQL(string.Format(sql, ToIdList(vchcodes), ToIdList(dlyorders))).Select();

                // With dlyorders "101, 102" and no vchcodes, the filter is d.Dlyorder in
                // (101,102). Only rows among those where Qty still exceeds ToQty come back, sorted
                // by date, voucher, RowNo and DlyOrder.
                return billData;
            }
        }

        /// <summary>
        /// Keeps only entries that parse as long integers and re-prints them, so nothing but digits
        /// and commas reaches the SQL. For example, " 12, x,7" becomes "12,7". An empty input, or
        /// one with no valid entries, becomes "NULL"; IN (NULL) then matches no rows.
        /// </summary>
        private static string ToIdList(string ids)
        {
            // Collects the re-printed ids in input order; duplicates are kept as they appear.
            List<string> items = new List<string>();
            // A null or empty list skips parsing and falls straight through to the "NULL" result.
            if (!string.IsNullOrEmpty(ids))
            {
                // Empty entries, such as the one between the commas in "1,,2", fail to parse below
                // and are dropped.
                foreach (string item in ids.Split(','))
                {
                    long id;
                    // Trim allows spaces around each entry. Re-printing through long normalises
                    // the text, so "007" becomes "7".
                    if (long.TryParse(item.Trim(), out id))
                        items.Add(id.ToString());
                }
            }
            // With one or more valid ids, the result is a comma-joined list with no spaces;
            // otherwise it is the literal "NULL".
            return items.Count > 0 ? string.Join(",", items.ToArray()) : "NULL";
        }

        /// <summary>
        /// Builds a purchase bill from a quality-check voucher; the parameter names are used as
        /// they stand by the calling script.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype,int dvchtype)
        {
            // The helper opened here is not handed to either factory call, since neither call
            // takes one.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData billData = new RetBillData();
                // The header comes from the factory using both the source voucher code and its
                // type.
                billData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                // This empty table is replaced straight away by the procedure's result on the next
                // statement.
                DataTable dtSource = new DataTable();

                // The detail rows come from the build procedure for the source voucher only.
                // sourcevchtype is used just for the header, and dvchtype is not read.
                dtSource = BillProcFactory.P_BuildBill_BillQMCheckToBillBuy(sourcevchvode);

                // Select with no filter returns every row of the procedure's result as an array.
                DataRow[] drSource = dtSource.Select();
                // Only details and ndxData are set; details2 is not filled for a built bill.
                billData.details = drSource;
                return billData;
            }
        }
    }

}
