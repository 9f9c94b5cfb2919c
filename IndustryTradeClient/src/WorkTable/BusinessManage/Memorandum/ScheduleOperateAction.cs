/*
 * Drives the add/edit dialog for one schedule entry, with the shared queryParams "cMode" choosing
 * between adding ("A") and modifying. Initialize fills the reminder-style list from the service
 * and hooks the frequency and begin-date handlers. OnLoadData then either just syncs the
 * repeat-end field (add mode) or loads the stored record and maps it back onto the controls. Save,
 * save-as and modify all run SetPara, which validates the form and writes its fields into a clone
 * of queryParams. That clone then goes to DataOperate, so queryParams itself only keeps the mode
 * flags.
 */
using System;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Report;
using IndustryTradeServer.WorkTable.BusinessManage.Memorandum.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Memorandum
{
	public class ScheduleOperateAction : BaseReportAction<ScheduleOperateForm, ScheduleOperateServiceProxy>
	{
        protected HashObject formData;
		/// <summary>
		/// 窗口初始化
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
            // Fills remindStyle first, so SetRemindContext can later find the stored reminder type
            // among its items.
            SetTimingCall();
            Form.remindFrequency.Change += remindFrequency_Change;
            Form.beginDate.Change += beginDate_Change;
            // In add mode both dates start at DftBeginTime. Otherwise IsModifyOver is 1 only when
            // isovertask is exactly 1; any other value gives 0.
            if (queryParams.GetValue<string>("cMode") == "A")
            {
                Form.beginDate.Text = queryParams.GetValue<string>("DftBeginTime");
                Form.endDate.Text = queryParams.GetValue<string>("DftBeginTime");
            }
            else
                queryParams["IsModifyOver"] = queryParams.GetValue<int>("isovertask") == 1 ? 1 : 0;
		}

        /// <summary>
        /// When a repeat is allowed, the repeat-end date defaults to the last day of the begin
        /// date's year: a begin date in March of year Y gives January 1 of Y+1 minus one day, which
        /// is December 31 of Y. With repeats disabled the field is cleared, so a one-off entry
        /// saves an empty endconditiondate.
        /// </summary>
        private void beginDate_Change(object sender, EventArgs e)
        {
            if (Form.endConditionDate.IsEnabled)
            {
                if (!String.IsNullOrEmpty(Form.beginDate.Text))
                    Form.endConditionDate.Text = new DateTime(DateTime.Parse(Form.beginDate.Text).AddYears(1).Year, 1, 1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else
                Form.endConditionDate.Text = "";
        }

        private void remindFrequency_Change(object sender, EventArgs e)
        {
            //只有需要重复提醒时才出现
            Form.endConditionDate.IsEnabled = Form.remindFrequency.SelectedIndex > 0;
            // Recomputes or clears the repeat-end date to match the new enabled state.
            beginDate_Change(sender, e);
        }

        /// <summary>
        /// Asks the service for the timing-call list with ZMode "R" and blank Minute and FullName
        /// filters. Each row is appended as an item whose value is its id and whose text is its
        /// fullname, in the order returned. Items are appended without clearing, so a second call
        /// would add duplicates.
        /// </summary>
        public void SetTimingCall()
        {
            var item = new HashObject();
            item["ZMode"] = "R";
            item["Minute"] = "";
            item["FullName"] = "";
            var objList = Service.GetTimingCall(item);
            for (int i = 0; i < objList.Count; i++)
            {
                var temp = (IHashObject)objList[i];
                var cboID = new Galbenia.Windows.Controls.ListItem();
                cboID.Value = temp.GetValue<int>("id");
                cboID.Text = temp.GetValue<string>("fullname");
                Form.remindStyle.Items.Add(cboID);
            }
        }

        internal void BtnSaveClick(object sender, EventArgs e)
        {
            // The success message's callback closes the dialog. A false result shows nothing and
            // leaves the dialog open.
            if (DoSave())
                MessageBox.Show("保存成功。", () =>
                {
                    Form.DoOk();
                });
        }

        /// <summary>
        /// After a successful save, the dialog resets to add-mode defaults for a new entry: times
        /// run from 0:0 to 23:59. Setting cMode to "A" makes the next DoSave add a record instead
        /// of overwriting the one just saved.
        /// </summary>
        internal void BtnSaveAsClick(object sender, EventArgs e)
        {
            if (DoSave())
                MessageBox.Show("保存成功。", () =>
                {
                    Form.DataSource = null;
                    Form.beginDate.Text = queryParams.GetValue<string>("DftBeginTime");
                    Form.endDate.Text = queryParams.GetValue<string>("DftBeginTime");
                    Form.remindStyle.SelectedIndex = 0;
                    Form.remindFrequency.SelectedIndex = 0;
                    Form.status.SelectedIndex = 0;
                    Form.beginHour.Text = "0";
                    Form.beginMin.Text = "0";
                    Form.endHour.Text = "23";
                    Form.endMin.Text = "59";
                    queryParams["cMode"] = "A";
                    // With frequency back at index 0, this disables and clears the repeat-end
                    // date.
                    remindFrequency_Change(sender, e);
                });
        }

        public bool DoSave()
        {
            // Works on a clone so the fields SetPara writes do not stay in queryParams. Any cMode
            // other than "A" is sent as "W".
            var para = (HashObject)queryParams.Clone();
            if (queryParams.GetValue<string>("cMode") == "A")
                para["cMode"] = "A";
            else
                para["cMode"] = "W";

            SetPara(para);
            // SetPara sets CheckRight to false first and to true only after all its checks, so
            // false here means SetPara did not get that far.
            if (!para.GetValue<bool>("CheckRight"))
                return false;
            return Service.DataOperate(para);
        }

        /// <summary>
        /// Unlike DoSave, this always sends "W" and uses the callback form of DataOperate. The
        /// dialog closes only when the callback reports true.
        /// </summary>
        internal void BtnModifyClick(object sender, EventArgs e)
        {
            var para = (HashObject)queryParams.Clone();
            SetPara(para);
            if (!para.GetValue<bool>("CheckRight"))
                return;
            para["cMode"] = "W";
            Service.DataOperate(para, result =>
            {
                if (result)
                    MessageBox.Show("修改成功。", () =>
                    {
                        Form.DoOk();
                    });
            });
        }

        internal void BtnExitClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        /// <summary>
        /// Checks run in a fixed order before any field is written: dates present, subject, status,
        /// end not before start, then the repeat limits. Start and end are built as "date
        /// hour:minute" from the text boxes, e.g. hour "9" and minute "5" give "date 9:5". Text
        /// that is not a valid time makes DateTime.Parse throw.
        /// </summary>
        public void SetPara(HashObject newItem)
        {
            newItem["CheckRight"] = false;
            UIUtils.CheckError(string.IsNullOrEmpty(Form.beginDate.Text),"开始时间不能为空。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.endDate.Text), "结束时间不能为空。");
            if (string.IsNullOrEmpty(Form.txtSubject.Text))
                CommonFunc.ThrowErrorMsg("主题不能为空。");
            if (string.IsNullOrEmpty(Form.status.Text))
                CommonFunc.ThrowErrorMsg("请选择完成状态。");
            DateTime startDate = DateTime.Parse(string.Format("{0} {1}:{2}", Form.beginDate.Text, Form.beginHour.Text, Form.beginMin.Text));
            DateTime endDate = DateTime.Parse(string.Format("{0} {1}:{2}", Form.endDate.Text, Form.endHour.Text, Form.endMin.Text));
            UIUtils.CheckError(endDate < startDate, "结束时间不能小于开始时间。");
            //检查是否重复事件的参数设置
            DateTime endPointDate, temDate;
            // Index 0 means no repeat. Any other frequency needs a repeat-end date that is no
            // earlier than the begin date and at most two years after it.
            if (Form.remindFrequency.SelectedIndex > 0)
            {
                UIUtils.CheckError(string.IsNullOrEmpty(Form.endConditionDate.Text), "选择了重复方式，重复结束日期不能为空。");
                temDate = DateTime.Parse(Form.beginDate.Text);
                endPointDate = DateTime.Parse(Form.endConditionDate.Text);
                UIUtils.CheckError(endPointDate < temDate, "重复结束日期不能小于开始时间。");
                UIUtils.CheckError(endPointDate > temDate.AddYears(2),"重复结束日期与开始时间的间隔不能大于两年。");
            }
            //判断提醒时间是否启用，启用则为时间控件的时间，没启用则为1801年1月1日
            if (Form.remindStyle.SelectedIndex > 0)
                newItem["calldate"] = DateTime.Parse(String.Format("{0} {1}:{2}", Form.beginDate.Text, Form.beginHour.Text, Form.beginMin.Text));
            else
                newItem["calldate"] = DateTime.MinValue.AddYears(1800).ToString();
            newItem["crtdate"] = GlobalStaticParams.CurrLogOnDate;
            // begintime and endtime get the placeholder only when queryParams did not already
            // carry a value for them.
            if (string.IsNullOrEmpty(newItem.GetValue<string>("begintime")))
                newItem["begintime"] = DateTime.MinValue.AddYears(1800).ToString();
            if (string.IsNullOrEmpty(newItem.GetValue<string>("endtime")))
                newItem["endtime"] = DateTime.MinValue.AddYears(1800).ToString();
            // iscall and calldate come from the same index test, so they always agree.
            newItem["iscall"] = Form.remindStyle.SelectedIndex > 0;
            // isovertask is stored as the status list index (0 or 1), matching how OnLoadData
            // selects status.
            newItem["isovertask"] = Form.status.SelectedIndex;
            newItem["subject"] = Form.txtSubject.Text;
            newItem["summary"] = Form.content.Text;
            // presettimetype is the id that SetTimingCall stored as the item value, not the list
            // position. frequencytype is the list position itself.
            newItem["presettimetype"] = Form.remindStyle.Value;
            newItem["frequencytype"] = Form.remindFrequency.SelectedIndex;
            newItem["CheckRight"] = true;
            newItem["begindatetime"] = String.Format("{0} {1}:{2}", Form.beginDate.Text, Form.beginHour.Text, Form.beginMin.Text);
            newItem["enddatetime"] = String.Format("{0} {1}:{2}", Form.endDate.Text, Form.endHour.Text, Form.endMin.Text);
            // endcondition is always 1; the repeat end is carried by endconditiondate.
            newItem["endcondition"] = 1;
            newItem["endconditiondate"] = Form.endConditionDate.Text;
        }

        /// <summary>
        /// In add mode there is nothing to load; only the repeat-end field's state is synced.
        /// Otherwise the record is fetched by vchcode and id. An empty result leaves the form
        /// unchanged, and only the first row is used.
        /// </summary>
        internal void OnLoadData(object sender, EventArgs e)
        {
            if (queryParams.GetValue<string>("cMode") == "A")
            {
                remindFrequency_Change(sender, e);
                return;
            }
            var data = Service.GetDataSource(queryParams.GetValue<int>("vchcode"), queryParams.GetValue<int>("id"));
            if (data.Count == 0)
                return;
            var firstRow = (HashObject)data[0];
            Form.DataSource = firstRow;
            if (firstRow.GetValue<bool>("isovertask"))
                Form.status.SelectedIndex = 1;
            else
                Form.status.SelectedIndex = 0;
            SetRemindContext(firstRow);
        }
        /// <summary>
        /// Selects the reminder item whose value equals presettimetype. The last match wins, and no
        /// match falls back to index 0. Stored begin and end date-times are split into a yyyy-MM-dd
        /// date plus hour and minute without padding, e.g. 9:05 becomes "9" and "5".
        /// </summary>
        internal void SetRemindContext(HashObject firstRow)
        {
            var oldIndex = 0;
            if (firstRow.GetValue<string>("presettimetype") != null)
            {
                for (int i = 0; i < Form.remindStyle.Items.Count; i++)
                {
                    if (int.Parse(Form.remindStyle.Items[i].Value.ToString()) == firstRow.GetValue<int>("presettimetype"))
                        oldIndex = i;
                }
                Form.remindStyle.SelectedIndex = oldIndex;
            }
            else
                Form.remindStyle.Value = null;
            if (firstRow.GetValue<string>("frequencytype") != null)
                Form.remindFrequency.SelectedIndex = firstRow.GetValue<int>("frequencytype");
            else
                Form.remindFrequency.Value = null;
            if (!String.IsNullOrEmpty(firstRow.GetValue<string>("begindatetime")))
            {
                DateTime beginTime = DateTime.Parse(firstRow.GetValue<string>("begindatetime"));
                Form.beginDate.Text = beginTime.ToString("yyyy-MM-dd");
                Form.beginHour.Text = beginTime.Hour.ToString();
                Form.beginMin.Text = beginTime.Minute.ToString();
            }
            if (!String.IsNullOrEmpty(firstRow.GetValue<string>("enddatetime")))
            {
                DateTime endTime = DateTime.Parse(firstRow.GetValue<string>("enddatetime"));
                Form.endDate.Text = endTime.ToString("yyyy-MM-dd");
                Form.endHour.Text = endTime.Hour.ToString();
                Form.endMin.Text = endTime.Minute.ToString();
            }
            // Must run before the next line: it enables or disables the field and overwrites it
            // with the computed year-end date. Assigning the stored endconditiondate afterwards
            // keeps the saved value.
            remindFrequency_Change(null, null);
            Form.endConditionDate.Text = firstRow.GetValue<string>("endconditiondate");
        }

        #region 构造函数

        public ScheduleOperateAction(ScheduleOperateForm form)
			: base(form)
        { }

        public ScheduleOperateAction()
			: base()
        { }
		
		protected override ScheduleOperateForm CreateForm()
		{
			// Builds the form from its gaml layout when no form was passed to the constructor.
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<ScheduleOperateForm>("WorkTable/BusinessManage/Memorandum/ScheduleOperate.gaml");
		}

        #endregion
	}
}
