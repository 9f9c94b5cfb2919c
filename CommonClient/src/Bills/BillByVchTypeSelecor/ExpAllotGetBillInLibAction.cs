/*
 * Drives a bill selector with a header grid of bills (ndxGrid) and a detail grid, using the query
 * condition from CondBillInLib. For each checked header row it keeps that bill's detail rows in
 * the base class's selectedList, keyed by vchcode. IniReturnList fills that store through
 * Service.GetDetailList, and the refresh and sort handlers re-read it so checks survive row
 * changes and page reloads. Mouse-wheel scrolling turns off detail refresh until 200 ms pass with
 * no further wheel movement. AddSelectRecords reads the store and returns the chosen bill codes
 * and detail orders in retRecords.
 */
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;  
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;   
using CommonServer.Bills.BillsManage.BuyManage.Proxy;

using ClientCommonLibrary.Bills.Common;
using System;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using System.Windows.Input;
using System.Windows.Threading;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class ExpAllotGetBillInLibAction : BaseBillSelectorAction<ExpAllotGetBillInLibForm, ExpAllotGetBillInLibServiceProxy>
    {
        /// <summary>
        /// Rebuilt on each call to AddSelectRecords.
        /// </summary>
        private string vchCodeList;

        //浮动运费选择器 专用计时器，用于记录 鼠标滚轮滚动 与 数据行刷新 定时时间
        DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// Set by the wheel handler and cleared by timer_Tick; while it is true, DoSelectionChanged
        /// skips the detail refresh so scrolling past rows does not reload details.
        /// </summary>
        public bool isMouseWheel = false;

        #region 构函函数
        public ExpAllotGetBillInLibAction(ExpAllotGetBillInLibForm form)
            : base(form)
        {
        }

        public ExpAllotGetBillInLibAction()
        {
        }

        #endregion

        #region 重写方法

        /// <summary>
        /// 重写创建选择子界面方法，创建的界面类为ExpAllotGetBillInLibForm
        /// </summary>
        /// <returns> form </returns>
        protected override ExpAllotGetBillInLibForm CreateForm()
        {
            return GamlReader.LoadForm<ExpAllotGetBillInLibForm>("Bills/BillByVchTypeSelecor/ExpAllotGetBillInLib.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // The tick handler is what re-enables detail refresh after scrolling, so it has to be
            // attached before any wheel event can start the timer.
            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);

            // Builds the store from whatever header rows are selected when the selector opens.
            IniReturnList(false);
        }

        #region IniReturnList(bool isSelectAll)
        //重构 IniReturnList(bool isSelectAll) 方法
        //功能： 按表头选中的单据重新获取明细并存入 selectedList 集合
        protected override void IniReturnList(bool isSelectAll)
        {
            // In select-all mode, new details are added alongside the existing entries instead of
            // replacing them.
            if (isSelectAll == false)
            {//只有不是全选状态下才清零selectedList再重新赋值
                selectedList.Clear();
            }

            IList selectedRows = (Form.ndxGrid).SelectedItems;
            string vchcodelist = "";
            foreach (IHashObject ndx in selectedRows)
            {
                // Each code is appended with a leading comma, so rows 12 and 15 give ",12,15", and
                // the first comma is removed below to leave "12,15".
                vchcodelist = string.Format("{0},{1}", vchcodelist, ndx.GetValue<int>("vchcode", 0));
            }
            // With no selected rows the list stays empty and no service call is made, so a
            // non-select-all call leaves the store empty.
            if (vchcodelist == string.Empty) return;
            vchcodelist = vchcodelist.Remove(0, 1);
            IHashObject param = new HashObject();
            param["vchcodelist"] = vchcodelist;
            IList detailDatas = Service.GetDetailList(param);

            AddToDictionary(isSelectAll, detailDatas);
        }

        #endregion

        #region timer_Tick(object sender, EventArgs e)
        //设定计时器
        void timer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer makes it fire once per burst of scrolling rather than every 200
            // ms.
            timer.Stop();
            // Removing the handler before adding it keeps it attached only once, even if it was
            // never detached.
            ndxGrid.SelectionChanged -= DoSelectionChanged;
            ndxGrid.SelectionChanged += DoSelectionChanged;
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        #endregion

        #region ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        //滚动事件  此时设置计时器及暂停数据行刷新事件触发
        private void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;

            // Detaches the handler only if the timer is already running; timer_Tick detaches it
            // before re-adding it, so it stays attached once. Repeated scrolls keep pushing the
            // tick back.
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= DoSelectionChanged;
            }
            // Start begins a new 200 ms wait, so the tick comes 200 ms after the last wheel
            // movement.
            timer.Start();
        }

        #endregion

        #region GetParam(IHashObject param, int rowIndex)
        //获取联查 条件
        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            // A single row's code is copied under the same key the multi-row query uses, so the
            // detail lookup receives a one-item list.
            param["vchcodelist"] = param.GetValue<string>("vchcode", "");
            return param;
        }

        #endregion

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondBillInLib();
        }
        
        #endregion
        
        #region DoSelectionChanged(object sender, EventArgs e)
        
        //解决了网格行切换时不清空临时存储区数据的问题，并实现明细数据行的实时存储功能    
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if ((Form.ndxGrid).SelectedRowData == null)
                return;
            // While the wheel flag is set, refresh is deferred to timer_Tick.
            if (isMouseWheel)  return;
            RefreshDetailByDic();
        }
        
        #endregion

        #region DoSelectChange(object sender, ColumnChangeEventArgs e)
        


        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // With a null event it falls back to the currently selected row, so the method can be
            // called directly without event data.
            int index = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;

            RefreshDetailByPtype(index);
        }

        #endregion
        
        #region AddSelectRecords()

        protected override bool AddSelectRecords()
        {
            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一行有效数据。");

            IList headerSelectedItems = (Form.ndxGrid).SelectedItems;
            IList detailDatas;

            string selDlyOrder = "";
            // Reset so codes from an earlier confirmation are not carried over.
            vchCodeList = null;

            for (int i = 0; i < headerSelectedItems.Count; i++)
            {
                var ndx = headerSelectedItems[i] as HashObject;
                int vchcode = ndx.GetValue<int>("vchcode");

                // Rows with no positive code are skipped and contribute to neither list.
                if (vchcode <= 0)
                    continue;


                // Header rows without an entry in the store add nothing to either list.
                if (!selectedList.TryGetValue(vchcode, out detailDatas))
                    continue;

                // Only bills that have at least one stored detail row go into the code list; for
                // example, bills 12 and 15 with details give "12,15".
                if (detailDatas.Count > 0)
                    vchCodeList = string.IsNullOrEmpty(vchCodeList) ? vchcode.ToString() : string.Format("{0},{1}", vchCodeList, vchcode);

                var dlyOrders = (string)GetList(detailDatas);

                // Each bill's detail orders from GetList are joined to the running list with a
                // comma, whether or not the bill's code was added above.
                selDlyOrder = string.IsNullOrEmpty(selDlyOrder) ? dlyOrders : string.Format("{0},{1}", selDlyOrder, dlyOrders);
            }

            retRecords["VchCodeList"] = vchCodeList;
            retRecords["OrderList"] = selDlyOrder;

            return true;
        }

        #endregion


        #region 构造各明细区中间数据

        /// <summary>
        /// 按单据类型设置表头与明细网格的配置号
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {

            #region 变量定义

            int vchType = PageParams.GetValue<int>("vchtype",0);

            #endregion
            // The header grid gets the bill type times ten plus 3 and the detail grid the same
            // plus 4; for example, type 45 gives 453 and 454, and a missing type gives 3 and 4.
            Form.ndxGrid.ConfigID = vchType * 10 + 3;
            Form.detailGrid.ConfigID = vchType * 10 + 4;


        }

        internal void DoDetailSelectChange(object sender, ColumnChangeEventArgs e)
        {
            if ((Form.ndxGrid).SelectedRowData == null)
                return;
            RefreshSelDlyOrder((Form.ndxGrid).SelectedRowData);
        }

        #endregion

        #region 当显示明细行时，绑定保存钩选方法
        public override void SortDataBind(object sender, System.EventArgs e)
        {
            if ((Form.ndxGrid).SelectedRowData == null)
                return;
            int vchcode = 0;
            IList detailDatas = new ArrayList();
            // Walks every header row on the page and re-checks each bill whose stored details are
            // not empty, so the checks still match the store after the grid is rebound.
            for (int i = 0; i < (Form.ndxGrid).RecordCount; i++)
            {
                vchcode = (Form.ndxGrid).GetRowData(i).GetValue<int>("vchcode", 0);

                if (selectedList.TryGetValue(vchcode, out detailDatas))
                {
                    if (detailDatas.Count > 0)
                    {
                        (Form.ndxGrid).SetRowSelected(i, true);
                    }
                }
            }
        }
        #endregion

        #region 当进入明细行时，绑定保存钩选方法
        public override void DetailSortDataBind(CMXWGrid grid, System.EventArgs e)
        {
            SetDetailCheck();
        }
        #endregion


        #region 异步多线程刷新表头区
        protected override void RefreshNdxGridData(IHashObject param)
        {
            // The grid is refreshed through its Dispatcher, so the pager call runs on the grid's
            // UI thread.
            ndxGrid.Dispatcher.BeginInvoke(delegate
            {
                ndxGrid.Pager.Refresh(param, delegate
                {
                    //当请求返回当前页的数据以后，把存放选择记录的集合表清零。
                    selectedList.Clear();
                    ndxGrid.DeselectAll();
                    //根据特殊要求，重新构建选择集合type: Dictionary<int, IList>
                    IniReturnList(false);
                    //当请求返回当前页的数据以后，刷新明细数据
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        IHashObject newParam = new HashObject();
                        // With no header rows, the detail grid is refreshed from the service using
                        // a code list of 0 instead of from the store.
                        newParam["vchcodelist"] = 0;
                        RefreshDetailGridData(newParam);
                    }
                    else
                        RefreshDetailByDic();
                });
            });
        }
        #endregion
    }
}
