/*
 * Binds the custom basic settings form's label, tree and grid to fields. It then routes the tree
 * and grid events, plus five buttons' clicks, to the form's action cast to SetCustomBasicAction.
 * The fields must be filled before the wiring, because tvList and grid are dereferenced to
 * subscribe.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class SetCustomBasicForm : Galbenia.Windows.Controls.Form {
		internal Galbenia.Windows.Controls.Label label1;
		internal Galbenia.Windows.Controls.TreeView tvList;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		protected override void InitializeAction() {
			this.label1 = this.GetControl<Galbenia.Windows.Controls.Label>("label1");
			this.tvList = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvList");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// The five buttons are kept only as locals fetched by their double-underscore names,
			// since they are needed just to attach click handlers.
			Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
			Galbenia.Windows.Controls.Button button3 = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
			Galbenia.Windows.Controls.Button button4 = this.GetControl<Galbenia.Windows.Controls.Button>("__button4");
			Galbenia.Windows.Controls.Button button5 = this.GetControl<Galbenia.Windows.Controls.Button>("__button5");
			// This is a direct cast, so an action of any other type throws InvalidCastException
			// here, before any handler is attached.
			SetCustomBasicAction action = (SetCustomBasicAction)this.Action;
			this.Loaded += action.DoFormLoaded;
			this.tvList.TreeNodeRendering += action.OnUserTreeNodeRendering;
			this.tvList.SelectionChanged += action.OnTvLeftChanged;
			this.grid.RowDoubleClick += action.DoModifyClick;
			button1.Click += action.DoOtherVchtypeClick;
			button2.Click += action.DoAllVchtypeClick;
			button3.Click += action.DoClearClick;
			button4.Click += action.DoOkClick;
			button5.Click += action.DoCancelClick;
		}
	}
}
