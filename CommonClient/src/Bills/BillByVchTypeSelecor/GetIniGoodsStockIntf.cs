/*
 * Lets the user pick opening stock balance bills (bill type 201) and passes the picked rows to a
 * caller-supplied handler. GetIniGoodsStock shows a query form, and on its Ok event opens the
 * GetIniGoodsStockAction picker in multi-result mode, using the query's page params. The picker
 * keeps selectedList, keyed by vchcode, filled by one Service.GetDetail call for the header rows
 * ticked in ndxGrid. On confirm, AddSelectRecords turns selectedList into retRecords. A 200 ms
 * timer holds back detail refreshes while the header grid is being scrolled with the mouse wheel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using CommonClient.CommonBox;
using CommonClient.Common;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 库存期初结存单选择
    /// </summary>
    public class GetIniGoodsStockIntf
    {
       public BillSelectedEventHandler AfterSelected;
        /// <summary>
        /// Everything after the query form runs inside its Ok handler, so no picker opens unless Ok
        /// is raised. The caller's AfterSelected receives the HashObject that the picker's
        /// OnSelected event carries.
        /// </summary>
        public static void GetIniGoodsStock(TBasicParams baseParam,BillSelectedEventHandler AfterSelected)
        {
            CommonClient.Common.ReportQueryCondition queryCondition;
            queryCondition = new CommonClient.Common.ReportQueryCondition(baseParam);
            var queryform = new BaseQueryFormAction(queryCondition.CondIniGoodsStockRanges());
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sen, ee) =>
            {
                // The picker reads vchtype in DoLoading to choose grid configs (201 gives 2011 and
                // 2012). It reads resulttype in Initialize, where it would otherwise fall back to
                // rtSingle.
                queryform.Form.PageParams["vchtype"] = 201;
                queryform.Form.PageParams["resulttype"] = ResultType.rtMuit;
                GetIniGoodsStockAction action = new GetIniGoodsStockAction();
                action.PageParams = queryform.Form.PageParams;
                action.Form.ShowModal();
                action.OnSelected +=delegate(Carpa.Collections.HashObject result) {
                    AfterSelected(result);
                };
            };
        }
    }

    /// <summary>
    /// 库存期初结存单挑选窗体
    /// </summary>
    public class GetIniGoodsStockAction : BaseBillSelectorAction<GetIniGoodsStockForm, GetIniGoodsStockServiceProxy>
    {
        /// <summary>
        /// Each wheel event restarts the 200 ms wait, so the detail grid is rebuilt once after
        /// scrolling pauses instead of for every row the wheel passes.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// Output buffers that AddSelectRecords clears and refills on each confirm. detailList
        /// holds vchcodes with at least one picked detail row, dlyOrderList holds every picked
        /// detail row, and bTypeList holds the btypeid for each entry of detailList, in the same
        /// order.
        /// </summary>
        public IList detailList = new ArrayList();
        public IList dlyOrderList = new ArrayList();
        public IList bTypeList = new ArrayList();
        /// <summary>
        /// isRefresh is set by GetQueryCondition. isMouseWheel stays true from the first wheel
        /// event until the timer ticks, and while it is true DoSelectionChanged does nothing.
        /// </summary>
        public bool isRefresh = false;
        public bool isMouseWheel = false;

        /// <summary>
        /// Read from page params in Initialize and added to every detail request by GetParam.
        /// </summary>
        public ResultType resultType;//单据返回形式
        public bool billRoleLoad;
        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            timer.Tick += new EventHandler(timer_Tick);
            this.ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);

            // The launcher in this file sets rtMuit; any other opener that leaves resulttype out
            // gets rtSingle.
            resultType = PageParams.GetValue<ResultType>("resulttype", ResultType.rtSingle);            
            // With the header selection cleared, IniReturnList(false) below only empties
            // selectedList and returns before any service call, because no ticked rows build an
            // empty vchcode string.
            this.Form.ndxGrid.DeselectAll();

            //设置默认模板            
            IniReturnList(false);           
             CommonFunc.SetGridDefaultColumns(this.Form.detailGrid, "库存期初结存单编号,数量,已选数量,未选数量,行摘要","ptypeid",false);
        }        

        void timer_Tick(object sender, EventArgs e)
        {
            // Stop makes each tick one-shot. The handler is re-attached, the details are refreshed
            // once for the row the wheel left current, and then the flag is cleared so ordinary
            // selection changes refresh again.
            timer.Stop();
            this.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            this.ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;
        }

        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The flag is raised first, so any SelectionChanged fired by this scroll step returns
            // early in DoSelectionChanged.
            isMouseWheel = true;
            // timer_Tick detaches before it attaches, so the handler stays attached once;
            // removing a delegate that isn't attached has no effect.
            if (timer.IsEnabled)
            {
                timer.Stop();
                this.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }
            // A tick arrives only after 200 ms with no further wheel event, since every event
            // restarts the timer.
            timer.Start();
        }

        /// <summary>
        /// Loads detail data for all ticked header rows in a single service call. With isSelectAll
        /// false, the previous selectedList is cleared first; with true, it is kept, and the flag
        /// is passed on to AddToDictionary.
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            if (!isSelectAll)
                selectedList.Clear();

            IList value = new ArrayList();
            IList list = this.Form.ndxGrid.SelectedItems;
            string cmList = "";

            foreach (IHashObject item in list)
            {
                // Each row adds a leading comma, so vchcodes 5 and 9 build ",5,9". A row without a
                // vchcode contributes 0.
                cmList = string.Format("{0},{1}", cmList, item.GetValue<int>("vchcode", 0));
            }

            // No ticked rows leaves the string empty, and nothing is requested.
            if (cmList == string.Empty) return;
            	
            // Drops the leading comma, so ",5,9" becomes "5,9", the form sent as vchcodelist.
            cmList = cmList.Remove(0, 1);

            IHashObject hashobj = new HashObject();
            hashobj["vchcodelist"] = cmList;

            IList lstValue = Service.GetDetail(hashobj);
            AddToDictionary(isSelectAll,lstValue);
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // Flags that a new query was issued and reuses the same range condition the launcher's
            // query form was built from.
            isRefresh = true;
            return queryCondition.CondIniGoodsStockRanges();
        }

        protected override void SetBasicParams()
        {
            base.SetBasicParams();
        }

        /// <summary>
        /// Returns two spaces, the label, a colon and the page-param value (label Name with value
        /// abc gives "  Name:abc"). Returns an empty string when the param is missing or empty.
        /// </summary>
        string GetQueryStr(string showName, string dataField)
        {
            IHashObject queryParams = this.Form.PageParams;
            string result = string.Empty;

            if (queryParams.GetValue<string>(dataField, "") != "")
                result = "  " + showName + ":" + queryParams.GetValue<string>(dataField);
            else
                result = "";

            return result;
        }

        /// <summary>
        /// Copies the row's single vchcode into vchcodelist, so a one-row detail request uses the
        /// same key that IniReturnList fills with a comma list.
        /// </summary>
        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["resulttype"] = this.resultType;
            param["vchcodelist"] = param.GetValue<string>("vchcode");
            return param;
        }

        /// <summary>
        /// 添加用户选择数据
        /// </summary>
        protected override bool AddSelectRecords()
        {
            // Confirming with no ticked header row fails here with the message.
            UIUtils.CheckError(this.Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");

            bool listCheck = false;
            detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            IList dict = new ArrayList();
            IList list = this.Form.ndxGrid.SelectedItems;

            for (int i = 0; i < list.Count; i++)
            {
                // Rows with vchcode 0 or below are skipped, as are rows with no entry or a null
                // entry in selectedList.
                IHashObject item = list[i] as HashObject;
                int key = item.GetValue<int>("vchcode");
                if (key <= 0) continue;

                if (selectedList.TryGetValue(key, out dict))
                {
                    if (dict == null) continue;
                    // Only a vchcode with at least one picked detail row is returned, together
                    // with its btypeid, which keeps detailList and bTypeList the same length and
                    // order.
                    if (dict.Count > 0)
                    {
                        detailList.Add(key);
                        bTypeList.Add(item.GetValue<string>("btypeid"));
                    }

                    for (int j = 0; j < dict.Count; j++)
                    {
                        dlyOrderList.Add(dict[j]);
                    }
                }
            }

            // Compares neighbours only, because all entries are equal exactly when every adjacent
            // pair matches. For example, A,A,B fails at the second pair. With zero or one entry
            // the loop never runs and the check passes.
            for (int i = 0; i < bTypeList.Count - 1; i++)
            {
                if (bTypeList[i].ToString() != bTypeList[i + 1].ToString())
                {
                    listCheck = true;
                    break;
                }
            }
            
            // Mixed btypeid values are refused with a message asking for bills linked to a single
            // supplier. Only when the check passes are the three lists stored in retRecords under
            // VchCode, SelectList and BtypeList.
            UIUtils.CheckError(listCheck, "请选择与同一供应商关联的单据。");

            //添加进返回参数组中
            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            retRecords["BtypeList"] = GetList(bTypeList);
            return true;
        }

        /// <summary>
        /// Queued on the grid's dispatcher. After the pager reloads, all earlier picks and ticks
        /// are dropped and selectedList is rebuilt from whatever the grid then has selected.
        /// </summary>
        protected override void RefreshNdxGridData(IHashObject param)
        {
            this.ndxGrid.Dispatcher.BeginInvoke(
                delegate()
                {
                    //列表数据分页刷新
                    ndxGrid.Pager.Refresh(param, delegate
                    {

                        this.selectedList.Clear();
                        this.ndxGrid.DeselectAll();

                        IniReturnList(false);

                        // When the reloaded page has no rows and no current row, the detail grid
                        // is refreshed with a vchcodelist of 0 instead of from selectedList.
                        if (this.ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                        {
                            IHashObject item = new HashObject();
                            item["vchcodelist"] = 0;
                            RefreshDetailGridData(item);
                        }else
                            RefreshDetailByDic();
                    });
                });
        }

        /// <summary>
        /// Does nothing while no row is current or while a wheel scroll is pending; timer_Tick
        /// performs the refresh once scrolling pauses.
        /// </summary>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (this.ndxGrid.SelectedRowData == null)
                return;

            if (isMouseWheel) return;

            RefreshDetailByDic();
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // A null argument means the call did not come from a column edit, so the current row
            // index is used instead.
            int rowIndex = e != null ? e.RowIndex : this.ndxGrid.SelectedRowIndex;

            //刷新明细数据
            RefreshDetailByPtype(rowIndex);
        }
        
        /// <summary>
        /// 加载表格配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoLoading(object sender, EventArgs e)
        {
            // Config IDs come from the bill type: 201 gives 2011 for the header grid and 2012 for
            // the detail grid. A missing vchtype gives 1 and 2.
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            this.Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            this.Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }

        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (this.ndxGrid.SelectedRowData == null)
                return;

            RefreshSelDlyOrder(this.ndxGrid.SelectedRowData);
        }

        /// <summary>
        /// After a sort, re-ticks every row whose vchcode has at least one picked detail row in
        /// selectedList. The &amp;&amp; keeps value.Count from being read when the lookup fails.
        /// Nothing is done while no row is current.
        /// </summary>
        public override void SortDataBind(object sender, EventArgs e)
        {
            if (this.ndxGrid.SelectedRowData == null) return;
            int vchcode = 0;
            IList value = new ArrayList();

            for (int i = 0; i < this.ndxGrid.RecordCount; i++)
            {
                vchcode = ((DataGrid)ndxGrid).GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out value) && value.Count > 0)
                    ndxGrid.SetRowSelected(i, true);
            }
        }

        /// <summary>
        /// Sorting the detail grid only reapplies its check marks.
        /// </summary>
        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }

        public GetIniGoodsStockAction(GetIniGoodsStockForm form) : base(form) { }

        public GetIniGoodsStockAction() : base() { }

        /// <summary>
        /// 重载创建窗体函数
        /// </summary>
        /// <returns></returns>
        protected override GetIniGoodsStockForm CreateForm()
        {
            // The picker's layout is loaded from the GAML file at this relative path.
            return GamlReader.LoadForm<GetIniGoodsStockForm>("Bills/BillByVchTypeSelecor/GetIniGoodsStock.gaml");
        }
    }
}
