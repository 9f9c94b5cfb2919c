/*
 * The class wires a grid and four unnamed buttons to PassTokenAction: bind, clear binding, HClick
 * and close.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class PassTokenForm : Form
    {
        internal CMXWGrid grid;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.grid = this.GetControl<CMXWGrid>("grid");
            PassTokenAction action = (PassTokenAction)this.Action;
            // These buttons have no fields. Each one is fetched by its generated name only to
            // attach a Click handler, so renaming one in the markup breaks the lookup.
            this.GetControl<Button>("__button1").Click += new EventHandler(action.DoBindClick);
            this.GetControl<Button>("__button2").Click += new EventHandler(action.DoClearBindClick);
            this.GetControl<Button>("__button3").Click += new EventHandler(action.HClick);
            this.GetControl<Button>("__button4").Click += new EventHandler(action.DoCloseClick);
        }
        #endregion - InitializeAction -

    }
}
