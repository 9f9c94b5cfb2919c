/*
 * Backs a bill-selection page with two grids: a header grid filled by the BuySendCheckNdx
 * procedure wrapper, and a detail grid built from a comma-separated vchcode list. Initialize gives
 * each data source its own clone of the page parameters. It also sets two Context flags for an
 * additional option, whose value SaveSelectBillAdditional stores per vchtype. The client fetches
 * details through GetDetail, which builds a fresh detail source from the parameters it is given.
 * Detail rows come either from a procedure named in the parameters or from an inline query with
 * one SQL parameter per vchcode.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 获取入库单数据
    /// </summary>
    public class GetBillQMCheckService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            var ndxPageParams = PageParams.Clone();
            var detailPageParams = PageParams.Clone();
            Context["NdxData"] = new GetBillQMCheckNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxPageParams);
            Context["DetailData"] = new GetBillQMCheckDetailDataSource(AppUtils.ConnectionString, (HashObject)detailPageParams);
            //是否显示附加项
            Context["ShowAdditional"] = PageParams.GetValue<int>("sourcevchtype", 0) == (int)BillType.SR01 || PageParams.GetValue<int>("sourcevchtype", 0) == (int)BillType.QX012;
            //获取保存的附加项中的“生成往来账不区分单价和金额”的值
            Context["IsAdditional"] = BillProcFactory.GetSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0));
        }

        /// <summary>
        /// 保存附加项
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="value">附加项：生成往来账不区分单价和金额</param>
        [WebMethod]
        [NeedSyncProxy]
        public void SaveSelectBillAdditional(int vchtype, bool value)
        {
            // Stores the flag for the given vchtype. Initialize reads it back through
            // GetSelectBillAdditional, using the page's sourcevchtype.
            BillProcFactory.SaveSelectBillAdditional(vchtype, value);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        /// <summary>
        /// A result with rows is returned as is. An empty one is replaced by a new DataTable with
        /// no columns, so an empty answer does not carry the query's schema.
        /// </summary>
        protected override DataTable LoadDetailData(IHashObject param)
        {
            var dataSource = new GetBillQMCheckDetailDataSource(AppUtils.ConnectionString, (HashObject)param);
            DataTable dt = dataSource.QueryData;
            if (dt.Rows.Count > 0)
            {
                return dt;
            }

            return new DataTable();
        }
    }

    /// <summary>
    /// GetBillQMCheckNdxDataSource
    /// </summary>
    [Serializable]
    [DelayQuery]
    public class GetBillQMCheckNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public GetBillQMCheckNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        #region 查询

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The supplied dbHelper is not used; the procedure wrapper runs with the parameters
            // stored in the constructor.
            return LoadDataByProc(queryParams);
        }

        #endregion

        private DataTable LoadDataByProc(HashObject param)
        {
            return BillProcFactory.P_Jxc_SelectBill_BuySendCheckNdx(param);
        }
    }

    /// <summary>
    /// GetBillQMCheckDetailDataSource
    /// </summary>
    [Serializable]
    [DelayQuery]
    public class GetBillQMCheckDetailDataSource : XWDbPagerDataSource
    {
        public GetBillQMCheckDetailDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            queryParams = queryParams2;
        }

        /// <summary>
        /// DoQuery
        /// DataSource - Callback 获取数据方法
        /// </summary>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string vchcodelist = queryParams.GetValue<string>("vchcodelist");
            // A missing, empty or "0" list returns an empty table before any parameter is added.
            if (String.IsNullOrEmpty(vchcodelist) || vchcodelist == "0")
            {
                return new DataTable();
            }
            // When DlyProcName is given, that procedure runs with the whole list string and the
            // current user id, and the inline query below is skipped. The named procedure must
            // accept @VchcodeList and @OperatorID.
            if (!String.IsNullOrEmpty(queryParams.GetValue<string>("DlyProcName", "")))
            {
                dbHelper.AddParameter("@VchcodeList", vchcodelist);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("DlyProcName"));
            }
            // Empty entries are dropped. ",," therefore yields no codes and returns an empty
            // table, while "12, 15,,20" yields three codes.
            string[] vchcodes = vchcodelist.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (vchcodes.Length == 0)
            {
                return new DataTable();
            }
            // Each trimmed code gets its own parameter. For "12, 15,,20" this adds @Vchcode0 =
            // "12", @Vchcode1 = "15" and @Vchcode2 = "20", and the IN list becomes
            // @Vchcode0,@Vchcode1,@Vchcode2.
            string[] vchcodeParams = new string[vchcodes.Length];
            for (int i = 0; i < vchcodes.Length; i++)
            {
                vchcodeParams[i] = "@Vchcode" + i;
                dbHelper.AddParameter(vchcodeParams[i], vchcodes[i].Trim());
            }
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            string sql = "";
            // SumQty is the Qty of the DlyCheck row whose Dlyorder equals O.SourceDlyorder, and
            // Qty2 is that value minus O.Qty. Subquery a totals Qty and ToQty of UsedType 2 rows
            // in the named mode, per source row and vchcode. For example, O.Qty 10, O.ToQty 4,
            // a.Qty 3 and a.ToQty 1 give Qty3 3 and ToQty 5, and the row is kept because 4 < 10.
            // If O.ToQty equals O.Qty and no a row exists, the comparison on a is NULL and the row
            // is dropped.
            sql = string.Format(@"SELECT O.VCHCODE, O.PTYPEID, DlyCheck.Qty As SumQty, O.Qty, DlyCheck.Qty - O.Qty As Qty2, IsNull(a.Qty, 0) as Qty3, O.ToQty + IsNull(a.ToQty, 0) as ToQty, 
 O.SourceDLYORDER As DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME,dlyndxorder.number,
 O.UserDefined01 AS ftypeid, O.UserDefined02 AS stypeid, O.Custom3 AS c3typeid, O.Custom4 AS c4typeid, 
 O.BlockNo, O.ProDate
 FROM DlyCheck O 
 left join dlyndxorder On O.SourceVchcode2=dlyndxorder.vchcode and O.SourceVchtype2=dlyndxorder.Vchtype 
 Left Join DlyCheck On DlyCheck.Dlyorder = O.SourceDlyorder 
 LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
 Left Join (Select SourceDlyorder,Vchcode,Sum(Qty) As Qty,Sum(ToQty) As ToQty From DlyCheck Where UsedType = 2 And Mode = '让步接收' Group By SourceDlyorder,Vchcode) a 
 On a.SourceDlyorder = O.SourceDlyorder AND a.Vchcode = o.Vchcode 
 WHERE O.VCHCODE  in ({0}) 
 AND (ABS(o.toqty) < ABS(o.qty) or ABS(a.ToQty) < ABS(a.Qty)) AND O.Mode <> '拒收' AND O.UsedType = 1 
 and Exists(select * from getuserPrights(@OperatorID)t where o.ptypeid = t.ptypeid ) 
  Order By DlyOrder", string.Join(",", vchcodeParams));
            return dbHelper.ExecuteSQL(sql);
        }
    }

}
