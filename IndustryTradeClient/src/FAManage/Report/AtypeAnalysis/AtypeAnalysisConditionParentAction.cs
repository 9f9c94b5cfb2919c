/*
 * Base behaviour for an analysis report's condition form, with the form and service types supplied
 * by a subclass. Initialize picks a display noun from the first letter of ModuleName, then finds
 * the form's controls, wires their events and loads the current period's date range, in that
 * order. The user moves analysis items from the type tree into a list box, and the selection is
 * kept as two comma texts, one of names and one of IDs. These texts are checked for size and
 * rights before saving or querying, packed into numbered condition keys when an account book is
 * stored, and rebuilt from those keys when a stored book is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Common;

using IndustryTradeClient.FAManage.Common;

using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;

using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    /// <summary>
    /// The service type must derive from AtypeAnalysisConditionParentServiceProxy, which supplies
    /// the rights checks, the current period's date range and the lookups that fill the selected
    /// list.
    /// </summary>
    public abstract class AtypeAnalysisConditionParentAction<TForm, TService> : AccountQueryBaseAction<TForm, TService>
        where TForm : Form
        where TService : AtypeAnalysisConditionParentServiceProxy
    {
        #region private memeber define

        private const int MAXCOL = 512;
        /// <summary>
        /// TextField
        /// </summary>
        private const string TextFieldName = "fullname";
        /// <summary>
        /// ValueField
        /// </summary>
        private const string ValueFieldName = "typeid";

        /// <summary>
        /// Comma text of the selected IDs; it is rebuilt from lbSelected in both check methods,
        /// sliced into condition12 to condition20 when saving, and joined back from them when
        /// binding.
        /// </summary>
        private string is_XtypeIDSQL;//基本信息显示条件ID
        /// <summary>
        /// Comma text of the selected names; its entries line up by position with those in
        /// is_XtypeIDSQL.
        /// </summary>
        private string is_XtypeNameSQL;//基本信息显示条件名称
        /// <summary>
        /// The period fields are reset to 0 at the start of each query check and hold values only
        /// in period mode.
        /// </summary>
        private int li_SPeriod = 0;//开始会计期间
        private int li_EPeriod = 0;//结束会计期间
        /// <summary>
        /// Scratch message text, overwritten before each check that uses it.
        /// </summary>
        private string messageByShow;
        /// <summary>
        /// 各个分析类型名
        /// </summary>
        public string modelNameByShow;

        protected string atypeAssisStr = "0000000000";
        #endregion

        #region protected memeber define

        #region BO

        #region Button
        /// <summary>
        /// 帐簿新增
        /// </summary>
        protected Button btnAdd;
        /// <summary>
        /// 帐簿保存
        /// </summary>
        protected Button btnSave;
        /// <summary>
        /// 帐簿删除
        /// </summary>
        protected Button btnDelete;
        #endregion

        #region RadioButtonList
        /// <summary>
        /// 时间类型
        /// </summary>
        protected RadioButtonList rblTimeBy;
        #endregion

        #region VPanel
        /// <summary>
        /// 会计期间
        /// </summary>
        protected VPanel pnlPeriod;
        /// <summary>
        /// 会计日期
        /// </summary>
        protected VPanel pnlDate;
        #endregion

        #region CheckBox
        /// <summary>
        /// 期初余额
        /// </summary>
        protected CheckBox chkInit;
        /// <summary>
        /// 本期借方
        /// </summary>
        protected CheckBox chkDebit;
        /// <summary>
        /// 本期贷方
        /// </summary>
        protected CheckBox chkLend;
        /// <summary>
        /// 期末余额
        /// </summary>
        protected CheckBox chkBalance;
        /// <summary>
        /// 不显示未记账的凭证
        /// </summary>
        protected CheckBox chkUnAccountVoucher;
        #endregion

        #endregion

        #region Custome

        #region Button
        /// <summary>
        /// 按条件选择分析项
        /// </summary>
        protected Button btnSelect;
        /// <summary>
        /// 选择全部分析项
        /// </summary>
        protected Button btnSelectAll;
        /// <summary>
        /// 删除选中的分析项
        /// </summary>
        protected Button btnRemove;
        /// <summary>
        /// 删除全部分析项
        /// </summary>
        protected Button btnRemoveAll;
        #endregion
        #region TreeView
        /// <summary>
        /// 分析项类型列表
        /// </summary>
        protected TreeView tvXtype;
        #endregion
        #region ListBox
        /// <summary>
        /// 选中的分析项
        /// </summary>
        protected ListBox lbSelected;
        #endregion

        #region DataEdit
        /// <summary>
        /// 起始日期
        /// </summary>
        protected DateEdit edtBeginDate;
        /// <summary>
        /// 结束日期
        /// </summary>
        protected DateEdit edtEndDate;
        #endregion

        #region DropDownEdit

        /// <summary>
        /// 起始期间
        /// </summary>
        protected DropDownEdit cmbBeginPeriod;
        /// <summary>
        /// 结束期间
        /// </summary>
        protected DropDownEdit cmbEndPeriod;


        /// <summary>
        /// 分析级别设置
        /// </summary>
        protected DropDownEdit cmbLevel;
        /// <summary>
        /// 列要求数
        /// </summary>
        protected SpinEdit edtLevel;

        #endregion

        #endregion

        /// <summary>
        /// 当前日期范围
        /// </summary>
        protected IHashObject currDateRange;
        #endregion

        public AtypeAnalysisConditionParentAction() { }

        /// <summary>
        /// The form is passed to the base; none of the control fields are set until Initialize
        /// runs.
        /// </summary>
        public AtypeAnalysisConditionParentAction(TForm form)
            : base(form)
        { }

        /// <summary>
        /// RootText and IsSummary are assigned before base.Initialize, so the base sees these
        /// values while it initializes.
        /// </summary>
        public override void Initialize()
        {
            RootText = RootName;
            IsSummary = false;
            base.Initialize();

            // Only the first letter of ModuleName counts; for example a name starting with "C"
            // gives 客户, and an unknown letter gives an empty noun. This noun appears in every
            // error message below, and an empty ModuleName would make Substring throw.
            switch (ModuleName.Substring(0, 1))
            {
                case "D":
                    this.modelNameByShow = "部门";
                    break;
                case "E":
                    this.modelNameByShow = "职员";
                    break;
                case "C":
                    this.modelNameByShow = "客户";
                    break;
                case "S":
                    this.modelNameByShow = "供应商";
                    break;
                case "M":
                    this.modelNameByShow = "项目";
                    break;
                default:
                    this.modelNameByShow = string.Empty;
                    break;
            }
            // The order matters: InitCustomControls dereferences the fields that
            // FindCustomControls fills, and InitDateControls needs edtBeginDate and edtEndDate to
            // exist.
            FindCustomControls();
            InitCustomControls();
            InitDateControls();
        }

        /// <summary>
        /// Control IDs must match the form's markup exactly; overrides can find more controls but
        /// should still set every field used here.
        /// </summary>
        protected virtual void FindCustomControls()
        {
            btnAdd = Form.FindControl<Button>("btnAdd");
            btnSave = Form.FindControl<Button>("btnSave");
            btnDelete = Form.FindControl<Button>("btnDelete");
            rblTimeBy = Form.FindControl<RadioButtonList>("rblTimeBy");
            pnlPeriod = Form.FindControl<VPanel>("pnlPeriod");
            pnlDate = Form.FindControl<VPanel>("pnlDate");
            btnSelect = Form.FindControl<Button>("btnSelect");
            btnRemove = Form.FindControl<Button>("btnRemove");
            btnSelectAll = Form.FindControl<Button>("btnSelectAll");
            btnRemoveAll = Form.FindControl<Button>("btnRemoveAll");
            tvXtype = Form.FindControl<TreeView>("tvXtype");
            lbSelected = Form.FindControl<ListBox>("lbSelected");
            cmbBeginPeriod = Form.FindControl<DropDownEdit>("cmbBeginPeriod");
            cmbEndPeriod = Form.FindControl<DropDownEdit>("cmbEndPeriod");
            edtBeginDate = Form.FindControl<DateEdit>("edtBeginDate");
            edtEndDate = Form.FindControl<DateEdit>("edtEndDate");
            chkInit = Form.FindControl<CheckBox>("chkInit");
            chkDebit = Form.FindControl<CheckBox>("chkDebit");
            chkLend = Form.FindControl<CheckBox>("chkLend");
            chkBalance = Form.FindControl<CheckBox>("chkBalance");
            cmbLevel = Form.FindControl<DropDownEdit>("cmbLevel");
            edtLevel = Form.FindControl<SpinEdit>("edtLevel");
            chkUnAccountVoucher = Form.FindControl<CheckBox>("chkUnAccountVoucher");
        }

        /// <summary>
        /// Sets the arrow captions, binds the list box to the fullname and typeid keys used by
        /// every HashObject added to it, and attaches all handlers.
        /// </summary>
        protected virtual void InitCustomControls()
        {
            btnSelect.Text = ">";
            btnRemove.Text = "<";
            btnSelectAll.Text = ">>";
            btnRemoveAll.Text = "<<";
            lbSelected.DataTextField = TextFieldName;
            lbSelected.DataValueField = ValueFieldName;

            // Clicking and selection changes both refresh the icons of the tree's whole top level,
            // not just the node that changed.
            tvXtype.TreeNodeClick += (sender, e) => RefreshTreeNodeIcon(tvXtype, tvXtype.ChildNodes);
            tvXtype.SelectionChanged += (sender, e) => RefreshTreeNodeIcon(tvXtype, tvXtype.ChildNodes);
            // Each render selects the first top-level node, so ChildNodes[0] requires the tree to
            // have at least one node.
            tvXtype.TreeNodeRendering += (sender, e) =>
            {
                //设置默认选中项
                tvXtype.SelectedNode = tvXtype.ChildNodes[0];

                RefreshTreeNodeIcon(tvXtype, tvXtype.ChildNodes);
            };
            btnAdd.Click += InsertAccountBook_Click;
            btnSave.Click += SaveAccountBook_Click;
            btnDelete.Click += DeleteAccountBook_Click;
            // Switching between period and date mode shows the matching panel.
            rblTimeBy.Change += rblTimeBy_Change;
            // The four data-row boxes share a handler that keeps at least one of them checked.
            chkInit.Change += CheckBox_Change;
            chkDebit.Change += CheckBox_Change;
            chkLend.Change += CheckBox_Change;
            chkBalance.Change += CheckBox_Change;
            btnSelect.Click += btnSelect_Click;
            btnSelectAll.Click += btnSelectAll_Click;
            btnRemove.Click += btnRemove_Click;
            btnRemoveAll.Click += btnRemoveAll_Click;
        }

        /// <summary>
        /// Rebuilds both comma texts from the current list, then checks them. For C and S it asks
        /// the service about rights on the selected IDs and limits both texts to MaxLength. For
        /// other modules it uses fixed limits of 2048 for names and 4096 for IDs, and D also checks
        /// department rights.
        /// </summary>
        protected override void CheckConditions()
        {
            base.CheckConditions();

            // The second argument picks names (false) or IDs (true); BindAccountBookConditions
            // later strips one character from each end of every entry, so both texts are expected
            // to wrap each entry that way.
            is_XtypeNameSQL = AccountCommon.BuildCommatext(this.lbSelected.Items, false, TextFieldName);
            is_XtypeIDSQL = AccountCommon.BuildCommatext(this.lbSelected.Items, true, ValueFieldName);

            if (ModuleName.Substring(0, 1) == "C" || ModuleName.Substring(0, 1) == "S")
            {
                // bRet false with an empty errMsg is reported as deleted items; otherwise errMsg
                // holds the names the user has no rights to.
                IHashObject ihash = base.Service.HasBatchRights(GetSelectedListXml(this.lbSelected));
                string strerrMsg = "";
                if (!ihash.GetValue<bool>("bRet"))
                {
                    if (string.IsNullOrEmpty(ihash.GetValue<string>("errMsg")))
                        strerrMsg = string.Format("一些{0}已经被删除，请重新选择。", modelNameByShow);
                    else
                        strerrMsg = string.Format("您没有\"{0}\"{1}的基本信息权限，请重新选择{1}。", ihash.GetValue<string>("errMsg"), modelNameByShow);
                }
                // strerrMsg stays empty when bRet is true, so the message only matters when the
                // check fails.
                UIUtils.CheckError(!ihash.GetValue<bool>("bRet"), strerrMsg);

                messageByShow = string.Format("您所选择{0}过多,请您删除其中一些{0}。", modelNameByShow);
                // MaxLength comes from the base class; the name text is later stored in at most
                // four MaxLength slices and the ID text in at most nine.
                UIUtils.CheckError(((this.is_XtypeNameSQL.Length > MaxLength) || (this.is_XtypeIDSQL.Length > MaxLength)), messageByShow);
            }
            else
            {
                messageByShow = string.Format("您所选择{0}过多,请您删除其中一些{0}。", modelNameByShow);
                UIUtils.CheckError(this.is_XtypeNameSQL.Length > 2048 || this.is_XtypeIDSQL.Length > 4096, messageByShow);

                if (ModuleName.Substring(0, 1) == "D")
                {
                    // A non-empty trimmed reply names the departments lacking rights and is shown
                    // inside the message.
                    string strerrMsg = base.Service.HasDepartmentBatchRights(GetSelectedListXml(this.lbSelected)).Trim();
                    UIUtils.CheckError(!String.IsNullOrEmpty(strerrMsg), string.Format("您没有\"{0}\"{1}的基本信息权限，请重新选择{1}。", strerrMsg, modelNameByShow));
                }
            }
        }
        /// <summary>
        /// 获得选择项XML
        /// </summary>
        /// <param name="selectedList"></param>
        /// <returns></returns>
        private string GetSelectedListXml(ListBox selectedList)
        {
            string selectedXML = "<Root>";
            for (int i = 0; i < selectedList.ItemCount; i++)
            {
                // The typeid attribute takes each item's Value as text, so both rights checks
                // receive IDs, not names.
                selectedXML += string.Format("<Record iRow=\"{0}\" typeid=\"{1}\" />", (i + 1), selectedList.Items[i].Value);
            }
            return selectedXML + "</Root>";
        }

        /// <summary>
        /// Runs before a query: the list must not be empty, the range must be in order, names must
        /// be unique for D, and rights and sizes are checked again.
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            messageByShow = string.Format("请选择您需要查看的{0}。", modelNameByShow);
            UIUtils.CheckError((lbSelected.Items).Count == 0, messageByShow);
            li_SPeriod = 0;
            li_EPeriod = 0;

            #region 期间检验
            // Value "1" is period mode. Index 0 of either period box means the current period from
            // ServerContext["CurPeriod"]; for example, begin at index 0 with CurPeriod 5 and end
            // set to 3 gives 5 > 3 and fails.
            if (rblTimeBy.Value.ToString() == "1")
            {
                li_SPeriod = cmbBeginPeriod.SelectedIndex == 0 ? AppUtils.ToInt32(ServerContext["CurPeriod"]) : AppUtils.ToInt32(this.cmbBeginPeriod.Value);
                li_EPeriod = cmbEndPeriod.SelectedIndex == 0 ? AppUtils.ToInt32(ServerContext["CurPeriod"]) : AppUtils.ToInt32(this.cmbEndPeriod.Value);

                UIUtils.CheckError((li_SPeriod > li_EPeriod)
                    , "您选择的开始会计期间不能大于结束会计期间。");
            }
            else
            {
                // Both dates are formatted as fixed-width, zero-padded text, so ordinal string
                // comparison follows calendar order; the casts need both editors to hold DateTime
                // values.
                string dateBegin = ((DateTime)this.edtBeginDate.Value).ToString("yyyy-MM-dd");
                string dateEnd = ((DateTime)this.edtEndDate.Value).ToString("yyyy-MM-dd");
                UIUtils.CheckError(dateBegin.CompareTo(dateEnd) > 0, "您选择的开始日期不能大于结束日期。");
            }

            #endregion

            // Rebuilt from the list so the duplicate check and the rights checks below use the
            // current selection.
            this.is_XtypeNameSQL = AccountCommon.BuildCommatext(this.lbSelected.Items, false, TextFieldName);
            this.is_XtypeIDSQL = AccountCommon.BuildCommatext(this.lbSelected.Items, true, ValueFieldName);

            #region 检验名字是否重名
            if ((this.is_XtypeNameSQL != string.Empty) && (ModuleName.Substring(0, 1) == "D"))
            {
                // Each separator "," is doubled to "", and the text is then split on ",, so every
                // piece keeps both quotes: "A","B" becomes "A"","B" and splits into "A" and "B",
                // which Substring then trims to A and B.
                string pname = is_XtypeNameSQL.Replace("\",", "\"\",");

                string[] names = System.Text.RegularExpressions.Regex.Split(pname, "\",", RegexOptions.IgnoreCase);
                for (int i = 0; i < names.Length; i++)
                {
                    string name = names[i];
                    name = name != string.Empty ? name.Substring(1, name.Length - 2) : string.Empty;
                    // Each name is compared with every earlier one, and the first repeat found is
                    // reported.
                    for (int j = 0; j < i; j++)
                    {
                        string earlierName = names[j];
                        earlierName = earlierName != string.Empty ? earlierName.Substring(1, earlierName.Length - 2) : string.Empty;
                        UIUtils.CheckError(name == earlierName, string.Format("您所选择部门名字【{0}】重复，请保持部门名称的唯一。", name));
                    }
                }

            }
            #endregion

            // Unlike CheckConditions, the C and S branch here does not apply the MaxLength size
            // limit; it only repeats the rights check.
            if (ModuleName.Substring(0, 1) == "C" || ModuleName.Substring(0, 1) == "S")
            {
                IHashObject ihash = base.Service.HasBatchRights(GetSelectedListXml(this.lbSelected));
                string strerrMsg = "";
                if (!ihash.GetValue<bool>("bRet"))
                {
                    if (string.IsNullOrEmpty(ihash.GetValue<string>("errMsg")))
                        strerrMsg = string.Format("一些{0}已经被删除，请重新选择。", modelNameByShow);
                    else
                        strerrMsg = string.Format("您没有\"{0}\"{1}的基本信息权限，请重新选择{1}。", ihash.GetValue<string>("errMsg"), modelNameByShow);
                }
                UIUtils.CheckError(!ihash.GetValue<bool>("bRet"), strerrMsg);
            }
            else
            {
                messageByShow = string.Format("您所选择{0}过多,请您删除其中一些{0}。", modelNameByShow);
                UIUtils.CheckError((this.is_XtypeNameSQL.Length > 2048 || this.is_XtypeIDSQL.Length > 4096), messageByShow);

                if (ModuleName.Substring(0, 1) == "D")
                {
                    string strerrMsg = base.Service.HasDepartmentBatchRights(GetSelectedListXml(this.lbSelected)).Trim();
                    UIUtils.CheckError(!String.IsNullOrEmpty(strerrMsg), string.Format("您没有\"{0}\"{1}的基本信息权限，请重新选择{1}。", strerrMsg, modelNameByShow));
                }
            }

        }

        /// <summary>
        /// Writes the form state into numbered keys: condition01 holds the mode ("1" period, "0"
        /// date), 02 and 03 the range, 04 the unposted-voucher flag, 05 the row flags, 06 the
        /// level, 07 the column count, and 08 onward the sliced selection texts.
        /// </summary>
        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);
            string blnInitRowDisp = string.Empty;

            condition["prm_ModuleName"] = ModuleName;//所属模块

            if (this.rblTimeBy.Value.ToString() == "1")
            {
                condition["condition01"] = "1";//condition01 时间类型
                condition["condition02"] = this.cmbBeginPeriod.Value;//condition02 起始会计期间
                condition["condition03"] = this.cmbEndPeriod.Value;//condition03 结束会计期间
            }
            else
            {
                condition["condition01"] = "0";//时间类型
                condition["condition02"] = ((DateTime)this.edtBeginDate.Value).ToString("yyyy-MM-dd");//起始日期
                condition["condition03"] = ((DateTime)this.edtEndDate.Value).ToString("yyyy-MM-dd");//结束日期
            }

            condition["condition04"] = this.chkUnAccountVoucher.IsChecked ? 1 : 0;//不显示未记账的凭证

            // Flags go in the fixed order initial, debit, credit, balance; for example, only
            // initial and balance checked gives "1001", which BindAccountBookConditions reads back
            // by position.
            blnInitRowDisp += this.chkInit.IsChecked ? "1" : "0";
            blnInitRowDisp += this.chkDebit.IsChecked ? "1" : "0";
            blnInitRowDisp += this.chkLend.IsChecked ? "1" : "0";
            blnInitRowDisp += this.chkBalance.IsChecked ? "1" : "0";

            condition["condition05"] = blnInitRowDisp;//显示的数据行

            condition["condition06"] = AppUtils.ToInt32(cmbLevel.Value);//分析级别设置
            condition["condition07"] = this.edtLevel.Value;//列要求数

            #region XTypeSQL
            string xTypeNameSql = is_XtypeNameSQL;
            string xTypeIDSql = is_XtypeIDSQL;

            // The key arrays set how many slices can be stored: four for names and nine for IDs.
            string[] condition8 = new string[4] { "condition08", "condition09", "condition10", "condition11" };
            string[] condition12 = new string[9] { "condition12", "condition13", "condition14", "condition15", "condition16", "condition17", "condition18", "condition19", "condition20" };

            int j = 0;
            int lenName = 4;
            int lenID = 9;
            // The name list is cut into at most four MaxLength slices, condition08 to
            // condition11; anything past four slices is dropped
            // without notice. Each slice is cut at a fixed length, so an entry can be split across
            // two keys and is only whole again once the keys are concatenated in order.
            while (xTypeNameSql.Length > 0)
            {
                // With a slice length L, a name text of length 2.5L puts the first L characters in
                // condition08, the next L in condition09 and the last 0.5L in condition10.
                if (xTypeNameSql.Length > MaxLength)
                {
                    condition[condition8[j]] = xTypeNameSql.Substring(0, MaxLength);
                    xTypeNameSql = xTypeNameSql.Substring(MaxLength, xTypeNameSql.Length - MaxLength);
                }
                else
                {
                    // A break, not a return, so the ID slicing below still runs after the last
                    // name slice.
                    condition[condition8[j]] = xTypeNameSql;

                    break;
                }
                j = j + 1;
                if (j >= lenName)//截取名称
                    break;
            }
            j = 0;
            // The ID list goes into at most nine MaxLength slices, condition12 to condition20,
            // and the rest is dropped. The method returns from inside this loop, so any step added
            // after the loops would be skipped whenever IDs exist.
            while (xTypeIDSql.Length > 0)
            {
                if (xTypeIDSql.Length > MaxLength)
                {
                    condition[condition12[j]] = xTypeIDSql.Substring(0, MaxLength);
                    xTypeIDSql = xTypeIDSql.Substring(MaxLength, xTypeIDSql.Length - MaxLength);
                }
                else
                {
                    condition[condition12[j]] = xTypeIDSql;
                    return;
                }

                j = j + 1;
                if (j >= lenID)//截取ID
                    return;
            }
            #endregion
        }

        /// <summary>
        /// Fills the form from the account book node that is selected. With no stored condition it
        /// loads defaults for a new book; otherwise it restores every key written by
        /// GetAccountBookConditions. Save and Delete are enabled only when a stored condition
        /// exists.
        /// </summary>
        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();
            #region 设置默认值

            IHashObject condition = this.accountBook.SelectedNode.Data as HashObject;
            btnSave.IsEnabled = condition != null;
            btnDelete.IsEnabled = condition != null;

            cmbBeginPeriod.DefaultSelIndex0 = true;
            cmbEndPeriod.DefaultSelIndex0 = true;

            if (condition == null)
            {
                chkInit.IsChecked = chkDebit.IsChecked = chkLend.IsChecked = chkBalance.IsChecked = true;

                rblTimeBy.SelectedIndex = 0;
                // Called directly so the panel visibility follows the index that was just set.
                rblTimeBy_Change(null, null);
                cmbBeginPeriod.SelectedIndex = 0;
                cmbEndPeriod.SelectedIndex = 0;

                //设置日期范围
                edtBeginDate.Value = ServerContext["StartDate"];
                edtEndDate.Value = ServerContext["EndDate"];

                chkUnAccountVoucher.IsChecked = false;
                cmbLevel.SelectedIndex = 0;
                edtLevel.Value = 1;
                lbSelected.DataSource = null;
                return;
            }

            // condition05 must hold at least four characters, or Substring throws.
            string blnInitRowDisp = condition.GetValue<string>("condition05");
            chkInit.IsChecked = blnInitRowDisp.Substring(0, 1) == "1";
            chkDebit.IsChecked = blnInitRowDisp.Substring(1, 1) == "1";
            chkLend.IsChecked = blnInitRowDisp.Substring(2, 1) == "1";
            chkBalance.IsChecked = blnInitRowDisp.Substring(3, 1) == "1";

            // A stored mode "1" maps to radio index 0 (period) and any other value to index 1
            // (date), the reverse order of the stored codes.
            if (condition.GetValue<string>("condition01") == "1")
            {
                rblTimeBy.SelectedIndex = 0;
                rblTimeBy_Change(null, null);

                this.cmbBeginPeriod.Value = condition.GetValue<string>("condition02");
                this.cmbEndPeriod.Value = condition.GetValue<string>("condition03");
            }
            else
            {
                rblTimeBy.SelectedIndex = 1;
                rblTimeBy_Change(null, null);

                // The stored range is read as DateTime and put back into the editors as yyyy-MM-dd
                // text.
                this.edtBeginDate.Value = ((DateTime)condition.GetValue<DateTime>("condition02")).ToString("yyyy-MM-dd");
                this.edtEndDate.Value = ((DateTime)condition.GetValue<DateTime>("condition03")).ToString("yyyy-MM-dd");
            }
            chkUnAccountVoucher.IsChecked = condition.GetValue<int>("condition04") == 1;

            this.cmbLevel.Value = condition.GetValue<int>("condition06");
            this.edtLevel.Value = condition.GetValue<int>("condition07");
            // Joining the slices in key order restores the texts split in
            // GetAccountBookConditions, including entries cut across two keys.
            is_XtypeNameSQL = condition.GetValue<string>("condition08") + condition.GetValue<string>("condition09") + condition.GetValue<string>("condition10") + condition.GetValue<string>("condition11");
            is_XtypeIDSQL = condition.GetValue<string>("condition12") + condition.GetValue<string>("condition13") +
                     condition.GetValue<string>("condition14") + condition.GetValue<string>("condition15") +
                     condition.GetValue<string>("condition16") + condition.GetValue<string>("condition17") +
                     condition.GetValue<string>("condition18") + condition.GetValue<string>("condition19") +
                     condition.GetValue<string>("condition20");

            lbSelected.DataSource = null;
            // Names and IDs are paired by position, and an ID with no matching name is skipped.
            if (is_XtypeIDSQL != string.Empty)
            {

                // Uses the same quote-doubling split as the duplicate check in
                // CheckQueryConditions.
                string pname = is_XtypeNameSQL.Replace("\",", "\"\",");
                string[] names = System.Text.RegularExpressions.Regex.Split(pname, "\",", RegexOptions.IgnoreCase);
                string[] ids = is_XtypeIDSQL.Split(new char[] { ',' });

                IList<IHashObject> selectItem = lbSelected.DataSource == null ? new List<IHashObject>() : lbSelected.DataSource as List<IHashObject>;

                for (int i = 0; i < ids.Length; i++)
                {
                    string name = i < names.Length ? names[i] : string.Empty;
                    name = name != string.Empty ? name.Substring(1, name.Length - 2) : string.Empty;

                    // IDs are split on plain commas and trimmed of one character at each end; an
                    // entry whose name or ID is empty after trimming is not added.
                    string id = ids[i] != string.Empty ? ids[i].Substring(1, ids[i].Length - 2) : string.Empty;
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(id))
                        continue;

                    selectItem.Add(new HashObject { { TextFieldName, name }, { ValueFieldName, id } });
                }
                lbSelected.DataSource = (System.Collections.IList)selectItem;
            }

            #endregion
        }

        #region 事件处理

        /// <summary>
        /// If the change leaves all four row boxes unchecked, the box that raised it is checked
        /// again after the message, so at least one data row always stays selected.
        /// </summary>
        private void CheckBox_Change(object sender, System.EventArgs e)
        {
            if (!chkInit.IsChecked && !chkDebit.IsChecked && !chkLend.IsChecked && !chkBalance.IsChecked)
            {
                MessageBox.Show("请至少选择一个数据行。");
                (sender as CheckBox).IsChecked = true;
            }
        }

        /// <summary>
        /// 日期范围取当前会计期间的起止日期；清空时恢复为它们
        /// </summary>
        private void InitDateControls()
        {
            // The range is read once from the service and kept in currDateRange for the two change
            // handlers.
            currDateRange = Service.CurrPeriodToDate();
            edtBeginDate.Value = currDateRange.GetValue<object>("StartDate");
            edtEndDate.Value = currDateRange.GetValue<object>("EndDate");
            edtBeginDate.Change += edtBeginDate_Change;
            edtEndDate.Change += edtEndDate_Change;
        }

        private void edtBeginDate_Change(object sender, System.EventArgs e)
        {
            // A cleared editor falls back to the stored start date; any other value is assigned
            // back unchanged.
            edtBeginDate.Value = this.edtBeginDate.Value == null ? currDateRange.GetValue<object>("StartDate") : this.edtBeginDate.Value;
        }

        private void edtEndDate_Change(object sender, System.EventArgs e)
        {
            // Same as the begin editor, but the fallback is the stored end date.
            edtEndDate.Value = this.edtEndDate.Value == null ? currDateRange.GetValue<object>("EndDate") : this.edtEndDate.Value;
        }

        internal void rblTimeBy_Change(object sender, System.EventArgs e)
        {
            // Value 1 shows only the period panel and 0 shows only the date panel; any other value
            // hides both.
            this.pnlPeriod.IsVisible = AppUtils.ToInt32(this.rblTimeBy.Value) == 1;
            this.pnlDate.IsVisible = AppUtils.ToInt32(this.rblTimeBy.Value) == 0;
        }

        /// <summary>
        /// 选择---按条件选择分析项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelect_Click(object sender, System.EventArgs e)
        {
            // 获取选中节点的类型名ID
            if (this.tvXtype.ChildNodes.Count == 0) return;
            if (this.tvXtype.SelectedNode == null) return;
            // The selected node's Data is taken as the type ID, and the level spinner and module
            // name are sent with it.
            string strMtypeId = this.tvXtype.SelectedNode.Data.ToString();
            IHashObject request = new HashObject();
            request["MtypeId"] = strMtypeId;
            request["MtypeLeveal"] = this.edtLevel.Value;
            request["ModuleName"] = ModuleName;
            try
            {
                // Returns records with fullname and typeid; an empty result leaves the list
                // unchanged.
                IList returnA = Service.GetMtypeBasicInfoBySelect(request);
                if (returnA.Count <= 0) return;
                string strname, strid;
                IList<IHashObject> selectItem = lbSelected.DataSource == null ? new List<IHashObject>() : lbSelected.DataSource as List<IHashObject>;
                foreach (IHashObject item in returnA)
                {
                    strname = item.GetValue<string>(TextFieldName);
                    strid = item.GetValue<string>(ValueFieldName);

                    bool bAdd = false;
                    // A returned item is skipped if its ID equals a listed ID, starts with one, or
                    // is a prefix of one, or if it is longer than a listed ID of "00000". For
                    // example, with 0001 listed, both 000100002 and 00 are skipped.
                    for (int i = 0; i <= lbSelected.ItemCount - 1; i++)
                    {
                        string prm_id = ((ListItem)lbSelected.Items[i]).Value.ToString();
                        if (strid == prm_id)
                        {
                            bAdd = true;
                            break;
                        }
                        if (strid.Length > prm_id.Length)
                        {
                            if (strid.Substring(0, prm_id.Length) == prm_id || prm_id == "00000")
                            {
                                bAdd = true;
                                break;
                            }
                        }
                        if (strid.Length < prm_id.Length)
                        {
                            if (prm_id.Substring(0, strid.Length) == strid)
                            {
                                bAdd = true;
                                break;
                            }
                        }
                    }
                    if (!bAdd)
                        selectItem.Add(new HashObject { { TextFieldName, strname }, { ValueFieldName, strid } });
                }
                lbSelected.DataSource = (System.Collections.IList)selectItem;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 选择----选择全部分析项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectAll_Click(object sender, System.EventArgs e)
        {
            // Unlike btnSelect, this replaces the whole list with every item the service returns
            // and skips the overlap checks; an empty result keeps the old list.
            if (!(this.tvXtype.ChildNodes.Count > 0)) return;

            IHashObject request = new HashObject();
            request["MtypeLeveal"] = this.edtLevel.Value;
            request["ModuleName"] = ModuleName;
            try
            {
                IList returnA = Service.GetMtypeBasicInfoByAll(request);
                if (returnA.Count <= 0) return;

                lbSelected.DataSource = null;
                IList<IHashObject> selectItem = lbSelected.DataSource == null ? new List<IHashObject>() : lbSelected.DataSource as List<IHashObject>;
                foreach (IHashObject item in returnA)
                    selectItem.Add(new HashObject { { TextFieldName, item.GetValue<string>(TextFieldName) }, { ValueFieldName, item.GetValue<string>(ValueFieldName) } });
                lbSelected.DataSource = (System.Collections.IList)selectItem;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 删除---删除选中的分析项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // Needs a selected row; the row is removed from the bound list itself.
            if (!(lbSelected.ItemCount > 0 && lbSelected.SelectedIndex >= 0)) return;

            (lbSelected.DataSource as IList).RemoveAt(lbSelected.SelectedIndex);
            // Assigning the same list again makes the list box show the removal.
            lbSelected.DataSource = lbSelected.DataSource;
        }

        /// <summary>
        /// 删除---删除全部分析项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemoveAll_Click(object sender, System.EventArgs e)
        {
            // Clearing the data source empties the selection; CheckQueryConditions then rejects a
            // query until items are added.
            lbSelected.DataSource = null;
        }

        #endregion
    }
}
