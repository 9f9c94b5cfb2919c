/*
 * Runs a stock inventory query page with two grids: a detail grid and a per-goods summary grid,
 * chosen by chkGroupByGoods. It also has a goods-type tree beside them. Both grids are fed from
 * the shared queryParams hash. The condition dialog, the refresh button and tree selection all
 * write into queryParams and then reload whichever grid is visible. When PTypeId is "00000" the
 * code treats the query as covering all goods, so it rebuilds the "ptype" tree from the service
 * before refreshing. The detail button builds parameters from the selected row, or from
 * queryParams in summary mode, and opens a quantity detail page with them.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Report;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using Carpa.Net;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Controls.Primitives;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeClient.StockManage.Bills;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
	/// <summary>
	/// Supplies the form and service proxy types to GatherReportParentAction and overrides its
	/// query, refresh, print and caption hooks for this report.
	/// </summary>
	public class StocksGoodsInfQryAction : GatherReportParentAction<StocksGoodsInfQryForm, StocksGoodsInfQryServiceProxy>
	{
		#region 存货库存查询

		/// <summary>
		/// Holds the last condition text given to ShowQueryParamStr, so ShowConditionText can
		/// append it after the selected tree node's name.
		/// </summary>
		private string showStr = "";
        /// <summary>
        /// True while PTypeId equals "00000"; refresh and query-condition handling read it to
        /// decide whether to rebuild the goods tree or just clear it.
        /// </summary>
        private bool _QueryAll;
        private bool QueryAll
        {
            get
            {
                return _QueryAll;
            }
            set
            {
                _QueryAll = value;
            }
        }
        /// <summary>
        /// Tells the base which row columns carry the goods id, the parent id key and the child
        /// count. It starts in detail mode with grid visible and assigned to the shared grid field.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            typeidFieldName = "ptypeid";
            parIdName = "PTypeId";
            sonnumname = "ptypeid_psonnum";

            Form.grid.IsVisible = true;
            Form.grid2.IsVisible = false;
            grid = Form.grid;

            // The initial PTypeId from the page parameters decides QueryAll before any query has
            // run.
            QueryAll = queryParams.GetValue<string>("PTypeId").Equals("00000");

            // grid2 copies the export and report-distribution switches from grid, so toggling to
            // summary mode keeps the same abilities.
            Form.grid2.AllowExport = Form.grid.AllowExport;
            Form.grid2.AllowDistributingReport = Form.grid.AllowDistributingReport;
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog edits a clone of queryParams, so the live parameters stay untouched until
            // the dialog settles; FirstQuery is forced to false for it.
            var queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();

            // On settle, BeforeQueryFormOk runs first, then every key from the dialog overwrites
            // queryParams. Keys the dialog lacks keep their old values. Basic params are rebuilt
            // only after the merge, so AfterQueryConditonClick sees the new conditions.
            queryForm.OnSettled += delegate ()
            {
                BeforeQueryFormOk();
                foreach (var item in queryForm.Form.PageParams.Keys)
                {
                    queryParams[item] = queryForm.Form.PageParams[item];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        protected override void InitDefaultShowCaptions()
        {
            // Two default captions are registered, and the store, goods and two custom base-info
            // id fields are shown by default.
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("数量");
            defaultShowBaseInfoFields.Add("ktypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");
        }

        /// <summary>
        /// Adds a goods line to the printed header. dataField equals name, so MasterData is keyed
        /// by the same caption string.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            MasterFieldData field = new MasterFieldData();
            field.name = "存    货";
            field.dataField = field.name;
            // Uses the selected tree node's text when there is one. Otherwise it looks up the
            // goods full name for the current PTypeId in the local base-info cache.
            field.value = Form.tvParRec.SelectedNode == null ? LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")) : Form.tvParRec.SelectedNode.Text;
            e.MasterFields.Add(field);
            e.MasterData[field.name] = field.value;
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // PTypeId must be copied into basicParams before the condition is built, because the
            // condition is derived from the query state, not from the tree.
            basicParams.PTypeId = queryParams.GetValue<string>("PTypeId");
            return queryCondition.StocksGoodsInfQryCondition();
        }

        protected override void AfterQueryConditonClick()
        {
            // An empty or missing goods id is normalized to "00000". For example, a cleared goods
            // field becomes "00000", QueryAll turns true and the tree is rebuilt.
            queryParams[parIdName] = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName)) ? "00000" : queryParams.GetValue<string>(parIdName);

            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            // QueryAll is also stored in queryParams, so it travels with the grid Pager.Refresh
            // requests that receive this hash.
            queryParams["QueryAll"] = QueryAll;

            // A single goods was chosen, so the tree is emptied and the grid reloads directly with
            // the current conditions.
            if (!QueryAll)
            {
                Form.tvParRec.DataSource = null;
                RefreshGridData();
                ShowQueryParamStr(basicParams.QueryParamStr);
            }
            else
                Service.CreateTreeNode("ptype", (result) =>
                {
                    Form.tvParRec.DataSource = result;
                    // Selection is deferred through the dispatcher so the tree has built its nodes
                    // from the new DataSource before ChildNodes[0] is read.
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        Form.tvParRec.SelectedNode = Form.tvParRec.ChildNodes[0];
                    });
                    // Resets the goods filter to all goods, so the grid does not keep a goods id
                    // picked from an earlier tree selection.
                    queryParams["PTypeId"] = "00000";
                    BackToList();
                    RefreshGridData();
                    ShowQueryParamStr(basicParams.QueryParamStr);
                });
        }

        protected override void RefreshGridData()
        {
            // Only the grid that matches the checkbox is reloaded; the hidden grid keeps its
            // previous data until the mode is toggled.
            if (Form.chkGroupByGoods.IsChecked)
                Form.grid2.Pager.Refresh(queryParams);
            else
                Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// Empty override: no step runs before a refresh from this class.
        /// </summary>
        protected override void BeforeResfreshClick()
        {
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            base.ShowQueryParamStr(queryParamStr);
            // Caches the condition text for ShowConditionText after the base has displayed it.
            showStr = queryParamStr;
        }

        #endregion

        #region 明细操作

        /// <summary>
        /// Returns the selected row of whichever grid the checkbox makes active, or whatever that
        /// grid reports when no row is selected. The new HashObject is always replaced.
        /// </summary>
        private IHashObject GetCurrentRow()
        {
            IHashObject currentRow = new HashObject();
            if (Form.chkGroupByGoods.IsChecked)
                currentRow = Form.grid2.SelectedRowData;
            else
                currentRow = Form.grid.SelectedRowData;

            return currentRow;
        }

        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            //点击明细按钮
            if (GetCurrentRow() == null || string.IsNullOrEmpty(GetCurrentRow().GetValue<string>("ptypeid")))
                return;

            // Summary (grouping total) rows of the active grid do not open a detail page.
            if (CheckSelectRowDataIsGroupingSummaryRow((XWGrid)(Form.chkGroupByGoods.IsChecked ? Form.grid2 : Form.grid), GetCurrentRow()))
                return;

            StocksGoodsInfQryServiceProxy service = new StocksGoodsInfQryServiceProxy();
            // CommonFunc.ThrowErrorMsg raises the permission message when the service says the
            // detail function is not allowed.
            if (!service.CheckFun())
                CommonFunc.ThrowErrorMsg("没有使用库存数量明细表的权限，不能打开明细账。");

            // A row whose child count is above zero stands for a goods class rather than one item,
            // so its detail is refused.
            UIUtils.CheckError(GetCurrentRow().GetValue<int>(sonnumname) > 0, "不能查看一类存货的明细账。");
            ReportQueryCondition queryCondition = new ReportQueryCondition(GetParam(1));
            CallStockListDetail(queryCondition.BuyStockDetailCondition(), "4");
        }

        /// <summary>
        /// Builds detail-query parameters from the selected row. The store comes from queryParams
        /// in summary mode and from the row otherwise. aType 1 also copies lot, custom ids and
        /// production date. An empty TBasicParams is returned when no row is selected.
        /// </summary>
        private TBasicParams GetParam(int aType)
        {
            IHashObject currentRow = GetCurrentRow();
            if (currentRow == null)
                return new TBasicParams();
            // The begin date is the start of the current accounting period, not the report's own
            // start date.
            string beginDate = Service.CurrJxcPeriodToStartDate();
            TBasicParams basicParams = new TBasicParams();
            basicParams.PTypeId = currentRow.GetValue<string>("ptypeid");
            if (Form.chkGroupByGoods.IsChecked)
            {
                basicParams.KTypeId = queryParams.GetValue<string>("KTypeId");
            }
            else if (aType == 2)
            {
                basicParams.KTypeId = currentRow.GetValue<string>("ktypeid");
            }
            else
            {
                basicParams.KTypeId = currentRow.GetValue<string>("ktypeid");
            }
            basicParams.EndDate = queryParams.GetValue<string>("ToDate");
            basicParams.BeginDate = beginDate;
            // Both strings must parse as dates. If the period start falls after ToDate, the begin
            // date is clamped to ToDate, giving a one-day range rather than an inverted one.
            if (Convert.ToDateTime(basicParams.BeginDate) > Convert.ToDateTime(basicParams.EndDate))
                basicParams.BeginDate = basicParams.EndDate;
            if (aType == 1)
            {
                if (Form.chkGroupByGoods.IsChecked)
                {
                    basicParams.BlockNo = queryParams.GetValue<string>("BlockNo");
                    basicParams.Custom1TypeId = queryParams.GetValue<string>("Custom1TypeId");
                    basicParams.Custom2TypeId = queryParams.GetValue<string>("Custom2TypeId");
                    basicParams.Custom3TypeId = queryParams.GetValue<string>("Custom3TypeId");
                    basicParams.Custom4TypeId = queryParams.GetValue<string>("Custom4TypeId");
                    basicParams.ProDate = queryParams.GetValue<string>("ProDate");
                }
                else
                {
                    basicParams.BlockNo = currentRow.GetValue<string>("blockno");
                    // A custom id of "00000" is passed on as an empty string, so the detail query
                    // does not filter on that custom type.
                    basicParams.Custom1TypeId = currentRow.GetValue<string>("ftypeid") == "00000" ? "" : currentRow.GetValue<string>("ftypeid");
                    basicParams.Custom2TypeId = currentRow.GetValue<string>("stypeid") == "00000" ? "" : currentRow.GetValue<string>("stypeid");
                    basicParams.Custom3TypeId = currentRow.GetValue<string>("c3typeid");
                    basicParams.Custom4TypeId = currentRow.GetValue<string>("c4typeid");
                    basicParams.ProDate = currentRow.GetValue<string>("prodate");
                }
            }
            return basicParams;
        }

        /// <summary>
        /// Opens the matching detail page for the selected row. The parameters are built
        /// synchronously by CallPage before any asynchronous permission lookup starts.
        /// </summary>
        private void CallStockListDetail(Condition condition, string cmode)
        {
            IHashObject param = null;
            IHashObject currentRow = GetCurrentRow();
            if (currentRow == null)
                return;
            if (cmode == "4")
            {
                param = CallPage(cmode);
                // For mode "4" the detail-limit value for right 1821 is fetched asynchronously.
                // The page opens only in the callback, with an empty string when the result has no
                // detailLimit.
                Service.HasLimit(1821, (limit) =>
                {
                    param["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                    param["cMode"] = cmode;
                    param["SelectIndex"] = 1;
                    PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockQtyDetail.gaml", "IndustryTrade"), param);
                });
            }
            else
            {
                // Other modes open the unit-quantity detail page at once, reusing the powerdetail
                // value already held in queryParams, with LMode 0.
                param = CallPage(cmode);
                param["powerdetail"] = queryParams["powerdetail"];
                param["cMode"] = cmode;
                param["LMode"] = 0;
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockAUnitQtyDetail.gaml", "IndustryTrade"), param);
            }
        }

        /// <summary>
        /// Builds the hash for a detail page: ids, dates and the display labels shown on that page.
        /// The caller must have checked that a row is selected, because currentRow is dereferenced
        /// without a null check.
        /// </summary>
        private IHashObject CallPage(string cMode)
        {
            // 根据选中行的数据获取参数
            IHashObject currentRow = GetCurrentRow();
            IHashObject param = new HashObject();
            TBasicParams basicParams = new TBasicParams();
            string ptypeid = currentRow.GetValue<string>("ptypeid");
            string ktypeid = "";
            string ktypeName = "";
            string ftypeid = "";
            string ftypename = "";
            string stypeid = "";
            string stypename = "";
            // Only mode "4" carries lot, custom and production-date filters; other modes pass just
            // store, goods and dates.
            if (cMode == "4")
            {
                if (Form.chkGroupByGoods.IsChecked)
                {
                    ktypeid = queryParams.GetValue<string>("KTypeId", "");
                    // In summary mode the row has no store column of its own, so the store name is
                    // looked up locally from the query's KTypeId.
                    ktypeName = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeid);
                }
                else
                {
                    ktypeid = currentRow.GetValue<string>("ktypeid", "");
                    ktypeName = currentRow.GetValue<string>("ktypeid_kfullname", "");
                }
                if (Form.chkGroupByGoods.IsChecked)//按存货汇总查询　
                {
                    basicParams.BlockNo = queryParams.GetValue<string>("BlockNo");
                    // "00000" custom ids become empty before the name lookup, so the label and
                    // query both show no custom filter.
                    ftypeid = queryParams.GetValue<string>("Custom1TypeId") == "00000" ? "" : queryParams.GetValue<string>("Custom1TypeId");
                    stypeid = queryParams.GetValue<string>("Custom2TypeId") == "00000" ? "" : queryParams.GetValue<string>("Custom2TypeId");
                    ftypename = LocalBaseInfo.GetBasicLocalValueByString("custom1", "ffullname", ftypeid);
                    stypename = LocalBaseInfo.GetBasicLocalValueByString("custom2", "sfullname", stypeid);
                    basicParams.Custom3TypeId = queryParams.GetValue<string>("Custom3TypeId");
                    basicParams.Custom4TypeId = queryParams.GetValue<string>("Custom4TypeId");
                    basicParams.ProDate = queryParams.GetValue<string>("ProDate");

                }
                else
                {
                    basicParams.BlockNo = currentRow.GetValue<string>("blockno");
                    ftypeid = currentRow.GetValue<string>("ftypeid") == "00000" ? "" : currentRow.GetValue<string>("ftypeid");
                    stypeid = currentRow.GetValue<string>("stypeid") == "00000" ? "" : currentRow.GetValue<string>("stypeid");
                    ftypename = currentRow.GetValue<string>("ftypeid_ffullname", "");
                    stypename = currentRow.GetValue<string>("stypeid_sfullname", "");
                    basicParams.Custom3TypeId = currentRow.GetValue<string>("c3typeid");
                    basicParams.Custom4TypeId = currentRow.GetValue<string>("c4typeid");
                    basicParams.ProDate = currentRow.GetValue<string>("prodate");

                }
            }
            else
            {
                if (Form.chkGroupByGoods.IsChecked)
                {
                    ktypeid = queryParams.GetValue<string>("KTypeId", "");
                    ktypeName = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeid);
                }
                else
                {
                    ktypeid = currentRow.GetValue<string>("ktypeid");
                    ktypeName = currentRow.GetValue<string>("ktypeid_kfullname", "");
                }
            }

            // 表单实际查询时间为表单页面传入
            string enddate = queryParams.GetValue<string>("ToDate");
            // Same period-start-to-ToDate clamp as in GetParam, so the detail page's dates match
            // those used for validation.
            string begindate = Service.CurrJxcPeriodToStartDate();
            if (Convert.ToDateTime(begindate) > Convert.ToDateTime(enddate))
                begindate = enddate;
            SetLabelQueryBeginDate(basicParams, begindate);
            SetLabelQueryEndDate(basicParams, enddate);
            // Each SetLabelQuery call adds one caption/value pair to basicParams, and their order
            // is the order the condition text is built from. Store, goods and both first custom
            // types are always labelled; lot, custom 3/4 and production date only when non-empty,
            // with "00001" as the id.
            SetLabelQuery(basicParams, BasicType.Stock, ktypeid, ktypeName, "仓    库");
            SetLabelQuery(basicParams, BasicType.PType, ptypeid, currentRow.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            if (!string.IsNullOrEmpty(basicParams.BlockNo))
                SetLabelQuery(basicParams, BasicType.BlockNo, "00001", basicParams.BlockNo, "批    号");
            SetLabelQuery(basicParams, BasicType.Custom1, ftypeid, ftypename, ClientSettings.Custom1Caption);
            SetLabelQuery(basicParams, BasicType.Custom2, stypeid, stypename, ClientSettings.Custom2Caption);
            if (!string.IsNullOrEmpty(basicParams.Custom3TypeId))
                SetLabelQuery(basicParams, BasicType.Custom3, "00001", basicParams.Custom3TypeId, ClientSettings.Custom3Caption);
            if (!string.IsNullOrEmpty(basicParams.Custom4TypeId))
                SetLabelQuery(basicParams, BasicType.Custom4, "00001", basicParams.Custom4TypeId, ClientSettings.Custom4Caption);
            if (!string.IsNullOrEmpty(basicParams.ProDate))
                SetLabelQuery(basicParams, BasicType.ProDate, "00001", basicParams.ProDate, "到期日期");
            // The ids are set after the labels, so the final hash holds the normalized ids even if
            // label setup touched these fields.
            basicParams.PTypeId = ptypeid;
            basicParams.KTypeId = ktypeid;
            basicParams.BeginDate = begindate;
            basicParams.EndDate = enddate;
            basicParams.Custom1TypeId = ftypeid;
            basicParams.Custom2TypeId = stypeid;
            // The condition text shown on the detail page is rebuilt from the label fields just
            // added.
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            param = basicParams.ToHash();
            return param;
        }
        #endregion

        #region 其他事件
        /// <summary>
        /// Repeats the reload step of AfterQueryConditonClick without re-reading the condition, so
        /// it relies on the QueryAll value from the last query.
        /// </summary>
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            if (!QueryAll)
            {
                Form.tvParRec.DataSource = null;
                RefreshGridData();
                ShowQueryParamStr(basicParams.QueryParamStr);
            }
            else
                Service.CreateTreeNode("ptype", result =>
                {
                    Form.tvParRec.DataSource = result;
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        Form.tvParRec.SelectedNode = Form.tvParRec.ChildNodes[0];
                    });
                    queryParams["PTypeId"] = "00000";
                    BackToList();
                    RefreshGridData();
                    ShowQueryParamStr(basicParams.QueryParamStr);
                });
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this query page.
            AppUtils.ExecHelp("业务查询/存货库存查询", false);
        }

        internal void TVTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // Nodes with children get one icon and leaf nodes another, so goods classes look
            // different from single goods in the tree.
            if (e.Node.ChildNodes.Count > 0)
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx1.png";
            else
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx2.png";
        }

        internal void TVSelectChanged(object sender, EventArgs e)
        {
            // Picking a node narrows the grid to that goods type by writing its typeid into
            // PTypeId and reloading the active grid.
            var tv = sender as TreeView;
            if (tv.SelectedNode != null)
            {
                var data = tv.SelectedNode.Data as IHashObject;
                queryParams["PTypeId"] = data.GetValue<string>("typeid");
                RefreshGridData();
                ShowQueryParamStr(basicParams.QueryParamStr);
                ShowConditionText(data);
            }
        }

        protected virtual void ShowConditionText(IHashObject tvData)
        {
            // The all-goods node ("00000") leaves the condition label as the base set it.
            if (tvData.GetValue<string>("typeid") == "00000")
                return;
            // Shows the node's full name followed by the cached condition text.
            lblCondition.Text = "存     货 : " + tvData.GetValue<string>("fullname") + "  " + showStr;
        }

        internal void DoClickChkBox(object sender, EventArgs e)
        {
            // cMode "P" asks the service for per-goods totals and "N" for detail rows. Because it
            // is stored in queryParams, every later refresh uses it.
            var groupByGoods = Form.chkGroupByGoods.IsChecked;
            queryParams["cMode"] = Form.chkGroupByGoods.IsChecked ? "P" : "N";
            Form.Title = Form.chkGroupByGoods.IsChecked ? "存货库存查询(按存货汇总)" : "存货库存查询";
            Form.frmTitle.Text = Form.chkGroupByGoods.IsChecked ? "存货库存查询(按存货汇总)" : "存货库存查询";
            if (groupByGoods)
            {
                // Once grid2 has loaded before, it is refreshed first, and the grids swap in the
                // callback, so the old grid stays visible until the new data arrives.
                if (Form.grid2.IsInitialized)
                {
                    Form.grid2.Pager.Refresh(queryParams, () =>
                    {
                        Form.grid2.IsVisible = true;
                        Form.grid.IsVisible = false;
                        grid = Form.grid2;
                        mGridOperation.SetActiveGrid(Form.grid2);
                    });
                }
                else
                {
                    // On the first switch grid2 is shown at once. The current queryParams are
                    // parked in its Tag, and a one-shot SummaryLoaded handler does the first load.
                    Form.grid2.IsVisible = true;
                    Form.grid.IsVisible = false;
                    Form.grid2.Tag = queryParams;
                    Form.grid2.SummaryLoaded += new EventHandler(grid2_SummaryLoaded);
                    grid = Form.grid2;
                    mGridOperation.SetActiveGrid(Form.grid2);
                }
                // Printing is pointed at the grid now shown, by its name, with the matching report
                // title.
                Form.printAction.CMReportName = "存货库存查询(按存货汇总)";
                Form.printAction.OldGrid = "grid2";
                Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                Form.printAction.Grid = Form.printAction.OldGrid;
            }
            else
            {
                // Switching back refreshes the detail grid with the new cMode before swapping
                // visibility in the callback.
                Form.grid.Pager.Refresh(queryParams, () =>
                {
                    Form.grid2.IsVisible = false;
                    Form.grid.IsVisible = true;
                    grid = Form.grid;
                    mGridOperation.SetActiveGrid(Form.grid);
                });
                Form.printAction.CMReportName = "存货库存查询";
                Form.printAction.OldGrid = "grid";
                Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                Form.printAction.Grid = Form.printAction.OldGrid;
            }
        }

        private void grid2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reloads grid2 from the parameters parked in Tag, then shows it, and detaches itself
            // so it runs only once.
            if (Form.grid2.Tag is IHashObject)
                Form.grid2.Pager.Refresh((IHashObject)Form.grid2.Tag, () => { CheckIsGather(true); });
            Form.grid2.Loaded -= grid2_Loaded;
        }

        private void grid2_SummaryLoaded(object sender, EventArgs e)
        {
            // The refresh is posted through the dispatcher to run after the current summary-load
            // handling. The handler is removed right away, so later summary loads do not trigger
            // another refresh.
            Form.Dispatcher.BeginInvoke(() =>
            {
                if (Form.grid2.Tag is IHashObject)
                    Form.grid2.Pager.Refresh((IHashObject)Form.grid2.Tag, () => { CheckIsGather(true); });
            });
            Form.grid2.SummaryLoaded -= grid2_SummaryLoaded;
        }

        /// <summary>
        /// true shows and enables grid2 and hides grid; false hides grid and shows a disabled
        /// grid2.
        /// </summary>
        private void CheckIsGather(bool gather)
        {
            Form.grid.IsVisible = !gather;
            Form.grid2.IsEnabled = gather;
            Form.grid2.IsVisible = gather;
        }
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Selects the first tree node on load when the tree already has nodes; an empty tree
            // is left alone.
            if (Form.tvParRec.ChildNodes.Count > 0)
                Form.tvParRec.SelectedNode = Form.tvParRec.ChildNodes[0];
        }

        /// <summary>
        /// grid2 shows the per-goods totals (cMode "P") as the report service returns them; no file
        /// of the page reads an edited cell or sends it back, and the grid recomputes its own sums,
        /// so a changed cell does nothing more here.
        /// </summary>
        internal void OnGrid2CellValueChange(object sender, CellValueChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// The constructor taking a form hands that form to the base; the parameterless one leaves
        /// form creation to CreateForm.
        /// </summary>
        public StocksGoodsInfQryAction(StocksGoodsInfQryForm form) : base(form) { }
        public StocksGoodsInfQryAction() { }
		
        protected override StocksGoodsInfQryForm CreateForm()
        {
            // Loads the page layout from its gaml file and returns it as the typed form.
            return GamlReader.LoadForm<StocksGoodsInfQryForm>("StockManage/Report/StocksGoodsInfQry.gaml");
        }
	}
}
