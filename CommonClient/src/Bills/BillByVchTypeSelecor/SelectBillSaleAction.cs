/*
 * Drives the sale bill selector: a main grid of source bills, a detail grid for the lines of the
 * selected bills, and a confirm step that packs the chosen bills and lines into retRecords.
 * Initialize sets up captions and columns, hides cost fields when CheckViewCost is off, stores any
 * hook-supplied procedure names in PageParams, then queues the first main-grid load. Each page
 * load clears the selection and rebuilds the detail grid from selectedList, the dictionary from
 * vchcode to detail lines. The wheel handler and a 200 ms timer share isMouseWheel and the
 * SelectionChanged subscription, so fast scrolling refreshes the details once rather than once per
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using System.Windows.Threading;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills;
namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 销售选单
    /// </summary>
    public class SelectBillSaleAction : BaseBillSelectorAction<SelectBillSaleForm, SelectBillSaleServiceProxy>
    {
        public SelectBillSaleAction(SelectBillSaleForm form)
            : base(form)
        {
        }

        public SelectBillSaleAction()
        {
        }

        /// <summary>
        /// These four lists are refilled by AddSelectRecords on each confirm. bTypeList and
        /// settleBtypeList are filled in step, one entry each per accepted bill.
        /// </summary>
        public IList detailList = new ArrayList();//选中的主表资料编码-明细表
        public IList dlyOrderList = new ArrayList();//选中的明细表资料编码-明细表
        public IList bTypeList = new ArrayList();//选中的主表资料单位-明细表
        public IList settleBtypeList = new ArrayList();//选中的主表资料结算单位-明细表

        public bool isRefresh = false;
        public bool isMouseWheel = false;

        /// <summary>
        /// Restarted by each wheel event and stopped in its own tick, so it fires once, 200 ms
        /// after the last wheel movement.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer()
            {
                Interval = new TimeSpan(0, 0, 0, 0, 200)//200毫秒
            };//延迟刷新时间timer

        protected override SelectBillSaleForm CreateForm()
        {
            return GamlReader.LoadForm<SelectBillSaleForm>("Bills/BillByVchTypeSelecor/SelectBillSale.gaml");
        }
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first means only the two replacements below apply, even if captions were
            // set before.
            Form.ndxGrid.ClearReplaceBaseInfoCaption();
            Form.ndxGrid.AddReplaceBaseInfoCaption("btypeid", "单位", "结算单位");
            Form.ndxGrid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.ndxGrid.AllowFilter = false;
            // The tick ends a scroll burst by restoring SelectionChanged and refreshing the
            // details.
            timer.Tick += new EventHandler(timer_Tick);
            
            ndxGrid.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(ndxGrid_MouseWheel);

            // Drops detail selections left from an earlier use of this action before the first
            // load.
            selectedList.Clear();
            CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,金额,制单人,摘要", "bctypeid,btypeid,etypeid,mtypeid", false);
            CommonFunc.SetGridDefaultColumns(Form.detailGrid, "数量,单价,金额,税额,价税合计,退货数量,行摘要,对方编码", "ptypeid",false);

            IHashObject param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            // FromVchtype is this page's vchtype and ToVchtype its sourcevchtype; the hooks below
            // take them in To, From order.
            param["FromVchtype"] = PageParams.GetValue<int>("vchtype");
            param["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");
            SelectBillCommon.AddUserDefineColumnByVchtype(Form.ndxGrid, param);
            SelectBillCommon.AddFreedomColumnByVchtype(Form.detailGrid, param);

            DynamicColumn dynColumns = new DynamicColumn(Form.ndxGrid, false);
            DynamicColumn dtlColumns = new DynamicColumn(Form.detailGrid, false);

            // Without CheckViewCost, amount, price, discount and tax fields are limited on both
            // grids, and the hooks may add further limits.
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                dynColumns.AddFieldLimit("total");
                HookObject.HookSelectBillAddMainFieldsLimit(param.GetValue<int>("ToVchtype", 0), param.GetValue<int>("FromVchtype"), Form.ndxGrid);
                dtlColumns.AddFieldLimit("price,total,discountprice,discounttotal,discount,tax,taxprice,taxtotal,tax_total");
                HookObject.HookSelectBillAddOtherFieldsLimit(param.GetValue<int>("ToVchtype", 0), param.GetValue<int>("FromVchtype"), Form.detailGrid);
            }


            string NdxProcName = null;
            // NdxProcName is written to PageParams only when the hook returns true;
            // RefreshNdxGridData reads it back with an empty default.
            if (HookObject.HookSelectBillGetMainGridData(PageParams.GetValue<int>("sourcevchtype"), PageParams.GetValue<int>("vchtype"), PageParams, FBills, ref NdxProcName))
                PageParams["NdxProcName"] = NdxProcName;
            // The detail procedure name is asked for only when the detail grid is visible.
            if (Form.detailGrid.IsVisible)
            {
                string DlyProcName;
                if (HookObject.HookSelectBillGetOtherGridData(PageParams.GetValue<int>("sourcevchtype"), PageParams.GetValue<int>("vchtype"), PageParams, FBills, out DlyProcName))
                    PageParams["DlyProcName"] = DlyProcName;
            }
            // Deferred through the dispatcher so the first load starts after Initialize has
            // returned; RefreshNdxGridData queues its own work once more.
            Form.Dispatcher.BeginInvoke(new Action(() =>
            {
                RefreshNdxGridData(PageParams);

            }));

        }
        /// <summary>
        /// Reattaching here undoes the detach in the wheel handler. It is detached first, as a tick
        /// may run without a detach before it.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            // Stopping makes the timer one-shot per scroll burst.
            timer.Stop();
            ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);

            //防止拖动滚动条一滑到底出现一大串选中行现象
            RefreshDetailByDic();
            // Cleared only after the refresh, so DoSelectionChanged keeps ignoring selection
            // changes until the details are rebuilt.
            isMouseWheel = false;

        }
        void ndxGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // While this flag is set, DoSelectionChanged returns at once.
            isMouseWheel = true;
            // A running timer means a scroll is in progress; stopping and restarting it pushes the
            // refresh 200 ms past this event.
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }
            timer.Start();
        }
        /// <summary>
        /// Fetches the detail lines of every selected main row in one call and adds them through
        /// AddToDictionary. With isSelectAll false the dictionary is cleared first. For selected
        /// vchcodes 5 and 9 the loop builds ",5,9", which is trimmed to "5,9".
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            if (!isSelectAll)
                selectedList.Clear();

            IList temp = Form.ndxGrid.SelectedItems;
            string params1 = "";

            foreach (IHashObject ih in temp)
            {
                // A row without a vchcode contributes 0 to the list.
                params1 = string.Format("{0},{1}", params1, ih.GetValue<int>("vchcode", 0));
            }
            // With no selected rows the string stays empty and no service call is made.
            if (params1 == string.Empty)
                return;
            params1 = params1.Remove(0, 1);

            IHashObject param = new HashObject();
            param["vchcodelist"] = params1; //仅获取选中主表数据关联的明细表数据
            IList result = Service.GetDetail(param);
            AddToDictionary(isSelectAll, result);
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondSaleBackSelectSale();
        }
        /// <summary>
        /// Checks that rows are selected, then walks the selected rows. A row counts only if its
        /// vchcode is above 0 and selectedList holds a non-null entry for it. All of its detail
        /// lines go to dlyOrderList. Only rows with at least one line add their vchcode and unit
        /// ids.
        /// </summary>
        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();
            UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");

             detailList.Clear();
             dlyOrderList.Clear();
             bTypeList.Clear();
             settleBtypeList.Clear();
            // This instance is replaced by each TryGetValue below.
            IList temp = new ArrayList();
            IList result2 = Form.ndxGrid.SelectedItems;
            //选择所有关联的明细表数据//
            for (int j = 0; j < result2.Count; j++)
            {
                HashObject r = result2[j] as HashObject;
                int vchcode = r.GetValue<int>("vchcode");
                if (vchcode <= 0) continue;
                if (selectedList.TryGetValue(vchcode, out temp))
                {
                    if (temp == null) continue;
                    if (temp.Count > 0)
                    {
                        detailList.Add(vchcode);
                        bTypeList.Add(r.GetValue<string>("bctypeid")); //记录主表数据bill
                        settleBtypeList.Add(r.GetValue<string>("btypeid"));//记录主表数据btype
                    }
                    for (int i = 0; i < temp.Count; i++)
                    {
                        dlyOrderList.Add(temp[i]);
                    }
                }
            }
            //检查是否选择了非同一客户的单据//
            for (int i = 0; i < bTypeList.Count - 1; i++)
            {
                UIUtils.CheckError(bTypeList[i].ToString() != bTypeList[i + 1].ToString(), "请选择与同一客户关联的单据。");
                UIUtils.CheckError(settleBtypeList[i].ToString() != settleBtypeList[i + 1].ToString(), "请选择与同一结算单位关联的单据。");
            }

            retRecords["VchCode"] = GetList(detailList);//获得选中的主表资料编码-明细表
            retRecords["SelectList"] = GetList(dlyOrderList); //获得选中的订单资料编码-明细表
            retRecords["BtypeList"] = GetList(bTypeList);  //获得选中的往来单位资料编码
            return true;
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            // Every request built here carries the page's vchtype.
            param["vchtype"] = PageParams.GetValue<int>("vchtype");
            return param;
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            ndxGrid.Dispatcher.BeginInvoke(new Action(delegate()
            {
                // The callback runs after the pager has loaded the page.
                ndxGrid.Pager.Refresh(param, delegate()
                     {
                         // The selection is reset on each load. IniReturnList then sees no
                         // selected rows and returns early.
                         selectedList.Clear();
                         ndxGrid.DeselectAll();
                         IniReturnList(false);
                         // With no rows at all, the details are requested for vchcode 0, passing
                         // the stored procedure names so the same procedures are used.
                         if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                         {
                             HashObject h = new HashObject();
                             h["vchcode"] = 0;
                             h["NdxProcName"] = PageParams.GetValue<string>("NdxProcName", "");
                             h["DlyProcName"] = PageParams.GetValue<string>("DlyProcName", "");
                             RefreshDetailGridData(h);
                         }
                         else
                             RefreshDetailByDic();
                     });
            }));

        }
        /// <summary>
        /// 主表单据选择后改变明细表 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            // During wheel scrolling the timer tick does the refresh instead.
            if (isMouseWheel) return;
            RefreshDetailByDic();
        }
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // A null event argument falls back to the currently selected main row.
            int rowIndex = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(rowIndex);
        }
        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            // Each vchtype gets a distinct config pair: vchtype 11 gives 111 for the main grid and
            // 112 for the detail grid.
            Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }
        /// <summary>
        /// 明细行选中后选中源单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            RefreshSelDlyOrder(Form.ndxGrid.SelectedRowData);
        }

        /// <summary>
        /// 排序后刷新数据显示选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void SortDataBind(object sender, EventArgs e)
        {
            // Sorting moves rows, so selection is restored by vchcode. Every row whose
            // selectedList entry has at least one detail line is selected again.
            if (Form.ndxGrid.SelectedRowData == null) return;
            int tempcode = 0;
            IList tempdlylist = new ArrayList();
            for (int i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                tempcode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(tempcode, out tempdlylist))
                    if (tempdlylist.Count > 0)
                        Form.ndxGrid.SetRowSelected(i, true);
            }
        }
        /// <summary>
        /// 明细表排序后选中指定记录
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="e"></param>
        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }
        internal void DochkAdditionalClick(object sender, EventArgs e)
        {
            // Saves the checkbox state keyed by the source vchtype.
            Service.SaveSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0), Form.chkAdditional.IsChecked);
        }
    }
}
