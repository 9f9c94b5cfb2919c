/*
 * Connects a tree-view preview form to PreviewAtypeAction. It fetches tvAtype and a button by
 * name, then routes the form's Loaded event, the tree's node rendering and selection change, and
 * the button click to the action.
 */
using System;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo
{
    public class PreviewAtypeForm : Form
    {
        internal Galbenia.Windows.Controls.TreeView tvAtype;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.tvAtype = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvAtype");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            PreviewAtypeAction _action = ((PreviewAtypeAction)(this.Action));
            // Loaded is subscribed on the form itself, not on a child control.
            this.Loaded+=new System.EventHandler(_action.DoFormLoaded);
            tvAtype.TreeNodeRendering+=new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(_action.DoTreeNodeRendering);
            tvAtype.SelectionChanged += new System.EventHandler(_action.DoTreeSelectChanged);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button1)).Click+=new System.EventHandler(_action.DoBtnCloseClick);
        }
    }
}
