/*
 * Wires a cost-calculation form to its behaviour. InitializeAction looks up each named control and
 * stores it in a field, then casts the form's Action to CostCalculateAction and subscribes its
 * methods to the form and control events, so the handlers live on the action object and the form
 * only does the wiring. The lookups have to come before the subscriptions, because each
 * subscription uses the controls just fetched. Several controls share one handler, so those
 * handlers have to tell the event sender apart.
 */
namespace CommonClient.CostCalculate
{
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using CarpaControls = Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;

    public class CostCalculateForm : CarpaControls.Form
    {
        /// <summary>
        /// These internal fields are assigned only in InitializeAction, so each one stays null
        /// until that method has run.
        /// </summary>
        internal CarpaControls.Image imgIcon;
        internal CarpaControls.VPanel pnlMain;
        internal CarpaControls.CheckBox chkDisplay;
        internal CarpaControls.VPanel pnlSelectPtype;
        internal CarpaControls.RadioButton rbAllPtype;
        internal CarpaControls.RadioButton rbSelectPtype;
        internal CarpaControls.XWSelectorEdit edtPtype;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grdPtype;
        internal CarpaControls.VPanel pnlCalcCost;
        internal CarpaControls.ProgressBar pbPtype;
        internal CarpaControls.Label lblPercent;
        internal CarpaControls.MemoEdit mmoPtype;
        internal CarpaControls.Button btnBack;
        internal CarpaControls.Button btnNext;
        internal CarpaControls.Button btnClose;

        /// <summary>
        /// The constructor sets nothing, so every control field is still null here.
        /// </summary>
        public CostCalculateForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            imgIcon = GetControl<CarpaControls.Image>("imgIcon");
            pnlMain = GetControl<CarpaControls.VPanel>("pnlMain");
            chkDisplay = GetControl<CarpaControls.CheckBox>("chkDisplay");
            pnlSelectPtype = GetControl<CarpaControls.VPanel>("pnlSelectPtype");
            rbAllPtype = GetControl<CarpaControls.RadioButton>("rbAllPtype");
            rbSelectPtype = GetControl<CarpaControls.RadioButton>("rbSelectPtype");
            edtPtype = GetControl<CarpaControls.XWSelectorEdit>("edtPtype");
            grdPtype = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grdPtype");
            // The two grid selector columns are kept as locals, not fields. Only the handlers
            // attached below reference them. The lookup name strings are used exactly as written.
            CarpaControls.SelectorColumn selectorColumn1 = GetControl<CarpaControls.SelectorColumn>("__卍grdPtype卍selectorColumn1");
            CarpaControls.SelectorColumn selectorColumn2 = GetControl<CarpaControls.SelectorColumn>("__卍grdPtype卍selectorColumn2");
            pnlCalcCost = GetControl<CarpaControls.VPanel>("pnlCalcCost");
            pbPtype = GetControl<CarpaControls.ProgressBar>("pbPtype");
            lblPercent = GetControl<CarpaControls.Label>("lblPercent");
            mmoPtype = GetControl<CarpaControls.MemoEdit>("mmoPtype");
            btnBack = GetControl<CarpaControls.Button>("btnBack");
            btnNext = GetControl<CarpaControls.Button>("btnNext");
            btnClose = GetControl<CarpaControls.Button>("btnClose");

            // This casts through object to the concrete action type. If Action holds any other
            // type, the cast throws InvalidCastException after the fields are filled but before
            // any handler is attached.
            CostCalculateAction action = (CostCalculateAction)(object)Action;
            // These are the form's lifecycle hooks. Closing passes CancelEventArgs, whose Cancel
            // flag lets the handler stop the close.
            Loaded += new EventHandler(action.DoLoaded);
            Closing += new EventHandler<CancelEventArgs>(action.DoClosing);
            ((CarpaControls.Primitives.ToggleButton)chkDisplay).Click += new EventHandler(action.DochkDisplayClick);
            ((CarpaControls.Primitives.ToggleButton)rbAllPtype).Click += new EventHandler(action.DorbSelectPtypeClick);
            ((CarpaControls.Control)rbAllPtype).GotFocus += new EventHandler(action.DoGotFocus);
            ((CarpaControls.Primitives.ToggleButton)rbSelectPtype).Click += new EventHandler(action.DorbSelectPtypeClick);
            ((CarpaControls.Control)rbSelectPtype).GotFocus += new EventHandler(action.DoGotFocus);
            // Both selector columns get the same four handlers: init, button click, Enter and
            // change. Grid behaviour is therefore identical for either column, and the shared
            // handlers receive the column as sender.
            selectorColumn1.SelectorInit += new EventHandler<CarpaControls.SelectorInitEventArgs>(action.DoPtypeSelectorColumnInit);
            selectorColumn1.ButtonClick += new EventHandler<CarpaControls.SelectorButtonClickEventArgs>(action.DoPtypeColumnButtonClick);
            selectorColumn1.EnterPress += new EventHandler<CarpaControls.SelectorEnterPressEventArgs>(action.DoSelectorEnterPress);
            ((CarpaControls.Column)selectorColumn1).Change += new EventHandler<CarpaControls.ColumnChangeEventArgs>(action.OnPtypeChange);
            // These mirror the subscriptions of the first column. Adding a handler to one column
            // without the other would make the two columns behave differently.
            selectorColumn2.SelectorInit += new EventHandler<CarpaControls.SelectorInitEventArgs>(action.DoPtypeSelectorColumnInit);
            selectorColumn2.ButtonClick += new EventHandler<CarpaControls.SelectorButtonClickEventArgs>(action.DoPtypeColumnButtonClick);
            selectorColumn2.EnterPress += new EventHandler<CarpaControls.SelectorEnterPressEventArgs>(action.DoSelectorEnterPress);
            ((CarpaControls.Column)selectorColumn2).Change += new EventHandler<CarpaControls.ColumnChangeEventArgs>(action.OnPtypeChange);
            ((CarpaControls.Primitives.ButtonBase)btnBack).Click += new EventHandler(action.DobtnBackNextClick);
            ((CarpaControls.Primitives.ButtonBase)btnNext).Click += new EventHandler(action.DobtnBackNextClick);
            ((CarpaControls.Primitives.ButtonBase)btnClose).Click += new EventHandler(action.DobtnCloseClick);
        }
    }
}
