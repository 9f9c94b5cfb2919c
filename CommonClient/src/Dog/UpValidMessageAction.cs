/*
 * Backs the UpValidMessage dialog. Each of the three button handlers writes a result code to
 * PageParams under nOK and then calls Form.DoOk, so whoever opened the page learns which button
 * was pressed from that key. The codes are 0 for OK, -1 for close and -2 for the NotNet button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Dog.Proxy;
using Carpa.Common;

namespace CommonClient.Dog
{
    public class UpValidMessageAction : PageAction<UpValidMessageForm, UpValidMessageServiceProxy>
    {
        public UpValidMessageAction(UpValidMessageForm form)
            : base(form)
        {
        }

        public UpValidMessageAction()
        {
        }

        protected override UpValidMessageForm CreateForm()
        {
            return GamlReader.LoadForm<UpValidMessageForm>("Dog/UpValidMessage.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoNotNetClick(object sender, EventArgs e)
        {
            // The code is written before DoOk so it is already in PageParams when the form
            // completes.
            this.PageParams["nOK"] = -2;
            Form.DoOk();
        }

        internal void DoOkClick(object sender, EventArgs e)
        {
            this.PageParams["nOK"] = 0;
            Form.DoOk();
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            this.PageParams["nOK"] = -1;
            Form.DoOk();
        }
    }
}
