/*
 * Looks up the bill-number selector's controls by name from its layout and connects their events
 * to BillNumberSelectorAction. That action does the searching and returns the chosen row through
 * the retRecords hidden field.
 */
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace CommonClient.Selector
{
    public class BillNumberSelectorForm : Galbenia.Windows.Controls.Form
    {
        internal HiddenField retRecords;
        internal Label BillTypeName;
        internal Label lblSpacer;
        internal TextEdit BillNumber;
        internal VPanel Panel1;
        internal TextEdit BillType;
        internal CheckBox chkSelectAll;
        internal CMXWGrid BillTypeGrid;
        internal VPanel Panel2;
        internal CMXWGrid BillNumberGrid;
        internal CloseButton btnCancel;

        protected override void InitializeAction()
        {
            retRecords = this.GetControl<HiddenField>("retRecords");
            BillTypeName = this.GetControl<Label>("BillTypeName");
            lblSpacer = this.GetControl<Label>("lblSpacer");
            BillNumber = this.GetControl<TextEdit>("BillNumber");
            // The two speed buttons and the tick column are held only as locals, used for wiring
            // their events.
            SpeedButton speedButton1 = this.GetControl<SpeedButton>("__speedButton1");
            Panel1 = this.GetControl<VPanel>("Panel1");
            BillType = this.GetControl<TextEdit>("BillType");
            SpeedButton speedButton2 = this.GetControl<SpeedButton>("__speedButton2");
            chkSelectAll = this.GetControl<CheckBox>("chkSelectAll");
            BillTypeGrid = this.GetControl<CMXWGrid>("BillTypeGrid");
            // Each tick change in the type grid goes to DoChange, which re-queries bills unless a
            // bulk selection is in progress.
            MultiSelectColumn multiSelectColumn = this.GetControl<MultiSelectColumn>("__卍BillTypeGrid卍multiSelectColumn1");
            Panel2 = this.GetControl<VPanel>("Panel2");
            BillNumberGrid = this.GetControl<CMXWGrid>("BillNumberGrid");
            Button button1 = this.GetControl<Button>("__button1");
            Button button2 = this.GetControl<Button>("__button2");
            btnCancel = this.GetControl<CloseButton>("btnCancel");
            BillNumberSelectorAction bna = (BillNumberSelectorAction)this.Action;
            // Search runs on every text change and also, through DoBillNumberKeyDown, on Enter, so
            // Enter repeats the query for the current text.
            BillNumber.Change += new System.EventHandler(bna.Search);
            BillNumber.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(bna.DoBillNumberKeyDown);
            speedButton1.Click += new System.EventHandler(bna.Search);
            // Enter in the type box and the second speed button both run ChoseBillType, which
            // ticks the types whose names contain the typed text.
            BillType.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(bna.OnBillTypeKeyDown);
            speedButton2.Click += new System.EventHandler(bna.ChoseBillType);
            chkSelectAll.Click += new System.EventHandler(bna.chkSelectAllClick);
            multiSelectColumn.Change += new System.EventHandler<ColumnChangeEventArgs>(bna.DoChange);
            BillNumberGrid.AfterDataBind += new System.EventHandler(bna.OnAfterDataBind);
            BillNumberGrid.RowDoubleClick += new System.EventHandler(bna.DoDoubleClick);
            // Enter on a bill row selects it as a double-click does, or closes with an empty
            // result when the grid has no rows.
            BillNumberGrid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(bna.DoRowEnterPress);
            button1.Click += new System.EventHandler(bna.DoOK);
            button2.Click += new System.EventHandler(bna.DoCancel);
        }
    }
}
