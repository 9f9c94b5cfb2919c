/*
 * Lets a user pick quality-inspection bills and their detail rows as the source for another bill,
 * inside the BaseBillSelectorAction flow. GetBillQMCheckForm binds its GAML controls and routes
 * their events to GetBillQMCheckAction. The action loads the header grid through its pager and
 * reloads the detail grid when the header selection changes. Detail choices are kept in the base
 * selectedList, keyed by bill vchcode. AddSelectRecords reads them back, requires one btypeid
 * across the chosen bills, and writes the results into the hidden retRecords field, while
 * mouse-wheel scrolling over the header grid is debounced by a 200 ms timer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Galbenia.Windows.Controls.Primitives;
using CommonServer.Bills;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// Form half of the page: InitializeAction looks up each control by its GAML name and routes
    /// its events to the GetBillQMCheckAction held in Action, so these names must match the ones in
    /// GetBillQMCheck.gaml.
    /// </summary>
    public class GetBillQMCheckForm : Form
    {
        /// <summary>
        /// Carries the chosen vchcodes and detail entries back to the caller under the keys VchCode
        /// and SelectList.
        /// </summary>
        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal CheckBox chkAdditional;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;

        #region Ꮛ읶햻偝
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            retRecords = GetControl<HiddenField>("retRecords");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnPitch = GetControl<CMToolButton>("btnPitch");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnClose = GetControl<CMToolButton>("btnClose");
            chkAdditional = GetControl<CheckBox>("chkAdditional");
            lblCondition = GetControl<Label>("lblCondition");
            ndxGrid = GetControl<CMXWGrid>("ndxGrid");
            // The multi-select columns are needed only to hook their Change events, so they stay
            // locals instead of fields.
            MultiSelectColumn __卍ndxGrid卍multiSelectColumn1 = GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            detailGrid = GetControl<CMXWGrid>("detailGrid");
            MultiSelectColumn __卍detailGrid卍multiSelectColumn1 = GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");

            // The cast requires the page's Action to be a GetBillQMCheckAction; every handler
            // below runs on that instance.
            GetBillQMCheckAction __bindObject = (GetBillQMCheckAction)Action;
            Loading += __bindObject.DoLoading;
            btnQuery.Click += __bindObject.BtnQueryConditonClick;
            btnPitch.Click += __bindObject.DoBtnSeleceClassClick;
            btnClose.Click += __bindObject.BtnCloseClick;
            chkAdditional.Click += __bindObject.DochkAdditionalClick;
            ndxGrid.SelectionChanged += __bindObject.DoSelectionChanged;
            __卍ndxGrid卍multiSelectColumn1.Change += __bindObject.DoSelectChange;
            __卍detailGrid卍multiSelectColumn1.Change += __bindObject.DoDetailSelectChange;
        }
        #endregion
    }

    /// <summary>
    /// Page logic for the selector; the generic base supplies selectedList, PageParams, Service and
    /// the overridable steps implemented here.
    /// </summary>
    public class GetBillQMCheckAction : BaseBillSelectorAction<GetBillQMCheckForm, GetBillQMCheckServiceProxy>
    {
        #region 瘠
        /// <summary>
        /// Read from the resulttype page parameter in Initialize, defaulting to Select, and sent
        /// with each detail query in GetParam.
        /// </summary>
        public ResultType resultType;

        /// <summary>
        /// Debounce timer for wheel scrolling: each wheel event restarts it, and only after 200 ms
        /// without wheel input does timer_Tick reload the details.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };

        #region 剺Ꮛ辩
        /// <summary>
        /// 瘒麫檡麯
        /// </summary>
        public IList detailList = new ArrayList();

        /// <summary>
        /// 嶱楐偠麯
        /// </summary>
        public IList dlyOrderList = new ArrayList();

        /// <summary>
        /// 澔湒剺麯
        /// </summary>
        public IList bTypeList = new ArrayList();

        #endregion

        /// <summary>
        /// 橞尩閒
        /// </summary>
        public bool isRefresh = false;

        /// <summary>
        /// True from the first wheel event until timer_Tick runs; while set, DoSelectionChanged
        /// does not reload the details.
        /// </summary>
        public bool isMouseWheel = false;
        #endregion

        #region 讷腁;
        public GetBillQMCheckAction(GetBillQMCheckForm form)
            : base(form)
        {
        }

        public GetBillQMCheckAction()
            : base()
        {
        }
        #endregion

        #region 钡腖膄

        protected override GetBillQMCheckForm CreateForm()
        {
            return GamlReader.LoadForm<GetBillQMCheckForm>("Bills/BillByVchTypeSelecor/GetBillQMCheck.gaml");
        }

        /// <summary>
        /// Order matters: the timer and wheel handlers are attached and selectedList is emptied
        /// before the first load, which is queued with BeginInvoke so it runs after initialization
        /// returns.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            timer.Tick += new EventHandler(timer_Tick);
            Form.ndxGrid.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(ndxGrid_MouseWheel);
            resultType = PageParams.GetValue<ResultType>("resulttype", ResultType.Select);
            selectedList.Clear();
            CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,质检员,制单人", "btypeid,mtypeid", false);
            CommonFunc.SetGridDefaultColumns(Form.detailGrid, "订单编号,验货量,合格量,不合格量,让步接收数量,已转入库数量", "ptypeid", false);
            int sourcevchType = PageParams.GetValue<int>("sourcevchtype", 0);
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            HookObject.HookSelectBillOtherGridAddColumns(sourcevchType, vchtype, Form.detailGrid);
            string procName;
            //获取其它数据块显示信息
            if (HookObject.HookSelectBillGetOtherGridData(sourcevchType, vchtype, PageParams, FBills, out procName))
                PageParams["DlyProcName"] = procName;
            Form.Dispatcher.BeginInvoke(delegate { RefreshNdxGridData(PageParams); });
        }

        /// <summary>
        /// Runs once the wheel has been idle for 200 ms. Removing the handler before adding it
        /// leaves exactly one subscription, because delegate removal matches on target and method,
        /// and the wheel handler may or may not have detached it already.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Form.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            Form.ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            RefreshDetailByDic();
            isMouseWheel = false;

        }
        /// <summary>
        /// Each wheel notch restarts the timer; if a countdown was already running, the selection
        /// handler is detached so selection changes during scrolling wait until timer_Tick
        /// reattaches it.
        /// </summary>
        void ndxGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
                Form.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);

            }
            timer.Start();
        }
        /// <summary>
        /// 初始化返回参数
        /// </summary>
        /// <param name="isSelectAll">获取表头已选择记录</param>
        protected override void IniReturnList(bool isSelectAll)
        {
            // With isSelectAll false the recorded detail choices are dropped first; the selected
            // header rows are then sent to the server in one call.
            if (!isSelectAll)
                selectedList.Clear();
            IList rows = new ArrayList();
            IList selectedRows = Form.ndxGrid.SelectedItems;
            string vchcodelist = "";
            foreach (IHashObject row in selectedRows)
            {
                // Builds the list with a leading comma: vchcodes 5 and 8 give ",5" then ",5,8",
                // and Remove(0, 1) below turns it into "5,8".
                vchcodelist = string.Format("{0},{1}", vchcodelist, row.GetValue<int>("vchcode", 0));
            }
            // No selected rows leaves the string empty, so no server call is made.
            if (vchcodelist == string.Empty)
                return;
            vchcodelist = vchcodelist.Remove(0, 1);
            IHashObject param = new HashObject();
            param["vchcodelist"] = vchcodelist;
            IList details =Service.GetDetail(param);
            // The fetched details and the isSelectAll flag are handed to the base class's
            // AddToDictionary.
            AddToDictionary(isSelectAll, details);
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // Marks that a query has been run before the condition is built.
            isRefresh = true;
            return queryCondition.GetBillQMCheckQueryCond();
        }

        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            // Appends the partner and inspector filters to the base query text; an empty filter
            // adds nothing.
            Form.lblCondition.Text = basicParams.QueryParamStr 
                                    + GetQueryStr("往来单位", "BFullName") + GetQueryStr("质 检 员", "EFullName");
        }

        /// <summary>
        /// Returns two spaces, the label, a colon and the PageParams value of dataField, or an
        /// empty string when that field is missing or empty; BFullName "X" gives "  往来单位:X".
        /// </summary>
        private string GetQueryStr(string showName, string dataField)
        {
            IHashObject param = Form.PageParams;
            if (param.GetValue<string>(dataField, "") != "")
                return "  " + showName + ":" + param.GetValue<string>(dataField);
            else
                return "";
        }
        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            param["resulttype"] = resultType;
            // The detail query reads vchcodelist, so the single row's vchcode is copied into it,
            // the same key IniReturnList fills with a comma-joined list.
            param["vchcodelist"] = param.GetValue<string>("vchcode");
            return param;
        }
        /// <summary>
        /// 添加选中数据
        /// </summary>
        protected override bool AddSelectRecords()
        {
            // UIUtils.CheckError gets a true condition when no header row is selected.
            UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");
            bool isSameBType = false;
            detailList.Clear();
            dlyOrderList.Clear();
            bTypeList.Clear();
            IList gridSelectList = new ArrayList();
            IList selectedRows = Form.ndxGrid.SelectedItems;
            for (int i = 0; i < selectedRows.Count; i++)
            {
                IHashObject selectedRow = selectedRows[i] as HashObject;
                int vchcode = selectedRow.GetValue<int>("vchcode");
                // Rows without a positive vchcode are skipped.
                if (vchcode <= 0)
                    continue;
                // Only bills with an entry in selectedList contribute. An empty entry adds
                // nothing; a filled one adds its vchcode to detailList, its btypeid to bTypeList
                // at the same index, and every entry to dlyOrderList. Bill 5 with two chosen
                // details (btype "A") and bill 8 with none give detailList [5], bTypeList ["A"]
                // and two items in dlyOrderList.
                if (selectedList.TryGetValue(vchcode, out gridSelectList))
                {
                    if (gridSelectList == null)
                        continue;
                    if (gridSelectList.Count > 0)
                    {
                        detailList.Add(vchcode);
                        bTypeList.Add(selectedRow.GetValue<string>("btypeid"));
                    }
                    for (int j = 0; j < gridSelectList.Count; j++)
                    {
                        dlyOrderList.Add(gridSelectList[j]);
                    }
                }
            }
            // Compares each btypeid with the next; any difference sets isSameBType, which drives
            // the error asking for bills of one supplier. Zero or one entry skips the loop.
            for (int i = 0; i < bTypeList.Count - 1; i++)
            {
                if (bTypeList[i].ToString() != bTypeList[i + 1].ToString())
                {
                    isSameBType = true;
                    break;
                }
            }
            UIUtils.CheckError(isSameBType, "请选择与同一供应商关联的单据。");

            //调用他们的各方法
            HookObject.HookSelectBillCheckNdxDly(PageParams.GetValue<int>("sourcevchtype", 0), PageParams.GetValue<int>("vchtype", 0), detailList, dlyOrderList);

            // The hook gets both lists before they are written here, so whatever it leaves in them
            // is what is returned.
            retRecords["VchCode"] = GetList(detailList);
            retRecords["SelectList"] = GetList(dlyOrderList);
            return true;
        }
        /// <summary>
        /// 刷新Grid数据
        /// </summary>
        /// <param name="param"></param>
        protected override void RefreshNdxGridData(IHashObject param)
        {
            // After the pager reloads, earlier selections and recorded detail choices are cleared.
            // If the grid has no selected row and no records, details reload with vchcodelist 0
            // and the NdxProcName from PageParams; otherwise they reload from the recorded
            // choices.
            Form.ndxGrid.Dispatcher.BeginInvoke(delegate
            {
                Form.ndxGrid.Pager.Refresh(param, delegate
                {
                    selectedList.Clear();
                    Form.ndxGrid.DeselectAll();
                    IniReturnList(false);
                    if (Form.ndxGrid.SelectedRowData == null && Form.ndxGrid.RecordCount <= 0)
                    {
                        IHashObject detailParam = new HashObject();
                        detailParam["vchcodelist"] = 0;
                        detailParam["NdxProcName"] = PageParams.GetValue<string>("NdxProcName", "");
                        RefreshDetailGridData(detailParam);
                    }
                    else
                        RefreshDetailByDic();
                });
            });
        }        
        #endregion

        #region 航厒綴聆杅
        internal void DoSelectionChanged(object sender, System.EventArgs e)
        {
            // Ignored with no selected row or while wheel scrolling is under way, so details load
            // once per stop rather than once per row passed.
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            if (isMouseWheel)
                return;
            RefreshDetailByDic();
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // Without event args, falls back to the header grid's selected row.
            int curRowIndex = e != null ? e.RowIndex : Form.ndxGrid.SelectedRowIndex;
            RefreshDetailByPtype(curRowIndex);

        }
        internal void DoLoading(object sender, System.EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            // Grid layout IDs come from the voucher type: vchtype 11 gives 113 for the header grid
            // and 114 for the detail grid; a missing vchtype gives 3 and 4.
            Form.ndxGrid.ConfigID = vchtype * 10 + 3;
            Form.detailGrid.ConfigID = vchtype * 10 + 4;

        }
        internal void DoDetailSelectChange(object sender, System.EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            // Passes the current header row so detail check changes are recorded against that
            // bill.
            RefreshSelDlyOrder(Form.ndxGrid.SelectedRowData);
        }
        #endregion

        #region 剁俴辣腂剺洪
        /// <summary>
        /// 熬遽畏偶嗤珨椒剁俴闦
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void SortDataBind(object sender, EventArgs e)
        {
            // After a sort, reselects every header row whose vchcode has at least one recorded
            // detail choice; does nothing when no row is selected.
            if (Form.ndxGrid.SelectedRowData == null)
                return;
            int vchcode = 0;
            IList gridSelectList = new ArrayList();
            for (int i = 0; i < Form.ndxGrid.RecordCount; i++)
            {
                vchcode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchcode, out gridSelectList))
                    if (gridSelectList.Count > 0)
                        Form.ndxGrid.SetRowSelected(i, true);
            }
        }

        public override void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
            // Detail grid sorts reapply the check marks through SetDetailCheck.
            SetDetailCheck();
        }

        #endregion

        internal void DochkAdditionalClick(object sender, System.EventArgs e)
        {
            // Saves the checkbox state per source voucher type through the service.
            Service.SaveSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0), Form.chkAdditional.IsChecked);
        }
    }
}
