/*
 * Lets the user choose an account node from five tree views. Every node gets the atype1 icon when
 * the form loads and whenever it renders. A clicked node gets atype2 and is remembered in
 * selectTreeNode. OK puts that node's Data into the form's PageParams and closes, and a
 * double-click picks the clicked node and confirms at once.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class AtypeAccountSelectAction : PageAction<AtypeAccountSelectForm,
                                                         AtypeAccountSelectServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clicks in all five trees are tracked and change icon, so OK returns the node
            // last clicked in any tree unless a double-click chose another.
            Form.treeView1.TreeNodeClick += (sender1, e1) => DoTreeNodeClick(Form.treeView1);
            Form.treeView2.TreeNodeClick += (sender1, e1) => DoTreeNodeClick(Form.treeView2);
            Form.treeView3.TreeNodeClick += (sender1, e1) => DoTreeNodeClick(Form.treeView3);
            Form.treeView4.TreeNodeClick += (sender1, e1) => DoTreeNodeClick(Form.treeView4);
            Form.treeView5.TreeNodeClick += (sender1, e1) => DoTreeNodeClick(Form.treeView5);

        }

        /// <summary>
        /// Starts as a new empty node, so OK pressed before any click passes that node's Data.
        /// </summary>
        Galbenia.Windows.Controls.TreeNode selectTreeNode = new TreeNode();

        private void DoTreeNodeClick(TreeView tns)
        {
            // The previously clicked node's icon is not reset here; only rendering or a reload
            // sets atype1 again.
            tns.SelectedNode.Icon = "Images/atype2.png";
            selectTreeNode = tns.SelectedNode;
        }

        internal void DoBtnOk(object sender, System.EventArgs e)
        {
            // The as cast yields null when Data is not an IHashObject.
            Form.PageParams = selectTreeNode.Data as IHashObject;
            Form.DoOk();

        }

        internal void DoFormLoaded(object sender, System.EventArgs e)
        {
            RefTreeNodeIcon(Form.treeView1.ChildNodes);
            RefTreeNodeIcon(Form.treeView2.ChildNodes);
            RefTreeNodeIcon(Form.treeView3.ChildNodes);
            RefTreeNodeIcon(Form.treeView4.ChildNodes);
            RefTreeNodeIcon(Form.treeView5.ChildNodes);
        }
        /// <summary>
        /// Walks the nodes depth-first, giving every node at any depth the atype1 icon.
        /// </summary>
        protected void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            foreach (Galbenia.Windows.Controls.TreeNode node in tns)
            {
                AlterTreeNodeIcon(node);
                if (node.ChildNodes.Count > 0)
                    RefTreeNodeIcon(node.ChildNodes);
            }
        }
        internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            AlterTreeNodeIcon(e.Node);
        }
        protected void AlterTreeNodeIcon(TreeNode node)
        {
            if (node == null) return;
            node.Icon = "Images/atype1.png";
        }
        internal void DoTreeNodeDoubleClick(object sender, System.EventArgs e)
        {
            // The sender is cast to TreeNode, so this throws an InvalidCastException if the
            // double-click is raised by anything other than a node.
            selectTreeNode = (TreeNode)sender;
            DoBtnOk(sender, e);

        }


        public AtypeAccountSelectAction(AtypeAccountSelectForm form)
            : base(form)
        {
        }

        public AtypeAccountSelectAction()
        {
        }

        protected override AtypeAccountSelectForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeAccountSelectForm>("Selector/AtypeAccountSelect.gaml");
        }
    }
}
