/*
 * Lets the user switch the current operator. The OK handler sends the selected user, the typed
 * name, the password and a token snapshot from CheckToken to the service. Its asynchronous
 * callback then chooses between success, token setup and a failed attempt. The failure count in
 * operat lasts as long as the action, so after the third wrong password the form closes. Cancel
 * closes the form, help opens the matching topic, and CreateForm loads the layout from its gaml
 * file.
 */
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SystemInfo.Proxy;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// 表示 挂接界面与服务功能的 ChangeOP 动作页面。
    /// </summary>
    public class ChangeOPAction : PageAction<ChangeOPForm,ChangeOPServiceProxy> 
    {
        
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Counts failed password attempts for this action instance; it is never reset in this
        /// class, so it only grows while the action is alive.
        /// </summary>
        int operat = 0;
        #region 构造函数
        /// <summary>
        /// 使用指定的窗体初始化 ChangeOPAction 类的新实例。
        /// </summary>
        /// <param name="form">初始化参数。</param>
        public ChangeOPAction(ChangeOPForm form) : base(form) { }

        /// <summary>
        /// 初始化 ChangeOPAction 类的新实例。
        /// </summary>
        public ChangeOPAction() :base() { }
        #endregion
        /// <summary>
        /// Gathers the password-token state that is sent with the login request. On success,
        /// passcode is the token's serial number, hasinstallcontrol is true, and isken is true only
        /// when that serial is non-empty. If creating or reading the token throws, all three fall
        /// back to an empty serial and false, so the caller always gets the same three keys.
        /// </summary>
        public static IHashObject CheckToken()
        {
            HashObject passtuku = new HashObject();
            try
            {
                ClientCommonLibrary.Common.PassTokenInfo passCode = new ClientCommonLibrary.Common.PassTokenInfo();
                passtuku["passcode"] = passCode.PassSerialNo;
                passtuku["hasinstallcontrol"] = true;
                if (string.IsNullOrEmpty(passtuku.GetValue<string>("passcode")))
                    passtuku["isken"] = false;
                else
                    passtuku["isken"] = true;
                // Releases the token object after its serial has been copied into the hash; this
                // runs only on the path without an exception.
                passCode.DoDispose();
            }

            catch
            {
                passtuku["passcode"] = "";
                passtuku["hasinstallcontrol"] = false;
                passtuku["isken"] = false;
            }
            return passtuku;

        }


        #region Event

        internal void BtnOKClick(object sender, System.EventArgs e)
        {
            // Passes the user value and the trimmed user text separately, plus the untrimmed
            // password. The callback reads the result this way: zero or more means accepted, -100
            // triggers token control setup, and any other negative value is a wrong password.
            this.Service.CheckPasswordIsRight(this.Form.edtUsers.Value.ToString(),
                                              this.Form.edtUsers.Text.Trim(),
                                              this.Form.edtPassword.Text,
                                              CheckToken(), delegate(int result)
                                              {
                                                  if (result >= 0)
                                                  {//登录成功
                                                      // The pass level is fetched before the form closes,
                                                      // so the main form already has the new operator's
                                                      // level when it is told the user changed.
                                                      ClientCommonLibrary.Common.SysDef.PassLevel = this.Service.GetPassLevel();
                                                      this.Form.Close();
                                                      (PageManager.MainForm.Action as IMainForm).SetCurrUserIdChange(true);


                                                  }
                                                  else
                                                  {
                                                      // A -100 result does not raise operat, so it is not
                                                      // counted as a failed attempt.
                                                      if (result == -100) PassTokenInfoCommon.SetUpPassTokenInfoActiveX();
                                                      else
                                                      {
                                                          operat++;
                                                          // Example: a third wrong password makes operat 3, so
                                                          // the user sees the error, then the three-failures
                                                          // message, and the form closes once that second box
                                                          // is dismissed. The first two failures only show the
                                                          // error.
                                                          if (operat >= 3)
                                                              
                                                          MessageBox.Show("密码错误，登录失败。", delegate()
                                                          {
                                                              MessageBox.Show("您已经三次密码出错，不能更换操作员。",delegate()
                                                                {
                                                                    this.Form.Close();
                                                                    return;
                                                                });
                                                          });
                                                          else
                                                              MessageBox.Show("密码错误，登录失败。");   
                                                      }
                                                  }
                                              }
                );
        }

        internal void BtnCancelClick(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("文件/更换操作员", false);
        }
        #endregion
        protected override ChangeOPForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ChangeOPForm>
(@"SystemInfo/ChangeOP.gaml");
        }          
    }
}
