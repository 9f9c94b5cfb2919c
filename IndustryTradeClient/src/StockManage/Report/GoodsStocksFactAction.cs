/*
 * Drives the warehouse stock balance report, which has two grids: grid holds the detailed rows and
 * grid2 holds rows gathered by goods. SelectGrid always means whichever of the two is visible.
 * ckGatherClick switches between them by setting cMode in queryParams and refreshing the target
 * grid. The first time grid2 is used, the query is parked in grid2.Tag and a one-shot
 * SummaryLoaded handler runs the refresh. The drill-down handlers build parameters from the
 * selected row and queryParams, then open list or detail pages.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.StockManage.Report.Proxy;
using Carpa.Net;
using System.Windows;
namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 库存余额表Action类
    /// </summary>
    public class GoodsStocksFactAction : GatherReportParentAction<GoodsStocksFactForm, GoodsStocksFactServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            // These keys match the ones used below: queryParams is keyed "PTypeId", while row data
            // uses "ptypeid" and "sonnum".
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "sonnum";            
            // grid2 copies the export and distribution switches from grid, so both views offer the
            // same actions whichever is shown.
            Form.grid2.AllowExport = Form.grid.AllowExport;
            Form.grid2.AllowDistributingReport = Form.grid.AllowDistributingReport;
        }
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, System.Collections.Generic.List<BaseSelectOption> selectOptions)
        {
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }
        #endregion

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondStocksFact();
        }
        #region 往来明细
        /// <summary>
        /// 往来明细
        /// </summary>
        internal void DoListBase(object sender, EventArgs e)
        {
            // The list page gets its own parameter object built from the current query. Only
            // sonnum and PTypeId are set on it here.
            var listParams = queryParams.Clone();
            var dataRow = SelectGrid.SelectedRowData;
            if (dataRow == null) return;
            listParams["sonnum"] = dataRow.GetValue<string>("sonnum");
            // The chosen option index comes back as "result": 0 is the whole list and 1 is the
            // partial list. The Ok handler is attached after ExecuteModal returns.
            var queryForm = new MultiRadioBoxAction(new[] { "全部列表", "部分列表" });
            queryForm.ExecuteModal();
            queryForm.Form.Ok += (senderOk, eOk) =>
            {
                int tahg = queryForm.Form.PageParams.GetValue<int>("result");
                // A partial list is limited to the selected row's goods and must pass CheckSonnum
                // first. The whole-list choice sends "00000" as PTypeId.
                if (tahg == 1)
                {
                    listParams["PTypeId"] = dataRow.GetValue<string>("ptypeid");
                    if (!CheckSonnum(listParams))
                    {
                        MessageBox.Show("只能对一类存货进行部分列表。");
                        return;
                    }
                }
                else listParams["PTypeId"] = "00000";

                PageManager.ShowPage(string.Format("{0}/StockManage/Report/GoodsStocksFactList.gaml", "IndustryTrade"), listParams);
            };
        }
        #endregion

        #region 往来科目明细
        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            Service.GetDetailRight(1991, data =>
            {
                // Shows the no-permission message when the returned Limit flag is false.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用仓库明细表的权限。");
                IHashObject dataRow = SelectGrid.SelectedRowData;
                if (dataRow == null || string.IsNullOrEmpty(dataRow.GetValue<string>("ptypeid"))) return;
                // Grouping summary rows carry no single item, so they are skipped.
                if (CheckSelectRowDataIsGroupingSummaryRow(this.SelectGrid, dataRow)) return;
                basicParams.PTypeId = dataRow.GetValue<string>("ptypeid");
                // A KTypeId or PositionId missing from the query falls back to "00000".
                basicParams.KTypeId = queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId");
                basicParams.Comment = dataRow.GetValue<string>("blockno");
                basicParams.PositionId = queryParams.GetValue<string>("PositionId") == null ? "00000" : queryParams.GetValue<string>("PositionId");
                basicParams.EndDate = queryParams.GetValue<string>("OverDate");
                basicParams.BeginDate = Service.CurrJxcPeriodToStartDate();
                //批号分仓库核算(begin)
                if (System.Convert.ToDateTime(basicParams.BeginDate) > System.Convert.ToDateTime(basicParams.EndDate))
                {
                    basicParams.BeginDate = basicParams.EndDate;
                }
                //批号分仓库核算(end)
                var reportQueryCondition = new ReportQueryCondition(basicParams);
                Condition cond = reportQueryCondition.GoodsStocksDetailCondition();
                FunParams pars = new FunParams();
                // The server's detailLimit string is passed on to the detail page as
                // powerDetailStr.
                pars.powerDetailStr = data.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit");
                MenuFunc.LoadMenu(cond, string.Format("{0}/StockManage/Report/GoodsStocksDetail.gaml", "IndustryTrade"), pars, false);
            });
        }
        #endregion

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refreshes only the grid that is currently visible.
            SelectGrid.Pager.Refresh(queryParams);
        }

        #region 汇总切换
        internal void ckGatherClick(object sender, EventArgs e)
        {
            // The title gains the "by goods" suffix while gathering is checked. The print settings
            // below reuse that same title.
            Form.Title = Form.lbTitle.Text = string.Format("仓库库存余额表{0}", Form.ckGather.IsChecked ? "（按存货汇总）" : "");

            Form.printAction.CMReportName = Form.Title;
            // The print target name follows the grid that will be shown.
            Form.printAction.OldGrid = Form.ckGather.IsChecked ? "grid2" : "grid";
            Form.printAction.CarpaGrid = Form.printAction.OldGrid;
            Form.btnPreLevel.IsEnabled = false;

            // PTypeId is reset to "00000" in either mode. cMode is "P" for the gathered view and
            // "N" for the detailed view.
            queryParams["PTypeId"] = "00000";
            queryParams["cMode"] = Form.ckGather.IsChecked ? "P" : "N";

            if (Form.ckGather.IsChecked)
            {
                // For an initialized grid2, visibility is swapped only after the refresh
                // completes. Otherwise grid2 is shown at once and the parameters wait in Tag for
                // grid2_SummaryLoaded.
                if (Form.grid2.IsInitialized) //初始化过
                    Form.grid2.Pager.Refresh(queryParams, () =>
                    {
                        Form.grid.IsVisible = false;
                        Form.grid2.IsVisible = true;
                    });
                else
                {
                    Form.grid2.IsVisible = true;
                    Form.grid.IsVisible = false;
                    Form.grid2.Tag = queryParams;
                    Form.grid2.SummaryLoaded += new EventHandler(grid2_SummaryLoaded);

                }
            }
            else
                Form.grid.Pager.Refresh(queryParams, () =>
                {
                    Form.grid.IsVisible = true;
                    Form.grid2.IsVisible = false;
                });

        }

        /// <summary>
        /// Runs the deferred first refresh of grid2 through the dispatcher, using the parameters
        /// stored in Tag, and then detaches itself. Removing a newly created delegate works because
        /// delegates compare equal when their target and method match.
        /// </summary>
        void grid2_SummaryLoaded(object sender, EventArgs e)
        {
            Form.Dispatcher.BeginInvoke(() =>
                {
                    if (Form.grid2.Tag is IHashObject)
                    {
                        Form.grid2.Pager.Refresh(Form.grid2.Tag as IHashObject, () =>
                        {
                        });
                    }
                });
            Form.grid2.SummaryLoaded -= new EventHandler(grid2_SummaryLoaded);
        
        }
        #endregion

        public XWGrid SelectGrid
        {
            // grid is tested first. When grid is hidden, grid2 is returned.
            get { return Form.grid.IsVisible ? Form.grid : (XWGrid)Form.grid2; }
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            this.Form.grid.ConfigID = 19901;
            this.Form.grid2.ConfigID = 19902;
        }
        internal void DoLoaded(object sender, EventArgs e)
        {
            // The screen opens on the detailed grid.
            Form.grid2.IsVisible = false;
        }

        void grid2_Loaded(object sender, RoutedEventArgs e)
        {
            // Follows the same pattern as grid2_SummaryLoaded: refresh from Tag, then unsubscribe,
            // so it acts only once.
            if (Form.grid2.Tag is IHashObject)
            {
                Form.grid2.Pager.Refresh(Form.grid2.Tag as IHashObject, () =>
                {
                });
            }
            Form.grid2.Loaded -= new RoutedEventHandler(grid2_Loaded);
        }
        /// <summary>
        /// 帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/仓库库存余额表", false);
        }

        #region 往来单位明细
        internal void btnAssUnitDetailClick(object sender, EventArgs e)
        {
            // Unlike the other drill-downs, this one always reads Form.grid, not SelectGrid.
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData)) return;

            var reportQueryCondition = new ReportQueryCondition(GetParam());
            var queryForm = new BaseQueryFormAction(reportQueryCondition.StockQtyOtherDetail());
            queryForm.Form.ShowModal();

            // The query form's own PageParams are reused as the page parameters, with powerdetail
            // copied in. The Ok handler opens the page with them.
            var obj = queryForm.Form.PageParams;
            obj["powerdetail"] = queryParams["powerdetail"];
            queryForm.Form.Ok += (sender1, e1) =>
                {
                    PageManager.ShowPage(string.Format("{0}/StockManage/Report/GoodsStockQtyOtherDetail.gaml", "IndustryTrade"), obj);
                };

        }

        private TBasicParams GetParam()
        {
            // With no selected row, an empty TBasicParams is returned. Unlike DoBtnDetailClick,
            // this method does not default KTypeId or PositionId to "00000".
            if (Form.grid.SelectedRowData == null) return new TBasicParams();
            var obj = new TBasicParams();
            obj.PTypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            obj.KTypeId = queryParams.GetValue<string>("KTypeId");
            obj.PositionId = queryParams.GetValue<string>("PositionId");
            obj.EndDate = queryParams.GetValue<string>("OverDate");
            obj.BeginDate = Service.CurrJxcPeriodToStartDate();
            //批号分仓库核算(begin)
            if (System.Convert.ToDateTime(obj.BeginDate) > System.Convert.ToDateTime(obj.EndDate))
            {
                obj.BeginDate = obj.EndDate;
            }
            //批号分仓库核算(end)
            return obj;
        }
        #endregion

        #region 构造方法
        //用于代码生成器
        public GoodsStocksFactAction(GoodsStocksFactForm form) : base(form) { }
        //无参构造
        public GoodsStocksFactAction()
        {

        }
        #endregion
        protected override GoodsStocksFactForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStocksFactForm>("StockManage/Report/GoodsStocksFact.gaml");
        }
    }
}
