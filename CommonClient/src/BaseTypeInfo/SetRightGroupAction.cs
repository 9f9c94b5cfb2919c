/*
 * Pairs SetRightGroupForm, loaded from its markup file by CreateForm, with a right-group service
 * proxy. Callers use SetBaseRight to pass a mode and a type id to the service, and the result
 * comes back through the supplied success callback.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
    public class SetRightGroupAction : PageAction<SetRightGroupForm, SetRightGroupServiceProxy>
	{
		public SetRightGroupAction(SetRightGroupForm form) : base(form)
		{
		}

		public SetRightGroupAction()
		{
		}

		protected override SetRightGroupForm CreateForm()
		{
			return GamlReader.LoadForm<SetRightGroupForm>("BaseTypeInfo/SetRightGroup.gaml");
		}

        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// The call does not return the result itself; onSuccess is handed to the proxy, which
        /// reports through it.
        /// </summary>
        public void SetBaseRight(String cMode, string typeId, WebServiceSucceedEventHandler onSuccess)
        {
            this.Service.SetBaseRight(cMode, typeId, onSuccess);
        }
    }
}
