/*
 * Shows a validation-failure message whose one button closes the dialog with an OK result. The
 * form wires that button to FailValidMessageAction, which loads the layout from
 * Dog/FailValidMessage.gaml and adds nothing to the base Initialize.
 */
using System;
using System.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonServer.CommonBox.Proxy;
using ClientCommonLibrary.Common;
using CommonServer.Dog.Proxy;

namespace CommonClient.Dog
{
	public class FailValidMessageForm : Form
	{
		#region 雺
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			// The button has only a generated name in the layout and is kept as a local just to
			// hook its Click.
			Button __button1 = GetControl<Button>("__button1");

			FailValidMessageAction __bindObject = (FailValidMessageAction)Action;
			__button1.Click += __bindObject.DoOkClick;
		}
		#endregion
	}
	
	public class FailValidMessageAction : PageAction<FailValidMessageForm, FailValidMessageServiceProxy>
	{
		#region 讷腁;
		public FailValidMessageAction(FailValidMessageForm form)
			: base(form)
		{
		}

		public FailValidMessageAction()
			: base()
		{
		}
		#endregion

		#region 钡腖膄
		protected override FailValidMessageForm CreateForm()
		{
			return GamlReader.LoadForm<FailValidMessageForm>("Dog/FailValidMessage.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();
		}
		#endregion
		#region 航厒綴聆杅
		internal void DoOkClick(object sender, System.EventArgs e)
		{
			Form.DoOk();
		}
		#endregion

	}
}
