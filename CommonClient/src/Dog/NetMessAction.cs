/*
 * Handles the three choices on a small network message dialog: each handler stores a result code
 * in PageParams["nOk"] and then closes the form.
 */
using System;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

namespace CommonClient.Dog
{
    public class NetMessAction : PageAction<NetMessForm, CommonServer.Dog.Proxy.NetMessServiceProxy>
    {
        #region Construction

        public NetMessAction(NetMessForm form)
            : base(form)
        {
        }

        public NetMessAction() { }
        #endregion
        
        #region Overrides
        protected override NetMessForm CreateForm()
        {
            return GamlReader.LoadForm<NetMessForm>("Dog/NetMess.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Sets -1 as the default, so the result is defined before any button is clicked.
            PageParams["nOk"] = -1;
        }
        #endregion


        internal void DoOkClick(object sender, EventArgs e)
        {
            PageParams["nOk"] = 0;
            Form.DoOk();
        }

        internal void DoNotNetClick(object sender, EventArgs e)
        {
            // Clicking the message label gives -2, a code distinct from OK (0) and Close (-1).
            PageParams["nOk"] = -2;
            Form.DoOk();
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            PageParams["nOk"] = -1;
            Form.DoOk();
        }
    }
}
