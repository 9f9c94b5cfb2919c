/*
 * Shows a trial-balance check for opening account data. Account-class rows and the year's debit
 * and credit totals come from the page parameters. Nonzero begin balances and year balances are
 * laid out in left and right panels, padded to equal height, and totalled. The verdict label turns
 * red when either pair of column totals fails to cancel. Begin and year balances are kept as
 * signed numbers: positive is debit, negative is credit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class IniBeginDataCalBalanceAction : PageAction<IniBeginDataCalBalanceForm, IniBeginDataCalBalanceServiceProxy>
    {
        public IniBeginDataCalBalanceAction(IniBeginDataCalBalanceForm form) : base(form) { }

        public IniBeginDataCalBalanceAction() { }

        protected override IniBeginDataCalBalanceForm CreateForm()
        {
            // The form layout is loaded from the gaml file at this relative path, so the panels
            // and labels used below must be declared there.
            return GamlReader.LoadForm<IniBeginDataCalBalanceForm>("FAManage/BusinessManage/IniBeginDataCalBalance.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // The labels are built once, after base initialization has set up the form and the
            // page parameters.
            BindData();
        }

        private void BindData()
        {
            // The max label length is computed first as an argument, so a missing "classBalance"
            // list throws at Count before any label is added.
            BindLabel(PageParams["classBalance"] as IList, PageParams.GetValue<double>("debitTotal"), PageParams.GetValue<double>("lendTotal"), MaxAtypeClassLength(PageParams["classBalance"] as IList));
        }

        private void BindLabel(IList atypeClassData, double debitTotal, double lendTotal, int labelMaxLength)
        {
            // Only the begin and year sections decide the verdict; the debit/credit totals section
            // shows its own difference but never changes isBalance.
            bool isBalance = true;

            // Order matters: BindBeginLabel overwrites isBalance outright, and BindYearLabel can
            // only clear it, so swapping them would let the begin result hide a year imbalance.
            BindBeginLabel(atypeClassData, labelMaxLength, ref isBalance);
            BindYearLabel(atypeClassData, labelMaxLength, ref isBalance);
            BindTotalLabel(debitTotal, lendTotal);
            ShowBalanceLabel(isBalance);
        }
        private void BindBeginLabel(IList atypeClassData, int labelMaxLength, ref bool isBalance)
        {
            double cbbalanceTotalL = 0;
            double cbbalanceTotalR = 0;

            Label lb;

            HashObject ho;

            int cbbalanceCountL = 0;
            int cbbalanceCountR = 0;
            for (int i = 0; i < atypeClassData.Count; i++)
            {
                ho = atypeClassData[i] as HashObject;

                // A balancec of 0 hides the row; 1 sends it to the left panel and any other value
                // to the right.
                if (ho.GetValue<int>("balancec") == 0)
                    continue;

                lb = new Label();
                lb.LabelAlignLength = labelMaxLength;
                lb.Label = ho.GetValue<string>("fullname");

                if (ho.GetValue<int>("balancec") == 1)
                {
                    cbbalanceTotalL = cbbalanceTotalL + ho.GetValue<double>("cbbalance");

                    lb.Text = string.Format("= {0}", ReturnBalanceText(ho.GetValue<double>("cbbalance")));
                    Form.pnBeginLeft.Items.Add(lb);
                    cbbalanceCountL = cbbalanceCountL + 1;
                }
                else
                {
                    cbbalanceTotalR = cbbalanceTotalR + ho.GetValue<double>("cbbalance");

                    lb.Text = string.Format("= {0}", ReturnBalanceText(ho.GetValue<double>("cbbalance")));
                    Form.pnBeginRight.Items.Add(lb);
                    cbbalanceCountR = cbbalanceCountR + 1;
                }
            }

            // The shorter column is padded with blank labels so the two totals line up; e.g. 3
            // left rows and 1 right row add 2 blanks on the right.
            int countErr = Math.Abs(cbbalanceCountL - cbbalanceCountR);

            for (; countErr > 0; countErr--)
            {
                lb = new Label();
                lb.LabelAlignLength = labelMaxLength;
                lb.Label = string.Empty;

                if (cbbalanceCountL < cbbalanceCountR)
                    Form.pnBeginLeft.Items.Add(lb);
                else
                    Form.pnBeginRight.Items.Add(lb);
            }

            // Both separator lines take the left panel's width so the two columns look the same.
            HLine hline = new HLine();
            hline.Width = Form.pnBeginLeft.Width;
            Form.pnBeginLeft.Items.Add(hline);

            hline = new HLine();
            hline.Width = Form.pnBeginLeft.Width;
            Form.pnBeginRight.Items.Add(hline);

            lb = new Label();
            lb.LabelAlignLength = labelMaxLength;
            lb.LabelTextColor = "Blue";
            lb.Label = "合计";
            lb.Text = string.Format("= {0}", ReturnBalanceText((cbbalanceTotalL)));
            lb.TextColor = "Blue";
            Form.pnBeginLeft.Items.Add(lb);

            lb = new Label();
            lb.LabelAlignLength = labelMaxLength;
            lb.LabelTextColor = "Blue";
            lb.Label = "合计";
            lb.Text = string.Format("= {0}", ReturnBalanceText((cbbalanceTotalR)));
            lb.TextColor = "Blue";
            Form.pnBeginRight.Items.Add(lb);

            // Credit balances are negative, so a balanced pair sums to zero; e.g. left 500 and
            // right -500 give 0, while 500 and -450 give a difference of 50.
            double total = Math.Abs((cbbalanceTotalL + cbbalanceTotalR));
            // This assignment replaces the initial true, so the begin section alone sets the first
            // verdict.
            isBalance = BasicFun.TotalIsZero(total);

            if (!isBalance)
            {
                lb = new Label();
                lb.LabelAlignLength = labelMaxLength;
                lb.LabelTextColor = "Blue";
                // The difference row is added to the left panel only, so the right column is one
                // row shorter when unbalanced.
                lb.Label = "差额";
                lb.Text = string.Format("= {0}", BasicFun.FloatToStringBitPlus0(total, 2));
                lb.TextColor = "Blue";
                Form.pnBeginLeft.Items.Add(lb);
            }
        }
        private void BindYearLabel(IList atypeClassData, int labelMaxLength, ref bool isBalance)
        {
            double cbyearbalanceTotalL = 0;
            double cbyearbalanceTotalR = 0;

            Label lb;

            HashObject ho;

            int cbbalanceCountL = 0;
            int cbbalanceCountR = 0;

            // Same layout as the begin section but driven by cbyearbalance; the left/right
            // counters are reused names for the year rows.
            for (int i = 0; i < atypeClassData.Count; i++)
            {
                ho = atypeClassData[i] as HashObject;

                if (ho.GetValue<int>("balancec") == 0)
                    continue;

                lb = new Label();
                lb.LabelAlignLength = labelMaxLength;
                lb.Label = ho.GetValue<string>("fullname");

                if (ho.GetValue<int>("balancec") == 1)
                {
                    cbyearbalanceTotalL = cbyearbalanceTotalL + ho.GetValue<double>("cbyearbalance");

                    lb.Text = string.Format("= {0}", ReturnBalanceText(ho.GetValue<double>("cbyearbalance")));
                    Form.pnYearLeft.Items.Add(lb);
                    cbbalanceCountL = cbbalanceCountL + 1;
                }
                else
                {
                    cbyearbalanceTotalR = cbyearbalanceTotalR + ho.GetValue<double>("cbyearbalance");

                    lb.Text = string.Format("= {0}", ReturnBalanceText(ho.GetValue<double>("cbyearbalance")));
                    Form.pnYearRight.Items.Add(lb);
                    cbbalanceCountR = cbbalanceCountR + 1;
                }
            }

            int countErr = Math.Abs(cbbalanceCountL - cbbalanceCountR);

            for (; countErr > 0; countErr--)
            {
                lb = new Label();
                lb.LabelAlignLength = labelMaxLength;
                lb.Label = string.Empty;

                if (cbbalanceCountL < cbbalanceCountR)
                    Form.pnYearLeft.Items.Add(lb);
                else
                    Form.pnYearRight.Items.Add(lb);
            }

            HLine hline = new HLine();
            // The year separators also use the begin-left panel's width, keeping all four columns
            // the same size.
            hline.Width = Form.pnBeginLeft.Width;
            Form.pnYearLeft.Items.Add(hline);

            hline = new HLine();
            hline.Width = Form.pnBeginLeft.Width;
            Form.pnYearRight.Items.Add(hline);


            lb = new Label();
            lb.LabelAlignLength = labelMaxLength;
            lb.LabelTextColor = "Blue";
            lb.Label = "合计";
            lb.Text = string.Format("= {0}", ReturnBalanceText((cbyearbalanceTotalL)));
            lb.TextColor = "Blue";
            Form.pnYearLeft.Items.Add(lb);

            lb = new Label();
            lb.LabelAlignLength = labelMaxLength;
            lb.LabelTextColor = "Blue";
            lb.Label = "合计";
            lb.Text = string.Format("= {0}", ReturnBalanceText((cbyearbalanceTotalR)));
            lb.TextColor = "Blue";
            Form.pnYearRight.Items.Add(lb);

            double total = Math.Abs((cbyearbalanceTotalL + cbyearbalanceTotalR));
            bool isBlance2 = BasicFun.TotalIsZero(total);

            if (!isBlance2)
            {
                lb = new Label();
                lb.LabelAlignLength = labelMaxLength;
                lb.LabelTextColor = "Blue";
                lb.Label = "差额";
                lb.Text = string.Format("= {0}", BasicFun.FloatToStringBitPlus0(total, 2));
                lb.TextColor = "Blue";
                Form.pnYearLeft.Items.Add(lb);
            }

            // This acts as a logical AND: an unbalanced year clears the flag, while a balanced
            // year keeps whatever the begin section set.
            isBalance = isBlance2 ? isBalance : false;
        }
        private void BindTotalLabel(double debitTotal, double lendTotal)
        {
            Form.lbDebitTotal.Label = "本年借方累计发生";
            Form.lbDebitTotal.Text = string.Format("= {0}", BasicFun.FloatToStringBitPlus0(debitTotal, 2));

            Form.lbLendTotal.Label = "本年贷方累计发生";
            Form.lbLendTotal.Text = string.Format("= {0}", BasicFun.FloatToStringBitPlus0(lendTotal, 2));

            // The absolute difference means either side being larger shows the same positive
            // amount; the label is hidden when it counts as zero.
            double total = Math.Abs(debitTotal - lendTotal);
            Form.lblBalance.IsVisible = !BasicFun.TotalIsZero(total);
            Form.lblBalance.Label = "差额";
            Form.lblBalance.LabelTextColor = "Blue";
            // The difference label is aligned to the character length of the debit label's caption
            // so the three rows line up.
            Form.lblBalance.LabelAlignLength = Form.lbDebitTotal.Label.Length;
            Form.lblBalance.TextColor = "Blue";
            Form.lblBalance.Text = string.Format("= {0}", BasicFun.FloatToStringBitPlus0(total, 2));
        }

        private int MaxAtypeClassLength(IList atypeClass)
        {
            IHashObject ho;
            // Starting at 2 makes the alignment at least wide enough for the two-character total
            // and difference captions, even when no row is shown.
            int max = 2;
            int len;
            for (int i = 0; i < atypeClass.Count; i++)
            {
                ho = atypeClass[i] as HashObject;

                // Hidden rows are skipped, so only names that are actually displayed set the
                // width; a null fullname would throw here.
                if (ho.GetValue<int>("balancec") == 0)
                    continue;

                len = ho.GetValue<string>("fullname").Length;
                if (max < len)
                    max = len;
            }
            return max;
        }

        private string ReturnBalanceText(double data)
        {
            // Values within 0.001 of zero are shown as balanced rather than as a tiny debit or
            // credit.
            if (Math.Abs(data) < 0.001)
                return "平";
            //+号：表示借方
            else if (data > 0)
                return string.Format("借 {0}", NumberUtils.Format(data, 2, 2));
            //-号： 表示贷方
            else if (data < 0)
                return string.Format("贷 {0}", NumberUtils.Format(Math.Abs(data), 2, 2));
            else
                return string.Empty;
        }

        private void ShowBalanceLabel(bool isBalance)
        {
            // Red for an unbalanced trial and blue for a balanced one, matching the blue used for
            // the total rows.
            if (!isBalance)
            {
                Form.lblShowResult.Text = "试算不平衡";
                Form.lblShowResult.TextColor = "Red";
            }
            else
            {
                Form.lblShowResult.Text = "试算平衡";
                Form.lblShowResult.TextColor = "Blue";
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for opening account data through the shared help utility.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("期初/214期初账务数据", false);
        }
    }
}
