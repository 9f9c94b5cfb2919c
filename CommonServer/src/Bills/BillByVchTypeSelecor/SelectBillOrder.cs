/*
 * Backs the order-bill picker page, which has a header grid of orders and a detail grid of their
 * unfinished lines. Initialize rewrites PageParams, sets captions and flags in Context, and then
 * hands clones of PageParams to the header and detail sources. The header source passes its
 * parameters to a BillProcFactory procedure. The detail source builds SQL from a comma list of
 * bill codes, and the client also reaches it through GetDetail and LoadDetailData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 选单页面类
    /// </summary>
    public class JxcOrderBillService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            // IniQueryParam has to run before the PageParams clones below, so that both sources
            // receive the derived BTypeId.
            IniQueryParam();
            IniNdxGridColumnMode();
            IniDetailGridColnmuMode();

            //单据数据源初始化
            IHashObject ndxParam = PageParams.Clone();
            IHashObject detailParam = PageParams.Clone();

            Context["NdxData"] = new JxcOrderBillNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxParam);
            Context["DetailData"] = new JxcOrderBillDetailDataSource(AppUtils.ConnectionString, (HashObject)detailParam);
            // IsSendCheck is true only when sourcevchtype is 146, and IsSale only when vchtype is
            // 151. A missing value reads as 0 and gives false.
            Context["IsSendCheck"] = (PageParams.GetValue<int>("sourcevchtype", 0) == 146);
            Context["IsSale"] = (PageParams.GetValue<int>("vchtype", 0) == 151);

            // ShowAdditional is true for sourcevchtype 11, 34, 161 or 25. IsAdditional is decided
            // separately by BillProcFactory from the same value.
            Context["ShowAdditional"] = (PageParams.GetValue<int>("sourcevchtype", 0) == 11
                || PageParams.GetValue<int>("sourcevchtype", 0) == 34
                || PageParams.GetValue<int>("sourcevchtype", 0) == 161
                || PageParams.GetValue<int>("sourcevchtype", 0) == 25);
            Context["IsAdditional"] = BillProcFactory.GetSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0));
        }

        private void IniQueryParam()
        {
            // BTypeId takes STypeId when vchtype is the string "150" and CTypeId for any other
            // value, including a missing one, which reads as "0". An absent source key leaves
            // BTypeId as an empty string.
            string vchtype = PageParams.GetValue<string>("vchtype","0");
            if (vchtype== "150")
                PageParams["BTypeId"] = PageParams.GetValue<string>("STypeId", "");
            else
                PageParams["BTypeId"] = PageParams.GetValue<string>("CTypeId", "");
        }

        private void IniNdxGridColumnMode()
        {
            Context["ToDateShow"] = true;
        }

        private void IniDetailGridColnmuMode()
        {
            string vchtype = PageParams.GetValue<string>("vchtype","");
            // The detail captions use arrived/not-arrived wording for vchtype "150" and
            // shipped/not-shipped wording for every other value.
            if (vchtype == "150")
            {
                Context["Caption1"] = "已到货数量";
                Context["Caption2"] = "未到货数量";
            }
            else
            {
                Context["Caption1"] = "已发货数量";
                Context["Caption2"] = "未发货数量";
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            //单据数据源初始化
            JxcOrderBillDetailDataSource dataSource = new JxcOrderBillDetailDataSource(AppUtils.ConnectionString, (HashObject)param);

            DataTable dt = dataSource.QueryData;
            // No detail rows yields a fresh table without columns instead of the queried empty
            // table.
            if (dt.Rows.Count <= 0)
                return new DataTable();
            return dt;
        }
    }

    [Serializable]
    public class JxcOrderBillNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public JxcOrderBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {           
            return LoadDataByProc(queryParams);
        }

        private DataTable LoadDataByProc(HashObject param)
        {
            //单据表头查询
            return BillProcFactory.P_JXC_GetOrderBillListBySale(param);
        }
    }

    [Serializable]
    [DelayQuery]
    public class JxcOrderBillDetailDataSource : XWDbPagerDataSource
    {
        public JxcOrderBillDetailDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            this.queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            //单据表体查询：
            string strVchCode = queryParams.GetValue<string>("vchcodelist");
            // vchcodelist is a comma-separated list of bill codes. Null, empty or "0" means
            // nothing is picked, so no query runs.
            if (string.IsNullOrEmpty(strVchCode) || strVchCode == "0")
                return new DataTable();
            List<string> vchCodes = new List<string>();
            // Each piece is trimmed and kept only if it parses as a long, then written back from
            // the parsed number; " 12, x,7 " becomes 12,7. If no piece parses, an empty table is
            // returned.
            foreach (string code in strVchCode.Split(','))
            {
                long vchCode;
                if (long.TryParse(code.Trim(), out vchCode))
                    vchCodes.Add(vchCode.ToString());
            }
            if (vchCodes.Count == 0)
                return new DataTable();
            strVchCode = string.Join(",", vchCodes.ToArray());
            // The same code list fills every IN clause, both for the order lines and for the
            // dlycheck sums. QTY is the remaining amount QTY − (TOQTY + IniToQty) and TOQTY is
            // that sum; 10, 3 and 2 give QTY 5 and TOQTY 5. Lines with nothing remaining are
            // dropped. Left joins add dlycheck sums for vchtype 146 and 147, plus 147 rows with
            // Mode 拒收, and a negated DlySale sum, each defaulting to 0. Rows must also have a
            // ptypeid and ktypeid listed by the operator's rights functions.
            string SQL = string.Format(@" SELECT O.VCHCODE, O.PTYPEID, O.QTY - (O.TOQTY + O.IniToQty) AS QTY, O.TOQTY + O.IniToQty AS TOQTY, O.TAX, O.DISCOUNT, O.DISCOUNTPRICE, ABS(O.TOTAL) AS TOTAL,  ABS(O.TAX_TOTAL) AS TAX_TOTAL, O.VCHTYPE, O.DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME,sc.number,  O.UserDefined01 AS ftypeid, O.UserDefined02 AS stypeid, O.Custom3 AS c3typeid, O.Custom4 AS c4typeid,  ISNULL(O.iniToQtyBuySendCheck, 0) + ISNULL(s.Qty, 0) AS SendCheckQty, ISNULL(O.iniToQtyQMCheck, 0) + ISNULL(c.Qty, 0) AS CheckQty,  ISNULL(O.iniToQtyReject, 0) + ISNULL(r.Qty, 0) AS RejectQty,  ISNULL(bs.Qty, 0) AS ToUnauditQty, O.ToDate, O.BtypeOtherCode,  O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05, O.FreeDom06,  O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10, O.FreeDom11, O.FreeDom12,  O.FreeDom13, O.FreeDom14, O.FreeDom15, O.FreeDom16  FROM BAKDLYORDER O  left join dlyndxorder sc on sc.vchcode=o.vchcode LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID   left join (select SourceVchtype, SourceVchcode, SourceDlyorder, Sum(Qty) AS Qty  from dlycheck where Vchtype = 146 and Draft = 2 and SourceVchcode in ({0})  group by SourceVchtype, SourceVchcode, SourceDlyorder) s  on o.Vchtype = s.SourceVchtype and o.Vchcode = s.SourceVchcode and o.Dlyorder = s.SourceDlyorder  left join (select SourceVchtype2, SourceVchcode2, SourceDlyorder2, Sum(Qty) AS Qty  from dlycheck where Vchtype = 147 and Draft = 2 and SourceVchcode2 in ({0})  group by SourceVchtype2, SourceVchcode2, SourceDlyorder2) c  on o.Vchtype = c.SourceVchtype2 and o.Vchcode = c.SourceVchcode2 and o.Dlyorder = c.SourceDlyorder2  left join (select SourceVchtype2, SourceVchcode2, SourceDlyorder2, Sum(Qty) AS Qty  from dlycheck where Vchtype = 147 and Draft = 2 and SourceVchcode2 in ({0}) and UsedType = 2 and Mode = '拒收'  group by SourceVchtype2, SourceVchcode2, SourceDlyorder2) r  on o.Vchtype = r.SourceVchtype2 and o.Vchcode = r.SourceVchcode2 and o.Dlyorder = r.SourceDlyorder2  left join (SELECT SourceVchtype, SourceVchcode, SourceDlyOrder, -1 * SUM(Qty) AS Qty  FROM dbo.DlySale WHERE Vchtype = 11 AND SourceVchtype = 151 AND Draft = 4  GROUP BY SourceVchtype, SourceVchcode, SourceDlyOrder) bs  on o.Vchtype = bs.SourceVchtype and o.Vchcode = bs.SourceVchcode and o.Dlyorder = bs.SourceDlyorder  WHERE O.VCHCODE  in ({0}) " +
                " and exists(select * from dbo.getuserprights(@OperatorId)t where o.ptypeid = t.ptypeid) and exists(select * from dbo.getuserkrights(@OperatorId)t where o.ktypeid = t.ktypeid) AND o.toqty + O.IniToQty < o.qty Order By DlyOrder", strVchCode);
            // @OperatorId is bound after the SQL is formatted and feeds both rights functions in
            // the WHERE clause.
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteSQL(SQL);
        }
    }
}
