/*
 * Start page form that binds a hidden period value, a navigation bar, a checkbox, a message panel
 * and an image by layout name, then casts Action to OAGuiderAction. Only the form's Closing event,
 * the checkbox change and the image click are routed to the action.
 */
using System;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.WorkTable {
    public class OAGuiderForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HiddenField JxcPeriod;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMNavigationBar1 leftBar;
        internal global::Galbenia.Windows.Controls.CheckBox LandOpen;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMMessagePanel messagePanel;

        public OAGuiderForm() {

        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // JxcPeriod, leftBar and messagePanel are bound into internal fields but get no
            // handler here.
            this.JxcPeriod = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("JxcPeriod");
            this.leftBar = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMNavigationBar1>("leftBar");
            this.LandOpen = base.GetControl<global::Galbenia.Windows.Controls.CheckBox>("LandOpen");
            this.messagePanel = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMMessagePanel>("messagePanel");
            // The image is kept only in a local, so its Click handler is the sole link to it after
            // this method returns.
            Galbenia.Windows.Controls.Image image21 = base.GetControl<global::Galbenia.Windows.Controls.Image>("__image1");
            OAGuiderAction a = (OAGuiderAction)this.Action;
            // DoClosing receives CancelEventArgs, so it can set Cancel to keep the form open.
            base.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(a.DoClosing);
            // LandOpen is watched through Change, so DoChangeAuto runs whenever the checkbox's
            // value changes.
            LandOpen.Change += new System.EventHandler(a.DoChangeAuto);
            // Clicking the image runs DoRefreshMeesage, a handler name used as it stands.
            image21.Click += new System.EventHandler(a.DoRefreshMeesage);
        }
    }
}
