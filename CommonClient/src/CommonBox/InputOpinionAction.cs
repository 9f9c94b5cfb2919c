/*
 * Runs a dialog that collects a text opinion and hands it back. isOk starts false in Initialize
 * and only DoOk sets it true. On closing, DoClosing stores the text in PageParams under value and,
 * if a handler is set, passes isOk and the text to OnInputed.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonServer.CommonBox.Proxy;
using System.ComponentModel;

namespace CommonClient.CommonBox
{
    public class InputOpinionAction: PageAction<InputOpinionForm, InputOpinionServiceProxy>
    {
        public delegate void InputOpinionHandler(bool isOk, string message);

        public InputOpinionHandler OnInputed;

        private bool isOk;

        public override void Initialize()
        {
            base.Initialize();
            isOk = false;
        }

        internal void DoOk(object sender, EventArgs e)
        {
            isOk = true;
            Form.DoOk();
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            // Places the caret after the existing text when the dialog opens.
            Form.edtMemo.SelectionStart = Form.edtMemo.Text.Length;
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PageParams["value"] = Form.edtMemo.Text;
            // Closing by any path other than DoOk reports isOk as false.
            if (OnInputed != null)
                OnInputed.Invoke(isOk, Form.edtMemo.Text);
        }

        internal void DoCancel(object sender, EventArgs e)
        {
            isOk = false;
            Form.DoCancel();
        }

        #region Ɛ碆
        public InputOpinionAction(InputOpinionForm form)
            : base(form)
        {
        }

        public InputOpinionAction()
            : base()
        {
        }
        #endregion

        #region 鑽腖膄

        protected override InputOpinionForm CreateForm()
        {
            return GamlReader.LoadForm<InputOpinionForm>("CommonBox/InputOpinion.gaml");
        }
        #endregion

    }
}
