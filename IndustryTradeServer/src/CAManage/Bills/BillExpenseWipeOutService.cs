/*
 * Loads other-receivable write-off bills and adds source-bill figures to the base bill data.
 * LoadBillData splits the opened bill's list rows into two detail sets by usedtype. When the
 * source is a type 144 bill, it also adds a footer holding that bill's total minus the amounts
 * already written off against it by bills with Draft = 2. LoadPrevNextBillDetail sets the
 * previous-bill list to the bill's source. The two web methods each open and dispose their own
 * DbHelper: LoadOtherBill reads a source bill's header with its balance and matching type-145
 * DifaType rows, and CheckHasSourceBill tests whether a bill exists with Draft = 2.
 */
using CommonServer.Bills;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using CommonServer;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.CAManage.Bills
{
    /// <summary>
    /// 其他应收核销服务类。
    /// </summary>
    public class BillExpenseWipeOutService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Splits the list rows by usedtype into the two detail sets, 1 and 2.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base call fills openBill, listData and ndxData, and everything below runs only
            // when a bill was opened.
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retBillData.openBill)
            {
                DataTable vchtable = retBillData.listData;
                // Rows whose usedtype is neither 1 nor 2 land in neither detail set.
                retBillData.details = vchtable.Select("usedtype = 1");
                retBillData.details2 = vchtable.Select("usedtype = 2");
                // Reads the first header row directly, so an opened bill must have at least one
                // ndxData row or this line throws.
                int sourcevchtype = AppUtils.ToInt32(retBillData.ndxData.Rows[0]["sourcevchtype"]);
                int sourcevchcode = AppUtils.ToInt32(retBillData.ndxData.Rows[0]["sourcevchcode"]);
                // Only a source bill of type 144 gets a footer with its remaining balance.
                if (sourcevchcode > 0 && sourcevchtype == 144)
                {
                    // 计算已经被其他应收单核销的金额
                    string sql = @"Select n.*, IsNull(d.Total, 0) as SourceTotal, IsNull(d.AtypeId, '') as AtypeId, IsNull(sd.Total, 0) as BalancedTotal,
                               IsNull(d.Total, 0) - IsNull(sd.Total, 0) as BalanceTotal
                               From DlyNdx n Left Join DlyA d On n.VchCode = d.VchCode
                               Left Join
                               (Select nn.SourceVchType, nn.SourceVchCode, Sum(da.Total) as Total
                               From DlyNdx nn Left Join DlyA da On nn.Vchcode = da.VchCode
                               Where da.UsedType in (1, 2) and nn.Draft = 2
                               Group By nn.SourceVchType, nn.SourceVchCode) sd
                               On n.VchCode = sd.SourceVchCode and n.VchType = sd.SourceVchType
                               Where n.VchCode = @VchCode
                               and n.VchType = @VchType
                               and d.UsedType = 1";
                    // Worked example: a source total of 1000, with 300 and 200 written off by
                    // bills with Draft = 2 in usedtype 1 or 2 rows, gives BalancedTotal 500 and
                    // BalanceTotal 500.
                    dbHelper.AddParameter("@VchCode", sourcevchcode);
                    dbHelper.AddParameter("@VchType", sourcevchtype);
                    DataTable sourceVch = dbHelper.ExecuteSQL(sql);
                    // The "1 = 1" filter returns every result row as the array that detailsfoot
                    // holds.
                    retBillData.detailsfoot = sourceVch.Select("1 = 1");
                }
            }
            return retBillData;
        }

        /// <summary>
        /// The previous-bill list is the source bill that this bill points to.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // PrevBill is assigned after the base call, so this query's result is the
            // previous-bill list callers receive.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // The exists clause keeps the rows that the given bill names as its source, so the
            // list holds that bill's source; BillType is fixed at 0 for every row.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType 
                            From DlyNdx d
                            Where exists(Select 1 From DlyNdx Where SourceVchcode = d.Vchcode and SourceVchtype = d.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                            Group By Vchcode, Vchtype, Number
                            Order By Vchtype, Number";
            // Cleared so the names added by the base call do not clash.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// 单据中其他单据，如存货核销单
        /// </summary>
        [WebMethod]
        public RetBillData LoadOtherBill(int vchcode, int vchtype)
        {
            // The using block disposes the helper on every return path.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                // BalanceTotal is computed as in LoadBillData, and the extra joins add display
                // names, each defaulting to '' when its lookup finds no row.
                string sql = @"Select n.*, IsNull(d.Total, 0) as SourceTotal, IsNull(d.AtypeId, '') as AtypeId, IsNull(sd.Total, 0) as BalancedTotal,
                                IsNull(d.Total, 0) - IsNull(sd.Total, 0) as BalanceTotal, IsNull(di.Atype, '') as Atype,
                                IsNull(e.FullName, '') as eFullName,
                                IsNull(de.FullName, '') as dFullName,
                                IsNull(d.aFullName, '') as aFullName,
                                IsNull(m.FullName, '') as mFullName
                                From DlyNdx n 
                                Left Join (Select da.*, IsNull(ac.FullName, '') as aFullName From DlyA da Left Join AtypeCW ac On da.AtypeId = ac.TypeId) d On n.VchCode = d.VchCode
                                Left Join DifaType di On n.Difatype = di.Rec
                                Left Join Employee e On n.ETypeId = e.TypeId
                                Left Join DepartMent de On n.ProjectId = de.TypeId
                                Left join Mtype m on n.Mtypeid = m.typeid
                                Left Join
                                (Select nn.SourceVchType, nn.SourceVchCode, Sum(da.Total) as Total
                                From DlyNdx nn Left Join DlyA da On nn.Vchcode = da.VchCode
                                Where da.UsedType in (1, 2) and nn.Draft = 2
                                Group By nn.SourceVchType, nn.SourceVchCode) sd
                                On n.VchCode = sd.SourceVchCode and n.VchType = sd.SourceVchType
                                Where n.VchCode = @VchCode
                                and n.VchType = @VchType
                                and d.UsedType = 1";
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                // The SQL has no format placeholders, so this formatting leaves the text unchanged
                // and the values come from the parameters.
                retBillData.ndxData = dbHelper.ExecuteSQL(string.Format(sql, vchcode, vchtype));
                // When no header row matches, otherData stays unset and the caller gets only the
                // empty ndxData.
                if (retBillData.ndxData.Rows.Count > 0)
                {
                    // Atype comes from the DifaType join and is '' when that join found nothing,
                    // so the lookup then matches rows whose Atype is ''.
                    string atype = retBillData.ndxData.Rows[0]["atype"].ToString();
                    // The @VchCode and @VchType parameters are still attached alongside @AtypeId;
                    // only @AtypeId is used here.
                    sql = @"Select * From DifaType Where VchType = 145 and Atype = @AtypeId";
                    dbHelper.AddParameter("@AtypeId", atype);
                    retBillData.otherData = dbHelper.ExecuteSQL(sql);
                }
                return retBillData;
            }
        }

        /// <summary>
        /// 检测是否有源单
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckHasSourceBill(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The parameters are bound by name, so the order of the AddParameter calls does
                // not matter.
                string sql = @"if exists(Select 1 From DlyNdx Where Draft = 2 And VchType = @VchType and VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                // The query returns 1 only when a DlyNdx row with this type and code has Draft =
                // 2, so any other bill state yields false.
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
