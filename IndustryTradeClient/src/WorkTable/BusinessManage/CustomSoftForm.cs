/*
 * The class fetches a hidden field and a panel by name and casts Action to CustomSoftAction. It
 * attaches no handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class CustomSoftForm: Form
    {
        internal HiddenField useModule;
        internal HPanel panel;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.useModule = this.GetControl<HiddenField>("useModule");
            this.panel = this.GetControl<HPanel>("panel");
            // The cast throws when Action is another type, even though the local is not used
            // afterward.
            CustomSoftAction action = (CustomSoftAction)this.Action;
        }
        #endregion - InitializeAction -

    }
}
