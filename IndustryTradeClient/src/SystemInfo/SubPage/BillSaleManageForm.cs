/*
 * Wires a desktop page of eight image buttons to BillSaleManageAction. Each button is looked up by
 * its layout name into a local variable, and all eight Click events go to the same DoClick
 * handler. With one handler for all of them, any per-button behaviour rests on what DoClick does
 * with its sender argument.
 */
using System;
using System.ServiceModel;

namespace IndustryTradeClient.SystemInfo.SubPage
{
	/// <summary>
	/// Desktop page for sales bills, made of eight image buttons.
	/// </summary>
	public class BillSaleManageForm : Galbenia.Windows.Controls.Form
	{

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			// The buttons are held in locals, not fields, so nothing outside this method can reach
			// them.
			Galbenia.Windows.Controls.ImageButton __imageButton1 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
			Galbenia.Windows.Controls.ImageButton __imageButton2 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
			Galbenia.Windows.Controls.ImageButton __imageButton3 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
			Galbenia.Windows.Controls.ImageButton __imageButton4 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
			Galbenia.Windows.Controls.ImageButton __imageButton5 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton5");
			Galbenia.Windows.Controls.ImageButton __imageButton6 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton6");
			Galbenia.Windows.Controls.ImageButton __imageButton7 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton7");
			Galbenia.Windows.Controls.ImageButton __imageButton8 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton8");

			// The lookups come before the cast, so a wrong action type fails only after all eight
			// buttons have been found.
			BillSaleManageAction action = (BillSaleManageAction)base.Action;



			//UI control events
			__imageButton1.Click += new System.EventHandler(action.DoClick);
			// A ninth button would need its own lookup and its own Click line. Without the Click
			// line, it raises no DoClick call from this form.
			__imageButton2.Click += new System.EventHandler(action.DoClick);
			__imageButton3.Click += new System.EventHandler(action.DoClick);
			__imageButton4.Click += new System.EventHandler(action.DoClick);
			__imageButton5.Click += new System.EventHandler(action.DoClick);
			__imageButton6.Click += new System.EventHandler(action.DoClick);
			__imageButton7.Click += new System.EventHandler(action.DoClick);
			__imageButton8.Click += new System.EventHandler(action.DoClick);

		}
	}
}
