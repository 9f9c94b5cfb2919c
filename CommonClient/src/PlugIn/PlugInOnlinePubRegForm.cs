/*
 * Binds the plug-in registration form's named controls to fields and connects the form's Loaded
 * and Closed events and the Apply button to a PlugInOnlinePubRegAction. The action reads the edits
 * through the form's saved data and through these fields.
 */
using System;
using Galbenia.Windows.Controls;

namespace CommonClient.PlugIn
{
    public class PlugInOnlinePubRegForm : Form
    {
        internal Label lblMessage;
        internal VPanel pnlInfo;
        internal TextEdit edtCompany;
        internal TextEdit edtAddress;
        internal TextEdit edtContact;
        internal TextEdit edtEMail;
        internal TextEdit edtTelephone;
        /// <summary>
        /// A number edit rather than a text edit; the action still requires an 11-character value.
        /// </summary>
        internal NumberEdit edtCellphone;
        internal Button btnApply;

        public PlugInOnlinePubRegForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            lblMessage = GetControl<Label>("lblMessage");
            pnlInfo = GetControl<VPanel>("pnlInfo");
            edtCompany = GetControl<TextEdit>("edtCompany");
            edtAddress = GetControl<TextEdit>("edtAddress");
            edtContact = GetControl<TextEdit>("edtContact");
            edtEMail = GetControl<TextEdit>("edtEMail");
            edtTelephone = GetControl<TextEdit>("edtTelephone");
            edtCellphone = GetControl<NumberEdit>("edtCellphone");
            btnApply = GetControl<Button>("btnApply");
            // The form's Action must be a PlugInOnlinePubRegAction, or this cast throws.
            PlugInOnlinePubRegAction action = (PlugInOnlinePubRegAction)Action;
            // Loading may submit or close the form on its own. Closing always calls back through
            // OnSuccessed.
            Loaded += new EventHandler(action.DoFormLoaded);
            Closed += new EventHandler(action.DoFromClosed);
            btnApply.Click += new EventHandler(action.DoApplyRegisterClick);
        }
    }
}
