/*
 * Shows an account tree in a modal picker and returns the chosen account to the caller as a
 * one-element list of Atype. Initialize reads the page parameters and sets up handlers.
 * DoFormLoaded either closes at once on a server-side match or picks and expands a start node.
 * BtnFilterClick reloads the whole tree from the service and picks a node again. Most lookups and
 * the previous/next search run over allTreeNode, a depth-first flat copy of the tree that
 * LoadAllTreeNode must rebuild after each rebind. The static lastSelectedNode outlives each
 * instance, so the next picker can reopen at the account chosen last time.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Windows.Input;
using Carpa.Collections;
using CommonServer.Selector.Proxy;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using CommonClient.BaseTypeInfo;

namespace CommonClient.Selector
{
    /// <summary>
    /// 满足各种条件的科目选择窗体。
    /// </summary>
    public class ASelectorAction : PageAction<ASelectorForm, ASelectorServiceProxy>
    {
        /// <summary>
        /// 是否允许选择科目级。和pMode=0时意义不一样
        /// </summary>
        private bool canSelectClass = false;
        /// <summary>
        /// 非常用字体颜色。
        /// </summary>
        private readonly string blueColor = "blue";
        /// <summary>
        /// 常用字体颜色。
        /// </summary>
        private readonly string blackCoror = "black";

        /// <summary>
        /// 根据搜索参数框返回搜索结果
        /// </summary>
        private Carpa.Collections.HashObject atypeParams;
        /// <summary>
        /// 当前科目
        /// </summary>
        private List<ClientCommonLibrary.Common.BaseSelectOption> selectOption;
        /// <summary>
        /// 所有的科目
        /// </summary>
        private List<TreeNode> allTreeNode;
        /// <summary>
        /// 上一个被选择的科目节点。
        /// </summary>
        private static TreeNode lastSelectedNode = null;
        /// <summary>
        /// 保留上一个被选择的科目节点
        /// </summary>
        private TreeNode LastSelectNode { get; set; }
        /// <summary>
        /// 模式
        /// </summary>
        private int pMode;
        /// <summary>
        /// 科目筛选条件
        /// </summary>
        private string filterStr;
        /// <summary>
        /// 权限启用标志（账套整理、启用权限标志）
        /// </summary>
        private bool enabledRights;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ASelectorAction()
            : base()
        {
        }

        /// <summary>
        /// Builds the action around an existing form instead of loading one through CreateForm.
        /// </summary>
        public ASelectorAction(ASelectorForm form)
            : base(form)
        {
        }

        protected override ASelectorForm CreateForm()
        {
            // The layout comes from the GAML resource, and every Form.* control used below must
            // exist in it.
            return GamlReader.LoadForm<ASelectorForm>("Selector/ASelector.gaml");
        }

        /// <summary>
        /// Must run before any handler, because it fills the fields they all read: pMode,
        /// filterStr, selectOption, canSelectClass, enabledRights and the empty allTreeNode list.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            allTreeNode = new List<TreeNode>();
            // 获取当前科目树结构对象
            atypeParams = (Carpa.Collections.HashObject)Form.atypeParam.Value;
            // PMode is read from the form's atypeParam object, not from PageParams, and defaults
            // to 0; DoTreeSelectChanged toggles the btnCom button only when it is 0.
            pMode = atypeParams.GetValue<int>("PMode", 0);
            // Trimmed here, so later equality and length checks against filterStr ignore
            // surrounding blanks; the raw PageParams value is still read separately in IsFilter
            // and DoFormLoaded.
            filterStr = PageParams.ContainsKey("filterStr") ? PageParams.GetValue<string>("filterStr", string.Empty).Trim() : string.Empty;
            // The cast assumes the caller stored a List<BaseSelectOption> under this key; when the
            // key is absent an empty list is used, so none of the options apply.
            selectOption = PageParams.ContainsKey("SelectOption") ? (List<BaseSelectOption>)PageParams["SelectOption"] : new List<BaseSelectOption>();
            // With this flag, parent accounts (sonnum > 0) become selectable, except top-level
            // ones, which BtnOKClick still rejects.
            this.canSelectClass = this.selectOption.Contains(BaseSelectOption.CanSelectLeveal);
            // Defaults to true when the caller passes nothing; the value is only forwarded to
            // Service.MatchAType.
            this.enabledRights = PageParams.ContainsKey("EnabledRights") ? PageParams.GetValue<bool>("EnabledRights", true) : true;
            // Adding is requested either by the AddType parameter or the CanAdd option, and the
            // next check can still veto it.
            bool canAdd = PageParams.GetValue<bool>("AddType", false) || this.selectOption.Contains(BaseSelectOption.CanAdd);
            // The service limit check and the company flag override any caller request, so both
            // add buttons stay hidden in those cases.
            if (!Service.GetLimit(1024) || GlobalStaticParams.CompanyFlag == 2)
                canAdd = false;
            Form.btnAddN.IsVisible = canAdd;
            Form.btnAddS.IsVisible = canAdd;
            // Enter pressed anywhere on the tree confirms the current selection through
            // BtnOKClick.
            Form.trleft.KeyDown += new EventHandler<KeyEventArgs>(Form_KeyDown);
            Form.trleft.TreeNodeKeyDown += new EventHandler<TreeNodeKeyDownEventArgs>(trleft_TreeNodeKeyDown);

            // Keeps the selection visible when an ancestor of the selected node is toggled; see
            // DoTreeNodeToggleExpanded.
            Form.trleft.TreeNodeToggleExpanded += new EventHandler<TreeNodeToggleExpandedEventArgs>(DoTreeNodeToggleExpanded);
            // Without a CheckAssis parameter, all flags are '0', which leaves the filter panel and
            // filter button visible.
            SetAssis(PageParams.GetValue<string>("CheckAssis", "0000000000"));
            CommonFunc.SilverlightFocus();

        }

        /// <summary>
        /// Walks up from the selected node. If the toggled node is one of the nodes met while each
        /// still has a parent, the selection moves to it. Example: for root A &gt; B &gt; leaf C
        /// selected, toggling B selects B, while toggling A changes nothing because the loop stops
        /// before testing a root. The selection handler then runs either way.
        /// </summary>
        private void DoTreeNodeToggleExpanded(object sender, TreeNodeToggleExpandedEventArgs e)
        {
            var node = Form.trleft.SelectedNode;
            if (node == null)
                return;
            while (node.ParentNode != null)
            {
                if (node == e.Node)
                {
                    Form.trleft.SelectedNode = e.Node;
                    break;
                }
                node = node.ParentNode;
            }
            DoTreeSelectChanged(sender, null);
        }

        /// <summary>
        /// 支持回车选择功能。
        /// </summary>
        private void trleft_TreeNodeKeyDown(object sender, TreeNodeKeyDownEventArgs e)
        {
            // Enter on a collapsed node with children only expands it; a second Enter, or Enter on
            // a leaf or an expanded node, goes on to the confirm logic. Assumes a node is
            // selected.
            if (e.Key == Key.Enter)
            {
                // 调整enter键的动作，如果有子节点且当前处于折叠状态，展开当前节点 
                if (Form.trleft.SelectedNode.ChildNodes.Count > 0 && !Form.trleft.SelectedNode.IsExpanded)
                    Form.trleft.SelectedNode.IsExpanded = true;
                else
                    BtnOKClick(null, null);
                // Marks the key as consumed for this tree event, whichever branch ran.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles Enter at tree level and confirms directly, without the expand step that the
        /// node-level handler applies.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                BtnOKClick(null, null);
            }
        }

        /// <summary>
        /// 确定按钮。
        /// </summary>
        internal void BtnOKClick(object sender, EventArgs e)
        {
            // Nothing is returned while no node is selected; the form stays open.
            if (Form.trleft.SelectedNode == null)
                return;
            HashObject data = Form.trleft.SelectedNode.Data as HashObject;

            // Parent accounts (sonnum > 0) are refused unless canSelectClass is set. int.Parse
            // needs sonnum to be present and numeric in the node data.
            if (data == null || (int.Parse(data["sonnum"].ToString()) > 0 && !this.canSelectClass))
            {   // 数据模式的变化啊...
                return;
            }
            else if (int.Parse(data["sonnum"].ToString()) > 0 && Form.trleft.SelectedNode.ParentNode == null)
            {   // 科目级模式，当操作顶级父节点时，同样不允许，顶级父节点模式为数据模式...
                return;
            }

            // Copies the row fields into an Atype. Missing string fields become empty and missing
            // flags false, but sonnum is parsed strictly.
            Atype records = new Atype();

            // SetInitialValue gets the whole row first, and the explicit assignments after it set
            // each listed property from its own column.
            records.SetInitialValue(data);
            records.TypeId = data.GetValue<string>("typeid", string.Empty);
            records.UserCode = data.GetValue<string>("usercode", string.Empty);
            records.FullName = data.GetValue<string>("fullname", string.Empty);
            records.Direction = data.GetValue<string>("direction", string.Empty);
            records.SonNum = int.Parse(data["sonnum"].ToString());
            records.CheckBtype = data.GetValue<bool>("checkbtype", false);
            records.CheckClient = data.GetValue<bool>("checkclient", false);
            records.CheckDep = data.GetValue<bool>("checkdep", false);
            records.CheckEtype = data.GetValue<bool>("checketype", false);
            records.UseForeign = data.GetValue<bool>("checkwaibi", false);
            records.CheckWaiBiID = data.GetValue<string>("checkwaibiid", string.Empty);
            records.CheckMType = data.GetValue<bool>("checkmtype", false);
            records.CheckMtypeID = data.GetValue<string>("checkmtypeid", string.Empty);
            records.CheckQty = data.GetValue<bool>("checkqty", false);
            records.QtyUnit = data.GetValue<string>("qtyunit", string.Empty);
            records.CheckJType = data.GetValue<bool>("checkjtype", false);
            records.CheckCash = data.GetValue<bool>("checkcash", false);
            records.PathName = data.GetValue<string>("pathname", string.Empty);
            // The caller reads the result as a list even though only one account is ever returned
            // here.
            Form.retRecords.Value = new List<BaseInfo>() { records };
            // Stored in the static field so that the next picker opened in this process can
            // reselect this account.
            lastSelectedNode = Form.trleft.SelectedNode;
            // Closes the dialog; this must come after retRecords is filled.
            Form.DoOk();
        }

        /// <summary>
        /// 获取所有的科目树
        /// </summary>
        private void LoadAllTreeNode()
        {
            // Cleared first, so that repeated calls after the tree is rebound do not leave stale
            // or duplicate nodes in the list.
            this.allTreeNode.Clear();
            this.ReadTreeNode(this.Form.trleft.ChildNodes);
        }

        /// <summary>
        /// Pre-order walk: a parent is added before its children. Example: roots A (children A1,
        /// A2) and B give A, A1, A2, B. Index order in allTreeNode is the order used by
        /// previous/next and by GetTypeIdList.
        /// </summary>
        private void ReadTreeNode(TreeNodeCollection rootNode)
        {
            foreach (TreeNode subNode in rootNode)
            {
                this.allTreeNode.Add(subNode);
                if (subNode.ChildNodes.Count > 0)
                {
                    this.ReadTreeNode(subNode.ChildNodes);
                }
            }
        }
        /// <summary>  
        /// 科目筛选时把所有以 共子科目父 都展开
        /// </summary>
        /// <param name="ParNode"></param>
        private void ExpandChildNodes(TreeNodeCollection ParNode)
        {
            // Expands every descendant that has children, at every depth; leaves are not touched.
            foreach (TreeNode subNode in ParNode)
            {
                if (subNode.ChildNodes.Count > 0)
                {
                    subNode.IsExpanded = true;
                    this.ExpandChildNodes(subNode.ChildNodes);
                }
            }
        }
        /// <summary>
        /// 处理过滤按钮的事件。
        /// </summary>
        internal void BtnFilterClick(object sender, System.EventArgs e)
        {
            // The tree is reloaded asynchronously with the current checkbox flags from GetAssis,
            // so everything that depends on the new nodes runs inside the callback.
            Service.GetAllTree(atypeParams, GetAssis(), result =>
            {
                // Rebinding replaces every node, so the flat list must be rebuilt right after, and
                // any old node references no longer point into the tree.
                Form.trleft.DataSource = result;
                LoadAllTreeNode();
                // Selects the first root as an interim state so the button state is refreshed
                // before the final pick; this needs the result to have at least one root.
                this.Form.trleft.SelectedNode = Form.trleft.ChildNodes[0];
                DoTreeSelectChanged(null, null);
                TreeNode node = null;
                // Priority for the start node: the filter text, then the next filter match when
                // the previous/next buttons are shown, then the last confirmed account found by
                // typeid. FindNextNode(0) starts searching at index 1 and selects the match
                // itself.
                if (!string.IsNullOrEmpty(this.filterStr))
                    node = GetOneSelectNode(this.filterStr);
                else if (Form.btnPre.IsVisible && Form.btnNext.IsVisible)
                    node = FindNextNode(0);
                else if (lastSelectedNode != null)
                    node = FindTreeNode((lastSelectedNode.Data as HashObject).GetValue<string>("typeid", "00000"));

                // When every earlier choice fails, the first selectable account is used as a
                // fallback.
                if (node == null)
                    node = GetFristNode();

                if (node != null)
                {
                    var selectNode = node;
                    // Expands every ancestor so the chosen node is visible before it is selected.
                    while (node.ParentNode != null)
                    {
                        node.ParentNode.IsExpanded = true;
                        node = node.ParentNode;
                    }
                    Form.trleft.SelectedNode = (TreeNode)selectNode;
                    DoTreeSelectChanged(sender, e);
                }
                else
                {
                    // An empty TreeNode stands in as the selection when no account qualifies.
                    Form.trleft.SelectedNode = new TreeNode();
                }
                // Icons depend on both selection and expansion, so all nodes are redrawn after
                // both have changed.
                RefTreeNodeIcon(Form.trleft.ChildNodes);
            }
            );
        }

        /// <summary>
        /// 处理双击树节点的事件处理方法。
        /// </summary>
        internal void OnTreeDblClick(object sender, EventArgs e)
        {
            // A double-click confirms a leaf, or a non-root parent when parent selection is
            // allowed; otherwise it only expands the node.
            var node = Form.trleft.SelectedNode;
            if (node != null)
            {
                var data = node.Data as HashObject;
                int sonNum = data.GetValue<int>("sonnum", 0);
                // Example: a second-level parent with sonnum 4 and canSelectClass true is
                // confirmed, while the same parent with canSelectClass false is just expanded.
                if (sonNum == 0 || (node.ParentNode != null && canSelectClass))
                    BtnOKClick(sender, e);
                else
                    node.IsExpanded = true;
            }
        }

        /// <summary>
        /// Runs as each node renders, so the icon matches the node's current state whenever it is
        /// drawn.
        /// </summary>
        internal void OnTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            AlterTreeNodeIcon(e.Node);
        }

        /// <summary>
        /// 修改节点图片
        /// </summary>
        /// <param name="node"></param>
        private void AlterTreeNodeIcon(TreeNode node)
        {
            // Five icons: a parent gets atype3 when selected (except the node whose text is "常用"),
            // atype2 when expanded and atype1 when collapsed; a leaf gets atype5 when selected and
            // atype4 otherwise.
            if (node == null)
                return;
            var data = node.Data as HashObject;
            // A missing sonnum counts as 0, so such a node is drawn as a leaf.
            if (data.GetValue<int>("sonnum", 0) > 0)
            {
                if (node == Form.trleft.SelectedNode && node.Text != "常用")
                    node.Icon = string.Format("{0}Images/atype3.png", "/ClientCommonLibrary;component/");
                else if (node.IsExpanded)
                {
                    node.Icon = string.Format("{0}Images/atype2.png", "/ClientCommonLibrary;component/");
                }
                else
                {
                    node.Icon = string.Format("{0}Images/atype1.png", "/ClientCommonLibrary;component/");
                }
            }
            else if (node == Form.trleft.SelectedNode)
                node.Icon = string.Format("{0}Images/atype5.png", "/ClientCommonLibrary;component/");
            else
                node.Icon = string.Format("{0}Images/atype4.png", "/ClientCommonLibrary;component/");
        }

        /// <summary>
        /// A selection change affects the icons of both the old and the new node, so the whole tree
        /// is recursed instead of updating one node.
        /// </summary>
        private void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            foreach (var node in tns)
            {
                AlterTreeNodeIcon(node);
                if (node.ChildNodes.Count > 0)
                    RefTreeNodeIcon(node.ChildNodes);
            }
        }

        /// <summary>
        /// 设置辅助核算
        /// </summary>
        /// <param name="assis"></param>
        private void SetAssis(string assis)
        {
            // The filter controls are shown only for the all-zero flag string. A caller that fixes
            // any flag hides them, so the user cannot change those fixed flags.
            Form.pnlFilter.IsVisible = (assis == "0000000000");
            Form.btnfilter.IsVisible = (assis == "0000000000");
            // Characters 0 to 7 map in order to employee, provider, client, department, item,
            // quantity, foreign currency and detail. Shorter strings leave the checkboxes as they
            // are. Example: "1010000000" checks employee and client.
            if (assis.Length >= 8)
            {
                Form.chemployee.IsChecked = (assis[0] == '1');
                Form.chprovider.IsChecked = (assis[1] == '1');
                Form.chclient.IsChecked = (assis[2] == '1');
                Form.chdepartment.IsChecked = (assis[3] == '1');
                Form.chitem.IsChecked = (assis[4] == '1');
                Form.chqty.IsChecked = (assis[5] == '1');
                Form.chwb.IsChecked = (assis[6] == '1');
                Form.getdetail.IsChecked = (assis[7] == '1');
            }
        }

        /// <summary>
        /// 取得辅助核算
        /// </summary>
        /// <returns></returns>
        private string GetAssis()
        {
            // Rebuilds the flag string in the same order SetAssis reads it, then pads it to 10
            // characters. Example: employee and quantity checked gives "1000010000".
            string assis = "";
            assis = GetCheckValue(Form.chemployee);
            assis += (GetCheckValue(Form.chprovider));
            assis += (GetCheckValue(Form.chclient));
            assis += (GetCheckValue(Form.chdepartment));
            assis += (GetCheckValue(Form.chitem));
            assis += (GetCheckValue(Form.chqty));
            assis += (GetCheckValue(Form.chwb));
            assis += (GetCheckValue(Form.getdetail));
            assis += "00";//系统-2
            return assis;
        }
        private string GetCheckValue(CheckBox checkBox)
        {
            return checkBox.IsChecked ? "1" : "0";
        }


        /// <summary>
        /// 是否根据筛选条件进行筛选
        /// </summary>
        /// <returns></returns>
        private bool IsFilter()
        {
            // Both conditions come from the raw page parameters: the isFilter flag and a non-empty
            // filterStr.
            return PageParams.GetValue<bool>("isFilter") && !string.IsNullOrEmpty(PageParams.GetValue<string>("filterStr"));
        }


        /// <summary>
        /// Rebuilds the flat list from the tree as first bound, then either closes the dialog at
        /// once on a unique server match or chooses and reveals a start node.
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            LoadAllTreeNode();
            if (IsFilter())
            {
                int mode = PageParams.GetValue<int>("Mode", 30);
                // Synchronous service call with Mode (default 30), the trimmed filter, the
                // caller's flags, and the parent-selection and rights settings; a non-null row is
                // taken as the answer.
                var result = Service.MatchAType(mode, filterStr, PageParams.GetValue<string>("CheckAssis", "0000000000"), canSelectClass, enabledRights);
                // On a match, the dialog closes without the user choosing. The row is copied like
                // in BtnOKClick, but NamePy and Comment are included too, and sonnum goes through
                // AppUtils.ToInt32 instead of int.Parse.
                if (result != null)
                {
                    Atype m_Atype = new Atype();
                    m_Atype.SetInitialValue(result);
                    m_Atype.TypeId = result.GetValue<string>("typeid", string.Empty);
                    m_Atype.UserCode = result.GetValue<string>("usercode", string.Empty);
                    m_Atype.FullName = result.GetValue<string>("fullname", string.Empty);
                    m_Atype.Direction = result.GetValue<string>("direction", string.Empty);
                    m_Atype.SonNum = AppUtils.ToInt32(result["sonnum"].ToString());
                    m_Atype.NamePy = result.GetValue<string>("namepy", string.Empty);
                    m_Atype.Comment = result.GetValue<string>("comment", string.Empty);
                    m_Atype.CheckBtype = result.GetValue<bool>("checkbtype", false);
                    m_Atype.CheckClient = result.GetValue<bool>("checkclient", false);
                    m_Atype.CheckDep = result.GetValue<bool>("checkdep", false);
                    m_Atype.CheckEtype = result.GetValue<bool>("checketype", false);
                    m_Atype.UseForeign = result.GetValue<bool>("checkwaibi", false);
                    m_Atype.CheckWaiBiID = result.GetValue<string>("checkwaibiid", string.Empty);
                    m_Atype.CheckMType = result.GetValue<bool>("checkmtype", false);
                    m_Atype.CheckMtypeID = result.GetValue<string>("checkmtypeid", string.Empty);
                    m_Atype.CheckQty = result.GetValue<bool>("checkqty", false);
                    m_Atype.QtyUnit = result.GetValue<string>("qtyunit", string.Empty);
                    m_Atype.CheckJType = result.GetValue<bool>("checkjtype", false);
                    m_Atype.CheckCash = result.GetValue<bool>("checkcash", false);
                    m_Atype.PathName = result.GetValue<string>("pathname", string.Empty);
                    Form.retRecords.Value = new List<BaseInfo>() { m_Atype };
                    // The static last selection is set from the local tree by typeid, so it ends
                    // up null when that account is not among the loaded nodes.
                    var typeid = result.GetValue<string>("typeid");
                    lastSelectedNode = FindTreeNode(typeid);
                    Form.DoOk();
                    return;
                }
            }
            // Reached when filtering is off or the server found no match.
            TreeNode selectNode = null;
            var filter = PageParams.GetValue<string>("filterStr");
            if (!string.IsNullOrEmpty(filter))
                selectNode = GetOneSelectNode(filter);
            if (selectNode == null)
            {
                // Reached only when the first lookup, including its GetFristNode fallback, found
                // nothing; the last confirmed node's text is then tried instead.
                filter = lastSelectedNode == null ? string.Empty : lastSelectedNode.Text;
                selectNode = GetOneSelectNode(filter);
            }
            if (selectNode == null)
                return;
            // A parent start node has its whole subtree expanded, so that its matching children
            // are visible.
            if (selectNode.HasChildren)
                ExpandChildNodes(selectNode.ChildNodes);
            var node = selectNode;
            // Walks up to the root, opening each ancestor. selectNode is consumed by the loop,
            // which is why the chosen node was kept in node.
            while (selectNode.ParentNode != null)
            {
                selectNode.ParentNode.IsExpanded = true;
                selectNode = selectNode.ParentNode;
            }
            // The chosen node is expanded as well before it becomes the selection.
            node.IsExpanded = true;
            Form.trleft.SelectedNode = node;
            RefTreeNodeIcon(Form.trleft.ChildNodes);
        }

        /// <summary>
        /// 获取树结构第一个显示节点
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private TreeNode GetOneSelectNode(string filter)
        {
            // Note that the branch tests the filterStr field, while the text searched for is the
            // parameter, which may be the last node's text instead.
            TreeNode node = null;
            // With a filter active, the previous/next buttons are shown, and BtnFilterClick later
            // uses their visibility to decide whether to run FindNextNode.
            if (!string.IsNullOrEmpty(filterStr))
            {  // 筛选条件不为空
                Form.btnPre.IsVisible = true;
                Form.btnNext.IsVisible = true;
                // With no earlier selection, the search starts past the "常用" group. Example: if
                // that group is first in the flat list at index 0 with 3 children at 1 to 3,
                // FindNextNode(3) starts at index 4. FindNextNode also selects the match it
                // returns.
                var defaultNode = GetNodeByText("常用");
                if (lastSelectedNode != null)// 如果历史遗留有选中节点
                    node = GetNodeContainByText(filter.Trim());//获取当前存在的节点
                else
                    node = FindNextNode(defaultNode == null ? 0 : defaultNode.ChildNodes.Count);
            }
            else
            {
                Form.btnPre.IsVisible = false;
                Form.btnNext.IsVisible = false;
                if (lastSelectedNode != null)
                    node = GetNodeContainByText(filter.Trim());
            }
            // Every path falls back to GetFristNode, so null is returned only when no selectable
            // account exists at all.
            if (node == null)//根据最后一次选中的节点和条件获取当前节点
                node = GetFristNode();//获取第一个
            return node;
        }


        /// <summary>
        /// 获取第一个可显示且允许选择的节点
        /// </summary>
        /// <returns></returns>
        private TreeNode GetFristNode()
        {
            // Any '1' in the checkbox flags switches the rule used for the first selectable node.
            bool haveAssis = GetAssis().Contains("1"); //辅助核算
            TreeNode node = null;
            // Without flags, the last confirmed account is preferred, matched by exact text
            // outside the "常用" group.
            if (!haveAssis && lastSelectedNode != null)
                node = GetNodeByText(lastSelectedNode.Text);
            if (node != null)
                return node;
            foreach (TreeNode item in this.allTreeNode)
            {
                // Children of "常用" are skipped, so that the account's real position in the tree is
                // chosen rather than its copy in that group.
                if (item.ParentNode != null && item.ParentNode.Text == "常用")
                    continue;
                // 无辅助核算
                if (!haveAssis && (item.Data as HashObject).GetValue<int>("sonnum", 0) == 0)
                    return item;
                // 有辅助核算
                else if (haveAssis && (item.Data as HashObject).GetValue<string>("parid", "00000") != "00000")
                    return item;

            }
            return null;
        }
        /// <summary>
        /// 获取第一个包含指定文本的非父级节点
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private TreeNode GetNodeContainByText(string filter)
        {
            // Two phases. First, the first node whose text contains filter is found. A top-level
            // match is returned at once, and so is a non-root leaf. A non-root parent instead
            // switches to the second phase, which returns the first later leaf whose typeid starts
            // with that parent's typeid. Example: a matching parent with typeid "00002" then
            // returns a later leaf "0000200001".
            string parentTypeId = "";//记录找到的父级节点的typeid
            string typeid = "";//记录子节点的typeid
            foreach (var node in allTreeNode)
            {
                //如果在判断前一个节点时发现是父节点，那么在下一个节点里就只能找这个父节点的非父级子节点
                if (!string.IsNullOrEmpty(parentTypeId))
                {
                    if ((node.Data as HashObject).GetValue<int>("sonnum", 0) <= 0)
                    {
                        typeid = (node.Data as HashObject).GetValue<string>("typeid");
                        if (typeid.Length >= parentTypeId.Length && typeid.Substring(0, parentTypeId.Length) == parentTypeId)
                            return node;
                    }
                }
                else
                {
                    // Plain substring test, case-sensitive, on the node text.
                    if (node.Text.Contains(filter))//找到包含检索条件的节点后
                    {
                        if (node.ParentNode != null)
                        {
                            if (node.ParentNode.Text == "常用")
                                continue;
                            // Only the first matching parent is recorded: once parentTypeId is
                            // set, text is no longer compared for the rest of the scan.
                            if ((node.Data as HashObject).GetValue<int>("sonnum", 0) > 0)
                            {
                                parentTypeId = (node.Data as HashObject).GetValue<string>("typeid");
                                continue;
                            }
                        }
                        // Also reached for a root that matches, whether it has children or not,
                        // because the parent check applies only below the roots.
                        return node;
                    }
                }
            }


            return null;
        }
        /// <summary>
        /// 根据指定的文本获取节点
        /// </summary>
        private TreeNode GetNodeByText(string text)
        {
            // Returns the first exact text match in pre-order, skipping nodes directly under "常用";
            // used both for that group node itself and for restoring the last selection.
            foreach (var node in allTreeNode)
            {
                if (node.Text == text)
                {
                    if (node.ParentNode != null && node.ParentNode.Text == "常用")
                        continue;
                    return node;
                }
            }
            return null;
        }


        /// <summary>
        /// 把选中节点设为常用科目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoComClick(object sender, EventArgs e)
        {
            // The button toggles between adding and removing a staple account, as set by
            // btnCom.Tag in DoTreeSelectChanged: "0" adds, anything else removes.
            if (Form.trleft.SelectedNode != null)
            {
                Form.trleft.SelectedNode.IsChecked = false;
                HashObject data = Form.trleft.SelectedNode.Data as HashObject;
                // Tag is 1 when the node or its parent has typeid "CCCCC"; otherwise it is 0.
                if (Form.btnCom.Tag.ToString() == "0")
                    AddStapleAtype(data);
                else
                    DelStapleAtype(data);
            }
        }

        /// <summary>
        /// 添加常用之后刷新节点树
        /// </summary>
        /// <param name="typeid"></param>
        private void RefStapleAtype(string typeid)
        {
            // Asynchronous: only the children of the "常用" node are replaced, from the service
            // result; the rest of the tree is left as it is.
            Service.GetStapleTree(atypeParams, GetAssis(), result =>
            {
                var node = GetNodeByText("常用");
                TreeNodeCollection ns = new TreeNodeCollection();
                TreeNode selectNode = null;
                // Each returned item supplies Text and a Data row. A child carrying the typeid
                // just changed is remembered to decide how the selection is handled.
                foreach (HashObject item in result.GetValue<HashObjectList>("ChildNodes"))
                {
                    TreeNode temp = new TreeNode();
                    temp.Text = item.GetValue<string>("Text");
                    temp.Data = item.GetValue<HashObject>("Data");
                    if (item.GetValue<HashObject>("Data").GetValue<string>("typeid", "") == typeid)
                        selectNode = temp;
                    ns.Add(temp);
                }
                // The new children are built here rather than taken from the tree's data source.
                node.UpdateChildNodes(ns);
                // After an add, the typeid is normally present among the new children; after a
                // delete it is not, so a delete takes the else branch.
                if (selectNode != null) //如果没有常用科目就清掉选中条件，防止看不到常用科目治
                {
                    this.RefTreeNodeIcon(Form.trleft.ChildNodes);
                    DoTreeSelectChanged(null, null);
                }
                else
                {
                    // The group is collapsed and the selection moves to the first selectable
                    // account, so it no longer rests on the removed entry.
                    node.IsExpanded = false;
                    Form.trleft.SelectedNode = this.GetFristNode();
                    this.RefTreeNodeIcon(Form.trleft.ChildNodes);
                    DoTreeSelectChanged(null, null);
                }
            });
        }
        /// <summary>
        /// 添加常用科目
        /// </summary>
        /// <param name="hashObject"></param>
        private void AddStapleAtype(HashObject hashObject)
        {
            // After confirmation, the service receives the typeid and the current Tag as an
            // integer, here 0, and the staple group is refreshed in its callback.
            MessageBox.ConfirmOk(string.Format("要将科目【{0}】设置成常用科目，请确认。", hashObject["fullname"]), () =>
            {
                Service.SetCommonAtype(hashObject["typeid"].ToString(), int.Parse(Form.btnCom.Tag.ToString()), () =>
                {
                    RefStapleAtype(hashObject["typeid"].ToString());
                });
            });
        }
        /// <summary>
        /// 删除常用科目
        /// </summary>
        /// <param name="hashObject"></param>
        private void DelStapleAtype(HashObject hashObject)
        {
            // Same service call as for adding; the Tag value of 1 set for staple nodes tells the
            // service this is a removal.
            MessageBox.ConfirmOk(string.Format("删除常用科目【{0}】，请确认删除。", hashObject["fullname"]), () =>
            {
                Service.SetCommonAtype(hashObject["typeid"].ToString(), int.Parse(Form.btnCom.Tag.ToString()), () =>
                {
                    RefStapleAtype(hashObject["typeid"].ToString());
                });
            });
        }

        /// <summary>
        /// 查找和给定的科目代码匹配的树节点对象。
        /// </summary>
        private TreeNode FindTreeNode(string atypeid)
        {
            // Staple copies carry the same typeid as the original account, so they are skipped to
            // return the node at its real position.
            foreach (TreeNode node in this.allTreeNode)
            {
                if (node.ParentNode != null && node.ParentNode.Text == "常用")
                    continue;
                if ((node.Data as HashObject).GetValue<string>("typeid") == atypeid)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Central refresh after any selection change: icons, checkbox colours, the staple button
        /// and the add buttons all follow from the selected node's data and its parent's typeid.
        /// </summary>
        internal void DoTreeSelectChanged(object sender, EventArgs e)
        {
            TreeNode temp = Form.trleft.SelectedNode;
            if (temp != null)
            {
                // Icons are redrawn first, so the selected and unselected icons match the new
                // selection.
                this.RefTreeNodeIcon(Form.trleft.ChildNodes);
                this.LastSelectNode = temp;
                HashObject data = temp.Data as HashObject;
                string typeid = (temp.Data as HashObject).GetValue<string>("typeid");
                string nextTypeid = "";
                // A root has no parent typeid, so nextTypeid stays empty and only the node's own
                // typeid is compared to "CCCCC" below.
                if (temp.ParentNode == null)// 选中节点是一级科目时隐藏常用按钮
                {
                    if (pMode == 0)
                        Form.btnCom.IsVisible = false;

                    Form.chemployee.TextColor = blackCoror;
                    Form.chprovider.TextColor = blackCoror;
                    Form.chclient.TextColor = blackCoror;
                    Form.chdepartment.TextColor = blackCoror;
                    Form.chitem.TextColor = blackCoror;
                    Form.chqty.TextColor = blackCoror;
                    Form.chwb.TextColor = blackCoror;
                    Form.getdetail.TextColor = blackCoror;
                }
                else
                {
                    if (pMode == 0)
                        Form.btnCom.IsVisible = true;

                    // Each checkbox label turns blue when the node's matching field is 1 and black
                    // otherwise, showing which flags the account carries.
                    Form.chemployee.TextColor = GetCheckColor(data.GetValue<int>("checketype", 0));
                    Form.chprovider.TextColor = GetCheckColor(data.GetValue<int>("checkbtype", 0));
                    Form.chclient.TextColor = GetCheckColor(data.GetValue<int>("checkclient", 0));
                    Form.chdepartment.TextColor = GetCheckColor(data.GetValue<int>("checkdep", 0));
                    Form.chitem.TextColor = GetCheckColor(data.GetValue<int>("checkmtype", 0));
                    Form.chqty.TextColor = GetCheckColor(data.GetValue<int>("checkqty", 0));
                    Form.chwb.TextColor = GetCheckColor(data.GetValue<int>("checkwaibi", 0));
                    // The detail checkbox is coloured by whether the node is a leaf, not by a flag
                    // field.
                    Form.getdetail.TextColor = (data.GetValue<int>("sonnum", 0) == 0) ? blueColor : blackCoror;
                    Form.getdetail.UpdateLayout();
                    // The parent's typeid decides whether the node sits inside the staple group.
                    nextTypeid = (temp.ParentNode.Data as HashObject).GetValue<string>("typeid");
                }
                Form.btnAddN.IsEnabled = !(data.GetValue<string>("usercode", "") == "");
                Form.btnAddS.IsEnabled = !(data.GetValue<string>("usercode", "") == "");
                // Inside or on the staple group, the button becomes the remove action with Tag 1
                // and adding is disabled; otherwise it is the add-to-staple action with Tag 0.
                if (nextTypeid == "CCCCC" || typeid == "CCCCC")
                {
                    Form.btnCom.Text = "删除";
                    Form.btnCom.Tag = 1;

                    Form.btnAddN.IsEnabled = false;
                    Form.btnAddS.IsEnabled = false;
                }
                else if (nextTypeid != "CCCCC" && typeid != "CCCCC")
                {
                    Form.btnCom.Text = "常用";
                    Form.btnCom.Tag = 0;
                    Form.btnAddN.IsEnabled = true;
                    Form.btnAddS.IsEnabled = true;
                }
                // In the end, the add buttons are enabled only when the node has a non-empty
                // usercode and neither it nor its parent has typeid "CCCCC". Example: a staple
                // child, whose parent is "CCCCC", stays disabled.
                if (string.IsNullOrEmpty(data.GetValue<string>("usercode", "")))
                {
                    Form.btnAddN.IsEnabled = false;
                    Form.btnAddS.IsEnabled = false;
                }
                if (!string.IsNullOrEmpty(data.GetValue<string>("usercode", "")) && nextTypeid != "CCCCC" && typeid != "CCCCC")
                {
                    Form.btnAddN.IsEnabled = true;
                    Form.btnAddS.IsEnabled = true;
                }
            }
        }


        /// <summary>
        /// 当前节点有此项辅助核算返回蓝色，无此项辅助核算返回黑色
        /// </summary>
        /// <param name="check"></param>
        /// <returns></returns>
        private string GetCheckColor(int check)
        {
            // Only the value 1 counts as set; 0, a missing field or any other number gives black.
            return check == 1 ? blueColor : blackCoror;
        }
        /// <summary>
        /// 上一个
        /// </summary>
        internal void DoPreClick(object sender, EventArgs e)
        {
            // The position in the flat pre-order list drives the search; a node not in the list
            // gives -1.
            TreeNode temp = Form.trleft.SelectedNode;
            UIUtils.CheckError(temp == null, "没有被选择的科目，不能选择上一个科目。");
            int index = this.allTreeNode.IndexOf(temp);

            // When there is no filter, or the current usercode equals it, only the immediately
            // preceding node is considered, and it is taken only if its usercode equals filterStr
            // exactly.
            if (this.filterStr == string.Empty || this.filterStr == (temp.Data as HashObject).GetValue<string>("usercode", ""))
            {
                if (index > 0)
                {
                    var preNode = this.allTreeNode[index - 1];
                    if (this.filterStr == (preNode.Data as HashObject).GetValue<string>("usercode", ""))
                        Form.trleft.SelectedNode = preNode;
                    else
                        MessageBox.Show("上面没有满足条件的科目。");
                }
                else
                    MessageBox.Show("上面没有满足条件的科目。");
            }
            else
            {
                #region
                // With an active filter, FindPreNode scans backwards. A successful check has
                // already selected the node, so the ancestors of the new selection are then
                // opened.
                if (FindPreNode(index) == null)
                    MessageBox.Show("上面没有满足条件的科目。");
                else
                    this.ExpandParentNode(Form.trleft.SelectedNode);
                #endregion
            }


            this.DoTreeSelectChanged(sender, e);
        }
        /// <summary>
        /// 下一个
        /// </summary>
        internal void DoNextClick(object sender, EventArgs e)
        {

            // Mirror of DoPreClick going forward, except that the neighbouring node here matches
            // on a prefix of its usercode.
            TreeNode temp = Form.trleft.SelectedNode;
            UIUtils.CheckError(temp == null, "没有被选择的科目，不能选择下一个科目。");
            int index = this.allTreeNode.IndexOf(temp);

            // Same entry condition as DoPreClick: no filter, or the current usercode equals the
            // filter.
            if (this.filterStr == string.Empty || this.filterStr == (temp.Data as HashObject).GetValue<string>("usercode", ""))
            {
                if (index < this.allTreeNode.Count - 1)
                {
                    var nextNode = this.allTreeNode[index + 1];
                    var userCode = (nextNode.Data as HashObject).GetValue<string>("usercode", "");
                    // The next usercode is cut to the filter length before comparing. Example:
                    // filter "1002" and usercode "100201" give "1002", so that node is selected.
                    if (!string.IsNullOrEmpty(userCode))
                        userCode = userCode.Substring(0, Math.Min(filterStr.Length, userCode.Length));
                    if (!string.IsNullOrEmpty(userCode) && this.filterStr == userCode)
                        Form.trleft.SelectedNode = nextNode;
                    else
                        MessageBox.Show("下面没有满足条件的科目。");
                }
                else
                    MessageBox.Show("下面没有满足条件的科目。");
            }
            else
            {
                #region
                // FindNextNode selects and reveals the match as a side effect, so this assignment
                // repeats that selection.
                var nextNode = this.FindNextNode(index);
                if (nextNode == null)
                    MessageBox.Show("下面没有满足条件的科目。");
                else
                    Form.trleft.SelectedNode = nextNode;
                #endregion
            }



            this.DoTreeSelectChanged(sender, e);
        }
        /// <summary>
        /// 科目筛选 找到上一个满足条件的节点
        /// </summary>
        /// <returns></returns>
        private TreeNode FindPreNode(int index)
        {
            // Checks indices from index-1 down to 1, stopping at the first match;
            // CheckFilterExitsNode selects that node.
            for (int i = index - 1; i > 0; i--)
            {
                if (CheckFilterExitsNode(this.allTreeNode[i]))
                    return this.allTreeNode[i];
            }
            return null;
        }
        /// <summary>
        /// 科目筛选 找到下一个满足条件的节点 
        /// </summary>
        /// <returns></returns>
        private TreeNode FindNextNode(int index)
        {
            // Checks from index+1 to the end; with index -1, the scan starts at 0.
            for (int i = index + 1; i < this.allTreeNode.Count; i++)
            {
                if (CheckFilterExitsNode((allTreeNode[i])))
                    return allTreeNode[i];
            }
            return null;
        }

        /// <summary>
        /// 把节点的所有父级节点都展开
        /// </summary>
        /// <param name="node"></param>
        private void ExpandParentNode(TreeNode node)
        {

            // Opens every collapsed ancestor, up to the root; the node itself is left as it is.
            for (var parentNode = node.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
            {
                if (!parentNode.IsExpanded)
                    parentNode.IsExpanded = true;
            }
        }
        /// <summary>
        /// 验证查找条件是否存在
        /// </summary>
        /// <returns></returns>
        private bool CheckFilterExitsNode(TreeNode node)
        {
            // The full name, usercode and pinyin field are each cut to the filter length before
            // AppUtils.CheckExists compares them with filterStr.
            var data = node.Data as HashObject;
            string fullName = this.StringSubFilterStr(data.GetValue<string>("fullname", ""));
            string userCode = this.StringSubFilterStr(data.GetValue<string>("usercode", ""));
            string nameSpy = this.StringSubFilterStr(data.GetValue<string>("namepy", ""));
            if (AppUtils.CheckExists(filterStr, fullName, userCode, nameSpy))
            {
                // A match is also revealed and selected here, which is how the previous/next
                // searches move the selection.
                ExpandParentNode(node);
                Form.trleft.SelectedNode = node;
                return true;
            }

            return false;
        }
        /// <summary>
        /// 检测是否常用节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool NodeIsStaple(TreeNode node)
        {
            // A missing typeid defaults to "00000", so such a node never counts as staple.
            return (node.Data as HashObject).GetValue<string>("typeid", "00000") == "CCCCC";
        }

        /// <summary>
        /// 将字符串超过過濾字符长度的部分截断
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string StringSubFilterStr(string str)
        {
            // Keeps only the first filterStr.Length characters. Example: filter "10" turns
            // "100201" into "10", while shorter strings come back unchanged.
            if (str.Length > filterStr.Length)
                return str.Substring(0, filterStr.Length);
            return str;
        }

        /// <summary>
        /// 显示子科目
        /// </summary>
        /// <param name="datarow"></param>
        /// <param name="id"></param>
        /// <param name="isborrow"></param>
        /// <param name="typeId"></param>
        /// <param name="nextId"></param>
        /// <param name="userCode"></param>
        private void ShowAtypeInfo(string id, IHashObject datarow, string isborrow, string typeId, string nextId, string userCode, OperationMode opMode, string addMode)
        {
            // Opens the account editor modally with all inputs in PageParams. id "-1" and
            // OperationMode.Add come from AddNewAtype.
            AtypeInfoAction dlg = new AtypeInfoAction();
            dlg.PageParams["isAdd"] = opMode == OperationMode.Add;
            dlg.PageParams["opMode"] = opMode.ToString();
            dlg.PageParams["cmode"] = addMode;
            dlg.PageParams["sonnum"] = datarow.GetValue<int>("sonnum");
            // Passes the selected node's level minus one; a missing leveal counts as 1, giving 0.
            dlg.PageParams["leveal"] = datarow.GetValue<int>("leveal", 1) - 1;//父级科目的级次，用于检测添加子级科目编码位数长度是否超出限制
            dlg.PageParams["typeId"] = typeId;
            dlg.PageParams["parid"] = nextId;
            // A snapshot of the current flat order, so the editor sees every loaded typeid.
            dlg.PageParams["TypeIdList"] = GetTypeIdList();
            dlg.PageParams["id"] = id;
            dlg.PageParams["userCode"] = userCode;
            dlg.PageParams["direction"] = isborrow;
            dlg.ExecuteModal();
            // After a change is reported, the whole tree is reloaded from the service, and the
            // system setting numbered 88 is refreshed from Service.CheckSysCon.
            dlg.OnDataUpdate += (canUpdate) =>
            {
                if (canUpdate)
                {
                    BtnFilterClick(null, null);
                    GlobalStaticParams.SetOneSysCon(88, Service.CheckSysCon(88) ? 1 : 0);
                }
            };

        }
        /// <summary>
        /// 获取科目id集合
        /// </summary>
        /// <returns></returns>
        private IHashObjectList GetTypeIdList()
        {
            // ids run from 1 in pre-order. Example: three nodes get ids 1, 2 and 3. Staple copies
            // are included, because they are part of allTreeNode.
            IHashObjectList retList = new HashObjectList();
            for (int i = 0; i < allTreeNode.Count; i++)
            {
                IHashObject hob = new HashObject();
                hob["id"] = i + 1;
                hob["typeid"] = (allTreeNode[i].Data as HashObject).GetValue<string>("typeid", "");
                retList.Add(hob);
            }
            return retList;
        }

        /// <summary>
        /// Shared click handler for both add buttons; the pressed button's Tag decides the add
        /// mode.
        /// </summary>
        internal void DoAddSClick(object sender, EventArgs e)
        {
            IHashObject hob;
            // The account must be in formal use, a node must be selected, and its usercode must be
            // non-empty before anything else runs.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(Form.trleft.SelectedNode == null);
            UIUtils.CheckError((Form.trleft.SelectedNode.Data as HashObject).GetValue<string>("usercode", "") == "");
            hob = Form.trleft.SelectedNode.Data as HashObject;
            string typeId = hob.GetValue<string>("typeid", "00000");
            // sender must be a Button with a Tag; its text becomes addMode and is passed on to the
            // editor as cmode.
            string addMode = ((sender as Button).Tag).ToString();
            //添加之前检查当前科目末级是否已经使用
            if (addMode == "N")
            {
                // For mode "N" the service checks first whether the account may take children, and
                // the returned errormsg texts are shown in a batch before the add continues.
                Service.CheckIsAdd(typeId, msgs =>
                {
                    List<string> results = new List<string>();
                    foreach (IHashObject item in msgs)
                    {
                        results.Add(item.GetValue<string>("errormsg"));
                    }
                    CommonFunc.BatchShowMessageBox(results, 0, () =>
                    {
                        // Runs only in the continuation of the message batch. When the service
                        // reports level 10, the check error is raised with the message that no
                        // further level can be added.
                        UIUtils.CheckError(Service.GetLeveal(typeId) == 10, "会计科目已到最后一级，不能再分类。");
                        AddNewAtype(addMode);
                    });//0 返回批量错误即停止 1 返回错误提示不停止
                });
            }
            else
            {
                // Any other mode skips the usage check and the level check.
                AddNewAtype(addMode);
            }
        }
        /// <summary>
        /// 新增下级科目
        /// </summary>
        /// <param name="addMode"></param>
        private void AddNewAtype(string addMode)
        {
            // Reads the selection at the moment it runs; for mode "N" that is after the service
            // reply.
            IHashObject hob = Form.trleft.SelectedNode.Data as HashObject;
            string typeId = hob.GetValue<string>("typeid", "00000");
            string nextId = hob.GetValue<string>("parid", "00000");
            string userCode = hob.GetValue<string>("usercode", "");
            string isborrow = hob.GetValue<string>("direction");
            // The selected node's typeid, parid, usercode and direction are passed through
            // unchanged, with id "-1" for a new record.
            ShowAtypeInfo("-1", hob, isborrow, typeId, nextId, userCode, OperationMode.Add, addMode);
        }
    }
}
