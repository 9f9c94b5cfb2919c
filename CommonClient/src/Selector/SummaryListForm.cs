/*
 * Binds the summary list window's controls to SummaryListAction. InitializeAction looks up each
 * control by name in the loaded layout. It then routes loading, button, grid-tool, list-box and
 * row double-click events to the action's handlers. The lookups come before the wiring because the
 * handlers are attached to the fields those lookups fill.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public class SummaryListForm : Form
    {
        internal HiddenField retRecords;
        internal Button btnPitchOn;
        internal Button btnAddSummary;
        internal Button btnModifySummary;
        internal Button btnDeleteSummary;
        internal Button btnRefresh;
        internal Button btnHelp;
        internal CloseButton btnCancel;
        internal CMGridOperationTools GridOperation;
        internal ListBox lbSummaryType;
        internal CMImageButton imgAddType;
        internal CMImageButton imgModifyType;
        internal CMImageButton imgDeleteType;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // Each string must name a control in the layout; the result of each lookup is stored
            // in the matching field.
            retRecords = GetControl<HiddenField>("retRecords");
            btnPitchOn = GetControl<Button>("btnPitchOn");
            btnAddSummary = GetControl<Button>("btnAddSummary");
            btnModifySummary = GetControl<Button>("btnModifySummary");
            btnDeleteSummary = GetControl<Button>("btnDeleteSummary");
            btnRefresh = GetControl<Button>("btnRefresh");
            btnHelp = GetControl<Button>("btnHelp");
            // btnCancel is fetched, but this method attaches no handler to it.
            btnCancel = GetControl<CloseButton>("btnCancel");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            lbSummaryType = GetControl<ListBox>("lbSummaryType");
            imgAddType = GetControl<CMImageButton>("imgAddType");
            imgModifyType = GetControl<CMImageButton>("imgModifyType");
            imgDeleteType = GetControl<CMImageButton>("imgDeleteType");
            grid = GetControl<CMXWGrid>("grid");

            // Action must be a SummaryListAction; otherwise as yields null and the first
            // subscription throws NullReferenceException.
            var action = Action as SummaryListAction;
            Loaded += action.DoLoaded;
            btnPitchOn.Click += action.PitchOn;
            btnAddSummary.Click += action.DoAdd;
            btnModifySummary.Click += action.DoModify;
            btnDeleteSummary.Click += action.DoDelete;
            // The Refresh button and the grid tool's refresh both go to DoGridRefresh.
            btnRefresh.Click += action.DoGridRefresh;
            btnHelp.Click += action.HClick;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            // Click and Change on the type list box go to separate handlers.
            lbSummaryType.Click += action.lstClick;
            lbSummaryType.Change += action.DoSummaryTypeOnChange;
            imgAddType.Click += action.DoAddType;
            imgModifyType.Click += action.DoModifyType;
            imgDeleteType.Click += action.DoDeleteType;
            // A row double-click goes to OnRowDblClick, in addition to the btnPitchOn button.
            grid.RowDoubleClick += action.OnRowDblClick;
        }
    }
}
