/*
 * Wires a warning setup screen to WarningAddAction. The screen has a tree, a warning tab with an
 * Earlydays field, two editable grids (grid3 and grid9) with selector and number columns, a start
 * check box, a User grid with four buttons, a Contents memo and a ChoseField grid.
 * InitializeAction fetches the controls and columns by name, then routes load, closing, tree,
 * column, button and row events to the action. Many events share handlers across columns and
 * grids, so one action method often serves several controls and has to tell them apart by its
 * arguments.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class WarningAddForm : Form
    {
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal TreeView Tree;
        internal TabPage warnTab;
        /// <summary>
        /// Earlydays, days, type1, pal3 and pal9 get no handlers, so the action reaches them only
        /// through these fields.
        /// </summary>
        internal NumberEdit Earlydays;
        internal Label days;
        internal VSpacer type1;
        internal HPanel pal3;
        internal CMXWGrid grid3;
        internal HPanel pal9;
        internal CMXWGrid grid9;
        internal CheckBox Isstart;
        internal Button InSave;
        internal CMXWGrid User;
        internal MemoEdit Contents;
        internal CMXWGrid ChoseField;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.Tree = this.GetControl<TreeView>("Tree");
            this.warnTab = this.GetControl<TabPage>("warnTab");
            // __button1 is kept as a local and wired to OnSave, while the InSave field is wired to
            // BtnSaveClick, so the two save buttons run different action methods.
            Galbenia.Windows.Controls.Button saveWarnButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            this.Earlydays = this.GetControl<NumberEdit>("Earlydays");
            this.days = this.GetControl<Label>("days");
            this.type1 = this.GetControl<VSpacer>("type1");
            this.pal3 = this.GetControl<HPanel>("pal3");
            this.grid3 = this.GetControl<CMXWGrid>("grid3");
            // Columns are looked up by names that contain both the owning grid's name and the
            // column's name, so renaming a grid or a column means updating these strings.
            Galbenia.Windows.Controls.SelectorColumn grid3Selector1 = this.GetControl<SelectorColumn>("__卍grid3卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn grid3Selector2 = this.GetControl<SelectorColumn>("__卍grid3卍selectorColumn2");
            Galbenia.Windows.Controls.XWNumberColumn grid3Number1 = this.GetControl<XWNumberColumn>("__卍grid3卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn grid3Number2 = this.GetControl<XWNumberColumn>("__卍grid3卍xWNumberColumn2");
            this.pal9 = this.GetControl<HPanel>("pal9");
            this.grid9 = this.GetControl<CMXWGrid>("grid9");
            Galbenia.Windows.Controls.XWSelectorColumn grid9XWSelector1 = this.GetControl<XWSelectorColumn>("__卍grid9卍xWSelectorColumn1");
            Galbenia.Windows.Controls.XWSelectorColumn grid9XWSelector2 = this.GetControl<XWSelectorColumn>("__卍grid9卍xWSelectorColumn2");
            Galbenia.Windows.Controls.SelectorColumn grid9Selector1 = this.GetControl<SelectorColumn>("__卍grid9卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn grid9Selector2 = this.GetControl<SelectorColumn>("__卍grid9卍selectorColumn2");
            Galbenia.Windows.Controls.XWNumberColumn grid9Number1 = this.GetControl<XWNumberColumn>("__卍grid9卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn grid9Number2 = this.GetControl<XWNumberColumn>("__卍grid9卍xWNumberColumn2");
            this.Isstart = this.GetControl<CheckBox>("Isstart");
            this.InSave = this.GetControl<Galbenia.Windows.Controls.Button>("InSave");
            this.User = this.GetControl<CMXWGrid>("User");
            // The four employee buttons map to ChoseAllEmployee, ClearAllEmployee, EmployeeAdd and
            // DeleteEmployee. They exist only as locals, so the action sees them only as event
            // senders.
            Galbenia.Windows.Controls.Button choseAllButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            Galbenia.Windows.Controls.Button clearAllButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            Galbenia.Windows.Controls.Button addEmployeeButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button4");
            Galbenia.Windows.Controls.Button deleteEmployeeButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button5");
            this.Contents = this.GetControl<MemoEdit>("Contents");
            this.ChoseField = this.GetControl<CMXWGrid>("ChoseField");
            // This is a direct cast, so a different Action type throws here, before any handler is
            // attached, and the form is left with no events.
            WarningAddAction action = ((WarningAddAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoOnload);
            // Closing passes CancelEventArgs, so DoClosing can set Cancel to keep the form open.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
            btnHelp.Click += new System.EventHandler(action.HClick);
            btnClose.Click += new System.EventHandler(action.OnClose);
            Tree.SelectionChanged += new System.EventHandler(action.OnSelectionChanged);
            Tree.TreeNodeRendering += new System.EventHandler<TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(saveWarnButton)).Click += new System.EventHandler(action.OnSave);
            // grid3's two selector columns get identical handlers (DoPtypeSelect, DoPtypeEnter,
            // DoPtypeChange and LostFocus), so each of those methods serves both columns.
            grid3Selector1.ButtonClick += new System.EventHandler<SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            grid3Selector1.EnterPress += new System.EventHandler<SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            grid3Selector1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoPtypeChange);
            grid3Selector1.LostFocus += new System.EventHandler(action.LostFocus);
            grid3Selector2.ButtonClick += new System.EventHandler<SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            grid3Selector2.EnterPress += new System.EventHandler<SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            grid3Selector2.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoPtypeChange);
            grid3Selector2.LostFocus += new System.EventHandler(action.LostFocus);
            // Number columns share DoNumberChange across both grids. When they lose focus,
            // however, grid3's call LostFocus1 and grid9's call LostFocus2, so focus handling is
            // where the two grids' number columns differ.
            grid3Number1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoNumberChange);
            grid3Number1.LostFocus += new System.EventHandler(action.LostFocus1);
            grid3Number2.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoNumberChange);
            grid3Number2.LostFocus += new System.EventHandler(action.LostFocus1);
            // Only the second number column of each grid has GetDisplayText, so only that column's
            // shown text is supplied by the action.
            grid3Number2.GetDisplayText += new System.EventHandler<ColumnGetDisplayTextEventArgs>(action.GetDisplayText);
            // grid9's XW selector columns use a different set of handlers: DoKColumnChange on
            // change, DoSelectorInit and DoSelected for the selector, DoEnterPress on Enter, plus
            // the shared LostFocus.
            grid9XWSelector1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoKColumnChange);
            grid9XWSelector1.LostFocus += new System.EventHandler(action.LostFocus);
            grid9XWSelector1.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoSelected);
            grid9XWSelector1.SelectorInit += new System.EventHandler<SelectorInitEventArgs>(action.DoSelectorInit);
            grid9XWSelector1.EnterPress += new System.EventHandler<SelectorEnterPressEventArgs>(action.DoEnterPress);
            grid9XWSelector2.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoKColumnChange);
            grid9XWSelector2.LostFocus += new System.EventHandler(action.LostFocus);
            grid9XWSelector2.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoSelected);
            grid9XWSelector2.SelectorInit += new System.EventHandler<SelectorInitEventArgs>(action.DoSelectorInit);
            grid9XWSelector2.EnterPress += new System.EventHandler<SelectorEnterPressEventArgs>(action.DoEnterPress);
            // grid9's plain selector columns reuse grid3's select and Enter handlers but send
            // Change to DoPColumnChange instead of DoPtypeChange, so the same edit runs different
            // code in grid9 than in grid3.
            grid9Selector1.ButtonClick += new System.EventHandler<SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            grid9Selector1.EnterPress += new System.EventHandler<SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            grid9Selector1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoPColumnChange);
            grid9Selector1.LostFocus += new System.EventHandler(action.LostFocus);
            grid9Selector2.ButtonClick += new System.EventHandler<SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            grid9Selector2.EnterPress += new System.EventHandler<SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            grid9Selector2.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoPColumnChange);
            grid9Selector2.LostFocus += new System.EventHandler(action.LostFocus);
            grid9Number1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoNumberChange);
            grid9Number1.LostFocus += new System.EventHandler(action.LostFocus2);
            grid9Number2.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoNumberChange);
            grid9Number2.LostFocus += new System.EventHandler(action.LostFocus2);
            grid9Number2.GetDisplayText += new System.EventHandler<ColumnGetDisplayTextEventArgs>(action.GetDisplayText);
            // InSave is subscribed directly, while the four employee buttons that follow are
            // subscribed after a cast to ButtonBase, which selects the Click event as that base
            // type declares it.
            InSave.Click += new System.EventHandler(action.BtnSaveClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(choseAllButton)).Click += new System.EventHandler(action.ChoseAllEmployee);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(clearAllButton)).Click += new System.EventHandler(action.ClearAllEmployee);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(addEmployeeButton)).Click += new System.EventHandler(action.EmployeeAdd);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(deleteEmployeeButton)).Click += new System.EventHandler(action.DeleteEmployee);
            // Double-clicking a ChoseField row calls OnRowDoubleClick. This is the only grid-level
            // event on the form; every other grid event here belongs to a column.
            ChoseField.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
        }
    }
}
