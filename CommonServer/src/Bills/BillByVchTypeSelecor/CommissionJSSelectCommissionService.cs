/*
 * Serves a bill-selection page for commission bills. Initialize sets captions, visibility flags
 * and the title from the page's sourcevchtype, then gives cloned page parameters to a header data
 * source and a line data source. The header source calls a stored procedure with parameters read
 * from its hash. The line source builds SQL whose quantity columns and row filter depend on
 * whether sourcevchtype is 26, 30 or anything else. GetDetail lets the client reload lines for a
 * chosen voucher list through LoadDetailData, which builds a fresh line source on each call. The
 * captions set in IniQueryParam label the ToQty, Qty1 and ToQty2 columns that this SQL returns.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class CommissionJSSelectCommissionService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            // IniQueryParam must run before the clones below, because it rewrites BTypeId from
            // CTypeId, and the data sources only see what PageParams holds when it is cloned.
            IniQueryParam();

            // Each data source receives its own Clone() result rather than PageParams itself.
            var wBillNdxQueryParams = PageParams.Clone() as HashObject;
            var wBillDlyQueryParams = PageParams.Clone() as HashObject;
            
            Context["NdxData"] = new BillCommissionNdxDataSource(AppUtils.ConnectionString, wBillNdxQueryParams);
            Context["DetailData"] = new BillCommissionDlyDataSource(AppUtils.ConnectionString, wBillDlyQueryParams);
            // CheckViewCost is fed the vchtype key, whereas the captions and the title are driven
            // by sourcevchtype.
            Context["CheckViewCost"] = CheckViewCost(PageParams.GetValue<int>("vchtype"));
        }

        protected override void SetFormTitleName()
        {
            // For sourcevchtype 26, the Custom2 step picks the title. Step 0 shows only the plain
            // selection caption, step 1 adds the name of bill type 25, and any other step adds the
            // name of type 30. Every other source type adds the name of type 25. The same Custom2
            // value also reaches the header procedure as @nCustom02.
            var wVchType = PageParams.GetValue<int>("sourcevchtype");
            if (wVchType == 26)
            {
                var wStep = PageParams.GetValue<int>("Custom2");
                if (wStep == 0)
                    Context["Title"] = "单据选择";
                else if(wStep == 1)
                    Context["Title"] = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(25));
                else
                    Context["Title"] = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(30));
            }
            else
                Context["Title"] = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(25));
        }
        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void IniQueryParam()
        {
            // StockVisible is true only for source type 30, Js_Vchtype only for 26, and
            // ToQtyVisble is false only for 50. For 26, ToQty is captioned as settled and ToQty2
            // as returned quantity, and for 30 the two are swapped, matching the line SQL. Any
            // other type gets blank captions and a hidden ToQty2.
            var wSourceVchType = PageParams.GetValue<int>("sourcevchtype");
            Context["StockVisible"] = wSourceVchType == 30;
            Context["Js_Vchtype"] = false;
            if (wSourceVchType == 26)
            {
                Context["ToQtyCaption"] = "已结算数量";
                Context["Qty1Caption"] = "未结算数量";
                Context["ToQty2Caption"] = "已退货数量";
                Context["Js_Vchtype"] = Context["ToQty2Visble"] = true;
            }
            else if (wSourceVchType == 30)
            {
                Context["ToQtyCaption"] = "已退货数量";
                Context["Qty1Caption"] = "未退货数量";
                Context["ToQty2Caption"] = "已结算数量";
                Context["ToQty2Visble"] = true;
            }
            else
            {
                Context["ToQtyCaption"] = "";
                Context["Qty1Caption"] = "";
                Context["ToQty2Caption"] = "";
                Context["ToQty2Visble"] = false;
            }
            Context["ToQtyVisble"] = !(wSourceVchType == 50); // 如果单据类型是资产交换，隐藏已生成和未生成数量
            //委托单查询为客户的供应商
            PageParams["BTypeId"] = PageParams.GetValue<string>("CTypeId", "");
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetDetail(IHashObject queryParams)
        {
            // Without vchcodelist in the hash, the line source returns an empty table. Without a
            // sourcevchtype of 26 or 30, it uses the plain branch, where the quantities are zero.
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            // param must be a HashObject, because the as cast yields null for any other
            // IHashObject.
            var wBillDlyQueryParams = param as HashObject;
            var wLisDataSource = new BillCommissionDlyDataSource(AppUtils.ConnectionString, wBillDlyQueryParams);
            var wListData = wLisDataSource.QueryData;
            // When nothing matches, a new DataTable with no columns is returned in place of the
            // queried table, so the caller gets no schema.
            if (wListData.Rows.Count <= 0)
                return new DataTable();
            return wListData;
        }
    }
    #region 数据源

    /// <summary>
    ///     表头数据源
    /// </summary>
    [Serializable]
    [DelayQueryAttribute]
    public class BillCommissionNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        #region #构造函数：BillCommissionNdxDataSource(string value, HashObject queryParams)

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="value">连接字符串</param>
        /// <param name="queryParams">查询参数</param>
        public BillCommissionNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            // queryParams is not declared in this class, so it comes from the base type. DoQuery
            // reads it each time it runs.
            this.queryParams = queryParams;
        }

        #endregion

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Every procedure parameter is bound with a fallback. An absent key sends CMode "N",
            // LMode "2", Custom2 "0" and empty strings for the ids, dates and texts. IsSettled is
            // sent as 1 or 0. OperatorID comes from the current user, never from the hash.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("CMode", "N"));
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("LMode", "2"));
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("BTypeId",""));
            dbHelper.AddParameter("@szETypeID", queryParams.GetValue<string>("ETypeId",""));
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId",""));
            dbHelper.AddParameter("@szDTypeID", queryParams.GetValue<string>("DTypeId",""));
            dbHelper.AddParameter("@szKTypeID", queryParams.GetValue<string>("KTypeId",""));
            dbHelper.AddParameter("@VchType", queryParams.GetValue<string>("vchtype",""));
            dbHelper.AddParameter("@SourceVchtype", queryParams.GetValue<string>("sourcevchtype",""));
            dbHelper.AddParameter("@szBillNumber", queryParams.GetValue<string>("BillNumber",""));
            dbHelper.AddParameter("@szSummary", queryParams.GetValue<string>("Summary",""));
            dbHelper.AddParameter("@szComment", queryParams.GetValue<string>("Comment",""));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate",""));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate",""));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@custom1", queryParams.GetValue<string>("Custom1",""));
            // The procedure receives the BillNumber value under two names, @szBillNumber and
            // @BillNumber.
            dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber",""));
            dbHelper.AddParameter("@UserDefined01", queryParams.GetValue<string>("UserDefined01",""));
            dbHelper.AddParameter("@UserDefined02", queryParams.GetValue<string>("UserDefined02",""));
            dbHelper.AddParameter("@UserDefined03", queryParams.GetValue<string>("UserDefined03",""));
            dbHelper.AddParameter("@IsSettled", queryParams.GetValue<bool>("IsSettled") ? 1 : 0);
            dbHelper.AddParameter("@nCustom02", queryParams.GetValue<string>("Custom2","0"));
            dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId",""));
            //执行参照单据的存储过程查询单据
            if(!string.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName")))
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            //执行参照单据的存储过程查询单据
            return dbHelper.ExecuteProcedure("P_JXC_DlyNdxQueryBasicLimit");
        }
    }

    /// <summary>
    ///     委托单参照明细构造函数
    /// </summary>
    [Serializable]
    [DelayQueryAttribute]
    public class BillCommissionDlyDataSource : XWDbPagerDataSource
    {
        public BillCommissionDlyDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // An empty list, or the single value "0", yields an empty table before any SQL is
            // built.
            string wVchCodeLits = queryParams.GetValue<string>("vchcodelist");
            if (string.IsNullOrEmpty(wVchCodeLits) || wVchCodeLits == "0")
                return new DataTable();
            long wVchCode;
            // Each comma-separated piece must parse as a long after trimming, or an empty table is
            // returned. For example, "101, 102" passes, while "101,,102" or "101;102" fails. Only
            // a list that passes this check is placed into the IN clause below.
            if (wVchCodeLits.Split(',').Any(s => !long.TryParse(s.Trim(), out wVchCode)))
                return new DataTable();
            // sourcevchtype picks one of three queries. Each reads DlyOther lines with usedtype 1
            // from the listed vouchers, keeps only products that getuserPrights returns for the
            // current user, and orders by DlyOrder.
            var wSourceVchType = queryParams.GetValue<int>("sourcevchtype");
            string wSql = "";
            if (wSourceVchType == 26) //如果是委托结算单，根据已结算状态，加载明细
            {
                // A line is kept while |Qty| minus |settled| minus returned is above zero. When
                // IsSettled is set, a line with any settled quantity is also kept. For example, a
                // line with stored Qty -10, 10 settled and 0 returned leaves 0, so it shows only
                // when IsSettled is true.
                int isJs = queryParams.GetValue<bool>("IsSettled") ? 1 : 0;
                // Qty is the stored quantity negated. ToQty is the negated sum of type-26 DlySale
                // lines with Draft 2 that cite this line. ToQty2 is the sum of type-30 DlyOther
                // lines with Draft 2 and usedtype 1 that cite it. Qty1 is what remains. For
                // example, stored Qty -10, settled 3 and returned 2 give Qty 10, ToQty 3, ToQty2 2
                // and Qty1 5.
                wSql = string.Format(@" Select d.PtypeId, d.Comment, d.VchCode, d.DlyOrder,  
                                               -1*d.Qty as Qty,
                                               (ISNULL(-1*d.Qty,0) - ISNULL(bd.ToQty,0) - ISNULL(back.ToQty,0)) as Qty1, 
                                               ISNULL(bd.ToQty,0) as ToQty, ISNULL(back.ToQty,0) As ToQty2,
                                               d.UserDefined01 AS FTypeID, d.UserDefined02 AS STypeID, d.Custom3 AS c3TypeId, d.Custom4 AS c4TypeId, d.Blockno, d.Prodate,
                                               d.BtypeOtherCode, d.FreeDom01, d.FreeDom02, 
                                               d.FreeDom03, d.FreeDom04, d.FreeDom05, d.FreeDom06,
                                               d.FreeDom07, d.FreeDom08, d.FreeDom09, d.FreeDom10, d.FreeDom11,
                                               d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16 
                                       From DlyOther d  
                                       Left Join ( Select ISNULL(Sum(Qty),0) as ToQty, SourceDlyOrder, SourceVchCode, SourceVchType  
                                                   From dbo.DlyOther Where  Draft = 2 and usedtype = 1 and vchtype = 30   
                                                   Group By SourceDlyOrder, SourceVchCode, SourceVchType  
                                                 ) back On d.VchCode = back.SourceVchCode and d.DlyOrder = back.SourceDlyOrder and d.Vchtype = back.SourceVchType 
                                       Left Join (Select ISNULL(-Sum(Qty),0) as ToQty, SourceDlyOrder, SourceVchCode, SourceVchType   
                                                            From dbo.DlySale Where  Draft = 2 and vchtype = 26
                                                            Group By SourceDlyOrder, SourceVchCode, SourceVchType   
                                                ) bd On d.VchCode = bd.SourceVchCode and d.DlyOrder = bd.SourceDlyOrder and d.Vchtype = bd.SourceVchType  
                                       WHERE d.Vchcode in ({0}) and d.usedtype =1 and (d.Vchtype = 25 or d.SourceVchType = 0 ) 
                                       AND ((ISNULL(ABS(d.Qty),0) - ISNULL(ABS(bd.ToQty),0) - ISNULL(back.ToQty,0))>0 OR ({2}=1 AND ISNULL(ABS(bd.ToQty),0) > 0)) 
                                       AND ((ISNULL(ABS(d.Qty),0) - ISNULL(back.ToQty,0)) > 0 OR ({2}=1 AND ISNULL(ABS(bd.ToQty),0) > 0))
                                       AND Exists(select * from getuserPrights('{1}')t where d.ptypeid = t.ptypeid )
                                       Order By DlyOrder", wVchCodeLits, CurrentUser.GetCurrentUserId(), isJs);
            }
            else if (wSourceVchType == 30) //退货单
            {
                // Here ToQty is the returned sum and ToQty2 the settled sum, the reverse of type
                // 26. Only type-25 lines are read. A line stays only while negated Qty minus both
                // sums is above zero, and IsSettled plays no part. For example, stored Qty -8,
                // returned 3 and settled 5 give Qty1 0, so the line is dropped.
                wSql = string.Format(@" Select d.PtypeId, d.Comment, d.VchCode, d.DlyOrder,  
                                              -1*d.Qty as Qty,(ISNULL(-1*d.Qty,0) - ISNULL(bd.ToQty,0) - ISNULL(settle.ToQty, 0)) as Qty1, 
                                              ISNULL(bd.ToQty,0) as ToQty, ISNULL(settle.ToQty, 0) AS ToQty2,
                                            d.UserDefined01 AS FTypeID, d.UserDefined02 AS STypeID, d.Custom3 AS c3TypeId, d.Custom4 AS c4TypeId, d.Blockno, d.Prodate,
                                            d.BtypeOtherCode, d.FreeDom01, d.FreeDom02, 
                                            d.FreeDom03, d.FreeDom04, d.FreeDom05, d.FreeDom06,
                                            d.FreeDom07, d.FreeDom08, d.FreeDom09, d.FreeDom10, d.FreeDom11,
                                            d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16 
                                       From DlyOther d  
                                       Left Join ( Select ISNULL(Sum(Qty),0) as ToQty, SourceDlyOrder, SourceVchCode, SourceVchType  
                                                   From dbo.DlyOther Where  Draft = 2 and usedtype = 1 and vchtype = 30   
                                                   Group By SourceDlyOrder, SourceVchCode, SourceVchType  
                                                 ) bd On d.VchCode = bd.SourceVchCode and d.DlyOrder = bd.SourceDlyOrder and d.Vchtype = bd.SourceVchType 
                                       Left Join (Select ISNULL(-1*Sum(Qty),0) as ToQty, SourceDlyOrder, SourceVchCode, SourceVchType   
                                                            From dbo.DlySale Where  Draft = 2 and vchtype = 26    
                                                            Group By SourceDlyOrder, SourceVchCode, SourceVchType   
                                                ) settle On d.VchCode = settle.SourceVchCode and d.DlyOrder = settle.SourceDlyOrder and d.Vchtype = settle.SourceVchType  
                                       WHERE d.Vchcode in ({0}) and vchtype = 25 and d.usedtype =1 
                                        AND (ISNULL(-1*d.Qty,0) - ISNULL(bd.ToQty,0) - ISNULL(settle.ToQty, 0)) > 0  
                                        AND Exists(select * from getuserPrights('{1}')t where d.ptypeid = t.ptypeid )
                                       Order By DlyOrder", wVchCodeLits, CurrentUser.GetCurrentUserId());
            }
            else
            {
                // Every other source type returns the type-25 lines with toqty, qty1 and ToQty2
                // fixed at zero and no remaining-quantity filter.
                wSql = string.Format(@" Select d.PtypeId, d.Comment, d.VchCode, d.DlyOrder, -1*d.Qty as Qty,0 as toqty,0 as qty1, 0 as ToQty2,
                                        d.UserDefined01 AS FTypeID, d.UserDefined02 AS STypeID, d.Custom3 AS c3TypeId, d.Custom4 AS c4TypeId, d.Blockno, d.Prodate,
                                        d.BtypeOtherCode, d.FreeDom01, d.FreeDom02, 
                                        d.FreeDom03, d.FreeDom04, d.FreeDom05, d.FreeDom06,
                                        d.FreeDom07, d.FreeDom08, d.FreeDom09, d.FreeDom10, d.FreeDom11,
                                        d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16 
                                       From DlyOther d  
                                       WHERE d.Vchcode in ({0}) and vchtype = 25 and d.usedtype =1 and 
                                             Exists(select * from getuserPrights('{1}')t where d.ptypeid = t.ptypeid )
                                       Order By DlyOrder", wVchCodeLits, CurrentUser.GetCurrentUserId());
            }

            return dbHelper.ExecuteSQL(wSql);
        }
    }

    #endregion
}
