/*
 * Binds a form's named controls to typed fields and routes five of their events to the form's
 * SystemRebuildAction. InitializeAction looks each control up by its string name, then casts the
 * form's Action and subscribes its handlers. The action object holds the behaviour, while this
 * class only holds references to the controls. The lookups must come first because every
 * subscription reads a field that they fill.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using IndustryTradeClient.SysMaintainManage.BusinessManage;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class SystemRebuildForm : Form
    {
        /// <summary>
        /// Of these fields, only ckbClearStart, ckbClearDraft, ddlSelectionCash, ddlSelection and
        /// btnOk get handlers in InitializeAction; the rest are only looked up and stored.
        /// </summary>
        internal Image cmsq;
        internal Image gm;
        internal PageControl pgMain;
        internal TabPage rebuildMessage;
        internal TabPage rebuildOption;
        internal CheckBox ckbClearStart;
        internal CheckBox ckbClearDraft;
        internal HPanel hpnlCmsq;
        internal DropDownEdit ddlSelectionCash;
        internal DropDownEdit ddlSelection;
        internal DropDownEdit ddlApp;
        internal DropDownEdit ddlTast;
        internal DropDownEdit ddlInfo;
        internal DropDownEdit ddlCalendar;
        internal Button btnOk;

        protected override void InitializeAction()
        {
            this.cmsq = base.GetControl<Image>("cmsq");
            this.gm = base.GetControl<Image>("gm");
            this.pgMain = base.GetControl<PageControl>("pgMain");
            this.rebuildMessage = base.GetControl<TabPage>("rebuildMessage");
            this.rebuildOption = base.GetControl<TabPage>("rebuildOption");
            this.ckbClearStart = base.GetControl<CheckBox>("ckbClearStart");
            this.ckbClearDraft = base.GetControl<CheckBox>("ckbClearDraft");
            this.hpnlCmsq = base.GetControl<HPanel>("hpnlCmsq");
            this.ddlSelectionCash = base.GetControl<DropDownEdit>("ddlSelectionCash");
            this.ddlSelection = base.GetControl<DropDownEdit>("ddlSelection");
            this.ddlApp = base.GetControl<DropDownEdit>("ddlApp");
            this.ddlTast = base.GetControl<DropDownEdit>("ddlTast");
            this.ddlInfo = base.GetControl<DropDownEdit>("ddlInfo");
            this.ddlCalendar = base.GetControl<DropDownEdit>("ddlCalendar");
            this.btnOk = base.GetControl<Button>("btnOk");
            // The cast throws InvalidCastException if Action holds any other type, so this form
            // works only with a SystemRebuildAction.
            SystemRebuildAction _action = (SystemRebuildAction)this.Action;
            this.ckbClearStart.Change += _action.DoClearStartChange;
            this.ckbClearDraft.Change += _action.DoClearDraftChange;
            this.ddlSelectionCash.Change += _action.DdlChangeCash;
            this.ddlSelection.Change += _action.DdlChange;
            this.btnOk.Click += _action.btnOKClick;
        }
    }
}
