/*
 * Serves as the shared base for ledger pages built around a summary tree. Initialize finds the
 * tree and an optional hidden query-parameter field, then hooks tree selection. On form load, the
 * first root is expanded, a default node is selected, icons are redrawn and the DoTreeNodeDataOut
 * hook runs. Each later selection change redraws the icons and calls the same hook, which derived
 * pages override to act on the chosen node. The tree needs at least one root node, because the
 * load step, the default selection and the name check all index ChildNodes[0].
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 账簿页面Action基类
    /// </summary>
    /// <remarks>
    /// 初始化摘要
    /// </remarks>
    public class FinancialParentAction<TForm, TService> : PageAction<TForm, TService>
        where TForm : Galbenia.Windows.Controls.Form
        where TService : FinancialParentServiceProxy
    {
        public const string RootText = "我的账簿";
        /// <summary>
        /// 摘要树
        /// </summary>
        protected Galbenia.Windows.Controls.TreeView mySummary;

        /// <summary>
        /// 不公布的查询参数
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public FinancialParentAction()
            : base()
        {
        }
        public FinancialParentAction(TForm form)
            : base(form) { }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // InitControls must run before the handler is attached, because that is where
            // mySummary is assigned.
            InitControls();
            this.mySummary.SelectionChanged += TreeSelectionChanged;
        }
        /// <summary>
        /// 树选中改变事件处理
        /// </summary>
        protected virtual void TreeSelectionChanged(object sender, EventArgs e)
        {
            //重新设置节点图标
            this.RenderTreeNodesIcons(this.mySummary.ChildNodes);
            // Icons are redrawn before the hook so that the highlighted node already matches the
            // selection when derived code runs.
            this.DoTreeNodeDataOut();
        }

        /// <summary>
        /// Empty hook, called after each selection change and once on form load; derived pages
        /// override it to respond to the selected node.
        /// </summary>
        protected virtual void DoTreeNodeDataOut()
        {
        }
        /// <summary>
        /// 初始化窗体中控件
        /// </summary>
        protected virtual void InitControls()
        {
            //初始化摘要选择框
            this.mySummary = this.Form.FindControl<Galbenia.Windows.Controls.TreeView>("mySummary");

            //为了保证与已有版本gaml与action之间不产生兼容性 所以看有没查询条件 有的话 转换为该页面的查询条件 
            if (this.Form.FindControl<HiddenField>("queryParams") != null)
            {
                // Because of the as cast, queryParams becomes null if the hidden field holds
                // anything other than a HashObject, replacing the default empty object.
                this.queryParams = (this.Form.FindControl<HiddenField>("queryParams").Value as HashObject);
            }
        }

        #region 树节点处理

        /// <summary>
        /// 渲染树节点图标
        /// </summary>
        protected void RenderTreeNodesIcons(Galbenia.Windows.Controls.TreeNodeCollection tns)
        {
            // Walks the whole tree depth first, drawing each node before its children.
            foreach (Galbenia.Windows.Controls.TreeNode tn in tns)
            {
                this.RenderOneTreeNodeIcon(tn);
                if (tn.ChildNodes.Count > 0)
                    this.RenderTreeNodesIcons(tn.ChildNodes);
            }
        }

        /// <summary>
        /// 渲染树节点图标
        /// </summary>
        protected void RenderOneTreeNodeIcon(Galbenia.Windows.Controls.TreeNode node)
        {
            if (node == null)
                return;

            // Only the selected node gets atype2. Every other node gets atype1, and so do all
            // nodes when nothing is selected.
            if (this.mySummary.SelectedNode != null)
            {
                if (node == this.mySummary.SelectedNode)
                    node.Icon = string.Format("{0}Images/atype2.png", "/ClientCommonLibrary;component/");
                else
                    node.Icon = string.Format("{0}Images/atype1.png", "/ClientCommonLibrary;component/");
            }
            else
            {
                node.Icon = string.Format("{0}Images/atype1.png", "/ClientCommonLibrary;component/");
            }
        }
        #endregion

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            //展开第一个根节点
            this.mySummary.ChildNodes[0].IsExpanded = true;
            //设置最近一次被选中的树节点,查找第一个根节点下的子节点,并且找出最近一次
            this.SetFirstRowSelected();
            // Icons are drawn only after the default selection exists, so the chosen node is
            // highlighted straight away.
            this.RenderTreeNodesIcons(this.mySummary.ChildNodes);
            this.DoTreeNodeDataOut();
        }
        /// <summary>
        /// 设置树的默认选中节点
        /// </summary>
        protected void SetFirstRowSelected()
        {
            Galbenia.Windows.Controls.TreeNodeCollection child = this.mySummary.ChildNodes[0].ChildNodes;
            // A first root with no children becomes the selection itself.
            if (child.Count == 0)
            {
                this.mySummary.SelectedNode = this.mySummary.ChildNodes[0];
            }
            else
            {
                HashObject selData;
                foreach (Galbenia.Windows.Controls.TreeNode tn in child)
                {
                    selData = tn.Data as HashObject;
                    // A missing lastuses counts as "0". The loop does not stop at a match, so when
                    // several children are marked the last one wins: with children A=0, B=1, C=1,
                    // C is selected.
                    if (selData.GetValue<string>("lastuses", "0") == "1")
                    { this.mySummary.SelectedNode = tn; }
                }
                //首次进入或未找到  默认选择根节点下的第一条记录
                if (this.mySummary.SelectedNode == null)
                {
                    // This fallback applies only if no node is selected yet, including any
                    // selection made before this method was called.
                    this.mySummary.SelectedNode = this.mySummary.ChildNodes[0].ChildNodes[0];
                }
            }
        }

        /// <summary>
        /// 判断树节点中是否已经有相同的记录
        /// </summary>
        protected bool CheckSummaryNameIsExist(string name)
        {
            HashObject selData;
            // Only the first root's direct children are compared on fullname. Names nested deeper are not checked.
            foreach (Galbenia.Windows.Controls.TreeNode tn in this.mySummary.ChildNodes[0].ChildNodes)
            {
                selData = tn.Data as HashObject;
                // Compares with exact string equality and returns at the first match; a first root
                // with no children yields false.
                if (selData.GetValue<string>("fullname") == name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
