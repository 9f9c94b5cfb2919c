/*
 * Asks for a split row count. OK converts the number edit's value, rejects anything outside 2 to
 * 20, closes the form with DoOk and then hands the count to the OnInputed callback if one is set.
 * Cancel just closes the form.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonServer.CommonBox.Proxy;


namespace CommonClient.CommonBox
{
    public class InputSplitCountAction : PageAction<InputSplitCountForm, InputSplitCountServiceProxy>
    {
        public InputSplitCountAction(InputSplitCountForm form)
            : base(form)
        {
        }

        public InputSplitCountAction() 
            : base()
        {
        }

        protected override InputSplitCountForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<InputSplitCountForm>("CommonBox/InputSplitCount.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        #region handle
        internal void btnOKClick(object sender, EventArgs e)
        {
            int count = Convert.ToInt16(Form.edtCount.Value);
            // Both ends are inclusive: 2 and 20 pass, 1 and 21 fail.
            UIUtils.CheckError(count < 2 || count > 20, "行数只能输入2到20之间的整数。");

            Form.DoOk();
            // OnInputed runs after DoOk, so the caller gets the count once the form has been
            // accepted; with no subscriber the count is not passed anywhere.
            if (OnInputed != null) OnInputed(count);
        }

        internal void btnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion
        
        #region 公共方法
        public delegate void InputSplitCountHandler(int count);
        public InputSplitCountHandler OnInputed;
        #endregion
    }
}
