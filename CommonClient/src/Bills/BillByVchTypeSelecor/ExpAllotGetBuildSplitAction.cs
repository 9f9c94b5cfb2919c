/*
 * Backs a bill selector with a master grid (ndxGrid) and a detail grid. The vchcodes of the
 * selected master rows are joined into a list, their details are fetched from the service, and the
 * details are stored per vchcode in selectedList. The detail grid is refreshed from that map
 * whenever the selection changes. Mouse-wheel scrolling detaches the selection handler and starts
 * a 200 ms timer, so one refresh runs after scrolling stops. On confirm, the selected vchcodes and
 * the order lists built from their stored details are written into retRecords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using System.Windows.Threading;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class ExpAllotGetBuildSplitAction : BaseBillSelectorAction<ExpAllotGetBuildSplitForm, ExpAllotGetBuildSplitServiceProxy>
    {
        /// <summary>
        /// Debounce timer: each wheel event restarts it, so it ticks only 200 ms after the last
        /// wheel movement.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };

        /// <summary>
        /// Set while the wheel is scrolling so that DoSelectionChanged skips its refresh.
        /// </summary>
        public bool isMouseWheel = false;

        /// <summary>
        /// Comma-joined vchcodes rebuilt by AddSelectRecords; it is reset to null on each call.
        /// </summary>
        private string vchCodeList;

        public ExpAllotGetBuildSplitAction(ExpAllotGetBuildSplitForm form)
            : base(form) { }

        public ExpAllotGetBuildSplitAction() { }

        protected override ExpAllotGetBuildSplitForm CreateForm()
        {
            return GamlReader.LoadForm<ExpAllotGetBuildSplitForm>("Bills/BillByVchTypeSelecor/ExpAllotGetBuildSplit.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);
            IniReturnList(false);
        }

        /// <summary>
        /// 返回记录集。
        /// </summary>
        /// <param name="isSelectAll">是否全选</param>
        protected override void IniReturnList(bool isSelectAll)
        {
            // Unless selecting all, the previous per-vchcode details are discarded before the
            // current selection is reloaded.
            if (!isSelectAll)
                selectedList.Clear();
            IList rows = Form.ndxGrid.SelectedItems;
            string vchcodes = "";
            foreach (IHashObject row in rows)
            {
                // For rows with vchcode 12 and 15 this builds ",12,15", and the leading comma is
                // removed below to give "12,15". A row with no vchcode contributes 0.
                vchcodes = string.Format("{0},{1}", vchcodes, row.GetValue<int>("vchcode", 0));
            }
            // With no selected rows, the method returns without a service call.
            if (vchcodes == string.Empty) return;
            vchcodes = vchcodes.Remove(0, 1);
            IHashObject param = new HashObject();
            param["vchcodelist"] = vchcodes;
            IList records = Service.GetDetailList(param);

            AddToDictionary(isSelectAll, records);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Stops the timer so it fires only once, then reattaches the selection handler and
            // does the single deferred refresh.
            timer.Stop();
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            // The handler is detached while scrolling. Removing it when it is already detached has
            // no effect, so repeated wheel events stay harmless.
            ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            timer.Start();
        }

        /// <summary>
        /// 封装查询参数。
        /// </summary>
        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            base.GetParam(param, rowIndex);
            // Every page parameter is copied into the query. vchcodelist is then taken from the
            // vchcode key, or an empty string if that key is absent.
            foreach (string key in PageParams.Keys)
            {
                param[key] = PageParams[key];
            }
            param["vchcodelist"] = param.GetValue<string>("vchcode", "");

            return param;
        }

        /// <summary>
        /// 获取查询条件。
        /// </summary>
        protected override Condition GetQueryCondition(Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.CondBillBuildSplit();
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            if (isMouseWheel) return;
            RefreshDetailByDic();
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // Without event args, the grid's currently selected row index is used.
            int rowIndex = (e != null ? e.RowIndex : this.ndxGrid.SelectedRowIndex);
            RefreshDetailByPtype(rowIndex);
        }

        protected override bool AddSelectRecords()
        {
            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一行有效数据。");
            IList details = Form.ndxGrid.SelectedItems;
            IList records;
            string orderlist = string.Empty;
            vchCodeList = null;
            for (int i = 0; i < details.Count; i++)
            {
                HashObject detail = details[i] as HashObject;
                int vchcode = detail.GetValue<int>("vchcode");
                // Rows whose vchcode is zero or negative are skipped.
                if (vchcode <= 0) continue;
                if (selectedList.TryGetValue(vchcode, out records))
                {
                    // A vchcode is listed only when its stored detail list has entries. The order
                    // list, however, gets GetList's output for every vchcode found in
                    // selectedList.
                    if(records.Count > 0)
                        vchCodeList += ("," + detail.GetValue<string>("vchcode"));
                    orderlist += ("," + GetList(records));
                }
            }
            // An empty string is returned if nothing was appended; vchCodeList is rebuilt on each
            // call.
            retRecords["VchCodeList"] = string.IsNullOrEmpty(vchCodeList) ? string.Empty : vchCodeList.Remove(0, 1);
            // The leading comma is stripped the same way as for the vchcode list.
            retRecords["OrderList"] = string.IsNullOrEmpty(orderlist) ? string.Empty : orderlist.Remove(0, 1);
            return true;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            Int32 vchtype = PageParams.GetValue<Int32>("vchtype", 0);
            // The grid layouts are keyed by bill type. For example, vchtype 11 gives ConfigID 113
            // for the master grid and 114 for the detail grid.
            Form.ndxGrid.ConfigID = vchtype * 10 + 3;
            Form.detailGrid.ConfigID = vchtype * 10 + 4;
        }

        internal void DoDetailSelectChange(object sender, ColumnChangeEventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            RefreshSelDlyOrder(Form.ndxGrid.SelectedRowData);
        }

        public override void SortDataBind(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            Int32 vchcode = 0;
            IList records = new ArrayList();
            // Re-checks each master row whose vchcode has a non-empty detail list in selectedList,
            // so a re-sort keeps the visible selection.
            for (Int32 i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                vchcode = Form.ndxGrid.GetRowData(i).GetValue<Int32>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out records) && records.Count > 0)
                    Form.ndxGrid.SetRowSelected(i, true);
            }
        }

        public override void DetailSortDataBind(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // The refresh is queued on the grid's dispatcher. After the pager reloads, the stored
            // selection and the grid selection are both reset.
            ndxGrid.Dispatcher.BeginInvoke(delegate
            {
                ndxGrid.Pager.Refresh(param, delegate
                {
                    selectedList.Clear();
                    ndxGrid.DeselectAll();
                    IniReturnList(false);
                    // When the master grid has no rows, the detail grid is refreshed with
                    // vchcodelist 0 instead of a real list.
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        IHashObject buildparam = new HashObject();
                        buildparam["vchcodelist"] = 0;
                        RefreshDetailGridData(buildparam);
                    }
                    else
                        RefreshDetailByDic();
                });
            });
        }
    }
}
