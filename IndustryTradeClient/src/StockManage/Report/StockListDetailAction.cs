/*
 * Action for the stock detail report form StockListDetailForm, which selects its report kind,
 * query condition, grid configuration, title and help topic from the "cMode" query parameter. It
 * works on the form's typed grid field, restricts cost columns for users without cost-view
 * permission, and sets default visible captions. A query condition is built from cMode, the
 * warehouse filter may be reset before the query form closes, and after each data bind outgoing
 * unit prices can be aligned with the previous row's balance price, unless the product's cost mode
 * rules that out. CreateForm loads the form definition from a GAML file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using CommonClient.Common;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 产品出库明细表
    /// </summary>
    public class StockListDetailAction : DetailReportParentAction<StockListDetailForm, StockListDetailServiceProxy>
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            // The column lists below replace the ones left by the base initialization.
            base.Initialize();
            //当入库等于出库时，需要2行都显示为红色
            this.needRedCol = new List<string>() { "inqty", "intotal", "outqty", "outtotal" };
            //当入库等于出库时，出库的行开头变色
            this.needStartCol = new List<string>() { "inprice", "intotal", "outprice", "outtotal", "price", "total" };

            this.SetTitle();

            #region 无成本查看权限,去掉成本相关的列
            if (Convert.ToBoolean(this.ServerContext["CheckViewCost"]) == false)
            {
                // Hides the price and amount columns of the typed grid; a null permission value
                // converts to false and also triggers this.
                DynamicColumn DC = new DynamicColumn(this.Form.grid, false);
                DC.AddFieldLimit("inprice,intotal,outprice,outtotal,price,total");
            }
            #endregion
        }

        protected override void InitDefaultShowCaptions()
        {
            // Captions shown by default, matched by header text, plus the product base-info field.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据摘要");
            defaultShowCaptions.Add("收入");
            defaultShowCaptions.Add("发出");
            defaultShowCaptions.Add("结存");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单位成本");
            defaultShowCaptions.Add("金额");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        /// <summary>
        /// 判断某列是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public bool IsExistColumn(string name, XWGrid grid)
        {
            // Returns true on the first exact ColumnName match and false for an empty column set.
            foreach (Column column in grid.Columns)
            {
                if (column.ColumnName == name)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void BeforeQueryFormOk()
        {
            // When the service reports that inventory accounting is off, the warehouse filter is
            // overwritten before the query runs, whatever the user picked.
            if (!Service.GetInventoryAccounting())
                queryParams["KTypeId"] = "00000";
        }

        // <summary>
        // 设置基本信息列的显隐
        // </summary>
        // <param name="isVisiable">Bool.</param>
        public virtual void SetBaseInfoColumnVisiable(bool isVisiable)
        {
            XWGrid g = this.Form.FindControl<XWGrid>("grid");
            // Toggles each custom column together with its base-info column and its name column,
            // only when the custom column exists.
            if (this.IsExistColumn("$custom1$ftypeid$ffullname", g))
            {
                g.FindColumn("$custom1$ftypeid$ffullname").IsVisible = isVisiable;
                ((g.FindColumn("ftypeid") as XWBaseInfoColumn)).DesignVisible = isVisiable;
                g.FindColumn("ftypeid_ffullname").DesignVisible = isVisiable;
            }

            if (this.IsExistColumn("$custom2$stypeid$sfullname", g))
            {
                g.FindColumn("$custom2$stypeid$sfullname").IsVisible = isVisiable;
                ((g.FindColumn("stypeid") as XWBaseInfoColumn)).DesignVisible = isVisiable;
                g.FindColumn("stypeid_sfullname").DesignVisible = isVisiable;
            }
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // Config ID from cMode: "3" gives 1709, "4" gives 1821, "6" gives 1057, and anything
            // else gives 0.
            this.Form.grid.ConfigID = this.GetFunctionNo(base.PageParams.GetValue<string>("cMode"));
            if (this.Form.PageParams.GetValue<string>("cMode") == "6")
                //客户明细表
                (this.Form.grid.FindColumn("ptypeid") as XWBaseInfoColumn).DisplayFields = "pusercode,pfullname";
        }

        /// <summary>
        /// 获取功能号
        /// </summary>
        /// <param name="cmode"></param>
        /// <returns></returns>
        private int GetFunctionNo(string cmode)
        {
            HashObject functionNo = new HashObject();
            functionNo["3"] = 1709;
            functionNo["4"] = 1821;
            functionNo["6"] = 1057;
            // A missing or null key yields the default 0.
            return functionNo.GetValue<int>(cmode, 0);
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            this.BtnViewBillClick(sender, e);
        }

        /// <summary>
        /// 为报表标题设置值
        /// </summary>
        private void SetTitle()
        {
            string exeReportName = "";
            string cmod = queryParams.GetValue<string>("cMode");
            if (cmod == "4")
            {
                //4=产品数量明细表
                if (this.queryParams.GetValue<int>("LMode") == 1)
                    //以数量为主时，是否显示未审核单据==true
                    exeReportName = "库存数量明细表(包括未审核单据)";
                else exeReportName = "库存数量明细表";
                // Sets the window title, printAction.ReportName and the title label together, and
                // only in mode "4"; no field keeps the name.
                this.Form.Title = Form.printAction.ReportName = Form.title.Text = exeReportName;
            }
        }

        /// <summary>
        /// 查询条件确定后续操作
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            this.SetTitle();
            this.RefreshGridData();
        }

        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Mode "3" uses the purchase condition; every other mode, including unmapped ones,
            // gets the quantity-detail condition built with its own cMode.
            if (queryParams.GetValue<string>("cMode") == "3")
            {
                //3=采购结算明细表
                return queryCondition.BuyStockDetailCondition();
            }
            else
            {
                return queryCondition.StockQtyDetailCondition(queryParams.GetValue<string>("cMode"));
            }
        }

        protected override void BeforeResfreshClick()
        {
            // Delegates the pre-refresh work to the inherited helper.
            this.DoBeforeResfreshClick();
        }
        internal void BtnPiciClick(object sender, EventArgs e)
        {
            // The product filter goes to the batch picker; on Ok, its "Custom01" value becomes the
            // GoodsNo filter and the grid reloads with queryParams.
            SelectGoodsOrderAction order = new SelectGoodsOrderAction();
            order.PageParams["ptypeid"] =
                this.queryParams.GetValue<string>("PTypeId");
            order.ExecuteModal();
            order.Form.Ok += (senderOk, eOk) =>
            {
                this.queryParams["GoodsNo"] = order.PageParams["Custom01"];
                this.Form.grid.Pager.Refresh(this.queryParams);
            };
        }

        #region 出库单价按上一行结存单价调整
        internal override void DoOnAfterDataBind(object sender, EventArgs e)
        {
            base.DoOnAfterDataBind(sender, e);
            this.SetLianXuCostData();
        }
        private void SetLianXuCostData()
        {
            // Skipped in mode "4" and when IsCM is false, and also, below, when the queried
            // product's cost mode is "4" or "1".
            if (this.queryParams.GetValue<string>("cMode") == "4")
                return;
            if (this.queryParams.GetValue<bool>("IsCM") == false)
                return;
            String ptypecostmode = this.Service.GetPtypeCostMode(this.queryParams.GetValue<String>("PTypeId"));
            if (ptypecostmode == "4" || ptypecostmode == "1") return;
            IList rows = this.Form.grid.DataSource;
            // Each row from index 1 up to Count minus 3 is compared with its predecessor; the last
            // two rows are never changed.
            for (int index = 1; index < rows.Count - 2; index++)
            {
                IHashObject row = (IHashObject)rows[index];
                IHashObject row_Pre = (IHashObject)rows[index - 1];
                int vchtype = row.GetValue<int>("vchtype");
                // Rows with no positive voucher type, the types CheckIsBuy flags, rows marked
                // redold "T", and type 141 rows with cashover "1" are left as they are.
                if (vchtype <= 0)
                    continue;
                if (CheckIsBuy(vchtype))
                    continue;
                if (row.GetValue<string>("redold") == "T")
                    continue;
                if (vchtype == 141 && row.GetValue<string>("cashover") == "1")
                    continue;

                Double priceold = ClientCommonLibrary.Common.Func.ToPrice(row_Pre["price"]); //不能用getvalue获取  单价有可能为空
                Double pre_Price = 0;
                if (priceold != 0)
                {
                    pre_Price = priceold;
                }
                else
                {
                    if (row_Pre.GetValue<Double>("qty") != 0)
                    {
                        // With a zero price, a per-unit value is derived from the previous row.
                        // Example: total 80 and qty 16 give 5; qty 0 leaves pre_Price at 0.
                        pre_Price = ClientCommonLibrary.Common.Func.ToTotal(row_Pre["total"]) / row_Pre.GetValue<Double>("qty");
                    }
                    else
                        pre_Price = 0;
                }
                // Raw values go through ToTotal and ToPrice for the same reason as the previous
                // row's price.
                Double outTotal = ClientCommonLibrary.Common.Func.ToTotal(row["outtotal"]);
                Double outQty = row.GetValue<Double>("outqty");
                Double outPrice = ClientCommonLibrary.Common.Func.ToPrice(row["outprice"]);

                if (outTotal == 0 && outQty == 0)
                    continue;
                if (pre_Price == outPrice)
                    continue;
                // A row is adjusted only if outqty times pre_Price, after StringToTotal, is within
                // 0.001 of outtotal. Example: 3 × 5 = 15 against an outtotal of 15 passes, and an
                // outprice of 5.01 becomes 5.
                if (Math.Abs(ClientCommonLibrary.Common.Func.StringToTotal(outQty * pre_Price) - ClientCommonLibrary.Common.Func.StringToTotal(outTotal)) > 0.001)
                    continue;
                row["outprice"] = pre_Price;
                // Pushes the changed outprice back into the grid row at the same index.
                this.Form.grid.ModifyRowData(index, row, true);
            }
        }

        private bool CheckIsBuy(int vchtype)
        {
            // True only for the nine codes in the first group; all other codes, listed or not,
            // fall through to false.
            switch (vchtype)
            {
                case 6:
                case 14:
                case 27:
                case 31:
                case 34:
                case 38:
                case 57:
                case 140:
                case 161:
                    return true;
                case 9:
                case 11:
                case 23:
                case 25:
                case 29:
                case 30:
                case 45:
                case 139:
                case 141:
                    return false;
                default:
                    return false;
            }
        }
        #endregion

        internal void HClick(object sender, EventArgs e)
        {
            // Maps mode "3" or "4" to a help topic path; mode "6" and unknown modes leave the path
            // empty, so no help opens.
            string nodetext = "";
            var cmod = queryParams.GetValue<string>("cMode");
            switch (cmod)
            {
                case "3": nodetext = "业务查询/库存明细表"; break;
                case "4": nodetext = "业务查询/库存数量明细表"; break;
                case "6": break;
            }

            if (!nodetext.Equals(""))
                ClientCommonLibrary.Common.AppUtils.ExecHelp(nodetext);
        }

        /// <summary>
        /// 初始化报表操作实例。
        /// </summary>
        /// <param name="form">报表窗体实例。</param>
        public StockListDetailAction(StockListDetailForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 初始化报表操作实例。
        /// </summary>
        public StockListDetailAction()
            : base()
        {
        }

        protected override StockListDetailForm CreateForm()
        {
            // Builds the form from its GAML definition at this relative path.
            return GamlReader.LoadForm<StockListDetailForm>("StockManage/Report/StockListDetail.gaml");
        }
    }
}
