/*
 * Binds the four named controls from the loaded layout to fields. It then wires the grid's
 * after-bind event and the OK button's click to CustomEditCaptionAction, which does the checking
 * and saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;

namespace CommonClient.BaseTypeInfo
{
    public class CustomEditCaptionForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.CloseButton bClose;

        protected override void InitializeAction()
        {
            lblTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            bClose = base.GetControl<Galbenia.Windows.Controls.CloseButton>("bClose");

            // The direct cast needs the form's action to be a CustomEditCaptionAction; any other
            // action type throws InvalidCastException here.
            CustomEditCaptionAction act = (CustomEditCaptionAction)base.Action;
#pragma warning disable 612,618
            this.grid.AfterDataBind += new System.EventHandler(act.DoGridAfterDataBind);
#pragma warning restore 612,618
            this.btnOK.Click += new System.EventHandler(act.btnOKClick);
        }
    }
}
