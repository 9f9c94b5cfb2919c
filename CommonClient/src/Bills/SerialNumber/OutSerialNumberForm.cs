/*
 * Binds the serial-number picker's controls by name: two hidden fields, the print button and print
 * action, import, OK and cancel buttons, text and date edits, a position panel, a search box with
 * query and selected buttons, the grid and a status label. It then routes the form's Loaded event,
 * four button clicks, Enter in the search box and five grid events to OutSerialNumberAction.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.SerialNumber
{
    /// <summary>
    /// 销售出库 选择序列号界面
    /// </summary>
    public class OutSerialNumberForm : Galbenia.Windows.Controls.Form
    {
        internal HiddenField retRecords;
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnImport;
        internal CMToolButton btnOK;
        internal CMToolButton btnCancel;
        internal TextEdit txtPCode;
        internal TextEdit txtPName;
        internal TextEdit txtQty;
        internal TextEdit txtKName;
        internal TextEdit txtBlockNo;
        internal DateEdit txtDate;
        internal TextEdit txtFtype;
        internal TextEdit txtStype;
        internal HPanel hpposition;
        internal TextEdit txtPosition;
        internal TextEdit txtSelect;
        internal SpeedButton btnQuery;
        internal Button btnSelected;
        internal CMXWGrid grid;
        internal Label lblStatus;

        protected override void InitializeAction()
        {
            // Each field receives the control found under the same name in the layout, typed by
            // the generic argument; fields stay null until InitializeAction has run.
            retRecords = base.GetControl<HiddenField>("retRecords");
            queryParams = base.GetControl<HiddenField>("queryParams");
            btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<CMReportAction>("printAction");
            btnImport = base.GetControl<CMToolButton>("btnImport");
            btnOK = base.GetControl<CMToolButton>("btnOK");
            btnCancel = base.GetControl<CMToolButton>("btnCancel");
            txtPCode = base.GetControl<TextEdit>("txtPCode");
            txtPName = base.GetControl<TextEdit>("txtPName");
            txtQty = base.GetControl<TextEdit>("txtQty");
            txtKName = base.GetControl<TextEdit>("txtKName");
            txtBlockNo = base.GetControl<TextEdit>("txtBlockNo");
            txtDate = base.GetControl<DateEdit>("txtDate");
            txtFtype = base.GetControl<TextEdit>("txtFtype");
            txtStype = base.GetControl<TextEdit>("txtStype");
            hpposition = base.GetControl<HPanel>("hpposition");
            txtPosition = base.GetControl<TextEdit>("txtPosition");
            txtSelect = base.GetControl<TextEdit>("txtSelect");
            btnQuery = base.GetControl<SpeedButton>("btnQuery");
            btnSelected = base.GetControl<Button>("btnSelected");
            grid = base.GetControl<CMXWGrid>("grid");
            lblStatus = base.GetControl<Label>("lblStatus");
            // The cast throws InvalidCastException unless the form's action is an
            // OutSerialNumberAction; every handler below is a method on it.
            OutSerialNumberAction act = (OutSerialNumberAction)base.Action;
#pragma warning disable 612,618
            this.Loaded += new System.EventHandler(act.OnLoaded);
#pragma warning restore 612,618

            this.btnImport.Click += new EventHandler(act.DoBtnImportClick);
            this.btnOK.Click += new EventHandler(act.DoBtnOKClick);
            this.btnCancel.Click += new EventHandler(act.DoBtnCancelClick);
            // Enter in txtSelect goes to OntxtSelectEnterPress with its own EnterPressEventArgs,
            // apart from the btnQuery click handler.
            this.txtSelect.EnterPress += new EventHandler<EnterPressEventArgs>(act.OntxtSelectEnterPress);
            this.btnQuery.Click += new EventHandler(act.BtnQueryClick);
            this.btnSelected.Click += new EventHandler(act.DoBtnSelectedClick);
            // ContextMenu and Change are attached as method groups, so their delegate types come
            // from the grid's event declarations instead of being spelled out as the other
            // handlers are.
            this.grid.ContextMenu += act.DoContextMenu;
            this.grid.Change += act.DoChange;
            // CellBeginEdit and RowRendering pass typed event args to the action, with
            // DataGridCellBeginEditEventArgs and DataGridRowRenderingEventArgs respectively.
            this.grid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(act.OnCellBeginEdit);
            this.grid.AfterDataBind += new EventHandler(act.DoAfterDataBind);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(act.OnRowRender);
                
        }
    }
}
