/*
 * Fetches a year drop-down, a radio list, a grid, a tip label, a print button, a report action and
 * two buttons into fields, then hands four events to AtypePrintSelectAction. The handled events
 * are the radio list's Change and clicks on the select, OK and close buttons. The close button is
 * held only in a local.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class AtypePrintSelectForm : Form
    {
        internal Galbenia.Windows.Controls.DropDownEdit ddYear;
        internal Galbenia.Windows.Controls.RadioButtonList rList;
        internal Galbenia.Windows.Controls.XWGrid MainGrid;
        internal Galbenia.Windows.Controls.Label lShowTip;
        internal Galbenia.Windows.Controls.XWPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Galbenia.Windows.Controls.Button btnSelectAtype;
        internal Galbenia.Windows.Controls.Button btnOk;

        protected override void InitializeAction()
        {
            this.ddYear = this.GetControl<DropDownEdit>("ddYear");
            this.rList = this.GetControl<RadioButtonList>("rList");
            this.MainGrid = this.GetControl<XWGrid>("MainGrid");
            this.lShowTip = this.GetControl<Label>("lShowTip");
            this.btnPrint = this.GetControl<XWPrintButton>("btnPrint");
            // printAction is looked up like any other control and kept in a field, and btnPrint
            // gets no handler in this method.
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSelectAtype = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAtype");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            Button btnClose = this.GetControl<Button>("__button1");
            
            AtypePrintSelectAction action = (AtypePrintSelectAction)this.Action;

            this.rList.Change += new EventHandler(action.DoRadioChange);
            this.btnSelectAtype.Click += new EventHandler(action.DoSelectAtypeClick);
            // btnOk is bound to DoSelectClick rather than to an OK-named handler.
            this.btnOk.Click += new EventHandler(action.DoSelectClick);
            btnClose.Click += new EventHandler(action.DoCloseClick);
        }
    }
}
