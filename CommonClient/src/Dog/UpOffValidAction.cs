/*
 * Runs offline validation in three user steps. It exports a verifier file from the service to the
 * desktop, copies a web address for the user, then reads the result file back from the desktop and
 * submits its text to the service. The desktop folder is taken from the registry's Shell Folders
 * entry. On success the page sets nOk to 1 and closes with OK; otherwise the service's error
 * message is shown.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.Dog.Proxy;

namespace CommonClient.Dog
{
	public class UpOffValidAction : PageAction<UpOffValidForm, UpOffValidServiceProxy>
	{
		ClientSysInfo sysInfo = new ClientSysInfo();

		public UpOffValidAction(UpOffValidForm form) : base(form)
		{
		}

		public UpOffValidAction()
		{
		}

		protected override UpOffValidForm CreateForm()
		{
			return GamlReader.LoadForm<UpOffValidForm>("Dog/UpOffValid.gaml");
		}

        public override void Initialize()
        {
            base.Initialize();
        }

        private string GetFilePath()
        {
            // Reads the current user's Desktop value from the Explorer Shell Folders registry key,
            // so exported and loaded files sit on that desktop.
            return sysInfo.ReadRegister(@"\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", @"Desktop");
        }


		internal void btnOutputClick(object sender, EventArgs e)
		{
			this.Service.GetVerifierFile((result) =>
				{
					// An errorCode of 0 means the buffer holds the file content; any other code
					// shows the service's message and writes nothing.
					if (result.GetValue<int>("errorCode") == 0)
					{
						String desktopPath = GetFilePath();
						sysInfo.SaveToFile(result.GetValue<String>("buffer"), GetFilePath(), "gjpyz_上传.upd");
						MessageBox.Show(String.Format(@"验证文件""gjpyz_上传""成功导出到您的桌面上，具体路径为：{0}\gjpyz_上传.upd", desktopPath));
					}
					else
						MessageBox.Show(result.GetValue<String>("errorMsg"));
				});
		}

        internal void btnOffValidClick(object sender, EventArgs e)
        {
            // Expects the result file to already be on the desktop under this fixed name; its
            // content is sent unchanged to the service for checking.
            string strResult = sysInfo.LoadFileValue(GetFilePath(), "gjpyz_结果.vpd");
            this.Service.ValidateUpgradeCode(strResult, ValidateUpgradeCodeSucceeded);
        }

		internal void CopyUrlClick(object sender, EventArgs e)
		{
			try
			{
				System.Windows.Clipboard.SetText("http://certificate.vendor.example/WebPages/ProductUpdateCheck.aspx");
			}
			catch (Exception)
			{
			}
		}

        private void ValidateUpgradeCodeSucceeded(Carpa.Collections.IHashObject result)
		{
            // An nSuccess of 0 counts as success; nOk is set before DoOk so the caller can read it
            // once the form closes.
            if (result.GetValue<int>("nSuccess") == 0)
            {
                MessageBox.Show("恭喜您，离线验证成功！");
                PageParams["nOk"] = 1;
                Form.DoOk();
            }
            else
            {
                MessageBox.Show(result.GetValue<string>("errorMsg"));
            }
        }

	}
}
