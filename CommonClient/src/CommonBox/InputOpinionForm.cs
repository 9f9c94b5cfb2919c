/*
 * Binds a memo edit and two unnamed buttons of an opinion dialog to InputOpinionAction: the first
 * button calls DoOk and the second DoCancel, while form loading and closing run DoLoaded and
 * DoClosing.
 */
using System;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace CommonClient.CommonBox
{
    public class InputOpinionForm : Form
    {
        internal MemoEdit edtMemo;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			edtMemo = this.GetControl<MemoEdit>("edtMemo");
			var __button1 = this.GetControl<Button>("__button1");
			var __button2 = this.GetControl<Button>("__button2");
			var action = (InputOpinionAction)this.Action;
			this.Closing += action.DoClosing;
			this.Loaded += action.DoLoaded;
			__button1.Click += action.DoOk;
			__button2.Click += action.DoCancel;
		}
		
    }
}
