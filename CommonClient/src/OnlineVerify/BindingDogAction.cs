/*
 * Binds a dog number and verification code through the service, and returns both in PageParams
 * once the service reports success. DobtnOkClick trims and checks the two inputs, then calls
 * BindingDog. On success it stores the values and closes with OK; otherwise it shows the service's
 * error message, or a default text. DoDogNoKeyPress filters keystrokes, and DobtnCloseClick closes
 * the form.
 */
namespace CommonClient.OnlineVerify
{
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonServer.OnlineVerify.Proxy;
    using System;

    /// <summary>
    /// 加密狗绑定窗体动作类。
    /// </summary>
    public class BindingDogAction : PageAction<BindingDogForm, BindingDogServiceProxy>
    {
        /// <summary>
        /// 使用指定的窗体实例初始化 <c>BindingDogAction</c> 的新实例。
        /// </summary>
        /// <param name="form">控制器对应的窗体实例。</param>
        public BindingDogAction(BindingDogForm form)
            : base(form)
        { }

        public BindingDogAction() { }
        #region 重载基类的方法

        /// <summary>
        /// 创建框架中相关需要控制的窗体类。
        /// </summary>
        /// <returns>返回 <see cref="BindingDogForm"/> 对象的实例。</returns>
        protected override BindingDogForm CreateForm()
        {
            return GamlReader.LoadForm<BindingDogForm>("OnlineVerify/BindingDog.gaml");
        }

        /// <summary>
        /// 初始化此窗体的动作。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Marks the key as handled whenever AppUtils.CheckExists does not match the typed
        /// character against the comma-separated list of the digits 0 to 9.
        /// </summary>
        internal void DoDogNoKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!AppUtils.CheckExists(e.Char.ToString(), "0,1,2,3,4,5,6,7,8,9"))
                e.Handled = true;
        }
        internal void DobtnOkClick(object sender, EventArgs e)
        {
            string strDogNo=this.Form.edtDogNo.Text.Trim();
            string strVerificaCode = this.Form.edtVerificaCode.Text.Trim();

            Galbenia.Windows.Common.UIUtils.CheckError(string.IsNullOrEmpty(strDogNo), "加密狗号不能为空。");
            // The length check uses the trimmed text, so exactly 12 characters are required once
            // surrounding spaces are dropped.
            Galbenia.Windows.Common.UIUtils.CheckError(strDogNo.Length != 12, "加密狗号不正确，请录入正确的加密狗号。");
            Galbenia.Windows.Common.UIUtils.CheckError(string.IsNullOrEmpty(strVerificaCode), "验证码不能为空。");

            // The result object is read for "bRet" to decide success and for "errMsg" to explain a
            // failure.
            IHashObject hoResult=this.Service.BindingDog( strDogNo, strVerificaCode);
            if (hoResult.GetValue<bool>("bRet"))
            {
                // Both trimmed values are stored before DoOk, so they are in PageParams when the
                // dialog ends with OK.
                this.PageParams["DogNo"] = strDogNo;
                this.PageParams["VerificaCode"] = strVerificaCode;
                this.Form.DoOk();
            }
            else
            {
                string strErrMsg = hoResult.GetValue<string>("errMsg");
                // A null or empty errMsg is replaced with a generic retry message, so the user
                // always sees some text.
                strErrMsg=string.IsNullOrEmpty(strErrMsg)?"绑定失败，请稍后重试。":strErrMsg;
                Galbenia.Windows.Common.MessageBox.Show(strErrMsg);
            }
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            // Uses Close rather than DoCancel, unlike the other dialogs here, and leaves
            // PageParams unchanged.
            this.Form.Close();
        }
        #endregion //事件处理
    }
}
