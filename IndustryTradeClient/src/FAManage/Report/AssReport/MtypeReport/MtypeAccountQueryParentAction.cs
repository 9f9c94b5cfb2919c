/*
 * Drives an abstract query screen for project detail reports: the user picks an account, browses
 * that account's project category tree, moves project items into a list, narrows by employee,
 * department, customer or vendor, and chooses a period or date range. Initialize finds the
 * controls, wires the events and resets their values in that order. Selecting an account stores
 * its id and project category id, which LoadTree and the item buttons then read. CheckConditions
 * validates the choices and builds the item id and name strings. GetAccountBookConditions writes
 * everything into numbered condition keys, and BindAccountBookConditions reads the same keys back
 * to restore a saved query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目明细表和项目核算过程表的父类
    /// </summary>
    public abstract class MtypeAccountQueryParentAction<TForm, TService>
        : AccountQueryBaseAction<TForm, TService>
        where TForm : Form
        where TService : MtypeAccountQueryParentServiceProxy
    {
        /// <summary>
        /// 动态添加表格最大列数
        /// </summary>
        private const int MAXCOL = 512;
        /// <summary>
        /// 辅助科目的类型明细
        /// </summary>
        protected IList listAccount;

        /// <summary>
        /// 常规组件
        /// </summary>
        protected RadioButtonList periodOrDate;
        /// <summary>
        /// Start and end accounting periods; they are shown only while periodOrDate is "1".
        /// </summary>
        protected DropDownEdit edtBeginPeriod;
        protected DropDownEdit edtEndPeriod;
        protected DropDownEdit edtBasicLevel;

        /// <summary>
        /// Start and end dates; they are shown only while periodOrDate is not "1".
        /// </summary>
        protected DateEdit edtBeginDate;
        protected DateEdit edtEndDate;

        protected CheckBox chkAccount;
        protected TreeView mtypeSelect;

        /// <summary>
        /// edtAtype picks the account, and edtBasic picks the single employee, department, customer
        /// or vendor that InitComponent looks up according to MtypeMode.
        /// </summary>
        protected XWSelectorEdit edtAtype;
        protected XWSelectorEdit edtBasic;

        /// <summary>
        /// edtMtypeLastLevel sets the depth sent with item lookups, and lstMtype holds the project
        /// items chosen for the query.
        /// </summary>
        protected SpinEdit edtMtypeLastLevel;
        protected ListBox lstMtype;

        protected VPanel periodPanel;
        protected VPanel datePanel;

        /// <summary>
        /// 按钮组件
        /// </summary>
        protected Button btnAdd;
        protected Button btnSave;
        protected Button btnDelete;
        protected Button btnSelect;
        protected Button btnRemove;
        protected Button btnAllSelect;
        protected Button btnAllRemove;

        /// <summary>
        /// Shared query state. strAtypeId and strMtypeMainId are set by OnATypeSelected or
        /// BindAccountBookConditions and read by LoadTree and the item buttons. strBasicId is set
        /// by OnBasicSelected. strBasicCond and strBasicName are rebuilt from lstMtype before the
        /// query runs or is saved.
        /// </summary>
        private string strAtypeId;
        private string strAtypeName;
        private string strMtypeMainId;
        private string strBasicId;
        private string strXtype;
        private string strDirection;
        private string strFilter;
        private string strBasicCond;
        private string strBasicName;

        /// <summary>
        /// 模式
        /// </summary>
        protected enum MtypeBaiscType
        {
            /// <summary>
            /// 职员
            /// </summary>
            BasicEmployee,
            /// <summary>
            /// 部门
            /// </summary>
            BasicDepartment,
            /// <summary>
            /// 客户
            /// </summary>
            BasicCustomer,
            /// <summary>
            /// 供应商
            /// </summary>
            BasicVendor
        }

        /// <summary>
        /// Read by InitComponent and InitComponentValue, so it must be set before Initialize runs;
        /// left unset it is BasicEmployee, the enum's zero value.
        /// </summary>
        private MtypeBaiscType mtypeMode;
        /// <summary>
        /// 项目明细基础信息类型
        /// </summary>
        protected MtypeBaiscType MtypeMode { get { return mtypeMode; } set { mtypeMode = value; } }

        public MtypeAccountQueryParentAction()
        {
        }

        public MtypeAccountQueryParentAction(TForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Runs in a fixed order: InitComponentEvent and InitComponentValue use the fields that
        /// InitComponent fills, so swapping the calls would dereference null controls.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            InitComponent();
            InitComponentEvent();
            InitComponentValue();
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitComponent()
        {
            // Controls are looked up by their names on the form, so renaming a control in the form
            // layout requires the same change here.
            periodOrDate = Form.FindControl<RadioButtonList>("PeriodOrDate");
            edtBeginPeriod = Form.FindControl<DropDownEdit>("edtBeginPeriod");
            edtEndPeriod = Form.FindControl<DropDownEdit>("edtEndPeriod");
            edtBeginPeriod.DefaultSelIndex0 = true;
            edtEndPeriod.DefaultSelIndex0 = true;

            edtBeginDate = Form.FindControl<DateEdit>("edtBeginDate");
            edtEndDate = Form.FindControl<DateEdit>("edtEndDate");
            chkAccount = Form.FindControl<CheckBox>("chkAccount");
            mtypeSelect = Form.FindControl<TreeView>("mtypeSelect");
            edtAtype = Form.FindControl<XWSelectorEdit>("edtAtype");
            edtMtypeLastLevel = Form.FindControl<SpinEdit>("edtMtypeLastLevel");
            lstMtype = Form.FindControl<ListBox>("lstMtype");
            periodPanel = Form.FindControl<VPanel>("PeriodPanel");
            datePanel = Form.FindControl<VPanel>("DatePanel");

            btnAdd = Form.FindControl<Button>("btnAdd");
            btnSave = Form.FindControl<Button>("btnSave");
            btnDelete = Form.FindControl<Button>("btnDelete");
            btnSelect = Form.FindControl<Button>("btnSelect");
            btnRemove = Form.FindControl<Button>("btnRemove");
            btnAllSelect = Form.FindControl<Button>("btnAllSelect");
            btnAllRemove = Form.FindControl<Button>("btnAllRemove");

            // Chooses the basic-info selector and its level dropdown for the current mode, so one
            // subclass form only needs the pair of controls for its own mode.
            switch (MtypeMode)
            {
                case MtypeBaiscType.BasicEmployee:
                    strXtype = "E";
                    edtBasic = Form.FindControl<XWSelectorEdit>("edtEmployee");
                    edtBasicLevel = Form.FindControl<DropDownEdit>("edtEmployeeLevel");
                    break;
                case MtypeBaiscType.BasicDepartment:
                    strXtype = "D";
                    edtBasic = Form.FindControl<XWSelectorEdit>("edtDepartment");
                    edtBasicLevel = Form.FindControl<DropDownEdit>("edtDepartmentLevel");
                    break;
                case MtypeBaiscType.BasicCustomer:
                    strXtype = "C";
                    edtBasic = Form.FindControl<XWSelectorEdit>("edtCustomer");
                    edtBasicLevel = Form.FindControl<DropDownEdit>("edtCustomerLevel");
                    break;
                case MtypeBaiscType.BasicVendor:
                    strXtype = "S";
                    edtBasic = Form.FindControl<XWSelectorEdit>("edtVendor");
                    edtBasicLevel = Form.FindControl<DropDownEdit>("edtVendorLevel");
                    break;
            }
        }

        /// <summary>
        /// 初始化组件事件
        /// </summary>
        private void InitComponentEvent()
        {
            // The icons are refreshed on click, on selection change and on render, so check marks
            // stay in step however the selection changes.
            mtypeSelect.TreeNodeClick += (sender, e) => RefreshTreeNodeIcon(mtypeSelect, mtypeSelect.ChildNodes);
            mtypeSelect.SelectionChanged += (sender, e) => RefreshTreeNodeIcon(mtypeSelect, mtypeSelect.ChildNodes);
            mtypeSelect.TreeNodeRendering += (sender, e) =>
            {
                // Rendering selects the first top-level node, which LoadTree makes the project
                // category root.
                mtypeSelect.SelectedNode = mtypeSelect.ChildNodes[0];
                RefreshTreeNodeIcon(mtypeSelect, mtypeSelect.ChildNodes);
            };
            periodOrDate.Change += PeriodOrDate_Change;
            edtAtype.SelectorSelected += OnATypeSelected;
            edtBasic.SelectorSelected += OnBasicSelected;
            edtBasicLevel.Change += OnBasicLevelChange;
            btnSelect.Click += BtnSelect_Click;
            btnRemove.Click += BtnRemove_Click;
            btnAllSelect.Click += BtnAllSelect_Click;
            btnAllRemove.Click += BtnAllRemove_Click;
            btnAdd.Click += InsertAccountBook_Click;
            btnSave.Click += SaveAccountBook_Click;
            btnDelete.Click += DeleteAccountBook_Click;
        }

        /// <summary>
        /// 初始化组件数据
        /// </summary>
        private void InitComponentValue()
        {
            // The buttons get arrow captions: > and < move one item, >> and << move all.
            Form.FindControl<Button>("btnSelect").Text = ">";
            Form.FindControl<Button>("btnRemove").Text = "<";
            Form.FindControl<Button>("btnAllSelect").Text = ">>";
            Form.FindControl<Button>("btnAllRemove").Text = "<<";
            // This is the account id in effect until the user selects an account or a saved query
            // is bound.
            strAtypeId = "00001";
            lstMtype.DataTextField = ListTextField;
            lstMtype.DataValueField = ListValueField;
            // The filter always pairs the project assistant type with the assistant type of the
            // current mode. It goes to the account selector as CheckAssis, so the selector is
            // limited to accounts carrying both kinds of assistant accounting.
            switch (MtypeMode)
            {
                case MtypeBaiscType.BasicEmployee:
                    strFilter = GetAtypeAssisFilter(new List<AtypeAssis>
                    {
                        AtypeAssis.Mtype,
                        AtypeAssis.Etype
                    });
                    break;
                case MtypeBaiscType.BasicDepartment:
                    strFilter = GetAtypeAssisFilter(new List<AtypeAssis>
                    {
                        AtypeAssis.Mtype,
                        AtypeAssis.Dtype
                    });
                    break;
                case MtypeBaiscType.BasicCustomer:
                    strFilter = GetAtypeAssisFilter(new List<AtypeAssis>
                    {
                        AtypeAssis.Mtype,
                        AtypeAssis.Ctype
                    });
                    break;
                case MtypeBaiscType.BasicVendor:
                    strFilter = GetAtypeAssisFilter(new List<AtypeAssis>
                    {
                        AtypeAssis.Mtype,
                        AtypeAssis.Stype
                    });
                    break;
            }
            edtAtype.SelectorPageParams["CheckAssis"] = strFilter;
            edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.EnableType };
            edtBasic.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.EnableType };

            // 初始化非tree组件值
            InitBasicComponentValue();
        }

        /// <summary>
        /// 初始化组件数据
        /// </summary>
        private void InitBasicComponentValue()
        {
            //树组件值重置封装为单独函数，便于实现保存功能
            periodOrDate.Value = 1;
            // The form starts in period mode, so the period panel is shown and the date panel
            // hidden to match periodOrDate being 1.
            periodPanel.IsVisible = true;
            datePanel.IsVisible = false;
            edtBeginPeriod.SelectedIndex = 0;
            edtEndPeriod.SelectedIndex = 0;
            // Dates default to the range held in ServerContext under StartDate and EndDate.
            edtBeginDate.Value = ServerContext["StartDate"];
            edtEndDate.Value = ServerContext["EndDate"];
            edtBasicLevel.SelectedIndex = 0;
            edtAtype.Value = string.Empty;
            edtBasic.Value = string.Empty;
            chkAccount.IsChecked = false;
            // Clearing the item list and the tree as well means a reset leaves no items from the
            // previous account that could be queried.
            edtMtypeLastLevel.Value = edtMtypeLastLevel.MinValue;
            lstMtype.DataSource = null;
            RemoveAllTreeNode(mtypeSelect);
        }

        private void PeriodOrDate_Change(object sender, EventArgs e)
        {
            // Value "1" means period mode, and any other value means date mode.
            PeriodOrDateCheck(periodOrDate.Value.ToString() == "1");
        }
        private void PeriodOrDateCheck(bool isCheck)
        {
            // Only one panel is visible at a time. The newly shown inputs go back to their
            // defaults: the first period entry, or the ServerContext start and end dates.
            periodPanel.IsVisible = isCheck;
            datePanel.IsVisible = !isCheck;
            if (isCheck)
            {
                edtBeginPeriod.SelectedIndex = 0;
                edtEndPeriod.SelectedIndex = 0;
            }
            else
            {
                edtBeginDate.Value = ServerContext["StartDate"];
                edtEndDate.Value = ServerContext["EndDate"];
            }
        }

        /// <summary>
        /// 清空指定树上的节点
        /// </summary>
        private void RemoveAllTreeNode(TreeView tree)
        {
            // The loop runs backwards so that removing a node does not shift the indexes of nodes
            // not yet visited.
            for (int i = tree.ChildNodes.Count - 1; i >= 0; i--)
            {
                tree.ChildNodes[i].Remove();
            }
        }

        /// <summary>
        /// 获取一条科目信息
        /// </summary>
        /// <param name="strTypeID">科目类型编号</param>
        /// <returns>一条科目信息</returns>
        private IHashObject GetOneATypeDataByTypeID(string strTypeID)
        {
            // This is a linear scan of listAccount that returns the first row whose typeid
            // matches. Null rows are skipped, and the result is null when nothing matches.
            IHashObject resultHashObject = null;
            foreach (HashObject hoBank in listAccount)
            {
                if (hoBank == null) continue;
                if (hoBank.GetValue<string>("typeid") != strTypeID) continue;
                resultHashObject = hoBank;
                break;
            }
            return resultHashObject;
        }

        /// <summary>
        /// 动态添加树
        /// </summary>
        private void LoadTree(string strAtypeId)
        {
            //检查科目对应的项目大类信息
            var atypeItem = GetOneATypeDataByTypeID(strAtypeId);
            // The account must exist in listAccount, because its fullname is used in the message
            // below.
            UIUtils.CheckError(atypeItem == null, "没有找到对应的科目信息。");
            // The lookup uses the strMtypeMainId field, not the parameter, so callers must set
            // that field to the account's project category first.
            IList mtypeMain = Service.GetMtypeInfoById(strMtypeMainId);
            if (mtypeMain.Count <= 0)
            {
                // With no category found, the account choice is cleared and the user is sent back
                // to pick again. The existing tree is left as it was because this returns before
                // RemoveAllTreeNode.
                MessageBox.Show(string.Format("没有找到{0}科目对应的项目大类信息，请重新选择科目信息。", atypeItem.GetValue<string>("fullname")));
                edtAtype.Value = string.Empty;
                this.strAtypeId = string.Empty;
                strAtypeName = string.Empty;
                edtAtype.Focus();
                return;
            }
            RemoveAllTreeNode(mtypeSelect);
            // The category itself becomes the single root node, and its typeid falls back to
            // "00000" when the row has none.
            TreeNode rootNode = new TreeNode
            {
                Text = (mtypeMain[0] as IHashObject).GetValue<string>("fullname", string.Empty),
                Data = (mtypeMain[0] as IHashObject).GetValue<string>("typeid", "00000")
            };
            mtypeSelect.AppendChild(rootNode, null);
            rootNode.IsChecked = true;
            IList mtypeDetail = Service.GetMtypeDetailInfoById(strMtypeMainId);
            if (mtypeDetail.Count <= 0) return;
            // Each levealN variable holds the most recently added node at level N. A row at level
            // N is attached under the last node seen at level N-1, and level 1 goes under the
            // root. Rows must therefore arrive in tree order, with every parent before its
            // children. For example, levels 1,2,2,1,2 give A under root, B and C under A, D under
            // root, and E under D.
            TreeNode node = rootNode, leveal1 = null, leveal2 = null, leveal3 = null, leveal4 = null, leveal5 = null, leveal6 = null, leveal7 = null, leveal8 = null, leveal9 = null, leveal10 = null;
            foreach (IHashObject ho in mtypeDetail)
            {
                if (ho == null) continue;
                var tmpNode = new TreeNode
                {
                    Text = ho.GetValue("fullname", string.Empty),
                    Data = ho.GetValue("typeid", "0")
                };
                var leveal = ho.GetValue("leveal", 0);
                switch (leveal)
                {
                    case 1:
                        leveal1 = tmpNode;
                        node = rootNode;
                        break;
                    case 2:
                        leveal2 = tmpNode;
                        node = leveal1;
                        break;
                    case 3:
                        leveal3 = tmpNode;
                        node = leveal2;
                        break;
                    case 4:
                        leveal4 = tmpNode;
                        node = leveal3;
                        break;
                    case 5:
                        leveal5 = tmpNode;
                        node = leveal4;
                        break;
                    case 6:
                        leveal6 = tmpNode;
                        node = leveal5;
                        break;
                    case 7:
                        leveal7 = tmpNode;
                        node = leveal6;
                        break;
                    case 8:
                        leveal8 = tmpNode;
                        node = leveal7;
                        break;
                    case 9:
                        leveal9 = tmpNode;
                        node = leveal8;
                        break;
                    case 10:
                        leveal10 = tmpNode;
                        node = leveal9;
                        break;
                    default:
                        // Rows with levels outside 1 to 10 are dropped; continue skips the
                        // AppendChild below.
                        continue;
                }
                mtypeSelect.AppendChild(tmpNode, node);
                node.IsExpanded = false;
            }
            // Selecting the root is queued on the dispatcher so that it runs after the tree has
            // processed the new nodes.
            Form.Dispatcher.BeginInvoke(() => mtypeSelect.SelectedNode = rootNode);
        }

        /// <summary>
        /// 检查查询条件
        /// </summary>
        protected override void CheckConditions()
        {
            base.CheckConditions();
            // Both the display text and the stored id are required. The text alone can be present
            // while the id is empty, for example after LoadTree clears strAtypeId.
            UIUtils.CheckError(string.IsNullOrEmpty(edtAtype.Text) || string.IsNullOrEmpty(strAtypeId), "会计科目不能为空，请选择会计科目。");
            string checkMessage = string.Empty, messageBody = string.Empty;
            bool isEnable = false;
            // Only customer and vendor modes set isEnable, so only they check the user's right to
            // see the chosen record.
            switch (MtypeMode)
            {
                case MtypeBaiscType.BasicEmployee:
                    checkMessage = "职员和职员级次不能同时为空。";
                    break;
                case MtypeBaiscType.BasicDepartment:
                    checkMessage = "部门和部门级次不能同时为空。";
                    break;
                case MtypeBaiscType.BasicCustomer:
                    isEnable = true;
                    checkMessage = "客户和客户级次不能同时为空。";
                    messageBody = string.Format("您没有{0}客户的基本信息权限，请重新选择客户。", edtBasic.Text.Trim());
                    break;
                case MtypeBaiscType.BasicVendor:
                    isEnable = true;
                    checkMessage = "供应商和供应商级次不能同时为空。";
                    messageBody = string.Format("您没有{0}供应商的基本信息权限，请重新选择供应商。", edtBasic.Text.Trim());
                    break;
            }
            // A level above index 0 and a specific record exclude each other. Choosing a level
            // discards the record, and index 0 means a specific record is required.
            if (edtBasicLevel.SelectedIndex > 0)
            {
                edtBasic.Value = string.Empty;
                strBasicId = string.Empty;
            }
            else
            {
                UIUtils.CheckError(string.IsNullOrEmpty(edtBasic.Text) || string.IsNullOrEmpty(strBasicId), checkMessage);
                UIUtils.CheckError(isEnable && !Service.CheckBTypeRight(strBasicId), messageBody);
            }
            // The id and name lists are rebuilt from lstMtype here, so the length check below sees
            // the current selection.
            strBasicCond = BuildCommatext(lstMtype, true, true, true);
            strBasicName = BuildCommatext(lstMtype, false, true, false);

            // The caps equal 4×512 and 7×512 characters, matching the four slots (condition10 to
            // 13) and seven slots (condition14 to 20) that GetAccountBookConditions hands the name
            // and id strings to.
            UIUtils.CheckError(strBasicName.Length > 2048 || strBasicCond.Length > 3584, "您所选择项目过多,请您删除其中一些项目。");
        }

        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);
            strBasicCond = BuildCommatext(lstMtype, true, true, true);
            strBasicName = BuildCommatext(lstMtype, false, true, false);
            // condition01 holds the mode. condition02 and condition03 hold period values in period
            // mode, or yyyy-MM-dd dates otherwise, and BindAccountBookConditions reads them back
            // the same way.
            condition["condition01"] = periodOrDate.Value;
            condition["condition02"] = periodOrDate.Value.ToString() == "1" ? edtBeginPeriod.Value.ToString() : AppUtils.ToDateTime(edtBeginDate.Date).ToString("yyyy-MM-dd");
            condition["condition03"] = periodOrDate.Value.ToString() == "1" ? edtEndPeriod.Value.ToString() : AppUtils.ToDateTime(edtEndDate.Date).ToString("yyyy-MM-dd");
            // Two values are packed as "checked,lastlevel". For example, a ticked box and level 3
            // give "1,3".
            condition["condition04"] = string.Format("{0},{1}", chkAccount.IsChecked ? 1 : 0, edtMtypeLastLevel.Value);
            // condition05 holds the level index when no specific record is chosen, and the record
            // id otherwise. An empty condition06 tells BindAccountBookConditions which of the two
            // it is.
            condition["condition05"] = edtBasic.Value.ToString() == string.Empty ? edtBasicLevel.SelectedIndex.ToString() : strBasicId;
            condition["condition06"] = edtBasic.Value.ToString() == string.Empty ? string.Empty : edtBasic.Value;
            condition["condition07"] = strMtypeMainId;

            condition["condition08"] = strAtypeId;
            condition["condition09"] = edtAtype.Value;

            // The name list goes into condition10 to 13 and the id list into condition14 to 20.
            // BindAccountBookConditions concatenates them back in the same order.
            SetXTypeConditions(condition, 10, 13, strBasicName);
            SetXTypeConditions(condition, 14, 20, strBasicCond);
        }

        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();
            // Only account book nodes that carry a condition HashObject are restored. Nodes
            // without one leave the form unchanged.
            var condition = accountBook.SelectedNode.Data as HashObject;
            if (condition == null) return;
            periodOrDate.Value = condition.GetValue<string>("condition01");
            periodPanel.IsVisible = condition.GetValue<string>("condition01") == "1";
            datePanel.IsVisible = condition.GetValue<string>("condition01") != "1";
            if (condition.GetValue<string>("condition01") == "1")
            {
                edtBeginPeriod.Value = condition.GetValue<string>("condition02");
                edtEndPeriod.Value = condition.GetValue<string>("condition03");
            }
            else
            {
                edtBeginDate.Value = condition.GetValue<string>("condition02");
                edtEndDate.Value = condition.GetValue<string>("condition03");
            }
            string strAccountAndLastLevel = condition.GetValue<string>("condition04");
            // The first character gives the checkbox and the text after the comma gives the level.
            // For example, "1,3" sets the box checked and the level to 3.
            chkAccount.IsChecked = strAccountAndLastLevel.Substring(0, 1) == "1";
            edtMtypeLastLevel.Value = strAccountAndLastLevel.Substring(strAccountAndLastLevel.IndexOf(',') + 1, strAccountAndLastLevel.Length - strAccountAndLastLevel.IndexOf(',') - 1);
            // An empty condition06 means a level was saved instead of a specific record, so the
            // level index is restored and the record cleared.
            if (condition.GetValue<string>("condition06") == string.Empty)
            {
                edtBasicLevel.SelectedIndex = condition.GetValue<int>("condition05");
                edtBasic.Value = string.Empty;
                strBasicId = string.Empty;
            }
            else
            {
                edtBasicLevel.SelectedIndex = 0;
                strBasicId = condition.GetValue<string>("condition05");
                edtBasic.Value = condition.GetValue<string>("condition06");
            }
            strMtypeMainId = condition.GetValue<string>("condition07");
            strAtypeId = condition.GetValue<string>("condition08");
            edtAtype.Value = condition.GetValue<string>("condition09");
            strBasicName = string.Format("{0}{1}{2}{3}", condition.GetValue<string>("condition10"), condition.GetValue<string>("condition11"), condition.GetValue<string>("condition12"), condition.GetValue<string>("condition13"));
            strBasicCond = string.Format("{0}{1}{2}{3}{4}{5}{6}", condition.GetValue<string>("condition14"), condition.GetValue<string>("condition15"), condition.GetValue<string>("condition16"), condition.GetValue<string>("condition17"), condition.GetValue<string>("condition18"), condition.GetValue<string>("condition19"), condition.GetValue<string>("condition20"));
            lstMtype.DataSource = null;
            // The list is refilled only when the saved id string is not blank. The tree is then
            // rebuilt from the restored account, which requires that account to be in listAccount.
            if (strBasicCond.Trim() != string.Empty) LoadMtypeToListBox(strBasicCond, strBasicName);
            LoadTree(strAtypeId);
        }
        /// <summary>
        /// Splits the saved id and name strings in parallel, one id and one name per item, so both
        /// strings must hold the same number of entries. Ids split at every comma and have single
        /// quotes stripped. Names are wrapped in double quotes, so they may contain commas.
        /// Example: ids "'001','002'" and names "\"A,B\",\"C\"" yield items 001/A,B and 002/C.
        /// </summary>
        private void LoadMtypeToListBox(string strTypeId, string strName)
        {
            IList list = new List<HashObject>();
            int position = 0;
            string strTmpTypeId = string.Empty;
            string strTmpName = string.Empty;
            while (strTypeId.Length > 0)
            {
                position = strTypeId.IndexOf(',');
                strTmpTypeId = position <= -1 ? strTypeId : strTypeId.Substring(0, position);
                strTypeId = position > -1 ? strTypeId.Substring(position + 1, strTypeId.Length - position - 1) : string.Empty;
                // Names are quoted, so only a comma right after a closing quote ends a name.
                position = strName.IndexOf("\",");
                // IndexOf finds the closing quote. Moving one step past it keeps that quote in the
                // current name and makes the comma after it the split point.
                if (position > -1) position++;
                strTmpName = position <= -1 ? strName : strName.Substring(0, position);
                strName = position <= -1 ? string.Empty : strName.Substring(position + 1, strName.Length - position - 1);
                list.Add(new HashObject { { ListTextField, strTmpName.Replace("\"", string.Empty) }, { ListValueField, strTmpTypeId.Replace("'", string.Empty) } });
            }
            lstMtype.DataSource = list;
        }

        /// <summary>
        /// 选择科目时触发
        /// </summary>
        private void OnATypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The selector returns its choices in a hidden field named retRecords. Only the first
            // record is used.
            var result = (HiddenField)e.Form.FindControl("retRecords");
            if (result != null)
            {
                var atypeSelect = (result.Value as List<BaseInfo>)[0] as Atype;
                strAtypeId = atypeSelect.TypeId;
                strAtypeName = atypeSelect.FullName;
                strMtypeMainId = atypeSelect.CheckMtypeID;
                edtAtype.Value = string.Format("{0} {1}", atypeSelect.UserCode, atypeSelect.FullName);
                // The item list is cleared because items chosen under the previous account belong
                // to a different category tree.
                LoadTree(strAtypeId);
                lstMtype.DataSource = null;
            }
        }

        /// <summary>
        /// 选择基础信息时触发
        /// </summary>
        private void OnBasicSelected(object sender, SelectorSelectedEventArgs e)
        {
            var result = (HiddenField)e.Form.FindControl("retRecords");
            if (result != null)
            {
                var basicSelect = (result.Value as List<BaseInfo>)[0];
                strBasicId = basicSelect.TypeId;
                edtBasic.Value = basicSelect.FullName;
                // Choosing a specific record puts the level back to index 0, the other half of the
                // rule kept by OnBasicLevelChange.
                edtBasicLevel.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 选择级次时触发
        /// </summary>
        private void OnBasicLevelChange(object sender, EventArgs e)
        {
            // Any level above index 0 discards a chosen record, so both are never active at once.
            if (edtBasicLevel.SelectedIndex > 0)
            {
                edtBasic.Value = string.Empty;
                strBasicId = string.Empty;
            }
        }

        /// <summary>
        /// 增加选择项目
        /// </summary>
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            if (mtypeSelect.ChildNodes.Count <= 0) return;
            // Items are fetched under the selected tree node, down to the depth in
            // edtMtypeLastLevel.
            string strMainTypeID = mtypeSelect.SelectedNode.Data.ToString();
            string strRepeatItem, strRepeatName;
            IHashObject para = new HashObject();
            para["MtypeId"] = strMainTypeID;
            para["MtypeLeveal"] = edtMtypeLastLevel.Value;
            try
            {
                IList resultList = Service.GetMtypeBasicInfo(para);
                if (resultList.Count <= 0) return;
                //检查重复项目
                IList listMtype = (lstMtype.DataSource == null) ? new List<HashObject>() : lstMtype.DataSource as List<HashObject>;
                foreach (HashObject ho in resultList)
                {
                    var reliable = false;
                    strRepeatName = ho.GetValue<string>("fullname");
                    strRepeatItem = ho.GetValue<string>("typeid");
                    // A new item is skipped when its id equals an id already listed, when one id
                    // is a prefix of the other (one is an ancestor code of the other), or when
                    // "00000" is listed. For example, with "00002" listed, "0000200001" is
                    // skipped, and so is "0000" because it is a prefix of "00002".
                    for (int i = 0; i <= lstMtype.ItemCount - 1; i++)
                    {
                        string tmpTypeId = lstMtype.Items[i].Value.ToString();
                        if (strRepeatItem == tmpTypeId)
                        {
                            reliable = true;
                            break;
                        }
                        // The Substring length is capped at the shorter id's length, so the call
                        // stays in range whichever id is longer.
                        if (strRepeatItem.Substring(0, tmpTypeId.Length > strRepeatItem.Length ? strRepeatItem.Length : tmpTypeId.Length) == tmpTypeId || tmpTypeId == "00000")
                        {
                            reliable = true;
                            break;
                        }
                        if (tmpTypeId.Substring(0, strRepeatItem.Length > tmpTypeId.Length ? tmpTypeId.Length : strRepeatItem.Length) == strRepeatItem)
                        {
                            reliable = true;
                            break;
                        }
                    }
                    if (!reliable) listMtype.Add(new HashObject { { ListTextField, strRepeatName }, { ListValueField, strRepeatItem } });
                }
                lstMtype.DataSource = listMtype;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 删除一个选择项目
        /// </summary>
        private void BtnRemove_Click(object sender, EventArgs e)
        {
            if (lstMtype.ItemCount > 0 && lstMtype.SelectedIndex >= 0)
            {
                (lstMtype.DataSource as IList).RemoveAt(lstMtype.SelectedIndex);
                // The same list is assigned back to the control so the binding picks up the
                // removal.
                lstMtype.DataSource = lstMtype.DataSource;
            }
        }

        /// <summary>
        /// 增加全部项目
        /// </summary>
        private void BtnAllSelect_Click(object sender, EventArgs e)
        {
            // Unlike BtnSelect_Click, this fetches from the category root, strMtypeMainId,
            // whatever node is selected, and replaces the whole list without any prefix checks.
            if (mtypeSelect.ChildNodes.Count <= 0) return;
            IHashObject para = new HashObject();
            para["MtypeId"] = strMtypeMainId;
            para["MtypeLeveal"] = edtMtypeLastLevel.Value;
            try
            {
                IList resultList = Service.GetMtypeBasicInfo(para);
                if (resultList.Count <= 0) return;
                lstMtype.DataSource = null;
                // DataSource was just set to null, so this always starts a new list.
                IList listMtype = (lstMtype.DataSource == null) ? new List<HashObject>() : lstMtype.DataSource as List<HashObject>;
                foreach (IHashObject ho in resultList)
                    listMtype.Add(new HashObject { { ListTextField, ho.GetValue<string>("fullname") }, { ListValueField, ho.GetValue<string>("typeid") } });
                lstMtype.DataSource = listMtype;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 删除全部项目
        /// </summary>
        private void BtnAllRemove_Click(object sender, EventArgs e)
        {
            lstMtype.DataSource = null;
        }

        /// <summary>
        /// 选择账套项时触发
        /// </summary>
        internal void OnAccountBookSelectionChanged(object sender, EventArgs e)
        {
            // Save and delete are enabled only for account book nodes that carry saved conditions.
            // The form is reset either way, so the values bound from a previous node do not carry
            // over.
            btnSave.IsEnabled = accountBook.SelectedNode.Data != null;
            btnDelete.IsEnabled = accountBook.SelectedNode.Data != null;
            InitBasicComponentValue();
        }
    }
}
