/*
 * Collects the conditions for a vendor balance report on one account. The user picks an account, a
 * level and a period type, and moves vendor types from the tree tvXType into the list box
 * lbSelected. Selected names and ids are joined into comma texts and stored across fixed condition
 * fields in 4000-character chunks. Names go to condition08–11 and ids to condition12–19;
 * SetValueForNode joins and splits these fields to rebuild the list. CheckSummaryQueryParam must
 * run before SetSummaryQueryParam, because the second reads the texts the first computes.
 * CheckQueryParam also validates the account and the user's rights on the server.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using System.Windows.Controls;
using System.Windows;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Common;
using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public class AtypeVendorBalanceQueryAction : AssReportQueryParentAction<AtypeVendorBalanceQueryForm, AtypeVendorBalanceQueryServiceProxy>
    {
        /// <summary>
        /// Character limit of one condition field; longer selection texts are cut into pieces of
        /// this size.
        /// </summary>
        private const int MaxLength = 4000;
        /// <summary>
        /// 查询选择条件的类型名称
        /// </summary>
        private string is_XtypeNameSQL = "";
        /// <summary>
        /// 查询选择条件的类型标识
        /// </summary>
        private string is_XtypeIDSQL = "";
        public override void Initialize()
        {
            base.Initialize();
            SetForeign();
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.EndCathType };   //选项-最末级类
            // Names the saved field that holds the period type, the same condition20 that
            // SetSummaryQueryParam writes.
            PeriodField = "condition20";
            InitialForm();
            // Clicking a node and changing the selection both refresh the tree icons.
            Form.tvXType.TreeNodeClick += (sender, e) => RefreshTreeNodeIcon(Form.tvXType, Form.tvXType.ChildNodes);
            Form.tvXType.SelectionChanged += (sender, e) => RefreshTreeNodeIcon(Form.tvXType, Form.tvXType.ChildNodes);
            Form.tvXType.TreeNodeRendering += (sender, e) =>
            {
                // When the tree renders, the first root node is selected, so the tree needs at
                // least one root node.
                Form.tvXType.SelectedNode = Form.tvXType.ChildNodes[0];
                RefreshTreeNodeIcon(Form.tvXType, Form.tvXType.ChildNodes);
            };
        }
        private void InitialForm()
        {
            Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0100000000"; 
            Form.lbSelected.DataTextField = ListTextField;
            Form.lbSelected.DataValueField = ListValueField;
            Form.btnSelect.Text = ">";
            Form.btnRemove.Text = "<";
            Form.btnAllSelect.Text = ">>";
            Form.btnAllRemove.Text = "<<";
        }
        #region 条件设置
        /// <summary>
        /// 设置根节点的数据
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
            // Period type 1 is the case in which SetCondition passes a begin and end period.
            Form.Period.Value = 1;
            DoDateQueryCheck(true);
            Form.chkAccount.IsChecked = false;
            // Resetting to the minimum level makes LoadNodeToListBox treat the shallowest ids as
            // leaves.
            Form.edtLevel.Value = Form.edtLevel.MinValue;
            Form.lbSelected.DataSource = null;
        }

        /// <summary>
        /// 设置非根节点的数据
        /// </summary>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Reads the same condition keys that SetSummaryQueryParam writes, so the two methods
            // must keep one layout.
            Form.edtAtype.Value = hs["condition04"].ToString();
            Form.edtAtype.Text = hs["condition05"].ToString();
            Form.edtLevel.Text = hs["condition07"].ToString();
            Form.lbSelected.DataSource = null;
            // The list is emptied first and then refilled from the saved name and id chunks.
            SetSelectedDataSource(hs);
        }
        /// <summary>
        /// 设置选择的客户类型
        /// </summary>
        /// <param name="data"></param>
        private void SetSelectedDataSource(IHashObject data)
        {
            //得到名称列表
            string[] nameList = GetNameList(data);
            //得到标识列表
            string[] typeIdList = GetTypeIdList(data);
            // Names and ids are paired by index, so each name position needs a matching id at the
            // same position.
            Form.lbSelected.DataSource = new List<HashObject>();
            for (int i = 0; i < nameList.Length; i++)
            {
                //往ListBox中添加选中的客户类型
                string name = nameList[i];
                if (string.IsNullOrEmpty(name))
                    continue;
                // Counts the surrounding double quotes so they can be cut off, e.g. "\"AB\"" has
                // length 4 and nameLength 2, so Substring(1, 2) gives AB.
                int nameLength = 0;
                if (name.StartsWith("\""))
                    nameLength++;
                if (name.EndsWith("\""))
                    nameLength++;
                name = name.Substring(1, nameList[i].Length - nameLength);
                // Single quotes around an id become spaces and are trimmed away, e.g. '01' becomes
                // 01. Items go through AddListItem, so overlapping types are still filtered out.
                AddListItem(name, typeIdList[i].Replace('\'',' ').Trim());
            }
        }
        /// <summary>
        /// 通过各参数得到客户类型的名称列表
        /// </summary>
        private string[] GetNameList(IHashObject data)
        {
            // The four chunks are joined before splitting, so a name cut at a chunk boundary is
            // whole again.
            string nameList = data["condition08"].ToString();
            nameList += data["condition09"].ToString();
            nameList += data["condition10"].ToString();
            nameList += data["condition11"].ToString();
            // Names are quoted, so only a comma right after a closing quote separates two names.
            return System.Text.RegularExpressions.Regex.Split(nameList, "(?<=\"),");
        }
        /// <summary>
        /// 通过各参数得到客户类型的标识列表
        /// </summary>
        private string[] GetTypeIdList(IHashObject data)
        {
            // The eight id chunks are joined in field order and split on plain commas.
            string typeId = data["condition12"].ToString() + data["condition13"].ToString();
            typeId += data["condition14"].ToString() + data["condition15"].ToString();
            typeId += data["condition16"].ToString() + data["condition17"].ToString();
            typeId += data["condition18"].ToString() + data["condition19"].ToString();
            return typeId.Split(',');
        }

        /// <summary>
        /// 检查汇总查询参数
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // Names are built with the false flag and ids with the true flag. Both come from the
            // list as it is at check time.
            is_XtypeNameSQL = AccountCommon.BuildCommatext(Form.lbSelected.Items, false, ListTextField);
            is_XtypeIDSQL = AccountCommon.BuildCommatext(Form.lbSelected.Items, true, ListValueField);
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }
        /// <summary>
        /// 检查查询参数
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
            // Checks run in order: an account is entered, at least one vendor type is selected,
            // and the server accepts the account.
            UIUtils.CheckError(Form.lbSelected.Items.Count == 0, "请选择您需要查看的供应商。");
            UIUtils.CheckError(!Service.CheckAtypeAsstacnt(Form.edtAtype.Value.ToString()), "请选择正确的会计科目。");
            // The server gets an XML list of the selected type ids. On bRet false, an empty errMsg
            // means some types no longer exist; otherwise errMsg names the types the user has no
            // rights to.
            IHashObject errorInfo = Service.HasBatchRights(ConstructTypeString());
            string strErr = "";
            if (!errorInfo.GetValue<bool>("bRet"))
            {
                if (string.IsNullOrEmpty(errorInfo.GetValue<string>("errMsg")))
                    strErr = "一些供应商已经被删除，请重新选择。"; 
                else
                    strErr = string.Format("您没有{0}供应商的基本信息权限，请重新选择供应商。", errorInfo.GetValue<string>("errMsg"));
            }
             UIUtils.CheckError(!errorInfo.GetValue<bool>("bRet"), strErr);
        }

        private string ConstructTypeString()
        {
            // With two items 01 and 02 this gives <Root><Record iRow="1" typeid="01" /><Record
            // iRow="2" typeid="02" /></Root>, with iRow numbered from 1.
            string strTypeIDArray = "<Root>";
            for (int i = 0; i < Form.lbSelected.Items.Count; i++)
            {
                strTypeIDArray += string.Format("<Record iRow=\"{0}\" typeid=\"{1}\" />", i + 1, Form.lbSelected.Items[i].Value);
            }
            return strTypeIDArray + "</Root>";
        }
        /// <summary>
        /// 设置客户类型的查询条件
        /// </summary>
        /// <param name="param"></param>
        /// <param name="paramStart"></param>
        /// <param name="paramEnd"></param>
        /// <param name="valueList"></param>
        private void SetXTypeConditions(IHashObject param, int paramStart, int paramEnd, string valueList)
        {
            // Fills condition{paramStart} through condition{paramEnd} with consecutive
            // 4000-character slices and writes an empty string to the rest. For a 9000-character
            // value over 8–11, condition08 gets 0–3999, condition09 4000–7999, condition10 the
            // last 1000, and condition11 is empty.
            int valueLength = valueList.Length;
            for (int i = paramStart; i <= paramEnd; i++)
            {
                // The 00 format pads to two digits, so 8 gives condition08.
                string paramName = string.Format("condition{0:00}", i);
                if (valueLength > 0)
                {
                    param[paramName] = valueList.Substring(MaxLength * (i - paramStart), MaxLength < valueLength ? MaxLength : valueLength);
                    valueLength = valueLength > MaxLength ? valueLength - MaxLength : 0;
                }
                else
                    param[paramName] = string.Empty;
            }
        }
        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = Form.edtAtype.Value;
            param["condition05"] = Form.edtAtype.Text;
            param["condition07"] = Form.edtLevel.Text;
            // Every name and id field is first set to empty, so any field the chunking loops below
            // do not reach is still written.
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
            param["condition20"] = Form.Period.Value.ToString();            
            string strUnitName = is_XtypeNameSQL;
            string strUnitID = is_XtypeIDSQL;
            string[] s_Field;
            string[] s_UFiled;
            int k, j, n;
            s_Field = new string[4] { "condition08", "condition09", "condition10", "condition11" };     // 单位名称  
            s_UFiled = new string[8] { "condition12", "condition13", "condition14", "condition15", "condition16", "condition17", "condition18", "condition19" };     // 单位UID  
            // Names may use at most condition08–11 (j=4) and IDs condition12–19 (n=8); any text
            // after those chunks is dropped.
            k = 0; j = 4; n = 8;
            // A 9000-character name text gives condition08 and condition09 4000 characters each
            // and condition10 the remaining 1000; the loop ends through the else branch.
            while (strUnitName.Length > 0)
            {
                if (strUnitName.Length > MaxLength)
                {
                    param[s_Field[k]] = strUnitName.Substring(0, MaxLength);
                    strUnitName = strUnitName.Substring(MaxLength, strUnitName.Length - MaxLength);
                }
                else
                {
                    param[s_Field[k]] = strUnitName;
                    break;
                } 
                // Stops after j full chunks, so no field past the last one in the array is
                // written by these loops.
                k++; if (k >= j) break;
            }
            // The index restarts at 0 so the ids fill their own array from condition12.
            k = 0;
            while (strUnitID.Length > 0)
            {
                if (strUnitID.Length > MaxLength)
                {
                    param[s_UFiled[k]] = strUnitID.Substring(0, MaxLength);
                    strUnitID = strUnitID.Substring(MaxLength, strUnitID.Length - MaxLength);
                }
                else
                {
                    param[s_UFiled[k]] = strUnitID;
                    break;
                }
                k++; if (k >= n) break;
            }
        } 
        protected override void SetCondition()
        {
            base.SetCondition();
            // Passes the selected ids as a bare comma list with no quotes, e.g. 01,02.
            PageParams["is_Xtypeid"] = BuildCommatext(true, false);
            PageParams["IsCheckBase"] = 1;
            PageParams["ForeignInUse"] = Form.edtForeign.IsEnabled;
            // Any choice other than the first item is passed as index 2; the first is passed as 0.
            if (Form.edtForeign.SelectedIndex > 0)    //选择本外币
            {
                PageParams["SelectIndex"] = 2;         //传递选中的“按本外币显示”的ComboBox的index
            }
            else
            {
                PageParams["SelectIndex"] = 0;
            }
            // Key name "Leveal" is used as it stands.
            PageParams["Leveal"] = Form.edtLevel.Text;  //级别
            PageParams["DateType"] = Form.Period.Value;
            // Begin and end periods are passed only for period type 1. A 0 on either side is
            // replaced by the current period from the server, which is asked at most once. For
            // example, begin 0 and end 5 become current and 5.
            if (PageParams.GetValue<int>("DateType", 0) == 1)
            {
                var beginPeriodValue = beginPeriod.Value.ToInt32();
                var endPeriodValue = endPeriod.Value.ToInt32();
                var date = 0;
                if (beginPeriodValue == 0 || endPeriodValue == 0)
                    date = Service.GetCurrentPeriodSix();
                PageParams["BeginPeriod"] = beginPeriodValue == 0 ? date : beginPeriodValue;
                PageParams["EndPeriod"] = endPeriodValue == 0 ? date : endPeriodValue;
            }
        }
        #endregion
        #region ListBox相关操作
        /// <summary>
        /// 在listBox中添加一项
        /// </summary>
        private void AddListItem(string text, object value)
        {
            // The list is created on first use, so the first add after clearing the list box also
            // works.
            if (Form.lbSelected.DataSource == null)
                Form.lbSelected.DataSource = new List<HashObject>();
            // Nothing is added when the id equals, contains or is contained in an id already
            // listed.
            if (IsDataSelected(value.ToString()))
                return;
            (Form.lbSelected.DataSource as List<HashObject>).Add(
                new HashObject { 
                    { ListTextField, text }, 
                    { ListValueField, value } });            
             // The same list is handed back to DataSource after the change.
             Form.lbSelected.DataSource = Form.lbSelected.DataSource;
        }
        /// <summary>
        /// 检测是否已选中
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        private bool IsDataSelected(string typeId)
        {
             ///chk1505 在选择列表中，如果选中的resetList中的项目（即重复的项目）中含有The22、The222（typeid，即value）其中TextField是父级科目的名称（即The2），则报错： 

            int i = 0;
            // Matches on equality or on a prefix in either direction. With 00001 listed,
            // 0000100002 counts as selected, and so does 00001 when 0000100002 is listed. The loop
            // assumes DataSource already holds a list, which AddListItem ensures.
            foreach (HashObject itemRow in Form.lbSelected.DataSource as List<HashObject>)
            {
                string curTypeId = itemRow.GetValue<string>(ListValueField);
                if (!curTypeId.Equals(typeId) && 
                    !(curTypeId.Length > typeId.Length && curTypeId.Substring(0, typeId.Length).Equals(typeId)) && 
                    !(curTypeId.Length < typeId.Length && typeId.Substring(0, curTypeId.Length).Equals(curTypeId)))
                {
                    i++;
                    continue;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 如果某一节点的所有下级都被选中，该处也被选中
        /// </summary>
        private void LoadNodeToListBox(TreeNode selectedNode)
        {
            // Ids are compared by length at 5 characters per level. At level 2, nodeLevel is 10: a
            // 10-character id, or a shorter one with no children, is added as is. A longer id
            // sends its parent through the same checks. 00000 and shallower nodes with children
            // have their children walked.
            int nodeLevel = Form.edtLevel.Text.ToInt32() * 5;
            if (!selectedNode.Data.ToString().Equals("00000") && (selectedNode.Data.ToString().Length == nodeLevel   //是不是最末级
                || selectedNode.Data.ToString().Length < nodeLevel && !selectedNode.HasChildren)) //长度小于级数但是没有下级 
                //加载普通节点
                AddListItem(selectedNode.Text, selectedNode.Data);
            else if (selectedNode.Data.ToString().Length > nodeLevel)
                //所选的节点是所指定的级数下的一个节点
                LoadNodeToListBox((selectedNode.ParentNode as TreeNode));
            else
            {
                //加载根节点,循环所有下级节点
                foreach (TreeNode node in selectedNode.ChildNodes)
                    if (!node.HasChildren || node.Data.ToString().Length == nodeLevel)
                        AddListItem(node.Text, node.Data);                    
                    else
                        LoadNodeToListBox(node);
            }
        }
        /// <summary>
        /// 点击向右传送按钮
        /// </summary>
        internal void btnSelect_Click(object sender, EventArgs e)
        {
            // Does nothing when no tree node is selected.
            if (Form.tvXType.SelectedNode == null) return;
            LoadNodeToListBox(Form.tvXType.SelectedNode);
        }
        /// <summary>
        /// 根据类型查找TypeId的索引
        /// </summary>
        private int IndexOfSelectedList(string typeId)
        {
            // Gives the position of the exact id in the list, or -1 when it is absent.
            int i = 0;
            foreach (HashObject itemRow in Form.lbSelected.DataSource as List<HashObject>)
            {
                if (itemRow.GetValue<string>(ListValueField) == typeId)
                    return i;
                i++;
            }
            return -1;
        }
        /// <summary>
        /// 点击向右删除按钮
        /// </summary>
        internal void btnRemove_Click(object sender, EventArgs e)
        { 
            if (Form.lbSelected.SelectedIndex < 0) return;
            (Form.lbSelected.DataSource as List<HashObject>).RemoveAt(IndexOfSelectedList(Form.lbSelected.Value.ToString()));
            Form.lbSelected.DataSource = Form.lbSelected.DataSource;
        }
        /// <summary>
        /// 点击向右全选按钮
        /// </summary>
        internal void btnAllSelect_Click(object sender, EventArgs e)
        {
            // Clearing first makes select-all rebuild the list from every root node; AddListItem
            // then creates a new list.
            Form.lbSelected.DataSource = null;
            //循环所有根节点
            foreach (TreeNode rootNode in Form.tvXType.ChildNodes)
            { 
                LoadNodeToListBox(rootNode);
            }
        }
        /// <summary>
        /// 点击向右全不选按钮
        /// </summary>
        internal void btnAllRemove_Click(object sender, EventArgs e)
        {
            // A null source is what BuildCommatext and AddListItem treat as an empty selection.
            Form.lbSelected.DataSource = null;
        }
        /// <summary>
        /// 将被选择的内容构造成字符信息
        /// </summary>
        /// <param name="isTypeId">选择class的标识或文本</param>
        /// <param name="addSign">是否增加特殊标识：没有增加""，有增加""</param>
        /// <returns></returns>
        private string BuildCommatext(bool isTypeId, bool addSign = true, bool isSingleQuotes = false)
        {
            // For items A and B"x: addSign true gives "A","B""x" with inner quotes doubled;
            // isSingleQuotes gives 'A','B"x'; addSign false gives A,B"x. A null source gives an
            // empty string.
            string result = string.Empty;
            string value = string.Empty;
            if (Form.lbSelected.DataSource == null) return result;
            foreach (HashObject hs in Form.lbSelected.DataSource as List<HashObject>)
            {
                if (isTypeId)
                    value = hs.GetValue<string>(ListValueField, string.Empty);
                else 
                    value = hs.GetValue<string>(ListTextField, string.Empty);
                if (addSign)
                {
                    if (isSingleQuotes)
                        value = string.Format("'{0}'", value);
                    else
                        value = string.Format("\"{0}\"", value.Replace("\"", "\"\""));
                }
                if (result == string.Empty)
                    result = value;
                else
                    result = string.Format("{0},{1}", result, value);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体</param>
        public AtypeVendorBalanceQueryAction(AtypeVendorBalanceQueryForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public AtypeVendorBalanceQueryAction()
        {
        }
        protected override AtypeVendorBalanceQueryForm CreateForm()
        {
            // The form and its layout come from this GAML resource path.
            return GamlReader.LoadForm<AtypeVendorBalanceQueryForm>("FAManage/Report/AssReport/VendorReport/AtypeVendorBalanceQuery.gaml");
        }
    }
}
