/*
 * Tabbed page whose InitializeAction binds an arrow image as a field and four image buttons as
 * locals. It then casts Action to UpdateManageAction and routes all four button clicks to one
 * handler. Because the buttons are not stored in fields, that handler can tell them apart only
 * through its sender argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Browser;
using System.Windows.Interop;

namespace IndustryTradeClient.SystemInfo.SubPage {
    public class UpdateManageForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.Image arrowImage;

        public UpdateManageForm() { }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // arrowImage is the only control kept in a field. It is internal, so code in the same
            // assembly can reach it.
            this.arrowImage = base.GetControl<global::Galbenia.Windows.Controls.Image>("arrowImage");
            // The button names begin with two underscores and are looked up exactly as written.
            Galbenia.Windows.Controls.ImageButton tab_imageButton1 = base.GetControl<global::Galbenia.Windows.Controls.ImageButton>("__imageButton1");
            Galbenia.Windows.Controls.ImageButton tab_imageButton2 = base.GetControl<global::Galbenia.Windows.Controls.ImageButton>("__imageButton2");
            Galbenia.Windows.Controls.ImageButton tab_imageButton3 = base.GetControl<global::Galbenia.Windows.Controls.ImageButton>("__imageButton3");
            Galbenia.Windows.Controls.ImageButton tab_imageButton4 = base.GetControl<global::Galbenia.Windows.Controls.ImageButton>("__imageButton4");
            // The cast throws InvalidCastException unless Action is an UpdateManageAction.
            UpdateManageAction a = (UpdateManageAction)this.Action;
            // All four buttons share DoClick. Adding a fifth button means fetching it the same way
            // and attaching DoClick too.
            tab_imageButton1.Click += new System.EventHandler(a.DoClick);
            tab_imageButton2.Click += new System.EventHandler(a.DoClick);
            tab_imageButton3.Click += new System.EventHandler(a.DoClick);
            tab_imageButton4.Click += new System.EventHandler(a.DoClick);
        }
    }

   
}
