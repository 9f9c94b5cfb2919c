/*
 * Drives a small dialog that asks for a positive cost price and reports it through OnInputed.
 * Initialize sets the label from the labelname page parameter and caps input at 100000000. The OK
 * handler validates the input, closes the form with DoOk, then calls OnInputed with the parsed
 * value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.CommonBox.Proxy;

namespace CommonClient.CommonBox
{
    /// <summary>
    ///  输入成本价(数量) 公共窗体
    /// </summary>
    public class InputNumBoxAction : PageAction<InputNumBoxForm, InputNumBoxServiceProxy>
    {
        /// <summary>
        /// 录入成本价成功完成
        /// </summary>
        /// <param name="costprice"></param>
        public delegate void InputNumBoxHandler(double costprice);
        /// <summary>
        /// Invoked only after DoOk, and only when a handler is attached.
        /// </summary>
        public InputNumBoxHandler OnInputed;

        public override void Initialize()
        {
            base.Initialize();
            Form.lbInput.Text = PageParams.GetValue<string>("labelname");
            Form.edtInput.MaxValue = 100000000;
        }

        private bool CheckData()
        {
            // The checks run in order: empty text, a magnitude at or below 0.0000001, then any
            // value at or below 0; e.g. -5 passes the second check but fails the third.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtInput.Text), "请输入成本单价。");
            UIUtils.CheckError(Math.Abs(AppUtils.ToDouble(Form.edtInput.Text)) <= 0.0000001, "成本单价不能为0。");
            UIUtils.CheckError(AppUtils.ToDouble(Form.edtInput.Text) <= 0, "请录入正确的成本价，成本价必须大于0。");
            
            return true;
        }

        internal void DobtnOKClick(object sender, EventArgs e)
        {
            if (!CheckData()) return;
            Form.DoOk();
            if (OnInputed != null) OnInputed(AppUtils.ToDouble(Form.edtInput.Text));
        }

        internal void DobtnCancelClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        public InputNumBoxAction(InputNumBoxForm form)
            : base(form)
        {
        }

        public InputNumBoxAction() 
        { 

        }

        protected override InputNumBoxForm CreateForm()
        {
            // The form layout is loaded from the gaml resource path rather than built in code.
            return GamlReader.LoadForm<InputNumBoxForm>("CommonBox/InputNumBox.gaml");
        }



    }
}
