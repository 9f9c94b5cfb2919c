/*
 * Binds the named controls of a loaded layout to fields and routes their events to the
 * CallTemplateAddAndEditAction set as this form's Action. InitializeAction looks each control up
 * by name and then subscribes the action's handlers. Three grid columns are fetched into locals
 * only to attach their events. The internal fields let the action reach the controls afterwards.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Report.Template {
    public class CallTemplateAddAndEditForm : Form {
        /// <summary>
        /// Every name passed to GetControl must match a control in the layout.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void InitializeAction() {
            this.retRecords = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPreLevel = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnPreLevel");
            this.userCode = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("userCode");
            this.fullName = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("fullName");
            this.comment = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("comment");
            this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Both selector columns share the same select, enter and change handlers, so the
            // action handles either one the same way.
            global::Galbenia.Windows.Controls.SelectorColumn selectorColumn = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
            global::Galbenia.Windows.Controls.SelectorColumn selectorColumn2 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
            global::Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn = base.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            this.save = base.GetControl<global::Galbenia.Windows.Controls.Button>("save");
            this.saveAs = base.GetControl<global::Galbenia.Windows.Controls.Button>("saveAs");
            this.btnPrint = base.GetControl<global::Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
            this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnClose");
            // The cast throws unless Action is a CallTemplateAddAndEditAction, and it must succeed
            // before any handler is attached.
            CallTemplateAddAndEditAction maction = (CallTemplateAddAndEditAction)base.Action;
            this.Closing += new EventHandler<CancelEventArgs>(maction.DoClosing);
            this.grid.AfterDataBind += new EventHandler(maction.DoAfterDataBind);
            selectorColumn.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(maction.DoPtypeSelect);
            selectorColumn.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(maction.DoPtypeEnter);
            selectorColumn.Change += new EventHandler<ColumnChangeEventArgs>(maction.DoPtypeChange);
            selectorColumn2.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(maction.DoPtypeSelect);
            selectorColumn2.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(maction.DoPtypeEnter);
            selectorColumn2.Change += new EventHandler<ColumnChangeEventArgs>(maction.DoPtypeChange);
            xWNumberColumn.Change += new EventHandler<ColumnChangeEventArgs>(maction.DoChange);
            // This number column reports both value changes and loss of focus.
            xWNumberColumn.LostFocus += new EventHandler(maction.OnLostFocus);
            this.save.Click += new EventHandler(maction.SaveOnClick);
            this.saveAs.Click += new EventHandler(maction.SaveAsOnClick);
            this.btnClose.Click += new EventHandler(maction.DoClose);
        }

        /// <summary>
        /// Several of these controls, such as btnPrint, printAction and btnPreLevel, get no
        /// handlers here and are only exposed as fields.
        /// </summary>
        internal HiddenField retRecords;
        internal HiddenField queryParams;
        internal Button btnPreLevel;
        internal TextEdit userCode;
        internal TextEdit fullName;
        internal TextEdit comment;
        internal CMXWGrid grid;
        internal Button save;
        internal Button saveAs;
        internal XWPrintButton btnPrint;
        internal CMReportAction printAction;
        internal Button btnClose;
    }
}
