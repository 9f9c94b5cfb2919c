/*
 * Binds the grid's dialog to MoneyStreamAllotAction through Closing, Loaded, changes in one number
 * column and a close button. Only the grid is kept in a field.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class MoneyStreamAllotForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The column is found by its generated name and held only long enough to attach its
            // Change handler.
            XWNumberColumn ratioItem = this.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");

            Button closeItem = this.GetControl<Button>("__button1");
            MoneyStreamAllotAction action = (MoneyStreamAllotAction)this.Action;

            // Form_Close receives CancelEventArgs, so it can set Cancel to keep the form open.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.Form_Close);

            this.Loaded += new EventHandler(action.FormLoaded);
            ratioItem.Change += new EventHandler<ColumnChangeEventArgs>(action.Grid_OnChange);
            closeItem.Click += new EventHandler(action.btnClose_Click);
        }
    }
}
