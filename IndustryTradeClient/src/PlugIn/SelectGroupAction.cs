/*
 * Dialog action for the SelectGroup form. OK writes the grid's selected items into the selectValue
 * control and then calls DoOk. Cancel closes the form without writing a value.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
namespace IndustryTradeClient.PlugIn
{
	public class SelectGroupAction : PageAction<SelectGroupForm, IndustryTradeServer.PlugIn.Proxy.SelectGroupServiceProxy>
	{
		public SelectGroupAction() { }
		public SelectGroupAction(SelectGroupForm form) : base(form) { }

		protected override SelectGroupForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<SelectGroupForm>("PlugIn/SelectGroup.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		internal void OnOkClick(object sender, EventArgs e)
		{
			(Form.selectValue as EditControl).Value = Form.grid.SelectedItems;
			Form.DoOk();
		}
		internal void OnCelClick(object sender, EventArgs e)
		{
			Form.Close();
		}
	}
}
