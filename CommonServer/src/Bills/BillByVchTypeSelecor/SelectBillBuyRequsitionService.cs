/*
 * Drives the buy-requisition selector. Initialize gives the master list source and the delayed
 * detail source each its own Clone of the page parameters. The master source runs
 * P_Jxc_SelectBill_BuyRequsitionNdx with date, product, MTypeId and operator filters, and the
 * detail source runs P_Jxc_SelectBill_BuyRequsitionDly for one voucher code. GetDetail reloads a
 * bill's detail lines and returns the dlyorder of those whose product id starts with the requested
 * one.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class SelectBillBuyRequsitionService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject param = PageParams.Clone();
            IHashObject param2 = PageParams.Clone();

            Context["NdxData"] = (new SelectRequsitionNdxDataSource(AppUtils.ConnectionString, (HashObject)param));
            Context["DetailData"] = (new SelectRequsitionDetailDataSource(AppUtils.ConnectionString, (HashObject)param2));
        }

        /// <summary>
        /// 获取符合商品条件的明细行号
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public System.Collections.IList GetDetail(HashObject queryParams)
        {
            string sPtypeId = queryParams["PTypeId"].ToString();

            DataTable retData = LoadDetailData(queryParams);

            System.Collections.IList goods = new System.Collections.ArrayList();

            if (retData.Rows.Count > 0)
            {
                for (int i = 0; i < retData.Rows.Count; i++)
                {
                    // Compares only up to the shorter of the two ids, so filter 00001 matches row
                    // 0000100002 but not 000; an empty filter or 00000 selects every row.
                    int len = (retData.Rows[i]["ptypeid"].ToString().Length < sPtypeId.Length) ? retData.Rows[i]["ptypeid"].ToString().Length : sPtypeId.Length;
                    if (sPtypeId == "" || sPtypeId == "00000" || sPtypeId == retData.Rows[i]["ptypeid"].ToString().Substring(0, len))
                        goods.Add(retData.Rows[i]["dlyorder"]);
                }
                return goods;
            }
            else
            {
                return new System.Collections.ArrayList();
            }
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            SelectRequsitionDetailDataSource ds = new SelectRequsitionDetailDataSource(AppUtils.ConnectionString, (HashObject)param);

            return ds.QueryData;
        }
    }

    /// <summary>
    /// 单据列表数据源
    /// </summary>
    [System.Serializable]
    public class SelectRequsitionNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectRequsitionNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Missing filters are passed as empty strings.
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate", ""));
            dbHelper.AddParameter("@PtypeID", queryParams.GetValue<string>("PTypeId", ""));
            dbHelper.AddParameter("@MtypeID", queryParams.GetValue<string>("MTypeId", ""));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyRequsitionNdx");
        }
    }
    /// <summary>
    /// 子数据源 
    /// </summary>
    [System.Serializable]
    [DelayQuery]
    public class SelectRequsitionDetailDataSource : XWDbPagerDataSource
    {
        public SelectRequsitionDetailDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            this.queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing or zero vchcode returns an empty table without calling the procedure.
            if (queryParams.GetValue<int>("vchcode", 0) == 0)
                return new DataTable();

            dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("vchcode", 0));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyRequsitionDly");
        }
    }
}
