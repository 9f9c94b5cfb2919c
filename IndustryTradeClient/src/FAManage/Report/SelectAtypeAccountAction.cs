/*
 * Lets the user pick one account type from a list passed in by the caller, showing only the types
 * that belong to the current tab, and hands the choice back through the page parameters.
 * Initialize reads the list and the preselected id. Each tab switch rebuilds the tree's flat node
 * list, and both that rebuild and FormLoaded reselect the node whose typeid matches the
 * preselected id. Icons are recomputed on every selection change and node render, so the selected
 * node shows a distinct image. OK and double-click both write "value" (typeid) and "text"
 * (usercode plus fullname) before closing with DoOk.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Report.Proxy;
using System.Windows.Controls;
using System.Windows;

namespace IndustryTradeClient.FAManage.Report
{
    public class SelectAtypeAccountAction : PageAction<SelectAtypeAccountForm, SelectAtypeAccountServiceProxy>
    {
        /// <summary>
        /// Full list of account type records from the caller; each element is read as a HashObject
        /// with typeid, usercode and fullname.
        /// </summary>
        private IList typeList;
        /// <summary>
        /// Typeid to preselect, compared by exact string equality against top-level nodes only.
        /// </summary>
        private string typeId;

        public override void Initialize()
        {
            base.Initialize();


             typeList = base.PageParams.GetValue<IList>("atypelist");
             typeId = base.PageParams.GetValue<string>("atypeid");

             Form.tvAtype.SelectionChanged += (sender, e) => {
                 this.RefreshTreeNodeIcon(this.Form.tvAtype, this.Form.tvAtype.ChildNodes);
             };

             Form.tvAtype.TreeNodeRendering += (sender, e) => {
                 this.RefreshTreeNodeIcon(this.Form.tvAtype, this.Form.tvAtype.ChildNodes);
             };
               
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            // With nothing selected, OK does nothing and the form stays open.
            if (Form.tvAtype.SelectedNode == null)
                return;

            HashObject typeHobj = Form.tvAtype.SelectedNode.Data as HashObject;
            PageParams["value"] = typeHobj.GetValue<string>("typeid");
            // Display text is usercode, a space, then fullname, matching the node text built in
            // DoPageSelected.
            PageParams["text"] =typeHobj.GetValue<string>("usercode")+" " + typeHobj.GetValue<string>("fullname");
            Form.DoOk();
        }


        internal void DoPageSelected(object sender, EventArgs e)
        {
            TreeNode node;
            IHashObject typeHobj;
            TreeNodeCollection nodeSource = new TreeNodeCollection();
            for (int i = 0; i < typeList.Count; i++)
            {
                // A record is kept only when the first five characters of its typeid occur
                // anywhere in the tab's value string; e.g. typeid 1000200001 gives prefix 10002
                // and is kept if the tab value contains 10002. Typeids shorter than five
                // characters make Substring throw.
                typeHobj = typeList[i] as HashObject;
                //不属于当前页签范围的跳过
                if (Form.pgMain.Value.ToString().IndexOf(typeHobj.GetValue<string>("typeid").Substring(0, 5)) < 0)
                    continue;

                node = new TreeNode();
                node.Data = typeHobj;
                node.Text = typeHobj.GetValue<string>("usercode") + " " + typeHobj.GetValue<string>("fullname");
                nodeSource.Add(node);

            }

            // Clears the selection before replacing the data source so no node from the previous
            // tab's list stays selected.
            Form.tvAtype.SelectedNode = null;
            Form.tvAtype.DataSource = nodeSource;
            // Reselects the preselected type if it is on this tab; otherwise the selection stays
            // null and every node gets the unselected icon.
            Form.tvAtype.SelectedNode = this.GetATypeNode(typeId, this.Form.tvAtype.ChildNodes);
            this.RefreshTreeNodeIcon(this.Form.tvAtype, this.Form.tvAtype.ChildNodes);
        }

        /// <summary>
        /// Linear search of the given level only, not its child nodes; returns the first node whose
        /// typeid equals the argument, or null.
        /// </summary>
        private TreeNode GetATypeNode(string typeid, TreeNodeCollection nodeList)
        {
            foreach (TreeNode node in nodeList)
            {
                if ((node.Data as HashObject).GetValue<string>("typeid") == typeid)
                    return node;
            }

            return null;
        }
        internal void tvAtypeTreeNodeDoubleClick(object sender, EventArgs e)
        {
            this.btnOKClick(sender,e);
        }
        #region 辅助方法

        /// <summary>
        /// Walks the whole subtree depth first so nested nodes also get their icon updated.
        /// </summary>
        protected void RefreshTreeNodeIcon(TreeView treeView, TreeNodeCollection nodeList)
        {
            foreach (TreeNode node in nodeList)
            {
                this.SetTreeNodeIcon(treeView, node);

                if (node.ChildNodes.Count > 0)
                    this.RefreshTreeNodeIcon(treeView, node.ChildNodes);
            }
        }

        /// <summary>
        /// Gives the selected node lstFocus2.png and every other node lstFocus1.png from the
        /// ClientCommonLibrary resources.
        /// </summary>
        protected void SetTreeNodeIcon(TreeView treeView, TreeNode node)
        {
            if (node == null)
                return;

            if (treeView.SelectedNode != null)
            {
                if (node == treeView.SelectedNode)
                    node.Icon = string.Format("{0}Images/lstFocus2.png", "/ClientCommonLibrary;component/");
                else
                    node.Icon = string.Format("{0}Images/lstFocus1.png", "/ClientCommonLibrary;component/");
            }
            else
                node.Icon = string.Format("{0}Images/lstFocus1.png", "/ClientCommonLibrary;component/");
        }
        #endregion

        /// <summary>
        /// Repeats the preselection once the form has loaded, against whatever nodes the tree holds
        /// at that point.
        /// </summary>
        internal void FormLoaded(object sender, EventArgs e)
        {
            Form.tvAtype.SelectedNode = this.GetATypeNode(typeId, this.Form.tvAtype.ChildNodes);
            this.RefreshTreeNodeIcon(this.Form.tvAtype, this.Form.tvAtype.ChildNodes);
        }
     #region 构造方法
        
        public SelectAtypeAccountAction(SelectAtypeAccountForm form)
            : base(form)
        {
        }

        public SelectAtypeAccountAction()
        {
        }
        #endregion


        #region 创建窗体对象

        protected override SelectAtypeAccountForm CreateForm()
        {
            return GamlReader.LoadForm<SelectAtypeAccountForm>("FAManage/Report/SelectAtypeAccount.gaml");
        }
        
        #endregion
    }
}
