/*
 * Shows a tree preview whose nodes are all expanded on load, with the first root node selected.
 * Each node's icon reflects whether it has children, whether it is expanded and whether it is
 * selected. Icons are recomputed for the whole tree on load and on every selection change, and for
 * a single node whenever it is rendered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using IndustryTradeServer.SystemInfo.Proxy;

namespace IndustryTradeClient.SystemInfo
{
    public class PreviewAtypeAction : PageAction<PreviewAtypeForm, PreviewAtypeServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Expands every root node and, recursively, all of their descendants.
            foreach (TreeNode node in this.Form.tvAtype.ChildNodes)
            {
                this.ExpendChildNode(node, true);
            }

            // Assumes at least one root node; with an empty tree this index access throws.
            this.Form.tvAtype.SelectedNode = this.Form.tvAtype.ChildNodes[0];
            this.RefTreeNodeIcon(this.Form.tvAtype.ChildNodes);
        }
        
        /// <summary>
        /// Sets the node and all of its descendants to the same expanded state, depth-first.
        /// </summary>
        private void ExpendChildNode(TreeNode parentNode, bool isExpanded)
        {
            parentNode.IsExpanded = isExpanded;
            if (parentNode.HasChildren)
            {
                foreach (TreeNode node in parentNode.ChildNodes)
                {
                    node.IsExpanded = isExpanded;
                    this.ExpendChildNode(node, isExpanded);
                }
            }
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Parents get atype3 when selected, atype2 when expanded and atype1 otherwise; leaves get
        /// atype5 when selected and atype4 otherwise. Selection is tested first, so a selected
        /// expanded parent shows atype3.
        /// </summary>
        private void AlterTreeNodeIcon(TreeNode node)
        {
            if (node == null)
                return;

            HashObject hashObj = (node.Data as HashObject);
            if (node.HasChildren)
            {
                if (node == this.Form.tvAtype.SelectedNode)
                    node.Icon = string.Format("{0}Images/atype3.png", "/ClientCommonLibrary;component/");
                else if (node.IsExpanded)
                    node.Icon = string.Format("{0}Images/atype2.png", "/ClientCommonLibrary;component/");
                else
                    node.Icon = string.Format("{0}Images/atype1.png", "/ClientCommonLibrary;component/");
            }
            else
            {
                if (node == this.Form.tvAtype.SelectedNode)
                    node.Icon = string.Format("{0}Images/atype5.png", "/ClientCommonLibrary;component/");
                else
                    node.Icon = string.Format("{0}Images/atype4.png", "/ClientCommonLibrary;component/");
            }
        }

        /// <summary>
        /// Depth-first walk that re-derives the icon of every node in the collection and below.
        /// </summary>
        private void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            foreach (TreeNode node in tns)
            {
                this.AlterTreeNodeIcon(node);
                if (node.ChildNodes.Count > 0)
                    this.RefTreeNodeIcon(node.ChildNodes);
            }
        }

        internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            this.AlterTreeNodeIcon(e.Node);
        }

        /// <summary>
        /// The whole tree is refreshed because the previously selected node also needs its icon
        /// reset, and that node is not tracked.
        /// </summary>
        internal void DoTreeSelectChanged(object sender, EventArgs e)
        {
            this.RefTreeNodeIcon(this.Form.tvAtype.ChildNodes);
        }

        public PreviewAtypeAction(PreviewAtypeForm form)
            : base(form)
        {
        }
        
        public PreviewAtypeAction()
            : base()
        {
        }
        
        protected override PreviewAtypeForm CreateForm()
        {
            return GamlReader.LoadForm<PreviewAtypeForm>("SystemInfo/PreviewAtype.gaml");
        }
    }
}
