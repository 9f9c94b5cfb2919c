/*
 * Runs an order-selection dialog: the user picks orders in the upper grid (ndxGrid), sees their
 * detail rows in the lower grid (detailGrid), and confirms to return the chosen details. Chosen
 * detail rows are kept in selectedList, keyed by each order's vchcode. IniReturnList fills
 * selectedList from Service.GetDetail, and AddSelectRecords flattens it into retRecords.
 * Mouse-wheel scrolling is debounced: the wheel handler detaches DoSelectionChanged and restarts a
 * 200 ms timer, and the tick reattaches it and refreshes the details once. Members used here but
 * not declared, such as Form, Service, PageParams, ndxGrid, selectedList, retRecords, billVchType
 * and sourceVchtype, come from BaseBillSelectorAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using ClientCommonLibrary;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using System.Windows.Threading;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Primitives;
using CommonClient.Common;
using System.Windows.Input;
using CommonServer.Bills.BillByVchTypeSelecor;
using System.Windows;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class JxcOrderBillAction : BaseBillSelectorAction<JxcOrderBillForm, JxcOrderBillServiceProxy>
    {
        //单据类型(050340-采购订单 050640-销售订单 050840-委托采购合同 051040-委托销售合同)
        public int isBuySaleVchType = 0;
        //处理类型
        public ResultType resultType = ResultType.All;
        /// <summary>
        /// Debounce timer for wheel scrolling; timer_Tick stops it, so it fires once per burst of
        /// wheel events.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// Rebuilt on every AddSelectRecords: the vchcodes of chosen orders that have at least one
        /// stored detail row, in grid order.
        /// </summary>
        public IList detailList = new ArrayList();
        /// <summary>
        /// Rebuilt on every AddSelectRecords: every stored detail row of the chosen orders,
        /// appended order by order.
        /// </summary>
        public IList dlyOrderList = new ArrayList();
        /// <summary>
        /// Parallel to detailList: entry k is the btypeid of the order whose vchcode is
        /// detailList[k].
        /// </summary>
        public IList bTypeList = new ArrayList();
        public bool isRefresh = false;
        /// <summary>
        /// True from a wheel event until the next tick; DoSelectionChanged skips the detail refresh
        /// while it is set.
        /// </summary>
        public bool isMouseWheel = false;
        public bool billRoleLoad = false;
        public JxcOrderBillAction(JxcOrderBillForm form)
            : base(form)
        {
        }

        public JxcOrderBillAction()
        {

        }

        protected override JxcOrderBillForm CreateForm()
        {
            // The form is built from its layout file rather than from a constructor.
            return GamlReader.LoadForm<JxcOrderBillForm>("Bills/BillByVchTypeSelecor/JxcOrderBill.gaml");
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //是否销售类型
            isBuySaleVchType = PageParams.GetValue<int>("isbuysalevchtype", 0);
            // Each Initialize call adds one more handler, so the timer and wheel hooks assume a
            // single initialization.
            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);
            //处理类型
            resultType = PageParams.GetValue<ResultType>("resulttype", ResultType.All);
            // The dialog starts with no remembered detail selections.
            selectedList.Clear();
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,经办人,制单人,摘要", "btypeid,ktypeid,mtypeid", false);
            //采购订单拉单明细     
            if ((int.Parse(billVchType) == (int)VchType.BuyOrderBill && int.Parse(sourceVchtype) == (int)VchType.BuyPO))
            {
                ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.detailGrid, "订单编号,订货数量,已到货数量,未到货数量,送检数量,已检数量,拒收数量,交货日期,行摘要,对方编码", "ptypeid", false);
            }
            else if ((int.Parse(billVchType) == (int)VchType.BuyOrderBill && int.Parse(sourceVchtype) == (int)VchType.RealConFirmEntrustPurchase))
            {
                ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.detailGrid, "订单编号,订货数量,已到货数量,未到货数量,交货日期,行摘要,对方编码", "ptypeid", false);
            }
            else if ((int.Parse(billVchType) == (int)VchType.BuyOrderBill && int.Parse(sourceVchtype) == (int)VchType.BuyAccept))
            {
                ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.detailGrid, "订单编号,订货数量,已到货数量,未到货数量,交货日期,行摘要,对方编码", "ptypeid", false);
            }
            else if ((int.Parse(billVchType) == (int)VchType.SaleOrderBill
                && ((int.Parse(sourceVchtype) == 0)
                || (int.Parse(sourceVchtype) == (int)VchType.SaleCommissionSO)
                || (int.Parse(sourceVchtype) == (int)VchType.SaleExportCommissionSO))))
            {
                ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.detailGrid, "订单编号,订货数量,已发货数量,未发货数量,交货日期,行摘要,对方编码", "ptypeid", false);
            }
            // FromVchtype is the page's own vchtype and ToVchtype is its sourcevchtype, both read
            // from PageParams.
            IHashObject selectCustomcolumnsParams = SelectBillCommon.InitSelectBillCustomColumnsParams();
            selectCustomcolumnsParams["FromVchtype"] = PageParams.GetValue<int>("vchtype");
            selectCustomcolumnsParams["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");
            //添加自定义表头
            SelectBillCommon.AddUserDefineColumnByVchtype(Form.ndxGrid, selectCustomcolumnsParams);
            // User-defined columns go on the order grid, and freedom columns go on the detail
            // grid.
            SelectBillCommon.AddFreedomColumnByVchtype(Form.detailGrid, selectCustomcolumnsParams);
        }

        /// <summary>
        /// 定时器(避免连续快速点击单据列表的列表项)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick one-shot. The handler detached by the wheel handler is
            // restored, and the details are then refreshed once for whichever row the scroll ended
            // on.
            timer.Stop();
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        /// <summary>
        /// 列表鼠标滚轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            // The handler is detached only when no tick is pending, so SelectionChanged is never
            // removed twice. Each new wheel event restarts the 200 ms wait.
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            else
            {
                ndxGrid.SelectionChanged -= DoSelectionChanged;
            }
            timer.Start();
        }

        /// <summary>
        /// 取归并List
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            // With isSelectAll false the new selection replaces the old; with true the fetched
            // details are added to the existing ones.
            if (!isSelectAll)
                selectedList.Clear();
            IList retrecords = new ArrayList();
            IList retrows = ndxGrid.SelectedItems;
            string vchcode="";
            // Builds a comma-led list, for example selected vchcodes 5 and 9 give ",5,9". A row
            // without vchcode contributes 0.
            foreach (IHashObject row in retrows)
            {
                vchcode = string.Format("{0},{1}", vchcode, row.GetValue<int>("vchcode", 0));
            }
            // With no selected rows nothing is fetched, but when isSelectAll is false selectedList
            // has already been cleared.
            if (vchcode == string.Empty)
                return;
            // 去掉第一个逗号
            vchcode = vchcode.Remove(0, 1);
            IHashObject param = new HashObject();
            param["vchcodelist"] = vchcode;
            // This local detailList hides the field of the same name, so the field is untouched
            // here.
            IList detailList=Service.GetDetail(param);
            AddToDictionary(isSelectAll, detailList);
        }



        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="queryCondition"></param>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            isRefresh = true;
            ClientCommonLibrary.Common.Condition condition;
            //销售单据
            if (sourceVchtype == "0")
                condition = queryCondition.SaleBookSelect();
            else if (sourceVchtype == ((int)VchType.SaleCommissionSO).ToString())
                condition = queryCondition.CondCommisionSelectSaleOrder(PageParams.GetValue<TBillState>("BillModifyState"));
            else if (billVchType == ((int)VchType.BuyOrderBill).ToString())
                condition = condition = queryCondition.CondDateBuyRanges();
            else
                condition = queryCondition.CondDateSaleRanges();
            return condition;
        }

        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            // Only for source type "30" is the condition label extended with the unit, department
            // and handler names held in PageParams.
            if (sourceVchtype == "30")
            {
                lblCondition.Text = basicParams.QueryParamStr + GetQueryStr("往来单位", "BFullName") + GetQueryStr("部    门", "DFullName") + GetQueryStr("经 办 人", "EFullName");
            }
        }

        /// <summary>
        /// Returns two spaces, the caption, a colon and the value when the field is non-empty, else
        /// "". For example, DFullName "Sales" gives "  部    门:Sales".
        /// </summary>
        private string GetQueryStr(string showName, string dataField)
        {
            IHashObject dataSource = Form.PageParams;
            if (dataSource.GetValue<string>(dataField, "") != "") return "  " + showName + ":" + dataSource.GetValue<string>(dataField);
            else return "";
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["isbuysalevchtype"] = isBuySaleVchType;
            param["resulttype"] = resultType;
            // Copies the row's single vchcode into vchcodelist, the same key IniReturnList sends
            // with a comma-separated list.
            param["vchcodelist"] = param.GetValue<string>("vchcode");
            param["PTypeId"] = base.PageParams.GetValue<string>("PTypeId", "");
            return param;
        }

        protected override void AfterQueryConditonClick()
        {
            // Purchase orders take the unit filter from STypeId and all others from CTypeId. It is
            // set before base.AfterQueryConditonClick so the base step sees it.
            if (billVchType == ((int)VchType.BuyOrderBill).ToString())
                base.PageParams["BTypeId"] = base.PageParams.GetValue<string>("STypeId", "");
            else
                base.PageParams["BTypeId"] = base.PageParams.GetValue<string>("CTypeId", "");
            base.AfterQueryConditonClick();
        }

        /// <summary>
        /// 返回选中数据
        /// </summary>
        /// <returns></returns>
        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();
            // The no-selection check runs before any list is rebuilt.
            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");
            bool bCheckError = false;
            detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            IList dtlRecord = new ArrayList();
            IList eachOrder = Form.ndxGrid.SelectedItems;
            for (int i = 0; i < eachOrder.Count; i++)
            {
                HashObject head = eachOrder[i] as HashObject;
                int vchcode = head.GetValue<int>("vchcode");
                string btypeid = head.GetValue<string>("btypeid");
                // Rows with a vchcode of 0 or less are skipped entirely.
                if (vchcode <= 0)
                {
                    continue;
                }
                // Orders with no stored list are left out. Orders with an empty list add no detail
                // rows and are also left out of detailList and bTypeList, so those two lists stay
                // parallel.
                if (selectedList.TryGetValue(vchcode, out dtlRecord) && dtlRecord != null)
                {
                    if (dtlRecord.Count > 0)
                    {
                        detailList.Add(vchcode);
                        bTypeList.Add(btypeid);
                    }
                    for (int j = 0; j < dtlRecord.Count; j++)
                    {
                        dlyOrderList.Add(dtlRecord[j]);
                    }
                }
            }
            // Comparing neighbours is enough to detect any mismatch: [A, A, B] sets the flag at k
            // = 1. With zero or one entry the loop does not run, and the flag stays false.
            for (int k = 0; k < bTypeList.Count - 1; k++)
            {
                if (bTypeList[k].ToString() != bTypeList[k + 1].ToString())
                {
                    bCheckError = true;
                    break;
                }
            }
            // Only source codes 34, 146 and 161 (same supplier) and 11 and 25 (same customer) are
            // checked; any other source accepts orders from mixed units.
            switch (sourceVchtype)
            {
                case "34"://采购委托
                case "146"://采购收货委托
                case "161"://采购验货委托
                    UIUtils.CheckError(bCheckError, "请选择与同一供应商关联的单据。");
                    break;
                case "11"://销售发货委托
                    UIUtils.CheckError(bCheckError, "请选择与同一客户关联的单据。");
                    break;
                case "25"://销售实发委托
                    UIUtils.CheckError(bCheckError, "请选择与同一客户关联的单据。");
                    break;
                default:
                    break;
            }
            // VchCode and BtypeList stay index-aligned; SelectList holds the flattened detail
            // rows.
            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            retRecords["BtypeList"] = GetList(bTypeList);
            return true;
        }

        /// <summary>
        /// 刷新单据列表
        /// </summary>
        /// <param name="param"></param>
        protected override void RefreshNdxGridData(IHashObject param)
        {
            // The refresh is queued on the grid's dispatcher, and the inner callback runs after
            // the pager has reloaded.
            ndxGrid.Dispatcher.BeginInvoke(() =>
            {
                ndxGrid.Pager.Refresh(param, () =>
                {
                    selectedList.Clear();
                    ndxGrid.DeselectAll();
                    // Nothing is selected after DeselectAll, so this call only clears selectedList
                    // and returns early.
                    IniReturnList(false);
                    //刷新明细表
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        IHashObject dtlParam = new HashObject();
                        dtlParam["vchcodelist"] = 0;
                        RefreshDetailGridData(dtlParam);
                    }
                    else
                        RefreshDetailByDic();
                });
            });

        }
        /// <summary>
        /// 单据支持列表选择变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Ignores events with no selected row, and events that arrive during a wheel burst;
            // timer_Tick does the refresh afterwards.
            if (ndxGrid.SelectedRowData == null) return;
            //快速滚动鼠标，不刷新明细表。
            if (isMouseWheel) 
                return;
            RefreshDetailByDic();
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // A null event argument falls back to the grid's currently selected row.
            int rowIndex = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(rowIndex);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchType = PageParams.GetValue<int>("vchtype", 0);
            int sourceType = PageParams.GetValue<int>("sourcevchtype", 0);
            // Each grid gets a distinct ID per vchtype and source pair. For example, vchtype 6 and
            // source 34 give 6035 for the order grid and 6036 for the detail grid.
            Form.ndxGrid.ConfigID = vchType * 1000 + sourceType + 1;
            Form.detailGrid.ConfigID = vchType * 1000 + sourceType + 2;
        }

        /// <summary>
        /// 明细表选中change事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (ndxGrid.SelectedRowData == null) return;
            RefreshSelDlyOrder(ndxGrid.SelectedRowData);
        }

        public override void SortDataBind(object sender, EventArgs e)
        {
            // Sorting reorders rows, so every row whose vchcode still has stored detail rows is
            // marked selected again. Nothing happens if no row is selected.
            if (ndxGrid.SelectedRowData == null) return;
            int vchcode = 0;
            IList records = new ArrayList();
            for (int i = 0; i < ndxGrid.RecordCount; i++)
            {
                vchcode = ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out records) && records.Count > 0)
                    ndxGrid.SetRowSelected(i, true);
            }
        }

        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            // Re-applies the detail check marks after the detail grid is sorted.
            SetDetailCheck();
        }

        protected override bool MatchQueryCond(IHashObject rowData)
        {
            // The base filter must pass before the delivery date is tested.
            bool baseMatches = base.MatchQueryCond(rowData);
            if (!baseMatches) return false;
            string dateFilter = base.PageParams.GetValue<string>("DeliveryDate", "");
            // A row passes when no DeliveryDate filter is set, when the row has no todate, or when
            // its todate is on or before the filter date. DateTime.Parse throws on text it cannot
            // read.
            bool dateMatches = string.IsNullOrEmpty(dateFilter) ||string.IsNullOrEmpty(rowData.GetValue<string>("todate", "")) || DateTime.Parse(dateFilter) >= DateTime.Parse(rowData.GetValue<string>("todate", ""));
            return baseMatches && dateMatches;
        }

        internal void DochkAdditionalClick(object sender, EventArgs e)
        {
            // The checkbox state is saved through the service under the page's sourcevchtype.
            base.Service.SaveSelectBillAdditional(base.PageParams.GetValue<int>("sourcevchtype", 0), this.Form.chkAdditional.IsChecked);
        }
    }

}
