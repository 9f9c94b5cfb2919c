/*
 * Binds a small dialog's named controls to typed fields and hands all of its behavior to a
 * CancelCheckAction. InitializeAction first resolves the five controls by string key, then casts
 * the form's Action and subscribes the two date edits' Change events and both buttons' Click
 * events; retRecords is stored but gets no handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class CancelCheckForm : global::Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Galbenia.Windows.Controls.DateEdit checkdate;
        internal Galbenia.Windows.Controls.DateEdit enddate;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;

        /// <summary>
        /// Each key must match a control name in the form's layout. All lookups run before any
        /// subscription, so every field used below is already assigned when its handler is
        /// attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.checkdate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("checkdate");
            this.enddate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("enddate");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // A direct cast: if Action is any other type this throws InvalidCastException, and no
            // handler gets bound.
            CancelCheckAction action = ((CancelCheckAction)(this.Action));
            this.checkdate.Change += new System.EventHandler(action.OnCheckChange);
            this.enddate.Change += new System.EventHandler(action.OnEndChange);
            this.btnOK.Click += new System.EventHandler(action.OnOKClick);
            this.btnCancel.Click += new System.EventHandler(action.OnBtnCancelClick);
        }

        /// <summary>
        /// Does nothing; the fields stay null until InitializeAction assigns them.
        /// </summary>
        public CancelCheckForm()
        {
        }
    }
}
