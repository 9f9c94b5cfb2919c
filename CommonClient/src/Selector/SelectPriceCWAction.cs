/*
 * Action that binds SelectPriceCWForm to its service proxy and builds the form from the
 * "Selector/SelectPriceCW.gaml" layout in CreateForm. Initialize only calls the base
 * implementation.
 */
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;

namespace CommonClient.Selector
{
	public class SelectPriceCWAction : PageAction<SelectPriceCWForm, CommonServer.Selector.Proxy.SelectPriceCWServiceProxy>
	{

		public override void Initialize()
		{
			base.Initialize();
		}

		public SelectPriceCWAction(SelectPriceCWForm form) :
			base(form)
		{
		}

		public SelectPriceCWAction()
		{
		}


		protected override SelectPriceCWForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<SelectPriceCWForm>("Selector/SelectPriceCW.gaml");
		}
	}
}
