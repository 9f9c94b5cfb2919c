/*
 * Drives a bill picker with two grids. The main grid lists bills, the detail grid shows rows of
 * the current bill, and selectedList, keyed by vchcode, keeps the detail rows chosen for each
 * bill. Initialize sets columns, cost limits and hook-supplied procedure names, then queues the
 * first load; each main-grid load clears all choices and refreshes the detail grid. A 200 ms timer
 * holds back detail refreshes while the main grid is scrolled with the wheel. AddSelectRecords
 * checks that the chosen bills share one bvtypeid and one btypeid, then puts their vchcodes and
 * detail rows into retRecords.
 */
using System;
using System.Collections;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using System.Windows.Threading;
using System.Windows.Input;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class SelectBillBuyAction : BaseBillSelectorAction<SelectBillBuyForm, SelectBillBuyServiceProxy>
    {
        /// <summary>
        /// Each wheel event restarts this 200 ms countdown, so the detail grid refreshes only after
        /// the wheel has been still that long.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };

        /// <summary>
        /// Holds the vchcodes of selected main rows that have at least one chosen detail row;
        /// AddSelectRecords rebuilds it and returns it as VchCode.
        /// </summary>
        public IList detailList = new ArrayList();

        /// <summary>
        /// 当前明细单据对应供应商的Vchcode
        /// </summary>
        public IList dlyOrderList = new ArrayList();

        //当前勾选的明细业务类型
        public IList bTypeList = new ArrayList();
        //当前勾选的明细单据结算单位
        public IList settleBtypeList = new ArrayList();
        
        public bool isRefresh = false;
        //当滚动条滚动时，不刷新明细列表
        public bool isMouseWheel = false;
        public SelectBillBuyAction(SelectBillBuyForm form)
            : base(form)
        {
        }

        public SelectBillBuyAction()
        {
        }

        protected override SelectBillBuyForm CreateForm()
        {
            return GamlReader.LoadForm<SelectBillBuyForm>("Bills/BillByVchTypeSelecor/SelectBillBuy.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            Form.ndxGrid.ClearReplaceBaseInfoCaption();
            Form.ndxGrid.AddReplaceBaseInfoCaption("btypeid", "单位", "结算单位");
            Form.ndxGrid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.ndxGrid.AllowFilter = false;

            timer.Tick += new EventHandler(timer_Tick);
            //主表明细订制滚动条事件
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);

            this.selectedList.Clear();

            // 以下代码用于单据选择自定义列的处理
            CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,金额,制单人,摘要", "bvtypeid,btypeid,etypeid,mtypeid", false);
            CommonFunc.SetGridDefaultColumns(Form.detailGrid, "数量,单价,金额,税额,价税合计,退货数量,行摘要,对方编码", "ptypeid", false);
            IHashObject param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            param["FromVchtype"] = this.PageParams.GetValue<int>("vchtype");
            param["ToVchtype"] = this.PageParams.GetValue<int>("sourcevchtype");
            SelectBillCommon.AddUserDefineColumnByVchtype(this.Form.ndxGrid, param);
            SelectBillCommon.AddFreedomColumnByVchtype(this.Form.detailGrid, param);

            DynamicColumn gridDynCol = new DynamicColumn(Form.ndxGrid, false);
            DynamicColumn detailGridDynCol = new DynamicColumn(Form.detailGrid, false);
            // When CheckViewCost converts to false, the main grid hides total and the detail grid
            // hides the price, discount and tax fields. Convert.ToBoolean also turns a null value
            // into false.
            if (!Convert.ToBoolean(this.ServerContext["CheckViewCost"]))
            {
                gridDynCol.AddFieldLimit("total");

                HookObject.HookSelectBillAddMainFieldsLimit(param.GetValue<int>("ToVchtype", 0), param.GetValue<int>("FromVchtype"), this.Form.ndxGrid);

                detailGridDynCol.AddFieldLimit("price,total,discountprice,discounttotal,discount,tax,taxprice,taxtotal,tax_total");

                HookObject.HookSelectBillAddOtherFieldsLimit(param.GetValue<int>("ToVchtype", 0), param.GetValue<int>("FromVchtype"), this.Form.detailGrid);
            }

            // A hook that returns true supplies a procedure name, which is kept in PageParams.
            // RefreshNdxGridData reads NdxProcName and DlyProcName back from there when the main
            // grid comes back empty.
            string ndxName = null;
            if (HookObject.HookSelectBillGetMainGridData(this.PageParams.GetValue<int>("sourcevchtype"), this.PageParams.GetValue<int>("vchtype"), this.PageParams, this.FBills, ref ndxName))
                this.PageParams["NdxProcName"] = ndxName;

            if (this.Form.detailGrid.IsVisible)
            {
                string dlyName;
                if (HookObject.HookSelectBillGetOtherGridData(this.PageParams.GetValue<int>("sourcevchtype"), this.PageParams.GetValue<int>("vchtype"), this.PageParams, this.FBills, out dlyName))
                    this.PageParams["DlyProcName"] = dlyName;
            }

            // The load is queued on the dispatcher rather than run inline, so the first load
            // happens after Initialize has returned.
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.RefreshNdxGridData(this.PageParams);
            });
        }

        /// <summary>
        /// Fires once, 200 ms after the last wheel event. Removing before adding leaves exactly one
        /// DoSelectionChanged subscription whether or not the wheel handler detached it. Removing
        /// with a new delegate works because delegates for the same method on the same object
        /// compare equal.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        /// <summary>
        /// Sets wheel mode at once so DoSelectionChanged ignores selection changes. The first event
        /// only starts the timer; each later event while it runs stops it, detaches
        /// DoSelectionChanged and starts it again. Wheel events at 0, 100 and 250 ms therefore give
        /// one refresh, at about 450 ms.
        /// </summary>
        private void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }
            timer.Start();
        }

        /// <summary>
        /// Fetches the detail rows of every selected main row in one service call and passes them
        /// to AddToDictionary. With isSelectAll false, earlier choices in selectedList are dropped
        /// first.
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            if (!isSelectAll)
                selectedList.Clear();
            // 查询主表中被选择记录的明细表记录
            IList termList = new ArrayList();
            IList checkedList = Form.ndxGrid.SelectedItems;

            string vchCodeList = "";
            // Builds a list with a leading comma that is cut off below. For vchcodes 12 and 15 it
            // gives ",12", then ",12,15", and finally "12,15". A row without vchcode adds 0, and
            // with no selected rows the method returns before the service call.
            foreach (IHashObject hfm in checkedList)
            {
                vchCodeList = string.Format("{0},{1}", vchCodeList, hfm.GetValue<int>("vchcode", 0));
            }

            if (vchCodeList == string.Empty)
                return;

            vchCodeList = vchCodeList.Remove(0, 1);

            IHashObject obj = new HashObject();
            obj["vchcodelist"] = vchCodeList;

            IList list = this.Service.GetDetail(obj);
            AddToDictionary(isSelectAll, list);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondBuyBackSelectBuy();
        }

        /// <summary>
        /// Rebuilds the four lists from the main grid's selected rows and selectedList, checks that
        /// the chosen bills agree, and stores the results in retRecords. Rows with a vchcode of
        /// zero or less, or with no entry in selectedList, are skipped.
        /// </summary>
        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();

            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");

            detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            settleBtypeList.Clear();
            IList detailRows = new ArrayList();
            IList checkedList = ndxGrid.SelectedItems;
            for (int i = 0; i < checkedList.Count; i++)
            {
                HashObject rowObj = checkedList[i] as HashObject;

                int vchCode = rowObj.GetValue<int>("vchcode");
                if (vchCode <= 0)
                    continue;

                if (selectedList.TryGetValue(vchCode, out detailRows))
                {
                    if (detailRows != null)
                    {
                        // Only a bill with at least one chosen detail row counts toward detailList
                        // and the two type lists; for an empty list the copy loop adds nothing
                        // either.
                        if (detailRows.Count > 0)
                        {
                            detailList.Add(vchCode);
                            bTypeList.Add(rowObj.GetValue<string>("bvtypeid"));
                            settleBtypeList.Add(rowObj.GetValue<string>("btypeid"));
                        }
                        for (int j = 0; j < detailRows.Count; j++)
                        {
                            dlyOrderList.Add(detailRows[j]);
                        }
                    }
                }
            }
            //对最后的单据是否来源相同做验证
            for (int i = 0; i < bTypeList.Count - 1; i++)
            {
                // Comparing each neighbouring pair proves that all entries are equal: for [A, A,
                // B] the pair at index 1 fails. With zero or one bill the loop body never runs.
                UIUtils.CheckError(bTypeList[i].ToString() != bTypeList[i + 1].ToString(), "请选择与同一供应商关联的单据。");
                UIUtils.CheckError(settleBtypeList[i].ToString() != settleBtypeList[i + 1].ToString(), "请选择与同一结算单位关联的单据。");
            }
            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            return true;
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["vchtype"] = this.PageParams.GetValue<int>("vchtype");
            return param;
        }

        /// <summary>
        /// Runs through the grid's dispatcher. Once the pager has refreshed, the callback drops all
        /// choices and the selection, so IniReturnList(false) finds nothing selected and makes no
        /// service call. If SelectedRowData is null and RecordCount is zero or less, the detail
        /// grid reloads with vchcode 0 and the stored procedure names; otherwise it is refreshed
        /// from selectedList.
        /// </summary>
        protected override void RefreshNdxGridData(IHashObject param)
        {
            ndxGrid.Dispatcher.BeginInvoke(() =>
            {
                this.ndxGrid.Pager.Refresh(param, delegate
                {
                    this.selectedList.Clear();

                    this.ndxGrid.DeselectAll();
                    this.IniReturnList(false);

                    if (this.ndxGrid.SelectedRowData == null && this.ndxGrid.RecordCount <= 0)
                    {
                        IHashObject parameters = new HashObject();
                        parameters["vchcode"] = 0;

                        // 重新加载明细网格
                        parameters["NdxProcName"] = this.PageParams.GetValue<string>("NdxProcName", "");
                        parameters["DlyProcName"] = this.PageParams.GetValue<string>("DlyProcName", "");
                        this.RefreshDetailGridData(parameters);
                    }
                    else
                        this.RefreshDetailByDic();
                });
            });
        }

        /// <summary>
        /// Returns early when no row is selected or while wheel mode is on, so scrolling does not
        /// refresh the detail grid for every row it passes.
        /// </summary>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;
            if (isMouseWheel)
                return;
            this.RefreshDetailByDic();
        }

        /// <summary>
        /// With null event args, the current selected row index is used in place of the changed
        /// row.
        /// </summary>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            int rowIndex = e != null ? e.RowIndex : this.ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(rowIndex);
        }

        /// <summary>
        /// Gives each grid its own configuration id: vchtype 34 gives 341 for the main grid and 342
        /// for the detail grid, and a missing vchtype gives 1 and 2.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = this.PageParams.GetValue<int>("vchtype", 0);
            this.Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            this.Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }

        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;
            this.RefreshSelDlyOrder(this.Form.ndxGrid.SelectedRowData);
        }

        /// <summary>
        /// After a sort, every main row whose vchcode maps to a non-empty detail list in
        /// selectedList is selected again by its new row index.
        /// </summary>
        public override void SortDataBind(object sender, EventArgs e)
        {
            if (this.Form.ndxGrid.SelectedRowData == null)
                return;
           
            int vchcode = 0;
            IList detailRows = new ArrayList();
            for(int rowIndex=0;rowIndex<this.Form.ndxGrid.RecordCount;rowIndex++)
            {
                vchcode = this.Form.ndxGrid.GetRowData(rowIndex).GetValue<int>("vchcode",0);
                if (selectedList.TryGetValue(vchcode, out detailRows))
                {
                    if (detailRows.Count > 0)
                        this.Form.ndxGrid.SetRowSelected(rowIndex, true);
                }
            }
        }
        public override void DetailSortDataBind(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, System.EventArgs e)
        {
            SetDetailCheck();
        }
      
        /// <summary>
        /// Saves the check box state under sourcevchtype, or under 0 when that parameter is absent,
        /// on every click.
        /// </summary>
        internal void DochkAdditionalClick(object sender, EventArgs e)
        {
            this.Service.SaveSelectBillAdditional(this.PageParams.GetValue<int>("sourcevchtype", 0), this.Form.chkAdditional.IsChecked);
        }
    }
}
