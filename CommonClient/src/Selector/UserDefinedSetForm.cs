/*
 * Binds the user-defined set window's controls to UserDefinedSetAction. InitializeAction looks up
 * each control by name in the loaded layout. It then routes loading, button, grid-tool, list-box
 * and row double-click events to the action's handlers. The lookups come before the wiring because
 * the handlers attach to the fields those lookups fill.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public class UserDefinedSetForm : Form
    {
        internal HiddenField retRecords;
        internal Button btnSelect;
        internal Button btnAddAbs;
        internal Button btnModifyAbs;
        internal Button btnDeleteAbs;
        internal Button btnRefresh;
        internal Button btnHelp;
        internal CloseButton btnCancel;
        internal CMGridOperationTools GridOperation;
        internal ListBox lbAbsType;
        internal CMImageButton imgAddType;
        internal CMImageButton imgModifyType;
        internal CMImageButton imgDeleteType;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // Each string must name a control in the layout, and each lookup result goes into the
            // matching field.
            retRecords = GetControl<HiddenField>("retRecords");
            btnSelect = GetControl<Button>("btnSelect");
            btnAddAbs = GetControl<Button>("btnAddAbs");
            btnModifyAbs = GetControl<Button>("btnModifyAbs");
            btnDeleteAbs = GetControl<Button>("btnDeleteAbs");
            btnRefresh = GetControl<Button>("btnRefresh");
            btnHelp = GetControl<Button>("btnHelp");
            // btnCancel is fetched, but this method attaches no handler to it.
            btnCancel = GetControl<CloseButton>("btnCancel");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            lbAbsType = GetControl<ListBox>("lbAbsType");
            imgAddType = GetControl<CMImageButton>("imgAddType");
            imgModifyType = GetControl<CMImageButton>("imgModifyType");
            imgDeleteType = GetControl<CMImageButton>("imgDeleteType");
            grid = GetControl<CMXWGrid>("grid");

            // Action must be a UserDefinedSetAction; otherwise as yields null and the first
            // subscription throws NullReferenceException.
            var action = Action as UserDefinedSetAction;
            Loaded += action.DoLoaded;
            btnSelect.Click += action.DoSelectClick; 
            btnAddAbs.Click += action.DoAdd;
            btnModifyAbs.Click += action.DoModify;
            btnDeleteAbs.Click += action.DoDelete;
            // The Refresh button and the grid tool's refresh share DoGridRefresh.
            btnRefresh.Click += action.DoGridRefresh;
            btnHelp.Click += action.HClick;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            lbAbsType.Click += action.lstClick;
            lbAbsType.Change += action.DoAbsTypeOnChange;
            // Unlike Click and Change, key presses on the type list box go to a third handler,
            // DoKeyDown.
            lbAbsType.KeyDown += action.DoKeyDown;
            imgAddType.Click += action.DoAddType;
            imgModifyType.Click += action.DoModifyType;
            imgDeleteType.Click += action.DoDeleteType;
            // A row double-click goes to OnRowDblClick, alongside the btnSelect button.
            grid.RowDoubleClick += action.OnRowDblClick;
        }
    }
}
