/*
 * Collects the controls of a setup form and sends their events to IniConfigAction. The controls
 * are a hidden startdate field, a title label, four VPanels with text edits, two drop-downs, a
 * radio list, a preview button, a code-length grid, year and month editors, a second grid and
 * three buttons. Handlers cover Loading and Loaded, the preview click, grdCodeLength changes, year
 * and month changes, three columns of grid, its cell rendering, cell edit start and AfterDataBind,
 * and the prev, next and finish clicks. Fields stay null until InitializeAction assigns them.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo
{
    public class IniConfigForm : Form
    {
        /// <summary>
        /// startdate is a HiddenField that holds a value with no visible control, and no handler is
        /// attached to it here.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField startdate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbltitle;
        internal Galbenia.Windows.Controls.VPanel vp1;
        internal Galbenia.Windows.Controls.TextEdit companyFullName;
        internal Galbenia.Windows.Controls.TextEdit companyName;
        internal Galbenia.Windows.Controls.TextEdit address;
        internal Galbenia.Windows.Controls.TextEdit tel;
        internal Galbenia.Windows.Controls.TextEdit legalMan;
        internal Galbenia.Windows.Controls.TextEdit faxNo;
        internal Galbenia.Windows.Controls.TextEdit postCode;
        internal Galbenia.Windows.Controls.TextEdit taxNo;
        internal Galbenia.Windows.Controls.TextEdit bankAndTaxNo;
        internal Galbenia.Windows.Controls.TextEdit unitMemo;
        internal Galbenia.Windows.Controls.VPanel vp2;
        internal Galbenia.Windows.Controls.DropDownEdit ddlHy;
        internal Galbenia.Windows.Controls.Button btnPreviewAtype;
        internal Galbenia.Windows.Controls.DropDownEdit ddlCost;
        internal Galbenia.Windows.Controls.RadioButtonList grgTypeList;
        internal Galbenia.Windows.Controls.VPanel vp3;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grdCodeLength;
        internal Galbenia.Windows.Controls.VPanel vp4;
        internal Galbenia.Windows.Controls.SpinEdit edtYear;
        internal Galbenia.Windows.Controls.DropDownEdit edtMonth;
        /// <summary>
        /// grid is the plain XWGrid whose columns are wired below, which is distinct from
        /// grdCodeLength, a CMXWGrid.
        /// </summary>
        internal Galbenia.Windows.Controls.XWGrid grid;
        internal Galbenia.Windows.Controls.Button btnPrev;
        internal Galbenia.Windows.Controls.Button btnNext;
        internal Galbenia.Windows.Controls.Button btnFinish;

        protected override void InitializeAction()
        {
            this.startdate = this.GetControl<HiddenField>("startdate");
            this.lbltitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbltitle");
            this.vp1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vp1");
            this.companyFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("companyFullName");
            this.companyName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("companyName");
            this.address = this.GetControl<Galbenia.Windows.Controls.TextEdit>("address");
            this.tel = this.GetControl<Galbenia.Windows.Controls.TextEdit>("tel");
            this.legalMan = this.GetControl<Galbenia.Windows.Controls.TextEdit>("legalMan");
            this.faxNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("faxNo");
            this.postCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("postCode");
            this.taxNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("taxNo");
            this.bankAndTaxNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("bankAndTaxNo");
            this.unitMemo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("unitMemo");
            this.vp2 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vp2");
            this.ddlHy = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddlHy");
            this.btnPreviewAtype = this.GetControl<Galbenia.Windows.Controls.Button>("btnPreviewAtype");
            this.ddlCost = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddlCost");
            this.grgTypeList = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("grgTypeList");
            this.vp3 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vp3");
            this.grdCodeLength = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grdCodeLength");
            this.vp4 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vp4");
            this.edtYear = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("edtYear");
            this.edtMonth = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtMonth");
            this.grid = this.GetControl<XWGrid>("grid");
            // The three columns are looked up by generated names and kept only in locals, because
            // they are needed just to attach the column Change handlers below.
            DateColumn begindate = this.GetControl<Galbenia.Windows.Controls.DateColumn>("__卍grid卍dateColumn1");
            DateColumn enddate = this.GetControl<Galbenia.Windows.Controls.DateColumn>("__卍grid卍dateColumn2");
            NumberColumn periodClaDate = this.GetControl<Galbenia.Windows.Controls.NumberColumn>("__卍grid卍numberColumn1");
            this.btnPrev = this.GetControl<Button>("btnPrev");
            this.btnNext = this.GetControl<Button>("btnNext");
            this.btnFinish = this.GetControl<Button>("btnFinish");

            // The cast throws InvalidCastException if Action is not an IniConfigAction.
            IniConfigAction action = (IniConfigAction)this.Action;
            // Loading and Loaded are handled by separate methods, and only events raised after
            // these subscriptions reach them.
            this.Loading += new EventHandler(action.OnLoading);
            this.Loaded += new EventHandler(action.OnLoaded);
            this.btnPreviewAtype.Click += new EventHandler(action.DoBtnPreviewAtypeClick);
            // grdCodeLength reports changes at grid level with plain EventArgs. By contrast, grid
            // reports them per column with ColumnChangeEventArgs.
            this.grdCodeLength.Change += new EventHandler(action.DoOnChange);
            this.edtYear.Change += new EventHandler(action.OnEdtYearChange);
            this.edtMonth.Change += new EventHandler(action.OnEdtMonthChange);
            // CellRendering and CellBeginEdit carry per-cell event args, whereas AfterDataBind
            // uses plain EventArgs.
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRender);
            this.grid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.OnCellBeginEdit);
            this.grid.AfterDataBind += new EventHandler(action.OnAfterDataBind);
            // The begin and end date columns share OnDateChanged, so that handler receives edits
            // to either date and must use its arguments to tell them apart. The number column has
            // its own handler, DoDayChange.
            begindate.Change += new EventHandler<ColumnChangeEventArgs>(action.OnDateChanged);
            enddate.Change += new EventHandler<ColumnChangeEventArgs>(action.OnDateChanged);
            periodClaDate.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDayChange);
            this.btnPrev.Click += new EventHandler(action.OnPrevClick);
            this.btnNext.Click += new EventHandler(action.OnNextClick);
            // btnFinish is bound to OnSaveClick, the only save handler wired in this method.
            this.btnFinish.Click += new EventHandler(action.OnSaveClick);
        }
    }
}
