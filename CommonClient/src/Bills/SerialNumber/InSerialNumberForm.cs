/*
 * Binds the serial-number entry form's named layout controls to fields and routes its events to
 * InSerialNumberAction. InitializeAction looks up the header text boxes, the date, the toolbar
 * buttons, the print action and the grid by name. It then casts Action and attaches handlers for
 * load, batch produce, clear, import, export, OK and cancel. It also attaches the grid's context
 * menu, edit start, cell rendering and change events. The grid's text column gets its own change
 * handler, so edits to that column reach DoSNChange separately from the grid-level DoChange.
 */
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using Galbenia.Windows.Gaml;
using CommonServer.Bills.SerialNumber;
using CommonServer.Bills.BillByVchTypeSelecor;

namespace CommonClient.Bills.SerialNumber
{
    /// <summary>
    /// 录入序列号
    /// </summary>
    public class InSerialNumberForm : Form
    {
        internal HiddenField retRecords;
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnBatchProduce;
        internal CMToolButton btnClear;
        internal CMToolButton btnImport;
        internal CMToolButton btnExport;
        internal CMToolButton btnOK;
        internal CMToolButton btnCancel;
        internal TextEdit txtPCode;
        internal TextEdit txtPName;
        internal TextEdit txtQty;
        internal TextEdit txtBillNumber;
        internal TextEdit txtKName;
        internal TextEdit txtBlockNo;
        internal DateEdit txtDate;
        internal TextEdit txtFtype;
        internal TextEdit txtStype;
        internal TextEdit txtPosition;
        internal TextEdit txttype;
        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            retRecords = this.GetControl<HiddenField>("retRecords");
            queryParams = this.GetControl<HiddenField>("queryParams");
            // btnPrint and printAction are fetched here but get no handlers in this method.
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnBatchProduce = this.GetControl<CMToolButton>("btnBatchProduce");
            btnClear = this.GetControl<CMToolButton>("btnClear");
            btnImport = this.GetControl<CMToolButton>("btnImport");
            btnExport = this.GetControl<CMToolButton>("btnExport");
            btnOK = this.GetControl<CMToolButton>("btnOK");
            btnCancel = this.GetControl<CMToolButton>("btnCancel");
            txtPCode = this.GetControl<TextEdit>("txtPCode");
            txtPName = this.GetControl<TextEdit>("txtPName");
            txtQty = this.GetControl<TextEdit>("txtQty");
            txtBillNumber = this.GetControl<TextEdit>("txtBillNumber");
            txtKName = this.GetControl<TextEdit>("txtKName");
            txtBlockNo = this.GetControl<TextEdit>("txtBlockNo");
            txtDate = this.GetControl<DateEdit>("txtDate");
            txtFtype = this.GetControl<TextEdit>("txtFtype");
            txtStype = this.GetControl<TextEdit>("txtStype");
            txtPosition = this.GetControl<TextEdit>("txtPosition");
            txttype = this.GetControl<TextEdit>("txttype");
            grid = this.GetControl<CMXWGrid>("grid");
            // Kept as a local because it is needed only to wire DoSNChange.
            var __卍grid卍textColumn1 = this.GetControl<TextColumn>("__卍grid卍textColumn1");
            // Action must be an InSerialNumberAction, or this cast throws before any handler is
            // attached.
            var action = (InSerialNumberAction)this.Action;
            this.Loaded += action.OnLoaded;
            btnBatchProduce.Click += action.DoBtnBatchProduceClick;
            btnClear.Click += action.DoBtnClearClick;
            btnImport.Click += action.DoBtnImportClick;
            btnExport.Click += action.DoBtnExportClick;
            btnOK.Click += action.DoBtnOKClick;
            btnCancel.Click += action.DoBtnCancelClick;
            // Grid-level events for the context menu, edit start, rendering and changes on any
            // cell all go to the action.
            grid.ContextMenu += action.DoContextMenu;
            grid.CellBeginEdit += action.OnCellBeginEdit;
            grid.CellRendering += action.OnCellRender;
            grid.Change += action.DoChange;
            __卍grid卍textColumn1.Change += action.DoSNChange;
        }
    }
}
