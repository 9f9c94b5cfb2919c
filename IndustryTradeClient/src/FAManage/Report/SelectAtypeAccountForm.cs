/*
 * Fills the tab list, tree and OK button fields by name. It routes the form's Loaded event, tab
 * changes, tree double-clicks and the OK click to SelectAtypeAccountAction.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report
{
	public class SelectAtypeAccountForm : Form
	{
		internal TabList pgMain;

		internal TreeView tvAtype;

		internal Button btnOK;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			this.pgMain = base.GetControl<TabList>("pgMain");
			this.tvAtype = base.GetControl<TreeView>("tvAtype");
			this.btnOK = base.GetControl<Button>("btnOK");
			SelectAtypeAccountAction action = (SelectAtypeAccountAction)base.Action;
			// Loaded is subscribed on the form itself through base, not on a control.
			base.Loaded += new EventHandler(action.FormLoaded);
			this.pgMain.Change += new EventHandler(action.DoPageSelected);
			this.tvAtype.TreeNodeDoubleClick += new EventHandler(action.tvAtypeTreeNodeDoubleClick);
			this.btnOK.Click += new EventHandler(action.btnOKClick);
		}
	}
}
