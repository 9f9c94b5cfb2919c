/*
 * Drives a query form for a customer balance report on one accounting subject: the user picks a
 * subject, a display level, a period and customers moved from a tree into a list box. The action
 * checks these choices and packs them into numbered condition keys. SetValueForNode later rebuilds
 * the form from the same keys that SetSummaryQueryParam writes, so the two must agree on
 * condition04 to condition20. Customer names and IDs travel as long comma-joined strings cut into
 * 4000-character slots, four for names and eight for IDs. SetSummaryQueryParam splits the two
 * string fields that CheckSummaryQueryParam fills, so it works on whatever that check last saw.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 功能: 会计科目客户往来余额表
    /// </summary>
    public class AtypeCustomerBalanceQueryAction : AssReportQueryParentAction<AtypeCustomerBalanceQueryForm, AtypeCustomerBalanceQueryServiceProxy>
    {
        /// <summary>
        /// Both fields are filled from the list box in CheckSummaryQueryParam and read by
        /// SetSummaryQueryParam.
        /// </summary>
        string is_XtypeNameSQL = "";    // 客户档案选择名称列表
        string is_XtypeIDSQL = "";    // 客户档案选择Id列表
        // 每个输入控件中输入框最大存储数量
        private const int MaxLength = 4000;

        /// <summary>
        /// Limits the subject selector to leaf subjects and makes condition20 the period key. It
        /// also hooks tree events so node icons are refreshed on click, on selection change and on
        /// rendering.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //表页
            SetForeign();
            //设置会计科目辅助项
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.LeafCanSelect };
            // 客户往来科目按本期发生期间选择会计科目
            PeriodField = "condition20";

            InitialForm();

            Form.tvXType.TreeNodeClick += (sender, e) => RefreshTreeNodeIcon(Form.tvXType, Form.tvXType.ChildNodes);
            Form.tvXType.SelectionChanged += (sender, e) => RefreshTreeNodeIcon(Form.tvXType, Form.tvXType.ChildNodes);
            Form.tvXType.TreeNodeRendering += (sender, e) =>
            {
                // Rendering forces the first top-level node to be selected, which needs the tree
                // to have at least one child node because ChildNodes[0] is read directly.
                Form.tvXType.SelectedNode = Form.tvXType.ChildNodes[0];
                RefreshTreeNodeIcon(Form.tvXType, Form.tvXType.ChildNodes);
            };
        }

        private void InitialForm()
        {
            
            Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            //客户往来科目只能选择基本设置为「客户往来」的科目
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0010000000";
            
            // The list box binds the same two fields that AddListItem, IsDataSelected and
            // BuildCommatext read, so each list entry is a HashObject keyed by them.
            Form.lbSelected.DataTextField = ListTextField;
            Form.lbSelected.DataValueField = ListValueField;

            Form.btnSelect.Text = ">";
            Form.btnRemove.Text = "<";
            Form.btnAllSelect.Text = ">>";
            Form.btnAllRemove.Text = "<<";
        }

        /// <summary>
        /// Resets the form to defaults: empty subject, period mode 1, the lowest display level and
        /// an empty customer list.
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();

            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
            Form.Period.Value = 1;
            DoDateQueryCheck(true);
            // 停用科目是否显示
            Form.chkAccount.IsChecked = false;
            // 显示级别
            Form.edtLevel.Value = Form.edtLevel.MinValue;
            Form.lbSelected.DataSource = null;
        }

        /// <summary>
        /// Restores a saved query; the keys read here are the ones written by SetSummaryQueryParam.
        /// </summary>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // 会计科目
            Form.edtAtype.Value = hs["condition04"].ToString();
            Form.edtAtype.Text = hs["condition05"].ToString();
            // 级次
            Form.edtLevel.Text = hs["condition07"].ToString();
            // 客户选择
            Form.lbSelected.DataSource = null;
            SetSelectedDataSource(hs);
        }

        /// <summary>
        /// Rebuilds the customer list by pairing the i-th name with the i-th ID. An empty name is
        /// skipped but still uses up its ID index, which keeps the two arrays aligned.
        /// </summary>
        private void SetSelectedDataSource(IHashObject data)
        {
            string[] nameList = GetNameList(data);
            string[] typeIDList = GetTypeIdList(data);
            Form.lbSelected.DataSource = new List<HashObject>();
            for (int i = 0; i < nameList.Length; i++)
            {
                string sTmp = nameList[i];

                if (String.IsNullOrEmpty(sTmp)) continue;

                // j counts the surrounding quotes so that Substring(1, length - j) drops them: for
                // "abc" (length 5) j is 2 and the result is abc.
                int j = 0;
                if (sTmp.StartsWith("\"")) j++;
                if (sTmp.EndsWith("\"")) j++;

                sTmp = sTmp.Substring(1, nameList[i].Length - j);
                // Single quotes are stripped from the ID before it is stored, so 'x' becomes x.
                AddListItem(sTmp, typeIDList[i].Replace('\'', ' ').Trim());
            }
        }

        /// <summary>
        /// 获取listbox显示名称
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>名称数组</returns>
        private string[] GetNameList(IHashObject data)
        {
            // The four name slots are joined back together first, so a name that
            // SetSummaryQueryParam cut across a 4000-character boundary is whole again before the
            // split.
            string names = data["condition08"].ToString();
            names += data["condition09"].ToString();
            names += data["condition10"].ToString();
            names += data["condition11"].ToString();

            // Names are quoted, so only a comma right after a closing quote separates two names.
            return System.Text.RegularExpressions.Regex.Split(names, "(?<=\"),");
        }

        /// <summary>
        /// 获取listbox显示代码
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>代码数组</returns>
        private string[] GetTypeIdList(IHashObject data)
        {
            // The eight ID slots are rejoined the same way, and the IDs are then split on every
            // comma.
            string ids = data["condition12"].ToString();
            ids += data["condition13"].ToString();
            ids += data["condition14"].ToString();
            ids += data["condition15"].ToString();
            ids += data["condition16"].ToString();
            ids += data["condition17"].ToString();
            ids += data["condition18"].ToString();
            ids += data["condition19"].ToString();

            return ids.Split(',');
        }

        /// <summary>
        /// Takes a snapshot of the list box as a comma-joined name string and a comma-joined ID
        /// string before checking the subject; SetSummaryQueryParam later cuts these strings into
        /// slots.
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();

            is_XtypeNameSQL = AccountCommon.BuildCommatext(Form.lbSelected.Items, false, ListTextField);
            is_XtypeIDSQL = AccountCommon.BuildCommatext(Form.lbSelected.Items, true, ListValueField);

            // 会计科目不能为空
            UIUtils.CheckError(String.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }

        /// <summary>
        /// Checks run in order and each CheckError stops at the first failure: the subject is
        /// filled, the list is not empty, the service accepts the subject, and then batch rights
        /// are checked for every listed customer.
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();

            // 会计科目不能为空
            UIUtils.CheckError(String.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");

            UIUtils.CheckError(Form.lbSelected.Items.Count == 0, "请选择您需要查看的客户。");

            // 检查会计科目是否存在
            UIUtils.CheckError(!Service.CheckAtypeAsstacnt(Form.edtAtype.Value.ToString()), "请选择正确的会计科目。");

            IHashObject result = Service.HasBatchRights(ConstructTypeString());
            string sMessage = "";
            // When bRet is false, an empty errMsg is read as deleted customers, while a non-empty
            // one names the customers whose rights are missing.
            if(!result.GetValue<bool>("bRet"))
            {
                if(string.IsNullOrEmpty(result.GetValue<string>("errMsg")))
                    sMessage = "一些客户已经被删除，请重新选择。";
                else
                    sMessage = string.Format("您没有{0}客户的基本信息权限，请重新选择客户。",
                                                result.GetValue<string>("errMsg"));
            }

            UIUtils.CheckError(!result.GetValue<bool>("bRet"), sMessage);
        }

        /// <summary>
        /// Builds the XML sent for the rights check and numbers records from 1, e.g. one listed
        /// customer 00001 gives &lt;Root&gt;&lt;Record iRow="1" typeid="00001" /&gt;&lt;/Root&gt;.
        /// </summary>
        private string ConstructTypeString()
        {
            string xmlRes = @"<Root>";
            for (int i = 0; i < Form.lbSelected.Items.Count; i++)
                xmlRes += string.Format(@"<Record iRow=""{0}"" typeid=""{1}"" />", i + 1, Form.lbSelected.Items[i].Value);

            return xmlRes + @"</Root>";
        }

        /// <summary>
        /// 设置客户参数
        /// </summary>
        /// <param name="param">保存查询条件的参数</param>
        /// <param name="paramStart">开始号</param>
        /// <param name="paramEnd">截至号</param>
        /// <param name="valueList">客户Id列表</param>
        private void SetXTypeConditions(IHashObject param, int paramStart, int paramEnd, string valueList)
        {
            // length tracks the characters still to place, and each key gets the next chunk of at
            // most MaxLength. With 9000 characters over keys 12 to 19, condition12 and condition13
            // get 4000 each, condition14 gets 1000 and the rest are empty. Keys use two digits, so
            // 8 becomes condition08.
            int length = valueList.Length;
            for (int i = paramStart; i <= paramEnd; i++)
            {
                String sKey = String.Format("condition{0:00}", i);

                if (length > 0)
                {
					param[sKey] = valueList.Substring(MaxLength * (i - paramStart), (MaxLength < length ? MaxLength : length));
                    length = (length > MaxLength ? length - MaxLength : 0);
                }
                else
                    param[sKey] = string.Empty;
            }
        }

        /// <summary>
        /// Writes the report conditions: 04 and 05 hold the subject value and text, 07 the level,
        /// 20 the period, 08 to 11 the names and 12 to 19 the IDs. Every name and ID slot is
        /// cleared first so that none keeps text from an earlier query.
        /// </summary>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);

            // 会计科目
            param["condition04"] = Form.edtAtype.Value;
            param["condition05"] = Form.edtAtype.Text;
            // 显示级次
            param["condition07"] = Form.edtLevel.Text;

            // 建立保存
            param["condition08"] = "";
            param["condition09"] = "";
            param["condition10"] = "";
            param["condition11"] = "";
            param["condition12"] = "";
            param["condition13"] = "";
            param["condition14"] = "";
            param["condition15"] = "";
            param["condition16"] = "";
            param["condition17"] = "";
            param["condition18"] = "";
            param["condition19"] = "";
            // 期间号
            // Bug 15366 【界面设计相关】改为使用统一的期间选择控件。
            param["condition20"] = Form.Period.Value.ToString();

            string strNameList = is_XtypeNameSQL;
            string strReculst2 = is_XtypeIDSQL;

            string[] nameCondition = { "condition08", "condition09", "condition10", "condition11" };

            string[] idCondition = { "condition12", "condition13", "condition14", "condition15",
                                    "condition16", "condition17", "condition18", "condition19" };

            int i = 0;
            int nameMax = 4;
            int idMax = 8;

            // Names fill at most four slots of MaxLength each, and text past 16000 characters is
            // dropped. For example, 5000 characters put 4000 in condition08 and 1000 in
            // condition09.
            while (strNameList.Length > 0)
            {
                if (strNameList.Length > MaxLength)
                {
                    param[nameCondition[i]] = strNameList.Substring(0, MaxLength);
                    strNameList = strNameList.Substring(MaxLength, strNameList.Length - MaxLength);
                }
                else
                {
                    param[nameCondition[i]] = strNameList;
                    break;
                }

                i++;
                if (i >= nameMax)
                    break;
            }

            // IDs are handled the same way over eight slots, up to 32000 characters. The return
            // ends the method as soon as the last chunk is placed.
            i = 0;
            // 客户选择
            while (strReculst2.Length > 0)
            {
                if (strReculst2.Length > MaxLength)
                {
                    param[idCondition[i]] = strReculst2.Substring(0, MaxLength);
                    strReculst2 = strReculst2.Substring(MaxLength, strReculst2.Length - MaxLength);
                }
                else
                {
                    param[idCondition[i]] = strReculst2;
                    return;
                }
                i++;
                if (i >= idMax)
                    return;
            }
        }

        /// <summary>
        /// Passes page parameters to the report: the unquoted comma-joined IDs, the level, the
        /// period mode and, for mode 1, a period range.
        /// </summary>
        protected override void SetCondition()
        {
            base.SetCondition();

            PageParams["is_Xtypeid"] = BuildCommatext(true,false);//保存选中的客户
            PageParams["IsCheckBase"] = 1;//用于判断相关科目的权限
            PageParams["ForeignInUse"] = Form.edtForeign.IsEnabled;
            //外币类型为全部时denc赋值为0 
            if (Form.edtForeign.SelectedIndex > 0)
            {
                PageParams["SelectIndex"] = 2;
            }
            else
            {
                PageParams["SelectIndex"] = 0;
            }
            PageParams["Leveal"] = Form.edtLevel.Text;//级次
            PageParams["DateType"] = Form.Period.Value;//日期类型 
            // In mode 1 a zero begin or end period is replaced by the service's current period;
            // e.g. begin 3 and end 0 give BeginPeriod 3 and set EndPeriod to the current period.
            if (PageParams.GetValue<int>("DateType", 0) == 1)
            {
                int beginPeriod = AppUtils.ToInt32(this.beginPeriod.Value);
                int endPeriod = AppUtils.ToInt32(this.endPeriod.Value);
                int iPeriod = 0;
                if (beginPeriod == 0 || endPeriod == 0)
                    iPeriod = Service.GetCurrentPeriodSix();

                PageParams["BeginPeriod"] = beginPeriod == 0 ? iPeriod : beginPeriod;
                PageParams["EndPeriod"] = endPeriod == 0 ? iPeriod : endPeriod;
            }
        }

        /// <summary>
        /// Adds one customer unless it overlaps an entry already listed. Assigning DataSource to
        /// itself makes the list box show the changed list.
        /// </summary>
        private void AddListItem(string text, object value)
        {
            if (Form.lbSelected.DataSource == null)
                Form.lbSelected.DataSource = new List<HashObject>();

            if (IsDataSelected(value.ToString()))
                return;

            (Form.lbSelected.DataSource as List<HashObject>).Add(new HashObject()
            {
                {ListTextField, text},
                {ListValueField, value}
            });

            Form.lbSelected.DataSource = Form.lbSelected.DataSource;
        }

        /// <summary>
        /// An ID counts as already selected when it equals a listed ID or when either one is a
        /// prefix of the other, so a node and its descendants can't both be listed. With 00001
        /// listed, 0000100002 is rejected, and the reverse holds too.
        /// </summary>
        private bool IsDataSelected(string typeId)
        {
            int index = 0;
            foreach (HashObject item in (Form.lbSelected.DataSource as List<HashObject>))
            {
                String sTmp = item.GetValue<String>(ListValueField);
                if (sTmp.Equals(typeId) || (sTmp.Length > typeId.Length && sTmp.Substring(0, typeId.Length).Equals(typeId)) ||
                    (sTmp.Length < typeId.Length && typeId.Substring(0, sTmp.Length).Equals(sTmp)))
                    return true;
                index++;
            }
            return false;
        }

        /// <summary>
        /// The chosen level times five gives the target ID length, e.g. level 2 gives 10. A node of
        /// that length, or a shorter leaf, is added itself, except 00000; a longer node climbs to
        /// its parent; any other node has each child added or recursed into. At level 2, picking
        /// 000010000200003 climbs to 0000100002 and adds it.
        /// </summary>
        private void LoadNodeToListBox(TreeNode selectedNode)
        {
            int minLength = AppUtils.ToInt32(Form.edtLevel.Text) * 5;

            if (!selectedNode.Data.ToString().Equals("00000") && (selectedNode.Data.ToString().Length == minLength 
                || selectedNode.Data.ToString().Length < minLength && !selectedNode.HasChildren))
            { 
                AddListItem(selectedNode.Text, selectedNode.Data);
            }
            else if (selectedNode.Data.ToString().Length > minLength)
            {
                LoadNodeToListBox(selectedNode.ParentNode);
            }
            else
            {
                foreach (TreeNode childNode in selectedNode.ChildNodes)
                {
                    if (!childNode.HasChildren || childNode.Data.ToString().Length == minLength)
                        AddListItem(childNode.Text, childNode.Data);
                    else
                        LoadNodeToListBox(childNode);
                }
            }
        }

        /// <summary>
        /// Does nothing when no tree node is selected.
        /// </summary>
        internal void btnSelect_Click(object sender, EventArgs e)
        {
            if (Form.tvXType.SelectedNode == null)
                return;
            LoadNodeToListBox(Form.tvXType.SelectedNode);            
        }

        /// <summary>
        /// Unlike IsDataSelected, this is an exact-match lookup, and it returns -1 when no listed
        /// ID equals typeId.
        /// </summary>
        private int IndexOfSelectedList(string typeId)
        {
            int index = 0;
            foreach (HashObject item in (Form.lbSelected.DataSource as List<HashObject>))
            {
                if (item.GetValue<String>(ListValueField) == typeId)
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Removes the entry whose value equals the list box's current value, found through
        /// IndexOfSelectedList, and then rebinds the list.
        /// </summary>
        internal void btnRemove_Click(object sender, EventArgs e)
        {
            if (Form.lbSelected.SelectedIndex < 0)
                return;
            
            (Form.lbSelected.DataSource as List<HashObject>).RemoveAt(IndexOfSelectedList(Form.lbSelected.Value.ToString()));
            Form.lbSelected.DataSource = Form.lbSelected.DataSource;
        }

        /// <summary>
        /// Clears the list and then loads every top-level node, so the prefix check in AddListItem
        /// keeps overlapping customers from being added twice.
        /// </summary>
        internal void btnAllSelect_Click(object sender, EventArgs e)
        {
            Form.lbSelected.DataSource = null;

            foreach (TreeNode node in Form.tvXType.ChildNodes)
            {
                LoadNodeToListBox(node);
            }
        }

        internal void btnAllRemove_Click(object sender, EventArgs e)
        {
            Form.lbSelected.DataSource = null;
        }

        /// <summary>
        /// Joins the listed values (when isTypeId is set) or the texts with commas. addSign wraps
        /// each item in single quotes, or in double quotes with inner quotes doubled, so a"b
        /// becomes "a""b". A list with no data source gives an empty string.
        /// </summary>
        private string BuildCommatext(bool isTypeId, bool addSign = true, bool isSingleQuotes = false)
        {
            string result = string.Empty;
            string name = string.Empty;  
                 
            if (Form.lbSelected.DataSource == null)
                return result;

            foreach (HashObject item in (Form.lbSelected.DataSource as List<HashObject>))
            {
                if (isTypeId)
                    name = item.GetValue<String>(ListValueField, string.Empty);
                else
                    name = item.GetValue<String>(ListTextField, string.Empty);

                if (addSign)
                {
                    if (isSingleQuotes)
                        name = string.Format("'{0}'", name);
                    else
                        name = string.Format("\"{0}\"", name.Replace("\"", "\"\""));
                }

                if (result == string.Empty)
                    result = name;
                else
                    result = string.Format("{0},{1}", result, name);
            }

            return result;
        }

        /// <summary>
        /// Passes an already built form to the base class.
        /// </summary>
        public AtypeCustomerBalanceQueryAction(AtypeCustomerBalanceQueryForm form)
            : base(form)
        { 
        }

        public AtypeCustomerBalanceQueryAction()
        { 
        }

        /// <summary>
        /// Loads the form layout from its GAML file.
        /// </summary>
        protected override AtypeCustomerBalanceQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeCustomerBalanceQueryForm>("FAManage/Report/AssReport/CustomerReport/AtypeCustomerBalanceQuery.gaml");
        }
    }
}
