/*
 * Turns a calculator layout into a working keypad by binding its buttons and display to fields and
 * routing every input to CalcAction. Twelve numbered buttons share one click handler, and the four
 * arithmetic buttons share another. The form's own KeyPress also goes to the action, so keyboard
 * and mouse input reach the same object. Backspace, clear, square root and percent each get a
 * handler of their own, as do btnSpeedButton14, btnSpeedButton15 and the two local buttons. Any
 * calculation state lives in the action; this class only looks up controls and subscribes
 * handlers.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;
using IndustryTradeClient.FAManage.BusinessManage;

namespace IndustryTradeClient.GeneralManage.BusinessManage {
	public class CalcForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// hpDisplay, hspacer and display take no events here and are stored as internal fields so
		/// that other code in the assembly can reach them.
		/// </summary>
		internal Galbenia.Windows.Controls.HPanel hpDisplay;
		internal Galbenia.Windows.Controls.HSpacer hspacer;
		internal Galbenia.Windows.Controls.Label display;
		internal Galbenia.Windows.Controls.Button btnBS;
		internal Galbenia.Windows.Controls.Button btnClear;
		/// <summary>
		/// The btnSpeedButton fields are named by number, not by role; btnSpeedButton0 to
		/// btnSpeedButton11 all go to btnSpeedButton_Click, while 14 and 15 have separate handlers.
		/// </summary>
		internal Galbenia.Windows.Controls.Button btnSpeedButton7;
		internal Galbenia.Windows.Controls.Button btnSpeedButton8;
		internal Galbenia.Windows.Controls.Button btnSpeedButton9;
		/// <summary>
		/// btnDiv, btnMulit, btnSub and btnAdd are all wired to btnAddClick below.
		/// </summary>
		internal Galbenia.Windows.Controls.Button btnDiv;
		internal Galbenia.Windows.Controls.Button btnSqrt;
		internal Galbenia.Windows.Controls.Button btnSpeedButton4;
		internal Galbenia.Windows.Controls.Button btnSpeedButton5;
		internal Galbenia.Windows.Controls.Button btnSpeedButton6;
		internal Galbenia.Windows.Controls.Button btnMulit;
		internal Galbenia.Windows.Controls.Button btnPer;
		internal Galbenia.Windows.Controls.Button btnSpeedButton1;
		internal Galbenia.Windows.Controls.Button btnSpeedButton2;
		internal Galbenia.Windows.Controls.Button btnSpeedButton3;
		internal Galbenia.Windows.Controls.Button btnSub;
		internal Galbenia.Windows.Controls.Button btnSpeedButton14;
		internal Galbenia.Windows.Controls.Button btnSpeedButton0;
		internal Galbenia.Windows.Controls.Button btnSpeedButton10;
		internal Galbenia.Windows.Controls.Button btnSpeedButton11;
		internal Galbenia.Windows.Controls.Button btnAdd;
		internal Galbenia.Windows.Controls.Button btnSpeedButton15;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			// Lookups precede the cast and the subscriptions, because a field is null until it is
			// assigned.
			this.hpDisplay = this.GetControl<Galbenia.Windows.Controls.HPanel>("hpDisplay");
			this.hspacer = this.GetControl<Galbenia.Windows.Controls.HSpacer>("hspacer");
			this.display = this.GetControl<Galbenia.Windows.Controls.Label>("display");
			this.btnBS = this.GetControl<Galbenia.Windows.Controls.Button>("btnBS");
			this.btnClear = this.GetControl<Galbenia.Windows.Controls.Button>("btnClear");
			this.btnSpeedButton7 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton7");
			this.btnSpeedButton8 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton8");
			this.btnSpeedButton9 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton9");
			this.btnDiv = this.GetControl<Galbenia.Windows.Controls.Button>("btnDiv");
			this.btnSqrt = this.GetControl<Galbenia.Windows.Controls.Button>("btnSqrt");
			this.btnSpeedButton4 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton4");
			this.btnSpeedButton5 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton5");
			this.btnSpeedButton6 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton6");
			this.btnMulit = this.GetControl<Galbenia.Windows.Controls.Button>("btnMulit");
			this.btnPer = this.GetControl<Galbenia.Windows.Controls.Button>("btnPer");
			this.btnSpeedButton1 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton1");
			this.btnSpeedButton2 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton2");
			this.btnSpeedButton3 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton3");
			this.btnSub = this.GetControl<Galbenia.Windows.Controls.Button>("btnSub");
			this.btnSpeedButton14 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton14");
			this.btnSpeedButton0 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton0");
			this.btnSpeedButton10 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton10");
			this.btnSpeedButton11 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton11");
			this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
			this.btnSpeedButton15 = this.GetControl<Galbenia.Windows.Controls.Button>("btnSpeedButton15");
			// button1 and button2 are kept only as locals; button1 calls btnSpeedButton12_Click
			// and button2 calls FormClose_Click.
			Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
			
			// The cast throws InvalidCastException if the form's Action is not a CalcAction.
			var thisAction = (CalcAction)base.Action;
			
			// KeyPress is subscribed on the form itself rather than on a control and carries typed
			// KeyPressEventArgs, so key input reaches the action alongside button clicks.
			this.KeyPress += new System.EventHandler<Galbenia.Windows.Controls.KeyPressEventArgs>(thisAction.FormKeyPress);
			btnBS.Click += new System.EventHandler(thisAction.btnBSClick);
			btnClear.Click += new System.EventHandler(thisAction.btnClearClick);
			// One handler serves twelve buttons (7, 8, 9, 4, 5, 6, 1, 2, 3, 0, 10 and 11).
			// EventHandler passes the clicked button as sender, which is how a shared handler can
			// tell them apart.
			btnSpeedButton7.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton8.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton9.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			// Divide, multiply, subtract and add all enter btnAddClick, and each passes itself as
			// sender.
			btnDiv.Click += new System.EventHandler(thisAction.btnAddClick);
			btnSqrt.Click += new System.EventHandler(thisAction.btnSqrtClick);
			btnSpeedButton4.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton5.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton6.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnMulit.Click += new System.EventHandler(thisAction.btnAddClick);
			btnPer.Click += new System.EventHandler(thisAction.btnPerClick);
			btnSpeedButton1.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton2.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton3.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSub.Click += new System.EventHandler(thisAction.btnAddClick);
			// btnSpeedButton14 has its own handler, unlike the numbered group around it.
			btnSpeedButton14.Click += new System.EventHandler(thisAction.btnSpeedButton14_Click);
			btnSpeedButton0.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton10.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnSpeedButton11.Click += new System.EventHandler(thisAction.btnSpeedButton_Click);
			btnAdd.Click += new System.EventHandler(thisAction.btnAddClick);
			// btnSpeedButton15 likewise has a dedicated handler.
			btnSpeedButton15.Click += new System.EventHandler(thisAction.btnSpeedButton15_Click);
			// Handler names don't follow the local names: button1 maps to btnSpeedButton12_Click.
			button1.Click += new System.EventHandler(thisAction.btnSpeedButton12_Click);
			button2.Click += new System.EventHandler(thisAction.FormClose_Click);
        }
	}
}
