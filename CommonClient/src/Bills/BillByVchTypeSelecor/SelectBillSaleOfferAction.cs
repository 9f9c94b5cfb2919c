/*
 * Runs a multi-select dialog for picking sale offer bills. The upper grid lists bills, the lower
 * grid lists their detail lines, and selectedList maps each bill's vchcode to the detail rows
 * picked for it. Checking bills loads their details from the service into that map. Confirming
 * collects vchcodes, detail rows and customer ids into retRecords and rejects bills of different
 * customers. Wheel scrolling detaches the selection-change refresh and a 200 ms timer restores it,
 * so a fast scroll reloads details once rather than for every row passed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Galbenia.Windows.Common;
using System.Collections;
using ClientCommonLibrary.Common;
using CommonServer.Report.Proxy;
using System.Windows.Threading;
using System.Windows.Input;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class SelectBillSaleOfferAction : BaseBillSelectorAction<SelectBillSaleOfferForm, SelectBillSaleOfferServiceProxy>
    {
        public SelectBillSaleOfferAction(SelectBillSaleOfferForm form)
            : base(form)
        {
        }

        public SelectBillSaleOfferAction()
        {
        }

        /// <summary>
        /// 创建Form
        /// </summary>
        /// <returns></returns>
        protected override SelectBillSaleOfferForm CreateForm()
        {
            return GamlReader.LoadForm<SelectBillSaleOfferForm>(
                "Bills/BillByVchTypeSelecor/SelectBillSaleOffer.gaml");
        }

        /// <summary>
        /// Each wheel event restarts this timer, so it ticks only 200 ms after the last wheel event
        /// of a burst.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };//网格切换延时控制器

        /// <summary>
        /// 明细数据列表
        /// </summary>
        public IList detailList = new ArrayList();

        /// <summary>
        /// 订单数据列表
        /// </summary>
        public IList dlyOrderList = new ArrayList();

        /// <summary>
        /// 业务类型
        /// </summary>
        public IList bTypeList = new ArrayList();

        /// <summary>
        /// 是否主动刷新数据标识
        /// </summary>
        public Boolean isRefresh = false;

        /// <summary>
        /// 是否滚轮滚动
        /// </summary>
        public Boolean isMouseWheel = false;
        #region Overridden Methods
        public override void Initialize()
        {
            base.Initialize();
            #region 帐单网格列设置
            Form.ndxGrid.ClearReplaceBaseInfoCaption();
            Form.ndxGrid.AddReplaceBaseInfoCaption("etypeid","职员","经办人");
            
            Form.ndxGrid.AllowFilter = false;
            #endregion
            #region 网格显示延时启动
            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);
            selectedList.Clear();
            #endregion
            #region 调整网格列顺序
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,截止日期,摘要", "bctypeid,dtypeid,etypeid,mtypeid", false);

            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.detailGrid, "数量,金额,已订货数量,未订货数量,行摘要", "ptypeid", false);
            #endregion
            //参数
            IHashObject param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            // FromVchtype takes the vchtype page parameter and ToVchtype the sourcevchtype
            // parameter. User-defined columns go on the bill grid and freedom columns on the
            // detail grid.
            param["FromVchtype"] = PageParams.GetValue<int>("vchtype");
            param["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");
            //增加自定义列、FreedomColumn追加替换已有FreedomColumn列
            SelectBillCommon.AddUserDefineColumnByVchtype(Form.ndxGrid, param);
            SelectBillCommon.AddFreedomColumnByVchtype(Form.detailGrid, param);
        }

        //修改如论滚轮滚动20次还是一次都要求全部保持滚动及时刷新网格的问题
        private void timer_Tick(object sender, EventArgs e)
        {
            // The order matters. Stopping makes the timer tick once per burst, and reattaching the
            // handler restores the subscription removed in the wheel handler. Then the details of
            // the row reached are loaded, and only after that is the wheel flag cleared.
            timer.Stop();
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        private void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            ndxGrid.SelectionChanged -= DoSelectionChanged;
            // Removing a handler that is already gone is a no-op in C#, so a burst of wheel events
            // detaches it only once. Stop then Start restarts the full 200 ms countdown.
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            timer.Start();
        }

        #region 获取明细信息
        /// <summary>
        /// Unless isSelectAll is true, earlier picks are discarded. Every checked vchcode is then
        /// sent in one service call, and the returned details are merged into selectedList by
        /// AddToDictionary.
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            //复选框默认全选时，明细信息为当前记录集的明细信息
            if (!isSelectAll)
                selectedList.Clear();
            IList selectedItems = Form.ndxGrid.SelectedItems;
            string vchCodeList = "";
            foreach (IHashObject item in selectedItems)
            {
                // Each pass prepends a comma, e.g. vchcodes 12 and 15 build ",12,15", which the
                // Remove below turns into "12,15". A row without a vchcode contributes 0.
                vchCodeList = string.Format("{0},{1}", vchCodeList, item.GetValue<int>("vchcode", 0));
            }
            // With no checked rows the method returns without a service call, though selectedList
            // may already have been cleared.
            if (vchCodeList == string.Empty)
                return;
            vchCodeList = vchCodeList.Remove(0, 1);
            IHashObject para = new HashObject();
            para["vchcodelist"] = vchCodeList;
            IList details = Service.GetDetail(para);
            AddToDictionary(isSelectAll, details);
        }
        #endregion
        #region 导航条按钮过滤
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondSaleOrderSelectSaleOffer();
        }
        #endregion
        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();
            UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");
            this.detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            // This local shadows the detailList field, which is reached as this.detailList. The
            // local only receives each bill's picks from TryGetValue.
            IList detailList = new ArrayList();
            IList selectedItems = Form.ndxGrid.SelectedItems;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                HashObject vchdata = selectedItems[i] as HashObject;
                int vchcode = vchdata.GetValue<int>("vchcode");
                if (vchcode <= 0)
                    continue;
                if (selectedList.TryGetValue(vchcode, out detailList))
                {
                    if (detailList == null)
                        continue;
                    // Only bills with at least one picked detail row add their vchcode and
                    // customer id. Bills without a positive vchcode, or with no entry or a null
                    // entry in selectedList, add nothing.
                    if (detailList.Count > 0)
                    {
                        this.detailList.Add(vchcode);
                        bTypeList.Add(vchdata.GetValue<string>("bctypeid"));
                    }
                    for (int j = 0; j < detailList.Count; j++)
                    {
                        dlyOrderList.Add(detailList[j]);
                    }
                }
            }
            // Comparing neighbours is enough, because equal adjacent pairs mean all ids match. For
            // example, A, A, B fails at the second pair, and one or zero bills skip the loop.
            for (int i = 0; i < bTypeList.Count - 1; i++)
            {
                UIUtils.CheckError(bTypeList[i].ToString() != bTypeList[(i + 1)].ToString(), "请选择与同一客户关联的单据。");
            }
            retRecords["VchCode"] = GetList(this.detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            retRecords["BtypeList"] = GetList(bTypeList);
            return true;
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["vchtype"] = PageParams.GetValue<int>("vchtype");
            return param;
        }

        protected override void RefreshNdxGridData(IHashObject param)
        {
            // The refresh is queued on the grid's dispatcher. The callback handed to Pager.Refresh
            // discards all picks and checks, then reloads details.
            ndxGrid.Dispatcher.BeginInvoke(() =>
            {
                ndxGrid.Pager.Refresh(param, () =>
                {
                    selectedList.Clear();
                    ndxGrid.DeselectAll();
                    IniReturnList(false);
                    // With no highlighted row and no records, the detail grid is queried with
                    // vchcode 0; otherwise it is rebuilt from selectedList.
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        IHashObject paras = new HashObject();
                        paras["vchcode"] = 0;
                        RefreshDetailGridData(paras);
                    }
                    else
                        RefreshDetailByDic();
                });
            });
        }
        #endregion
        #region Other private methods
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Nothing is reloaded while wheel scrolling, because the timer tick does that reload
            // once scrolling pauses.
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            //如果是滚轮滚动，则不进行网格切换刷新
            if (isMouseWheel)
                return;
            RefreshDetailByDic();
        }

        /// <summary>
        /// 选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            int nRowIndex = e != null ? e.RowIndex : ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(nRowIndex);
        }


        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            // Both grids derive their configuration ids from vchtype, e.g. vchtype 7 gives 71 for
            // the bill grid and 72 for the detail grid.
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
            // After a re-sort, each row whose bill has at least one picked detail row in
            // selectedList is checked again at its new index. Nothing happens while no row is
            // highlighted.
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            int vchcode = 0;
            IList detailList = new ArrayList();
            for (int i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                vchcode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out detailList))
                    if (detailList.Count > 0)
                        Form.ndxGrid.SetRowSelected(i, true);
            }
        }
        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }
    }
}
