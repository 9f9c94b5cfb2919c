/*
 * Fetches the grid, its multi-select column and two unnamed buttons, then hands their events to
 * BaseRightsGroupEmployeeAction methods.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class BaseRightsGroupEmployeeForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Only the grid is stored in a field. The column and both buttons stay local, so after
        /// this method returns they are reachable only through their event subscriptions.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            global::Galbenia.Windows.Controls.MultiSelectColumn __卍grid卍multiSelectColumn1 = base.GetControl<global::Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            global::Galbenia.Windows.Controls.Button __button1 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button1");
            global::Galbenia.Windows.Controls.Button __button2 = base.GetControl<global::Galbenia.Windows.Controls.Button>("__button2");
            // The cast throws InvalidCastException if the form's Action is of another type.
            IndustryTradeClient.SysMaintainManage.BusinessManage.BaseRightsGroupEmployeeAction Action_Dealt = (IndustryTradeClient.SysMaintainManage.BusinessManage.BaseRightsGroupEmployeeAction)this.Action;
            // ChoseChange receives ColumnChangeEventArgs whenever a row's selection in the
            // multi-select column changes.
            __卍grid卍multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.ChoseChange);
            // __button1 goes to DoOk and __button2 to DoClose. Swapping the keys would swap what
            // the buttons do.
            __button1.Click += new System.EventHandler(Action_Dealt.DoOk);
            __button2.Click += new System.EventHandler(Action_Dealt.DoClose);
        }

        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
