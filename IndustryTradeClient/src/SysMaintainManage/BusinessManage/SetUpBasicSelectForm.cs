/*
 * Binds the basic select form's label, tree and grid to fields. It then routes the tree and grid
 * events, plus five buttons' clicks, to the form's action cast to SetUpBasicSelectAction. The
 * wiring is the same as in SetCustomBasicForm, with a different action type.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class SetUpBasicSelectForm : Galbenia.Windows.Controls.Form {
		internal Galbenia.Windows.Controls.Label label1;
		internal Galbenia.Windows.Controls.TreeView tvList;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		protected override void InitializeAction() {
			this.label1 = this.GetControl<Galbenia.Windows.Controls.Label>("label1");
			this.tvList = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvList");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
			Galbenia.Windows.Controls.Button button3 = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
			Galbenia.Windows.Controls.Button button4 = this.GetControl<Galbenia.Windows.Controls.Button>("__button4");
			Galbenia.Windows.Controls.Button button5 = this.GetControl<Galbenia.Windows.Controls.Button>("__button5");
			SetUpBasicSelectAction action = (SetUpBasicSelectAction)this.Action;
			this.Loaded += action.DoFormLoaded;
			// Tree events go to two handlers: one invoked while each node renders, and one invoked
			// when the selected node changes.
			this.tvList.TreeNodeRendering += action.OnUserTreeNodeRendering;
			this.tvList.SelectionChanged += action.OnTvLeftChanged;
			// A row double-click is routed to the modify handler, and none of the five buttons is
			// wired to it.
			this.grid.RowDoubleClick += action.DoModifyClick;
			button1.Click += action.DoOtherVchtypeClick;
			button2.Click += action.DoAllVchtypeClick;
			button3.Click += action.DoClearClick;
			button4.Click += action.DoOkClick;
			button5.Click += action.DoCancelClick;
		}
	}
}
