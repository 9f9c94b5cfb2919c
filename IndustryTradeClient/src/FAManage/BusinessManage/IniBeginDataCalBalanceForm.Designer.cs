using Galbenia.Windows.Controls;
using CommonClient;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class IniBeginDataCalBalanceForm : Form
    {
        #region control
        internal VPanel pnBeginLeft;
        internal VPanel pnBeginRight;
        internal HPanel pnYearBegin;
        internal VPanel pnYearLeft;
        internal VPanel pnYearRight;
        internal HPanel pnTotal;
        internal Label lbDebitTotal;
        internal Label lblBalance;
        internal Label lbLendTotal;
        internal Label lblShowResult;
        internal Button btnHelp;
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            pnBeginLeft = GetControl<VPanel>("pnBeginLeft");
            pnBeginRight = GetControl<VPanel>("pnBeginRight");
            pnYearBegin = GetControl<HPanel>("pnYearBegin");
            pnYearLeft = GetControl<VPanel>("pnYearLeft");
            pnYearRight = GetControl<VPanel>("pnYearRight");
            pnTotal = GetControl<HPanel>("pnTotal");
            lbDebitTotal = GetControl<Label>("lbDebitTotal");
            lblBalance = GetControl<Label>("lblBalance");
            lbLendTotal = GetControl<Label>("lbLendTotal");
            lblShowResult = GetControl<Label>("lblShowResult");
            btnHelp = GetControl<Button>("btnHelp");
            IniBeginDataCalBalanceAction action = (IniBeginDataCalBalanceAction)Action;
            btnHelp.Click += action.HClick;
        }
    }
}
