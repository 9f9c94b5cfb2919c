/*
 * Connects a formula editor form's controls to FormulaAction. The pieces are a list of columns,
 * six operator-style buttons, a memo editor for the formula text, a calculation checkbox and save
 * and verify buttons. Controls are fetched by key, those the action needs later are kept in
 * fields, and their events are wired to action methods. Double-clicking the list, clicking any of
 * the six buttons and toggling the checkbox all route into the action. The action presumably edits
 * the formula text held in eFormula there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class FormulaForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Each button is fetched into a local before handlers are attached. Buttons never touched
        /// by the action after wiring are not kept as fields.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.ControlsList = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("ControlsList");
            this.retRecords = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.label1 = base.GetControl<global::Galbenia.Windows.Controls.Label>("label1");
            this.lbColumnList = base.GetControl<global::Galbenia.Windows.Controls.ListBox>("lbColumnList");
            global::Galbenia.Windows.Controls.Button __button1 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button1");
            global::Galbenia.Windows.Controls.Button __button2 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button2");
            global::Galbenia.Windows.Controls.Button __button3 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button3");
            global::Galbenia.Windows.Controls.Button __button4 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button4");
            global::Galbenia.Windows.Controls.Button __button5 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button5");
            global::Galbenia.Windows.Controls.Button __button6 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button6");
            // lblCaption is fetched as an HPanel despite its label-like name, so code using it
            // must treat it as a panel.
            this.lblCaption = base.GetControl<global::Galbenia.Windows.Controls.HPanel>("lblCaption");
            this.eFormula = base.GetControl<global::Galbenia.Windows.Controls.MemoEdit>("eFormula");
            this.chkCalc = base.GetControl<global::Galbenia.Windows.Controls.CheckBox>("chkCalc");
            this.hs1 = base.GetControl<global::Galbenia.Windows.Controls.HSpacer>("hs1");
            global::Galbenia.Windows.Controls.Button __button7 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button7");
            global::Galbenia.Windows.Controls.Button __button8 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button8");
            global::Galbenia.Windows.Controls.Button __button9 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button9");
            // The cast throws InvalidCastException if Action is not a FormulaAction. That happens
            // after all controls have been fetched.
            IndustryTradeClient.SysMaintainManage.BusinessManage.FormulaAction Action_Dealt = (IndustryTradeClient.SysMaintainManage.BusinessManage.FormulaAction)this.Action;
            this.Loaded += new System.EventHandler(Action_Dealt.DoFormLoaded);
            // Double-clicking an entry in lbColumnList calls DoLBDoubleClick, the list's only
            // wired event.
            this.lbColumnList.DoubleClick += new System.EventHandler(Action_Dealt.DoLBDoubleClick);
            // Buttons one to six share DoMakeFormula. The handler's sender argument is the clicked
            // button and is the only thing that tells the six clicks apart.
            __button1.Click += new System.EventHandler(Action_Dealt.DoMakeFormula);
            __button2.Click += new System.EventHandler(Action_Dealt.DoMakeFormula);
            __button3.Click += new System.EventHandler(Action_Dealt.DoMakeFormula);
            __button4.Click += new System.EventHandler(Action_Dealt.DoMakeFormula);
            __button5.Click += new System.EventHandler(Action_Dealt.DoMakeFormula);
            __button6.Click += new System.EventHandler(Action_Dealt.DoMakeFormula);
            // The checkbox is wired through Click rather than a checked-state event, so
            // DoCalcChange runs on each user click.
            this.chkCalc.Click += new System.EventHandler(Action_Dealt.DoCalcChange);
            // Buttons seven to nine each have their own handler, for saving to another voucher
            // type, verifying the formula and saving.
            __button7.Click += new System.EventHandler(Action_Dealt.DoSaveOtherVchTypeClick);
            __button8.Click += new System.EventHandler(Action_Dealt.DoFormlaVerifyClick);
            __button9.Click += new System.EventHandler(Action_Dealt.DoSaveClick);
        }

        /// <summary>
        /// ControlsList and retRecords are hidden fields, carrying values for the action without
        /// being shown.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField ControlsList;
        internal global::Galbenia.Windows.Controls.HiddenField retRecords;
        internal global::Galbenia.Windows.Controls.Label label1;
        internal global::Galbenia.Windows.Controls.ListBox lbColumnList;
        internal global::Galbenia.Windows.Controls.HPanel lblCaption;
        internal global::Galbenia.Windows.Controls.MemoEdit eFormula;
        internal global::Galbenia.Windows.Controls.CheckBox chkCalc;
        /// <summary>
        /// hs1 is a spacer stored as a field although no event is attached to it.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HSpacer hs1;
    }
}
