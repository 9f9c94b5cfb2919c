/*
 * Wires the form's three unnamed buttons to the action: the first exports the verifier file, the
 * second copies the web address and the third runs the offline validation.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.Dog.Proxy;

namespace CommonClient.Dog
{
	public class UpOffValidForm : Form
	{
		protected override void InitializeAction()
		{
			Button button1 = base.GetControl<Button>("__button1");
			Button button2 = base.GetControl<Button>("__button2");
			Button button3 = base.GetControl<Button>("__button3");
			UpOffValidAction action = (UpOffValidAction)Action;
			button1.Click += new EventHandler(action.btnOutputClick);
			button2.Click += new EventHandler(action.CopyUrlClick);
			button3.Click += new EventHandler(action.btnOffValidClick);
		}
	}
}
