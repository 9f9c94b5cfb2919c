/*
 * Backs the bill-type statistics list report. Initialize sets the function number, picks the page
 * title from ChoiceType, and decides whether assistant quantity columns are shown. CheckIsClass
 * rejects a query when any selected filter type is a group. GetGridData and
 * GetGridDataByServerPager return two data sources, and both call P_Xiwa_GetVchLbk with the same
 * query parameters. They differ in how footer summaries are built: the first uses the summary
 * table returned by the procedure, and the second uses fixed column names chosen by ChoiceType.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using CommonServer.Report;

namespace IndustryTradeServer.ReportManage.Report
{
    /// <summary>
    /// 单据统计列表
    /// </summary>
    public class GatherBillTypeListService : GatherReportParentService
    {
        public override void Initialize()
        {
            this.functionno = 1624;   //配置ReportParentService中的参数,该参数应在Initialize之前进行设置
            base.Initialize();

            // Maps each ChoiceType code, written as a string, to its report title.
            HashObject hsTips = new HashObject();

            hsTips["34"] = "采购单统计列表";
            hsTips["6"] = "采购退货单统计列表";
            hsTips["11"] = "销售单统计列表";
            hsTips["45"] = "销售退货单统计列表";
            hsTips["9"] = "报损单统计列表";
            hsTips["14"] = "报溢单统计列表";
            hsTips["21"] = "调拨单统计列表";
            hsTips["16"] = "组装与拆分单统计列表";
            hsTips["140"] = "其他入库单统计列表";
            hsTips["141"] = "其他出库单统计列表";
            hsTips["57"] = "调价单统计列表";
            
            // ChoiceType is read as an int and turned back into a string so it matches the string
            // keys above. For example, ChoiceType 11 becomes "11" and selects the sales list
            // title.
            string choice_type = PageParams.GetValue<int>("ChoiceType").ToString();
            
            Context["Title"] = hsTips.GetValue<string>(choice_type);
            //设置辅数及辅单位显隐
            if (choice_type.Equals("34") || choice_type.Equals("6") || choice_type.Equals("11") || choice_type.Equals("45"))
            {
                Context["Show"] = true;
            }
            else
            {
                Context["Show"] = false;
            }
        }

        /// <summary>
        /// 检查类型是否为组，如果为组返回值为true
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="cmode"></param>
        /// <returns></returns>
        private bool CheckBasicIsGroup(string typeid, string cmode)
        {    
            // The "00000" typeid means no filter. It returns false without touching the database.
            string tsql = "";

            if (typeid == "00000")
                return false;
            else
            {
                // The C and S codes both query btype. Each query counts a type as a group when it
                // has a nonzero sonnum.
                if (cmode == "C" || cmode == "S")
                    tsql = "select * from btype where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "P")
                    tsql = "select * from ptype where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "K")
                    tsql = "select * from stock where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "D")
                    tsql = "select * from department where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "E")
                    tsql = "select * from employee where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "H")
                    tsql = "select * from brandtype where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "A")
                    tsql = "select * from atypecw where typeid = @TypeId and sonnum <> 0 and typeid <> '00000'";

                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    db.AddParameter("@TypeId", typeid);
                    // Returns true when a matching non-root row with children exists.
                    return db.ExecuteSQL(tsql).Rows.Count > 0;
                }
            }
        }

        /// <summary>
        /// 检查各类型是否为“群组”（各类型如果为群组，则返回值为False，否则返回值为True）
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckIsClass(IHashObject obj)
        {
            // A missing key defaults to "00000", which CheckBasicIsGroup treats as not a group, so
            // absent filters pass the check.
            string stypeid = obj.GetValue<string>("STypeId", "00000");
            string ctypeid = obj.GetValue<string>("CTypeId", "00000");
            string etypeid = obj.GetValue<string>("ETypeId", "00000");
            string ktypeid = obj.GetValue<string>("KTypeId", "00000");
            string dtypeid = obj.GetValue<string>("DTypeId", "00000");
            string brandtypeid = obj.GetValue<string>("BrandTypeId", "00000");

            // The || chain stops at the first filter found to be a group, and the method then
            // returns false. It returns true only when none of the six filters is a group.
            if (CheckBasicIsGroup(stypeid, "S") || CheckBasicIsGroup(ctypeid, "C") || CheckBasicIsGroup(etypeid, "E") || CheckBasicIsGroup(ktypeid, "K") || CheckBasicIsGroup(dtypeid, "D") || CheckBasicIsGroup(brandtypeid, "H"))
                return false;
            else
                return true;
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // This source takes its footer from the procedure's second result table.
            return new GatherBillTypeListDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            // This source builds its footer from fixed columns chosen by ChoiceType.
            return new GatherBillTypeListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckPreview(int functionno, int detailno)
        {
            // Passes straight to GetDetailLimit for the given function and detail numbers.
            return CommonFunc.GetDetailLimit(functionno, detailno);
        }
    }

    [Serializable]
    public class GatherBillTypeListDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Read once in the constructor, so the footer setting in force when the source is created
        /// applies to all its summaries.
        /// </summary>
        bool ShowQtyFooter;
        public GatherBillTypeListDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The first table holds the grid rows. When a second table is returned, it is kept in
            // doSumTable as the summary source.
            DataTable[] dts = OperationReportProc.P_Xiwa_GetVchLbk(dbHelper, (HashObject)queryParams);

            if (dts.Length > 1)
                doSumTable = dts[1];

            return dts[0];
        }

        /// <summary>
        /// Every summary key is added, except that keys containing "qty" in any case are added only
        /// when ShowQtyFooter is true. For example, with keys "QtyIn" and "totalin" and the flag
        /// off, only "totalin" goes into the footer.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();
            if (sumData != null && sumData.Count > 0)
            {
                foreach (string key in sumData.Keys)
                {
                    if (key.ToLower().Contains("qty"))
                    {
                        if (ShowQtyFooter)
                            items.Add(key, sumData[key]);
                    }
                    else
                    {
                        items.Add(key, sumData[key]);
                    }
                }
            }
        }
    }

    [Serializable]
    public class GatherBillTypeListDataSourceOther : BaseReportPagerSourceOther
    {
        bool ShowQtyFooter;
        public GatherBillTypeListDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_GetVchLbk(dbHelper, (HashObject)queryParams);

            // Only the first table is used, because this source chooses its footer columns by
            // ChoiceType instead of reading a summary table.
            return dts[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // ChoiceType picks the footer columns. For example, ChoiceType 11 with ShowQtyFooter
            // true adds qtyout and totalout, and with the flag off adds only totalout. A code not
            // listed here adds no footer items.
            int choice_type = queryParams.GetValue<int>("ChoiceType");

            switch (choice_type)
            {
                case 34:    //采购单
                case 14:    //报溢单
                case 140:   //其他入库单
                case 45:    //销售退货单
                case 9:     //报损单
                case 141:   //其他出库单
                    if (ShowQtyFooter)
                        items.Add("qtyin");
                    items.Add("totalin");
                    break;
                case 6:     //采购退货单
                case 11:    //销售单
                    if (ShowQtyFooter)
                        items.Add("qtyout");
                    items.Add("totalout");
                    break;
                case 16:    //组装与拆分单
                    if (ShowQtyFooter)
                    {
                        items.Add("qtyin");
                        items.Add("qtyout");
                    }
                    items.Add("totalin");
                    items.Add("totalout");
                    break;
                // Transfer bills get the same in and out columns as assembly bills.
                case 21:    //调拨单
                    if (ShowQtyFooter)
                    {
                        items.Add("qtyin");
                        items.Add("qtyout");
                    }
                    items.Add("totalin");
                    items.Add("totalout");
                    break;
                // Price adjustment bills get a total column and no quantity column, whatever
                // ShowQtyFooter is.
                case 57:    //调价单
                    items.Add("total");
                    break;
            }
        }
    }
}
