/*
 * Provides the selector for business auxiliary types (业务辅助类型), together with editing that can
 * start from it. OTypeSelectorForm binds the controls of the Selector/OTypeSelector.gaml layout
 * and routes their events to OTypeSelectorAction. That action inherits filtering, tree navigation
 * and selection from BaseSelectorAction, and adds add, modify and delete. Add and modify open a
 * FeeInfoAction dialog seeded from the selected grid row and the query parameters, then refresh
 * the grid and, after a modify, reselect the edited row by its grec key. Delete asks for
 * confirmation with wording chosen by voucher type and refreshes after the service call.
 */
using System;
using System.Linq;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.BaseTypeInfo;


namespace CommonClient.Selector
{
    /// <summary>
    /// 业务辅助类型选择器窗体
    /// </summary>
    public class OTypeSelectorForm : Form
    {
    	/// <summary>
    	/// These hidden fields carry data rather than display: retRecords collects the chosen
    	/// records, and queryParams holds the query, including vchtype, that is handed to the grid
    	/// pager.
    	/// </summary>
    	internal Galbenia.Windows.Controls.HiddenField retRecords;
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Galbenia.Windows.Controls.Label lblClassPath;
		internal Galbenia.Windows.Controls.CheckBox chkMatch;
		internal Galbenia.Windows.Controls.SelectorEdit edtFilter;
		internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
		internal Galbenia.Windows.Controls.CheckBox chkExpandAll;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		internal Galbenia.Windows.Controls.Button btnSelect;
		internal Galbenia.Windows.Controls.Button btnSelectAll;
		internal Galbenia.Windows.Controls.Button btnAdd;
		internal Galbenia.Windows.Controls.Button btnDelete;
		internal Galbenia.Windows.Controls.Button btnModidy;
		internal Galbenia.Windows.Controls.Button btnPreLevel;
		internal Galbenia.Windows.Controls.Button btnExit;
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeAction() {
			this.retRecords = base.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
			this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.lblClassPath = base.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
			this.chkMatch = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMatch");
			this.edtFilter = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
			this.BaseInfoTree = base.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
			this.chkExpandAll = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
			this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			this.btnSelect = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
			this.btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
			this.btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
			this.btnDelete = base.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
			this.btnModidy = base.GetControl<Galbenia.Windows.Controls.Button>("btnModidy");
			this.btnPreLevel = base.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
			this.btnExit = base.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
			// Every handler below lives on the action; the cast throws InvalidCastException if the
			// form was created with another action type.
			OTypeSelectorAction action = ((OTypeSelectorAction)(this.Action));
			this.Loaded += new System.EventHandler(action.OnFormLoaded);
			// Loading goes to OnLoading rather than straight to the base OnFormLoading, so the
			// grid config id is set along with the base loading work.
			this.Loading += new System.EventHandler(action.OnLoading);
			this.edtFilter.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoTextEnterPress);
			this.edtFilter.ButtonClick += new System.EventHandler(action.DoBtnFilterClick);
			this.BaseInfoTree.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
			this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTVSelectionChanged);
			this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
			this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
			this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
			this.grid.RowKeyDown += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
			this.btnSelect.Click += new System.EventHandler(action.DoBtnSelectClick);
			this.btnSelectAll.Click += new System.EventHandler(action.DoBtnSelectAllClick);
			this.btnAdd.Click += new System.EventHandler(action.DoAddClick);
			this.btnDelete.Click += new System.EventHandler(action.BtnDeleteClick);
			this.btnModidy.Click += new System.EventHandler(action.BtnModifyClick);
			this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
		}
    }

    /// <summary>
    /// 业务辅助类型选择器动作
    /// </summary>
    public class OTypeSelectorAction : BaseSelectorAction<OTypeSelectorForm, OTypeSelectorServiceProxy>
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="form"></param>
        public OTypeSelectorAction(OTypeSelectorForm form) : base(form) { }

        public OTypeSelectorAction() { }

        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns></returns>
        protected override OTypeSelectorForm CreateForm() {
            return GamlReader.LoadForm<OTypeSelectorForm>("Selector/OTypeSelector.gaml");
        }

        /// <summary>
        /// 初始化动作
        /// </summary>
        public override void Initialize() {
            // Points the base editor at Common/BaseTypeInfo/FeeInfo.gaml and uses hash key O, the
            // same value GetBaseHashKey returns. Both are set before base.Initialize runs.
            editorUrl = string.Format("{0}/BaseTypeInfo/FeeInfo.gaml", "Common");
            hashKey = "O";
            base.Initialize();
        }

        protected override string GetBaseHashKey() {
            return "O";
        }

        /// <summary>
        /// 增加按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAddClick(object sender, EventArgs e) {
            // Add, modify and delete each begin with this guard, which fires when the account is
            // not a formal one, described by the message as a query account.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            CallInfoPage(OperationMode.增加);
        }

        /// <summary>
        /// Scans the rows currently in the grid one by one and selects the first whose grec equals
        /// otypeRec. If none matches, the selection is left as it is.
        /// </summary>
        private void LocateInGrid(int otypeRec)
        {
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject row = Form.grid.GetRowData(i);
                if (row.GetValue<int>("grec") == otypeRec)
                {
                    Form.grid.SetSelectedRowIndex(i, true);
                    break;
                }
            }
        }

        /// <summary>
        /// 打开其它基础资料详细信息窗口
        /// </summary>
        private void CallInfoPage(OperationMode mode) {
            // One dialog serves both modes. IsAdd is true only for 增加, and the selected row, if
            // any, is passed as Data even when adding.
            FeeInfoAction F = new FeeInfoAction();
            F.PageParams["IsAdd"] = mode == OperationMode.增加;
            IHashObject row = Form.grid.SelectedRowData;
            // With no selection, a new row holding only grec 0 is built and passed, so the dialog
            // and otypeRec both see key 0.
            if (row == null)
            {
                row = new HashObject();
                row.Add("grec", 0);
            }
            // row cannot be null here, so the ternary always reads grec. The key is captured now
            // because the grid is refreshed before it is used.
            int otypeRec=row == null ? 0 : row.GetValue<int>("grec",0);
            F.PageParams["Data"] = row;
            F.PageParams["vchtype"] = queryParams.GetValue<int>("vchtype");
            // realvchtype falls back to vchtype when it is absent or 0; for example, query vchtype
            // 37 with no realvchtype sends 37 for both.
            if (queryParams.GetValue<int>("realvchtype", 0) == 0)
                F.PageParams["realvchtype"] = queryParams.GetValue<int>("vchtype");
            else
                F.PageParams["realvchtype"] = queryParams.GetValue<int>("realvchtype");
            // Voucher types 37, 175, 185 and -145 count as fee bills, the same set that gives the
            // 费用项目 wording in BtnDeleteClick.
            F.PageParams["IsFeeBill"] = queryParams.GetValue<int>("vchtype").In(37, 175, 185, -145);
            // After the dialog reports an update, the grid reloads with the current query. Only in
            // modify mode is the edited row found again, since an added row has no captured key.
            F.OnUpdateListAfterAdd += delegate(bool isChild, string newTypeID)
            {
                Form.grid.Pager.Refresh(queryParams, delegate
                {
                    if (mode == OperationMode.修改)
                        LocateInGrid(otypeRec);
                });
            };
            // Closing reloads the grid whatever the outcome, so when the update event also fired,
            // the grid reloads twice.
            F.Form.Closing += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                Form.grid.Pager.Refresh(queryParams, delegate
                {
                    if (mode == OperationMode.修改)
                        LocateInGrid(otypeRec);
                });
            };
            F.ExecuteModal();

        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // With nothing selected the click does nothing and shows no message.
            if (Form.grid.SelectedRowData == null)
                return;

            int vchtype = queryParams.GetValue<int>("vchtype");
            IHashObject obj = Form.grid.SelectedRowData;
            // The delete request is the selected row object itself, with cMode "2" and the vchtype
            // added to it.
            obj["cMode"] = "2";
            obj["vchtype"] = vchtype;

            string info = "";
            string name = obj.GetValue<string>("fullname");
            // Only the confirmation wording depends on vchtype: 11 gives 抹零类型, the fee-bill set
            // gives 费用项目, and all others give 业务类型. For example, vchtype 175 with name X asks
            // 确定要删除费用项目:[X]吗？
            if (vchtype == 11)
                info = "确定要删除抹零类型:";
            else if (vchtype.In(37, 175, 185, -145))
                info = "确定要删除费用项目:";
            else
                info = "确定要删除业务类型:";

            MessageBox.ConfirmOk(string.Format("{0}[{1}]吗？", info, name), () =>
            {
                // The grid is refreshed once the service answers, whether result is true or false.
                Service.Delete(obj, delegate(bool result) {
                    Form.grid.Pager.Refresh(queryParams);
                });
            });
        }

        /// <summary>
        /// 将选中行的信息加入retRecord中
        /// </summary>
        /// <param name="row"></param>
        protected override void AddOneBaseInfo(IHashObject row) {
            // Maps one grid row to an Otype and appends it to retRecords. fullname, usercode and
            // atypeid are read through ToString, grec through ToInt32, and the other columns
            // through GetValue.
            ClientCommonLibrary.Common.Otype stockRecord = new ClientCommonLibrary.Common.Otype();
            stockRecord.FullName = row["fullname"].ToString();
            stockRecord.UserCode = row["usercode"].ToString();
            // sonNumField is not set in this class, so its column name is the inherited value.
            stockRecord.SonNum = row.GetValue<int>(sonNumField);
            stockRecord.Rec = AppUtils.ToInt32(row["grec"].ToString());
            stockRecord.AFullName = row.GetValue<string>("afullname");
            stockRecord.ATypeId = row["atypeid"].ToString();
            // GTypeId is filled from the feetypeid column.
            stockRecord.GTypeId = row.GetValue<string>("feetypeid");
            stockRecord.CheckMtype = row.GetValue<bool>("checkmtype");
            retRecords.Add(stockRecord);
        }

        /// <summary>
        /// 修改按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null)
                return;
            CallInfoPage(OperationMode.修改);
        }

        protected override void InitControls(){
            base.InitControls();
            // Modify and delete buttons appear only when the caller's selectOption includes the
            // matching C_M_ flag; the add button is not governed here.
            Form.btnModidy.IsVisible = selectOption.Contains(BaseSelectOption.C_M_EditSelector);
            Form.btnDelete.IsVisible = selectOption.Contains(BaseSelectOption.C_M_DelSelector);
        }

        protected override void GetFullPath(IHashObject hash)
        {
            // A null node clears the path label; otherwise the label shows only that node's own
            // fullname.
            if (hash == null)
            {
                lblClassPath.Text = "";
            }
            else
                lblClassPath.Text = hash.GetValue<string>("fullname");
        }

        internal void OnLoading(object sender, EventArgs e)
        {
            this.OnFormLoading(sender, e);
            // The grid config id is "10089" followed by vchtype, so vchtype 37 gives 1008937. For
            // -145 that string would contain a minus sign, so it gets the fixed id 100891452
            // instead. The base loading work runs first.
            if (this.Form.PageParams.GetValue<string>("vchtype") == "-145")
                this.Form.grid.ConfigID = 100891452;
            else
                this.Form.grid.ConfigID = AppUtils.ToInt32("10089" + this.Form.PageParams.GetValue<string>("vchtype"));
        }
    }
}
