/*
 * Binds the controls declared in the form's markup to typed fields and routes their events to the
 * paired BtypeOtherCodeInfoAction. InitializeAction looks each control up by name with GetControl,
 * then casts the form's Action and subscribes its handlers. The handlers cover the form's load,
 * loading and closing events, the grid's cell-edit and context-menu events, and the Help, OK and
 * Cancel buttons. Both selector columns inside the grid share the same three handlers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BaseTypeInfo
{
    public class BtypeOtherCodeInfoForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// These fields are filled by InitializeAction from the form's markup and hold null until
        /// it has run.
        /// </summary>
        internal XWSelectorEdit edtBtype;
        internal CMXWGrid mainGrid;
        internal XWPrintButton btnPrint;
        internal CMReportAction printAction;
        internal Button btnHelp;
        internal Button btnOk;
        internal CancelButton btnCancel;
        internal CancelButton btnColse;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.edtBtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBtype");
            this.mainGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("mainGrid");
            // The two selector columns belong to mainGrid. They are kept only as locals because
            // they are needed just to attach handlers below.
            Galbenia.Windows.Controls.SelectorColumn selectorColumn1 = base.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍mainGrid卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn selectorColumn2 = base.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍mainGrid卍selectorColumn2");
            this.btnPrint = base.GetControl<Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnHelp = base.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            this.btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = base.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            this.btnColse = base.GetControl<Galbenia.Windows.Controls.CancelButton>("btnColse");
            // The cast throws InvalidCastException if the form's Action is not a
            // BtypeOtherCodeInfoAction, and every subscription below depends on it.
            BtypeOtherCodeInfoAction Action = ((BtypeOtherCodeInfoAction)(this.Action));
            this.Loaded += new System.EventHandler(Action.DoLoaded);
            this.Loading += new System.EventHandler(Action.DoLoading);
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(Action.DoClosing);
            this.mainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(Action.DoCellBeginEdit);
            this.mainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(Action.DoContextMenu);
            // Both columns go to the same select, enter and change handlers, so DoPtypeSelect,
            // DoPtypeEnter and DoPtypeChange each serve either column.
            selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(Action.DoPtypeSelect);
            selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(Action.DoPtypeEnter);
            selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action.DoPtypeChange);
            selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(Action.DoPtypeSelect);
            selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(Action.DoPtypeEnter);
            selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action.DoPtypeChange);
            this.btnHelp.Click += new System.EventHandler(Action.btnHelpClick);
            this.btnOk.Click += new System.EventHandler(Action.btnOkClick);
            this.btnCancel.Click += new System.EventHandler(Action.DoCancel);
        }
    }
}
