/*
 * Provides the region (地区) selector. RSelectorForm binds the controls of Selector/RSelector.gaml
 * and forwards their events to RSelectorAction, most of whose behaviour is inherited from
 * BaseSelectorAction. Initialize configures the base with the RtypeInfo editor layout, hash key Z,
 * the region son-count and full-name columns, and right number 1019. The only handler added here,
 * BtnAddClick, checks the account and the add right, then opens an RtypeInfoAction in add mode.
 * When that dialog reports an add, the grid is refreshed toward the new id.
 */
using System;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Carpa.Net;
using CommonClient.BaseTypeInfo;

namespace CommonClient.Selector
{
    /// <summary>
    /// 地区选择器窗体
    /// </summary>
    public class RSelectorForm : Form 
    {
    	/// <summary>
    	/// Unlike the OType form there are no modify or delete buttons; otherwise the control set
    	/// is the same.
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
			this.btnPreLevel = base.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
			this.btnExit = base.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
			// Loading is bound straight to the base OnFormLoading, so no grid config id is set in
			// this file.
			RSelectorAction action = ((RSelectorAction)(this.Action));
			this.Loading += new System.EventHandler(action.OnFormLoading);
			this.Loaded += new System.EventHandler(action.OnFormLoaded);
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
			this.btnAdd.Click += new System.EventHandler(action.BtnAddClick);
			this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
		}
    }

    /// <summary>
    /// 地区选择器动作
    /// </summary>
    public class RSelectorAction : BaseSelectorAction<RSelectorForm, RSelectorServiceProxy>
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="form"></param>
        public RSelectorAction(RSelectorForm form) : base(form) { }

        public RSelectorAction() { }

        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns></returns>
        protected override RSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<RSelectorForm>("Selector/RSelector.gaml");
        }

        /// <summary>
        /// 初始化动作
        /// </summary>
        public override void Initialize()
        {
            // Each value here must be set before base.Initialize. 1019 is also the right BaseIntf
            // checks for 策划_地区.
            editorUrl = string.Format("{0}/BaseTypeInfo/RtypeInfo.gaml", "Common");
            hashKey = "Z";
            sonNumField = "typeid_rsonnum";
            fullNameField = "typeid_rfullname";
            TypeInfoFunction = 1019;
            base.Initialize();
        }

        /// <summary>
        /// Returns the same Z that Initialize gives to hashKey.
        /// </summary>
        protected override string GetBaseHashKey()
        {
            return "Z";
        }

        /// <summary>
        /// 增加按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The add right is checked with GetLimit on TypeInfoFunction (1019), which returns its
            // answer directly, unlike the callback-based CheckLimit in BaseIntf.
            UIUtils.CheckError(!Service.GetLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");

            RtypeInfoAction R = new RtypeInfoAction();

            R.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.增加;
            // With no selected row, the new region is placed relative to typeid "00000"; otherwise
            // it is placed relative to the selected row's typeid.
            string typeId = Form.grid.SelectedRowData == null ? "00000" : Form.grid.SelectedRowData.GetValue<string>("typeid");
            R.PageParams["typeId"] = typeId;
            // parId is taken from the current query's parID, independent of which row is selected.
            R.PageParams["parId"] = queryParams["parID"].ToString();
            R.PageParams["baseData"] = GetBaseInfo(typeId);
            R.PageParams["BaseMode"] = "R";
            // These two flags are fixed for this button: the add is not a child add, and BlankData
            // is set.
            R.PageParams["isAddChild"] = false;
            R.PageParams["BlankData"] = true;
            // On a reported add the grid is refreshed toward newTypeID. The dialog's addChild
            // value is ignored, and false is passed instead.
            R.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
            {
                DoRefreshGrid(newTypeID, false);
            };
            R.ExecuteModal();
        }

    }
}
