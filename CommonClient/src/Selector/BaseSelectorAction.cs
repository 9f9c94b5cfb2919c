/*
 * Drives a selector dialog for tree-structured base records whose type IDs grow by five characters
 * per level, with "00000" as the root parent. Initialize finds the controls, hooks the grid and
 * form events, reads the select options from page parameters and sets the starting button states.
 * Moving around the tree rewrites queryParams["parID"] or the filter keys and reloads the grid
 * through grid.Pager.Refresh. This happens on a double-click into a class row, on the
 * previous-level button, on a tree click or through the filter box. Choosing rows first checks the
 * counts and, when configured, asks the server to validate them; it then builds retRecords as
 * BaseInfo items, stores them in the retRecords hidden field and closes the form with OK. The last
 * chosen ID and its parent are kept in static tables keyed by hashKey, so the next open can
 * reselect that row.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Carpa;
using Galbenia.Windows;
using Carpa.Common;
using CommonClient.Message;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;


namespace CommonClient.Selector
{
    /// <summary>
    /// 选择器服务代理父类
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public abstract class BaseSelectorAction<TForm, TService> : PageAction<TForm, TService>
        where TForm : Form
        where TService : BaseSelectorServiceProxy
    {
        /// <summary>
        /// Static, so it is shared by every instance of the same closed generic type (one per
        /// TForm/TService pair). It maps hashKey to the parent ID of the last returned row;
        /// SaveLastSelected writes it and GetLastSelectedParId reads it.
        /// </summary>
        protected static HashObject lastParId = new HashObject();
        /// <summary>
        /// Also static per closed generic type; maps hashKey to the last returned type ID, which
        /// SetGridRowIndexByTypeId and OnFormLoaded use to restore the selection on the next open.
        /// </summary>
        protected static HashObject lastSelectedTypeId = new HashObject();
        /// <summary>
        /// Options from PageParams["SelectOption"]; they decide which buttons show, whether check
        /// boxes are used, and whether class rows or end-level rows may be returned.
        /// </summary>
        protected List<BaseSelectOption> selectOption;
        protected Button btnAdd;
        protected Button btnSelectAll;
        protected Button btnPreLevel;
        protected Button btnPath;
        protected CheckBox chkMatch;

        protected XWGrid grid;
        protected MultiSelectColumn chkColumn;
        protected string editorUrl;
        protected HashObject queryParams;
        protected HiddenField hdField;
        protected SelectorEdit edtFilter;
        protected Label lblClassPath;
        protected TreeView treeView;
        protected CheckBox chkExpandAll;

        /// <summary>
        /// Permission function number passed to Service.GetLimit before the add editor may open.
        /// </summary>
        protected int TypeInfoFunction;
        /// <summary>
        /// Result list; rebuilt on each selection and handed out through the hidden field in
        /// ReturnSelectedRecords.
        /// </summary>
        public List<BaseInfo> retRecords = new List<BaseInfo>();
        protected bool useMutiSelect = false;
        protected bool isOnlyOneRow = false;
        /// <summary>
        /// Holds the parent ID shown before the previous-level button moved up, so DoRefreshGrid
        /// can reselect that row in the parent's list; OnTVSelectionChanged clears it.
        /// </summary>
        private string preParId = "";
        /// <summary>
        /// Key for the kind of base record. It names the config group (hashKey + "Type"), chooses
        /// the type names in GetBasicTypeName and GetBaseType, and keys the static last-selection
        /// tables.
        /// </summary>
        protected string hashKey = "";
        /// <summary>
        /// Row field whose positive value marks a class row that has children; CheckSonnum reads
        /// it.
        /// </summary>
        protected string sonNumField = "sonnum";
        protected string fullNameField = "fullname";
        /// <summary>
        /// Counts of checked class rows and checked end-level rows, filled by GetSelectedItemCount;
        /// both stay zero in single-select mode.
        /// </summary>
        protected int nClassCount = 0;
        protected int nSonCount = 0;
        /// <summary>
        /// Type name of the first visible base-info column; when set, GetFullPath builds the path
        /// from local lookups instead of reading fullNameField.
        /// </summary>
        private String gridTypeName = "";
        /// <summary>
        /// True until the first AfterDataBind, so the last selection is restored only once per
        /// dialog.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// Optional callback run after the form is closed with OK, receiving the hidden field that
        /// holds retRecords.
        /// </summary>
        public SelectorSelectedHandler OnSelected;

        /// <summary>
        /// Name of the server procedure used by CheckSelectBaseValid; an empty name turns that
        /// check off.
        /// </summary>
        protected String FCheckSelectedValidProc = "";

        /// <summary>
        /// Set once DoBtnPathClick has widened the path label, so later clicks keep that width.
        /// </summary>
        protected bool HasSetPatnLength;
        protected List<String> dLoadBaseList = new List<string>();
        /// <summary>
        /// 上次选择的选择器的父ID
        /// </summary>
        public static HashObject LastParentId { get { return lastParId; } }

        public BaseSelectorAction()
            : base() { }

        public BaseSelectorAction(TForm form)
            : base(form) { }

        /// <summary>
        /// Order matters here: selectOption must be read before InitControls sets button
        /// visibility. gridTypeName is read last, so any path shown during setup uses
        /// fullNameField.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            FCheckSelectedValidProc = ServerContext["CheckSelectedValidProc"].ToString();

            Form.KeyDown += new KeyEventHandler(DoFormKeyDown);

            btnAdd = Form.FindControl<Button>("btnAdd");
            btnSelectAll = Form.FindControl<Button>("btnSelectAll");
            btnPreLevel = Form.FindControl<Button>("btnPreLevel");
            edtFilter = Form.FindControl<SelectorEdit>("edtFilter");
            if (edtFilter != null)
            {
                edtFilter.DoubleClick += new EventHandler<CancelEventArgs>(DoFilterDoubleClick);
            }

            grid = Form.FindControl<XWGrid>("grid");
            // Three AfterDataBind handlers run in this order on each bind: path label update,
            // one-time restore of the last selected row, then the add-button rule.
            grid.AfterDataBind += DoRefreshPath;
            grid.AfterDataBind += SetGridRowIndexByTypeId;
            grid.AfterDataBind += DoAfterDataBind;
            grid.SelectionChanged += DoSelectionChanged;
            chkColumn = grid.FindColumn("checked") as MultiSelectColumn;
            // The hidden field's object is kept by reference, so later edits to queryParams feed
            // every grid.Pager.Refresh call.
            queryParams = Form.FindControl<HiddenField>("queryParams").Value as HashObject;
            selectOption = PageParams.ContainsKey("SelectOption") ? (List<BaseSelectOption>)PageParams["SelectOption"] : new List<BaseSelectOption>();
            // Check boxes imply that class rows may be chosen, so UseChk adds SelectClass when it
            // is missing; a list passed in PageParams is changed in place.
            if (selectOption.Contains(BaseSelectOption.UseChk)&&!selectOption.Contains(BaseSelectOption.SelectClass))
            {
                selectOption.Add(BaseSelectOption.SelectClass);
            }
            hdField = Form.FindControl<HiddenField>("retRecords");
            lblClassPath = Form.FindControl<Label>("lblClassPath");
            btnPath = Form.FindControl<Button>("btnPath");
            treeView = Form.FindControl<TreeView>("BaseInfoTree");
            chkExpandAll = Form.FindControl<CheckBox>("chkExpandAll");
            chkMatch = Form.FindControl<CheckBox>("chkMatch");
            if (chkMatch != null)
            {
                // The exact-match box starts from the saved client config value, with "1" meaning
                // checked; each click saves the new state, and PageParams["IsMatch"] carries it as
                // 0 or 1.
                chkMatch.IsChecked = GetBaseConfig("精确匹配", "0") == "1";
                chkMatch.Click += DoCheckMatchClick;
                PageParams["IsMatch"] = chkMatch.IsChecked.ToInt();
            }
            else
            {
                PageParams["IsMatch"] = 0;
            }

            string filterStr = PageParams.ContainsKey("filterStr") ? PageParams.GetValue<string>("filterStr") : "";
            // Without a filter string the page starts in browse mode, so isFilter and isEnter are
            // forced to false; when a filter is given on open, the add button is hidden below.
            if (string.IsNullOrEmpty(filterStr)) { PageParams["isFilter"] = false; PageParams["isEnter"] = false; }

            InitControls();

            CommonFunc.HideGridSelectColumn(grid);

            if (!string.IsNullOrEmpty(filterStr) && PageParams.GetValue<bool>("isFilter", false) && btnAdd != null)
                btnAdd.IsVisible = false;


            if (this.btnAdd != null)
                this.btnAdd.Width = 65;

            if (this.btnSelectAll != null)
                this.btnSelectAll.Width = 65;

            if (this.btnPreLevel != null)
                this.btnPreLevel.Width = 65;

            if (this.btnPath != null)
                this.btnPath.Width = 65;

            if (this.Form.FindControl<Button>("btnSelect") != null)
                this.Form.FindControl<Button>("btnSelect").Width = 65;

            Button btnExit = Form.FindControl<Button>("btnExit");
            if (btnExit != null)
            {

                btnExit.Width = 65;
                btnExit.Click += DoFormClose;
            }

            // Resets the one-time widening done by DoBtnPathClick.
            HasSetPatnLength = false;
            SetClassPathWidth();
            // The previous-level button starts enabled only below the root and when not filtering;
            // see IsEnablePreLevel.
            IsEnablePreLevel(queryParams.Clone().GetValue<string>("parID"));
            gridTypeName = GetTypeNameFromGrid();

        }

        /// <summary>
        /// 设置基础资料路径的宽度
        /// </summary>
        protected void SetClassPathWidth()
        {
            // The label takes the grid width minus the match box and filter box, plus the tree
            // width when the tree is visible; for example a grid of 600, a box of 80, a filter of
            // 200 and a tree of 150 give 470.
            if (lblClassPath == null) return;
            double cpWidth = grid.Width - chkMatch.Width - edtFilter.Width;
            if (treeView != null && treeView.IsVisible)
                cpWidth += treeView.Width;
            lblClassPath.Width = cpWidth;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoFormClose(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }


        private void DoFormKeyDown(object sender, KeyEventArgs e)
        {
            // Escape first climbs one level when the filter box is empty and the previous-level
            // button is enabled; with filter text, or at the root, it cancels the dialog.
            switch (e.Key)
            {
                case Key.Escape:

                    bool emptyFilter = edtFilter == null || string.IsNullOrEmpty(edtFilter.Text.Trim());

                    if (emptyFilter && btnPreLevel != null && btnPreLevel.IsEnabled)
                        btnPreLevel.DoClick();
                    else
                        this.Form.DoCancel();
                    break;
                default:
                    break;
            }
        }


        protected void SetBaseConfig(string AItem, string ADefault = "")
        {
            // Stores a client setting under the group hashKey + "Type"; a failure shows the
            // exception message and is otherwise swallowed.
            string type = hashKey;
            try
            {
                Service.SetClientConfig(AItem, ADefault, type + "Type");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
        }

        protected string GetBaseConfig(string AItem, string ADefault = "")
        {
            // Reads a client setting from the same hashKey + "Type" group, falling back to
            // ADefault.
            string type = hashKey;
            return Service.GetClientConfig(AItem, ADefault, type + "Type");
        }

        private void DoCheckMatchClick(object sender, EventArgs e)
        {
            if (!(sender is CheckBox)) return;
            // Saves the exact-match state as "1" or "0" on each click.
            SetBaseConfig("精确匹配", (sender as CheckBox).IsChecked.ToInt().ToString());
        }

        /// <summary>
        /// 刷新选中路径
        /// </summary>
        private void DoRefreshPath(object sender, EventArgs e)
        {
            // This handler and DoSelectionChanged both redraw the path label for the focused row,
            // one after a bind and one after a focus change.
            GetFullPath(grid.SelectedRowData);
        }

        private void DoSelectionChanged(object sender, EventArgs e)
        {
            GetFullPath(grid.SelectedRowData);
        }

        protected void IsEnablePreLevel(string parid)
        {
            if (btnPreLevel == null) return;
            // Disabled at the root ("00000") or with no parent ID; otherwise the button follows
            // queryParams["isFilter"], enabled only while not filtering.
            if (parid == "00000" || string.IsNullOrEmpty(parid))
            {
                btnPreLevel.IsEnabled = false;
            }
            else
            {
                btnPreLevel.IsEnabled = !queryParams.GetValue<bool>("isFilter", false);
            }
        }



        #region 初始化控件

        /// <summary>
        /// Sets visibility of the add, select-all and check-box controls from selectOption;
        /// subclasses may override it.
        /// </summary>
        protected virtual void InitControls()
        {
            ShowBtnAdd();
            ShowBtnSelectClass();
            ShowBtnSelectAll();
            ShowMutiSelect();
        }

        protected virtual void ShowBtnAdd()
        {
            if (btnAdd != null) btnAdd.IsVisible = selectOption.Contains(BaseSelectOption.CanAdd);
        }

        private void ShowBtnSelectClass()
        {
        }

        private void ShowBtnSelectAll()
        {
            if (btnSelectAll != null) btnSelectAll.IsVisible = selectOption.Contains(BaseSelectOption.UseSelectAll);
        }

        private void ShowMutiSelect()
        {
            if (chkColumn != null)
            {
                chkColumn.IsVisible = selectOption.Contains(BaseSelectOption.UseChk);
                useMutiSelect = chkColumn.IsVisible;
                // The grid is editable only when the check column is shown; otherwise it stays
                // read-only.
                grid.IsReadOnly = !useMutiSelect;
            }
        }

        #endregion 初始化控件

        #region 基础事件

        internal void DoBtnPathClick(object sender, EventArgs e)
        {
            // The first click widens the path label to the form width less the path button and a
            // 50-unit margin; later clicks only refresh the path text.
            if (!HasSetPatnLength && lblClassPath != null)
            {
                if (btnPath != null)
                    lblClassPath.Width = this.Form.ActualWidth - btnPath.ActualWidth - 50;
                else
                    lblClassPath.Width = this.Form.ActualWidth - 50;
                HasSetPatnLength = true;
            }
            GetFullPath(grid.SelectedRowData);
        }

        internal void DoSelectOnChange(object sender, EventArgs e)
        {
        }

        protected virtual void AddMultiSelectData()
        {
            // Adds each checked row as a BaseInfo, in the order of grid.SelectedItems.
            for (int k = 0; k < grid.SelectedItems.Count; k++)
                AddOneBaseInfo((IHashObject)grid.SelectedItems[k]);
        }

        internal virtual void DoBtnSelectClick(object sender, EventArgs e)
        {
            // An empty list returns nothing and leaves the dialog open. Otherwise the selection is
            // validated, turned into retRecords and returned. Validation in
            // CheckSelectedItemSonnum can stop the method before anything is returned.
            if (grid.RecordCount == 0) return;

            int nSelCount = 0;
            CheckSelectedItemSonnum(ref nSelCount);
            retRecords = new List<BaseInfo>();
            dLoadBaseList.Clear();

            // With SelectClass and exactly one checked class row, that class's children are
            // returned. Because nClassCount is counted only in multi-select mode, this branch
            // needs check boxes in use.
            if (selectOption.Contains(BaseSelectOption.SelectClass) && nClassCount == 1 && nSelCount == 1)
                AddClassBaseInfo(useMutiSelect ? (IHashObject)grid.SelectedItems[0] : grid.SelectedRowData);
            else
            {
                if (useMutiSelect)
                {
                    if (nSelCount > 0)
                    {
                        AddMultiSelectData();
                    }
                    else
                    {
                        // Nothing checked: the focused row is used instead, expanded to its
                        // children when it is a class, or returned alone when it is an end-level
                        // row.
                        if (CheckSonnum(grid.SelectedRowData))
                        {
                            AddClassBaseInfo(grid.SelectedRowData);
                        }
                        else
                            AddOneBaseInfo(grid.SelectedRowData);
                    }
                }
                else
                    AddOneBaseInfo(grid.SelectedRowData);
            }

            ReturnSelectedRecords();
        }
        protected virtual void CheckSelectedItemSonnum(ref int nSelCount)
        {
            // Counts the checked rows, then rejects selections the options forbid. Without
            // EndLevel or SelectClass no class row may be chosen, never more than one class may be
            // chosen, and a class may never be mixed with end-level rows. Then the server check
            // runs.
            GetSelectedItemCount();

            if (!selectOption.Contains(BaseSelectOption.EndLevel) && !selectOption.Contains(BaseSelectOption.SelectClass))
            {
                if (useMutiSelect)
                    UIUtils.CheckError(nClassCount > 0, "不能选择一类基础资料。");
                else
                    UIUtils.CheckError(CheckSonnum(grid.SelectedRowData), "不能选择一类基础资料。");
            }

            UIUtils.CheckError(nClassCount > 1, "只能选择一个类。");
            UIUtils.CheckError(nClassCount > 0 && nSonCount > 0, "不能同时选择大类和末级基础资料。");

            CheckSelectBaseValid();

            // In single-select mode this is always 0, since GetSelectedItemCount counts nothing
            // there.
            nSelCount = (nClassCount + nSonCount);
        }

        /// <summary>
        /// 获取基础资料类型的名称，用于调用后台的基础资料值的检查
        /// </summary>
        /// <returns></returns>
        protected String GetBasicTypeName()
        {
            String modeType = PageParams.GetValue<String>("modeType");

            // Maps hashKey to the type name the server check expects, for example "E2" gives
            // "EType2"; keys not listed return the page's modeType.
            switch (hashKey)
            {
                case "A":
                    return "AType";
                case "P":
                    return "PType";
                case "B":
                    return "BType";
                case "E":
                    return "EType";
                case "E2":
                    return "EType2";
                case "K":
                    return "KType";
                case "D":
                    return "DType";
                case "Z":
                    return "RType";
                case "Q":
                    return "TType";
                case "M":
                    return "MType";
                case "CT1":
                    return "ZFType";
                case "CT2":
                    return "ZSType";
                case "BC":
                    return "BCType";
                case "BS":
                    return "BVType";
                case "VCH":
                    return "VchType";
                case "GP":
                    return "IType";
                case "J":
                    return "JType";
                case "O":
                    return "OType";
                case "GX":
                    return "GXType";
                case "PS":
                    return "PSType";
                case "CT3":
                    return "Custom3";
                case "CT4":
                    return "Custom4";
                case "TI":
                    return "TIType";
                default:
                    return modeType;
            }
        }

        protected virtual void CheckSelectBaseValid()
        {
            // Asks the server procedure about each checked row, or about the focused row when
            // multi-select is off or nothing is checked. It collects every error message whose
            // retCode is negative.
            if (String.IsNullOrEmpty(this.FCheckSelectedValidProc)) return;
            MessageComm msgComm = new MessageComm();

            Int32 vchType = PageParams.GetValue<Int32>("vchtype", 0);
            String billDate = PageParams.GetValue<String>("billDate", "");
            // An empty bill date falls back to the current log-on date.
            billDate = String.IsNullOrEmpty(billDate) ? GlobalStaticParams.CurrLogOnDate : billDate;
            String baseType = GetBasicTypeName();

            if ((this.useMutiSelect) && (grid.SelectedItems != null) && (grid.SelectedItems.Count > 0))
            {
                for (int i = 0; i < grid.SelectedItems.Count; i++)
                {
                    String typeID = ((IHashObject)grid.SelectedItems[i]).GetValue<String>(grid.TypeIdField, "");

                    IHashObject result = Service.CheckSelectBaseValid(this.FCheckSelectedValidProc, vchType, billDate, baseType, typeID);
                    if (result.GetValue<Int32>("retCode") < 0)
                        msgComm.AddMsg(result.GetValue<String>("errMsg"));
                }

            }
            else if (grid.SelectedRowData != null)
            {
                String typeID = grid.SelectedRowData.GetValue<String>(grid.TypeIdField, "");
                // The single-row path passes the same mapped type name as the multi-select path.
                IHashObject result = Service.CheckSelectBaseValid(this.FCheckSelectedValidProc, vchType, billDate, baseType, typeID);
                if (result.GetValue<Int32>("retCode") < 0)
                    msgComm.AddMsg(result.GetValue<String>("errMsg"));
            }

            //控制中断程序执行
            if (msgComm.HasMsg())
            {
                // All collected messages are shown together, then AbortException stops the caller,
                // so DoBtnSelectClick and DoOneBaseInfo never reach ReturnSelectedRecords.
                msgComm.ShowMsg();
                throw new AbortException();

            }
        }


        protected void GetSelectedItemCount()
        {
            // Resetting both counts first keeps values from an earlier call out of the result.
            nClassCount = nSonCount = 0;
            if (useMutiSelect)
            {
                for (int k = 0; k < grid.SelectedItems.Count; k++)
                    if (CheckSonnum((IHashObject)grid.SelectedItems[k])) nClassCount++;
                    else nSonCount++;
            }
        }

        protected bool CheckSelectedItemNull()
        {
            // True when nothing is chosen: no checked rows in multi-select, no focused row
            // otherwise.
            if (useMutiSelect)
                return grid.SelectedItems.Count == 0;
            else
                return grid.SelectedRowData == null;
        }

        protected virtual void AddOneBaseInfo(IHashObject row)
        {
            // Copies the row into a new BaseInfo and sets its ID, full name, user code and child
            // count. "fullname" must be present, while a missing user code becomes "".
            BaseInfo r = new BaseInfo();
            r.SetInitialValue(row);
            r.TypeId = row.GetValue<string>(grid.TypeIdField, "");
            r.FullName = row["fullname"].ToString();
            r.UserCode = row.GetValue<string>("usercode", "");
            r.SonNum = row.GetValue<int>(sonNumField);
            retRecords.Add(r);
        }

        protected virtual void RemoveOneBaseInfo(IHashObject row)
        {
            // Builds a BaseInfo from the row and removes a matching entry from retRecords; whether
            // one matches depends on BaseInfo equality.
            BaseInfo r = new BaseInfo();

            r.TypeId = row.GetValue<string>(grid.TypeIdField, "");
            r.FullName = row["fullname"].ToString();
            r.UserCode = row["usercode"].ToString();
            r.SonNum = row.GetValue<int>(sonNumField);
            retRecords.Remove(r);
        }

        protected bool CheckSonnum(IHashObject row)
        {
            // A row is a class when sonnum is present and greater than zero; null rows and rows
            // without the field count as end-level.
            return row != null && row.ContainsKey(sonNumField) && row.GetValue<int>(sonNumField) > 0;
        }

        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            if (grid == null) return;
            // Marks class rows in the row-number column with a trailing asterisk, so "3" becomes
            // "3*".
            if ((e.RowData != null) && (CheckSonnum((IHashObject)e.RowData)))
            {
                e.RowNo = String.Format("{0}*", e.RowNo);
            }
        }

        private bool CheckSelectItemAllSonnum()
        {
            // True only if every chosen row is a class; in multi-select with no checked rows it
            // returns true.
            if (useMutiSelect)
            {
                for (int k = 0; k < grid.SelectedItems.Count; k++)
                    if (!CheckSonnum((IHashObject)grid.SelectedItems[k]))
                        return false;
            }
            else
            {
                if (!CheckSonnum(grid.SelectedRowData))
                    return false;
            }
            return true;
        }

        protected virtual void AddClassBaseInfo(IHashObject row)
        {
            // Fetches the row's children from the server and adds each one. If none come back, the
            // row itself is added when it has no children by sonnum or when EndLevel is set;
            // otherwise nothing is added.
            System.Collections.IList list = Service.GetSonData(row.GetValue<string>(grid.TypeIdField, ""));
            foreach (HashObject o in list)
                AddOneBaseInfo(o);
            if (list.Count > 0) return;
            if (!(CheckSonnum(row)) || selectOption.Contains(BaseSelectOption.EndLevel))
                AddOneBaseInfo(row);
        }

        public virtual void ReturnSelectedRecords()
        {
            // Publishes retRecords through the hidden field, records the last selection and closes
            // the form with OK. OnSelected then receives the hidden field, which already holds the
            // list.
            hdField.Value = retRecords;
            SaveLastSelected();
            this.Form.DoOk();
            if (OnSelected != null)
            {
                OnSelected(hdField);
            }
        }

        protected virtual string GetBaseHashKey()
        {
            // The base version returns an empty key, which OnFormLoading uses as the config group
            // prefix; subclasses may override it.
            return "";
        }

        protected string GetBaseType()
        {
            // Maps hashKey to the kind letter passed to GetBaseInfo: "B", "BS" and "BW" give "b",
            // "Z" gives "r", "BC" gives "c", and any other key passes unchanged.
            String retVal = this.hashKey;

            switch (this.hashKey)
            {
                case "B":
                case "BS":
                case "BW":
                    retVal = "b";
                    break;
                case "Z":
                    retVal = "r";
                    break;
                case "BC":
                    retVal = "c";
                    break;
            }

            return retVal;
        }

        protected IHashObject GetBaseInfo(string typeid)
        {
            return Service.GetBaseInfo(GetBaseType(), typeid);
        }

        internal void DoBtnSelectAllClick(object sender, EventArgs e)
        {
            // Returns a single "all" record instead of the chosen rows.
            DoSelectAll();
            ReturnSelectedRecords();
        }

        protected virtual void DoSelectAll()
        {
            retRecords = new List<BaseInfo>();
            // The record uses the root ID "00000" and a name built from the form title: spaces,
            // "类型", "1" and "2" are removed and "全部" is prefixed, so a title "部门 1" gives "全部部门".
            BaseInfo r = new BaseInfo();
            r.TypeId = "00000";
            r.FullName = string.Format("全部{0}", Form.Title.Replace(" ", "").Replace("类型", "").Replace("1", "").Replace("2", ""));
            retRecords.Add(r);
        }

        /// <summary>
        /// 定位行
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private int LocateRowInGrid(string fieldName, string value)
        {
            // Returns the first row index whose field equals the value, or -1 for an empty field
            // name, an empty source or no match.
            int rowIndex = -1;
            if (string.IsNullOrEmpty(fieldName)) return rowIndex;
            if (grid.DataSource.Count == 0) return rowIndex;
            for (int i = 0; i < grid.RowCount; i++)
            {
                IHashObject row = grid.GetRowData(i);
                if (row == null) continue;
                if (row.ContainsKey(fieldName))
                {
                    if (row.GetValue<string>(fieldName) == value)
                    {
                        rowIndex = i;
                        break;
                    }
                }
            }
            return rowIndex;
        }


        internal void DoBtnAddClick(object sender, EventArgs e)
        {
            // Opens the editor to add a record under the current parent, but only after checking
            // that the account is a formal one and that the user has the add permission for
            // TypeInfoFunction.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(Service.GetLimit(TypeInfoFunction) == false, "你没有增加该基础资料的权限，请先在权限设置中设置。");

            HashObject editorPageParams = new HashObject();
            editorPageParams["parId"] = queryParams["parID"].ToString();
            // With no focused row the editor gets the root ID "00000" as context.
            string typeid = grid.SelectedRowData == null ? "00000" : ((HashObject)grid.SelectedRowData).GetValue<string>(grid.TypeIdField, "");
            editorPageParams["typeId"] = typeid;

            editorPageParams["baseData"] = GetBaseInfo(typeid);
            editorPageParams["cMode"] = OperationMode.Add;
            editorPageParams["isAddChild"] = false;
            editorPageParams["BaseMode"] = hashKey;
            editorPageParams["BlankData"] = true;
            Form form = PageManager.ShowModal(editorUrl, editorPageParams);

            // The editor's action is inspected by reflection for an OnUpdateListAfterAdd event.
            // When found, RefreshBaseData is attached with the delegate type the event declares,
            // matched by name, so the list reloads and selects the new record.
            var onUpdateListAfterAddEvent = form.Action.GetType().GetEvent("OnUpdateListAfterAdd");

            if (onUpdateListAfterAddEvent != null)
            {
                if (onUpdateListAfterAddEvent.EventHandlerType.Name == "UpdateListAfterAddEventHandler")
                    onUpdateListAfterAddEvent.AddEventHandler(form.Action, new UpdateListAfterAddEventHandler(RefreshBaseData));
                if (onUpdateListAfterAddEvent.EventHandlerType.Name == "UpdateSimpleListAfterAddEventHandler")
                    onUpdateListAfterAddEvent.AddEventHandler(form.Action, new UpdateSimpleListAfterAddEventHandler(RefreshBaseData));
            }
            else
            {
                // Editors without that event only trigger a reload when their form closes. The
                // previous-level button is disabled while loading and restored afterwards by the
                // usual rule.
                form.Closed += (sender1, e1) =>
                {
                    if (btnPreLevel != null)
                        btnPreLevel.IsEnabled = false;
                    grid.Pager.Refresh(queryParams, () =>
                    {
                        if (btnPreLevel != null)
                            btnPreLevel.IsEnabled = queryParams["parID"].ToString() != "00000" && !queryParams.GetValue<bool>("isFilter", false);

                        if (grid.RecordCount == 0 && lblClassPath != null) lblClassPath.Text = "";
                    });
                };
            }
        }

        private void RefreshBaseData(bool isAddChild, string newTypeID)
        {
            // Reloads the current level, reapplies the previous-level rule, clears the path when
            // the list is empty and selects the row whose ID equals newTypeID.
            grid.Pager.Refresh(queryParams, () =>
            {
                if (btnPreLevel != null)
                    btnPreLevel.IsEnabled = queryParams["parID"].ToString() != "00000" && !queryParams.GetValue<bool>("isFilter", false);

                if (grid.RecordCount == 0 && lblClassPath != null) lblClassPath.Text = "";

                LocateByNewTypeID(newTypeID);
            });
        }

        /// <summary>
        /// 定位新项所在的行
        /// </summary>
        /// <param name="newTypeID"></param>
        /// <returns></returns>
        private bool LocateByNewTypeID(string newTypeID)
        {
            // Selects the row for newTypeID using FindSame; returns false for an empty ID or no
            // match.
            if (!string.IsNullOrEmpty(newTypeID))
            {
                int index = FindSame(newTypeID);
                if (index >= 0)
                {
                    grid.SelectedRowIndex = index;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 得到网格行键值
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        protected virtual string GetGridRowKeyValue(IHashObject rowData)
        {
            // Key that DoRefreshGrid compares with preParId to find the earlier parent's row;
            // subclasses may key rows differently.
            return rowData.GetValue<string>(grid.TypeIdField);
        }


        protected void DoRefreshGrid(string newTypeID, bool canLocateRow = true)
        {
            // Disables the previous-level button until the load returns. Afterwards it selects
            // newTypeID when given; otherwise, if canLocateRow and preParId are set, it selects
            // the row whose key equals preParId. The path shows row 0 as a fallback.
            if (this.btnPreLevel != null)
                this.btnPreLevel.IsEnabled = false;
            this.grid.Pager.Refresh(this.queryParams,
                () =>
                {
                    if (this.btnPreLevel != null)
                        this.btnPreLevel.IsEnabled = (this.queryParams["parID"].ToString() != "00000") && (!this.queryParams.GetValue<bool>("isFilter", false));
                    bool find = false;
                    if (!string.IsNullOrEmpty(newTypeID))
                    {
                        if (LocateByNewTypeID(newTypeID))
                        {
                            find = true;
                        }
                    }
                    else if ((canLocateRow) && (!string.IsNullOrEmpty(this.preParId)))
                    {
                        // The match is applied through the dispatcher, so find is still false at
                        // the row-0 fallback below: the path first shows row 0 and is then
                        // replaced by the matched row. The loop breaks right after the match, so
                        // the captured nRow keeps the matched index.
                        Action rowPosChanged = null;

                        for (int nRow = 0; nRow < grid.RecordCount; nRow++)
                        {
                            IHashObject rowData = this.grid.GetRowData(nRow);
                            string key = this.GetGridRowKeyValue(rowData);
                            if ((rowData == null) || (string.IsNullOrEmpty(key))) continue;
                            if (this.preParId.Equals(key))
                            {
                                rowPosChanged = () =>
                                {
                                    this.GetFullPath(this.grid.GetRowData(nRow));
                                    this.grid.SelectedRowIndex = nRow;
                                    find = true;
                                };
                                this.Form.Dispatcher.BeginInvoke(rowPosChanged);
                                break;
                            }
                        }
                    }
                    if ((!find) && (this.grid.RecordCount > 0)) this.GetFullPath(this.grid.GetRowData(0));
                    if (this.grid.RecordCount == 0 && this.lblClassPath != null) this.lblClassPath.Text = "";

                    // With no rows, the add-button rule runs directly here.
                    if (this.grid.RecordCount == 0)
                        DoAfterDataBind(null, null);
                }
                );
            // When the tree is shown, its selection is moved to the node for the current parID
            // through the dispatcher.
            Form.Dispatcher.BeginInvoke(() =>
            {
                if (AppUtils.ToBoolean(this.ServerContext["ShowTree"]))
                    LocateTreeNode(treeView.ChildNodes);
            });
        }

        /// <summary>
        /// 双击行
        /// </summary>
        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            IHashObject obj = grid.SelectedRowData;
            if (obj == null)
                return;

            DoOneBaseInfo(obj);

        }

        public void DoOneBaseInfo(IHashObject row)
        {
            // A class row drills into its children by becoming the parent and reloading. An
            // end-level row is validated and returned, and in multi-select any checked rows take
            // precedence over it.
            if (CheckSonnum(row))
            {
                queryParams["parID"] = row.GetValue<string>(grid.TypeIdField, "");
                DoRefreshGrid("");
            }
            else
            {
                int nSelCount = 0;
                CheckSelectedItemSonnum(ref nSelCount);
                if (useMutiSelect)
                {
                    if (nSelCount > 0)
                        AddMultiSelectData();
                    else
                        AddOneBaseInfo(row);
                }
                else
                {
                    AddOneBaseInfo(row);
                }
                ReturnSelectedRecords();
            }
        }

        internal void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            // Moves up one level and remembers the current parent in preParId so the reload
            // selects it; for example parID "0000100002" becomes "00001" and row "0000100002" is
            // selected.
            string parid = queryParams["parID"].ToString();
            preParId = parid;
            parid = GetParTypeId(parid);

            queryParams["parID"] = parid;
            DoRefreshGrid("");
        }

        protected string GetParTypeId(string typeid)
        {

            // Strips the last five-character segment: "0000100002" gives "00001", a five-character
            // ID such as "00001" gives "00000", and "00000" stays. Shorter or empty IDs also give
            // "00000".
            if (typeid.Length > 5)
                typeid = typeid.Substring(0, typeid.Length - 5);
            else if (typeid != "00000")
                typeid = "00000";

            return typeid;
        }

        /// <summary>
        /// 小键盘双击回车添加时，取消了选择器TextBox的DoubleClick事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFilterDoubleClick(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }
        internal virtual void DoBtnFilterClick(object sender, EventArgs e)
        {
            // An empty filter also returns to the root level. After the reload, the add button is
            // hidden while filter text is present and restored from options otherwise. The path is
            // cleared for filtered results, and the filter box regains focus when nothing matched.
            string filter = edtFilter.Text.Trim();
            if (string.IsNullOrEmpty(filter))
                queryParams["parID"] = "00000";

            queryParams["filterStr"] = filter;
            bool emptyFilter = string.IsNullOrEmpty(filter);
            queryParams["isFilter"] = !emptyFilter;
            if (chkMatch != null)
                queryParams["IsMatch"] = chkMatch.IsChecked.ToInt();
            else
                queryParams["IsMatch"] = 0;

            grid.Pager.Refresh(queryParams, () =>
            {
                if (btnPreLevel != null)
                    btnPreLevel.IsEnabled = (queryParams["parID"].ToString() != "00000") && (!queryParams.GetValue<bool>("isFilter", false));
                if (btnAdd != null)
                {
                    if (filter != "")
                        btnAdd.IsVisible = false;
                    else
                        ShowBtnAdd();
                }
                if (queryParams.GetValue<bool>("isFilter", false))
                {
                    if (lblClassPath != null)
                        lblClassPath.Text = string.Empty;
                }
                else
                    GetFullPath(grid.SelectedRowData);

                if (grid.DataSource.Count == 0 && edtFilter.CanFocus)
                    edtFilter.Focus();
            });
        }

        protected virtual string GetTypeNameFromGrid()
        {
            // Returns the TypeName of the first visible XWBaseInfoColumn, or "" when there is
            // none.
            if (grid == null)
                return "";

            foreach (Column col in grid.Columns)
                if (col is XWBaseInfoColumn && col.IsVisible)
                    return (col as XWBaseInfoColumn).TypeName;

            return "";
        }

        protected virtual string GetTypeIdField()
        {
            return grid.TypeIdField;
        }

        protected virtual void GetFullPath(IHashObject hash)
        {
            // With gridTypeName set, it walks up the ID five characters at a time, looks up each
            // level's name locally and joins the names with backslashes. Otherwise the label shows
            // the row's fullNameField.
            if (lblClassPath != null)
            {
                if (hash == null)
                {
                    lblClassPath.Text = "";
                }
                else if (!string.IsNullOrEmpty(gridTypeName))
                {
                    string tid = hash.GetValue<string>(GetTypeIdField());
                    if (string.IsNullOrEmpty(tid))
                    {
                        lblClassPath.Text = "";
                        return;
                    }
                    string path = "";
                    // Takes the part after the first underscore, or the whole name when there is
                    // none, so "fullname" stays "fullname".
                    string fieldName = fullNameField.Substring(fullNameField.IndexOf("_") + 1);
                    // For example, tid "0000100002" looks up "0000100002" as B, then "00001" as A,
                    // giving "A\B"; a remainder shorter than five characters ends the walk.
                    while (tid.Length >= 5)
                    {
                        if (string.IsNullOrEmpty(path))
                            path = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString(gridTypeName, fieldName, tid);
                        else
                            path = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString(gridTypeName, fieldName, tid)
                                + "\\" + path;

                        tid = tid.Substring(0, tid.Length - 5);
                    }
                    lblClassPath.Text = path;
                }
                else
                {
                    lblClassPath.Text = hash.GetValue<string>(fullNameField);
                }
            }
        }


        internal void OnRowKeyDown(object sender, DataGridRowKeyDownEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
            }
        }

        internal void DoTextEnterPress(object sender, EnterPressEventArgs e)
        {
            // Enter in the filter box runs the same filter as the filter button.
            DoBtnFilterClick(sender, e);
        }
        #endregion

        #region 定位方法

        private void SaveLastSelected()
        {
            // Records, per hashKey, the focused row's ID and its parent. Selectors with hashKey
            // "VCH" use the vtypeid field, and no focused row records "00000".
            string selectId = "";
            if (hashKey == "VCH")
                selectId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("vtypeid", "");
            else
                selectId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>(grid.TypeIdField, "");

            lastParId[hashKey] = GetParTypeId(selectId);
            lastSelectedTypeId[hashKey] = selectId;
        }

        private string GetLastSelectedParId()
        {
            // Parent of the last returned row for this hashKey, or "00000" if none is recorded.
            return lastParId.ContainsKey(hashKey) ? lastParId[hashKey].ToString() : "00000";
        }

        public string GetLastSelectedTypeId()
        {
            return lastSelectedTypeId.ContainsKey(hashKey) ? lastSelectedTypeId[hashKey].ToString() : "";
        }

        protected int FindSame(string typeid)
        {
            // Index of the first data-source row whose ID (vtypeid for "VCH") equals typeid, or
            // -1.
            int res = -1;
            System.Collections.IList dataSource = grid.DataSource;
            for (int i = 0; i < dataSource.Count; i++)
            {
                HashObject row = dataSource[i] as HashObject;
                string key = hashKey == "VCH" ? row.GetValue<string>("vtypeid", "") : row.GetValue<string>(grid.TypeIdField, "");
                if (row != null && key == typeid)
                {
                    res = i;
                    break;
                }
            }
            return res;
        }

        public virtual void SetGridRowIndexByTypeId(object sender, EventArgs e)
        {
            // Runs on the first bind only. If the last returned ID is in the list, it is selected
            // through the dispatcher after binding. If not, the grid reloads from the root and the
            // previous-level button is disabled.
            if (isFirst)
            {
                string lastTypeId = GetLastSelectedTypeId();
                if (!string.IsNullOrEmpty(lastTypeId))
                {
                    int rowindex = FindSame(lastTypeId);
                    if (rowindex >= 0)
                    {
                        Form.Dispatcher.BeginInvoke(() =>
                        {
                            grid.SelectedRowIndex = rowindex;
                        });
                    }
                    else
                    {
                        queryParams["parID"] = "00000";
                        grid.Pager.Refresh(queryParams, () =>
                        {
                            if (btnPreLevel != null)
                                btnPreLevel.IsEnabled = false;
                        });
                    }
                }
                isFirst = false;
            }
        }

        public virtual void OnFormLoaded(object sender, EventArgs e)
        {
            // The previous-level button stays enabled only when there are rows.
            if (btnPreLevel != null)
                btnPreLevel.IsEnabled = btnPreLevel.IsEnabled && (grid.RecordCount > 0);

            // When the page was opened by Enter and exactly one row matched, that row is taken at
            // once. Otherwise, an empty list while a last selection exists reloads from the root.
            if (PageParams.ContainsKey("isEnter") && PageParams.GetValue<bool>("isEnter"))
            {
                if (grid.DataSource.Count == 1)
                {
                    this.isOnlyOneRow = true;
                    DoOneBaseInfo((IHashObject)grid.DataSource[0]);
                }
            }
            else
            {
                string lastTypeId = GetLastSelectedTypeId();
                if (!string.IsNullOrEmpty(lastTypeId) && grid.RecordCount == 0)
                {
                    queryParams["parID"] = "00000";
                    grid.Pager.Refresh(queryParams,
                                       () => { if (btnPreLevel != null) btnPreLevel.IsEnabled = false; }
                                      );
                }
            }

            // With the tree shown, its first root node starts expanded.
            if (AppUtils.ToBoolean(this.ServerContext["ShowTree"]))
            {
                if (this.Form.FindControl<TreeView>("BaseInfoTree").ChildNodes[0] != null)
                    this.Form.FindControl<TreeView>("BaseInfoTree").ChildNodes[0].IsExpanded = true;
            }
        }

        /// <summary>
        /// 窗体加载之前
        /// </summary>
        public virtual void OnFormLoading(object sender, EventArgs e)
        {
            // Reads the exact-match setting from the GetBaseHashKey() + "Type" group before the
            // form loads.
            PageParams["IsMatch"] = Service.GetClientConfig("精确匹配", "0", GetBaseHashKey() + "Type");

        }

        internal void OnTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // Branch nodes get one icon; the leaf whose typeid equals the last returned parent
            // gets a second; all other leaves get a third.
            if (e.Node.ChildNodes.Count > 0)
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx1.png";
            else if ((e.Node.Data as HashObject).GetValue<string>("typeid", "") == GetLastSelectedParId())
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx3.png";
            else
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx2.png";
        }

        private void RenderNode(TreeNodeCollection c)
        {
            // Walks the whole tree depth-first and reassigns every icon. Here the selected leaf
            // gets the highlighted icon instead of the last-parent leaf.
            foreach (TreeNode node in c)
            {
                RenderNode(node);
                if (node.ChildNodes.Count > 0)
                    RenderNode(node.ChildNodes);
            }
        }

        private void RenderNode(TreeNode e)
        {
            if (e.ChildNodes.Count > 0)
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx1.png";
            else if (e == this.Form.FindControl<TreeView>("BaseInfoTree").SelectedNode)
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx3.png";
            else
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx2.png";
        }

        public virtual void OnTVSelectionChanged(object sender, EventArgs e)
        {


            // Clearing preParId keeps DoRefreshGrid from reselecting an earlier row. The node's
            // typeid then becomes the parent in both queryParams and PageParams. The
            // previous-level button is enabled below the root only when there is no filter text.
            this.preParId = "";
            this.Form.FindControl<TreeView>("BaseInfoTree").SelectedNode.IsExpanded = true;
            HashObject row = (this.Form.FindControl<TreeView>("BaseInfoTree").SelectedNode.Data as HashObject);

            RenderNode(this.Form.FindControl<TreeView>("BaseInfoTree").ChildNodes);

            string parid = row.GetValue<string>("typeid");
            btnPreLevel.IsEnabled = parid != "00000" && queryParams.GetValue<string>("filterStr", "") == "";

            queryParams["parID"] = parid;
            PageParams["parID"] = parid;

            grid.Pager.Refresh(queryParams, () =>
            {
                if (grid.RecordCount == 0 && lblClassPath != null) lblClassPath.Text = "";
            });
        }


        internal void OnExpandAllClick(object sender, EventArgs e)
        {
            // Unchecked collapses the direct children of the first root node; checked expands that
            // root and every node below it.
            if (!chkExpandAll.IsChecked)    //判断展开节点是否被“选中”
            {
                for (int i = 0; i < treeView.ChildNodes[0].ChildNodes.Count; i++)
                {
                    treeView.ChildNodes[0].ChildNodes[i].IsExpanded = false;
                }
            }
            else
            {
                if (this.Form.FindControl<TreeView>("BaseInfoTree").ChildNodes[0] != null)
                    this.Form.FindControl<TreeView>("BaseInfoTree").ChildNodes[0].IsExpanded = true;

                ExpandAllNode(treeView.ChildNodes[0]);
            }
        }

        private void ExpandAllNode(TreeNode node)
        {
            if (node.HasChildren)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    node.ChildNodes[i].IsExpanded = true;
                    ExpandAllNode(node.ChildNodes[i]);
                }
            }
        }

        private void LocateTreeNode(TreeNodeCollection nodes)
        {
            // Selects the tree node matching queryParams["parID"]. An empty or root parent selects
            // the first root node; otherwise a depth-first search runs and applies its match
            // through the grid pager's dispatcher.
            if (treeView == null)
                return;
            if (this.queryParams["parID"].Equals("") || this.queryParams["parID"].Equals("00000"))
            {
                treeView.SelectedNode = treeView.ChildNodes[0];
            }
            else
            {
                foreach (TreeNode node in nodes)
                {
                    if (LocatedTreeNode(node))
                    {
                        break;
                    }
                    if (node.ChildNodes.Count > 0)
                        LocateTreeNode(node.ChildNodes);
                }
            }
        }

        private bool LocatedTreeNode(TreeNode node)
        {
            // On a match, the ancestors are expanded before the node itself is expanded and
            // selected, so it becomes visible.
            if ((node.Data as HashObject).GetValue<string>("typeid") == this.queryParams["parID"].ToString())
            {
                Action set = () =>
                    {
                        ExpandParentNode(node);
                        node.IsExpanded = true;
                        this.treeView.SelectedNode = node;
                    };
                grid.Pager.Dispatcher.BeginInvoke(set);
                return true;
            }
            else
                return false;
        }

        private void ExpandParentNode(TreeNode node)
        {
            // Expands every ancestor up to the root, recursively.
            if (node.ParentNode != null)
            {
                node.ParentNode.IsExpanded = true;
                ExpandParentNode(node.ParentNode);
            }
        }

        protected virtual void DoAfterDataBind(object sender, EventArgs e)
        {
            if (btnAdd == null) return;

            // The add-button rule applies only for this CompanyFlag value; an empty parID counts
            // as the top level.
            if (GlobalStaticParams.CompanyFlag != 2) return;
            // A visible add button is disabled while the current parent ID starts with a lowercase
            // "a", compared ordinally.
            if (btnAdd.IsVisible)
                btnAdd.IsEnabled = !queryParams["parID"].ToString().StartsWith("a", StringComparison.Ordinal);
        }

        #endregion
    }
}
