/*
 * Binds a selector dialog's named layout controls to fields and routes their events to
 * AtypeAccountSelectAction. InitializeAction fetches a hidden field, a page control, five tree
 * views and two buttons by name. It then casts Action and subscribes the handlers. All five trees
 * share one rendering handler and one double-click handler, so the same handler code runs for
 * whichever tree raised the event.
 */
namespace CommonClient.Selector
{
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using System;
    
    
    public class AtypeAccountSelectForm : Form
    {
        
        internal Galbenia.Windows.Controls.HiddenField SubjectDiary;
        
        internal Galbenia.Windows.Controls.PageControl pageControl;
        
        /// <summary>
        /// Each of the five trees is bound by its own layout name; adding another tree needs a
        /// field, a lookup and both subscriptions here.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView treeView1;
        
        internal Galbenia.Windows.Controls.TreeView treeView2;
        
        internal Galbenia.Windows.Controls.TreeView treeView3;
        
        internal Galbenia.Windows.Controls.TreeView treeView4;
        
        internal Galbenia.Windows.Controls.TreeView treeView5;
        
        internal Galbenia.Windows.Controls.Button btnOk;
        
        /// <summary>
        /// The close button is fetched, but no handler is attached to it here.
        /// </summary>
        internal Galbenia.Windows.Controls.CloseButton btnClose;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.SubjectDiary = base.GetControl<Galbenia.Windows.Controls.HiddenField>("SubjectDiary");
            this.pageControl = base.GetControl<Galbenia.Windows.Controls.PageControl>("pageControl");
            this.treeView1 = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeView1");
            this.treeView2 = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeView2");
            this.treeView3 = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeView3");
            this.treeView4 = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeView4");
            this.treeView5 = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeView5");
            this.btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnClose = base.GetControl<Galbenia.Windows.Controls.CloseButton>("btnClose");
            // The cast throws InvalidCastException unless the form's Action is an
            // AtypeAccountSelectAction.
            CommonClient.Selector.AtypeAccountSelectAction action = ((CommonClient.Selector.AtypeAccountSelectAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Every tree gets the same pair of handlers, one for rendering nodes and one for
            // double-clicks.
            this.treeView1.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.treeView1.TreeNodeDoubleClick += new System.EventHandler(action.DoTreeNodeDoubleClick);
            this.treeView2.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.treeView2.TreeNodeDoubleClick += new System.EventHandler(action.DoTreeNodeDoubleClick);
            this.treeView3.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.treeView3.TreeNodeDoubleClick += new System.EventHandler(action.DoTreeNodeDoubleClick);
            this.treeView4.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.treeView4.TreeNodeDoubleClick += new System.EventHandler(action.DoTreeNodeDoubleClick);
            this.treeView5.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.treeView5.TreeNodeDoubleClick += new System.EventHandler(action.DoTreeNodeDoubleClick);
            // The OK button goes to DoBtnOk, and the Loaded event goes to DoFormLoaded.
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }
    }
}
