/*
 * Runs a selector window that lists purchase-fee bills in ndxGrid and their fee lines in
 * detailGrid, and keeps the picked detail entries for each bill in selectedList, keyed by vchcode.
 * Initialize renames captions, sets the default columns and ties a 200 ms timer to mouse-wheel
 * scrolling, so the detail grid refreshes once scrolling pauses rather than on every row change.
 * Each master-grid refresh clears selectedList and the grid selection, reloads details for the
 * rows still selected through the service, and then redraws the detail grid. On confirm,
 * AddSelectRecords reads selectedList back into three aligned lists in retRecords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
	/// <summary>
	/// 采方费用明细选择窗口操作
	/// </summary>
    public class SelectBillBuyFeeAction : BaseBillSelectorAction<SelectBillBuyFeeForm, SelectBillBuyFeeServiceProxy>
    {
        #region 字段
        /// <summary>
        /// Debounce timer: each wheel event restarts it, and its one tick refreshes the detail grid
        /// once scrolling has paused for 200 ms.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(200) };
        /// <summary>
        /// AddSelectRecords fills this with the vchcode of each selected bill that has at least one
        /// entry in selectedList; index i here matches index i of bTypeList.
        /// </summary>
        public IList detailList = new ArrayList(); //单据MutilFeeType列表
        /// <summary>
        /// Holds every entry from those bills' lists, appended bill by bill, so it can hold more
        /// items than detailList.
        /// </summary>
        public IList dlyOrderList = new ArrayList(); //序号列表
        public IList bTypeList = new ArrayList(); //单位列表
        public bool isRefresh = false;
        /// <summary>
        /// True from a wheel event until the next timer tick; DoSelectionChanged ignores selection
        /// changes while it is set.
        /// </summary>
        public bool isMouseWheel = false;
        #endregion

        public SelectBillBuyFeeAction(SelectBillBuyFeeForm form)
            : base(form)
        {
        }

        public SelectBillBuyFeeAction()
        {
        }

        protected override SelectBillBuyFeeForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<SelectBillBuyFeeForm>("Bills/BillByVchTypeSelecor/SelectBillBuyFee.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();   //父类初始化

            Form.ndxGrid.ClearReplaceBaseInfoCaption();

            Form.ndxGrid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.ndxGrid.AddReplaceBaseInfoCaption("btypeid", "单位", "供应商");
            Form.ndxGrid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.ndxGrid.AllowFilter = false;

            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);

            // Each initialization starts with no picked entries carried over.
            selectedList.Clear();

            // The visible captions come first, then the base-info id columns; the detail grid gets
            // the same setup with its own captions and atypeid.
            CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,运输费,装卸费,保险费,其他费用,付款日期,摘要", "bvtypeid,btypeid,dtypeid,etypeid,mtypeid", false);
            CommonFunc.SetGridDefaultColumns(Form.detailGrid, "费用项目,金额,累计分配金额,未分配金额,行摘要", "atypeid", false);
        }

        #region Handle Events
        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per scroll pause rather than every 200 ms.
            timer.Stop();
            // The handler is detached before it is attached on every tick, so it is never attached
            // more than once.
            ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            // The flag is cleared only after the refresh, so any selection change handled during
            // the refresh is still ignored.
            isMouseWheel = false;
        }

        private void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            // On the first wheel event the timer is idle, so the handler stays attached and only
            // isMouseWheel holds it off; later events within 200 ms detach it and restart the
            // wait. Example: wheel events at 0, 150 and 300 ms give a single tick at about 500 ms.
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }

            timer.Start();
        }
        #endregion

        #region Handle Methods

        /// <summary>
        /// 填写为选择的数据
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            // With isSelectAll true the existing entries are kept, and the flag is passed on to
            // AddToDictionary.
            if (!isSelectAll)
                selectedList.Clear();
            IList ilist = new Carpa.Collections.ArrayList();

            IList selected = Form.ndxGrid.SelectedItems;
            string vchcodelist = "";
            // Builds a comma list of the selected vchcodes: rows 12 and 35 give ",12,35", and
            // dropping the first character leaves "12,35"; a row without a vchcode adds 0.
            foreach (IHashObject ihs in selected)
            {
                vchcodelist = string.Format("{0},{1}", vchcodelist, ihs.GetValue<int>("vchcode", 0));
            }
            // With no selection the string stays empty and the service call is skipped, so
            // selectedList stays as cleared above.
            if (vchcodelist == string.Empty)
                return;
            vchcodelist = vchcodelist.Remove(0, 1);
            IHashObject param = new Carpa.Collections.HashObject();
            param["vchcodelist"] = vchcodelist;
            IList list = Service.GetDetail(param);
            AddToDictionary(isSelectAll, list);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondBillBuyExpFee();
        }

        /// <summary>
        /// 填写为选择的数据
        /// </summary>
        protected override bool AddSelectRecords()
        {
            // The empty-selection case goes to UIUtils.CheckError with its message before any list
            // is touched.
            UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");  //记录不能为空

            // The three output lists are rebuilt from scratch on each confirm.
            detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            IList ilist = new Carpa.Collections.ArrayList();
            IList selected = Form.ndxGrid.SelectedItems;

            for (int i = 0; i < selected.Count; i++)
            {
                IHashObject ih = selected[i] as HashObject;
                int vchcode = ih.GetValue<int>("vchcode");
                // Rows whose vchcode is zero or negative are skipped.
                if (vchcode <= 0)
                    continue;

                if (selectedList.TryGetValue(vchcode, out ilist) && ilist != null)
                {
                    // A bill whose list is empty adds nothing to any list, which keeps detailList
                    // and bTypeList aligned. Example: bill 12 with entries a and b, and bill 35
                    // with entry c, give VchCode [12,35], SelectList [a,b,c] and BtypeList with
                    // their two btypeids.
                    if (ilist.Count > 0)
                    {
                        detailList.Add(vchcode);
                        bTypeList.Add(ih.GetValue<string>("btypeid"));
                    }
                    for (int j = 0; j < ilist.Count; j++)
                    {
                        dlyOrderList.Add(ilist[j]);
                    }

                }
            }

            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            retRecords["BtypeList"] = GetList(bTypeList);

            return true;
        }

        /// <summary>
        /// 填写请求参数
        /// </summary>
        /// <param name="param">传入的hash</param>
        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["vchtype"] = PageParams.GetValue<int>("vchtype");
            param["LMode"] = PageParams.GetValue<bool>("LMode");
            return param;
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // The refresh is queued on the grid's dispatcher, and the selection reset runs inside
            // the pager's completion callback.
            ndxGrid.Dispatcher.BeginInvoke(delegate()
            {
                ndxGrid.Pager.Refresh(param, delegate // 对NdxGrid进行刷新
                {
                    // Picks from the previous result set are dropped before the selection is
                    // rebuilt.
                    selectedList.Clear();
                    ndxGrid.DeselectAll();
                    IniReturnList(false);
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0) // 查询没有数据,把详细数据也清空
                    {
                        IHashObject param2 = new HashObject();
                        param2["vchcode"] = 0;
                        RefreshDetailGridData(param2);
                    }
                    else
                        RefreshDetailByDic();
                });
            });
        }

        /// <summary>
        /// Selection changes made during wheel scrolling are left to timer_Tick, which refreshes
        /// once after the pause.
        /// </summary>
        internal void DoSelectionChanged(object sender, EventArgs e) // 当选择发生变化时
        {
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            if (isMouseWheel)
                return;
            RefreshDetailByDic();
        }


        internal void DoSelectChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            // A null event falls back to the currently selected row, so the method can be called
            // directly without event data.
            int selectedIndex = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(selectedIndex);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = this.PageParams.GetValue<int>("vchtype", 0);

            // Grid layouts are kept separate for each bill type: vchtype 45 gives ConfigID 451 for
            // the bill grid and 452 for the detail grid, and a missing vchtype gives 1 and 2.
            Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }

        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            RefreshSelDlyOrder(Form.ndxGrid.SelectedRowData);
        }

        #endregion

        public override void SortDataBind(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            int vhcode = 0;
            IList selectList = new ArrayList();
            // After a sort, rows are checked again by vchcode rather than by position: each row
            // whose bill has a non-empty list in selectedList is selected again. Rows are only
            // ever set selected here, never cleared.
            for (int i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                vhcode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vhcode, out selectList))
                    if (selectList.Count > 0)
                        Form.ndxGrid.SetRowSelected(i, true);
            }
        }

        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            // Sorting the detail grid only reapplies the check marks through SetDetailCheck.
            SetDetailCheck();
        }

    }
}
