/*
 * Wires a configuration screen that pairs a tree of entries with a tab control holding five grids,
 * forwarding events to a VchGridConfigAction. InitializeAction resolves each control by name into
 * its field, casts the form's Action, and then subscribes handlers; the subscriptions dereference
 * the fields, so the lookups have to run first. Form load, tree rendering and selection, tab
 * selection and four toolbar buttons each get their own handler, while all five grids share one
 * set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;
using System.Windows.Browser;


namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class VchGridConfigForm : Form
    {
        internal TreeView tvVchList;
        internal PageControl PageControl1;
        internal CMXWGrid TabGrid1;
        internal CMXWGrid TabGrid2;
        internal CMXWGrid TabGrid3;
        internal CMXWGrid TabGrid4;
        internal CMXWGrid TabGrid5;
        internal Galbenia.Windows.Controls.Button btnModifyShow;
        internal Galbenia.Windows.Controls.Button btnSetFormula;
        internal Galbenia.Windows.Controls.Button btnBasic;
        internal Galbenia.Windows.Controls.Button btnRelationBasic;
        internal CloseButton btnExit;
        protected override void InitializeAction()
        {
            tvVchList = this.GetControl<TreeView>("tvVchList");
            PageControl1 = this.GetControl<PageControl>("PageControl1");
            TabGrid1 = this.GetControl<CMXWGrid>("TabGrid1");
            TabGrid2 = this.GetControl<CMXWGrid>("TabGrid2");
            TabGrid3 = this.GetControl<CMXWGrid>("TabGrid3");
            TabGrid4 = this.GetControl<CMXWGrid>("TabGrid4");
            TabGrid5 = this.GetControl<CMXWGrid>("TabGrid5");
            btnModifyShow = this.GetControl<Galbenia.Windows.Controls.Button>("btnModifyShow");
            btnSetFormula = this.GetControl<Galbenia.Windows.Controls.Button>("btnSetFormula");
            btnBasic = this.GetControl<Galbenia.Windows.Controls.Button>("btnBasic");
            btnRelationBasic = this.GetControl<Galbenia.Windows.Controls.Button>("btnRelationBasic");
            btnExit = this.GetControl<CloseButton>("btnExit");
            var action = (VchGridConfigAction) this.Action;
	        // Loaded is subscribed rather than called directly, so DoFormLoaded runs when the form
	        // raises Loaded, not during this method.
	        this.Loaded+= action.DoFormLoaded;
            // All five grids send CellBeginEdit, SelectionChanged and KeyDown to the same three
            // handlers, so a change to any of those handlers alters behaviour on every tab, and a
            // sixth grid would need its own three subscriptions added here to match.
            this.tvVchList.TreeNodeRendering+= action.DoTreeNodeRendering;this.tvVchList.SelectionChanged+= action.DoSelectChanged;this.PageControl1.Selected+= action.DoPageSelected;this.TabGrid1.CellBeginEdit+= action.DoCellBeginEdit;this.TabGrid1.SelectionChanged+= action.OnGridSelectionChanged;this.TabGrid1.KeyDown+= action.DoKeyDown;this.TabGrid2.CellBeginEdit+= action.DoCellBeginEdit;this.TabGrid2.SelectionChanged+= action.OnGridSelectionChanged;this.TabGrid2.KeyDown+= action.DoKeyDown;this.TabGrid3.CellBeginEdit+= action.DoCellBeginEdit;this.TabGrid3.SelectionChanged+= action.OnGridSelectionChanged;this.TabGrid3.KeyDown+= action.DoKeyDown;this.TabGrid4.CellBeginEdit+= action.DoCellBeginEdit;this.TabGrid4.SelectionChanged+= action.OnGridSelectionChanged;this.TabGrid4.KeyDown+= action.DoKeyDown;this.TabGrid5.CellBeginEdit+= action.DoCellBeginEdit;this.TabGrid5.SelectionChanged+= action.OnGridSelectionChanged;this.TabGrid5.KeyDown+= action.DoKeyDown;
            this.btnModifyShow.Click+= action.DoModifyShowClick;
            this.btnSetFormula.Click+= action.DoSetFormula;
            this.btnBasic.Click+= action.DoBasicCliCk;
            this.btnRelationBasic.Click+= action.DoRelationBasicClick;
        }
        public VchGridConfigForm()
        {
        }
    }
}
