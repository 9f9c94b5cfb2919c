/*
 * Attaches the single handler StockManageAction.DoClick to all eight image buttons, which are
 * found by the generated ids __imageButton1 to __imageButton8. No fields are kept, so after this
 * method the buttons are reachable only as the sender passed to DoClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.SystemInfo.SubPage
{
	public class StockManageForm : Form
	{
		protected override void InitializeAction()
		{
            // The local names pair each generated id with a role, but they never leave this
            // method, so DoClick cannot see them.
            ImageButton Up = this.GetControl<ImageButton>("__imageButton1");
            ImageButton Down = this.GetControl<ImageButton>("__imageButton2");
            ImageButton AppendTop = this.GetControl<ImageButton>("__imageButton3");
            ImageButton AppendBottom = this.GetControl<ImageButton>("__imageButton4");
            ImageButton UndoTop = this.GetControl<ImageButton>("__imageButton5");
            ImageButton UndoBottom = this.GetControl<ImageButton>("__imageButton6");
            ImageButton RedoTop = this.GetControl<ImageButton>("__imageButton7");
            ImageButton RedoBottom = this.GetControl<ImageButton>("__imageButton8");

			StockManageAction action = (StockManageAction)this.Action;
            // Because all eight buttons share DoClick, it has to tell them apart by sender.
            // Subscribing any button twice would run DoClick twice per click.
            Up.Click += new EventHandler(action.DoClick);
            Down.Click += new EventHandler(action.DoClick);
            AppendTop.Click += new EventHandler(action.DoClick);
            AppendBottom.Click += new EventHandler(action.DoClick);
            UndoTop.Click += new EventHandler(action.DoClick);
            UndoBottom.Click += new EventHandler(action.DoClick);
            RedoTop.Click += new EventHandler(action.DoClick);
            RedoBottom.Click += new EventHandler(action.DoClick);
		}
	}
}
