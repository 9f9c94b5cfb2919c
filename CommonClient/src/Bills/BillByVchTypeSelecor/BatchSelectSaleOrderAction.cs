/*
 * Drives a selector where the user checks sale-order bills in ndxGrid and their lines in
 * detailGrid, then gets both selections back. The base class's selectedList maps each vchcode to a
 * list of that bill's detail rows. IniReturnList loads details from Service.GetDetail into it, and
 * sorting and page refreshes read it to restore checks and the detail grid. A 200 ms
 * DispatcherTimer debounces mouse-wheel scrolling, so selection changes are ignored until the
 * timer fires once. On confirmation AddSelectRecords writes the chosen codes into retRecords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class BatchSelectSaleOrderAction : BaseBillSelectorAction<BatchSelectSaleOrderForm, BatchSelectSaleOrderServiceProxy>
	{
		public ResultType resultType;

		public bool billRoleLoad;
        /// <summary>
        /// Each wheel notch restarts this 200 ms wait, so the detail refresh happens once, after
        /// scrolling pauses.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        public IList detailList = new ArrayList();
        public IList dlyOrderList = new ArrayList();
        public IList bTypeList = new ArrayList();
        public bool isRefresh = false;
        public bool isMouseWheel = false;

		public BatchSelectSaleOrderAction(BatchSelectSaleOrderForm form) : base(form)
		{
		}
		public BatchSelectSaleOrderAction()
		{
		}
		protected override BatchSelectSaleOrderForm CreateForm()
		{
			return GamlReader.LoadForm<BatchSelectSaleOrderForm>("Bills/BillByVchTypeSelecor/BatchSelectSaleOrder.gaml");
		}
        public override void Initialize()
		{
			base.Initialize();
            timer.Tick += timer_Tick;
            ndxGrid.MouseWheel += ndxGrid_MouseWheel;
            IniReturnList(false);
		}

        void timer_Tick(object sender, EventArgs e)
        {
            // Fires once per scroll burst: the timer is stopped so it does not repeat, the
            // selection handler is restored, the detail grid is refreshed, and only then is the
            // wheel flag cleared.
            timer.Stop();
            ndxGrid.SelectionChanged -= DoSelectionChanged;
            ndxGrid.SelectionChanged += DoSelectionChanged;
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Set first so DoSelectionChanged ignores selection changes during the scroll. A
            // running timer means an earlier notch in the same burst, so it is stopped and the
            // handler detached before Start begins a fresh wait.
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= DoSelectionChanged;
            }
            timer.Start();
        }

        #region 功能函数
        /// <param name="queryCondition">查询条件对象</param>
        /// <returns>查询条件对象</returns>
		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.BatchSelectSaleOrder();
        }
        /// <summary>
        /// 返回初始化
        /// </summary>
        /// <param name="isSelectAll">是否为全选操作</param>
        protected override void IniReturnList(bool isSelectAll)
        {
            if (!isSelectAll)
            {
                selectedList.Clear();
            }
            IList detailList = new ArrayList();
            IList selRecordList = Form.ndxGrid.SelectedItems;
            string vchCodeList = "";
            foreach (IHashObject record in selRecordList)
            {
                // Each code is prefixed with a comma, and the first comma is trimmed below:
                // checked rows with vchcode 5 and 8 give ",5,8", then "5,8". A row without vchcode
                // adds 0.
                vchCodeList = string.Format("{0},{1}", vchCodeList, record.GetValue<int>("vchcode",0));
            }
            // selectedList has already been cleared at this point unless this is a select-all
            // call.
            if (vchCodeList == string.Empty)//谅没有勾选不往下走
            {
                return;
            }
            vchCodeList = vchCodeList.Remove(0, 1);
            IHashObject key = new HashObject { { "vchcodelist", vchCodeList } };
            // One call fetches the details of all checked bills, which then go with isSelectAll to
            // the base class's AddToDictionary.
            detailList = Service.GetDetail(key);
            AddToDictionary(isSelectAll,detailList);
            
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
          
                // Copies the row's vchcode into the same vchcodelist key that IniReturnList sends,
                // so one bill is queried as a one-item list.
                param["vchcodelist"] = param.GetValue<string>("vchcode");
            
            return param;
        }
        #endregion 功能函数

        internal void DoDetailSelectChange(object sender, EventArgs e)
		{
			if (this.ndxGrid.SelectedRowData == null)
			{
				return;
			}
			base.RefreshSelDlyOrder(this.ndxGrid.SelectedRowData);
		}
        internal void BtnSelectAllClick(object sender, EventArgs e)
        {
            // The handler is detached during the bulk check so it does not run per row, and
            // removing before adding keeps at most one copy attached. Clear-all and counter-select
            // below follow the same pattern, each ending with a detail refresh using empty
            // parameters.
            this.ndxGrid.FindColumn("selectd").Change -= DoSelectionChanged;
            this.ndxGrid.SelectAll();
            this.ndxGrid.FindColumn("selectd").Change += DoSelectionChanged;
            RefreshDetailGridData(new HashObject());
        }
        internal void BtnClearAllClick(object sender, EventArgs e)
        {
            this.ndxGrid.FindColumn("selectd").Change -= DoSelectionChanged;
            this.ndxGrid.DeselectAll();
            this.ndxGrid.FindColumn("selectd").Change += DoSelectionChanged;
            RefreshDetailGridData(new HashObject());
        }
        internal void BtnCounterSelectClick(object sender, EventArgs e)
        {
            this.ndxGrid.FindColumn("selectd").Change -= DoSelectionChanged;
            this.CounterSelect(this.ndxGrid);
            this.ndxGrid.FindColumn("selectd").Change += DoSelectionChanged;
            RefreshDetailGridData(new HashObject());
        }
        protected override void RefreshNdxGridData(IHashObject param)
        {
            // Queued on the grid's dispatcher. After the pager reloads, all checks and
            // selectedList entries are discarded, so no selection carries over from the previous
            // query. An empty result queries details with vchcodelist 0; otherwise the detail grid
            // is rebuilt from selectedList.
            ndxGrid.Dispatcher.BeginInvoke(
                () => ndxGrid.Pager.Refresh(
                    param,
                    () =>
                    {
                        selectedList.Clear();
                        ndxGrid.DeselectAll();
                        IniReturnList(false);
                        if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                        {
                            IHashObject param1 = new HashObject();
                            param1["vchcodelist"] = 0;
                            RefreshDetailGridData(param1);
                        }
                        else
                        {
                            RefreshDetailByDic();
                        }
                    }));
        }
        #region GridSelectChange
        public override void SortDataBind(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null)
            {
                return;
            }
            int vchcode = 0;
            IList vchcodeList = new ArrayList();
            // Checks again every row whose vchcode still has a non-empty list in selectedList.
            // Rows with no entry or an empty list keep their current state.
            for (int i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                vchcode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out vchcodeList) && vchcodeList.Count > 0)
                {
                    Form.ndxGrid.SetRowSelected(i, true);
                }
            }
        }
        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }
        #endregion GridSelectChange


        internal void DoSelectionChanged(object sender,EventArgs e)
        {
            if (ndxGrid.SelectedRowData == null)
            {
                return;
            }
            // During scrolling the refresh is left to timer_Tick.
            if (isMouseWheel)
            {
                return;
            }
            RefreshDetailByDic();
        }


        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            int index = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(index);
        }


        protected override bool AddSelectRecords()
        {
            // Reports an error when no bill is checked. Otherwise the selected detail rows'
            // dlyorder values and the bills' vchcodes are returned as OrderList and VchCodeList.
            UIUtils.CheckError(this.ndxGrid.SelectedItems.Count == 0, "请至少选择一行有效数据。");
            this.retRecords["OrderList"] = this.GetSelectList(this.detailGrid, "dlyorder");
            this.retRecords["VchCodeList"] = this.GetSelectList(this.ndxGrid, "vchcode");
            return true;
        }


        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue("vchtype", 0);
            // Grid layouts follow vchtype: vchtype 3 gives ConfigID 40 and 41, and a missing
            // vchtype gives 10 and 11.
            Form.ndxGrid.ConfigID = vchtype * 10 + 10;
            Form.detailGrid.ConfigID = vchtype * 10 + 11;
        }
	}
}
