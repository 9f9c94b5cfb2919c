/*
 * Resolves the view's two checkboxes, three buttons, spacer and close button, then passes their
 * events to one MonthFinalSettleAccountsAction. The checkboxes report through their Change event
 * and the buttons through Click. Each control is assigned before its event is subscribed.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 月结核算窗体：控件及事件与 MonthFinalSettleAccountsForm.xaml 一致
    /// </summary>
    public class MonthFinalSettleAccountsForm : Form
    {
        internal CheckBox chkAutoImprove;
        internal CheckBox chkCostCarryOver;
        internal Button btnFinalAccounts;
        internal Button btnLookAccessory;
        internal Button btnCalcCost;
        internal HSpacer hspacer;
        internal CloseButton btnCancel;

        protected override void InitializeAction()
        {
            chkAutoImprove = GetControl<CheckBox>("chkAutoImprove");
            chkCostCarryOver = GetControl<CheckBox>("chkCostCarryOver");
            btnFinalAccounts = GetControl<Button>("btnFinalAccounts");
            btnLookAccessory = GetControl<Button>("btnLookAccessory");
            btnCalcCost = GetControl<Button>("btnCalcCost");
            hspacer = GetControl<HSpacer>("hspacer");
            btnCancel = GetControl<CloseButton>("btnCancel");

            // A single cast serves all five subscriptions, and it throws if Action is not a
            // MonthFinalSettleAccountsAction.
            MonthFinalSettleAccountsAction action = (MonthFinalSettleAccountsAction)Action;
            chkAutoImprove.Change += action.chkAutoImproveChange;
            chkCostCarryOver.Change += action.chkCostCarryOverChange;
            btnFinalAccounts.Click += action.BtnFinalAccountsClick;
            btnLookAccessory.Click += action.BtnLookAccessoryClick;
            // The handler is spelled BtnCaclCostClick on the action, so renaming it there means
            // changing this line too.
            btnCalcCost.Click += action.BtnCaclCostClick;
        }
    }
}
