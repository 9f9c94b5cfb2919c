/*
 * Drives the purchase-request picker, made of a header grid of bills (ndxGrid) and a detail grid.
 * Each bill's details are fetched and cached in selectedList, keyed by vchcode. Selection changes
 * refresh the detail grid, but mouse-wheel scrolling is debounced by a 200 ms DispatcherTimer and
 * the isMouseWheel flag, so only the row reached when scrolling stops is loaded. After a query,
 * the pager refresh rebuilds the cache from the checked rows and re-marks them. AddSelectRecords
 * then writes the chosen vchcodes and detail records into retRecords as comma-joined strings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using System.Windows.Threading;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 请购单选单
    /// </summary>
    public class SelectBillBuyRequsitionAction : BaseBillSelectorAction<SelectBillBuyRequsitionForm, SelectBillBuyRequsitionServiceProxy>
    {
        /// <summary>
        /// Each wheel event restarts this timer, so the detail refresh happens 200 ms after the
        /// last wheel notch.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// Set by GetQueryCondition so that the next DetailSortDataBind skips SetDetailCheck once;
        /// that call then resets it.
        /// </summary>
        public bool isRefresh = false;
        /// <summary>
        /// True from the first wheel event until timer_Tick runs; while it is set,
        /// DoSelectionChanged ignores selection changes.
        /// </summary>
        public bool isMouseWheel = false;
        public SelectBillBuyRequsitionAction(SelectBillBuyRequsitionForm form)
            : base(form)
        {
        }

        public SelectBillBuyRequsitionAction():base()
        {
        }
     
        protected override SelectBillBuyRequsitionForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<SelectBillBuyRequsitionForm>("Bills/BillByVchTypeSelecor/SelectBillBuyRequsition.gaml");
        }        

        public override void Initialize()
        {
            base.Initialize();

            timer.Tick += timer_Tick;
            this.ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);
            this.selectedList.Clear();

            #region 默认显示的列

            // Sets the default visible columns of each grid. User-defined header columns and free
            // detail columns are then added from the vchtype and sourcevchtype page parameters,
            // passed as FromVchtype and ToVchtype.
            CommonFunc.SetGridDefaultColumns(this.Form.ndxGrid, "日期,单据编号,请购人,经办人,制单人,摘要", "mtypeid", false);
            CommonFunc.SetGridDefaultColumns(this.Form.detailGrid, "请购数量,已订货数量,未订货数量,需求时间,行摘要", "ptypeid", false);

            IHashObject param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            param["FromVchtype"] = PageParams.GetValue<int>("vchtype");
            param["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");
            SelectBillCommon.AddUserDefineColumnByVchtype(this.Form.ndxGrid, param);
            SelectBillCommon.AddFreedomColumnByVchtype(this.Form.detailGrid, param);

            #endregion
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per wheel burst. The selection handler is
            // restored before the refresh, and isMouseWheel is cleared only after
            // RefreshDetailByDic has run.
            timer.Stop();
            this.ndxGrid.SelectionChanged -= new EventHandler(this.DoSelectionChanged);
            this.ndxGrid.SelectionChanged += new EventHandler(this.DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        /// <summary>
        /// Detaches DoSelectionChanged only when the timer was already running; timer_Tick detaches
        /// it again before re-attaching, so it stays attached once. isMouseWheel also makes
        /// DoSelectionChanged ignore changes until the tick.
        /// </summary>
        private void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
                this.ndxGrid.SelectionChanged -= new EventHandler(this.DoSelectionChanged);
            }
            timer.Start();
        }

        protected override void IniReturnList(bool isSelectAll)
        {
            // With isSelectAll true the cache keeps its entries and the loop only overwrites the
            // checked bills; otherwise the cache is rebuilt from the checked rows alone.
            if (!isSelectAll) selectedList.Clear();

            IList list = new ArrayList();
            IList checkList = this.Form.ndxGrid.SelectedItems;
            DataGrid grid = this.ndxGrid;
            for (int i = 0; i < checkList.Count; i++)
            {
                HashObject checkdata = checkList[i] as HashObject;
                int itemID = checkdata.GetValue<int>("vchcode");
                checkdata["vchcodeList"] = checkdata.GetValue<string>("vchcode");
                // For a normal pick the PTypeId page parameter goes to GetDetail; select-all sends
                // an empty string in its place.
                checkdata["isbuysalevchtype"] = PageParams.GetValue<int>("isbuysalevchtype", 0);
                checkdata["PTypeId"] = isSelectAll ? "" : PageParams.GetValue<string>("PTypeId", "");
                // GetDetail is called once per checked row, and its result replaces any cached
                // list for that vchcode.
                IList retlist = Service.GetDetail(checkdata);

                if (!selectedList.TryGetValue(itemID, out list))
                    selectedList.Add(itemID, retlist);
                else
                    selectedList[itemID] = retlist;
            }

            //支持为局部选中的记录直接显示为局部选中
            for (int i = 0; i < grid.RecordCount; i++)
            {
                // A row is checked only when its cached detail list is non-empty, so a bill whose
                // GetDetail returned nothing shows unchecked; a missing vchcode reads as 0.
                int itemID = grid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(itemID, out list))
                    grid.SetRowSelected(i, list.Count > 0);
                else
                    grid.SetRowSelected(i, false);
            }
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Marks that a query is under way, so the detail rebind that follows skips
            // SetDetailCheck once.
            isRefresh = true;
            return queryCondition.CondSelectRequsition();
        }


        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();
            IList checkList = this.Form.ndxGrid.SelectedItems;
            IList list;
            int count = 0;
            string recod = "";
            string vchcodeList = "";
            for (int i = 0; i < checkList.Count; i++)//保存选择行
            {
                HashObject checkdata = checkList[i] as HashObject;
                int itemID = checkdata.GetValue<int>("vchcode");
                // Rows with a vchcode of 0 or below are skipped, and so are bills whose cached
                // detail list is empty.
                if (itemID <= 0)
                {
                    continue;
                }
                if (selectedList.TryGetValue(itemID, out list))
                {
                    if (list.Count > 0)
                    {
                        count++;
                        vchcodeList += "," + checkdata.GetValue<string>("vchcode");
                        recod += "," + GetList(list);
                    }
                }
            }
            UIUtils.CheckError(count <= 0, "请至少选择一行明细数据。");
            // Each entry was prefixed with a comma, so Remove(0, 1) drops the first comma. For
            // example, bills 12 and 15 build ",12,15" and store "12,15"; SelectList is joined the
            // same way from GetList.
            retRecords["VchCode"] = vchcodeList.Remove(0, 1);
            retRecords["SelectList"] = recod.Remove(0, 1);
            return true;
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // BeginInvoke queues the refresh on the grid's dispatcher. The pager callback then
            // clears the cache and all checks before IniReturnList(false) rebuilds them from what
            // is still selected.
            this.ndxGrid.Dispatcher.BeginInvoke(delegate()
            {
                ndxGrid.Pager.Refresh(param, delegate()
                {
                    selectedList.Clear();
                    this.ndxGrid.DeselectAll();
                    IniReturnList(false);   //判断下是否是全选之后刷新
                    // With no rows, a HashObject with vchcode 0 is passed to
                    // RefreshDetailGridData, so the detail grid is reloaded for vchcode 0.
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        HashObject checkdata = new HashObject();
                        checkdata["vchcode"] = 0;
                        RefreshDetailGridData(checkdata);
                    }
                    else
                        RefreshDetailByDic();   //刷新单头下后面数据
                });
            });
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Nothing happens when there is no current row, or while a wheel burst is pending,
            // because timer_Tick refreshes the details at the end of the burst.
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;

            if (isMouseWheel) return;

            RefreshDetailByDic();
        }

        public override void SortDataBind(object sender, EventArgs e)
        {
            // After a sort rebinds the header grid, rows whose cached detail list is non-empty are
            // checked again. Rows are only set here, never cleared.
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;

            int vchcode = 0;
            IList retlist = new ArrayList();
            for (int j = 0; j < this.Form.ndxGrid.RecordCount; j++)
            {
                vchcode = this.Form.ndxGrid.GetRowData(j).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out retlist) && retlist.Count > 0)
                    this.Form.ndxGrid.SetRowSelected(j, true);
            }
        }
        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            if (!isRefresh)
                SetDetailCheck();
            isRefresh = false;
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // When the event args are null, the header grid's selected row index is used instead.
            int curIndex = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(curIndex);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchType = PageParams.GetValue<int>("vchtype", 0);
            // Grid layout ids come from the voucher type: vchtype 34 gives ConfigID 341 for the
            // header grid and 342 for the detail grid, and a missing vchtype gives 1 and 2.
            this.Form.ndxGrid.ConfigID = vchType * 10 + 1;
            this.Form.detailGrid.ConfigID = vchType * 10 + 2;
        }

        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            // Needs a current header row, whose data is passed to RefreshSelDlyOrder.
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;
            RefreshSelDlyOrder(this.Form.ndxGrid.SelectedRowData);
        }
    }
}
