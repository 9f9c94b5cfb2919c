/*
 * Provides a base action for summary reports whose rows form a category tree. It lets the user
 * drill into child categories, step back up, and switch between a grouped (tree) view and a flat
 * list. Category ids are strings with "00000" as the root, and each deeper level appends five
 * characters. Drilling writes a row's id into queryParams under parIdName, and going up trims the
 * last five characters. ListBase, ShowList, ShowGroup, BackToList and AfterRefreshGridData keep
 * four things in step: the isGroup flag, the btnListView text ("列表"/"分组"), queryParams["IsGroup"]
 * and the btnPreLevel enabled state.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Report;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Report
{
    /// <summary>
    /// TForm is the report form the action drives, and TService must derive from
    /// GatherReportParentServiceProxy so the base class can load the grid through it.
    /// </summary>
    public abstract class GatherReportParentAction<TForm, TService> : BaseReportAction<TForm, TService>
        where TForm : Form where TService : GatherReportParentServiceProxy
    {
        #region 公共变量
        /// <summary>
        /// Grid column holding each row's category id. When a row has children, this value becomes
        /// the new parent id. DoRowDblClick and DoBtnPreLevelClick require it to be non-empty.
        /// </summary>
        protected string typeidFieldName;
        /// <summary>
        /// When this is blank, drilling down pushes an empty string into selectedTypeIdTexts
        /// instead of reading a row column.
        /// </summary>
        protected string typeidTextName = string.Empty;//自定义 对于期初查询等 不是品名 是客户名称 供应商名等等
        /// <summary>
        /// Key in queryParams that holds the current parent category id. It is "00000" at the top
        /// level.
        /// </summary>
        protected string parIdName;
        /// <summary>
        /// Row column holding the child count. A value above zero marks a row that can be drilled
        /// into and gets a "*" after its row number.
        /// </summary>
        protected string sonnumname;
        /// <summary>
        /// Category the grouped view returns to. ShowGroup copies it back into
        /// queryParams[parIdName].
        /// </summary>
        protected string CurTypeIdValue;
        protected string CurTypeIdText = string.Empty;
        /// <summary>
        /// True while the grouped view is shown. After every toggle, queryParams["IsGroup"] holds
        /// the opposite value, so it reads true in list view.
        /// </summary>
        protected bool isGroup = true;
        /// <summary>
        /// Looked up only when isshowAllType is set. It is hidden in list view and shown again in
        /// grouped view.
        /// </summary>
        protected CheckBox ckbShowAllType;
        protected bool isshowAllType = true;
        protected bool isListUnshowQuery = false;//历史单据查询列表不启用查询功能
        protected System.Collections.Generic.Stack<string> basePathId;
        protected System.Collections.Generic.List<string> basePathName;
        protected bool isShowListView = true;
        protected bool isHidenDropDownList = false;
        /// <summary>
        /// Option index returned by the all/partial list dialog in ListBase.
        /// </summary>
        protected int listSelectd;
        /// <summary>
        /// Shown when a partial list is requested but the selected row has no children.
        /// </summary>
        protected string message = "请选择一类进行列表。 ";
        protected int rowIndex = 0;
        /// <summary>
        /// When false, BackToList leaves the current mode and buttons untouched.
        /// </summary>
        protected bool needBackToList = true;
        /// <summary>
        /// Display names of the categories drilled into, newest last. CurTypeIdText is always read
        /// from the last element.
        /// </summary>
        protected ArrayList selectedTypeIdTexts = new ArrayList();
        /// <summary>
        /// Last option passed to ShowList. It stays -1 until the first list switch.
        /// </summary>
        protected int selectlist = -1;

        #endregion 公共变量

        public GatherReportParentAction()
        {
        }

        public GatherReportParentAction(TForm form)
            : base(form)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // Starting at the root means a later ShowGroup or query reset begins from the top
            // category.
            CurTypeIdValue = "00000";
            basePathId = new System.Collections.Generic.Stack<string>();
            basePathId.Push("00000");
            basePathName = new System.Collections.Generic.List<string>();

           
        }

        #region 初始化
        /// <summary>
        /// Control setup; the previous-level button starts disabled because the view opens at the
        /// root.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();
            // The checkbox is only fetched when showing all types is allowed; otherwise it stays
            // null, and every later use checks for null.
            if (isshowAllType) ckbShowAllType = Form.FindControl("ckbShowAllType") as CheckBox;
            SetPreLevelEnable(false);
            XWGrid grid = this.Form.GetControl<XWGrid>("grid");

        }
        #endregion

        #region 列表事件及方法
        /// <summary>
        /// Row-number handler: appends "*" to rows that have children. For example, row 3 with a
        /// child count of 2 is shown as "3*". It does nothing while grid is null.
        /// </summary>
        internal void DoGetRowNo(object sender, Galbenia.Windows.Controls.DataGridGetRowNoEventArgs e)
        {
            if (grid == null) return;
            if (e.RowData != null && CheckSonnum(e.RowData))
            {
                e.RowNo = string.Format("{0}{1}", e.RowNo, "*");
            }
        }

        /// <summary>
        /// Returns true only when the row exists, has the sonnumname column, and its value is above
        /// zero. A missing column or a zero count means a leaf row.
        /// </summary>
        protected bool CheckSonnum(IHashObject row)
        {
            return (row != null) && (row.ContainsKey(sonnumname)) && (AppUtils.ToInt32(row.GetValue<int>(sonnumname)) > 0);
        }

        /// <summary>
        /// Opens the query-condition form. When that form raises Ok, the chosen values are merged
        /// into queryParams and the report restarts at the root category.
        /// </summary>
        internal void BtnGatherQueryConditonClick(object sender, EventArgs e)
        {
            // A subclass can veto opening the condition form by returning false.
            if (BeforeQueryConditonClick() == false) return;
            //弹出查询窗体
            Condition condition = GetQueryCondition(new CommonClient.Common.ReportQueryCondition(this.basicParams));
            var queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (sender1, e1) =>
            {
                //选择后的结果
                var pageParams = queryForm.Form.PageParams;
                // Every returned key overwrites the value already in queryParams; keys the form
                // does not return keep their old values.
                foreach (string key in pageParams.Keys)
                {
                    queryParams[key] = pageParams[key];
                }

                // A new query always starts at the top category, so any drill-down path is
                // dropped.
                if (!string.IsNullOrEmpty(parIdName)) queryParams[parIdName] = "00000";
                CurTypeIdValue = "00000";//先把大类id设为00000

                SetBasicParams();
                // Text "分组" means list view is showing. ShowGroup then flips back to grouped view
                // at the root (CurTypeIdValue was just reset). Otherwise the subclass hook
                // refreshes.
                if (GetListViewText() == "分组")
                {
                    ShowGroup();
                    AfterDoListBase();
                }
                else
                {
                    AfterQueryConditonClick();
                }
            };
        }

        /// <summary>
        /// Reads btnListView's text whether it is a CMToolButton or a plain Button. Returns "" when
        /// the form has no such control. The text is "列表" in grouped view and "分组" in list view.
        /// </summary>
        protected string GetListViewText()
        {
            if (Form.FindControl("btnListView") != null)
            {
                if (Form.FindControl("btnListView") is CMToolButton)
                {
                    return (Form.FindControl("btnListView") as CMToolButton).Text;
                }
                else
                {
                    return (Form.FindControl("btnListView") as Button).Text;
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same dual-type lookup for btnPreLevel's visibility; returns false when the control is
        /// absent.
        /// </summary>
        protected bool GetPreLevelVisible()
        {
            if (Form.FindControl("btnPreLevel") != null)
            {
                if (Form.FindControl("btnPreLevel") is CMToolButton)
                {
                    return (Form.FindControl("btnPreLevel") as CMToolButton).IsVisible;
                }
                else
                {
                    return (Form.FindControl("btnPreLevel") as Button).IsVisible;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This setter and the ones after it handle both CMToolButton and Button forms, and do
        /// nothing when the control is missing.
        /// </summary>
        protected void SetListViewText(string text)
        {
            if (Form.FindControl("btnListView") != null)
            {
                if (Form.FindControl("btnListView") is CMToolButton)
                {
                    (Form.FindControl("btnListView") as CMToolButton).Text = text;
                }
                else
                {
                    (Form.FindControl("btnListView") as Button).Text = text;
                }
            }
        }

        protected void SetListViewEnable(bool isEnable)
        {
            if (Form.FindControl("btnListView") != null)
            {
                if (Form.FindControl("btnListView") is CMToolButton)
                {
                    (Form.FindControl("btnListView") as CMToolButton).IsEnabled = isEnable;
                }
                else
                {
                    (Form.FindControl("btnListView") as Button).IsEnabled = isEnable;
                }
            }
        }

        protected void SetListViewVisible(bool isVisiable)
        {
            if (Form.FindControl("btnListView") != null)
            {
                if (Form.FindControl("btnListView") is CMToolButton)
                {
                    (Form.FindControl("btnListView") as CMToolButton).IsVisible = isVisiable;
                }
                else
                {
                    (Form.FindControl("btnListView") as Button).IsVisible = isVisiable;
                }
            }
        }

        protected void SetPreLevelEnable(bool isEnable)
        {
            if (Form.FindControl("btnPreLevel") != null)
            {
                if (Form.FindControl("btnPreLevel") is CMToolButton)
                {
                    (Form.FindControl("btnPreLevel") as CMToolButton).IsEnabled = isEnable;
                }
                else
                {
                    (Form.FindControl("btnPreLevel") as Button).IsEnabled = isEnable;
                }
            }
        }
        #endregion


        #region 列表按钮方法
        /// <summary>
        /// Double-click handler. A row with children becomes the new parent and the grid reloads
        /// with its children; a leaf row is passed to DoBtnDetailClick.
        /// </summary>
        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            //双击行，进入
            Galbenia.Windows.Common.UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            Galbenia.Windows.Common.UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");
            // Seeds an empty root entry so the list always has a last element for
            // DoBtnPreLevelClick to read after removing one.
            if (selectedTypeIdTexts.Count == 0) selectedTypeIdTexts.Add("");
            IHashObject currentRow = ((sender as Galbenia.Windows.Controls.XWGrid).SelectedRowData);

            if (currentRow != null)
            {
                // The cast to IDictionary lets the row's typeid and text columns be read by name
                // with the indexer.
                IDictionary<string, object> row = currentRow as IDictionary<string, object>;
                // In list view ("分组"), CurTypeIdValue is left alone so returning to grouped view
                // keeps the earlier category. In grouped view it records the clicked row, even a
                // leaf.
                if (GetListViewText() != "分组") CurTypeIdValue = row[typeidFieldName].ToString();
                if (CheckSonnum(currentRow))
                {
                    selectedTypeIdTexts.Add(typeidTextName.Trim() == "" ? "" : row[typeidTextName].ToString());
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    // For example, clicking a row with id "0000100002" makes it the parent, so the
                    // reload lists its children.
                    queryParams[parIdName] = row[typeidFieldName].ToString();
                    RefreshGridData();
                    // The previous-level button is enabled whenever the new parent is not the
                    // root.
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");
                }
                else
                {
                    DoBtnDetailClick(sender, e);
                }
            }
        }

        /// <summary>
        /// Moves one level up by trimming five characters from the parent id, drops the last
        /// category name, and reloads.
        /// </summary>
        internal virtual void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            //上一类
            Galbenia.Windows.Common.UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            Galbenia.Windows.Common.UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");

            string parTypeid = queryParams[parIdName].ToString();
            // For example, "0000100002" becomes "00001", and "00001" falls back to "00000". The
            // root stays the root, and any other id of five characters or fewer is also treated as
            // the root.
            if (parTypeid.Length > 5)
                parTypeid = parTypeid.Substring(0, parTypeid.Length - 5);
            else if (parTypeid != "00000")
                parTypeid = "00000";
            queryParams[parIdName] = parTypeid;

            // Removes an entry equal to the current name, so the list shrinks by one as the level
            // is left.
            selectedTypeIdTexts.Remove(selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString());
            CurTypeIdValue = parTypeid;
            // At the root the caption text is empty; otherwise it is the name now at the end of
            // the list.
            CurTypeIdText = CurTypeIdValue == "00000" ? "" : selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
            // Disabled here; AfterRefreshGridData re-enables it after the reload if the grouped
            // view is still below the root.
            SetPreLevelEnable(false);
            RefreshGridData();
        }

        /// <summary>
        /// After each reload, recomputes the previous-level button, but only when it is visible and
        /// the grouped view is active (IsGroup false). It is enabled only for a non-empty, non-root
        /// parent while isGroup is true.
        /// </summary>
        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
            if (Form.FindControl("btnPreLevel") != null)
            {
                if (Form.FindControl("btnPreLevel") is CMToolButton)
                {
                    if ((Form.FindControl("btnPreLevel") as CMToolButton).IsVisible && !queryParams.GetValue<bool>("IsGroup"))
                    {
                        (Form.FindControl("btnPreLevel") as CMToolButton).IsEnabled = queryParams.GetValue<string>(parIdName, "00000") != "00000" && queryParams.GetValue<string>(parIdName) != "" && isGroup;
                    }
                }
                else
                {
                    if ((Form.FindControl("btnPreLevel") as Button).IsVisible && !queryParams.GetValue<bool>("IsGroup"))
                    {
                        (Form.FindControl("btnPreLevel") as Button).IsEnabled = queryParams.GetValue<string>(parIdName, "00000") != "00000" && queryParams.GetValue<string>(parIdName) != "" && isGroup;
                    }
                }
            }

        }




        /// <summary>
        /// Empty hook reached for leaf rows; subclasses override it to open a detail view.
        /// </summary>
        internal virtual void DoBtnDetailClick(object sender, EventArgs e)
        {

        }
        #endregion

        //用于分类选择的菜单点击时
        private bool ShowList(DataGrid grid, int select)
        {
            // Switches from grouped to list view. With select 1, only the children of the selected
            // row are listed; any other value lists from the root. It returns false without
            // toggling modes when the selected row is missing or has no children.
            CurTypeIdValue = queryParams[parIdName].ToString();
            selectlist = select;
            if (select == 1)
            {
                IHashObject currentRow = grid.SelectedRowData;
                if (currentRow != null)
                {
                    if (!(currentRow).ContainsKey(sonnumname)) return false;
                    // A null child count counts as 0. A non-null value is parsed with int.Parse,
                    // so it must be numeric text.
                    int SonNum = (currentRow)[sonnumname] == null ? 0 : int.Parse((currentRow)[sonnumname].ToString());
                    if (SonNum <= 0) return false;
                    // The selected category becomes the parent, so the list shows only its
                    // subtree.
                    queryParams[parIdName] = currentRow.GetValue<string>(typeidFieldName);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                queryParams[parIdName] = "00000";
            }
            // IsGroup is written before the toggle, so it ends up as the opposite of isGroup,
            // which the server side and AfterRefreshGridData rely on.
            queryParams["IsGroup"] = isGroup;
            isGroup = !isGroup;
            RefreshDataAfterGroup();
            return true;
        }

        /// <summary>
        /// Overridable reload after a list switch; by default it just refreshes the grid.
        /// </summary>
        protected virtual void RefreshDataAfterGroup()
        {
            RefreshGridData();
        }

        /// <summary>
        /// 列表按钮：分组与列表之间切换（ListBase）
        /// </summary>
        internal void BtnListviewClick(object sender, EventArgs e)
        {
            // Uses the grid field's name so ListBase can fetch it as a DataGrid.
            ListBase(grid.Name);
        }

        /// <summary>
        /// Toggles between grouped and list view for the named grid. cMode "P" rebuilds the
        /// lblCondition text from dates and filters. cMode "E" refreshes the supplier query string.
        /// Any other value skips both.
        /// </summary>
        protected internal void ListBase(string gridName, string cMode = "")
        {
            DataGrid grid = Form.GetControl<DataGrid>(gridName);

            // A missing grid makes the toggle a no-op.
            if (grid == null)
            {
                return;
            }
            if (isGroup)//分组模式变为列表模式时，选择全部列表或是部分列表弹出
            {
                // Going to list view first asks whether to list everything or only the selected
                // category; the rest runs in the dialog's Ok handler.
                var queryForm = new MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
                queryForm.ExecuteModal();
                queryForm.Form.Ok += (senderOk, eOk) =>
                {
                    int result = queryForm.Form.PageParams.GetValue<int>("result");

                    listSelectd = result;
                    //选择后的结果
                    bool isShowall = ShowList(grid, result);

                    // ShowList failed before toggling, so the view stays grouped and only the
                    // message is shown.
                    if (!isShowall)
                    {
                        Galbenia.Windows.Common.MessageBox.Show(message);
                        return;
                    }

                    // isGroup is now false, so the button offers "分组" to switch back.
                    SetListViewText(!isGroup ? "分组" : "列表");
                    if (ckbShowAllType != null) ckbShowAllType.IsVisible = false;
                    // The label is reset to "BeginDate--EndDate". Then each employee, supplier,
                    // stock, department and brand filter whose id is neither "00000" nor empty
                    // appends its caption and looked-up full name.
                    if (cMode == "P")
                    {
                        (Form.FindControl("lblCondition") as Label).Text = "";
                        (Form.FindControl("lblCondition") as Label).Text = queryParams.GetValue<string>("BeginDate") + "--" + queryParams.GetValue<string>("EndDate");
                        if (!(Form.FindControl("lblCondition") as Label).Text.Contains("经 办 人") && queryParams.GetValue<string>("ETypeId") != "00000" && queryParams.GetValue<string>("ETypeId") != "")
                        {
                            (Form.FindControl("lblCondition") as Label).Text += " 经 办 人：" + LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId"));
                        }
                        if (!(Form.FindControl("lblCondition") as Label).Text.Contains("供 应 商") && queryParams.GetValue<string>("STypeId") != "00000" && queryParams.GetValue<string>("STypeId") != "")
                        {
                            (Form.FindControl("lblCondition") as Label).Text += " 供 应 商：" + LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
                        }
                        if (!(Form.FindControl("lblCondition") as Label).Text.Contains("仓    库") && queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
                        {
                            (Form.FindControl("lblCondition") as Label).Text += " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
                        }
                        if (!(Form.FindControl("lblCondition") as Label).Text.Contains("部    门") && queryParams.GetValue<string>("DTypeId") != "00000" && queryParams.GetValue<string>("DTypeId") != "")
                        {
                            (Form.FindControl("lblCondition") as Label).Text += " 部    门：" + LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", queryParams.GetValue<string>("DTypeId"));
                        }
                        if (!(Form.FindControl("lblCondition") as Label).Text.Contains("品    牌") && queryParams.GetValue<string>("BrandTypeId") != "00000" && queryParams.GetValue<string>("BrandTypeId") != "")
                        {
                            (Form.FindControl("lblCondition") as Label).Text += " 品    牌：" + LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId"));
                        }
                    }
                    else if (cMode == "E") //历史单据查询列表情况（9.1添加）
                    {
                        // Records the supplier filter under the 单位 type, then rebuilds and shows
                        // the query text from basicParams.queryFields.
                        SetLabelQuery(basicParams, ClientCommonLibrary.Common.BasicType.单位, queryParams.GetValue<string>("STypeId"), LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId")), "供 应 商");
                        basicParams.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(basicParams.queryFields);
                        ShowQueryParamStr(basicParams.QueryParamStr);
                    }
                    // isGroup is false here, so previous level is disabled in list view.
                    SetPreLevelEnable(isGroup );
                    // Forms that opt in lock the query-condition button in list view; ShowGroup
                    // unlocks it again.
                    if (isListUnshowQuery)
                    {
                        SetListUNShowQuery(false);
                    }
                    AfterDoListBase();
                };
            }
            else//列表模式变为分组模式
            {
                // Already in list view, so this returns straight to grouped view without a dialog.
                ShowGroup(cMode);
                AfterDoListBase();
            }
        }


        #region 模式切换
        /// <summary>
        /// Hook run after every mode switch; empty by default.
        /// </summary>
        public virtual void AfterDoListBase()
        {

        }
        /// <summary>
        /// Forces the grouped state: isGroup true, IsGroup false, and button text "列表". Previous
        /// level is enabled only when the parent id is a real, non-root category.
        /// </summary>
        protected override void BackToList()
        {

            if (needBackToList)
            {
                isGroup = true;
                queryParams["IsGroup"] = false;
                SetListViewText("列表");
                SetPreLevelEnable(queryParams.GetValue<string>(parIdName, "") != "00000" && queryParams.GetValue<string>(parIdName, "") != "");
            }
        }

        /// <summary>
        /// Flips the mode (called from list view, so it turns grouped view back on) and reloads at
        /// CurTypeIdValue. It restores the show-all checkbox, optionally rebuilds the "P" condition
        /// label, and unlocks the query button for forms that lock it.
        /// </summary>
        private void ShowGroup(string cMode = "")
        {
            queryParams["IsGroup"] = isGroup;
            isGroup = !isGroup;
            // Returns to the category remembered by CurTypeIdValue, not necessarily the root.
            string typeid = CurTypeIdValue;
            queryParams[parIdName] = typeid;
            // Uses the toggled isGroup, so previous level is enabled only in grouped view below
            // the root.
            CheckPrevButton(typeid, isGroup);
            RefreshAfterShowGroup();
            SetListViewText(!isGroup ? "分组" : "列表");
            if (ckbShowAllType != null) ckbShowAllType.IsVisible = true;
            //期初库存显示条件
            if (cMode == "P")
            {
                {
                    (Form.FindControl("lblCondition") as Label).Text = "";
                    (Form.FindControl("lblCondition") as Label).Text = queryParams.GetValue<string>("BeginDate") + "--" + queryParams.GetValue<string>("EndDate");
                    if (!(Form.FindControl("lblCondition") as Label).Text.Contains("经 办 人") && queryParams.GetValue<string>("ETypeId") != "00000" && queryParams.GetValue<string>("ETypeId") != "")
                    {
                        (Form.FindControl("lblCondition") as Label).Text += " 经 办 人：" + LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId"));
                    }
                    if (!(Form.FindControl("lblCondition") as Label).Text.Contains("供 应 商") && queryParams.GetValue<string>("STypeId") != "00000" && queryParams.GetValue<string>("STypeId") != "")
                    {
                        (Form.FindControl("lblCondition") as Label).Text += " 供 应 商：" + LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
                    }
                    if (!(Form.FindControl("lblCondition") as Label).Text.Contains("仓    库") && queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
                    {
                        (Form.FindControl("lblCondition") as Label).Text += " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
                    }
                    if (!(Form.FindControl("lblCondition") as Label).Text.Contains("部    门") && queryParams.GetValue<string>("DTypeId") != "00000" && queryParams.GetValue<string>("DTypeId") != "")
                    {
                        (Form.FindControl("lblCondition") as Label).Text += " 部    门：" + LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", queryParams.GetValue<string>("DTypeId"));
                    }
                    if (!(Form.FindControl("lblCondition") as Label).Text.Contains("品    牌") && queryParams.GetValue<string>("BrandTypeId") != "00000" && queryParams.GetValue<string>("BrandTypeId") != "")
                    {
                        (Form.FindControl("lblCondition") as Label).Text += " 品    牌：" + LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId"));
                    }
                }
            }
            if (isListUnshowQuery)
            {
                SetListUNShowQuery(true);
            }

        }

        /// <summary>
        /// Overridable reload used by ShowGroup; by default it just refreshes the grid.
        /// </summary>
        public virtual void RefreshAfterShowGroup()
        {
            RefreshGridData();
        }

        /// <summary>
        /// Enables previous level only for a non-empty, non-null, non-root parent in grouped view;
        /// every other case disables it.
        /// </summary>
        public virtual void CheckPrevButton(string parid, bool isgroup)
        {
            if (parid != "" && parid != "00000" && parid != null && isgroup == true)
                SetPreLevelEnable(true);
            else
                SetPreLevelEnable(false);
        }
        #endregion

        #region 查询条件按钮
        /// <summary>
        /// 查询条件按钮是否显示
        /// </summary>
        /// <param name="isshow">true:显示</param>
        public void SetListUNShowQuery(bool isshow)
        {
            //隐藏查询条件按钮
            if (Form.FindControl("btnQueryCond") != null)
            {
                if (Form.FindControl("btnQueryCond") is CMToolButton)
                {
                    (Form.FindControl("btnQueryCond") as CMToolButton).IsEnabled = isshow;
                }
                else
                {
                    (Form.FindControl("btnQueryCond") as Button).IsEnabled = isshow;
                }
            }

            // When the form asks for it, the ddlselection dropdown is shown or hidden together
            // with the query button's enabled state.
            if (isHidenDropDownList) { 
                DropDownEdit dropdownedit = Form.GetControl<DropDownEdit>("ddlselection");
                dropdownedit.IsVisible = isshow;
            }
        }

        /// <summary>
        ///  弹出单据明细Remove查询条件
        /// </summary>
        /// <param name="detailParams">传入查询参数单据明细</param>
        /// <returns>更新后的单据明细</returns>
        protected ClientCommonLibrary.Common.TBasicParams RemoveQueryfields(ClientCommonLibrary.Common.TBasicParams detailParams)
        {
            // Keeps only 手机号码 query fields. It resets every filter id that is set to "00000",
            // while empty ids stay empty. It changes the passed object and returns that same
            // instance.
            List<QueryFields> queryfields = new List<QueryFields>();
            for (int i = 0; i < detailParams.queryFields.Count; i++)
            {
                ClientCommonLibrary.Common.QueryFields fields = detailParams.queryFields[i];
                if (fields.baseType == ClientCommonLibrary.Common.BasicType.手机号码)
                {
                    queryfields.Add(fields);
                }
            }
            detailParams.queryFields = queryfields;
            // An empty id means the filter was never set, so only ids that carry a value are
            // widened to the root.
            if (detailParams.PTypeId != "") detailParams.PTypeId = "00000";
            if (detailParams.STypeId != "") detailParams.STypeId = "00000";
            if (detailParams.DTypeId != "") detailParams.DTypeId = "00000";
            if (detailParams.ETypeId != "") detailParams.ETypeId = "00000";
            if (detailParams.KTypeId != "") detailParams.KTypeId = "00000";
            if (detailParams.BrandTypeId != "") detailParams.BrandTypeId = "00000";
            return detailParams;
        }

        protected void RemoveQueryfieldsBrand(ClientCommonLibrary.Common.TBasicParams detailParams)
        {
            // Drops only the 品牌 query field from the given parameters.
            RemoveQueryFieldByBasicType(detailParams, ClientCommonLibrary.Common.BasicType.品牌);


        }

        #endregion

    }
}
