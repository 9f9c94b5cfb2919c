/*
 * Runs a maintenance dialog whose mode comes from the "info" page parameter: a stored-procedure
 * upgrade ("3"), an account-set repair ("4") or an account-set upgrade ("6"). Initialize clones
 * the page parameters into queryParams, and DoGetInfo sets the panels, labels and button text for
 * that mode. BtnOkClick disables the buttons, accepts only info values found in "1346", and calls
 * UpdateStoreProc. UpdateStoreProc checks the server's version number against the client's before
 * asking the service to do the work. Each service callback either shows the returned error and
 * re-enables the buttons, or calls DoShow to report success and close the dialog.
 */
using System;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    //工帮后台服务  
    using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
    using Carpa.Collections;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Primitives;
    using ClientCommonLibrary.Common;
    public class UpdateSystemAction:PageAction<UpdateSystemForm,UpdateSystemServiceProxy>
    {
        /// <summary>
        /// Replaced in Initialize by a clone of the page parameters, and every later read of "info"
        /// goes through this copy. UpdateStoreProc still reads "accountName" from PageParams
        /// directly.
        /// </summary>
        private IHashObject queryParams = new HashObject();

        public UpdateSystemAction(UpdateSystemForm form) : base(form)
        {
        }

        public UpdateSystemAction()
        {
        }

        protected override UpdateSystemForm CreateForm()
        {
           return Galbenia.Windows.Gaml.GamlReader.LoadForm<UpdateSystemForm>("SysMaintainManage/BusinessManage/UpdateSystem.gaml");
        }

        /// <summary>
        /// 初始化窗体
        /// </summary>
        //代替OnInitializeForm方法  
        public override void Initialize()
        {  
            base.Initialize();
            //初次关闭显示的关闭按钮  
            this.Form.ShowCloseButton = false;
            //获取界面参数  
            this.queryParams = this.PageParams.Clone();
            //加载判断函数  
            this.DoGetInfo();
        }


        /// <summary>
        /// 调用GaspWeb判断函数
        /// </summary>
        internal void DoGetInfo()
        {
            // A missing "info" leaves the form as the gaml file loaded it, and so does any value
            // other than "3", "4" or "6".
            string showflag = this.queryParams.GetValue<string>("info");
            if (showflag != null)
            {
                switch (showflag)
                {
                    case  "3":
                        //调用函数判断
                        this.Form.show1.IsVisible = false;
                        this.Form.show2.IsVisible = true;

                        this.Form.label2.IsVisible = true;
                        this.Form.label3.IsVisible = true;

                        //updateView
                        this.Form.lblContents.Text = "升级存储过程";
                        this.Form.btnOK.Text = "开始升级";
                        
                        break;
                    // Repair mode shows show1 instead of show2 and hides label1, leaving
                    // lblContents as loaded.
                    case "4":
                    //调用函数判断
                        
                        this.Form.show1.IsVisible = true;
                        this.Form.show2.IsVisible = false;

                        this.Form.label2.IsVisible = true;
                        this.Form.label3.IsVisible = true;

                        //updateView
                        this.Form.label1.IsVisible = false;
                        this.Form.btnOK.Text = "开始修复";
                        break;
                    case "6":
                        //调用函数判断
                        this.Form.show1.IsVisible = false;
                        this.Form.show2.IsVisible = true;

                        this.Form.label2.IsVisible = true;
                        this.Form.label3.IsVisible = true;

                        //updateView
                        this.Form.lblContents.Text = "升级账套";
                        this.Form.btnOK.Text = "开始升级";
                        break;
                }
                             
            }
        }

        

        /// <summary>
        /// 存储过程升级
        /// </summary>
        internal void UpdateStoreProc()
        {
            // The server's version number is fetched synchronously and compared as an exact string
            // with VersionSystem.PubVersionNo; the message is built up front but shown only on a
            // mismatch.
            string versionNo = this.Service.GetVersionNo();
            string message = string.Format("数据库存储过程升级失败，升级包版本号和当前系统不一致。请检查... \n  当前版本号： {0}\n  升级包版本号:  {1}", VersionSystem.PubVersionNo, versionNo);
            if (VersionSystem.PubVersionNo != versionNo)
            {
                MessageBox.Show(message);
                this.DoIsEnable(true);
            }
            else
            {
                string temp = this.PageParams.GetValue<string>("accountName");
                // An empty or missing "accountName" falls back to the current database name in
                // GlobalStaticParams.
                string dbName = string.IsNullOrEmpty(temp) ? GlobalStaticParams.CurrPubDbName : temp;
                // Only mode "6" upgrades the account set; any other value that BtnOkClick lets
                // through, such as "3", goes to the stored-procedure upgrade.
                if (this.queryParams.GetValue<string>("info").Equals("6"))
                {
                    this.Service.UpdateAccount(dbName, message1 =>
                        {
                            // An empty string from the service means success. Any other text is
                            // the error to show, and the buttons are then re-enabled so the user
                            // can try again.
                            if (message1 != "")
                            {
                                MessageBox.Show(message1);
                                this.DoIsEnable(true);
                            }
                            else
                                this.DoShow(dbName);
                        });
                }
                else
                {
                    this.Service.UpdateStoreProc(dbName, message2 =>
                        {
                            if (message2 != "")
                            {
                                MessageBox.Show(message2);
                                this.DoIsEnable(true);
                            }
                            else
                                this.DoShow(dbName);
                        });
                }
                
            }
        }


        internal void BtnOkClick(object sender, EventArgs e)
        {
            //将界面控件设置为不可用  
            this.DoIsEnable(false);
            // For example, "3" is found in "1346" at index 2 and goes ahead, while "5" gives -1
            // and the buttons are simply re-enabled.
            if (this.DoContain(this.queryParams.GetValue<string>("info"), "1346"))
            {
                this.UpdateStoreProc();
            }
            else
            {
                this.DoIsEnable(true);
            }
        }

        /// <summary>
        /// 弹出信息框  
        /// </summary>
        /// <param name="dbName"></param>
        internal void DoShow(string dbName)
        {
            // On success the buttons are re-enabled and the form is confirmed with DoOk only after
            // the user dismisses the message.
            if (this.queryParams.GetValue<string>("info") == "4")
            {
                MessageBox.Show("账套修复成功。", () => { this.DoIsEnable(true); this.Form.DoOk(); });
            }
            else
            {
                // The auto-update table is cleared only after a stored-procedure upgrade (mode
                // "3"), before the success message appears.
                if (this.queryParams.GetValue<string>("info") == "3")
                    this.Service.ClearAutoUpdateTable(dbName);
                MessageBox.Show("数据库升级成功。", () => { this.DoIsEnable(true); this.Form.DoOk(); });
            }
        }

        /// <summary>
        /// Returns true when info occurs anywhere in show, so a multi-character value such as "34"
        /// also matches, and an empty info matches at index 0.
        /// </summary>
        internal bool DoContain(string info, string show)
        {
            if (show.IndexOf(info) >= 0)
                return true;
            return false;
        }

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

        /// <summary>
        /// Raises an error through UIUtils.CheckError when the client's version detail sorts below
        /// the server's version. The comparison is between strings, so it follows numeric order
        /// only when both values have the same length.
        /// </summary>
        internal void JudgeSub()
        {         
            string temp = this.Service.GetVersion().ToString();
            UIUtils.CheckError(VersionSystem.PubVersionDetail.CompareTo(temp) < 0, "当前客户端的版本比服务器端版本低，请重新下载安装最新程序。");
            // A server version of exactly "20050801" is rejected while GlobalStaticParams.IniOver
            // is set.
            UIUtils.CheckError(temp == "20050801" && GlobalStaticParams.IniOver, "不能升级财贸双全5.0系列的账套，财贸双全5.0系列版本只能在期初状态下进行升级。");      
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("文件/账套修复和升级补丁", false);
        }

        /// <summary>
        /// OK and btnCancel1 are toggled together: disabled while an operation runs, and re-enabled
        /// on every failure path and in the success-message callback.
        /// </summary>
        private void DoIsEnable(bool isEnable)
        {
            this.Form.btnOK.IsEnabled = isEnable;
            this.Form.btnCancel1.IsEnabled = isEnable;
        }
    }
}
