/*
 * Edits one reminder time type, made up of a name and a number of minutes. OK requires both fields
 * and adds the record's id and its opening FullName and Minute to the form data. It then calls
 * AddTimeType or UpdateTimeType, chosen by the isAddNew page parameter, and closes the dialog in
 * the service callback. DoLostFocus keeps the minutes text inside the allowed range.
 */
using System;
using Galbenia.Windows.Common;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
using Carpa.Collections;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
	public class PresetTimeTypeEditAction : Galbenia.Windows.Controls.PageAction<PresetTimeTypeEditForm, PresetTimeTypeEditServiceProxy>
	{
		/// <summary>
		/// 窗口初始化
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
		}

        internal void btnOKClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.minute.Text == string.Empty || Form.edtFullName.Text == string.Empty, "提醒类型名和分钟数均不能为空。");
            IHashObject paras = Form.SaveData();
            // exFullName and exMinute hold the values the page was opened with, alongside the
            // edited ones in paras.
            paras["id"] = PageParams.GetValue<int>("id");
            paras["exFullName"] = PageParams.GetValue<string>("FullName");
            paras["exMinute"] = PageParams.GetValue<int>("Minute");
            if (PageParams.GetValue<bool>("isAddNew"))
                Service.AddTimeType(paras, () =>
                {
                    Form.DoOk();
                });
            else
                Service.UpdateTimeType(paras, () =>
                {
                    Form.DoOk();
                });
        }

        /// <summary>
        /// Only the exact text "0" is raised to "1". Text of nine or more characters whose value
        /// exceeds 100000000 is cleared when adding and restored to the opening Minute when
        /// editing. For example, "100000001" is reset, while "100000000" is kept. The length test
        /// runs first, so shorter text is never converted.
        /// </summary>
        internal void DoLostFocus(object sender, EventArgs e)
        {
            if (Form.minute.Text == "0")
            {
                Form.minute.Text = "1";
                MessageBox.Show("运算结果小于系统允许的最小值，系统将还原为1。");
            }
            if (PageParams.GetValue<bool>("isAddNew"))
            {
                if ((Form.minute.Text.Length >= 9) && Convert.ToInt64(Form.minute.Text) > 100000000)
                {
                    Form.minute.Text = string.Empty;
                    MessageBox.Show("运算结果超过系统允许的最大值，系统将还原修改前的值。");
                }
            }
            else
            {
                if ((Form.minute.Text.Length >= 9) && Convert.ToInt64(Form.minute.Text) > 100000000)
                {
                    Form.minute.Text = Convert.ToString(PageParams.GetValue<int>("Minute"));
                    MessageBox.Show("运算结果超过系统允许的最大值，系统将还原修改前的值。");
                }
            }
        }

        #region 构造函数

        public PresetTimeTypeEditAction(PresetTimeTypeEditForm form)
			: base(form)
        { }

        public PresetTimeTypeEditAction()
			: base()
        { }
		
		protected override PresetTimeTypeEditForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<PresetTimeTypeEditForm>("WorkTable/BusinessManage/OABaseInfo/PresetTimeTypeEdit.gaml");
		}

        #endregion
	}
}
