/*
 * Drives a bill selector where the user checks bills in ndxGrid and their lines in detailGrid.
 * Confirming returns the bill codes, the chosen lines and the bills' btypeid values, which must
 * all match. The base class's selectedList maps each vchcode to that bill's chosen detail rows. It
 * is loaded by IniReturnList and read by AddSelectRecords, SortDataBind and page refreshes. A 200
 * ms DispatcherTimer debounces wheel scrolling, so the detail grid is refreshed once after
 * scrolling stops.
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
    public class SelectBillBuySendCheckAction : BaseBillSelectorAction<SelectBillBuySendCheckForm, SelectBillBuySendCheckServiceProxy> 
    {
        /// <summary>
        /// Restarted by each wheel notch; its single tick refreshes the detail grid after 200 ms
        /// without scrolling.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        public IList detailList = new ArrayList();
        public IList dlyOrderList = new ArrayList();
        public IList bTypeList = new ArrayList();
        public bool isRefresh = false;
        /// <summary>
        /// True from the first wheel notch until timer_Tick has refreshed; DoSelectionChanged does
        /// nothing in the meantime.
        /// </summary>
        public bool isMouseWheel = false;
        /// <summary>
        /// Creates a new action instance.
        /// </summary>
        /// <param name="form">Form of this action.</param>
        public SelectBillBuySendCheckAction(SelectBillBuySendCheckForm form) : base(form)
        {
        }


        /// <summary>
        /// Creates a new action instance.
        /// </summary>
        public SelectBillBuySendCheckAction()
        {
        }

        protected override SelectBillBuySendCheckForm CreateForm()
        {
            return GamlReader.LoadForm<SelectBillBuySendCheckForm>("Bills/BillByVchTypeSelecor/SelectBillBuySendCheck.gaml");
        }

        /// <summary>
        /// Action initialzier.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Column captions for btypeid and etypeid are replaced with this selector's own
            // wording, and filtering is turned off for the bill grid.
            ndxGrid.ClearReplaceBaseInfoCaption();
            ndxGrid.AddReplaceBaseInfoCaption("btypeid", "单位", "供应商");
            ndxGrid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            ndxGrid.AllowFilter = false;
            timer.Tick += timer_Tick;
            ndxGrid.MouseWheel += ndxGrid_MouseWheel;
            // Unlike the sale-order selector, Initialize loads no details; selectedList simply
            // starts empty.
            selectedList.Clear();
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,制单人", "btypeid,etypeid,dtypeid,mtypeid", false);
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.detailGrid, "送检数量,行摘要", "ptypeid", false);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The handler is re-attached only here, detached first so that it is attached once
            // even when the wheel handler did not detach it.
            timer.Stop();
            ndxGrid.SelectionChanged -= DoSelectionChanged;
            ndxGrid.SelectionChanged += DoSelectionChanged;
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A running timer means an earlier notch of the same scroll, so it is stopped and the
            // selection handler detached before the wait restarts.
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
                ndxGrid.SelectionChanged -= DoSelectionChanged;
            }
            timer.Start();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isSelectAll"></param>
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
                // Builds ",12,15" for checked vchcodes 12 and 15; the leading comma is removed
                // below, giving "12,15".
                vchCodeList = string.Format("{0},{1}", vchCodeList, record.GetValue<int>("vchcode", 0));
            }
            // With nothing checked, the method ends here, after clearing selectedList unless this
            // is a select-all call.
            if (vchCodeList == string.Empty)//谅没有勾选不往下走
            {
                return;
            }
            vchCodeList = vchCodeList.Remove(0, 1);
            IHashObject key = new HashObject {{"vchcodelist", vchCodeList}};
            detailList = Service.GetDetail(key);
            AddToDictionary(isSelectAll,detailList);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.GetBillCheckQueryCond();
        }

        protected override bool AddSelectRecords()
        {
            // At least one bill must be checked before anything is collected.
            UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");
            bool resBool = false;
            // The three field lists persist between confirmations, so they are emptied before each
            // collection.
            detailList.Clear() ;
            dlyOrderList.Clear();
            bTypeList.Clear();
            IList orderList = new ArrayList();
            IList selList = Form.ndxGrid.SelectedItems;
            for (int i = 0; i < selList.Count; i++)
            {
                IHashObject selRecord = selList[i] as HashObject;
                int vchcode1 = selRecord.GetValue<int>("vchcode");
                // A bill is skipped when its vchcode is not positive or selectedList has no list
                // for it. Only bills with at least one chosen line add their vchcode and btypeid,
                // which keeps those two lists aligned.
                if (vchcode1 <= 0)
                {
                    continue;
                }
                if (!selectedList.TryGetValue(vchcode1, out orderList))
                {
                    continue;
                }
                if (orderList == null)
                {
                    continue;
                }
                if (orderList.Count > 0)
                {
                    detailList.Add(vchcode1);//主表vchcode
                    bTypeList.Add(selRecord.GetValue<string>("btypeid"));//往来单位ID
                }
                // Every chosen line of each bill is added, in selection order.
                for (int t = 0; t < orderList.Count; t++)
                {
                    dlyOrderList.Add(orderList[t]);//订单行
                }
            }
            // Comparing neighbours is enough to prove that all btypeid values are equal. For
            // ["7","7","9"] the second comparison differs, so resBool becomes true and CheckError
            // rejects the mix. With zero or one entry the loop does not run and no error is
            // raised.
            for (int i = 0; i < bTypeList.Count-1; i++)
            {
                if (bTypeList[i].ToString() != bTypeList[i + 1].ToString())
                {
                    resBool = true;
                    break;
                }
            }
            UIUtils.CheckError(resBool, "请选择与同一供应商关联的单据。");
            // The three lists are converted by GetList and returned under VchCode, SelectList and
            // BtypeList.
            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            retRecords["BtypeList"] = GetList(bTypeList);
            return true;
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            // A missing row yields vchcode 0, so the parameter is always set.
            IHashObject rowData = ndxGrid.GetRowData(rowIndex);
            if (rowData == null)
            {
                param["vchcode"] = 0;
            }
            else
            {
                param["vchcode"] = rowData.GetValue<int>("vchcode"); 
            }
            return param;
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // After the pager reloads, selectedList and every check are cleared so nothing carries
            // over from the previous query. An empty result queries details with vchcode 0;
            // otherwise the detail grid is rebuilt from selectedList.
            ndxGrid.Dispatcher.BeginInvoke(
                () =>
                ndxGrid.Pager.Refresh(param, () =>
                {
                    selectedList.Clear();
                    ndxGrid.DeselectAll();
                    IniReturnList(false);
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        IHashObject param1 = new HashObject();
                        param1["vchcode"] = 0;
                        RefreshDetailGridData(param1);
                    }
                    else
                    {
                        RefreshDetailByDic();
                    }
                }));
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (ndxGrid.SelectedRowData == null)
            {
                return;
            }
            // timer_Tick performs the refresh once scrolling stops.
            if (isMouseWheel)
            {
                return;
            }
            RefreshDetailByDic();
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // Without an event, the currently selected row is used.
            int index = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(index);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue("vchtype", 0);
            // vchtype 3 gives ConfigID 31 for ndxGrid and 32 for detailGrid; a missing vchtype
            // gives 1 and 2.
            Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }

        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            // Changes in the detail check column are ignored when no bill row is current.
            if (ndxGrid.SelectedRowData == null)
            {
                return;
            }
            RefreshSelDlyOrder(ndxGrid.SelectedRowData);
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
            // Checks again each row whose vchcode has a non-empty list in selectedList, so chosen
            // bills stay checked after sorting; other rows keep their current state.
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
            // Detail checks are restored by the base class's SetDetailCheck.
            SetDetailCheck();
        }
        #endregion GridSelectChange
    }

}
