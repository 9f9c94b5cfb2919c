/*
 * Drives the bill invoicing status report page, a grid report of bills with invoiced and
 * uninvoiced amounts. Initialize sets up the captions and the condition label. The query button
 * opens a condition dialog on a clone of queryParams and copies its keys back once the dialog
 * settles. A dropdown filter, refresh and paging all re-run the grid with queryParams. From a
 * selected row, double-click opens a detail page and a left click on the number column opens the
 * bill itself. Printing adds bill number and date range master fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using IndustryTradeServer.ReportManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonClient;
using CommonClient.CommonBox;
using CommonClient.Report;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Data;

namespace IndustryTradeClient.ReportManage.Report
{
    public class BillCircsQueryAction : BaseReportAction<BillCircsQueryForm, BillCircsQueryServiceProxy>
    {
        public BillCircsQueryAction(BillCircsQueryForm form)
            : base(form)
        {
        }

        public BillCircsQueryAction()
        {
        }

        protected override BillCircsQueryForm CreateForm()
        {
            // The form layout comes from the gaml file, which is why the constructor without a
            // form can still work: the base asks CreateForm for one.
            return GamlReader.LoadForm<BillCircsQueryForm>("ReportManage/Report/BillCircsQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Clears any replacement captions already registered before adding the two for this
            // report, so the etypeid and btypeid base-info columns show the captions given here.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "结算单位");

            // The label shows the readable condition text stored under QueryParamStr, the same key
            // the dialog and DoDetail write.
            this.lblCondition.Text = this.queryParams.GetValue<string>("QueryParamStr");
        }

        protected override void InitDefaultShowCaptions()
        {
            // Column captions shown by default; columns not listed here or in
            // defaultShowBaseInfoFields start out hidden.
            this.defaultShowCaptions.Add("单据日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("开票方式");
            this.defaultShowCaptions.Add("单据金额");
            this.defaultShowCaptions.Add("已开票金额");
            this.defaultShowCaptions.Add("未开票金额");
            this.defaultShowBaseInfoFields.Add("btypeid");
        }
        /// <summary>
        /// 查询事件
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog works on a clone of queryParams, so cancelling leaves this page's query
            // untouched. FirstQuery is set to false for it.
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = this.queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;

            // QMode picks the dialog's ModuleName: "Q" gives the purchase variant, "A" the sales
            // variant, and any other value the generic name.
            if (this.queryParams.GetValue<string>("QMode").Equals("Q"))
                queryForm.Form.PageParams["ModuleName"] = "单据开票情况查询-采购";
            else if (this.queryParams.GetValue<string>("QMode").Equals("A"))
                queryForm.Form.PageParams["ModuleName"] = "单据开票情况查询-销售";
            else
                queryForm.Form.PageParams["ModuleName"] = "单据开票情况查询";
            queryForm.Form.ShowModal();
            // When the dialog settles, BeforeQueryFormOk runs first. Every key the dialog holds is
            // then copied over queryParams, overwriting matching keys and keeping the others.
            // SetBasicParams and AfterQueryConditonClick run last, so the refresh sees the merged
            // values.
            queryForm.OnSettled += () =>
            {

                this.BeforeQueryFormOk();
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }

                this.SetBasicParams();
                this.AfterQueryConditonClick();
            };
        }
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            DoDetail();
        }

        /// <summary>
        /// Double-clicking any column except number opens the detail page; the number column is
        /// left to OnCellClick, which opens the bill instead.
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            string ColumnName = this.grid.FocusedColumn.ColumnName;
            if (!ColumnName.ToLower().Equals("number"))
            {
                DoDetail();
            }
        }

        /// <summary>
        /// 单击查询后调用
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // After a new query, the label is rebuilt from QueryParamStr and the dropdown's
            // current value is stored as Filter before the grid reloads.
            this.lblCondition.Text = string.Format("{0}", this.queryParams.GetValue<string>("QueryParamStr"));
            queryParams["Filter"] = this.Form.ddlselection.Value;
            RefreshGridData();
        }

        internal void DoDetail()
        {
            // Nothing happens when no row is selected or the row has no btypeid. Grouping summary
            // rows are rejected next, since they are not single bills.
            if (this.grid.SelectedRowData == null ||
                string.IsNullOrEmpty(this.grid.SelectedRowData.GetValue<string>("btypeid"))) return;

            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;

            // A copy of queryParams with its own field list, so the removed filter field and the
            // keys set below do not change this page's query.
            IHashObject t_QueryParams = queryParams.Clone();
            t_QueryParams["queryFields"] = new List<QueryFields>(queryParams.GetValue<List<QueryFields>>("queryFields"));
            // Only the first query field of type Filter is removed. The break stops the loop right
            // after RemoveAt, so the shifted index is never read. For example, with fields [Date,
            // Filter, Filter], only index 1 is removed.
            for (int i = 0; i < t_QueryParams.GetValue<List<QueryFields>>("queryFields").Count; i++)
            {
                QueryFields t_QueryField = t_QueryParams.GetValue<List<QueryFields>>("queryFields")[i];
                if (t_QueryField.baseType == BasicType.Filter)
                {
                    t_QueryParams.GetValue<List<QueryFields>>("queryFields").RemoveAt(i);
                    break;
                }
            }
            // Row values are passed to the detail page under the key names it reads. custom1 goes
            // in as "nu" and btypeid goes in as BVTypeId1.
            t_QueryParams["VchCode1"] = this.Form.grid.SelectedRowData.GetValue<string>("vchcode");
            t_QueryParams["nu"] = this.Form.grid.SelectedRowData.GetValue<string>("custom1");
            t_QueryParams["Number"] = this.Form.grid.SelectedRowData.GetValue<string>("number");
            t_QueryParams["BVTypeId1"] = this.Form.grid.SelectedRowData.GetValue<string>("btypeid");
            t_QueryParams["btypeid_bfullname"] = this.Form.grid.SelectedRowData.GetValue<string>("btypeid_bfullname");
            // Builds the detail page's condition label from the row's bill type, number and
            // settlement unit name.
            t_QueryParams["QueryParamStr"] = string.Format("单据类型: {0}  单据编号: {1}  结算单位：{2}", this.Form.grid.SelectedRowData.GetValue<string>("vchname"), this.Form.grid.SelectedRowData.GetValue<string>("number"), this.Form.grid.SelectedRowData.GetValue<string>("btypeid_bfullname"));
            t_QueryParams["vchname"] = this.Form.grid.SelectedRowData.GetValue<string>("vchname");
            // Opens BillDetailQuery.gaml under the "IndustryTrade" prefix with the adjusted copy
            // of queryParams.
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/BillDetailQuery.gaml", "IndustryTrade"), t_QueryParams);
        }

        /// <summary>
        /// 切换内容触发事件
        /// </summary>
        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // Switching the dropdown only updates Filter and reloads the pager. Unlike
            // AfterQueryConditonClick, it leaves the condition label alone.
            queryParams["Filter"] = this.Form.ddlselection.Value;
            this.Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 每次打印时，加载不同的主控件数据
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The base master fields are added first; the three below are appended after them on
            // every print. A missing key prints as an empty string.
            base.LoadPrintMasterData(ref e);

            MasterFieldData masterField = new MasterFieldData();
            masterField.name = "单据编号";
            masterField.dataField = masterField.name;
            masterField.value = this.queryParams.GetValue<string>("billNumber", "");
            e.MasterFields.Add(masterField);
            // The first field is inserted with Add, while the two date fields are set through the
            // indexer.
            e.MasterData.Add(masterField.name, masterField.value);

            masterField = new MasterFieldData();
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

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/单据开票情况查询", false);
        }

        /// <summary>
        /// Lets the etypeid base-info column expand once the page loads.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            (this.Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Only left clicks on the number column open the bill; other clicks and columns are
            // ignored here.
            if (!e.IsLeftClick) return;
            string ColumnName = e.Column.ColumnName;
            if (ColumnName.ToLower().Equals("number"))
            {
                ViewBill(this.Form.grid);
            }
        }

        protected void ViewBill(DataGrid tGrid)
        {
            IHashObject value = tGrid.SelectedRowData;
            if (value == null) return;
            // A bill opens only when the row has both vchcode and vchtype and both read as
            // positive integers. Otherwise the method returns silently.
            if (!value.ContainsKey("vchcode") || !value.ContainsKey("vchtype")) return;
            int tBillCode = value.GetValue<int>("vchcode").ToInt32();
            int tBillType = value.GetValue<int>("vchtype").ToInt32();
            if (tBillCode <= 0 || tBillType <= 0) return;
            FunParams tFun = new FunParams();
            tFun.vchcode = tBillCode;
            tFun.vchtype = tBillType;
            CommonClient.Bills.BillInterFace tBill = new CommonClient.Bills.BillInterFace();
            tBill.AllLoadBill(tFun);
        }

        /// <summary>
        /// The number column is drawn blue with a hand cursor to show it can be clicked, matching
        /// the behaviour in OnCellClick.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(this.Form.grid.FindColumn("number"), "Blue", System.Windows.Input.Cursors.Hand);
        }
    }
}
