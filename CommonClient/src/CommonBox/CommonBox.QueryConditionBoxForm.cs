/*
 * Connects a query-condition dialog's markup to typed fields and sends its events to a
 * QueryConditionBoxAction. InitializeAction first finds each control by its string name and stores
 * it in a field. It then casts the form's Action and subscribes that action's handlers to the
 * form's Loaded event, the four image buttons, the parameter-group tree's rendering and selection,
 * and the OK and Cancel buttons. The class adds no behaviour of its own beyond this wiring.
 */
namespace CommonClient.CommonBox
{
    public class QueryConditionBoxForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Hidden fields are found in the markup the same way as the visible controls; this class
        /// only assigns them and never reads their values.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField JxcPeriod;
        internal Galbenia.Windows.Controls.HiddenField Period;
        internal Galbenia.Windows.Controls.HiddenField JxcBeginDate;
        internal Galbenia.Windows.Controls.HiddenField JxcEndDate;
        internal Galbenia.Windows.Controls.HiddenField BeginDate;
        internal Galbenia.Windows.Controls.HiddenField EndDate;
        internal Galbenia.Windows.Controls.HiddenField YearBeginDate;
        internal Galbenia.Windows.Controls.HiddenField YearEndDate;
        internal Galbenia.Windows.Controls.HiddenField IniStartDate;
        internal Galbenia.Windows.Controls.HiddenField IniEndDate;
        internal Galbenia.Windows.Controls.HiddenField LogOnPeriodBeginDate;
        # region - UI Field Declaration -
        /// <summary>
        /// Visible controls, found by name in InitializeAction; they are internal, so other code in
        /// the assembly can reach them directly.
        /// </summary>
        internal Galbenia.Windows.Controls.HPanel pnlMain;
        internal Galbenia.Windows.Controls.VBlock blkTree;
        internal Galbenia.Windows.Controls.HPanel hLeftImg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgSaveAs;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgReName;
        internal Galbenia.Windows.Controls.TreeView tvParamGroup;
        internal Galbenia.Windows.Controls.VPanel vControlParent;
        internal Galbenia.Windows.Controls.CheckBox chkSaveDate;
        internal Galbenia.Windows.Controls.CheckBox chkInstantQuery;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;
        #endregion
        #region - UI Field Initialization Code -
        /// <summary>
        /// The method is marked as non-user code, so a debugger set to Just My Code steps over this
        /// wiring.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Each lookup key is the control's name in the markup and matches the field name, so
            // renaming a control means changing both the markup and this string.
            JxcPeriod = base.GetControl<Galbenia.Windows.Controls.HiddenField>("JxcPeriod");
            Period = base.GetControl<Galbenia.Windows.Controls.HiddenField>("Period");
            JxcBeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("JxcBeginDate");
            JxcEndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("JxcEndDate");
            BeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("BeginDate");
            EndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("EndDate");
            YearBeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("YearBeginDate");
            YearEndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("YearEndDate");
            IniStartDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("IniStartDate");
            IniEndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("IniEndDate");
            LogOnPeriodBeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("LogOnPeriodBeginDate");
            pnlMain = base.GetControl<Galbenia.Windows.Controls.HPanel>("pnlMain");
            blkTree = base.GetControl<Galbenia.Windows.Controls.VBlock>("blkTree");
            hLeftImg = base.GetControl<Galbenia.Windows.Controls.HPanel>("hLeftImg");
            imgSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgSave");
            imgSaveAs = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgSaveAs");
            imgDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgDelete");
            imgReName = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgReName");
            tvParamGroup = base.GetControl<Galbenia.Windows.Controls.TreeView>("tvParamGroup");
            vControlParent = base.GetControl<Galbenia.Windows.Controls.VPanel>("vControlParent");
            chkSaveDate = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSaveDate");
            chkInstantQuery = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkInstantQuery");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = base.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // Every field must already be assigned here, because the subscriptions below
            // dereference them. The cast expects the form's Action to be a QueryConditionBoxAction
            // and throws InvalidCastException if it is not.
            QueryConditionBoxAction action = (QueryConditionBoxAction)this.Action;
            // Every handler wired below is a method of the action, so the behaviour for these
            // events lives there rather than in the form.
            base.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.imgSave.Click += new System.EventHandler(action.DoSaveClick);
            this.imgSaveAs.Click += new System.EventHandler(action.DoSaveAsClick);
            this.imgDelete.Click += new System.EventHandler(action.DoDeleteClick);
            this.imgReName.Click += new System.EventHandler(action.DoReNameClick);
            // The tree has two separately wired events: one raised for each node as it renders,
            // and one raised when the selection changes.
            this.tvParamGroup.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.tvParamGroup.SelectionChanged += new System.EventHandler(action.DoTreeSelectChanged);
            this.btnOK.Click += new System.EventHandler(action.DobtnOKClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
        }
        #endregion
    }
}
