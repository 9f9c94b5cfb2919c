/*
 * Binds the position selector's layout to PositionSelectorAction. It resolves each named control
 * from the loaded layout, keeps those the action reads as fields, and holds the two grid columns
 * and the close button as locals because only their events are needed. Every handler is subscribed
 * here once the controls are resolved, and the cast requires the form's Action to be a
 * PositionSelectorAction.
 */
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace CommonClient.Selector
{
    public class PositionSelectorForm : Galbenia.Windows.Controls.Form
    {
        protected override void InitializeAction()
        {
            // Hidden field through which ReturnSelectedRecords hands the chosen list to the caller
            // before the form closes with OK.
            this.retRecords = base.GetControl<Galbenia.Windows.Controls.HiddenField>(@"retRecords");
            this.chkMatch = base.GetControl<Galbenia.Windows.Controls.CheckBox>(@"chkMatch");
            this.edtSearch = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>(@"edtSearch");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>(@"lblCondition");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>(@"grid");
            // The check column's Change event drives DoSelectChange, which fills a row's input
            // quantity when it is checked.
            Galbenia.Windows.Controls.MultiSelectColumn __卍grid卍multiSelectColumn1 = base.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>(@"__卍grid卍multiSelectColumn1");
            // Changes in this number column go to OnQtyChanged, which resets values outside 0 to
            // 100000000 to 0.
            Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = base.GetControl<Galbenia.Windows.Controls.XWNumberColumn>(@"__卍grid卍xWNumberColumn1");
            this.btnPreLevel = base.GetControl<Galbenia.Windows.Controls.Button>(@"btnPreLevel");
            this.btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>(@"btnSelectAll");
            this.btnOK = base.GetControl<Galbenia.Windows.Controls.Button>(@"btnOK");
            // This button only cancels the form through DoCloseClick.
            Galbenia.Windows.Controls.Button __button1 = base.GetControl<Galbenia.Windows.Controls.Button>(@"__button1");
            PositionSelectorAction action = ((PositionSelectorAction)(this.Action));
            // The loaded handler runs the single-result shortcut for forms opened by Enter.
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.chkMatch.Click += new System.EventHandler(action.DoCheckMatchClick);
            // Pressing Enter and clicking the edit's button both run the same search.
            this.edtSearch.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoTextEnterPress);
            this.edtSearch.ButtonClick += new System.EventHandler(action.DoFilterClick);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            this.grid.RowKeyDown += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            __卍grid卍multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectChange);
            __卍grid卍xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnQtyChanged);
            this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
            this.btnSelectAll.Click += new System.EventHandler(action.DoBtnSelectAllClick);
            this.btnOK.Click += new System.EventHandler(action.DoSureClick);
            __button1.Click += new System.EventHandler(action.DoCloseClick);
        }
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Galbenia.Windows.Controls.CheckBox chkMatch;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtSearch;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.Button btnPreLevel;
        
        internal Galbenia.Windows.Controls.Button btnSelectAll;
        
        internal Galbenia.Windows.Controls.Button btnOK;
    }
}
