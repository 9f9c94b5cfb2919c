/*
 * Builds the virtual stock status report (虚拟库存状况表). It starts from on-hand stock and adds or
 * subtracts order, transfer, pending, production and outsourcing quantities. The service first
 * sets up page flags and normalizes the query parameters. The two data sources then run
 * P_XIWA_VirtualGoodsStocks and add a computed "vqty" column. That column's formula comes from
 * GetVQtyGS, and every quantity whose bill type has isselect false in VirtualStockConfig is
 * replaced by 0. VirtualStoreStateDataSource also computes the footer total of vqty itself. It
 * reads which terms to include from the same config table, through boolean flags that SetQtyEnable
 * sets. The service also provides a permission check, event logging and a few option lookups.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
	/// <summary>
	/// 虚拟库存状况表
	/// </summary> 
	public class VirtualStoreStateService : GatherReportParentService
	{                
		public override void Initialize()
		{
			base.Initialize();
			// When IsCMSQ is true, both the production (SC) and outsourcing (WeiW) display flags
			// are turned off. scColsVisible depends only on IsGM.
			Boolean isCmsq = CommonFunc.IsCMSQ();
            Context["ShowSC"] = !isCmsq;
            Context["ShowWeiW"] = !isCmsq;
            Context["scColsVisible"] = CommonFunc.IsGM();
            // Only IsList equal to 1 selects the list caption and IsShow false. Any other value,
            // including a missing key that reads as the default, selects the full view.
            if (queryParams.GetValue<int>("IsList") == 1)
            {
                Context["VarText"] = "虚拟库存状况表(列表)";
                Context["IsShow"] = false;
            }
            else 
            {
                Context["VarText"] = "虚拟库存状况表";
                Context["IsShow"] = true;
            }
            
		}
        #region SetQueryParams
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // IsGroup is forced to false after the base has filled the parameters, so any grouping
            // the base set is overridden.
            queryParams["IsGroup"] = false;
            // An empty or missing product type becomes "00000", which the check below treats as
            // "all products".
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId")))
                queryParams["PTypeId"] = "00000";
            // A missing IsList counts as 0. For example, with no PTypeId the value becomes
            // "00000", QueryAll becomes true and NType becomes 0. With PTypeId "00012", QueryAll
            // is false and NType is 1. In list mode neither key is set here.
            if (queryParams.GetValue<int>("IsList", 0) == 0)
            {
                queryParams["QueryAll"] = queryParams.GetValue<string>("PTypeId").Equals("00000");
                // QueryAll was assigned just above, so the default of true never applies on this
                // path.
                queryParams["NType"] = queryParams.GetValue<bool>("QueryAll", true) ? 0 : 1;
            }
        }
        #endregion
        #region GetGridData
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new VirtualStoreStateDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion
        #region GetGridDataByServerPager
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
		{
            return new VirtualStoreStateDataSourceOther(AppUtils.ConnectionString, queryParams);
		}
        #endregion
        #region 检查权限
        /// <summary>
        /// 检查权限
        /// </summary>
        /// <returns></returns>
        [WebMethodAttribute]
        public Boolean CheckFunction()
        {
            return CommonFunc.CheckFunction("虚拟库存状况表", CurrentUser.GetCurrentUserId());
        }
        #endregion

        #region 写日志
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        [WebMethodAttribute]
        public int WriteLog(String log)
        {
            // The helper is disposed when the block ends, including when the procedure throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", "I");
                // The date is sent as text in the server's current culture format, not as a typed
                // date.
                dbHelper.AddParameter("@DATE", DateTime.Now.ToString());
                dbHelper.AddParameter("@Custom1", CurrentUser.GetCurrentHostName());
                dbHelper.AddParameter("@Custom2", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Custom3", CurrentUser.GetCurrentUserName());
                dbHelper.AddParameter("@szStrings", log);
                // The log entry is written by p_Jxc_GetEventLog with mode "I", and its return
                // value is passed back to the caller.
                return dbHelper.ExecuteReturnValueProcedure("p_Jxc_GetEventLog");
            }
        }
        #endregion

        /// <summary>
        /// 虚拟库存计算中是否包含调拨在损,形态转换
        /// </summary>
        /// <returns></returns>
        [WebMethodAttribute]
        public Boolean RetLimit()
        {
            // Returns the result of limit check 1821, which the page uses to decide whether
            // in-transit transfers and form conversions count in the virtual stock.
            return CommonFunc.GetLimit(1821);
        }

        /// <summary>
        /// 判断是否需要新增本页脚
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy(true)]
        public Boolean ShowFoot()
        {
            return CommonFunc.IsShowQtyFooter();
        }
	}

    /// <summary>
    /// This is the data source for GetGridData. Its rows get a computed vqty column, and it also
    /// computes the footer total of vqty in code.
    /// </summary>
    [Serializable]
    public class VirtualStoreStateDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        // 标记是否参与虚拟库存计算
        Boolean binorderqty, boutorderqty, bscqty, bwwqty, binqty, boutqty, bwaitinorderqty, bwaitoutorderqty;
        public VirtualStoreStateDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            binorderqty = false;
            boutorderqty = false;
            bscqty = false;
            bwwqty = false;
            binqty = false;
            boutqty = false;
            bwaitinorderqty = false;
            bwaitoutorderqty = false;
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A second result table, when the procedure returns one, is kept in doSumTable. A
            // single-table result leaves doSumTable unchanged.
            DataTable[] dt = OperationReportProc.P_XIWA_VirtualGoodsStocks(dbHelper, (HashObject)queryParams);
            if (dt.Length > 1) doSumTable = dt[1];
            //虚拟库存数量的计算
            DataTable RetTable = dt[0];
            // The new column is an expression column, so DataTable evaluates it for each row from
            // the named quantity columns. The query result must contain every column the formula
            // still names after the replacements.
            DataColumn newcol = new DataColumn("vqty");
            newcol.Expression = GetExpress();
            RetTable.Columns.Add(newcol);
            return RetTable;
        }

        private String GetExpress()
        {
            // The flags are cleared here but not set again. This method builds its formula from
            // the config table, not from the flags.
            binorderqty = false;
            boutorderqty = false;
            bscqty = false;
            bwwqty = false;
            binqty = false;
            boutqty = false;
            bwaitinorderqty = false;
            bwaitoutorderqty = false;
            String RetStr = GetVQtyGS();
            //查询那些单据选择了，那些没选择，没选择的单据对应的数量替换为0
            DataTable dt = GetVirQtyConfig();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                // Only bill types marked as not selected change the formula. Selected types, and
                // types with no row in the table, keep their term.
                if ((bool)(row["isselect"]) == false)
                {
                    string vchqty = "";
                    // Each bill type maps to one quantity column. For example, 240 maps to inqty
                    // and 251 maps to waitoutordrqty.
                    switch (row["vchtype"].ToString())
                    {
                        case "150":
                            vchqty = "inorderqty";
                            break;
                        case "151":
                            vchqty = "outorderqty";
                            break;
                        case "171":
                            vchqty = "scqty";
                            break;
                        case "181":
                            vchqty = "wwqty";
                            break;
                        case "240":
                            vchqty = "inqty";
                            break;
                        case "241":
                            vchqty = "outqty";
                            break;
                        case "250":
                            vchqty = "waitinordrqty";
                            break;
                        case "251":
                            vchqty = "waitoutordrqty";
                            break;
                    }
                    // For example, an unselected 240 row turns "qty+inqty+inorderqty+..." into
                    // "qty+0+inorderqty+...". The rest of the formula is unchanged and the row
                    // keeps on-hand stock.
                    RetStr = RetStr.Replace(vchqty, "0");
                }
            }
            return RetStr;
        }

        /// <summary>
        /// 获取虚拟库存的单据对应关系
        /// </summary>
        /// <returns></returns>
        private DataTable GetVirQtyConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The table is returned after the using block has disposed the helper that
                // produced it.
                return dbHelper.ExecuteSQL("select vchtype,isselect from VirtualStockConfig");
            }
        }

        /// <summary>
        /// 设置那几个计算数量可用
        /// </summary>
        private void SetQtyEnable()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only rows with isselect=1 are read, so this method only ever switches flags on.
                // AddSummaryItems relies on the flags starting as false.
                DataTable dt = dbHelper.ExecuteSQL("select vchtype from VirtualStockConfig where isselect=1");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];
                    switch (row["vchtype"].ToString())
                    {
                        case "150":
                           
                            binorderqty = true;
                            break;
                        case "151":
                           
                            boutorderqty = true;
                            break;
                        case "171":
                          
                            bscqty = true;
                            break;
                        case "181":
                          
                            bwwqty = true;
                            break;
                        case "240":
                     
                            binqty = true;
                            break;
                        case "241":
                         
                            boutqty = true;
                            break;
                        case "250":
                          
                            bwaitinorderqty = true;
                            break;
                        case "251":
                          
                            bwaitoutorderqty = true;
                            break;
                    }
                }

            }
        }

        #region AddSummaryItems(SummaryItemCollection items)
        /// <summary>
		/// 汇总数量
		/// </summary>
		/// <param name="items">汇总项集合</param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The summed values for each quantity column come from the base class.
            IHashObject sumData = base.GetSumData();
            // When the quantity footer is turned off, no summary items are added at all, not even
            // vqty.
            if (CommonFunc.IsShowQtyFooter())
            {

                items.Add("qty", sumData["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumData["fzqty1"]); items.Add("fzqty2", sumData["fzqty2"]);
                }
                items.Add("inorderqty", sumData["inorderqty"]);
                items.Add("outorderqty", sumData["outorderqty"]);
                items.Add("inqty", sumData["inqty"]);
                items.Add("outqty", sumData["outqty"]);
                items.Add("waitinordrqty", sumData["waitinordrqty"]);
                items.Add("waitoutordrqty", sumData["waitoutordrqty"]);
                if (CommonFunc.IsGM())
                {
                    items.Add("scqty", sumData["scqty"]);
                    items.Add("wwqty", sumData["wwqty"]);
                }
                // This call must come before the reads below. Without it every flag stays false,
                // and vqty would fall back to just the qty total.
                SetQtyEnable();
                double vsum = 0.00;
                // Each term uses its column sum only if its bill type is selected and the sum is
                // not DBNull, and 0 otherwise. orderqty holds the inorderqty sum and intoorderqty
                // holds the outorderqty sum.
                double orderqty = (binorderqty && !Convert.IsDBNull(sumData["inorderqty"])) ? sumData.GetValue<double>("inorderqty", 0.00) : 0.00;
                double intoorderqty = (boutorderqty && !Convert.IsDBNull(sumData["outorderqty"])) ? sumData.GetValue<double>("outorderqty", 0.00) : 0.00;
                double scqty = (bscqty && !Convert.IsDBNull(sumData["scqty"])) ? sumData.GetValue<double>("scqty", 0.00) : 0.00;
                double wwqty = (bwwqty && !Convert.IsDBNull(sumData["wwqty"])) ? sumData.GetValue<double>("wwqty", 0.00) : 0.00;
                // On-hand qty has no flag and is always included, unless its sum is DBNull.
                double qty = Convert.IsDBNull(sumData["qty"]) ? 0.00 : sumData.GetValue<double>("qty", 0.00);
                double addqty = (binqty && !Convert.IsDBNull(sumData["inqty"])) ? sumData.GetValue<double>("inqty", 0.00) : 0.00;
                double outqty = (boutqty && !Convert.IsDBNull(sumData["outqty"])) ? sumData.GetValue<double>("outqty", 0.00) : 0.00;
                double waitordqty = (bwaitinorderqty && !Convert.IsDBNull(sumData["waitinordrqty"])) ? sumData.GetValue<double>("waitinordrqty", 0.00) : 0.00;
                double waitoutqty = (bwaitoutorderqty && !Convert.IsDBNull(sumData["waitoutordrqty"])) ? sumData.GetValue<double>("waitoutordrqty", 0.00) : 0.00;
                // The footer value uses the same signs as GetVQtyGS. For example, suppose qty is
                // 100, inqty is 20 (selected) and outqty is 30 (selected), and all other terms are
                // 0. Then vsum is 100+20-30 = 90. With IsGM on, scqty and wwqty are also added.
                if (CommonFunc.IsGM())
                {
                    vsum = qty + addqty + orderqty + waitordqty - outqty - intoorderqty - waitoutqty + scqty + wwqty;
                }
                else
                    vsum = qty + addqty + orderqty + waitordqty - outqty - intoorderqty - waitoutqty;
                items.Add("vqty", vsum);
            }
        }
        #endregion
        /// <summary>
        /// 获取虚拟库存计算公式
        /// </summary>
        /// <returns></returns>
        private String GetVQtyGS()
        {
            // Inbound quantities add and outbound quantities subtract. These column names are the
            // ones GetExpress replaces, so the two lists must stay in step.
            String RetStr = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty";
            if (CommonFunc.IsGM())
            {
                RetStr = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty+scqty+wwqty";
            }
            return RetStr;
        }
        /// <summary>
        /// 扩展生产在制量、委外加工量列
        /// </summary>
        /// <param name="info"></param>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            // The production and outsourcing columns are added to the grid only when IsGM is on,
            // which matches when the formula includes scqty and wwqty.
            if (CommonFunc.IsGM())
            {
                info.Name = "scCols";
                info.DataFields.Add("scqty");info.Captions.Add("生产在制量");
                info.DataFields.Add("wwqty");info.Captions.Add("委外加工量");
            }
        }

    }
    /// <summary>
    /// This is the server-paging data source. It builds the same vqty column but keeps no flags,
    /// and its footer only names the columns to sum.
    /// </summary>
    [Serializable]
    public class VirtualStoreStateDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        public VirtualStoreStateDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Unlike VirtualStoreStateDataSource, this method ignores any second result table and
            // uses only dt[0].
            DataTable[] dt = OperationReportProc.P_XIWA_VirtualGoodsStocks(dbHelper, (HashObject)queryParams);
            //虚拟库存数量的计算
            DataTable RetTable = dt[0];
            DataColumn newcol = new DataColumn("vqty");
            newcol.Expression = GetExpress();
            RetTable.Columns.Add(newcol);
            return RetTable;
        }

        private String GetExpress()
        {
            // The formula is built the same way as in VirtualStoreStateDataSource.GetExpress, so
            // unselected bill types again become 0.
            String RetStr = GetVQtyGS();
            //查询那些单据选择了，那些没选择，没选择的单据对应的数量替换为0
            DataTable dt = GetVirQtyConfig();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                if ((bool)(row["isselect"]) == false)
                {
                    string vchqty = "";
                    switch (row["vchtype"].ToString())
                    {
                        case "150":
                            vchqty = "inorderqty";
                            break;
                        case "151":
                            vchqty = "outorderqty";
                            break;
                        case "171":
                            vchqty = "scqty";
                            break;
                        case "181":
                            vchqty = "wwqty";
                            break;
                        case "240":
                            vchqty = "inqty";
                            break;
                        case "241":
                            vchqty = "outqty";
                            break;
                        case "250":
                            vchqty = "waitinordrqty";
                            break;
                        case "251":
                            vchqty = "waitoutordrqty";
                            break;
                    }
                    RetStr = RetStr.Replace(vchqty, "0");
                }
            }
            return RetStr;
        }

        /// <summary>
        /// 获取虚拟库存的单据对应关系
        /// </summary>
        /// <returns></returns>
        private DataTable GetVirQtyConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select vchtype,isselect from VirtualStockConfig");
            }
        }

        #region AddSummaryItems(SummaryItemCollection items)
        /// <summary>
        /// 汇总数量
        /// </summary>
        /// <param name="items">汇总项集合</param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only column names are registered here. The footer values, including vqty, come from
            // the base paging code rather than from a calculation in this class.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1"); items.Add("fzqty2");
                }
                items.Add("inorderqty");
                items.Add("outorderqty");
                items.Add("inqty");
                items.Add("outqty");
                items.Add("waitinordrqty");
                items.Add("waitoutordrqty");
                if (CommonFunc.IsGM())
                {
                    items.Add("scqty");
                    items.Add("wwqty");
                }
                items.Add("vqty");
            }
        }

        #endregion
        /// <summary>
        /// 获取虚拟库存计算公式
        /// </summary>
        /// <returns></returns>
        private String GetVQtyGS()
        {
            String RetStr = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty";
            if (CommonFunc.IsGM())
            {
                RetStr = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty+scqty+wwqty";
            }
            return RetStr;
        }
        /// <summary>
        /// 扩展生产在制量、委外加工量列
        /// </summary>
        /// <param name="info"></param>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            if (CommonFunc.IsGM())
            {
                info.Name = "scCols";
                info.DataFields.Add("scqty"); info.Captions.Add("生产在制量");
                info.DataFields.Add("wwqty"); info.Captions.Add("委外加工量");
            }
        }

    }
}
