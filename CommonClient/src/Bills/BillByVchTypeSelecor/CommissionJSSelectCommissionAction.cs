/*
 * Drives a bill selection form with a main bill grid and a detail grid, and returns the chosen
 * bills and their detail rows to the caller. Initialize reads voucher types from PageParams, sets
 * default and user-defined columns, lets hooks replace the query procedure names, and queues the
 * first main-grid load. Each main-grid refresh clears the shared selectedList dictionary (vchcode
 * to detail rows) and the cost-right cache, then shows details for the current selection.
 * AddSelectRecords turns the selected bills and their dictionary entries into retRecords and
 * requires one customer. A 200 ms timer detaches the selection handler while the wheel scrolls the
 * grid.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Proxy = CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using System.Collections.Generic;
using System.Collections;
using ClientCommonLibrary.Bills.Common;
using System.Windows.Threading;
using Galbenia.Windows.Common;
using System.Windows.Input;


namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// action类。Action类用来处理事件及做页面启动初始化操作。
    /// </summary>
    public class CommissionJSSelectCommissionAction : BaseBillSelectorAction<CommissionJSSelectCommissionForm, Proxy.CommissionJSSelectCommissionServiceProxy>
	{
        #region 变量
        /// <summary>
        /// Read from the "isbuysalevchtype" page parameter in Initialize (default 0) and forwarded
        /// unchanged to every detail query through GetParam.
        /// </summary>
        public int isBuySaleVchType;
        /// <summary>
        /// 用来判断是选择单据还是选择品种的类型，0为选择品种1为选择单据
        /// </summary>
        public ResultType resultType;
        public bool billRoleLoad;
        /// <summary>
        /// Used as a one-shot debounce: timer_Tick stops it, and every wheel event restarts it, so
        /// the tick fires 200 ms after the last wheel event.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };

        /// <summary>
        /// Rebuilt by AddSelectRecords: the vchcodes of selected bills that have at least one
        /// detail row in selectedList.
        /// </summary>
        public IList detailList = new ArrayList();
        /// <summary>
        /// Every detail row of every selected bill, in grid selection order.
        /// </summary>
        public IList dlyOrderList = new ArrayList();
        /// <summary>
        /// Parallel to detailList: one btypeid per entry, checked so that all are equal.
        /// </summary>
        public IList bTypeList = new ArrayList();
        public IList kTypeList = new ArrayList();
        public bool isRefresh = false;

        /// <summary>
        /// True from the first wheel event until the tick; while set, DoSelectionChanged ignores
        /// selection changes.
        /// </summary>
        public bool isMouseWheel = false;

        /// <summary>
        /// Keyed by vchtype; each value is the CheckViewCost result, so the service is asked once
        /// per vchtype until the next main-grid refresh clears it.
        /// </summary>
        private Dictionary<int, bool> BillTotalRight = new Dictionary<int, bool>(); //缓存单据的激活状态
        #endregion

        #region ctor
        public CommissionJSSelectCommissionAction(CommissionJSSelectCommissionForm form)
            : base(form)
		{
        }

        public CommissionJSSelectCommissionAction()
        {
        }


        #endregion

        protected override CommissionJSSelectCommissionForm CreateForm()
        {
            return GamlReader.LoadForm<CommissionJSSelectCommissionForm>("Bills/BillByVchTypeSelecor/CommissionJSSelectCommission.gaml");
        }

        /// <summary> 
        /// 执行页面初始化动作。
        /// </summary>
        public override void Initialize()
		{
            base.Initialize();

            isBuySaleVchType = PageParams.GetValue<int>("isbuysalevchtype", 0);
            timer.Tick += new EventHandler(timer_Tick);
            // Attached once here; the wheel handler and timer_Tick later detach and reattach
            // DoSelectionChanged on this grid around a scroll.
            ndxGrid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);

            resultType = PageParams.GetValue<ResultType>("resulttype", default(ResultType));
            //初始化明细字典
            selectedList.Clear();
            //重新设置单据列表默认显示的列
            CommonFunc.SetGridDefaultColumns(
                 base.Form.ndxGrid,
                 "日期,单据编号,金额,经办人,制单人,摘要,已选单据号",
                 "btypeid,ktypeid,mtypeid");
            //重新设置明细表默认列
            if (PageParams.GetValue<int>("sourcevchtype") == 30)
                CommonFunc.SetGridDefaultColumns(
                         base.Form.detailGrid,
                         "数量,已退货数量,未退货数量,已结算数量,行摘要,对方编码",
                         "ptypeid");
            else if (PageParams.GetValue<int>("sourcevchtype") == 26)
                CommonFunc.SetGridDefaultColumns(
                         base.Form.detailGrid,
                         "数量,已结算数量,未结算数量,已退货数量,行摘要,对方编码",
                         "ptypeid");
            else
                CommonFunc.SetGridDefaultColumns(
                 base.Form.detailGrid,
                 "数量,行摘要,对方编码",
                 "ptypeid");

            IHashObject customColParams = SelectBillCommon.InitSelectBillCustomColumnsParams();
            // When sourcevchtype is 26 the custom columns are looked up with FromVchtype 0;
            // otherwise with the page's vchtype. ToVchtype is always sourcevchtype.
            customColParams["FromVchtype"] = PageParams.GetValue<int>("sourcevchtype") == 26 ? 0 : PageParams.GetValue<int>("vchtype");
            customColParams["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");

            SelectBillCommon.AddUserDefineColumnByVchtype(base.Form.ndxGrid, customColParams);
            SelectBillCommon.AddFreedomColumnByVchtype(base.Form.detailGrid, customColParams);
            
            // Shared by both hooks: the main-grid hook takes it by ref starting from null, and the
            // detail hook overwrites it through out. A key is written only when its hook returns
            // true; otherwise PageParams keeps its existing procedure name.
            string queryProc = null;
            //获取单据列表的数据源
            if (HookObject.HookSelectBillGetMainGridData(PageParams.GetValue<int>("sourcevchtype"),
                PageParams.GetValue<int>("vchtype"),
                PageParams,
                FBills, ref queryProc))
                PageParams["NdxProcName"] = queryProc;

            //获取明细列表的数据源
            if (Form.detailGrid.IsVisible)
            {
                // Runs only when the detail grid is visible, so a hidden detail grid keeps its
                // existing DlyProcName.
                if (HookObject.HookSelectBillGetOtherGridData(PageParams.GetValue<int>("sourcevchtype"),
                PageParams.GetValue<int>("vchtype"),
                PageParams,
                FBills, out queryProc))
                    PageParams["DlyProcName"] = queryProc;
            }

            
            // Queued on the dispatcher, so the first load runs after Initialize and the rest of
            // the current form setup have finished.
            Form.Dispatcher.BeginInvoke(new Action(()=> {       RefreshNdxGridData(PageParams);   }))
            ;
        }

        /// <summary>
        /// Fires once per scroll burst. It restores the SelectionChanged handler removed by the
        /// wheel handler and refreshes the details once for whatever row is then selected. It
        /// clears isMouseWheel last, so selection changes during the refresh are still ignored.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();

            this.ndxGrid.SelectionChanged += new System.EventHandler(this.DoSelectionChanged);

            //显示对应的明细数据
            RefreshDetailByDic();

            isMouseWheel = false;
        }

        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;//表示在滑动表格

            // The handler is removed only when the timer is idle, at the start of a scroll.
            // timer_Tick adds it back once, so the number of removals and re-adds stays equal.
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            else
            {
                this.ndxGrid.SelectionChanged -= new System.EventHandler(this.DoSelectionChanged);
            }

            // Stop followed by Start restarts the countdown. Wheel events at 0, 100 and 250 ms
            // therefore produce a single tick at about 450 ms.
            timer.Start();
        }

        /// <summary>
        /// Fetches the detail rows of all selected bills in one GetDetail call and stores them
        /// through AddToDictionary. With isSelectAll false the dictionary is emptied first, so it
        /// holds only the current selection.
        /// </summary>
        protected override void IniReturnList(bool isSelectAll)
        {
            if (!isSelectAll)
                //清空字典中的所有数据
                selectedList.Clear();

            //把选中的订单取出来，放到字典中
            IList list = this.Form.ndxGrid.SelectedItems; //选中的订单
            string vchCodelist = "";
            foreach (IHashObject item in list)
            {
                // Each pass prepends a comma: vchcodes 5 and 9 build ",5,9", and the Remove below
                // turns that into "5,9". With no selection the string stays empty and the method
                // returns before any service call.
                vchCodelist = string.Format("{0},{1}", vchCodelist, item.GetValue<int>("vchcode", 0));
            }

            if (vchCodelist == string.Empty) return;
            vchCodelist = vchCodelist.Remove(0, 1);
            IHashObject param = new HashObject();
            param["vchcodelist"] = vchCodelist;
            IList retList = Service.GetDetail(param);  //调用视图方法获取对应的明细

            AddToDictionary(isSelectAll, retList);
        }

        /// <summary> 
        /// 组织查询条件。
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            isRefresh = true;
            Condition parm = queryCondition.CondSelectCommission(PageParams.GetValue<TBillState>("BillModifyState"),
                PageParams.GetValue<int>("sourcevchtype", 0));
            return parm;
        }

        /// <summary> 
        /// 单击【条件】后的“确定”进入子类的该方法。
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            //先赋值给BTypeId，方便查询订单子表
            PageParams["BTypeId"] = PageParams.GetValue<string>("CTypeId", "");
            base.AfterQueryConditonClick();
        }

        /// <summary> 
        /// 组织查询条件。
        /// </summary>
        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            // Appends the customer and warehouse names only when GetQueryStr finds them set.
            this.Form.lblCondition.Text = basicParams.QueryParamStr + GetQueryStr("客    户", "CFullName") + GetQueryStr("仓    库", "KFullName");
        }

        private string GetQueryStr(string showName, string dataField)
        {
            IHashObject paramObj = this.Form.PageParams;
            // Treats both an empty value and "00000" as no filter and returns "". Otherwise it
            // returns two spaces, the label, a colon and the value.
            if (paramObj.GetValue<string>(dataField, "") != ""
                && paramObj.GetValue<string>(dataField, "") != "00000"
                )
                return "  " + showName + ":" + paramObj.GetValue<string>(dataField);
            return "";
        }

        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["isbuysalevchtype"] = isBuySaleVchType;
            param["resulttype"] = resultType;
            // Copies the single row's vchcode into vchcodelist, so the detail query shares its
            // parameter format with the list built in IniReturnList.
            param["vchcodelist"] = param.GetValue<string>("vchcode");
            param["PTypeId"] = PageParams.GetValue<string>("PTypeId", "");
            param["sourcevchtype"] = PageParams.GetValue<int>("sourcevchtype");
            param["IsSettled"] = Form.chkShowSettled.IsChecked;
            return param;
        }

        /// <summary>
        /// 取窗体用于返回的数据
        /// retRecords 返回值为IList
        /// </summary>
        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();
            // Runs after the base step, so an empty selection is reported before any of the lists
            // below are cleared.
            UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");

            detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            kTypeList.Clear();

            // The initial list is only a placeholder; TryGetValue replaces it for each row.
            IList dlyList = new ArrayList(); //用来保存同订单，不同年份的订单明细
            IList list = this.Form.ndxGrid.SelectedItems;
            for (int i = 0; i < list.Count; i++)
            {
                IHashObject item = list[i] as HashObject;
                int vchcode = item.GetValue<int>("vchcode");
                // Rows with a non-positive vchcode, no dictionary entry or a null entry are
                // skipped. A bill whose entry is empty adds nothing to any list.
                if (vchcode <= 0) continue;
                if (!selectedList.TryGetValue(vchcode, out dlyList)) continue;
                if (dlyList == null) continue;
                if (dlyList.Count > 0)
                {
                    detailList.Add(vchcode);
                    bTypeList.Add(item.GetValue<string>("btypeid"));
                    kTypeList.Add(item.GetValue<string>("ktypeid", string.Empty));
                }

                for (int j = 0; j < dlyList.Count; j++)
                {
                    dlyOrderList.Add(dlyList[j]);
                }
            }

            // Comparing neighbours is enough to require that every btypeid is equal: ["A","A","B"]
            // fails at i = 1. With zero or one entry the loop does not run.
            for (int i = 0; i < bTypeList.Count - 1; i++)
            {
                UIUtils.CheckError(bTypeList[i].ToString() != bTypeList[i + 1].ToString(), "请选择与同一客户关联的单据。");
            }

            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            retRecords["BtypeList"] = GetList(bTypeList);
            return true;
        }

        /// <summary>
        /// 查询主表数据并绑定主表Grid， （注：不连带从表查询）
        /// </summary>
        protected override void RefreshNdxGridData(IHashObject param)
        {
            ndxGrid.Dispatcher.BeginInvoke(() => {
                // The callback clears all selection state and rebuilds it for the freshly loaded
                // page.
                ndxGrid.Pager.Refresh(param, () => {

                    BillTotalRight.Clear();

                    //改变标题，按供应链要求显示   
                    if (param.GetValue<int>("sourcevchtype") == 26)
                    {
                        // Custom2 picks the title: 0 shows the plain title, 1 appends the name of
                        // bill type 25, and any other value appends the name of bill type 30.
                        int intCustom2 = param.GetValue<int>("Custom2", 0);
                        if (intCustom2 == 0)
                            Form.Title = "单据选择";
                        else if (intCustom2 == 1)
                            Form.Title = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(25));
                        else
                            Form.Title = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(30));
                        //更新窗口标题栏文字，在最大化窗口后，这里需要单独更新标题栏，否则还会显示以前的标题
                        Form.lblTitle.Text = Form.Title;
                    }
                    selectedList.Clear();
                    //反选所有已选中的行
                    ndxGrid.DeselectAll();
                    // DeselectAll has just emptied the selection, so this call returns before its
                    // service call and leaves the dictionary empty.
                    IniReturnList(false);

                    // With nothing selected and no records, the detail grid is bound with
                    // vchcodelist 0 and the current procedure names. Otherwise the details are
                    // shown from the dictionary.
                    if (ndxGrid.SelectedRowData == null && ndxGrid.RecordCount <= 0)
                    {
                        IHashObject paramObj = new HashObject(); //绑定明细
                        paramObj["vchcodelist"] = 0;
                        paramObj["IsSettled"] = Form.chkShowSettled.IsChecked;
                        paramObj["NdxProcName"] = PageParams.GetValue<string>("NdxProcName", "");
                        paramObj["DlyProcName"] = PageParams.GetValue<string>("DlyProcName", "");
                        RefreshDetailGridData(paramObj);
                        return;
                    }

                    RefreshDetailByDic();

                });
            });
        }

       internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (ndxGrid.SelectedRowData == null) return;

            if (isMouseWheel) return;//表示在滑动表格
            //显示对应的明细数据
            RefreshDetailByDic();
        }


        /// <summary>
        /// 表格选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // A null event comes from a direct call, so the currently selected row is used
            // instead.
            int rowIndex = e != null ? e.RowIndex : Form.ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(rowIndex);
        }

        internal void DoLoading(object sender, System.EventArgs e)
        {
            int intValue = PageParams.GetValue<int>("vchtype", 0);
            // Each grid gets its own layout ID derived from the page vchtype: vchtype 11 gives 111
            // for the bill grid and 112 for the detail grid.
            Form.ndxGrid.ConfigID = intValue * 10 + 1;
            Form.detailGrid.ConfigID = intValue * 10 + 2;
        }

        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (ndxGrid.SelectedRowData == null )
                return;
            RefreshSelDlyOrder(ndxGrid.SelectedRowData);
        }


        /// <summary>
        /// Restores row selection after a sort. Every row whose vchcode maps to a non-empty detail
        /// list in selectedList is selected again.
        /// </summary>
        public override void SortDataBind(object sender, EventArgs e)
        {
            if (ndxGrid.SelectedRowData == null)
                return;
            int intValue = 0;
            IList list = new ArrayList();
            for (int i = 0; i < ndxGrid.RecordCount; i++)
            {
                intValue = ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(intValue, out list))
                    if (list.Count > 0)
                        ndxGrid.SetRowSelected(i, true);
            }
        }

        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }

        #region 满足
        internal void DochkShowSettledChanged(object sender, EventArgs e)
        {
            // Stored in PageParams before the refresh, so the new query sees the checkbox state.
            PageParams["IsSettled"] = Form.chkShowSettled.IsChecked;
            RefreshNdxGridData(PageParams);
        }
        #endregion

        internal void DoTotalColGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (e.RowData == null) return;

            int vchtype = ((e.RowData)as HashObject).GetValue<int>("vchtype", 0);

            // The first row of each vchtype asks the service for the cost right, and later rows
            // reuse the cached result. Without the right, the column shows "***" instead of the
            // value.
            var flag = false;
            if (!BillTotalRight.ContainsKey(vchtype))
            {
                flag = Service.CheckViewCost(vchtype);
                BillTotalRight.Add(vchtype, flag);
            }
            else
            {
                flag = BillTotalRight[vchtype];
            }
         
            //如果有查成本的权限，则不做处理
            if (!flag)
                e.Text = "***";
        }
	}
}
