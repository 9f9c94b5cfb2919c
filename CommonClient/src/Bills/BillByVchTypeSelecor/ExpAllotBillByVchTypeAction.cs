/*
 * Drives a bill-picking dialog with a bill list (ndxGrid) and a detail grid. Detail rows for the
 * picked bills are fetched through the service and kept in selectedList, keyed by vchcode.
 * Confirming groups the picked bill codes and their detail lists by vchtype into retRecords.
 * Scrolling the list with the mouse wheel is debounced: each wheel event restarts a short timer,
 * and the detail grid is refreshed once the timer fires, not on every selection change while
 * scrolling.
 */
using System;
using System.Windows;

using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using System.Collections;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Threading;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 销售费用单据分摊选单.
    /// </summary>
    public class ExpAllotBillByVchTypeAction : BaseBillSelectorAction<ExpAllotBillByVchTypeForm, ExpAllotBillByVchTypeServiceProxy>
    {
        /// <summary>
        /// Debounce timer for mouse-wheel scrolling. Each wheel event restarts it, so the tick only
        /// runs 200 ms after the last wheel event.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// True from the first wheel event until the timer tick. While it is set,
        /// DoSelectionChanged returns early, so selection changes caused by scrolling don't refresh
        /// the detail grid.
        /// </summary>
        public bool isMouseWheel = false;
        public override void Initialize()
        {
            base.Initialize();
            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);
            selectedList.Clear();
            //默认显示与主grid列
            CommonFunc.SetGridDefaultColumns(this.Form.ndxGrid, "日期,单据编号,单据类型,单位全名,结算单位全名,仓库全名,经办人,制单人,摘要", "mtypeid", false);
            CommonFunc.SetGridDefaultColumns(this.Form.detailGrid, "单据编号,数量,折后金额,含税金额,行摘要", "ptypeid", false);
        }

        protected override void IniReturnList(bool isSelectAll)
        {
            // A partial refresh drops earlier picks. With isSelectAll the new details are merged
            // into what selectedList already holds.
            if (!isSelectAll)
                selectedList.Clear();
            IList detail = new ArrayList();
            IList list = this.Form.ndxGrid.SelectedItems;
            string codeList = "";
            foreach (IHashObject obj in list)
            {
                // Each selected row appends ",<vchcode>" (0 when the row has none). The string
                // therefore always starts with a comma while the list is non-empty, and stays
                // empty only when nothing is selected.
                codeList = string.Format("{0},{1}", codeList, obj.GetValue<int>("vchcode", 0));
            }
            if (codeList == String.Empty) return;
            // Drops the leading comma. Example: rows with vchcodes 5 and 9 build ",5,9", which
            // becomes "5,9", the vchcodelist passed to GetDetailList.
            codeList = codeList.Remove(0, 1);
            IHashObject param = new HashObject();
            param["vchcodelist"] = codeList;
            IList detailList = this.Service.GetDetailList(param);
            AddToDictionary(isSelectAll, detailList);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            // Removing first and then adding keeps exactly one subscription. Delegates built from
            // the same instance method compare equal, so -= removes any handler still attached,
            // and the handler can't be attached twice.
            this.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            this.ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        private void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.isMouseWheel = true;
            // A second wheel event within the interval stops the running timer and detaches the
            // selection handler, then restarts the timer. The 200 ms window therefore counts from
            // the latest wheel event.
            if (timer.IsEnabled)
            {
                timer.Stop();
                this.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }
            timer.Start();
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            // Turns a single row's vchcode into the same vchcodelist key that IniReturnList builds
            // for several rows, here with one element.
            param["vchcodelist"] = param.GetValue<string>("vchcode", "");
            return param;
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondBillBuyExpBuyOrInLib();
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (this.ndxGrid.SelectedRowData == null)
                return;
            if (isMouseWheel)
                return;
            RefreshDetailByDic();
        }

        #region 切换明细数据
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // Without event args, for example on a direct call, the grid's current row is used.
            int rowIndex = (e != null) ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(rowIndex);
        }
        #endregion

        /// <summary>
        /// 添加选中的记录
        /// </summary>
        protected override bool AddSelectRecords()
        {
            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一行有效数据。");
            IList list = Form.ndxGrid.SelectedItems;
            IList detail;
            HashObject hxCode = new HashObject();
            HashObject hxOrder = new HashObject();

            // Only rows with a positive vchcode and a non-empty detail list in selectedList are
            // taken. Codes are joined per vchtype. Example: rows (vchtype 11, vchcode 5) and (11,
            // 9) give hxCode["11"] = "5,9", and hxOrder["11"] is GetList of 5's details, a comma,
            // then GetList of 9's details.
            for (int i = 0; i < list.Count; i++)
            {
                IHashObject obj = list[i] as HashObject;
                int vchcode = obj.GetValue<int>("vchcode");
                if (vchcode <= 0)
                    continue;
                if (selectedList.TryGetValue(vchcode, out detail))
                {
                    if (detail.Count == 0)
                        continue;
                    int vchtype = obj.GetValue<int>("vchtype");
                    string StrIdx = hxCode.GetValue<string>(vchtype.ToString(), String.Empty);
                    if (String.IsNullOrEmpty(StrIdx))
                        StrIdx = vchcode.ToString();
                    else
                        StrIdx = String.Format("{0},{1}", StrIdx, vchcode);
                    hxCode[vchtype.ToString()] = StrIdx;
                    string StrOrder = hxOrder.GetValue<string>(vchtype.ToString(), String.Empty);
                    string StriOder = (string)GetList(detail);
                    StrOrder = String.IsNullOrEmpty(StrOrder) ? StriOder : String.Format("{0},{1}", StrOrder, StriOder);
                    hxOrder[vchtype.ToString()] = StrOrder;
                }

            }
            // Both tables are keyed by vchtype as a string. The method returns true even when
            // every row was skipped and the tables are empty.
            retRecords["VchCodeList"] = hxCode;
            retRecords["OrderList"] = hxOrder;
            return true;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchType = PageParams.GetValue<int>("vchtype", 0);
            // Each vchtype gets its own saved grid layout. Example: vchtype 11 gives ConfigID 113
            // for the bill list and 114 for the detail grid.
            Form.ndxGrid.ConfigID = vchType * 10 + 3;
            Form.detailGrid.ConfigID = vchType * 10 + 4;
        }

        internal void DoDetailSelectChange(object sender, ColumnChangeEventArgs e)
        {
            if (this.ndxGrid.SelectedRowData == null)
                return;
            RefreshSelDlyOrder(ndxGrid.SelectedRowData);
        }

        #region sortdatabind

        public override void SortDataBind(object sender, EventArgs e)
        {
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;
            int vchCode = 0;
            IList detail = new ArrayList();
            // Re-selects, after a sort, every row whose vchcode still has non-empty details in
            // selectedList. This keeps the visible selection in line with the stored picks.
            for (int i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                vchCode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);

                if (selectedList.TryGetValue(vchCode, out detail))
                {
                    if (detail.Count > 0)
                        Form.ndxGrid.SetRowSelected(i, true);
                }
            }
        }
        public override void DetailSortDataBind(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }
        #endregion

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // The same bill-type and unit values are also stored under the key names used by this
            // query.
            param["STypeId"] = param["BTypeId"];
            param["vchtype"] = param["VchType"];
            this.ndxGrid.Dispatcher.BeginInvoke(() =>
            {

                // Runs on the grid's dispatcher. The callback resets all picks after the page
                // reloads. An empty result refreshes the detail grid with vchcodelist 0 and the
                // page's LMode flag; otherwise details are rebuilt from selectedList.
                this.ndxGrid.Pager.Refresh(param, () =>
                {
                    this.selectedList.Clear();
                    this.ndxGrid.DeselectAll();
                    this.IniReturnList(false);
                    if ((ndxGrid.SelectedRowData == null) && (ndxGrid.RecordCount <= 0))
                    {

                        IHashObject other = new HashObject();
                        other["vchcodelist"] = 0;
                        other["LMode"] = PageParams.GetValue<bool>("LMode", false);
                        RefreshDetailGridData(other);
                    }
                    else
                        RefreshDetailByDic();
                });
            });
        }
        #region 构造

        public ExpAllotBillByVchTypeAction(ExpAllotBillByVchTypeForm form)
            : base(form)
        {
        }


        public ExpAllotBillByVchTypeAction()
        {

        }

        protected override ExpAllotBillByVchTypeForm CreateForm()
        {
            // The form layout is loaded from its GAML file.
            return GamlReader.LoadForm<ExpAllotBillByVchTypeForm>("Bills/BillByVchTypeSelecor/ExpAllotBillByVchType.gaml");
        }
        #endregion
    }
}
