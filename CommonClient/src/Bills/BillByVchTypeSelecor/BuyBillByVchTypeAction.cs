/*
 * Bill selector that lists candidate source bills in ndxGrid and hands back the chosen vchcode.
 * Initialize reads page parameters, configures the grid columns and queues the first grid load
 * through the dispatcher. Selected bills are tracked in selectedList, keyed by vchcode.
 * DoSelectChange and DoCounterSelectClick rebuild that list from the grid, SortDataBind reapplies
 * it to rows after a reload, and new queries clear it. A wheel-scroll debounce timer temporarily
 * detaches DoSelectionChanged, so scrolling does not refresh details row by row.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class BuyBillByVchTypeAction : BaseBillSelectorAction<BuyBillByVchTypeForm, BuyBillByVchTypeServiceProxy>
    {
        /// <summary>
        /// Debounce timer: SelectionChanged is re-attached only once 200 ms pass without another
        /// wheel event.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        public int isBuySaleVchType;
        public ResultType resultType;
        public IList detailList = new ArrayList();
        public IList dlyOrderList = new ArrayList();
        public bool billRoleLoad;
        public override void Initialize()
        {
            base.Initialize();
            // Missing keys fall back to 0 and ResultType.Ndx.
            isBuySaleVchType = this.PageParams.GetValue<int>("isbuysalevchtype", 0);
            resultType = this.PageParams.GetValue<ResultType>("resulttype",ResultType.Ndx);
            billRoleLoad = false;

            this.timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);
            Form.lblCondition.Width = Form.Width - 20;

            Form.ndxGrid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,摘要,制单人,已选单据号,单据类型,发货仓库全名,收货仓库全名,对方编码", "etypeid,ktypeid,ktypeid2,mtypeid", false);

            IHashObject param;
            param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            // For example, sourcevchtype 26 gives FromVchtype 0; any other source type uses the
            // page's own vchtype.
            param["FromVchtype"] = this.PageParams.GetValue<int>("sourcevchtype") == 26 ? 0 : this.PageParams.GetValue<int>("vchtype");
            param["ToVchtype"] = this.PageParams.GetValue<int>("sourcevchtype");
            SelectBillCommon.AddUserDefineColumnByVchtype(Form.ndxGrid, param);
            // Queued on the dispatcher, so the first load happens after Initialize and the column
            // setup have finished.
            Form.Dispatcher.BeginInvoke(delegate() { RefreshNdxGridData(this.PageParams); });
        }

        /// <summary>
        /// Re-attaches DoSelectionChanged each time the wheel settles, detaching it first so it is
        /// never attached more than once.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
        }

        /// <summary>
        /// The first wheel event only starts the timer, leaving the handler attached; a second
        /// event within 200 ms detaches it and restarts the wait, and timer_Tick attaches it again.
        /// </summary>
        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }

            timer.Start();
        }

        public BuyBillByVchTypeAction(BuyBillByVchTypeForm form)
            : base(form)
        {
        }

        public BuyBillByVchTypeAction()
        {
        }

        protected override BuyBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<BuyBillByVchTypeForm>("Bills/BillByVchTypeSelecor/BuyBillByVchType.gaml");
        }

        protected override Condition GetQueryCondition(Common.ReportQueryCondition queryCondition)
        {
            // Clearing here drops selections made against the previous result set, since their
            // vchcodes may no longer be listed.
            selectedList.Clear();
            return queryCondition.CondBillStockAllotSelectAllot();
        }

        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            lblCondition.Text = basicParams.QueryParamStr + GetQueryStr("往来单位", "BFullName");
            lblCondition.Text += GetQueryStr("部    门", "DFullName") + GetQueryStr("经 办 人", "EFullName");
        }

        /// <summary>
        /// For example, DFullName "X" yields "  部    门:X"; a missing or empty value yields "", so
        /// the label omits that filter.
        /// </summary>
        private string GetQueryStr(string showName, string dataField)
        {
            IHashObject hash = Form.PageParams;
            if (hash.GetValue<string>(dataField, "") != "")
                return "  " + showName + ":" + hash.GetValue<string>(dataField);
            else
                return "";
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // Queued on the dispatcher rather than run inline, so the pager refresh happens on a
            // later dispatcher pass.
            ndxGrid.Dispatcher.BeginInvoke(() => ndxGrid.Pager.Refresh(param));
        }

        protected override void RefreshDetailGridData(IHashObject param, GridRefreshAction onSuccess)
        {
        }

        protected override void AfterQueryConditonClick()
        {
            selectedList.Clear();//计数器，清空
            // showqty is true only while the checkbox is visible and unchecked; cbShowQtyOnChange
            // applies the same rule.
            PageParams["showqty"] = !Form.cbShowQty.IsChecked && Form.cbShowQty.IsVisible;
            base.AfterQueryConditonClick();
        }

        /// <summary>
        /// Returns the focused row's vchcode as a string, "" if the row lacks it, and false when no
        /// row is selected, which leaves retRecords untouched.
        /// </summary>
        protected override bool AddSelectRecords()
        {
            if (Form.ndxGrid.SelectedRowData != null)
            {
                retRecords["VchCode"] = ndxGrid.SelectedRowData.GetValue<string>("vchcode", "");
                return true;
            }

            return false;
        }

        /// <summary>
        /// 主表选择事件，
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null)
                return;

            if (detailGrid.IsVisible)
                RefreshDetailGridData(Form.ndxGrid.SelectedRowData);
        }

        /// <summary>
        /// Grid, Trick Selected, CheckBox方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>         
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            //reset the selected Records.
            selectedList.Clear();

            // Every currently selected row becomes a key, using vchcode 0 when absent, with an
            // empty list as its value.
            foreach (Carpa.Collections.IHashObject row in ndxGrid.SelectedItems)
            {
                selectedList.Add(row.GetValue<int>("vchcode", 0), new ArrayList());
            }
        }

        private void RefreshDetailGridData2(Carpa.Collections.IHashObject hashParam)
        {
            IHashObject param2 = new HashObject();
            param2["isbuysalevchtype"] = this.isBuySaleVchType;
            param2["resulttype"] = resultType;
            param2["lMode"] = "l";
            if (detailList.Count == 0)
                return;

            param2["vchcodeList"] = hashParam.GetValue<string>("vchcodeList");
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // For vchtype 37, a double-click does not pick the row.
            if(this.PageParams.GetValue<int>("vchtype", 0)!=37)
                DoBtnSeleceClassClick(null, null);
        }

        /// <summary>
        /// 根据vchtype绑定配置文件
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = this.PageParams.GetValue<int>("vchtype", 0);
            // Each voucher type gets its own grid layout; for example, vchtype 34 maps to ConfigID
            // 341.
            Form.ndxGrid.ConfigID = vchtype * 10 + 1;
        }

        public override void BtnRefreshClick(object sender, EventArgs e)
        {
            AfterQueryConditonClick();
        }

        public override void SortDataBind(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null)
                return;
           
            IList list;
            // Runs only when some row is selected, and re-marks every row whose vchcode is still
            // in selectedList after the grid is refilled.
            for (int index = 0; index < Form.ndxGrid.RecordCount; index++)
            {
                int vchCode = Form.ndxGrid.GetRowData(index).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchCode, out list))
                    Form.ndxGrid.SetRowSelected(index, true);
            }
        }

        /// <summary>
        /// 全部选择Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectAllClick(object sender, EventArgs e)
        {
            ndxGrid.SelectAll();
        }


        /// <summary>
        /// 清除全部选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoClearAllClick(object sender, EventArgs e)
        {
            ndxGrid.DeselectAll();
        }


        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCounterSelectClick(object sender, EventArgs e)
        {
            selectedList.Clear();
            // After clearing, only rows switched from unselected to selected are added, so
            // selectedList ends up matching the inverted selection.
            for (int index = 0; index < ndxGrid.DataSource.Count; index++)
            {
                if (ndxGrid.GetRowSelected(index))
                    ndxGrid.SetRowSelected(index, false);
                else
                {
                    ndxGrid.SetRowSelected(index, true);
                    selectedList.Add(ndxGrid.GetRowData(index).GetValue<int>("vchcode", 0), new ArrayList());
                }
            }
        }

        internal void cbShowQtyOnChange(object sender, EventArgs e)
        {
            PageParams["showqty"] = !Form.cbShowQty.IsChecked && Form.cbShowQty.IsVisible;
            // Re-queries immediately with the updated flag, using the page parameters rather than
            // a separate query object.
            Form.ndxGrid.Pager.Refresh(PageParams);
        }

        internal void OnOtherGridDbClick(object sender, EventArgs e)
        {
            // Acts only for source types "45" and "6" when both grids hold records, then follows
            // the row double-click path, including its vchtype 37 exclusion.
            if (sourceVchtype != "45" && sourceVchtype != "6")
                return;

            if (ndxGrid.RecordCount == 0 || detailGrid.RecordCount == 0)
                return;
            //分单后的确认
            DoRowDoubleClick(sender, e);
        }
    }
}
