/*
 * Serves the bill-type summary report for eleven bill kinds, chosen by a ChoiceType index from 0
 * to 10. Initialize picks the page title from that index. Before a query runs, SetQueryParams
 * replaces the index with the numeric bill code the report procedure reads and resets the filters
 * that do not apply to that kind. GetGridData and GetGridDataByServerPager pass the rewritten
 * parameters to two data sources. Both call the same procedure but build footer totals
 * differently: one uses the returned sum table, the other uses a fixed column list per bill code.
 */
using System;
using System.Data;
using CommonServer;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    #region 报表

    /// <summary>
    /// 基础报表:单据分类统计 服务。
    /// (包括:采购统计,采购退货统计,销售统计,销售退货统计,
    /// 报损统计,报溢统计,
    /// 调拨统计,调价统计,
    /// 组装与拆分统计,其他入库统计,其他出库统计)
    /// </summary>
    public class GatherBillTypeService : GatherReportParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize, so the value is already set when the base runs.
            functionno = 1624;

            base.Initialize();
            HashObject hashTitle = new HashObject();
            hashTitle["0"] = "采购单统计";
            hashTitle["1"] = "采购退货单统计";
            hashTitle["2"] = "销售单统计";
            hashTitle["3"] = "销售退货单统计";
            hashTitle["4"] = "报损单统计";
            hashTitle["5"] = "报溢单统计";
            hashTitle["6"] = "调拨单统计";
            hashTitle["7"] = "组装与拆分单统计";
            hashTitle["8"] = "其他入库单统计";
            hashTitle["9"] = "其他出库单统计";
            hashTitle["10"] = "调价单统计";
            // The int is turned into a string to match the string keys of hashTitle. For example,
            // ChoiceType 3 gives "3", which selects the sale-return title.
            String ctype = PageParams.GetValue<int>("ChoiceType").ToString();
            Context["Title"] = hashTitle.GetValue<String>(ctype);
            Context["Show"] = false;
            // Show becomes true only when the index passes CheckExists against "0,1,2,3", which
            // are the purchase, purchase-return, sale and sale-return indexes.
            if (AppUtils.CheckExists(ctype, "0,1,2,3"))
                Context["Show"] = true;
        }

        [WebMethod, NeedSyncProxy]
        public Boolean CheckIsClass(IHashObject obj)
        {
            // A missing key defaults to "00000", which CheckBasicIsGroup treats as not a group
            // without querying the database.
            String styleid = obj.GetValue<String>("STypeId", "00000");
            String btypeid = obj.GetValue<String>("CTypeId", "00000");
            String emptyid = obj.GetValue<String>("ETypeId", "00000");
            String ktypeid = obj.GetValue<String>("KTypeId", "00000");
            String dtypeid = obj.GetValue<String>("DTypeId", "00000");
            String brandtypeid = obj.GetValue<String>("BrandTypeId", "00000");

            // Returns false as soon as any selected id is a record that has children. The || stops
            // at the first match, so later lookups are skipped. STypeId is checked with "S", which
            // reads the same btype table as "C".
            if (CheckBasicIsGroup(styleid, "S")
                || CheckBasicIsGroup(btypeid, "C")
                || CheckBasicIsGroup(emptyid, "E")
                || CheckBasicIsGroup(ktypeid, "K")
                || CheckBasicIsGroup(dtypeid, "D")
                || CheckBasicIsGroup(brandtypeid, "H")
                )
                return false;

            return true;
        }

        /// <summary>
        /// 检查是否统计
        /// </summary>
        private Boolean CheckBasicIsGroup(String typeid, String cmode)
        {
            String sqlStr = "";
            // "00000" is answered directly as not a group.
            if (typeid == "00000")
                return false;
            // cmode picks the table. Every query matches the id only when sonnum <> 0, so a hit
            // means the record has sub-records.
            if (cmode == "C" || cmode == "S")
                sqlStr = "select * from btype where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
            else if (cmode == "P")
                sqlStr = "select * from ptype where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
            else if (cmode == "K")
                sqlStr = "select * from stock where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
            else if (cmode == "D")
                sqlStr = "select * from department where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
            else if (cmode == "E")
                sqlStr = "select * from employee where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
            else if (cmode == "H")
                sqlStr = "select * from brandtype where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
            else if (cmode == "A")
                sqlStr = "select * from atypecw where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", typeid);
                // True when at least one row comes back. For example, a department id whose sonnum
                // is 3 returns its row, so the result is true.
                return dbHelper.ExecuteSQL(sqlStr).Rows.Count > 0;
            }
        }

        protected override void SetQueryParams()
        {
            // The base fills queryParams first, and the overrides below then replace its values.
            base.SetQueryParams();
            queryParams["cMode"] = "A";
            String ctype = queryParams.GetValue<int>("ChoiceType").ToString();
            HashObject hashFunction = new HashObject();
            hashFunction["0"] = 34;     //采购
            hashFunction["1"] = 6;      //采购退货
            hashFunction["2"] = 11;     //销售
            hashFunction["3"] = 45;     //销售退货
            hashFunction["4"] = 9;      //报损
            hashFunction["5"] = 14;     //报溢
            hashFunction["6"] = 21;     //调拨
            hashFunction["7"] = 16;     //组装与拆分
            hashFunction["8"] = 140;    //其他入库
            hashFunction["9"] = 141;    //其他出库
            hashFunction["10"] = 57;    //调价单
            queryParams["ChoiceType"] = hashFunction.GetValue<int>(ctype);

            // Re-read after the mapping, so the blocks below test bill codes, not indexes. The
            // five code lists do not overlap, so at most one block runs. Every block sets PTypeId
            // to "00000", ATypeId to "0000100001", Period to "" and Summary to null.
            String allType = queryParams.GetValue<int>("ChoiceType").ToString();
            // Purchase and sale bills keep BTypeId and KTypeId. KTypeId2 is set to an empty string
            // here rather than "00000".
            if (AppUtils.CheckExists(allType, "34,6,11,45"))
            {
                //采购,采购退货,销售,销售退货
                queryParams["PTypeId"] = "00000";
                queryParams["ATypeId"] = "0000100001";
                queryParams["KTypeId2"] = "";
                queryParams["Period"] = "";
                queryParams["Summary"] = null;
            }
            // Loss and overflow bills also clear BTypeId and set KTypeId2 to "00000".
            if (AppUtils.CheckExists(allType, "9,14"))
            {
                //报损,报溢
                queryParams["PTypeId"] = "00000";
                queryParams["ATypeId"] = "0000100001";
                queryParams["BTypeId"] = "00000";
                queryParams["KTypeId2"] = "00000";
                queryParams["Period"] = "";
                queryParams["Summary"] = null;
            }
            // The price-adjustment bill clears every listed type filter, including KTypeId.
            if (AppUtils.CheckExists(allType, "57"))
            {
                //调价单
                queryParams["PTypeId"] = "00000";
                queryParams["ATypeId"] = "0000100001";
                queryParams["BTypeId"] = "00000";
                queryParams["KTypeId"] = "00000";
                queryParams["KTypeId2"] = "00000";
                queryParams["Period"] = "";
                queryParams["Summary"] = null;
            }
            // Transfer and assembly bills keep KTypeId and KTypeId2 and clear only BTypeId among
            // the type filters.
            if (AppUtils.CheckExists(allType, "21,16"))
            {
                //调拨,组装与拆分
                queryParams["PTypeId"] = "00000";
                queryParams["ATypeId"] = "0000100001";
                queryParams["BTypeId"] = "00000";
                queryParams["Period"] = "";
                queryParams["Summary"] = null;
            }
            // Other in and out bills get the same resets as loss and overflow bills.
            if (AppUtils.CheckExists(allType, "140,141"))
            {
                //其他入库,其他出库
                queryParams["PTypeId"] = "00000";
                queryParams["ATypeId"] = "0000100001";
                queryParams["BTypeId"] = "00000";
                queryParams["KTypeId2"] = "00000";
                queryParams["Period"] = "";
                queryParams["Summary"] = null;
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Receives queryParams after SetQueryParams has rewritten them.
            return new GatherBillTypeDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GatherBillTypeDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public Boolean CheckPreview(int functionno, int detailno)
        {
            // Returns the detail permission result from GetDetailLimit for the given function and
            // detail numbers.
            return CommonFunc.GetDetailLimit(functionno, detailno);
        }

        [WebMethod, NeedSyncProxy]
        public Boolean CheckCost(int functionno)
        {
            return CommonFunc.CheckViewCost(functionno);
        }
    }

    [Serializable]
    public class GatherBillTypeDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Read once when the instance is created; the serialized instance keeps that value.
        /// </summary>
        Boolean ShowQtyFooter = CommonFunc.IsShowQtyFooter();

        public GatherBillTypeDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure can return a second table holding the totals. That table is kept in
            // doSumTable only when present, and the rows come from the first table.
            DataTable[] tables = OperationReportProc.P_Xiwa_GetAllVchTongJI(dbHelper, queryParams);
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Adds every key from the sum data to the footer. A key whose lowercase name contains
            // "qty" is added only when ShowQtyFooter is true. For example, with keys QtyIn and
            // TotalIn and the flag false, only TotalIn is added.
            IHashObject sumHash = GetSumData();
            if (sumHash != null && sumHash.Count > 0)
            {
                foreach (string item in sumHash.Keys)
                {
                    if (item.ToLower().Contains("qty"))
                    {
                        if (ShowQtyFooter)
                            items.Add(item, sumHash[item]);
                    }
                    else
                    {
                        items.Add(item, sumHash[item]);
                    }
                }
            }
        }
    }

    [Serializable]
    public class GatherBillTypeDataSourceOther : BaseReportPagerSourceOther
    {
        Boolean ShowQtyFooter = CommonFunc.IsShowQtyFooter();

        public GatherBillTypeDataSourceOther(String value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Any second table is ignored here; this source declares its footer columns by name in
            // AddSummaryItems instead.
            DataTable[] tables = OperationReportProc.P_Xiwa_GetAllVchTongJI(dbHelper, queryParams);
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            int type = queryParams.GetValue<int>("ChoiceType");
            // ChoiceType holds the mapped bill code. Codes 34, 45, 9, 14, 140 and 141 total the
            // in-columns; 6 and 11 total the out-columns; 21 and 16 total both. A code not listed
            // adds no footer items.
            switch (type)
            {
                case 34:
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 6:
                    if (ShowQtyFooter)
                        items.Add("qtyout");
                    items.Add("totalout");
                    break;
                case 11:
                    if (ShowQtyFooter)
                        items.Add("qtyout");
                    items.Add("totalout");
                    break;
                case 45:
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 9:
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 14:
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 21:
                    if (ShowQtyFooter)
                    {
                        items.Add("qtyin");
                        items.Add("qtyout");
                    }
                    items.Add("totalin");
                    items.Add("totalout");
                    break;
                case 16:
                    if (ShowQtyFooter)
                    {
                        items.Add("qtyin");
                        items.Add("qtyout");
                    }
                    items.Add("totalin");
                    items.Add("totalout");
                    break;
                case 140:
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 141:
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 57:
                    // Price adjustment has no quantity column, so "total" is added whatever
                    // ShowQtyFooter is.
                    items.Add("total");
                    break;
            }
        }
    }

    #endregion
}
