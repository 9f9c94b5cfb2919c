using Carpa.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Controls;

namespace IndustryTradeClient.WAManage.Report
{
	using Galbenia.Windows;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Gaml;
	using CommonClient;
	using CommonClient.Common;
	using CommonServer.Report;
	using ClientCommonLibrary.Common;
	using IndustryTradeServer.WAManage.Report.Proxy;
	using Galbenia.Windows.Common;
	
	/// <summary>
	/// 工资银行代发
	/// </summary>
	public class GZExportBankAction : PageAction<GZExportBankForm, GZExportBankServiceProxy>
	{
        /// <summary>
        /// 事件注册。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            //把两个按钮的值调整成和文件格式一样，避免乱掉
            Form.btnR2L.Text = "<";
            Form.btnR2LAll.Text = "<<";
            // Deferred so the dropdown is populated after the form has finished initialising.
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.InitPeriodData();
            });
            
        }

        private void InitPeriodData()
        {
            //期间列表
            //初始化会计期间
            IList m_PeriodList = (this.ServerContext["PeriodList"] as IList);
            int i = 0;
            int nIndex = 0;
            // Each period must parse as an integer. If none matches the current period, the first
            // item (index 0) stays selected.
            foreach (string period in m_PeriodList)
            {
                this.Form.ddePeriod.Items.Add(new ListItem { Text = period, Value = period });
                if (Convert.ToInt32(period) == this.ServerContext["Period"].ToInt32()) nIndex = i;
                i++;
            }
            this.Form.ddePeriod.SelectedIndex = nIndex;
        }

        #region event
		/// <summary>
		/// Handles the Click event of the btnL2R control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		internal void DoL2RAll(object sender, EventArgs e)
		{
			// The service keeps the selection on its side; each move sends an operation code and
			// then reloads both lists from it.
			Service.ExportBankData("AA", 0, string.Empty);
            RefreshListBoxData();
		}

        /// <summary>
        /// Handles the Click event of the btnL2R control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void DoL2R(object sender, EventArgs e)
        {
            // With nothing selected, the first item is moved, so a click always moves one entry
            // when the list is not empty.
            if (Form.lbLeft.Items.Count <= 0) return;
            if (Form.lbLeft.SelectedIndex < 0)
                Form.lbLeft.SelectedIndex = 0;

            Service.ExportBankData("I", Form.lbLeft.Value.ToInt32(), Form.lbLeft.Text);
            RefreshListBoxData();
        }

		/// <summary>
		/// Handles the Click event of the btnR2L control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		internal void DoR2L(object sender, EventArgs e)
		{
            if (Form.lbRight.Items.Count <= 0) return;
            if (Form.lbRight.SelectedIndex < 0)
                Form.lbRight.SelectedIndex = 0;

			Service.ExportBankData("D", Form.lbRight.Value.ToInt32(), string.Empty);
			RefreshListBoxData();
		}

		/// <summary>
		/// Handles the Click event of the btnR2LAll control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		internal void DoR2LAll(object sender, EventArgs e)
		{
			Service.ExportBankData("A", 0, string.Empty);
			RefreshListBoxData();
		}

        /// <summary>
        /// Refreshes the list box data.
        /// </summary>
        private void RefreshListBoxData()
        {
            Form.lbLeft.DataSource = Service.GetLeftData();
            Form.lbRight.DataSource = Service.GetRightData();
        }

		/// <summary>
		/// Rebuilds the list.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		private Carpa.Collections.ArrayList ReBuildList(object[] obj, ListItem item)
		{
			IHashObject _item = new HashObject();
			_item["id"] = item.Value;
			_item["name"] = item.Text;

			Carpa.Collections.ArrayList list = new Carpa.Collections.ArrayList();
			list.AddRange(obj);
			list.Add(_item);
			return list;
		}

		/// <summary>
		/// Handles the Click event of the btnExport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		internal void DoExport(object sender, EventArgs e)
		{
			// The period is taken from the dropdown text, so it must be numeric, as the period
			// list gives.
			int m_Period = Form.ddePeriod.Text.ToInt32(); 
			// The selected radio value is taken as a character code, so the value 44 yields ','.
			char m_CSymbol = (char)Form.rblSymbol.Value.ToInt32();
			// The file is built on the server before the dialog opens, so cancelling still pays
			// for the call.
			IHashObject m_Data = Service.CreateExportText(m_Period, m_CSymbol, Form.lbRight.DataSource as IList);

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Text Files(*.txt)|*.txt";
			saveFileDialog.FilterIndex = 1;
			if (saveFileDialog.ShowDialog() == true)
			{
				try
				{
					System.IO.Stream stream = null;
					try
					{
						stream = saveFileDialog.OpenFile();
						string exportMessage = m_Data.GetValue("text", "");
						// UTF-8 is written with no byte-order mark.
						byte[] exportData = Encoding.UTF8.GetBytes(exportMessage);
						stream.Write(exportData, 0, exportData.Length);
						stream.Close();
						stream.Dispose();
                        // "count" is the number of employees without a bank account. They are
                        // reported after the file has been written.
                        if (m_Data.GetValue<int>("count") > 0)
                            MessageBox.Show(string.Format("有{0}个员工没有银行账号，文件已成功生成。", m_Data.GetValue<int>("count")));
                        else
						    MessageBox.Show("文件已成功生成。");
					}
					catch (Exception)
					{
						MessageBox.Show("该文件无法访问，请检查文件属性。");
					}
				}
				catch (Exception)
				{
					MessageBox.Show("导出银行代发数据失败。");
				}
			}
        }
		#endregion event

		/// <summary>
		/// Initializes a new instance of the <see cref="GZExportBankAction"/> class.
		/// </summary>
		/// <param name="form">The form.</param>
		public GZExportBankAction(GZExportBankForm form)
            : base(form)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GZExportBankAction"/> class.
		/// </summary>
		public GZExportBankAction()
			: base()
		{
		}
		
		/// <summary>
		/// Creates the form.
		/// </summary>
		/// <returns>Form</returns>
		protected override GZExportBankForm CreateForm()
		{
			return GamlReader.LoadForm<GZExportBankForm>("WAManage/Report/GZExportBank.gaml");
		}
	}
}
