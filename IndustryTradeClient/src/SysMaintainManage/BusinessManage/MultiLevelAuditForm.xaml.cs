/*
 * Binds the named controls of a multi-level audit screen to fields and routes their events to the
 * form's MultiLevelAuditAction. InitializeAction first resolves a tab container with seven tab
 * pages, a grid and two buttons, then subscribes handlers; the subscriptions dereference those
 * fields, so the lookups must come first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class MultiLevelAuditForm : Form
    {
        internal PageControl pcAudit;
        internal TabPage tag1;
        internal TabPage tag2;
        internal TabPage tag3;
        internal TabPage tag4;
        internal TabPage tag5;
        internal TabPage tag6;
        internal TabPage tag7;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.Button btnSet;
        internal Galbenia.Windows.Controls.Button btnClose;
        protected override void InitializeAction()
        {
            pcAudit = this.GetControl<PageControl>("pcAudit");
            tag1 = this.GetControl<TabPage>("tag1");
            tag2 = this.GetControl<TabPage>("tag2");
            tag3 = this.GetControl<TabPage>("tag3");
            tag4 = this.GetControl<TabPage>("tag4");
            tag5 = this.GetControl<TabPage>("tag5");
            tag6 = this.GetControl<TabPage>("tag6");
            tag7 = this.GetControl<TabPage>("tag7");
            grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            btnSet = this.GetControl<Galbenia.Windows.Controls.Button>("btnSet");
            btnClose = this.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
            // The cast assumes the Action set on this form is a MultiLevelAuditAction; any other
            // type throws InvalidCastException here, before any handler is attached.
            var action = (MultiLevelAuditAction) this.Action;
	        this.pcAudit.Selected+= action.OnpcAuditSelected;this.grid.RowDoubleClick+= action.OnRowDblClick;
            // btnSet shares OnRowDblClick with the grid's row double-click, so pressing the button
            // runs the same path as double-clicking a row, and that one handler must fit both
            // event signatures.
            this.btnSet.Click+= action.OnRowDblClick;this.btnClose.Click+= action.OnCloseClick;
}
        public MultiLevelAuditForm()
        {
	        
        }
    }
}
