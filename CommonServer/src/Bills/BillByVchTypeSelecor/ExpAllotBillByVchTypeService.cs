/*
 * Drives a bill-selector page with a master list and a detail grid. Initialize builds both pager
 * data sources from the page parameters: the master one lists bills through
 * BillProcFactory.P_Jxc_GetBuyBillList, and the delayed detail one reads the lines of the chosen
 * bills. GetDetailList and LoadDetailData build a fresh detail source from the query parameters
 * and return its rows. The detail query reads DlyOther for voucher type 140 and DlyBuy otherwise,
 * inlines a cleaned list of voucher codes, and limits lines to products returned by getuserprights
 * for the current user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class ExpAllotBillByVchTypeService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["VchNameVisible"] = true;

            // Both sources get the same PageParams object, cast to HashObject.
            Context["NdxData"]    = (new ExpAllotBillNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams));
            Context["DetailData"] = (new ExpAllotBillDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams));
        }
        protected override void SetFormTitleName()
        {
            Context["Title"] = "单据选择";
        }

        /// <summary>
        /// 获得单据详细的从表数据
        /// </summary>
        /// <param name="queryParams">查询参数</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetailList(HashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            ExpAllotBillDetailDataSource ds = new ExpAllotBillDetailDataSource(AppUtils.ConnectionString, (HashObject)param);

            DataTable retData = ds.QueryData;
            // An empty result is replaced by a new DataTable with no columns.
            if (retData.Rows.Count > 0)
            {
                return retData;
            }
            else
            {
                return new DataTable();
            }
        }
    }

    [Serializable]
    public class ExpAllotBillNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public ExpAllotBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Rows come from BillProcFactory.P_Jxc_GetBuyBillList with the stored query
            // parameters.
            return BillProcFactory.P_Jxc_GetBuyBillList(queryParams);
        }
    }

    [Serializable, DelayQuery]
    public class ExpAllotBillDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public ExpAllotBillDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            int vchType = queryParams.GetValue<int>("vchtype", 0);
            // No voucher type or no code list means no query and an empty table.
            if (vchType == 0 ||
                String.IsNullOrEmpty(queryParams.GetValue<string>("vchcodelist", "")))
                return new DataTable();

            // LMode true becomes 1, which makes the {1} = 1 test pass and keeps lines already used
            // by draft-2 records; false (0) filters them out.
            int lmode = queryParams.GetValue<bool>("LMode", false) ? 1 : 0;

            // The code list is rebuilt from integers before it is inlined into IN ({0}); a list
            // with no integer part ends in an empty table.
            string vchCodeList = ToIdList(queryParams.GetValue<string>("vchcodelist", ""));
            if (vchCodeList == "")
                return new DataTable();

            string strCmd;
            // Type 140 reads DlyOther and leaves out lines referenced by draft-2 GatheringDlyJH
            // rows of type 140; other types read DlyBuy lines with ToQty 0 and leave out lines
            // referenced by draft-2 type-34 GatheringDlyJH rows or used as SourceDlyOrder by
            // type-6 DlyBuy rows in draft 2 or 4.
            if (vchType == 140)
                strCmd = @"SELECT  O.Vchtype, O.Vchcode, O.PTYPEID, O.QTY, 
                                                  O.DiscountTotal, O.Tax_Total, 
                                                  NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME,
                                                  O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05,
                                                  O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10, O.FreeDom11, O.FreeDom12,
                                                  O.FreeDom13, O.FreeDom14, O.FreeDom15, O.FreeDom16 
                                                FROM DlyOther O 
                                                  LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                                  LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                                 WHERE O.VCHCODE in ({0}) AND 
                                                       ({1} = 1 OR O.DlyOrder not in 
                                                        (Select dlyorder From GatheringDlyJH Where vchtype = 140 
                                                                and  draft = 2 and VchCode in (Select VchCode From DlyNdx Where VchType = 140 and Draft = 2)
                                                        ))
                                                 and exists(select * from getuserprights(@OperatorID)t where o.ptypeid = t.ptypeid)  ORDER BY VCHCODE, DLYORDER";
            else
                strCmd = @"SELECT O.Vchtype, O.Vchcode, O.PTYPEID, O.QTY, O.DiscountTotal, O.Tax_Total, 
                                                    NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME,
                                                    O.FreeDom01, O.FreeDom02, O.FreeDom03, O.FreeDom04, O.FreeDom05,
                                                    O.FreeDom06, O.FreeDom07, O.FreeDom08, O.FreeDom09, O.FreeDom10, O.FreeDom11, O.FreeDom12,
                                                    O.FreeDom13, O.FreeDom14, O.FreeDom15, O.FreeDom16 
                                                  FROM DlyBuy O 
                                                  LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                                  LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                                 WHERE O.VCHCODE in ({0}) AND 
                                                       ABS(o.ToQty) = 0  AND 
                                                       ({1} = 1 OR O.DlyOrder not in 
                                                        (Select dlyorder From GatheringDlyJH Where draft = 2 and VchCode in (Select VchCode From DlyNdx Where VchType = 34 and Draft = 2)
                                                        UNION ALL
                                                        SELECT SourceDlyOrder FROM dlybuy b WHERE b.Vchtype = 6 AND b.Draft IN (2,4)))
                                                 and exists(select * from getuserprights(@OperatorID)t where o.ptypeid = t.ptypeid)  ORDER BY VCHCODE, DLYORDER";
            // {0} takes the integer list and {1} the 0 or 1 LMode value.
            strCmd = String.Format(strCmd, vchCodeList, lmode);
            // getuserprights(@OperatorID) limits the lines to products tied to the current user.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteSQL(strCmd);
        }

        private static string ToIdList(string value)
        {
            // Splits on commas, trims spaces and single quotes, and keeps only parts that parse as
            // long, so "'12', 34,abc" gives "12,34".
            List<string> ids = new List<string>();
            foreach (string part in value.Split(','))
            {
                long id;
                if (long.TryParse(part.Trim().Trim('\''), out id))
                    ids.Add(id.ToString());
            }
            return String.Join(",", ids.ToArray());
        }
    }
}
