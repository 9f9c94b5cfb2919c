/*
 * Shows one task bill read-only and lets the user act on it. Initialize asks the service for the
 * record by the vchcode in queryParams, merges its fields into queryParams, then fills and locks
 * form controls from those values. Event handlers open postil dialogs, reload the two partaker
 * grids (grid1 with kind 1, grid2 with kind 2), reformat grid rows after binding, download the
 * selected attachment and save a preset reminder time. queryParams is shared state that nearly
 * every method reads, so AddQueryParam must run before SetButton and the handlers.
 */
using System;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    public class QueryGetTaskAction : BaseReportAction<QueryGetTaskForm, QueryGetTaskServiceProxy>
    {
        public QueryGetTaskAction(QueryGetTaskForm form)
            : base(form)
        {
        }

        public QueryGetTaskAction()
        {
        }

        protected override QueryGetTaskForm CreateForm()
        {
            // The form layout comes from the GAML file at this relative path.
            return GamlReader.LoadForm<QueryGetTaskForm>("WorkTable/BusinessManage/TaskBill/QueryGetTask.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // Existing caption replacements on the attachment grid are cleared before the one for
            // the etypeid column is added.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "附件上传人");
            // The order matters: SetButton reads keys such as number, date, getPower and overPower
            // that only exist after AddQueryParam merges the server record.
            AddQueryParam();
            SetButton();
            DoContrSelect();
        }

        #region 赋值数据
        void AddQueryParam()
        {
            // Only the first element of the result is used. An empty result throws on the index,
            // and a non-hash element leaves query null, so the foreach throws.
            var query = Service.GetReadSource(queryParams.GetValue<int>("vchcode"))[0] as IHashObject;
            foreach (var item in query)
            {
                // Server values overwrite keys of the same name already in queryParams.
                queryParams[item.Key] = item.Value;
            }
        }

        //加载任务类型
        public void SetExigenceType()
        {
            // The request uses fixed mode flags and an empty FullName filter.
            IHashObject param = new HashObject();
            param["ZMode"] = "R";
            param["TMode"] = "E";
            param["FullName"] = "";
            var ret = Service.GetExigenceType(param);
            for (int i = 0; i < ret.Count; i++)
            {
                IHashObject q = (IHashObject)ret[i];
                ListItem list = new ListItem();
                list.Value = q.GetValue<int>("id");
                list.Text = q.GetValue<string>("fullname");
            }
        }
        private string DoTwo(string text)
        {
            // Pads a single character with a leading zero, so "7" becomes "07". Longer or empty
            // text is returned unchanged.
            if (text.Length == 1)
            {
                return string.Format("0{0}", text);
            }
            else
                return text;
        }

        #endregion

        #region 开启关闭
        public void SetButton()
        {
            // This only disables the download button. Nothing in this method enables it again.
            if (Form.grid.RecordCount == 0)
                Form.DownAff.IsEnabled = false;
            Form.number.Text = queryParams.GetValue<string>("number");
            Form.InputDate.Value = queryParams.GetValue<string>("date");
            Form.beginDate.Value = queryParams.GetValue<string>("begindatetime");
            Form.overDate.Value = queryParams.GetValue<string>("enddatetime");
            Form.isEarly.IsChecked = queryParams.GetValue<bool>("isearly");
            Form.subject.Text = queryParams.GetValue<string>("subject");
            Form.summary.Text = queryParams.GetValue<string>("summary");
            Form.presetTimeType.Value = queryParams.GetValue<int>("presettimetype");
            // getPower enables the first postil button. For overPower, 0 hides the second button,
            // 1 shows and enables it, and any other value such as 2 shows it disabled.
            Form.OkPostil.IsEnabled = queryParams.GetValue<bool>("getPower");
            Form.OverPostil.IsVisible = !(queryParams.GetValue<int>("overPower") == 0);
            Form.OverPostil.IsEnabled = queryParams.GetValue<int>("overPower") == 1;
            // IsOverTask 1 or 2 sets the status label text and locks the time controls through
            // IsEnabled. Any other value hides the status area.
            if (queryParams.GetValue<int>("IsOverTask") == 1)
            {
                Form.isOver.Text = "完成";
                IsEnabled();
            }
            else if (queryParams.GetValue<int>("IsOverTask") == 2)
            {
                Form.isOver.Text = "未完成";
                IsEnabled();
            }
            else
            {
                Form.isOver1.IsVisible = false;
            }
        }
        /// <summary>
        /// Sets only visibility and enabled flags: it hides the time button and both postil
        /// buttons, shows the status area and disables the time-type picker.
        /// </summary>
        private void IsEnabled()
        {
            Form.btnTimeType.IsVisible = false;
            Form.isOver1.IsVisible = true;
            Form.OkPostil.IsVisible = false;
            Form.OverPostil.IsVisible = false;
            Form.presetTimeType.IsEnabled = false;
        }
        #endregion

        #region 事件
        internal void DoOkPostil(object sender, EventArgs e)
        {
              // The dialog receives a clone of queryParams with AMode set to A.
              IHashObject abc = queryParams.Clone();
            abc["AMode"] = "A";
            PostilAction pa = new PostilAction();
            pa.PageParams = abc;
            pa.ExecuteModal();
            // On Ok, the power value is fetched again, the first postil button is disabled, the
            // second is recomputed with the same 0/1 rule as SetButton, and both partaker grids
            // are reloaded.
            pa.Form.Ok += (sender1, e1) =>
                {
                    int power = Service.GetPower(queryParams.GetValue<int>("vchcode"));
                    Form.OkPostil.IsEnabled = false;
                    Form.OverPostil.IsVisible = !(power == 0);
                    Form.OverPostil.IsEnabled = power == 1;
                    Form.grid1.Refresh(Service.GetPartaker(queryParams.GetValue<int>("vchcode"), 1));
                    Form.grid2.Refresh(Service.GetPartaker(queryParams.GetValue<int>("vchcode"), 2));
                };
        }
        internal void DoOverPostil(object sender, EventArgs e)
        {
            // The service answers through a callback. Only a true result opens the dialog, this
            // time with AMode O; false shows a message instead.
            Service.GetOver(queryParams.GetValue<int>("vchcode"), ret =>
                {
                    if (ret)
                    {
                        IHashObject abc = queryParams.Clone();
                        abc["AMode"] = "O";
                        PostilAction pa = new PostilAction();
                        pa.PageParams = abc;
                        pa.ExecuteModal();
                        pa.Form.Ok += (sender1, e1) =>
                        {
                            Form.OverPostil.IsEnabled = false;
                            Form.grid1.Refresh(Service.GetPartaker(queryParams.GetValue<int>("vchcode"), 1));
                            Form.grid2.Refresh(Service.GetPartaker(queryParams.GetValue<int>("vchcode"), 2));
                            Form.isOver1.IsVisible = true;
                            // The status text is taken from the active value in the dialog's
                            // PageParams after it closes: 1 gives the first label, anything else
                            // the second.
                            if (pa.PageParams.GetValue<int>("active") == 1)
                            Form.isOver.Text = "完成";
                            else
                                Form.isOver.Text = "未完成";
                            Form.btnTimeType.IsVisible = false;
                            Form.presetTimeType.IsEnabled = false;
                            // After the time controls are locked, the picker is reset to the value
                            // held in queryParams.
                            Form.presetTimeType.Value = queryParams.GetValue<int>("presettimetype");
                        };
                    }
                    else
                    {
                        MessageBox.Show("没有完成任务权限！");
                    }
                });
        }
        internal void DoDownAffix(object sender, EventArgs e)
        {
            IHashObject select = Form.grid.SelectedRowData;
            // With no row selected, the method returns without doing anything.
            if (select == null) return;
            // The download page receives the selected row's integer id in the query string.
            BrowserUtils.Navigate(string.Format("DownloadAffix.gspx?id={0}", select.GetValue<int>("id")));
        }

        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0)
                Form.DownAff.IsEnabled = false;
        }
        internal void DoPriAfterDataBind(object sender, EventArgs e)
        {
            // Rows whose etypeid is empty or null are skipped. Otherwise active "0" or "False"
            // becomes blank, "2" becomes 否 and any other value becomes 是. A date with a year
            // before 1901 is blanked, and the row is written back to the grid.
            for (var i = 0; i < Form.grid1.RowCount; i++)
            {
                var row = Form.grid1.DataSource[i] as IHashObject;
                if (row.GetValue<string>("etypeid") == "" || row.GetValue<string>("etypeid") == null) continue;
                if (row.GetValue<string>("active") == "0" || row.GetValue<string>("active") == "False")
                    row["active"] = "";
                else
                    if (row.GetValue<string>("active") == "2")
                        row["active"] = "否";
                    else
                    row["active"] = "是";
                if (row.GetValue<DateTime>("date").Year < 1901)
                {
                    row["date"] = "";
                }
                Form.grid1.ModifyRowData(i, row, true);
            }
        }
        internal void DoJoinAfterDataBind(object sender, EventArgs e)
        {
            // Applies the same row formatting as DoPriAfterDataBind, but to grid2.
            for (var i = 0; i < Form.grid2.RowCount; i++)
            {
                var row = Form.grid2.DataSource[i] as IHashObject;
                if (row.GetValue<string>("etypeid") == "" || row.GetValue<string>("etypeid") == null) continue;
                if (row.GetValue<string>("active") == "0" || row.GetValue<string>("active") == "False")
                    row["active"] = "";
                else
                    if (row.GetValue<string>("active") == "2")
                        row["active"] = "否";
                    else
                    row["active"] = "是";
                if (row.GetValue<DateTime>("date").Year < 1901)
                {
                    row["date"] = "";
                }
                Form.grid2.ModifyRowData(i, row, true);
            }
        }
        internal void DoSelectAll(object sender, EventArgs e)
        {
            Form.grid.SelectAll();
        }

        internal void DoCancelAll(object sender, EventArgs e)
        {
            Form.grid.DeselectAll();
        }
        private void DoContrSelect()
        {
            // The select-all and deselect-all buttons are enabled only when the grid's SaveData
            // returns rows. This check runs once, from Initialize.
            if (Form.grid.SaveData().Count == 0)
            {
                Form.SelectAll.IsEnabled = false;
                Form.CancelAll.IsEnabled = false;
            }
            else
            {
                Form.SelectAll.IsEnabled = true;
                Form.CancelAll.IsEnabled = true;
            }
        }

        internal void DoIEDownloadErrorPrompt(object sender, EventArgs e)
        {
            CommonFunc.ShowIEDownloadErrorPrompt();
        }
        
        internal void DoSaveTimeTypeClick(object sender, EventArgs e)
        {
            // Builds the request for SaveCallDate from the form and from queryParams.
            IHashObject inParam = new HashObject();
            inParam["vchcode"] = queryParams.GetValue<int>("vchcode");
            inParam["Summary"] = Form.summary.Text;

            // Picker indexes 5 to 9 use overDate at 17:30 and indexes 0 to 4 use beginDate at
            // 8:30. The hour is not zero-padded, so index 2 yields "<beginDate> 8:30:00".
            if (Form.presetTimeType.SelectedIndex > 4)//17:30
            {
                inParam["CallDate"] = string.Format("{0} {1}:{2}:00", Form.overDate.Date.Value.ToString("yyyy-MM-dd"), 17, 30);
            }
            else//8:30
            {
                inParam["CallDate"] = string.Format("{0} {1}:{2}:00", Form.beginDate.Date.Value.ToString("yyyy-MM-dd"), 8, 30);
            }
            //移动备忘录类型，计划类型此参数为固定值
            if (Form.presetTimeType.SelectedIndex.In(0, 5))
                inParam["PresetTimeType"] = 1;
            // Indexes i and i+5 map to the same code: 0/5 gives 1, 1/6 gives 5, 2/7 gives 6, 3/8
            // gives 7 and 4/9 gives 8. An index above 9 leaves PresetTimeType unset.
            if (Form.presetTimeType.SelectedIndex.In(1, 6))
                inParam["PresetTimeType"] = 5;
            if (Form.presetTimeType.SelectedIndex.In(2, 7))
                inParam["PresetTimeType"] = 6;
            if (Form.presetTimeType.SelectedIndex.In(3, 8))
                inParam["PresetTimeType"] = 7;
            if (Form.presetTimeType.SelectedIndex.In(4, 9))
                inParam["PresetTimeType"] = 8;
            inParam["NdxTimeType"] = Form.presetTimeType.Value.ToInt32();
            // The employee is read from the first row of grid1, so that grid needs at least one
            // row here.
            inParam["etypeid"] = Form.grid1.CMGetRowData(0).GetValue<string>("etypeid");
            inParam["endcalldate"] = "";
            inParam["FrequencyType"] = 0;
            // The form's DoOk runs only in the callback, after the save completes.
            Service.SaveCallDate(inParam, () => { Form.DoOk(); });
        }
        #endregion
    }
}
