/*
 * Drives a report's query-condition form: it binds the form's controls, lets the user move nodes
 * from the tvXtype tree into the lbSelected list, and turns the chosen options into query
 * parameters. Initialize must run before anything else, because it fills the control fields that
 * every handler reads. A saved condition set, the selected accountBook node, is written by
 * GetAccountBookConditions into condition01–condition20 and read back by
 * BindAccountBookConditions, so both must keep the same encoding. Before a query,
 * CheckQueryConditions validates the form and GetQueryConditions builds the parameters, including
 * an XML list of the selected ids. Subclasses supply the service proxy and must set TypeName.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Common;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeClient.FAManage.Common;
namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// Generic over the form and a service proxy so that derived actions can reuse one condition
    /// screen for different kinds of items, named through TypeName.
    /// </summary>
    public abstract class MtypeAnalysisConditionParentAction<TForm,TService> : AccountQueryBaseAction<TForm, TService>
       where TForm:Form
       where TService:MtypeAnalysisConditionParentServiceProxy    
    {       
        protected Button btnAdd;
        protected Button btnSave;
        protected Button btnDelete;
        protected RadioButtonList rblTimeBy;
        protected VPanel pnlPeriod;
        protected VPanel pnlDate;
        protected DropDownEdit cmbBeginPeriod;
        protected DropDownEdit cmbEndPeriod;
        protected DropDownEdit cmbLevel;
        protected Button btnSelect;
        protected Button btnSelectAll;
        protected Button btnRemove;
        protected Button btnRemoveAll;
        protected Button btnOk;
        protected TreeView tvXtype;
        protected ListBox lbSelected;
        protected XWSelectorEdit edtAtype;

        protected DateEdit	edtBeginDate ;
        protected DateEdit	edtEndDate ;
        protected CheckBox	chkInit ;
        protected CheckBox	chkDebit ;
        protected CheckBox	chkLend ;
        protected CheckBox	chkBalance ;
        protected CheckBox	chkUnAccountVoucher ;			//包含未记账凭证
        /// <summary>
        /// Level used when picking tree nodes. LoadNodeToListBox multiplies it by 5 to get an id
        /// length, and GetQueryConditions sends it as ColumnLevel.
        /// </summary>
        protected SpinEdit edtLevel; 
        /// <summary>
        /// Type names whose selected items must pass the rights check in CheckSelectedInfoHasRight.
        /// It is matched with IndexOf, so any TypeName that occurs inside this string triggers the
        /// check.
        /// </summary>
        const string checkTypeNames="部门|客户|供应商";
        private string _mtypeId="";
        private string _typeName;
        protected IHashObject currDateRange;

        #region 事件绑定，初始化
        #region 类型初始化
        public MtypeAnalysisConditionParentAction()
        {
        }
        public MtypeAnalysisConditionParentAction(TForm form):base(form)
        {
        }
        #endregion
        #region 初始化
        /// <summary>
        /// Order matters: the controls must be found before InitCustomControls wires their events,
        /// and both must finish before InitDateControls writes the dates.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            FindCustomControls();
            InitCustomControls();            
            InitDateControls();            
        }
        #endregion
        #region 查找自定义控件
        protected virtual void FindCustomControls()
        {
            this.btnAdd=Form.FindControl<Button>("btnAdd");
            this.btnSave=Form.FindControl<Button>("btnSave");
            this.btnDelete=Form.FindControl<Button>("btnDelete");

            this.rblTimeBy = Form.FindControl<RadioButtonList>("rblTimeBy");
            this.pnlPeriod = Form.FindControl<VPanel>("pnlPeriod");
            this.pnlDate = Form.FindControl<VPanel>("pnlDate");
          
            this.btnSelect=Form.FindControl<Button>("btnSelect");
            this.btnRemove=Form.FindControl<Button>("btnRemove");
            this.btnSelectAll=Form.FindControl<Button>("btnSelectAll");
            this.btnRemoveAll=Form.FindControl<Button>("btnRemoveAll");

            this.tvXtype = Form.FindControl<TreeView>("tvXtype");
            this.lbSelected = Form.FindControl<ListBox>("lbSelected");

            this.edtAtype=Form.FindControl<XWSelectorEdit>("edtAtype");
            
            this.cmbBeginPeriod=Form.FindControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod=Form.FindControl<DropDownEdit>("cmbEndPeriod");
            this.cmbLevel = Form.FindControl<DropDownEdit>("cmbLevel");

            this.edtBeginDate=Form.FindControl<DateEdit>("edtBeginDate");
            this.edtEndDate=Form.FindControl<DateEdit>("edtEndDate");
            this.chkInit=Form.FindControl<CheckBox>("chkInit");
            this.chkDebit=Form.FindControl<CheckBox>("chkDebit");
            this.chkLend=Form.FindControl<CheckBox>("chkLend");
            this.chkBalance=Form.FindControl<CheckBox>("chkBalance");
            this.chkUnAccountVoucher=Form.FindControl<CheckBox>("chkUnAccountVoucher");

            this.edtLevel = Form.FindControl<SpinEdit>("edtLevel");

            this.btnOk = Form.FindControl<Button>("btnOk");
        }
        #endregion
        /// <summary>
        /// 日期框取服务器给出的缺省起止日期；清空时恢复为它们
        /// </summary>
        private void InitDateControls()
        {
            // The defaults come from ServerContext StartDate and EndDate as strings. The Change
            // handlers put them back whenever a box is cleared to null, so neither date box can
            // stay empty.
            edtBeginDate.Value = DefaultBeginDate;
            edtEndDate.Value = DefaultEndDate;
            edtBeginDate.Change += edtBeginDate_Change;
            edtEndDate.Change += edtEndDate_Change;
        }

        private void edtBeginDate_Change(object sender, EventArgs e)
        {
            edtBeginDate.Value = edtBeginDate.Value == null ? DefaultBeginDate : edtBeginDate.Value;
        }
        private void edtEndDate_Change(object sender, EventArgs e)
        {
            edtEndDate.Value = edtEndDate.Value == null ? DefaultEndDate : edtEndDate.Value;
        }
        #region 初始化自定义控件
        protected virtual void InitCustomControls()
        {
            btnSelect.Text=">";
            btnRemove.Text="<";
            btnSelectAll.Text=">>";
            btnRemoveAll.Text="<<";

            // Items in lbSelected are HashObjects keyed by ListTextField and ListValueField;
            // AddListItem and IsDataSelected rely on these same keys.
            lbSelected.DataTextField=ListTextField;
            lbSelected.DataValueField=ListValueField;
            edtAtype.SelectorPageParams["ShowUsercode"]=true;
            // The selector shows user codes and offers only leaf entries, so edtAtype.Value is
            // always a leaf id that can be passed to GetAtypeMtypeId.
            edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IsLeaf };
            // A click and a selection change on the saved-conditions tree both refresh the button
            // states and, for a node with no data, reset the form.
            accountBook.TreeNodeClick+=new EventHandler((sender, e)=>{DoAfterAccountBookChanged();});
            accountBook.SelectionChanged+=new EventHandler((sender, e)=>{DoAfterAccountBookChanged();});
            
            tvXtype.TreeNodeClick+=new EventHandler((sender,e)=>RefreshTreeNodeIcon(tvXtype,tvXtype.ChildNodes));
            tvXtype.SelectionChanged+=new EventHandler((sender,e)=>RefreshTreeNodeIcon(tvXtype,tvXtype.ChildNodes));
            // On every node rendering, the first root becomes the selected node. That gives
            // btnSelect and the rights check a starting point in ChildNodes[0].
            tvXtype.TreeNodeRendering+=new EventHandler<TreeNodeRenderingEventArgs>((sender, e) => {tvXtype.SelectedNode=tvXtype.ChildNodes[0];RefreshTreeNodeIcon(tvXtype,tvXtype.ChildNodes);});

            btnAdd.Click+=new EventHandler(InsertAccountBook_Click);
            btnSave.Click+=new EventHandler(SaveAccountBook_Click);
            btnDelete.Click+=new EventHandler(DeleteAccountBook_Click);

            rblTimeBy.Change+=new EventHandler(rblTimeBy_Change);

            edtAtype.SelectorSelected+=new EventHandler<SelectorSelectedEventArgs>(edtAtype_SelectorSelected);
            chkInit.Change+=new EventHandler(CheckBox_Change);
            chkDebit.Change+=new EventHandler(CheckBox_Change);
            chkLend.Change+=new EventHandler(CheckBox_Change);
            chkBalance.Change+=new EventHandler(CheckBox_Change);

            btnSelect.Click+=new EventHandler(btnSelect_Click);
            btnSelectAll.Click+=new EventHandler(btnSelectAll_Click);
            btnRemove.Click+=new EventHandler(btnRemove_Click);
            btnRemoveAll.Click+=new EventHandler(btnRemoveAll_Click);
            
            btnOk.Click+=new EventHandler(OK_Click);
            
        }
        /// <summary>
        /// Save and Delete are enabled only when the selected node carries saved data. A node
        /// without data resets every condition to its default: period mode, first periods, the
        /// server dates, all four amount columns, level 1 and an empty list.
        /// </summary>
        private void DoAfterAccountBookChanged()
        {
            btnDelete.IsEnabled = accountBook.SelectedNode.Data!=null;
            btnSave.IsEnabled = accountBook.SelectedNode.Data!=null;
            if(accountBook.SelectedNode.Data==null)
            {
                edtAtype.Value=null;
                chkBalance.IsChecked=true;
                chkDebit.IsChecked=true;
                chkInit.IsChecked=true;
                chkLend.IsChecked=true;
                rblTimeBy.Value = 1;
                SetTimePanelVisiblity();
                cmbBeginPeriod.SelectedIndex=0;
                cmbEndPeriod.SelectedIndex=0;
                edtBeginDate.Value = DefaultBeginDate;
                edtEndDate.Value = DefaultEndDate;
                chkUnAccountVoucher.IsChecked=false ;
                cmbLevel.Value = 1;
                edtLevel.Value = 1;
                lbSelected.DataSource=null;
            }
        }
        private void rblTimeBy_Change(object sender, EventArgs e)
        {
            SetTimePanelVisiblity();
        }
        /// <summary>
        /// rblTimeBy value 1 shows the period panel and 0 shows the date panel. Any other value
        /// hides both.
        /// </summary>
        private void SetTimePanelVisiblity()
        {
            pnlPeriod.IsVisible = AppUtils.ToInt32(rblTimeBy.Value) == 1;
            pnlDate.IsVisible = AppUtils.ToInt32(rblTimeBy.Value) == 0;
        }
        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Does nothing on an empty tree. With no selection it falls back to the first root, so
            // the button always adds something when nodes exist.
            if(tvXtype.ChildNodes.Count==0) return;
            if(tvXtype.SelectedNode==null) tvXtype.SelectedNode=tvXtype.ChildNodes[0];
            LoadNodeToListBox(tvXtype.SelectedNode);
        }
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // The list is cleared first, then every root is loaded, so the result replaces the
            // current selection instead of adding to it.
            lbSelected.DataSource=null;
            foreach(TreeNode node in tvXtype.ChildNodes)
            {
                LoadNodeToListBox(node);
            }
        }

        /// <summary>
        /// Node ids grow by 5 characters per level. A node whose id is exactly as long as the
        /// chosen level, or a shorter leaf, is added as it is. Otherwise the method walks its
        /// children, and nodes deeper than the level are ignored.
        /// </summary>
        private void LoadNodeToListBox(TreeNode selectedNode)
        {
            // Example: a level of 2 in edtLevel gives 10, so only ids of 10 characters, or shorter
            // ids of leaf nodes, go into the list.
            int UpdatingLevel = AppUtils.ToInt32(edtLevel.Text)*5; 
            // The root id "00000" is never added itself; selecting it falls through and loads its
            // children instead.
            if (!selectedNode.Data.ToString().Equals("00000")
                &&(selectedNode.Data.ToString().Length == UpdatingLevel  
                ||(selectedNode.Data.ToString().Length < UpdatingLevel&&!selectedNode.HasChildren)))
               
            {
                
                AddListItem(selectedNode.Text, selectedNode.Data);
               
            }
            else if(!(selectedNode.Data.ToString().Length > UpdatingLevel))
            {
                foreach (TreeNode childnode in selectedNode.ChildNodes)
                {
                    if(!childnode.HasChildren || childnode.Data.ToString().Length==UpdatingLevel) 
                    {

                        AddListItem(childnode.Text, childnode.Data);
                    }
                    else
                    {
                        LoadNodeToListBox(childnode);
                    }
                }
            }
        }

        private void AddListItem(string text, object value)
        {
            // The list is created on first use. A value is skipped when it, one of its ancestors
            // or one of its descendants is already selected, which keeps the list free of
            // overlapping ids.
            if(lbSelected.DataSource==null) lbSelected.DataSource=new List<HashObject>();
            if(IsDataSelected(value.ToString())) return;
            (lbSelected.DataSource as List<HashObject>).Add(new HashObject()
            {
                {ListTextField,text},
                {ListValueField,value}
            });
            // Assigning the same list back to DataSource makes the ListBox show the item that was
            // just added to it.
            lbSelected.DataSource=lbSelected.DataSource;
        }
        /// <summary>
        /// Compares the ids as prefixes in both directions. Example: with "00001" in the list, both
        /// "0000100002" (a descendant) and "00001" itself count as selected; with "0000100002" in
        /// the list, "00001" also counts.
        /// </summary>
        private bool IsDataSelected(string typeId)
        {
            int index = 0;

            string strValue;
            foreach (HashObject item in lbSelected.DataSource as List<HashObject>)
            {
                strValue = item.GetValue<string>(ListValueField);
                if (
                    (
                                                            strValue.Equals(typeId)
                                                            || (
                                                                    strValue.Length> typeId.Length
                                                                    && strValue.Substring(0, typeId.Length).Equals(typeId)
                                                                )
                                                            || (
                                                                    strValue.Length < typeId.Length
                                                                    && typeId.Substring(0, strValue.Length).Equals(strValue)
                                                                )                   
                                                       )
                   )
                    return true;
                index++;
            }
            return false;
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Does nothing on an empty list. With no selection it removes the first item, found by
            // value in the bound list and then rebound.
            if(lbSelected.Items.Count==0) return;
            //确保选中第一个列表项
            if(lbSelected.SelectedIndex<0) lbSelected.SelectedIndex=0;
            (lbSelected.DataSource as List<HashObject>).RemoveAt(IndexOfSelectedList(lbSelected.Value.ToString()));
            lbSelected.DataSource=lbSelected.DataSource;
        }

        /// <summary>
        /// Returns the position of the first item whose value equals typeId, or -1 if there is
        /// none.
        /// </summary>
        private int IndexOfSelectedList(string typeId)
        {
            int result = 0;
            foreach (HashObject item in lbSelected.DataSource as List<HashObject>)
            {
                if (item.GetValue<string>(ListValueField) == typeId)
                    return result;
                result++;
            }
            return -1;
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            lbSelected.DataSource=null;
        }

        private void edtAtype_SelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoAfterAtypeSelected();
        }
        /// <summary>
        /// Virtual so that derived actions can react to a new account; the base version asks the
        /// service for the MtypeId of the chosen account.
        /// </summary>
        protected virtual void DoAfterAtypeSelected()
        {
            MtypeId = base.Service.GetAtypeMtypeId(edtAtype.Value.ToString());
        }
        private void CheckBox_Change(object sender, EventArgs e)
        {
            if (!(sender is CheckBox))
            {
                return;
            }
            // The four amount-column checkboxes must never all be off. If the change leaves none
            // checked, the box that changed is checked again and a message is shown.
            if (
                !chkInit.IsChecked
                && !chkDebit.IsChecked
                && !chkLend.IsChecked                  
                && !chkBalance.IsChecked
                )
            {
                (sender as CheckBox).IsChecked = true;
                MessageBox.Show("至少选择一个数据项。");
            }
        }
        #endregion
        #endregion

        #region 界面数据载入载出
        #region 界面数据绑定
        protected string MtypeId
        {
            get { return _mtypeId; }
            private set { _mtypeId = value; }
        }
        /// <summary>
        /// Comes from ServerContext["StartDate"]; it is used as the initial, reset and cleared-box
        /// value of edtBeginDate.
        /// </summary>
        protected string DefaultBeginDate
        {
            get
            {
                return (ServerContext["StartDate"]).ToString();
            }
        }
        protected string DefaultEndDate
        {
            get
            {
                return (ServerContext["EndDate"]).ToString();
            }
        }
        /// <summary>
        /// Reading TypeName before a derived action assigns it raises an error through
        /// UIUtils.CheckError, so it must be set before validation or a rights check.
        /// </summary>
        protected string TypeName
        {
            get
            {
                UIUtils.CheckError(string.IsNullOrEmpty(_typeName), "TypeName未赋值。");
                return _typeName;
            }
            set { _typeName = value; }
        }
       
        #endregion
        #region 账套绑定的处理
        /// <summary>
        /// Does nothing for a node without a HashObject. Otherwise the saved fields are decoded
        /// back into the controls, the reverse of GetAccountBookConditions.
        /// </summary>
        protected override void BindAccountBookConditions()
        {
            HashObject conditionData=accountBook.SelectedNode.Data as HashObject;
            if(conditionData==null) return;
            cmbBeginPeriod.DefaultSelIndex0 = true;
            cmbEndPeriod.DefaultSelIndex0 = true;
            rblTimeBy.Value = conditionData.GetValue<int>("condition01");
            SetTimePanelVisiblity();
            // In period mode the periods are set through Dispatcher.BeginInvoke, so they are
            // applied after the current handler returns. An empty or "0" value selects the first
            // period.
            if (AppUtils.ToInt32(rblTimeBy.Value) == 1)
                Form.Dispatcher.BeginInvoke(() =>
                {
                    if (string.IsNullOrEmpty(conditionData.GetValue<string>("condition02")) || conditionData.GetValue<string>("condition02") == "0")
                        cmbBeginPeriod.SelectedIndex = 0;
                    else cmbBeginPeriod.Value = conditionData.GetValue<string>("condition02");

                    if (string.IsNullOrEmpty(conditionData.GetValue<string>("condition03")) || conditionData.GetValue<string>("condition03") == "0")
                        cmbEndPeriod.SelectedIndex = 0;
                    else cmbEndPeriod.Value = conditionData.GetValue<string>("condition03");
                });
           
            else
            {

                edtBeginDate.Value = conditionData.GetValue<string>("condition02");
                edtEndDate.Value = conditionData.GetValue<string>("condition03");
            }
            
            // condition04 has the form "flag,level". Example: "1,3" checks chkUnAccountVoucher and
            // sets edtLevel to 3; only the last character is read as the level.
            chkUnAccountVoucher.IsChecked = conditionData.GetValue<string>("condition04").Substring(0, 1).Equals("1");
            edtLevel.Value = conditionData.GetValue<string>("condition04").Substring(conditionData.GetValue<string>("condition04").Length - 1);

            // condition05 holds one character each for the initial, debit, credit and balance
            // columns, in that order. Example: "1011" leaves only chkDebit unchecked.
            chkInit.IsChecked = conditionData.GetValue<string>("condition05").Substring(0,1).Equals("1");
            chkDebit.IsChecked = conditionData.GetValue<string>("condition05").Substring(1,1).Equals("1");
            chkLend.IsChecked = conditionData.GetValue<string>("condition05").Substring(2,1).Equals("1");
            chkBalance.IsChecked = conditionData.GetValue<string>("condition05").Substring(3,1).Equals("1");

            cmbLevel.Value = conditionData.GetValue<int>("condition06");

            MtypeId = conditionData.GetValue<string>("condition07");
            edtAtype.Value = conditionData.GetValue<string>("condition08");
            edtAtype.Text = conditionData.GetValue<string>("condition09");
            // Runs after condition07 is loaded, so the base version replaces the saved MtypeId
            // with the one that the service returns for the account.
            DoAfterAtypeSelected();
            //客商
            string textStrings = string.Empty;
            string ValueStrings = string.Empty;
            // The display texts are spread over condition10–condition13 and the ids over
            // condition14–condition20. Each group is joined back into a single string before it is
            // split.
            for (int i = 10; i <= 13; i++)
                textStrings += conditionData.GetValue<string>(string.Format("condition{0:00}", i));

            for (int i = 14; i <= 20; i++)
                ValueStrings += conditionData.GetValue<string>(string.Format("condition{0:00}", i));
            //将每个Text和Value拆分开来
            if (!string.IsNullOrEmpty(textStrings) && !string.IsNullOrEmpty(ValueStrings))
            {
                // Texts are split on the "," between double-quoted items and the ids on commas,
                // then quotes are removed. Example: "A","B" and '001','002' give A/001 and B/002.
                string[] allText = textStrings.Split(new string[] { "\",\"" },StringSplitOptions.None);
                string[] allValue = GetSplitStrings(ValueStrings, new char[] { ',' });
                // The two lists pair up by position, so a count mismatch stops the load before the
                // list is changed.
                UIUtils.CheckError(allText.Length != allValue.Length, "textStrings与ValueStrings长度不符合。");
                lbSelected.DataSource = null;
                for (int i = 0; i < allText.Length; i++)
                {
                    AddListItem(allText[i].Replace("\"", ""), allValue[i].Replace("'", ""));
                }
            }
        }
        private string[] GetSplitStrings(string srcString, char[] splitChars)
        {
            return srcString.Split(splitChars);
        }
        #endregion

        #region 账套载入载出
        /// <summary>
        /// Writes the form into condition fields in the layout that BindAccountBookConditions
        /// reads. condition02 and condition03 hold period values in period mode and date strings in
        /// date mode.
        /// </summary>
        protected override void GetAccountBookConditions(IHashObject condition)
        {
            condition["condition01"] = rblTimeBy.Value;
            condition["condition02"] = AppUtils.ToInt32(rblTimeBy.Value) == 1 ? cmbBeginPeriod.Value : DateUtils.DateToStr(edtBeginDate.Value);
            condition["condition03"] = AppUtils.ToInt32(rblTimeBy.Value) == 1 ? cmbEndPeriod.Value : DateUtils.DateToStr(edtEndDate.Value);
   
            condition["condition04"] = SetCondition04String();
            condition["condition05"] = SetCondition05String();
            condition["condition06"] = cmbLevel.Value;

            condition["condition07"] =MtypeId;
            condition["condition08"] = edtAtype.Value;
            condition["condition09"] = edtAtype.Text;

            // The texts go into condition10–condition13 and the ids into condition14–condition20,
            // the same ranges the loader joins back together.
            SetXTypeConditions(condition, 10, 13, BuildCommatext(lbSelected, false, true, false));//客商类型
            SetXTypeConditions(condition, 14, 20, BuildCommatext(lbSelected, true, true, true));
          
        }
        #endregion

        #region 查询条件的处理
        /// <summary>
        /// Used for the saved conditions: the account must be set, and neither comma-joined string
        /// may exceed MaxLength, because each string has to fit into its group of condition fields.
        /// </summary>
        protected override void CheckConditions()
        {
            base.CheckConditions();
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(edtAtype.Value)),"会计科目不能为空。");

            UIUtils.CheckError(BuildCommatext(lbSelected, false, true, false).Length > MaxLength || BuildCommatext(lbSelected, true, true, true).Length > MaxLength,
                string.Format("选择{0}过多,请删除其中一些{0}。", TypeName));
        }

        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(edtAtype.Value)), "会计科目不能为空。");
           
            
            // In addition to the save checks, a query needs at least one selected item, a start no
            // later than the end, and a rights check on the selected items.
            UIUtils.CheckError(lbSelected.Items.Count==0,string.Format("请选择需要查看的{0}。",TypeName));

            UIUtils.CheckError(BuildCommatext(lbSelected, false, true, false).Length > MaxLength || BuildCommatext(lbSelected, true, true, true).Length > MaxLength,
                string.Format("选择{0}过多,请删除其中一些{0}。", TypeName));
            ///会计期间的起始日期输错，给提示！
            UIUtils.CheckError(Convert.ToDateTime(QueryBeginDate) > Convert.ToDateTime(QueryEndDate), AppUtils.ToInt32(rblTimeBy.Value) == 1 ? "开始会计期间不能大于结束会计期间。" : "开始日期不能大于结束日期。");
            CheckSelectedInfoHasRight();
        }

        /// <summary>
        /// 查询的起止日期：按会计期间（rblTimeBy 为 1）时取期间的起始、结束日期，否则取日期框
        /// </summary>
        protected string QueryBeginDate
        {
            // Period mode asks the service for the start date of the chosen period. Date mode
            // formats the date box and relies on the Change handler to keep it from being null.
            get { return AppUtils.ToInt32(rblTimeBy.Value) == 1 ? Service.GetPeriodStartDate(AppUtils.ToInt32(cmbBeginPeriod.Value)) : DateUtils.DateToStr((DateTime)edtBeginDate.Value); }
        }

        protected string QueryEndDate
        {
            get { return AppUtils.ToInt32(rblTimeBy.Value) == 1 ? Service.GetPeriodEndDate(AppUtils.ToInt32(cmbEndPeriod.Value)) : DateUtils.DateToStr((DateTime)edtEndDate.Value); }
        }

        private void CheckSelectedInfoHasRight()
        {
            // Administrators and type names outside checkTypeNames skip the check. Otherwise every
            // selected id must be found under the first root of tvXtype, and the first id that is
            // not found raises an error naming that item.
            if (GlobalStaticParams.CurrOperatorIsAdmin || checkTypeNames.IndexOf(TypeName) < 0) return;
            foreach (ListItem item in lbSelected.Items)
            {
                UIUtils.CheckError(!LocateXtype(item.Value.ToString(), tvXtype.ChildNodes[0]), string.Format("没有\"{0}\"{1}的基本信息权限，请重新选择{1}。", item.Text, TypeName));
            }
        }
        /// <summary>
        /// Goes down the tree along nodes whose ids are proper prefixes of the value. It returns
        /// true only on an exact id match, and the result of the first prefix branch it enters
        /// decides the outcome.
        /// </summary>
        private bool LocateXtype(string value, TreeNode CheckNode)
        {
            foreach (TreeNode node in CheckNode.ChildNodes)
            {
                if (node.Data.ToString().Length < value.Length && value.Substring(0, node.Data.ToString().Length) == node.Data.ToString()) return LocateXtype(value, node);
                if (node.Data.ToString().Length == value.Length && value == node.Data.ToString()) return true; 
            }
            return false;
        }
        /// <summary>
        /// The query receives the MtypeId, the four column flags, the resolved start and end dates,
        /// the unposted-voucher flag, the row level from cmbLevel and the column level from
        /// edtLevel.
        /// </summary>
        protected override void GetQueryConditions(IHashObject param)
        {
            
            //会计科目：MtypeField + (MtypeId)
            param["MtypeId"] = MtypeId;
           
            param["InitCol"] = this.chkInit.IsChecked;
            param["DebitCol"] = this.chkDebit.IsChecked;
            param["LendCol"] = this.chkLend.IsChecked;
            param["BalanceCol"] = this.chkBalance.IsChecked;
            param["BeginDate"] = this.QueryBeginDate;
            param["EndDate"] = this.QueryEndDate;
            param["IncludeUnAccount"] = this.chkUnAccountVoucher.IsChecked;
            param["RowLevel"] = this.cmbLevel.Value;
            param["ColumnLevel"] = this.edtLevel.Value;

            //客商与部门的ID值        
            param["SelectedList"] = lbSelected.Items;
            //构造xml文件=============================================
            System.Text.StringBuilder xmlValue = new System.Text.StringBuilder();
            xmlValue.Append("<Root>");
            foreach (ListItem item in lbSelected.Items)
            {
                xmlValue.Append("<Record ");

                // Each selected id becomes an XtypeId attribute of its own Record element inside
                // Root; the text is formatted through CommonFunc.ReplaceSpecialChar.
                xmlValue.Append(CommonFunc.ReplaceSpecialChar("XtypeId=\"{0}\"{1}", item.Value, " "));

                xmlValue.Append("/>");
            }
            xmlValue.Append("</Root>");
            param["XTypeIdList"] = xmlValue.ToString();
        }
        #endregion
        #region 条件串化
        /// <summary>
        /// Produces the "flag,level" string that BindAccountBookConditions splits by its first and
        /// last characters.
        /// </summary>
        private string SetCondition04String()
        {
            return string.Format("{0},{1}",
                chkUnAccountVoucher.IsChecked?"1":"0",
                edtLevel.Value.ToString()
            );//凭证 科目级别
        }
        /// <summary>
        /// Four 0/1 characters in the fixed order of initial, debit, credit and balance, which
        /// BindAccountBookConditions reads back by position.
        /// </summary>
        private string SetCondition05String()
        {
            return string.Format("{0}{1}{2}{3}",
                    chkInit.IsChecked?"1":"0",
                    chkDebit.IsChecked?"1":"0",
                    chkLend.IsChecked?"1":"0",
                    chkBalance.IsChecked?"1":"0"
                );
        }     
        #endregion

        #endregion
    }
}
