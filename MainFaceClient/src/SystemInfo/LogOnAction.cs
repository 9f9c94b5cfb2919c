/*
 * Runs the logon page. Initialize lays out the form for one of two modes: a full-page first logon,
 * or an 800x600 re-logon dialog when the ReOpen page parameter is set. It then fills the operator
 * and account-set fields, either from cookies or, for an automatic client run, from page
 * parameters. A logon starts from a button, Enter, or a push message sent after a phone scans the
 * form's QR code. Every entry point goes through ExecuteLogOn or straight to DoLogon. DoLogon
 * resolves the database and account-set names and picks a licensing path: GM, online verification,
 * or lock or trial. InternalDoLogOn then checks credentials, database upgrades and the pass token,
 * and calls CheckLogOn before NavigateMainForm opens the main system. The _isLogon flag is shared
 * by all these steps and keeps a second logon from starting while one is still in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;

using Carpa;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using CommonClient;
using CommonClient.Dog;
using CommonClient.SystemAccount;
using IndustryTradeClient.SystemInfo;
using ClientCommonLibrary.Common;
using MainFaceServer.SystemInfo.Proxy;
using CommonServer.Selector.Proxy;

using CommonClient.Selector;
using CommonClient.OnlineVerify;
using CommonClient.Common;
using System.Data;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls.ToolTips;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using ToolTipService = Grasp.IndustryTrade.Controls.ToolTips.ToolTipService;

namespace MainFaceClient.SystemInfo
{
    public class LogOnAction : PageAction<LogOnForm, LogOnServiceProxy>
    {
        #region 常量
        /// <summary>
        /// Characters refused in operator names, given as a comma-separated list to
        /// CommonFunc.CheckSpecialChar. They are checked per keystroke in DoedtUserKeyPress and
        /// again on the whole text in ExecuteLogOn, where the same string is shown in the error
        /// message.
        /// </summary>
        private const string cUserNameSpecial = @"(,%,),&,`,;,',""";
        /// <summary>
        /// Characters refused in account-set names. They are checked per keystroke in
        /// DoedtAccountKeyPress and on the whole text in ExecuteLogOn.
        /// </summary>
        private const string cAccountNameSpecial = @"+,-,*,/,.,[,],\,',"",?,<,>,|";
        #endregion

        #region 变量
        /// <summary>
        /// Set from the ReOpen page parameter. When true, the form is a fixed 800x600 dialog with
        /// Login and Close buttons, menus are cleared after a successful logon, MDI forms are
        /// closed, and three failed attempts cancel the dialog instead of closing the application.
        /// </summary>
        bool reOpen = false;
        /// <summary>
        /// Automatic-logon mode read from IsClientRun. It is sent once to the server in the token,
        /// then cleared. It is also dropped when the typed account or user differs from the page
        /// parameters, when a lock is found, and when a database update is cancelled.
        /// </summary>
        bool isClientRun = false;
        /// <summary>
        /// A new GUID in "N" format, 32 hex digits with no hyphens, created per form instance. It
        /// is embedded as createtime in the QR data. DoPhoneMessageLogon acts only on messages that
        /// echo this exact value, so a scan of another form's code is ignored.
        /// </summary>
        string formCreateTime = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Static, so it is shared by all instances. Initialize sets it to false each time it runs.
        /// </summary>
        public static bool isCtrlN = true;
        /// <summary>
        /// Re-entry guard: DoLogon returns at once while this is true. Every path that ends a logon
        /// attempt sets it back to false, including failed checks, cancelled prompts, a closed
        /// update form, an error callback and finished navigation.
        /// </summary>
        bool _isLogon = false;
        ArrayList arrayDBName = new ArrayList();
        /// <summary>
        /// Passed to DogRegister.BeginRegister. It becomes true after the first successful
        /// lock-registration callback, so later attempts by this instance pass true.
        /// </summary>
        bool IsContinue = false;
        #endregion

        #region 构造函数
        public LogOnAction(LogOnForm form)
            : base(form)
        {
        }

        public LogOnAction()
        {
        }

        #endregion

        #region 重写

        protected override LogOnForm CreateForm()
        {
            // The layout comes from the GAML file. The controls named Form.xxx throughout this
            // class are defined there.
            return GamlReader.LoadForm<LogOnForm>("SystemInfo/LogOn.gaml");
        }
        public static bool Test=false;
        private static Action x;
        /// <summary>
        /// Order matters here. The temporary parameters must be copied into PageParams before
        /// IsClientRun and ReOpen are read, and the layout must be set before IniData fills the
        /// fields, because IniData may start an automatic logon immediately.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            VersionSystem.OnlineVerify = AppUtils.ToBoolean(ServerContext["OnlineVerify"]);

            // Copies values staged by the opening page in SysDef.TempParams, such as IsClientRun,
            // ReOpen, LogonDate, UserName, UserPass and InitialCatalog, into PageParams. An
            // existing key is overwritten. NavigateMainForm clears TempParams on its non-Carpa
            // path.
            foreach (string req in SysDef.TempParams.Keys)
            {
                PageParams[req] = SysDef.TempParams[req];
            }

            // Builds the QR payload now, using formCreateTime and whatever client ID the push
            // delegate holds at this point.
            SetQRCode();

            isClientRun = this.PageParams.GetValue<bool>("IsClientRun");
            isCtrlN = false;

            Form.ShowCloseButton = false;
            // Limits the logon date to the range 2000-01-01 through 2099-12-31.
            Form.edtLoginDate.MinValue = new DateTime(2000, 1, 1);
            Form.edtLoginDate.MaxValue = new DateTime(2099, 12, 31);

            reOpen = this.PageParams.GetValue<bool>("ReOpen");
            // Re-logon uses the plain Login and Close buttons, and first logon uses the image
            // button. ExecuteLogOn always tests btnLoginImage.IsEnabled, even when that button is
            // hidden, so its enabled state is copied to btnLogin wherever it changes.
            Form.btnLogin.IsVisible = reOpen;
            Form.btnClose.IsVisible = reOpen;

            Form.btnLoginImage.IsVisible = !reOpen;

            // Dialog mode uses a fixed 800x600 size for the form, grid and background. The spacer
            // is shrunk by 53 pixels and made visible.
            if (reOpen)
            {
                Form.Width = 800;
                Form.Height = 600;

                Form.gridBlock.Width = 800;
                Form.gridBlock.Height = 600;
                Form.gridBlock.Render();
                Form.Title = "用户登录";

                Form.backImage.Width = Form.Width;
                Form.backImage.Height = Form.Height;

                Form.bHSpacer.Width = Form.bHSpacer.Width - 53;
                Form.bHSpacer.IsVisible = true;
            }
            else
            {
                // Full-page mode sizes the grid and background to the browser host's current
                // content area and uses the version string as the title.
                Form.Title = AppUtils.GetVersionString(true);
                Form.gridBlock.Width = System.Windows.Application.Current.Host.Content.ActualWidth;
                Form.gridBlock.Height = System.Windows.Application.Current.Host.Content.ActualHeight;
                Form.gridBlock.Render();

                Form.backImage.Width = System.Windows.Application.Current.Host.Content.ActualWidth;
                Form.backImage.Height = System.Windows.Application.Current.Host.Content.ActualHeight;
            }

            #region load image

            // If no custom LogonBackImage.jpg exists, the system background is loaded with an
            // absolute URL. Otherwise the background keeps the URL set in the layout.
            if (!Service.CheckCustomImageExists("LogonBackImage.jpg"))
            {
                Form.backImage.UrlKind = UrlKind.Absolute;
                Form.backImage.Url = CommonFunc.GetSYSImageName("LogonBackImage.JPG", true);
            }

            // A custom LoginBox.png replaces the system login box image when the server reports
            // one exists.
            if (Service.CheckCustomImageExists("LoginBox.png"))
            {
                Form.logonBlock.UrlKind = UrlKind.Default;
                Form.logonBlock.BackImage = CommonFunc.GetCustomImageName("LoginBox.png");
            }
            else
                Form.logonBlock.BackImage = CommonFunc.GetSYSImageName("LogonBlockImg.png", CommonFunc.IsCMSQ());

            Form.imgQrCode.Url = CommonFunc.GetSYSImageName("二维码.png", true);
            Form.btnLoginImage.Image = CommonFunc.GetSYSImageName("登录11.png", true);
            Form.btnLoginImage.HoverImage = CommonFunc.GetSYSImageName("登录22.png", true);

            #endregion

            Form.edtLoginDate.Text = DateTime.Now < Form.edtLoginDate.MinValue ? Convert.ToDateTime(Form.edtLoginDate.MinValue).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");
            Form.edtLoginDate.Text = DateTime.Now > Form.edtLoginDate.MaxValue ? Convert.ToDateTime(Form.edtLoginDate.MaxValue).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");


            // Pressing Enter in the date box starts a logon the same way the login button does.
            Form.edtLoginDate.KeyDown += new EventHandler<KeyEventArgs>(edtLoginDateKeyDown);


            // When the server asks for system-account progress, the modal update action runs
            // first, and IniData runs only from the Closed handler of that action's form.
            // Otherwise fields are filled right away.
            if (Service.ShowSysAccProgress())
            {
                UpdateSystemAccountAction action = new UpdateSystemAccountAction();
                action.ExecuteModal();
                action.Form.Closed += (s, e) =>
                {
                    IniData();
                };
            }
            else
            {
                IniData();
            }

            //之前绑定微信公众号的服务端别名和Online 上的serverid一致， 但目前来看已经不一定[微信绑定项目]
            if (string.IsNullOrEmpty(ServerContext["serverid"].ToString()))
            {
                // The QR data carries serverid, so without one the QR button and label are hidden.
                Form.btnQRcode.IsVisible = false;
                Form.lblQRCode.IsVisible = false;
            }

            //如果存在微信绑定项目  init  PushsService
            CommonClient.Common.PushServiceClientDelegate.CreateClient(ServerContext["servicePath"].ToString(), true);
            // The handler is removed again in DoClosed. Without that, a phone message could reach
            // a closed form.
            CommonClient.Common.PushServiceClientDelegate.PhoneMessage += new CommonClient.Common.OnPhoneMessage(DoPhoneMessageLogon);
        }

        #region 响应微信扫描二维登录过程

        /// <summary>
        /// Handles push messages from the phone app. A message is acted on only when it is a
        /// "logon" message with this form's createtime and a non-empty dbname and _typeid. It then
        /// closes the QR viewer and any tooltip and logs on without a password check. For example,
        /// {"functype":"logon","dbname":"db1","_typeid":"00001","createtime":formCreateTime,"clientid":"c"}
        /// leads to DoLogon("db1", "", "00001", "", false, true, "c"), and DoLogon then looks up
        /// the account name for db1.
        /// </summary>
        void DoPhoneMessageLogon(string message)
        {
            JObject currentMessage = JsonConvert.DeserializeObject(message) as JObject;

            string funcType = currentMessage["functype"].ToString();
            if (funcType != "logon")
                return;
            string dbname = currentMessage["dbname"].ToString();
            string typeid = currentMessage["_typeid"].ToString();

            string createTime = currentMessage["createtime"].ToString();
            string clientID =currentMessage["clientid"].ToString();

            //判断当前 dbname，ptypeid, createtime 是否能和本单据匹配 
            if (createTime != formCreateTime || string.IsNullOrEmpty(dbname) || string.IsNullOrEmpty(typeid))
                return;
            //before login 
            if (QRCodeViewAction.QRCodeViewer != null)//允许存在二维码查看界面 通过登录界面
                QRCodeViewAction.QRCodeViewer.Form.Close();
            ToolTipService.CloseCurrentToolTip(false);

            DoLogon(dbname, "", typeid, "", false, true, clientID);
        }

        #endregion

        /// <summary>
        /// Second stage of a logon, called after DoLogon has settled the licensing. With checkPass
        /// set, which is the typed path, it validates the inputs and verifies the user and
        /// password. It then lets the server demand a database update, builds the pass-token info
        /// and calls CheckLogOn asynchronously. The result callback either moves on to the main
        /// form or handles the failure. Each early exit resets _isLogon.
        /// </summary>
        private void InternalDoLogOn(string dbName, string accountName, string etypeidOrName, string password, bool checkPass, bool ACheckPhoneId = false, string AClientId = "")
        {
            try
            {
                if (checkPass)
                {
                    Form.edtUser.Focus();
                    // Shows the hover image on the login button while the attempt runs.
                    if (Form.btnLoginImage.IsVisible)
                        Form.btnLoginImage.Image = CommonFunc.GetSYSImageName("登录22.png", true);

                    if (string.IsNullOrEmpty(accountName))
                    {
                        // The guard is released before CheckError, so it is already false if the
                        // check stops the attempt.
                        _isLogon = false;
                        UIUtils.CheckError(true, "请先选择一个账套。");
                    }

                    CheckIsClientRun();

                    if (string.IsNullOrEmpty(Form.edtLoginDate.Text.Trim()))
                    {
                        _isLogon = false;
                        UIUtils.CheckError(true, "请选择登录日期。");
                    }

                    try
                    {
                        // A false result ends the attempt without contacting CheckLogOn. Clearing
                        // the account text means the user must choose an account set again.
                        if (!Service.CheckUserAndPass(dbName, etypeidOrName, password))
                        {
                            _isLogon = false;
                            Form.edtAccount.Text = "";
                            return;
                        }
                    }
                    catch
                    {
                        // The account is cleared on an error too, and the exception is rethrown to
                        // the outer catch, which releases the guard.
                        Form.edtAccount.Text = "";
                        throw;
                    }
                }

                // An update check runs before every logon. If an update is needed, control passes
                // to UpdateDataBase and this call returns. The logon resumes only from the update
                // form's Ok handler, which re-enters this method and so checks for updates again.
                IHashObject hoCheckUpdateResult = Service.CheckUpdate(dbName);
                if (hoCheckUpdateResult.GetValue<bool>("needUpdate"))
                {
                    int updateFlag = hoCheckUpdateResult.GetValue<int>("UpdateTag");
                    // For update tag 6 the user is first asked whether to upgrade the account set
                    // for the current application. Answering No releases the guard. Any other tag
                    // goes straight to the update form.
                    if (updateFlag == 6)
                    {
                        string strMessage = string.Format("你当前连接的不是{0}的账套，是否将该账套升级为{0}的账套？",
                                                         VersionSystem.AppName);

                        MessageCommonBox.ConfirmYesNo(strMessage, result => {
                            if (result)
                                UpdateDataBase(updateFlag, dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId);
                            else
                                _isLogon = false;
                        });
                    }
                    else
                        UpdateDataBase(updateFlag, dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId);

                    return;
                }

                // The token describes the local pass-token control. isClientRun is sent once and
                // then cleared, so a retry after a failure is not reported as an automatic run.
                IHashObject hoToken = CheckToken();
                hoToken["isClientRun"] = isClientRun;
                isClientRun = false;

                //软硬件检测
                string serverMac = "";
                string clientMac = "";
                string status = "";
                // If the proxy reports an error, the guard is released and the exception is
                // rethrown.
                Service.FailedCallback += ex =>
                {
                    _isLogon = false;
                    throw ex;
                };

                // The date is formatted with DateUtils.DateToStr. The server MAC, client MAC and
                // status values are sent as empty strings.
                Service.CheckLogOn(dbName, accountName, etypeidOrName, password, DateUtils.DateToStr(Form.edtLoginDate.Date),
                    serverMac, clientMac, status, hoToken, checkPass, ACheckPhoneId, AClientId, result =>
                    {
                        // A retCode of zero or more is success. -100 opens the pass-token setup.
                        // Any other negative value counts as a wrong operator or password.
                        int retCode = AppUtils.ToInt32(result["retCode"]);
                        if (retCode >= 0)
                        {
                            // The pass level is fetched and every selector's remembered parent
                            // node is cleared before the main form opens, so selectors do not
                            // start in a tree position left over from the previous account set.
                            SysDef.PassLevel = Service.GetPassLevel();

                            // 清除数据
                            ClearAllLastParentId();

                            //保存数据
                            Service.IsFirstLogon(isfirstLogOn =>
                            {
                                if (isfirstLogOn)
                                {
                                    IniConfigAction iniConfigAction = new IniConfigAction();
                                    iniConfigAction.ExecuteModal();
                                    iniConfigAction.IniConfigOk += () =>
                                    {
                                        NavigateMainForm();
                                        _isLogon = false;
                                    };
                                }
                                else
                                {
                                    NavigateMainForm();
                                    _isLogon = false;
                                }

                                CookiesUtils.SetCookie("EFullName", HttpUtility.UrlEncode(result.GetValue<string>("OperatorName")),
                                    30);
                            });
                        }
                        else
                        {
                            if (retCode == -100)
                            {
                                // passtoken需要修改时
                                PassTokenInfoCommon.SetUpPassTokenInfoActiveX(() => {
                                    _isLogon = false;
                                });
                            }
                            else
                            {
                                // The count goes up only after the user dismisses the message. On
                                // the third failure (errorCount reaches 3), a re-logon dialog is
                                // cancelled and a first logon closes the application. errorCount
                                // belongs to this action instance.
                                string errMsg = "操作员或密码录入错误，请重新录入。";
                                MessageBox.Show(errMsg, () =>
                                {
                                    errorCount++;
                                    if (errorCount >= 3)
                                    {
                                        if (reOpen)
                                            Form.DoCancel();//不再允许重新登录
                                        else
                                        {
                                            AppUtils.LogonCloseApplication();
                                        }
                                    }
                                    _isLogon = false;
                                });
                            }
                        }

                    });
            }
            catch
            {
                _isLogon = false;
                throw;
            }
        }
        #endregion

        #region
        /// <summary>
        /// Called once the optional account-update step has finished. It deletes the system admin
        /// user on the server first. It then either fills fields from page parameters and logs on
        /// automatically, or restores the last operator and account set from cookies. If there is
        /// no EFullName cookie, it only sets the login buttons' enabled state.
        /// </summary>
        public void IniData()
        {
            Service.DeleteSysAdminUser();

            if (isClientRun)
                LoadClientAccountData();
            else
            {
                if (CookiesUtils.Exists("EFullName", ""))
                {
                    LoadCookiesUser();
                    Form.edtPassword.Text = "";
                    LoadAccount();
                }
                else
                {
                    Form.btnLoginImage.IsEnabled = !string.IsNullOrEmpty(Form.edtAccount.Text.Trim())
                        && !string.IsNullOrEmpty(Form.edtUser.Text.Trim());
                    Form.btnLogin.IsEnabled = Form.btnLoginImage.IsEnabled;
                }
            }
        }

        private void LoadCookiesUser()
        {
            // The cookie is URL-encoded by WriteCookies and in the CheckLogOn callback, so it is
            // decoded here. A blank result falls back to the built-in default operator name on the
            // next line.
            Form.edtUser.Text = HttpUtility.UrlDecode(CookiesUtils.GetCookie("EFullName"));

            if (string.IsNullOrEmpty(Form.edtUser.Text.Trim()))
                Form.edtUser.Text = "会计主管";
        }

        /// <summary>
        /// Asks the server which account sets the current user and password can open and binds them
        /// to the combo, with dbname as the value and accountname as the text. With loadCookies
        /// set, it then selects the account set stored in the cookie. An empty user clears the
        /// list. The login buttons are enabled only when both the account and user texts are
        /// non-blank.
        /// </summary>
        private void LoadAccount(bool loadCookies = true)
        {
            if (!string.IsNullOrEmpty(Form.edtUser.Text.Trim()))
            {
                IList newList = Service.LoadAccountByUser(Form.edtUser.Text.Trim(), Form.edtPassword.Text);
                Form.edtAccount.DataValueField = "dbname";
                Form.edtAccount.DataTextField = "accountname";
                Form.edtAccount.DataSource = newList;

                if (loadCookies)
                    LoadCookiesAccount();
            }
            else
                Form.edtAccount.DataSource = null;

            Form.btnLoginImage.IsEnabled = !string.IsNullOrEmpty(Form.edtAccount.Text.Trim()) && !string.IsNullOrEmpty(Form.edtUser.Text.Trim());
            Form.btnLogin.IsEnabled = Form.btnLoginImage.IsEnabled;
        }

        /// <summary>
        /// Automatic client run. It fills date, user and password from page parameters and loads
        /// account sets without cookie selection, so the InitialCatalog account set set on the next
        /// step is not overridden. It then calls ExecuteLogOn, which does nothing if the buttons
        /// ended up disabled.
        /// </summary>
        private void LoadClientAccountData()
        {
            Form.edtLoginDate.Text = PageParams.GetValue<string>("LogonDate");
            Form.edtUser.Text = PageParams.GetValue<string>("UserName");
            Form.edtPassword.Value = PageParams.GetValue<string>("UserPass");
            LoadAccount(false);
            Form.edtAccount.Text = PageParams.GetValue<string>("InitialCatalog");

            Form.btnLoginImage.IsEnabled = !string.IsNullOrEmpty(Form.edtAccount.Text.Trim()) && !string.IsNullOrEmpty(Form.edtUser.Text.Trim());
            Form.btnLogin.IsEnabled = Form.btnLoginImage.IsEnabled;

            ExecuteLogOn();

        }
        #endregion

        # region Form事件

        internal void edtLoginDateKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ExecuteLogOn();
            }
        }

        /// <summary>
        /// If focus is still in the user or password box, the account list is reloaded from those
        /// values before logging on. That reload also reselects the cookie account.
        /// </summary>
        internal void DoLoginClick(object sender, EventArgs e)
        {
            if (Form.FocusedControl == Form.edtUser || Form.FocusedControl == Form.edtPassword)
                LoadAccount();

            ExecuteLogOn();

        }

        /// <summary>
        /// Checks the typed inputs and starts a password-checked logon. An empty dbName is passed,
        /// so DoLogon looks up the database from the chosen account-set name.
        /// </summary>
        private void ExecuteLogOn()
        {
            #region MyRegion

            // A disabled button means the account or user is blank. In that case Enter and
            // automatic runs are ignored silently.
            if (!Form.btnLoginImage.IsEnabled)
                return;

            Form.edtLoginDate.RefreshText();

            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtUser.Text.Trim()), "请先录入操作员。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAccount.Text.Trim()), "请先选择一个账套。");
            // Account-set names longer than 100 characters after trimming are refused.
            UIUtils.CheckError(Form.edtAccount.Text.Trim().Length > 100, "账套名称太长。");
            // 这里检查特殊字符是因为传到AD有些特殊字符会报错
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(cUserNameSpecial, Form.edtUser.Text), string.Format("用户名称不能包含以下特殊字符:\n  {0} ", cUserNameSpecial));
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(cAccountNameSpecial, Form.edtAccount.Text), string.Format("账套名称不能包含以下特殊字符:\n  {0}", cAccountNameSpecial));


            DoLogon("", Form.edtAccount.Text.Trim(), Form.edtUser.Text.Trim(), Form.edtPassword.Value.ToString(), true);
            #endregion
        }

        /// <summary>
        /// 强制安装组件
        /// </summary>
        private void SetUpActiveX()
        {
            // Only when the Carpa browser host is not running: it clears automatic-run mode and,
            // once the user confirms, opens the component installer in the current window.
            if (!CarpaBrowser.IsRunning)
            {
                isClientRun = false;

                MessageBox.ConfirmOk(@"当前系统未安装必须的用户组件或组件版本不对，必须安装组件才能登录，是否现在进行安装？安装组件时请关闭IE窗口。", () =>
                {
                    string exeFilePath = BrowserUtils.ConvertUrl("~/setup/任我行用户组件.exe");
                    BrowserUtils.Navigate(exeFilePath, "_self", String.Empty);
                });
            }
        }
        /// <summary>
        /// Counts wrong-credential results for this action. It is checked against 3 in
        /// InternalDoLogOn.
        /// </summary>
        private int errorCount = 0;
        /// <summary>
        /// First stage of every logon. It sets the re-entry guard and fills in whichever of
        /// database name or account-set name is missing. It then chooses a licensing path before
        /// calling InternalDoLogOn. GM builds are never in trial mode. Online verification asks the
        /// server for registration status. Otherwise a hardware lock decides between registered and
        /// trial mode.
        /// </summary>
        private void DoLogon(string dbName, string accountName, string etypeidOrName, string password, bool checkPass, bool ACheckPhoneId = false, string AClientId = "")
        {
            if (_isLogon)
                return;

            _isLogon = true;
            try
            {
                // The typed path has only the account-set name and the phone path has only the
                // database name, so the missing one is resolved here.
                if (string.IsNullOrEmpty(dbName))
                    dbName = Service.GetDBNameFromAccountName(accountName);
                else if (string.IsNullOrEmpty(accountName))
                    accountName = Service.GetAccountNameFromDbName(dbName);

                if (CommonFunc.IsGM())
                {
                    SysDef.IsTrial = false;
                    InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId);
                }
                else if (VersionSystem.OnlineVerify)
                {
                    // Callback results: a trial registration opens the online registration dialog.
                    // An expired registration shows a notice and logs on after it is dismissed. A
                    // positive expiredday, such as 5, warns "5 days left" and then logs on. Zero
                    // or no value logs on directly.
                    Service.GetSoftwareExpired(dbName, result =>
                    {
                        if (result.GetValue<bool>("istrial"))
                        {
                            OnlineRegAction action = new OnlineRegAction();
                            action.ExecuteModal();
                        }
                        else if (result.GetValue<bool>("expired"))
                        {
                            MessageBox.Show("您的注册信息已过期，请及时续费。", () => { InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId); });
                        }
                        else
                        {
                            var expiredday = result.GetValue<int>("expiredday", 0);
                            if (expiredday > 0)
                            {
                                string message = string.Format("您的注册信息还有{0}天将过期，请及时续费。", expiredday);
                                MessageBox.Show(message, () => { InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId); });
                            }
                            else
                                InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId);
                        }
                    });
                }
                else
                {
                    //增加加密锁
                    DogRegister dr = new DogRegister();
                    // With a lock present, the logon runs from BeginRegister's success callback
                    // and the guard is released by its failure callback. The method returns here
                    // so the trial path below is skipped. Without a lock, the logon runs in trial
                    // mode.
                    if (dr.FindDog())
                    {
                        SysDef.IsTrial = false;
                        isClientRun = false;
                        dr.BeginRegister(IsContinue, () => { InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId); IsContinue = true; }, () => { _isLogon = false; });
                        return;
                    }
                    else
                    {
                        SysDef.IsTrial = true;
                        InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId);
                    }
                };
            }
            catch
            {
                _isLogon = false;
                throw;
            }
        }

        /// <summary>
        /// 检测是否客户端自动登录
        /// </summary>
        private void CheckIsClientRun()
        {
            if (isClientRun)
            {
                if (Form.edtAccount.Text != PageParams.GetValue<string>("InitialCatalog")
                    || Form.edtUser.Text != PageParams.GetValue<string>("UserName"))
                    isClientRun = false;
            }
        }

        /// <summary>
        /// Opens the system-update form modally with the update tag as "info" and the database name
        /// under the key "accountName". Ok retries InternalDoLogOn with the same arguments, Cancel
        /// drops automatic-run mode, and Closed releases the logon guard.
        /// </summary>
        private void UpdateDataBase(int updateFlag, string dbName, string accountName, string etypeidOrName,
            string password, bool checkPass, bool ACheckPhoneId = false, string AClientId = "")
        {
            IHashObject ho = new HashObject();
            ho["info"] = updateFlag.ToString();
            ho["accountName"] = dbName;

            Form form = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/UpdateSystem.gaml",
                "IndustryTrade"), ho);
            form.Ok += (s, e) => { InternalDoLogOn(dbName, accountName, etypeidOrName, password, checkPass, ACheckPhoneId, AClientId); };
            form.Cancel += (s, e) => { isClientRun = false; };
            form.Closed += (o, e) => { _isLogon = false; };
        }

        /// <summary>
        /// 检测客户端Token信息
        /// </summary>
        /// <returns></returns>
        public static IHashObject CheckToken()
        {
            // Builds the token hash sent to CheckLogOn. It holds passcode, the serial from the
            // pass-token control; hasinstallcontrol, which is true when the control object exists;
            // and isken, which is true only when the serial is non-empty. When the control object
            // is missing, or any step inside the try throws, all three fall back to empty or
            // false.
            HashObject ho = new HashObject();
            try
            {
                PassTokenInfo act = new PassTokenInfo();
                if (act != null && act.Obj != null)
                {
                    ho["passcode"] = act.PassSerialNo;
                    ho["hasinstallcontrol"] = true;
                    if (string.IsNullOrEmpty(ho.GetValue<string>("passcode")))
                        ho["isken"] = false;
                    else
                        ho["isken"] = true;

                    act.DoDispose();
                }
                else
                {
                    ho["passcode"] = "";
                    ho["hasinstallcontrol"] = false;
                    ho["isken"] = false;
                }
            }
            catch
            {
                ho["passcode"] = "";
                ho["hasinstallcontrol"] = false;
                ho["isken"] = false;
            }
            return ho;
        }

        /// <summary>
        /// Each selector type is a distinct closed generic type of BaseSelectorAction, and each
        /// closed type has its own static LastParentId. So every one must be cleared separately. A
        /// selector type missing from this list keeps its old value after an account switch.
        /// </summary>
        private void ClearAllLastParentId()
        {
            ClearLastParentId(BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<GPSelectorForm, GPSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<JSelectorForm, JSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<MSelectorForm, MSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<OSelectorForm, OSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<OTypeSelectorForm, OTypeSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<QSelectorForm, QSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<RSelectorForm, RSelectorServiceProxy>.LastParentId);
            ClearLastParentId(BaseSelectorAction<WSelectorForm, WSelectorServiceProxy>.LastParentId);
        }

        private void ClearLastParentId(HashObject lastParentId)
        {
            lastParentId.Clear();
        }
        #endregion

        #region 升级

        /// <summary>
        /// Selects the combo item whose text equals the decoded Account cookie. If none matches,
        /// the first item is selected. With an empty list the selection is left unchanged.
        /// </summary>
        void LoadCookiesAccount()
        {
            bool isFindCookies = false;

            string cookies = HttpUtility.UrlDecode(CookiesUtils.GetCookie("Account"));
            for (int i = 0; i < Form.edtAccount.Items.Count; i++)
            {
                if (Form.edtAccount.Items[i].Text == cookies)
                {
                    Form.edtAccount.SelectedIndex = i;
                    isFindCookies = true;
                    break;
                }
            }

            if (!isFindCookies && Form.edtAccount.ItemCount > 0)
                Form.edtAccount.SelectedIndex = 0;

        }

        void WriteCookies()
        {
            // Both cookies are URL-encoded and read back with UrlDecode in LoadCookiesAccount and
            // LoadCookiesUser.
            CookiesUtils.SetCookie("Account", HttpUtility.UrlEncode(Form.edtAccount.Text), 30);
            CookiesUtils.SetCookie("EFullName", HttpUtility.UrlEncode(Form.edtUser.Text.ToString()), 30);
        }

        /// <summary>
        /// Finishes a successful logon. It closes this form, saves the account and user cookies,
        /// and in re-logon mode clears the menus. Inside the Carpa browser it refreshes an existing
        /// main form or shows the desktop.
        /// </summary>
        private void NavigateMainForm()
        {
            Form.Close();
            WriteCookies();

            if (reOpen)
                MenuFunc.ClearMenu();

            if (BrowserUtils.IsRunningInCarpaBrowser)
            {
                if (PageManager.MainForm != null && PageManager.MainForm.Action is IMainForm)
                {
                    Form.Close();
                    (PageManager.MainForm.Action as IMainForm).RefreshAllData();
                }
                else
                    BootLoaderApplication.ShowDesktop();
            }
            else
            {
                //由于wpf 截图利器中调用 在这里清除缓存
                SysDef.TempParams.Clear();
                // A GUID without hyphens, used both as the server target and as the new browser
                // window's name.
                string messageID = Guid.NewGuid().ToString();
                messageID = messageID.Replace("-", "");

                //判断是否是重新进入新系统, 没有reOpen参数，并且已经有hostControl 就不需要重新打开新窗口了， 授权用到
                if (ServerContext["target"] != null)
                {
                    MainAction.CurrentPubDbChange = true;
                    CloseMainForm();
                    IHashObject ho = new HashObject();
                    ho["show"] = true;
                    PageManager.Navigate("Main.gaml", ho);
                    Form.Close();
                }
                else
                {
                    // Otherwise the server target is recorded and the client page opens in a new
                    // window sized to the screen less 32 pixels of height and 10 of width. For
                    // example, a 1920x1080 available area gives width 1910 and height 1048. The
                    // logon application then closes.
                    Service.SetTarget(messageID);

                    string url = "PriceSystemClient.gspx";

                    BrowserUtils.Navigate(url, messageID,
                        string.Format("height={0},width={1},top={2},left={3},location=no,menubar=no,resizable=no,toolbar=no,titlebar=no,status=no",
                       Browser.AvailableScreenHeight - 32, Browser.AvailableScreenWidth - 10, 0, 0));

                    AppUtils.LogonCloseApplication();
                }
            }
        }

        /// <summary>
        /// Only re-logon mode closes the open MDI forms. A first logon has none to close.
        /// </summary>
        private void CloseMainForm()
        {
            if (reOpen)
            {
                Form[] forms = PageManager.MDIForms;
                foreach (Form form in forms)
                {
                    form.Close();
                }
            }
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            // Full-page logon has no way to close itself, so only the re-logon dialog can close
            // here.
            if (reOpen)
            {
                Form.Close();
            }
        }

        /// <summary>
        /// Enter pressed on the form starts the same checked logon as the button.
        /// </summary>
        internal void DoEnterPress(object sender, EnterPressEventArgs e)
        {
            ExecuteLogOn();
        }

        /// <summary>
        /// Selects the first item whose text exactly equals accountName and returns true, or
        /// returns false if no item matches.
        /// </summary>
        private bool ResetAccount(string accountName)
        {
            for (int i = 0; i < Form.edtAccount.Items.Count; i++)
            {
                if (Form.edtAccount.Items[i].Text == accountName)
                {
                    Form.edtAccount.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        #endregion

        internal void DoedtAccountChange(object sender, EventArgs e)
        {
            // Same enabling rule used in LoadAccount and IniData: both the account and user texts
            // must be non-blank.
            Form.btnLoginImage.IsEnabled = !string.IsNullOrEmpty(Form.edtAccount.Text.Trim()) && !string.IsNullOrEmpty(Form.edtUser.Text.Trim());
            Form.btnLogin.IsEnabled = Form.btnLoginImage.IsEnabled;
        }

        internal void DoedtUserChange(object sender, EventArgs e)
        {
            // The account-set list depends on the user, so it is refetched whenever the user text
            // changes.
            LoadAccount();
        }

        internal void DoedtPasswordLostFocus(object sender, EventArgs e)
        {
            // The server filters account sets by password too, so the list is refreshed when the
            // password box loses focus.
            LoadAccount();
        }

        internal void DoedtUserKeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks the keystroke if the character is in the user-name list. ExecuteLogOn checks
            // the whole text again before logging on.
            if (CommonFunc.CheckSpecialChar(cUserNameSpecial, e.Char.ToString()))// 检查特殊字符
                e.Handled = true;
        }

        internal void DoedtAccountKeyPress(object sender, KeyPressEventArgs e)
        {
            // Same keystroke filter for the account-set box, using the account-name list.
            if (CommonFunc.CheckSpecialChar(cAccountNameSpecial, e.Char.ToString()))// 检查特殊字符
                e.Handled = true;
        }

        #region 微信扫码绑定

        /// <summary>
        /// 生成服务器端绑定 Client发送的二维码信息
        /// </summary>
        private void SetQRCode()
        {
            Form.btnQRcode.PopupPosition = PopupPosition.RightBottom;
            // Builds the QR text as a JSON object by concatenating strings, for example
            // {"serverid":"S","serverclientid":"C","functype":"logon","createtime":"<formCreateTime>"}.
            // DoPhoneMessageLogon expects the matching functype and createtime back, together with
            // dbname and _typeid.
            Form.btnQRcode.QrCode.Data = "{\"serverid\":\"" + ServerContext["serverid"].ToString() + "\",\"serverclientid\":\"" + CommonClient.Common.PushServiceClientDelegate.ClientID + "\",\"functype\":\"logon\",\"createtime\":\"" + formCreateTime + "\"}";
        }

        /// <summary>
        /// Shows the same QR data in a larger modal viewer. DoPhoneMessageLogon closes that viewer
        /// through QRCodeViewAction.QRCodeViewer before logging on.
        /// </summary>
        internal void DoQRCodeClick(object sender, System.EventArgs e)
        {
            QRCodeViewAction action = new QRCodeViewAction();
            action.PageParams["data"] = Form.btnQRcode.QrCode.Data;
            action.Form.ShowModal(Form);
        }

        internal void DoClosed(object sender, EventArgs e)
        {
            // Removing a new delegate instance works because delegate removal matches on target
            // and method. This stops phone messages from reaching this form after it closes.
            CommonClient.Common.PushServiceClientDelegate.PhoneMessage -= new CommonClient.Common.OnPhoneMessage(DoPhoneMessageLogon);
        }
        #endregion

        public static class DBName
        {
            public static string PreDBName;
            public static string CurDBName;
        }
    }
}
