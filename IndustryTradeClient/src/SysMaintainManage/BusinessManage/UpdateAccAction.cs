/*
 * Account-set upgrade page that runs an uploaded SQL script on the server. DoFileOpen uploads the
 * picked file and stores the server-side name in filename. BtnOkClick requires that name and asks
 * for confirmation before calling DoLoad. BtnCancelClick deletes the uploaded file before closing.
 * The OK and cancel buttons are disabled while an upgrade is pending, and each branch re-enables
 * them in its message or answer callback.
 */
using System.IO;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 账套升级
    /// </summary>
    public class UpdateAccAction : PageAction<UpdateAccForm, UpdateAccServiceProxy>
    {
        /// <summary>
        /// Server-side name of the uploaded script; it stays "" until an upload completes.
        /// </summary>
        string filename = "";

        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The window's close button is hidden, so the page is left through BtnCancelClick,
            // which deletes any uploaded script.
            this.Form.ShowCloseButton = false;
        }

        #region 构造函数
        // 构造函数
        public UpdateAccAction(UpdateAccForm form)
            : base(form)
        {

        }
        public UpdateAccAction() : base() { }
        #endregion 构造函数

        protected override UpdateAccForm CreateForm()
        {
            return GamlReader.LoadForm<UpdateAccForm>("SysMaintainManage/BusinessManage/UpdateAcc.gaml");
        }

        #region 按钮事件
        // 确认升级
        internal void BtnOkClick(object sender, System.EventArgs e)
        {
            // Buttons are disabled first; the missing-file message, a cancelled confirmation and
            // the DoLoad result each re-enable them.
            DoIsEnable(false);
            if (filename == null || filename == "")
            {
                MessageBox.Show("请选择一个SQL脚本。", () => { DoIsEnable(true); });
                return;
            }
            // 用户选择Yes时执行升级。
			MessageBox.Ask("升级账套是一个重要操作，请在升级前备份账套。\n按确定继续升级，如果要做备份请选择取消。", new string[]{"确 定", "取 消"}, (isOk) => {
                // isOk is the index of the chosen button, so 0 is "确 定" and 1 is "取 消".
                if (isOk == 0) 
                {
                    this.Service.DoLoad(filename, (message) => 
				    {
                        // An empty message from the server is reported as success.
                        if (message == "")
                        {
                            message = "执行成功。";
                        }						
						MessageBox.Show(message, () => { DoIsEnable(true); });
					});
				} else 
                {
                    DoIsEnable(true);
                }
            });
        }
        // 取消升级，关闭PAF
        internal void BtnCancelClick(object sender, System.EventArgs e)
        {
            // When a script was uploaded, the close waits for its server-side deletion.
            if (filename != "")
            {
                this.Service.Delete(filename, () => { this.Form.Close(); });
            }
            else
            {
                this.Form.Close();
            }
        }
        // 帮助
        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("文件/账套修复和升级补丁", false);
        }
        #endregion 按钮事件

        #region 函数
        // 设置按钮是否可用
        void DoIsEnable(bool isEnable)
        {
            // Both action buttons are toggled together.
            this.Form.btnOK.IsEnabled = isEnable;
            this.Form.btnCancel1.IsEnabled = isEnable;
        }
        // 打开文件事件
        internal void DoFileOpen(object sender, System.EventArgs e)
        {
            // 选择一个文件，不允许使用复选框。
            FileInfo fileInfo = FileUtils.SelectFile("Text Files(*.sql)|*.sql|All Files|*.*");
            //用户没有选择文件，不做任何操作
            if (fileInfo == null) return;
            // 准备一个集合
            var list = new System.Collections.Generic.List<FileInfo>();
            // 加入选择的这个文件
            list.Add(fileInfo);
            // 进行上载
            var uploader = new Galbenia.Windows.Controls.MultiFileUploader();
            // After the upload, GetUpload receives the picked name and the earlier stored name,
            // and its result replaces filename.
            uploader.Upload(list, () =>
            {
                // 整理文件列表
                this.filename = this.Service.GetUpload(fileInfo.Name, this.filename);
                // 在前端展示一个新的上载文件信息，当然使用哪个字段来展示是要美工设计了算。
                this.Form.fileName.Text = fileInfo.Name;
            });
        }

        #endregion 函数
    }

}
