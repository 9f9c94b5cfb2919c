namespace IndustryTradeClient.SaleManage.BusinessManage {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Grasp.IndustryTrade.Controls.CMControls;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Controls.Extensions;
	using Galbenia.Windows.Controls.Primitives;
	
	public class QuoteFormulaForm : Galbenia.Windows.Controls.Form {
		internal Galbenia.Windows.Controls.HPanel ButtonsPanel;
		
		internal Galbenia.Windows.Controls.VPanel vpanel1;
		
		internal Galbenia.Windows.Controls.VPanel vpanel2;
		
		internal Galbenia.Windows.Controls.XWGrid mainGrid;
		
		internal Galbenia.Windows.Controls.MemoEdit formulaValue;
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeAction() {
			this.ButtonsPanel = this.GetControl<Galbenia.Windows.Controls.HPanel>("ButtonsPanel");
			Galbenia.Windows.Controls.Button @__button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button @__button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
			Galbenia.Windows.Controls.Button @__button3 = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
			Galbenia.Windows.Controls.Button @__button4 = this.GetControl<Galbenia.Windows.Controls.Button>("__button4");
			Galbenia.Windows.Controls.Button @__button5 = this.GetControl<Galbenia.Windows.Controls.Button>("__button5");
			Galbenia.Windows.Controls.Button @__button6 = this.GetControl<Galbenia.Windows.Controls.Button>("__button6");
			Galbenia.Windows.Controls.Button @__button7 = this.GetControl<Galbenia.Windows.Controls.Button>("__button7");
			Galbenia.Windows.Controls.Button @__button8 = this.GetControl<Galbenia.Windows.Controls.Button>("__button8");
			Galbenia.Windows.Controls.Button @__button9 = this.GetControl<Galbenia.Windows.Controls.Button>("__button9");
			Galbenia.Windows.Controls.Button @__button10 = this.GetControl<Galbenia.Windows.Controls.Button>("__button10");
			Galbenia.Windows.Controls.Button @__button11 = this.GetControl<Galbenia.Windows.Controls.Button>("__button11");
			Galbenia.Windows.Controls.Button @__button12 = this.GetControl<Galbenia.Windows.Controls.Button>("__button12");
			this.vpanel1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vpanel1");
			Galbenia.Windows.Controls.Button @__button13 = this.GetControl<Galbenia.Windows.Controls.Button>("__button13");
			Galbenia.Windows.Controls.Button @__button14 = this.GetControl<Galbenia.Windows.Controls.Button>("__button14");
			Galbenia.Windows.Controls.Button @__button15 = this.GetControl<Galbenia.Windows.Controls.Button>("__button15");
			Galbenia.Windows.Controls.Button @__button16 = this.GetControl<Galbenia.Windows.Controls.Button>("__button16");
			Galbenia.Windows.Controls.Button @__button17 = this.GetControl<Galbenia.Windows.Controls.Button>("__button17");
			this.vpanel2 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vpanel2");
			Galbenia.Windows.Controls.Button @__button18 = this.GetControl<Galbenia.Windows.Controls.Button>("__button18");
			Galbenia.Windows.Controls.Button @__button19 = this.GetControl<Galbenia.Windows.Controls.Button>("__button19");
			Galbenia.Windows.Controls.Button @__button20 = this.GetControl<Galbenia.Windows.Controls.Button>("__button20");
			Galbenia.Windows.Controls.Button @__button21 = this.GetControl<Galbenia.Windows.Controls.Button>("__button21");
			Galbenia.Windows.Controls.Button @__button22 = this.GetControl<Galbenia.Windows.Controls.Button>("__button22");
			this.mainGrid = this.GetControl<Galbenia.Windows.Controls.XWGrid>("mainGrid");
			Galbenia.Windows.Controls.Button @__button23 = this.GetControl<Galbenia.Windows.Controls.Button>("__button23");
			Galbenia.Windows.Controls.Button @__button24 = this.GetControl<Galbenia.Windows.Controls.Button>("__button24");
			Galbenia.Windows.Controls.Button @__button25 = this.GetControl<Galbenia.Windows.Controls.Button>("__button25");
			Galbenia.Windows.Controls.Button @__button26 = this.GetControl<Galbenia.Windows.Controls.Button>("__button26");
			Galbenia.Windows.Controls.Button @__button27 = this.GetControl<Galbenia.Windows.Controls.Button>("__button27");
			Galbenia.Windows.Controls.Button @__button28 = this.GetControl<Galbenia.Windows.Controls.Button>("__button28");
			this.formulaValue = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("formulaValue");
			Galbenia.Windows.Controls.Button @__button29 = this.GetControl<Galbenia.Windows.Controls.Button>("__button29");
			Galbenia.Windows.Controls.Button @__button30 = this.GetControl<Galbenia.Windows.Controls.Button>("__button30");
			Galbenia.Windows.Controls.Button @__button31 = this.GetControl<Galbenia.Windows.Controls.Button>("__button31");
			Galbenia.Windows.Controls.Button @__button32 = this.GetControl<Galbenia.Windows.Controls.Button>("__button32");
			var action = ((QuoteFormulaAction)(Action));
			this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormClose);
			@__button1.Click += new EventHandler(action.DoMakeFormula);
			@__button2.Click += new EventHandler(action.DoMakeFormula);
			@__button3.Click += new EventHandler(action.DoMakeFormula);
			@__button4.Click += new EventHandler(action.DoMakeFormula);
			@__button5.Click += new EventHandler(action.DoMakeFormula);
			@__button6.Click += new EventHandler(action.DoMakeFormula);
			@__button7.Click += new EventHandler(action.DoMakeFormula);
			@__button8.Click += new EventHandler(action.DoMakeFormula);
			@__button9.Click += new EventHandler(action.DoMakeFormula);
			@__button10.Click += new EventHandler(action.DoMakeFormula);
			@__button11.Click += new EventHandler(action.DoMakeFormula);
			@__button12.Click += new EventHandler(action.DoMakeFormula);
			@__button13.Click += new EventHandler(action.DoMakeFormula);
			@__button14.Click += new EventHandler(action.DoMakeFormula);
			@__button15.Click += new EventHandler(action.DoMakeFormula);
			@__button16.Click += new EventHandler(action.DoMakeFormula);
			@__button17.Click += new EventHandler(action.DoMakeFormula);
			@__button18.Click += new EventHandler(action.DoMakeFormula);
			@__button19.Click += new EventHandler(action.DoMakeFormula);
			@__button20.Click += new EventHandler(action.DoMakeFormula);
			@__button21.Click += new EventHandler(action.DoMakeFormula);
			@__button22.Click += new EventHandler(action.DoMakeFormula);
			this.mainGrid.RowDoubleClick += new EventHandler(action.DoRowDoubleClick);
			@__button23.Click += new EventHandler(action.DoMakeFormula);
			@__button24.Click += new EventHandler(action.DoMakeFormula);
			@__button25.Click += new EventHandler(action.DoMakeFormula);
			@__button26.Click += new EventHandler(action.DoMakeFormula);
			@__button27.Click += new EventHandler(action.DoMakeFormula);
			@__button28.Click += new EventHandler(action.DoMakeFormula);
			this.formulaValue.Change += new EventHandler(action.DoMemoEditChange);
			@__button29.Click += new EventHandler(action.DoRowDoubleClick);
			@__button30.Click += new EventHandler(action.DoHistoryQueryClick);
			@__button31.Click += new EventHandler(action.DoDelFormulaClick);
			@__button32.Click += new EventHandler(action.DoSaveFormulaClick);
		}
	}
}
