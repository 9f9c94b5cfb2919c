/*
 * Turns automatic update on or off for the current public database; every service call passes
 * GlobalStaticParams.CurrPubDbName. Initialize loads the existing task and shows its state. Ok
 * checks the interval and time, may ask for confirmation, then hands off to AddTask. No switches
 * the update off after a confirmation. On both paths the form closes with DoOk only after the
 * success message is dismissed, so the caller's Ok handling runs after the server call has
 * completed.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class SetUpdateBillInfoTaskAction:PageAction<SetUpdateBillInfoTaskForm,SetUpdateBillInfoTaskServiceProxy>
	{
		#region AOP

		/// <summary>
		/// 窗体装载初始化，请求数据库
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
            string pubDbName = GlobalStaticParams.CurrPubDbName;
            // The returned task is read as an IHashObject below, so the service result must
            // support that cast.
            Form.DataSource = Service.GetCurrentDBTask(pubDbName);
            // A "mode" value of 1 means automatic update is on. The close button is enabled only
            // in that mode.
            Form.DBName.Text = "自动更新:" + ((Form.DataSource as IHashObject).GetValue<int>("mode")==1?"开启":"关闭");
            Form.CloseAuto.IsEnabled = (Form.DataSource as IHashObject).GetValue<int>("mode") == 1 ? true : false;
		}
		#endregion
        
		#region 绑定事件
		internal void Ok(object sender, System.EventArgs e)//开启
        {
            // Both fields must be filled in. The time is normalised to HH:mm:ss before it is sent.
            UIUtils.CheckError(Form.JG.Text == "", "时间间隔至少为1天。");
            UIUtils.CheckError(Form.SJ.Text == "", "必须录入更新时间。");
            int DateBetween = AppUtils.ToInt32(Form.JG.Text.Trim());
            // DateTime.Parse throws on unreadable text. For example, "21:30" becomes "21:30:00",
            // which is outside the working-hours window, so AddTask runs straight away.
            string Utime = DateTime.Parse(Form.SJ.Text.Trim()).ToString("HH:mm:ss");
            // Times between 06:00 and 20:00, ends included, ask for confirmation first. Only the
            // first button, index 0 ("是"), goes on to add the task.
            if (DateTime.Parse(Utime) >= DateTime.Parse("06:00:00") && DateTime.Parse(Utime) <= DateTime.Parse("20:00:00"))
            {
                MessageBox.Ask("自动更新会耗用大量系统资源，建议不要将更新时间设置在工作时间之内，是否继续?", new string[] { "是", "否" },
                    (re) =>
                    {
                        if(re == 0)
                            AddTask(DateBetween, Utime);
                    });
            }
            else
            {
                AddTask(DateBetween, Utime);
            }
        }
        
        /// <summary>
        /// Shows a waiting indicator, then sends the database name, the interval in days and the
        /// normalised time. The success message is shown from the completion callback.
        /// </summary>
        private void AddTask(int DateBetween, string Utime)
        {
            Service.ShowWaiting(Form, "开启中");
            Service.AddTask(GlobalStaticParams.CurrPubDbName, DateBetween, Utime, delegate
            {
                MessageBox.Show("自动更新开启成功。", delegate
                {
                    Form.DoOk();
                });
            });
        }

        /// <summary>
        /// Nothing is sent until the user confirms. The waiting indicator covers the server call
        /// that switches the update off.
        /// </summary>
        internal void No(object sender, System.EventArgs e)//关闭
        {
            MessageBox.ConfirmOk("确定要关闭搜索自动更新吗？", delegate
            {
                Service.ShowWaiting(Form, "关闭中");
                Service.ChoseAutoUpdate(GlobalStaticParams.CurrPubDbName, delegate
                {
                    MessageBox.Show("关闭自动更新成功。", delegate
                    {
                        Form.DoOk();
                    });
                });
            });
        }
        #endregion
        
		#region 构造函数
		public SetUpdateBillInfoTaskAction(SetUpdateBillInfoTaskForm form):base(form)
		{
		}

		public SetUpdateBillInfoTaskAction()
		{
		}

		/// <summary>
		/// The form layout comes from the gaml file at this relative path.
		/// </summary>
		protected override SetUpdateBillInfoTaskForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<SetUpdateBillInfoTaskForm>
                ("SysMaintainManage/BusinessManage/SetUpdateBillInfoTask.gaml");
		}
		#endregion
	}
}
