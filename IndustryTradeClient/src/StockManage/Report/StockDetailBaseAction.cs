/*
 * Drives stock detail report screens that share one grid layout, with the report kind chosen by
 * the "cMode" query parameter. DoLoading binds the "grid" control to grid1 and picks its config
 * ID; the refresh, batch-selection and cost-adjustment handlers then work on grid1. SetTitle runs
 * at initialization and after each query confirmation, and it also stores the report name that
 * SetReportName later hands to the print action. After every data bind, outgoing unit prices may
 * be rewritten to the previous row's balance price when that price reproduces the outgoing total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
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
    /// Generic base for stock detail report actions; subclasses supply the form and a service proxy
    /// derived from StockDetailBaseServiceProxy, and may override SetSelfReportName to adjust print
    /// names.
    /// </summary>
    public abstract class StockDetailBaseAction<TForm, TService> : DetailReportParentAction<TForm, TService>, IPrintSetReportName
        where TForm : Form
        where TService : IndustryTradeServer.StockManage.Report.Proxy.StockDetailBaseServiceProxy
    {
        /// <summary>
        /// Bound in DoLoading from the form's "grid" control; null until then.
        /// </summary>
        protected XWGrid grid1;
        protected Galbenia.Windows.Controls.DropDownEdit ddlselection;
        protected Button btnQueryCond;
        /// <summary>
        /// Written only by SetTitle in cMode "4" and read by SetReportName, so in other modes it
        /// keeps its previous value, which is null if it was never set.
        /// </summary>
        private string exeReportName;

        #region 构造函数

        public StockDetailBaseAction() { }
        public StockDetailBaseAction(TForm form) : base(form) { }

        #endregion

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            //当入库等于出库时，需要2行都显示为红色
            this.needRedCol = new List<string>() { "inqty", "intotal", "outqty", "outtotal" };
            //当入库等于出库时，出库的行开头变色
            this.needStartCol = new List<string>() { "inprice", "intotal", "outprice", "outtotal", "price", "total" };

            this.SetTitle();

            #region 无成本查看权限,去掉成本相关的列
            // Convert.ToBoolean on a null value returns false, so a missing permission value also
            // hides the cost columns.
            if (Convert.ToBoolean(this.ServerContext["CheckViewCost"]) == false)
            {
                // Restricts the unit-price and amount columns for inbound, outbound and balance,
                // leaving only quantities.
                DynamicColumn DC = new DynamicColumn(this.grid1, false);
                DC.AddFieldLimit("inprice,intotal,outprice,outtotal,price,total");
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// 判断某列是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public bool IsExistColumn(string name, XWGrid grid)
        {
            // Linear scan by exact, case-sensitive ColumnName; returns false for a grid with no
            // columns.
            foreach (Column column in grid.Columns)
            {
                if (column.ColumnName == name)
                {
                    return true;
                }
            }
            return false;
        }

        // <summary>
        // 设置基本信息列的显隐
        // </summary>
        // <param name="isVisiable">Bool.</param>
        public virtual void SetBaseInfoColumnVisiable(bool isVisiable)
        {
            XWGrid g = this.Form.FindControl<XWGrid>("grid");
            // Each custom column is toggled together with its base-info column and its
            // display-name column, and only when the custom column exists, because FindColumn on
            // the others is cast and dereferenced without a null check.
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
            this.grid1 = this.Form.GetControl<XWGrid>("grid");
            // The same cMode read from the page parameters selects the grid configuration;
            // unmapped modes get config ID 0.
            this.grid1.ConfigID = this.GetFunctionNo(base.PageParams.GetValue<String>("cMode"));
            if (this.Form.PageParams.GetValue<String>("cMode") == "6")
                //客户明细表
                (this.grid1.FindColumn("ptypeid") as XWBaseInfoColumn).DisplayFields = "pfullname";
        }

        /// <summary>
        /// 获取功能号
        /// </summary>
        /// <param name="cmode"></param>
        /// <returns></returns>
        private int GetFunctionNo(string cmode)
        {
            // Lookup of cMode to config ID, for example "4" gives 1821; any other key, including
            // null, falls back to the default 0.
            HashObject functionNo = new HashObject();
            functionNo["3"] = 1709;
            functionNo["4"] = 1821;
            functionNo["6"] = 1057;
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
            // This local shadows the field; the field is updated only inside the mode "4" branch
            // below.
            string exeReportName = "";
            string cmod = queryParams.GetValue<String>("cMode");
            if (cmod == "4")
            {
                //4=产品数量明细表
                if (this.queryParams.GetValue<int>("LMode") == 1)
                    //以数量为主时，是否显示未审核单据==true
                    exeReportName = "库存数量明细表(包括未审核单据)";
                else exeReportName = "库存数量明细表";
                // The chained assignment gives the window title, the printAction's CMReportName
                // and the "title" label the same text; modes other than "4" leave all three
                // unchanged.
                this.Form.Title = this.Form.GetControl<CMReportAction>("printAction").CMReportName = this.Form.GetControl<Label>("title").Text = exeReportName;
                this.exeReportName = exeReportName;
            }
            
        }

        public void SetReportName(CMReportAction action)
        {
            // The Carpa report path recomputes the title first, so the name follows the current
            // LMode.
            if (action.IsUsingCarpaReport)
            {
                this.SetTitle();
                action.CMReportName = this.exeReportName;
            }
            else
            {
                var cmod = queryParams.GetValue<string>("cMode");
                if (cmod == "4" && this.queryParams.GetValue<int>("LMode") == 1)
                //以数量为主时，是否显示未审核单据==true
                {
                    action.CMReportName = "库存数量明细表";
                }
                else
                {
                    action.CMReportName = "库存数量明细表";
                }
            }

            // Runs last, so a subclass override can replace any name set above.
            this.SetSelfReportName(action);
        }

        protected virtual void SetSelfReportName(CMReportAction action)
        { }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            // Each entry's name doubles as its dataField and as its MasterData key, so print
            // templates bind the start and end dates by these captions; a missing date prints as
            // an empty string.
            MasterFieldData masterField = new MasterFieldData();
            masterField.name = "开始日期";
            masterField.dataField = masterField.name;
            masterField.value = this.queryParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(masterField);
            e.MasterData[masterField.name] = masterField.value;

            masterField = new MasterFieldData();
            masterField.name = "结束日期";
            masterField.dataField = masterField.name;
            masterField.value = this.queryParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(masterField);
            e.MasterData[masterField.name] = masterField.value;                                                                                                                                         
        }

        /// <summary>
        /// 查询条件确定后续操作
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // The title is refreshed before the data because LMode may have changed in the query
            // form.
            this.SetTitle();
            this.RefreshGridData();
        }

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Reloads using the pager's current parameters, unlike BtnPiciClick, which passes
            // queryParams.
            this.grid1.Pager.Refresh();
        }

        internal void BtnPiciClick(object sender, EventArgs e)
        {
            // Opens the goods batch picker for the queried product; when its form raises Ok, the
            // chosen "Custom01" value becomes the GoodsNo filter and the grid reloads with it.
            SelectGoodsOrderAction order = new SelectGoodsOrderAction();
            order.PageParams["ptypeid"] =
                this.queryParams.GetValue<string>("PTypeId");
            order.ExecuteModal();
            order.Form.Ok += (senderOk, eOk) =>
            {
                this.queryParams["GoodsNo"] = order.PageParams["Custom01"];
                this.grid1.Pager.Refresh(this.queryParams);
            };
        }

        #region 出库单价按上一行结存单价调整
        internal override void DoOnAfterDataBind(object sender, EventArgs e)
        {
            base.DoOnAfterDataBind(sender, e);
            // Runs after the inherited data-bind handling, so it adjusts the rows as they are
            // finally bound.
            this.SetLianXuCostData();
        }
        private void SetLianXuCostData()
        {
            // Not applied in mode "4", and only applied when the query asks for it through IsCM.
            if (this.queryParams.GetValue<string>("cMode") == "4")
                return;

            if (this.queryParams.GetValue<bool>("IsCM") == false)
                return;
            IList rows = this.grid1.DataSource;
            // Starts at 1 because each row needs a predecessor, and stops before the last two
            // rows, so fewer than four rows means no changes.
            for (int index = 1; index < rows.Count - 2; index++)
            {
                IHashObject row = (IHashObject)rows[index];
                IHashObject row_Pre = (IHashObject)rows[index - 1];
                int vchtype = row.GetValue<int>("vchtype");
                if (vchtype <= 0)
                    continue;
                if (CheckIsBuy(vchtype))
                    continue;
                if (row.GetValue<string>("redold") == "T")
                    continue;
                if (vchtype == 141 && row.GetValue<string>("cashover") == "1")
                    continue;
                // The previous row's balance price is used, or its total divided by its quantity
                // when that price is 0. Example: price 0, total 50, qty 10 gives 5.
                Double priceold = row_Pre.GetValue<Double>("price");
                Double pre_Price = 0;
                if (priceold != 0)
                {
                    pre_Price = priceold;
                }
                else
                {
                    if (row_Pre.GetValue<Double>("qty") != 0)
                    {
                        pre_Price = row_Pre.GetValue<Double>("total") / row_Pre.GetValue<Double>("qty");
                    }
                    else
                        pre_Price = 0;
                }
                Double outTotal = row.GetValue<Double>("outtotal");
                Double outQty = row.GetValue<Double>("outqty");
                Double outPrice = row.GetValue<Double>("outprice");

                if (outTotal == 0 && outQty == 0)
                    continue;
                // Rows are changed only when the previous price reproduces the outgoing total.
                // Example: outqty 4, pre_Price 5, outtotal 20 gives a difference of 0, so an
                // outprice of 4.99 becomes 5; an outtotal of 21 would leave the row untouched.
                if (pre_Price == outPrice)
                    continue;
                if (Math.Abs(ClientCommonLibrary.Common.Func.StringToTotal(outQty * pre_Price) - ClientCommonLibrary.Common.Func.StringToTotal(outTotal)) > 0.001)
                    continue;
                row["outprice"] = pre_Price;
                // Writes the adjusted row back into the grid at the same index.
                this.grid1.ModifyRowData(index, row, true);
            }
        }

        private bool CheckIsBuy(int vchtype)
        {
            // Returns true only for the nine codes in the first group; the second group and every
            // other code return false.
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
    }
}
