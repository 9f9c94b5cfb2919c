/*
 * Shows the outcome of a manual reconciliation: the page binds PageParams as its data source,
 * reads the journal and statement lend and debit totals from it, and shows a green success or red
 * failure message depending on whether the crossed totals match.
 */
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class ManuCheckInfoAction : PageAction<ManuCheckInfoForm, ManuCheckInfoServiceProxy>
    {
        protected double dailyLend = 0;
        protected double dailyDebit = 0;
        protected double checkLend = 0;
        protected double checkDebit = 0;

        public override void Initialize()
        {
            base.Initialize();
            Form.DataSource = PageParams;
            dailyLend = PageParams.GetValue<double>("dailyLend");
            dailyDebit = PageParams.GetValue<double>("dailyDebit");
            checkLend = PageParams.GetValue<double>("checkLend");
            checkDebit = PageParams.GetValue<double>("checkDebit");
            // The match is crossed: the journal's lend total must equal the statement's debit
            // total and the journal's debit total the statement's lend total.
            if ((decimal)dailyLend == (decimal)checkDebit && (decimal)dailyDebit == (decimal)checkLend)
            {
                Form.memoLabal.Text = "流水账与对账单金额相符，对账成功";
                Form.memoLabal.TextColor = "Green";
            }

            else {
                Form.memoLabal.Text = "流水账与对账单金额不符，对账失败";
                Form.memoLabal.TextColor = "Red";
            }

        }

        internal void BtnOKClick(object sender, System.EventArgs e)
        {
            // OK just hands control to the form's DoOk; nothing is saved here.
            Form.DoOk();
        }

        public ManuCheckInfoAction(ManuCheckInfoForm form)
            : base(form)
        {
        }


        public ManuCheckInfoAction()
        {
        }


        protected override ManuCheckInfoForm CreateForm()
        {
            return GamlReader.LoadForm<ManuCheckInfoForm>("GeneralManage/BusinessManage/ManuCheckInfo.gaml");
        }

    
    }
}
