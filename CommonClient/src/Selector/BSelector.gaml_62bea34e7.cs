/*
 * Builds a base-record selector whose behaviour switches on the page parameter modeType, handled
 * as "BC", "BS", "BW" or "B". BSelectorForm looks up its controls by name in the
 * Selector/BSelector.gaml layout and hooks their events to handlers on the attached
 * BSelectorAction. Initialize sets per-mode permission numbers, the editor page and the grid field
 * names before the base initializer runs. DoLoading then picks a grid configuration from the same
 * mode and the SelectOption list. Picked rows become Btype records in retRecords, and a picked
 * class is first expanded into its child rows through Service.GetSonData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.Selector
{
    /// <summary>
    /// Form half of the selector: keeps references to the named controls of the layout and forwards
    /// their events to BSelectorAction.
    /// </summary>
    public class BSelectorForm : Form
    {
        internal HiddenField retRecords;
        internal HiddenField queryParams;
        internal Label lblClassPath;
        internal CheckBox chkMatch;
        internal SelectorEdit edtFilter;
        internal TreeView BaseInfoTree;
        internal CheckBox chkExpandAll;
        internal CMXWGrid grid;
        internal Button btnSelect;
        internal Button btnSelectAll;
        internal Button btnAdd;
        internal Button btnPreLevel;
        internal Button btnExit;

        /// <summary>
        /// Control names passed to GetControl must match those in the layout file. base.Action must
        /// already be a BSelectorAction, or the cast below throws InvalidCastException.
        /// </summary>
        protected override void InitializeAction()
        {
            retRecords = base.GetControl<HiddenField>("retRecords");
            queryParams = base.GetControl<HiddenField>("queryParams");
            lblClassPath = base.GetControl<Label>("lblClassPath");
            chkMatch = base.GetControl<CheckBox>("chkMatch");
            edtFilter = base.GetControl<SelectorEdit>("edtFilter");
            BaseInfoTree = base.GetControl<TreeView>("BaseInfoTree");
            chkExpandAll = base.GetControl<CheckBox>("chkExpandAll");
            grid = base.GetControl<CMXWGrid>("grid");
            btnSelect = base.GetControl<Button>("btnSelect");
            btnSelectAll = base.GetControl<Button>("btnSelectAll");
            btnAdd = base.GetControl<Button>("btnAdd");
            btnPreLevel = base.GetControl<Button>("btnPreLevel");
            btnExit = base.GetControl<Button>("btnExit");
            BSelectorAction _actionProp = (BSelectorAction)base.Action;
            this.Loaded += new EventHandler(_actionProp.OnFormLoaded);
            // DoLoading picks grid.ConfigID from modeType and SelectOption and calls
            // OnFormLoading.
            this.Loading += new EventHandler(_actionProp.DoLoading);
            edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(_actionProp.DoTextEnterPress);
            edtFilter.ButtonClick += new EventHandler(_actionProp.DoBtnFilterClick);

            // The tree handles node rendering and clicks. The expand-all checkbox has its own
            // click handler.
            BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(_actionProp.OnTreeNodeRendering);
            BaseInfoTree.TreeNodeClick += new EventHandler(_actionProp.OnTVSelectionChanged);
            chkExpandAll.Click += new EventHandler(_actionProp.OnExpandAllClick);

            // Row numbering, double-click and row key presses on the grid all go to the action.
            grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(_actionProp.DoGetRowNo);
            grid.RowDoubleClick += new EventHandler(_actionProp.DoRowDblClick);
            grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(_actionProp.OnRowKeyDown);
            btnSelect.Click += new EventHandler(_actionProp.DoBtnSelectClick);
            btnSelectAll.Click += new EventHandler(_actionProp.DoBtnSelectAllClick);
            btnAdd.Click += new EventHandler(_actionProp.DoBtnAddClick);
            btnPreLevel.Click += new EventHandler(_actionProp.DoBtnPreLevelClick);
        }
    }
    /// <summary>
    /// Selector logic on top of BaseSelectorAction, using BSelectorServiceProxy as Service. The
    /// mode string in hashKey decides which column names rows are read from.
    /// </summary>
    public class BSelectorAction :
        BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>
    {

        #region 构造函数

        public BSelectorAction(BSelectorForm form)
            : base(form)
        {
        }

        public BSelectorAction()
        { }

        #endregion

        #region  Init
        /// <summary>
        /// 默认选择器在客户端的alrform文件名称
        /// </summary>
        protected override BSelectorForm CreateForm()
        {
            // Loads the layout whose controls BSelectorForm.InitializeAction resolves by name.
            return GamlReader.LoadForm<BSelectorForm>("Selector/BSelector.gaml");
        }

        #endregion

        #region  重载方法

        /// <summary>
        /// The per-mode fields are assigned before base.Initialize runs. A modeType other than the
        /// four handled leaves them unchanged and restricts no columns.
        /// </summary>
        public override void Initialize()
        {

            //增加功能权限
            hashKey = PageParams.GetValue<string>("modeType");
            if (hashKey == "BC")
            {
                TypeInfoFunction = 1020;
                editorUrl = string.Format("{0}/BaseTypeInfo/CtypeInfo.gaml", "Common");
                // Restricts the three total columns when the user lacks permission 1948. See
                // AddFieldLimit.
                AddFieldLimit(1948, "artotal,preartotal,allartotal");
                sonNumField = "bctypeid_bcbsonnum";
                fullNameField = "bctypeid_bcbfullname";
                Form.grid.TypeIdField = "bctypeid";
            }
            else if (hashKey == "BS")
            {

                TypeInfoFunction = 1021;
                editorUrl = string.Format("{0}/BaseTypeInfo/BtypeInfo.gaml", "Common");
                AddFieldLimit(1949, "aptotal,preaptotal,allaptotal");
                sonNumField = "bvtypeid_bvbsonnum";
                fullNameField = "bvtypeid_bvbfullname";
                Form.grid.TypeIdField = "bvtypeid";
            }
            else if (hashKey == "BW")
            {
                // BW shares function number 1021 and the BtypeInfo editor with BS, but uses its
                // own bwtypeid columns.
                TypeInfoFunction = 1021;
                editorUrl = string.Format("{0}/BaseTypeInfo/BtypeInfo.gaml", "Common");
                Form.btnPreLevel.IsVisible = false;
                AddFieldLimit(1950, "weiwaiaptotal,weiwaipreaptotal,allweiwaiaptotal");
                sonNumField = "bwtypeid_bwbsonnum";
                fullNameField = "bwtypeid_bwbfullname";
                Form.grid.TypeIdField = "bwtypeid";
            }
            else if (hashKey == "B")
            {
                // Mode B checks two column groups, each under its own permission number, so either
                // group can be restricted on its own.
                TypeInfoFunction = 102101;
                editorUrl = string.Format("{0}/BaseTypeInfo/BtypeInfo.gaml", "Common");
                AddFieldLimit(1948, "artotal,preartotal");
                AddFieldLimit(1949, "aptotal,preaptotal");
                sonNumField = "btypeid_bsonnum";
                fullNameField = "btypeid_bfullname";
                Form.grid.TypeIdField = "btypeid";
            }

            base.Initialize();
            // These BW settings come after base.Initialize, so they override whatever the base
            // setup did to the path, add and previous-level controls and to the class path label.
            if (hashKey == "BW")
            {
                btnPath.IsEnabled = false;
                btnAdd.IsVisible = false;
                lblClassPath.Text = "";
                btnPreLevel.IsVisible = false;
                //没有加工单位启动加工单位选择器时提示
                if (Service.HasWBType() == 0)
                {
                    // When HasWBType returns 0, the form is cancelled and CheckError is called
                    // with a true condition.
                    Form.DoCancel();
                    UIUtils.CheckError(true, "没有加工单位数据，请到供应商基础资料中设置。");
                }
            }
        }
        /// <summary>
        /// Reads the same modeType parameter that Initialize stores in hashKey, so the base key and
        /// hashKey agree.
        /// </summary>
        protected override string GetBaseHashKey()
        {
            return PageParams.GetValue<string>("modeType");
        }

        #endregion

        #region 事件响应

        /// <summary>
        /// Uses the GetLimit overload that returns bool directly. When permission functionno is not
        /// held, the comma-separated fields go to a DynamicColumn over the grid. Example: in BS
        /// mode without 1949, the fields aptotal, preaptotal and allaptotal are passed.
        /// </summary>
        private void AddFieldLimit(int functionno, string datafield)
        {
            if (!Service.GetLimit(functionno))
            {
                ClientCommonLibrary.Common.DynamicColumn dynamicColumn = new ClientCommonLibrary.Common.DynamicColumn(Form.grid, false);
                dynamicColumn.AddFieldLimit(datafield);
            }
        }
        /// <summary>
        /// First blocks the action when the account set is not formal. Then TypeInfoFunction is
        /// checked through the callback overload of GetLimit. The editor opens only if that result
        /// and GetDetailLimit are both true.
        /// </summary>
        internal void DoBtnAddClick(object sender, EventArgs e)
        {
            //查询帐套新增不可用。
            UIUtils.CheckError(ClientCommonLibrary.Common.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            Service.GetLimit(TypeInfoFunction, delegate(bool result)
            {
                UIUtils.CheckError(!result || !Service.GetDetailLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");
                // BC opens the CtypeInfo editor and every other mode opens the BtypeInfo editor.
                // Both are given identical page parameters.
                if (PageParams["modeType"].ToString() == "BC")
                {
                    //往来单位信息
                    CommonClient.BaseTypeInfo.CtypeInfoAction action = new CommonClient.BaseTypeInfo.CtypeInfoAction();
                    action.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Add;
                    // With no grid row selected, typeId "00000" is passed, the same id DoSelectAll
                    // uses for its all-records entry.
                    string typeID = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                    action.PageParams["typeId"] = typeID;
                    // The editor receives the current parent from queryParams.
                    action.PageParams["parId"] = queryParams["parID"].ToString();
                    action.PageParams["baseData"] = GetBaseInfo(typeID);
                    action.PageParams["BaseMode"] = hashKey;
                    action.PageParams["isListAdd"] = true;
                    action.PageParams["isAddChild"] = false;
                    action.PageParams["BlankData"] = true;
                    // After the editor adds a record, DoRefreshGrid is called with the new type id
                    // and false.
                    action.OnUpdateListAfterAdd +=
                        delegate(bool addChild, string newTypeID)
                        {
                            DoRefreshGrid(newTypeID, false);
                        };
                    action.ExecuteModal();

                }
                else
                {
                    //供应商信息
                    CommonClient.BaseTypeInfo.BtypeInfoAction action = new CommonClient.BaseTypeInfo.BtypeInfoAction();
                    action.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Add;
                    // Same typeId fallback to "00000" as in the BC branch.
                    string typeID = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                    action.PageParams["typeId"] = typeID;
                    action.PageParams["parId"] = queryParams["parID"].ToString();
                    action.PageParams["baseData"] = GetBaseInfo(typeID);
                    action.PageParams["BaseMode"] = hashKey;
                    action.PageParams["isListAdd"] = true;
                    action.PageParams["isAddChild"] = false;
                    action.PageParams["BlankData"] = true;
                    // Same refresh with the new type id as in the BC branch.
                    action.OnUpdateListAfterAdd +=
                        delegate(bool addChild, string newTypeID)
                        {
                            DoRefreshGrid(newTypeID, false);
                        };
                    action.ExecuteModal();

                }
            });
        }

        #endregion

        #region 界面方法
        /// <summary>
        /// Copies one grid row into a Btype using the column prefix of the current mode. For
        /// example, in BS mode TypeId comes from bvtypeid and FullName from bvtypeid_bvbfullname.
        /// With any other modeType the Btype is built but never added to retRecords.
        /// </summary>
        protected override void AddOneBaseInfo(IHashObject row)
        {
            ClientCommonLibrary.Common.Btype btype = new ClientCommonLibrary.Common.Btype();
            btype.IsClient = row.GetValue<int>("isclient");
            if (hashKey == "BC")
            {
                btype.TypeId = row.GetValue<string>("bctypeid");
                btype.FullName = row.GetValue<string>("bctypeid_bcbfullname");
                btype.UserCode = row.GetValue<string>("bctypeid_bcbusercode");
                btype.SonNum = row.GetValue<int>("bctypeid_bcbsonnum");
                retRecords.Add(btype);
            }
            else if (hashKey == "BS")
            {
                btype.TypeId = row.GetValue<string>("bvtypeid");
                btype.FullName = row.GetValue<string>("bvtypeid_bvbfullname");
                btype.UserCode = row.GetValue<string>("bvtypeid_bvbusercode");
                btype.SonNum = row.GetValue<int>("bvtypeid_bvbsonnum");
                retRecords.Add(btype);
            }
            else if (hashKey == "BW")
            {
                btype.TypeId = row.GetValue<string>("bwtypeid");
                btype.FullName = row.GetValue<string>("bwtypeid_bwbfullname");
                btype.UserCode = row.GetValue<string>("bwtypeid_bwbusercode");
                btype.SonNum = row.GetValue<int>("bwtypeid_bwbsonnum");
                retRecords.Add(btype);
            }
            else if (hashKey == "B")
            {
                btype.TypeId = row.GetValue<string>("btypeid");
                btype.FullName = row.GetValue<string>("btypeid_bfullname");
                btype.UserCode = row.GetValue<string>("btypeid_busercode");
                btype.SonNum = row.GetValue<int>("btypeid_bsonnum");
                retRecords.Add(btype);
            }
            // These values are read no matter which mode branch ran.
            btype.SettleBTypeId = row.GetValue<string>("settlebtypeid");
            btype.UseQuality = row.GetValue<int>("bquality") == 1;
            // A null or empty settlebtypeid falls back to the record's own TypeId.
            if (string.IsNullOrEmpty(btype.SettleBTypeId)) btype.SettleBTypeId = btype.TypeId;
        }

        /// <summary>
        /// Child rows from GetSonData carry plain column names such as typeid and fullname rather
        /// than mode-prefixed ones. SettleBTypeId is not set here.
        /// </summary>
        private void AddClassSonInfo(IHashObject row)
        {
            ClientCommonLibrary.Common.Btype btype = new ClientCommonLibrary.Common.Btype();
            btype.IsClient = row.GetValue<int>("isclient");
            btype.TypeId = row.GetValue<string>("typeid");
            btype.FullName = row.GetValue<string>("fullname");
            btype.UserCode = row.GetValue<string>("usercode");
            btype.SonNum = row.GetValue<int>("sonnum");
            btype.UseQuality = row.GetValue<int>("bquality") == 1;
            retRecords.Add(btype);
        }

        /// <summary>
        /// Picking a class expands it into its child rows. A row without typeid sends an empty
        /// btypeid.
        /// </summary>
        protected override void AddClassBaseInfo(IHashObject row)
        {
            IHashObject hash = new HashObject();
            hash["btypeid"] = row.GetValue<string>("typeid", "");
            Service.GetSonData(hash, delegate(System.Collections.IList result)
            {
                foreach (HashObject sonRow in result)
                {
                    AddClassSonInfo(sonRow);
                }
                // Called inside the callback, so the records are returned only after every child
                // row has been added.
                ReturnSelectedRecords();
            });
        }

        //增加全选
        protected override void DoSelectAll()
        {
            // Replaces the selection with a single entry that has type id "00000".
            retRecords = new List<ClientCommonLibrary.Common.BaseInfo>();
            //添加全选项， 选适应的标题类型
            ClientCommonLibrary.Common.Btype btype = new ClientCommonLibrary.Common.Btype();
            btype.TypeId = "00000";
            // The name is "全部" followed by the form title with spaces, "类型", "1" and "2" removed.
            // For example, the title "供应商 类型1" gives "全部供应商".
            btype.FullName = string.Format("全部{0}", this.Form.Title.Replace(" ", "").Replace("类型", "").Replace("1", "").Replace("2", ""));
            btype.IsClient = 0;
            btype.SettleBTypeId = "";
            retRecords.Add(btype);
        }

        #endregion
  
        #region 事件实现

        /// <summary>
        /// Reads SelectOption and modeType, then calls OnFormLoading before setting the grid
        /// configuration.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption> selectOption = PageParams.GetValue<System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>>("SelectOption");
            string modeType = PageParams.GetValue<string>("modeType");
            OnFormLoading(sender, e);
            // Two sets of four configurations: one set when IncludeWH is in SelectOption, the
            // other when it is not, each chosen by modeType. An unhandled modeType leaves ConfigID
            // unchanged.
            if (selectOption.Contains(ClientCommonLibrary.Common.BaseSelectOption.IncludeWH))
            {
                //带单位
                if (modeType == "BC") Form.grid.ConfigID = 6001;
                else if (modeType == "BS") Form.grid.ConfigID = 6002;
                else if (modeType == "BW") Form.grid.ConfigID = 6003;
                else if (modeType == "B") Form.grid.ConfigID = 6004;
            }
            else
            {
                //不带单位
                if (modeType == "BC") Form.grid.ConfigID = 6005;
                else if (modeType == "BS") Form.grid.ConfigID = 6006;
                else if (modeType == "BW") Form.grid.ConfigID = 6007;
                else if (modeType == "B") Form.grid.ConfigID = 6008;
            }
        }
        /// <summary>
        /// 绑定表格数据后触发的事件
        /// </summary>
        protected override void DoAfterDataBind(object sender, EventArgs e)
        {
            //查询账套
            if (ClientCommonLibrary.Common.GlobalStaticParams.CompanyFlag == 0) return;//调整不判断
            // An empty parID counts as the top level.
            if (Form.btnAdd.IsVisible)
                Form.btnAdd.IsEnabled = !queryParams["parID"].ToString().StartsWith("s", StringComparison.Ordinal)
                    && !queryParams["parID"].ToString().StartsWith("c", StringComparison.Ordinal) && (ClientCommonLibrary.Common.GlobalStaticParams.CompanyFlag != 2 || !queryParams["parID"].ToString().StartsWith("a", StringComparison.Ordinal));
        }

        #endregion
    }
}
