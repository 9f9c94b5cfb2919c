/*
 * Wires an add-or-update dialog to AddAndUpdateFixedBaseOptionAction. Three VPanels, three text
 * edits, a radio list and a selector are kept in fields, while the two buttons stay local. Only
 * the radio list's Change, the two button clicks and the form's Closing are handled.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class AddAndUpdateFixedBaseOptionForm : Form
    {
        internal Galbenia.Windows.Controls.VPanel p1;
        internal Galbenia.Windows.Controls.TextEdit lbmc;
        internal Galbenia.Windows.Controls.VPanel p2;
        internal Galbenia.Windows.Controls.TextEdit zjfsmc;
        internal Galbenia.Windows.Controls.RadioButtonList zjfs;
        internal Galbenia.Windows.Controls.XWSelectorEdit zjkm;
        internal Galbenia.Windows.Controls.VPanel p3;
        internal Galbenia.Windows.Controls.TextEdit syzkmc;

        protected override void InitializeAction()
        {
            this.p1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("p1");
            this.lbmc = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lbmc");
            this.p2 = this.GetControl<Galbenia.Windows.Controls.VPanel>("p2");
            this.zjfsmc = this.GetControl<Galbenia.Windows.Controls.TextEdit>("zjfsmc");
            this.zjfs = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("zjfs");
            this.zjkm = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("zjkm");
            this.p3 = this.GetControl<Galbenia.Windows.Controls.VPanel>("p3");
            this.syzkmc = this.GetControl<Galbenia.Windows.Controls.TextEdit>("syzkmc");
            // The local names OK and Canel only label buttons found by generated ids, and the
            // names are not passed to the action.
            Button OK = this.GetControl<Button>("__button1");
            Button Canel = this.GetControl<Button>("__button2");

            AddAndUpdateFixedBaseOptionAction action = (AddAndUpdateFixedBaseOptionAction)this.Action;

            // DoCanel serves both Closing and the cancel button. This works because delegate
            // contravariance lets a method taking EventArgs bind to EventHandler<CancelEventArgs>,
            // so closing the window and pressing the button run one handler.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCanel);
            this.zjfs.Change += new EventHandler(action.DoChange);
            OK.Click += new EventHandler(action.DoOK);
            Canel.Click += new EventHandler(action.DoCanel);
        }
    }
}
