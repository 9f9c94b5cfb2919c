/*
 * Drives the schedule page: a month calendar panel, a schedule grid and two count labels. Calendar
 * events, the query buttons and the query-condition dialog all update the shared queryParams and
 * refresh the grid through Service.GetDataSource, with isovertask set to 0, 1 or 2 and AfterQry
 * recording whether the last query came from the condition dialog. Add, modify and view open modal
 * pages whose Closed handler calls AfterFormClosed, which re-runs the matching query, reselects
 * the edited row through tmepVchCode and redraws the calendar's memo markers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.WorkTable.BusinessManage.Memorandum.Proxy;
using CommonClient.Report;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using System.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage.Memorandum {
		public class ScheduleManageAction : BaseReportAction<ScheduleManageForm, ScheduleManageServiceProxy> {
			public override void Initialize() {
				base.Initialize();
                // The page is widened to the MDI area width minus 10 only when the main form's
                // action implements IMainForm; otherwise the loaded width is kept.
                if (PageManager.MainForm.Action is IMainForm)
                {
                    this.Form.Width = (PageManager.MainForm.Action as IMainForm).MDIWidth() - 10;
                }
				// Calendar events drive the grid: a month change redraws markers and reloads, a
				// day selection reloads, and double-clicking a day opens the add page.
				this.Form.datePanel.DateTimeChanged += DoDateTimeChanged;
				this.Form.datePanel.SelectChanged += DaySelectChanged;
				this.Form.datePanel.DoubleClick+=DayDoubleClick;
			}
			protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
				return queryCondition.QryMemoCondition();
			}

			protected override void AfterQueryConditonClick() {
				// The dialog's BeginDate and EndDate are copied into the QryBeginTime and
				// QryEndTime keys that the edit pages receive; AfterQry true makes AfterFormClosed
				// repeat this range query.
				queryParams["QryBeginTime"] = queryParams.GetValue<string>("BeginDate");
				queryParams["QryEndTime"] = queryParams.GetValue<string>("EndDate");
				queryParams["AfterQry"] = true;
				// A clone carries lMode 2 and isovertask 2, so these overrides do not stay in the
				// shared queryParams.
				HashObject hashObj = (HashObject)queryParams.Clone();
				hashObj["lMode"] = 2;
                hashObj["isovertask"] = 2;
				IList result = Service.GetDataSource(hashObj);
                this.Form.grid.Refresh(result);	
			}	

			private void DayDoubleClick(object sender, EventArgs e)
			{
				// Double-click only adds when a real day cell is selected; padding cells in the
				// calendar have an empty Date.
				if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date!="")
					BtnAddClick(sender,e);
			}
			private void DaySelectChanged(object sender, EventArgs e)
			{
				if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date != "")
				{
					// Selecting a day narrows the query to that date and clears AfterQry, so the
					// refresh after an edit follows the date path instead of the range query.
					DateTime date = DateTime.Parse(this.Form.datePanel.SelectItem.Date);
					this.queryParams["QDate"] = date;
                    queryParams["isovertask"] = 2;
					queryParams["AfterQry"] = false;
					IList result = Service.GetDataSource(queryParams);
					this.Form.grid.Refresh(result);
				}
                // A padding cell clears the grid and resets both labels to zero instead of
                // querying.
                if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date == "")
                {
                    this.Form.grid.DataSource = null;
                    this.Form.lbl2.Text = "你今天已经完成0条日志";
                    this.Form.lbl1.Text = "你今天还有0条日志没有完成";
                }
			}
			private void DoDateTimeChanged(DateTime dt) {
                // Markers are redrawn for the new month before the grid reload.
                SetMemo(dt);

                if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date != "")
                {
					DateTime date = DateTime.Parse(this.Form.datePanel.SelectItem.Date);
					this.queryParams["QDate"] = date;
					queryParams["AfterQry"] = false;
					// CloseFormRef is 0 right after AfterFormClosed; then it is set to 1 and
					// isovertask keeps its current value, so the reload after an edit keeps the
					// finished or unfinished filter. On later month changes isovertask is forced
					// to 2.
					if (queryParams.GetValue<int>("CloseFormRef") == 0 || !queryParams.ContainsKey("CloseFormRef"))
					    queryParams["CloseFormRef"] = 1;
					else
					    queryParams["isovertask"] = 2;
                    
                    IList result = Service.GetDataSource(queryParams);
				    this.Form.grid.Refresh(result);
				}
                if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date == "")
                {
                    this.Form.grid.Clear();
                }
			}

            private void SetMemo(DateTime dt)
			{
                // Marks each day of dt's month with a hint and image when at least one memo period
                // from GetMonthInfo covers it; begin is the index of the first non-empty cell, so
                // day k of the month sits at Items[begin + k].
                List<IHashObject> dtPeriod = Service.GetMonthInfo(dt).Cast<IHashObject>().ToList();
				//获取这个月的第一天
				List<CMDayControl> lsts = Form.datePanel.Items;
				//获取这个月有几天
				int days = dt.AddMonths(1).Subtract(dt).Days;
				int begin = 0;
				for (int i = 0; i < lsts.Count; i++)
				{
					if (lsts[i].Date != "")
					{
						begin = i;
						break;
					}
				}
				for (int i = 0; i < days ; i++)
				{
					CMDayControl th = Form.datePanel.Items[i + begin];
					// Hint and image are reset first so markers from earlier data do not remain.
					th.Hint = "";
					th.ShowImage = false;
					if (!string.IsNullOrEmpty(th.Date))
					{
						var tempTime = DateTime.Parse(th.Date);
						// Both range ends are inclusive: a memo from the 3rd to the 5th counts on
						// the 3rd, 4th and 5th, giving those cells the hint 1条备忘录 each.
						int count = dtPeriod.Count(s => tempTime >= DateTime.Parse(s.GetValue<string>("begindate"))
							&& tempTime <= DateTime.Parse(s.GetValue<string>("enddate")));
					    if (count > 0)
					    {
					        th.Hint = string.Format("{0}条备忘录", count);
					        th.ShowImage = true;
					    }
					}
				}
			}
		
			internal void BtnAddClick(object sender,EventArgs e) {
                // Function number 2034 is checked through Service.CheckFunctionNo, and CheckError
                // gets the message when it is not granted.
                UIUtils.CheckError(!Service.CheckFunctionNo(2034), "你没有这个功能的权限,不能打开。");
				// The add page gets a clone of queryParams with cMode A, vchcode -1 and BtnType 0,
				// plus the selected day as its default start time, or an empty string when no real
				// day is selected.
				HashObject hashObj = (HashObject)queryParams.Clone();
				hashObj["cMode"] = "A";
                hashObj["vchcode"] = -1;
                hashObj["BtnType"] = 0;
                if (this.Form.datePanel.SelectItem == null || this.Form.datePanel.SelectItem.Date == "")
                    hashObj["DftBeginTime"] = "";
                else
				    hashObj["DftBeginTime"] = this.Form.datePanel.SelectItem.Date;

				ScheduleOperateAction actionScheduleOperate = new ScheduleOperateAction();
				actionScheduleOperate.PageParams = hashObj;
				actionScheduleOperate.ExecuteModal();
				// When the add page closes, AfterFormClosed reloads the grid and the markers.
				actionScheduleOperate.Form.Closed += (sender2, e2) => {
					AfterFormClosed();
				};
			}
			internal void BtnDeleteClick(object sender, EventArgs e) {
				// Returns quietly on an empty grid; with rows but no selection, CheckError gets
				// the message.
				if (this.Form.grid.RecordCount == 0) return;
				IList selectItems = this.Form.grid.SelectedItems;
				HashObject selectItem = (HashObject)this.Form.grid.SelectedRowData;
				if (selectItems == null && selectItem == null) return;

				UIUtils.CheckError(selectItems.Count == 0, "请选择要删除的日程。");
				if (selectItems.Count != 0) {
					MessageBox.ConfirmOk("是否删除选中日程?", () => {
						// The message shows the count the server returned, and AfterFormClosed
						// runs once it is dismissed to refresh the page.
						Service.DeleteSchedule(selectItems, result => {
							MessageBox.Show(string.Format("成功删除{0}条日程。", result), AfterFormClosed);
						});
					});
				}
			}

			internal void BtnModifyClick(object sender, EventArgs e) {
				if (this.Form.grid.SelectedRowData == null) return;
				HashObject selectItem = (HashObject)this.Form.grid.SelectedRowData;

				//记录带入编辑页的查询参数
                queryParams["tmepVchCode"] = selectItem.GetValue<int>("vchcode");
				// Query context is written into the selected row object itself, not a copy, so the
				// edit page receives it with the row's fields; cMode R and BtnType 1 mark an edit.
				selectItem["QDate"] = queryParams.GetValue<DateTime>("QDate");
				selectItem["lMode"] = queryParams.GetValue<int>("lMode");
				selectItem["QryBeginTime"] = queryParams.GetValue<string>("QryBeginTime");
				selectItem["QryEndTime"] = queryParams.GetValue<string>("QryEndTime");
				selectItem["cMode"] = "R";
                selectItem["BtnType"] = 1;

                // AfterBind replaced the boolean isovertask with display text; it is mapped back
                // here, 0 for 未完成 and 1 otherwise, before the edit page sees it.
                if (selectItem.GetValue<string>("isovertask") == "未完成")
                    selectItem["isovertask"] = 0;
                else
                    selectItem["isovertask"] = 1;

				ScheduleOperateAction actionScheduleOperate = new ScheduleOperateAction();
				actionScheduleOperate.PageParams = selectItem;
				actionScheduleOperate.ExecuteModal();
				actionScheduleOperate.Form.Closed += (sender2, e2) => {
					AfterFormClosed();
				};
			}

			public void AfterFormClosed() {
				// Resetting CloseFormRef to 0 makes DoDateTimeChanged, if called below, keep the
				// current isovertask filter.
				queryParams["CloseFormRef"] = 0;
                
				// After a condition-dialog query, the range query is repeated with lMode 2 and the
				// isovertask taken from SelectIndex; then the edited row is reselected and the
				// markers are redrawn for the panel's month.
				if (queryParams.GetValue<bool>("AfterQry")) {
					HashObject hashObj = (HashObject)queryParams.Clone();
					hashObj["lMode"] = 2;
                    hashObj["isovertask"] = queryParams.GetValue<int>("SelectIndex");
					IList	result = Service.GetDataSource(hashObj);
					this.Form.grid.Refresh(result);
					SetFocus();
                    SetMemo(this.Form.datePanel.Date);
				}
				else {
                    // With no day selected the saved parameters are re-run as they are; with a day
                    // selected, the date handler reloads both the markers and the grid.
                    if (this.Form.datePanel.SelectItem == null)
					{
                        //编辑过备忘记录之后，如果未选中日期控件，则刷新列表
                        IList result = Service.GetDataSource(queryParams);
                        this.Form.grid.Refresh(result);
					}
					else
                        DoDateTimeChanged(this.Form.datePanel.Date);

					SetFocus();
				}
			}

			private void SetFocus() {
				// Nothing to do when no row is remembered (empty key) or the grid is empty.
				if (string.IsNullOrEmpty(queryParams.GetValue<string>("tmepVchCode")) || this.Form.grid.RecordCount == 0)
					return;
				int vchcode = queryParams.GetValue<int>("tmepVchCode");
				for (int i = 0; i < this.Form.grid.RecordCount; i++) {
					if (this.Form.grid.GetRowData(i).GetValue<int>("vchcode") == vchcode) {
						this.Form.grid.SelectedRowIndex = i;
						// The key is cleared after a match so the row is reselected only once; if
						// no row matches, the key stays for the next refresh.
						queryParams["tmepVchCode"] = "";
				    return;
					}
				}
			}

			/// <summary>
			/// Lists unfinished schedules (isovertask 0) and writes their count to lbl1; AfterQry
			/// false sends later refreshes down the date path, and a selected padding cell stops
			/// before querying.
			/// </summary>
			internal void BtnQueryClick1(object sender, EventArgs e) {
                queryParams["isovertask"] = 0;
                queryParams["AfterQry"] = false;
                if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date == "")
                {
                    return;
                }
                IList result = Service.GetDataSource(queryParams);
				this.Form.grid.Refresh(result);
                // A null result counts as 0.
                this.Form.lbl1.Text = string.Format("你今天还有{0}条日志没有完成", result == null ? 0 : result.Count);
			}

			/// <summary>
			/// Same flow as BtnQueryClick1, with isovertask 1 and the finished-count label lbl2.
			/// </summary>
			internal void BtnQueryClick2(object sender, EventArgs e) {
                queryParams["isovertask"] = 1;
                queryParams["AfterQry"] = false;
                if (this.Form.datePanel.SelectItem != null && this.Form.datePanel.SelectItem.Date == "")
                {
                    return;
                }
                IList result = Service.GetDataSource(queryParams);
                this.Form.grid.Refresh(result);
                this.Form.lbl2.Text = string.Format("你今天已经完成{0}条日志", result == null ? 0 : result.Count);
			}
			internal void AfterBind(object sender, EventArgs e) 
			{
				// Runs after the grid binds: each row's boolean isovertask becomes the text 已完成 or
				// 未完成, unfinished rows get overdate blanked, and the row is written back;
				// BtnModifyClick and DblClick map the text back to 0 or 1.
				IList aa = this.Form.grid.DataSource;
                if (aa.Count == 0) return;
                for (int i = 0; i < aa.Count; i++)
                {
                    HashObject data = (HashObject)aa[i];
                    if (data.GetValue<bool>("isovertask"))
                        data["isovertask"] = "已完成";
                    else
                    {
                        data["isovertask"] = "未完成";
                        data["overdate"] = "";
                    }

                    this.Form.grid.ModifyRowData(i, data, true);
                }
				
			}

            internal void DblClick(object sender, EventArgs e)
            {
                HashObject data = (HashObject)this.Form.grid.SelectedRowData;
                if (data == null || data.Count == 0) return;
                queryParams["tmepVchCode"] = data.GetValue<int>("vchcode");
                // The server is asked whether this vchcode was deleted, and CheckError gets the
                // message when it was.
                UIUtils.CheckError(Service.CheckDelete(data.GetValue<int>("vchcode")), "该日程已被删除。");
                // A clone is used here, so the grid row keeps its display text.
                HashObject hashObj = (HashObject)data.Clone();
                hashObj["QDate"] = queryParams.GetValue<DateTime>("QDate");
				hashObj["lMode"] = queryParams.GetValue<int>("lMode");
				hashObj["QryBeginTime"] = queryParams.GetValue<string>("QryBeginTime");
				hashObj["QryEndTime"] = queryParams.GetValue<string>("QryEndTime");
                if (hashObj.GetValue<string>("isovertask") == "未完成")
                    hashObj["isovertask"] = 0;
                else
                    hashObj["isovertask"] = 1;
                // The detail page opens modally, and its Closed handler refreshes through
                // AfterFormClosed.
                ScheduleInfoAction actionScheduleInfo = new ScheduleInfoAction();
                actionScheduleInfo.PageParams = hashObj;
                actionScheduleInfo.ExecuteModal();
                actionScheduleInfo.Form.Closed += (sender1, e1) =>
                {
                    AfterFormClosed();
                };   
            }

			/// <summary>
			/// lbl2 takes the server's done count for QDate. lbl1 counts rows whose isovertask is
			/// false, from listData or, when reQuery is set, from a fresh query on a clone of
			/// queryParams with isovertask 2; rows with false, true, false give 2.
			/// </summary>
			public void InitLabel(IList listData, bool reQuery) {
                int count = 0;
                int count2 = 0;

                count = Service.GetDoneCount(queryParams.GetValue<DateTime>("QDate"));
                if (count == 0) this.Form.lbl2.Text = "你今天已经完成0条日志";
                else this.Form.lbl2.Text = string.Format("你今天已经完成{0}条日志", count);

                if (reQuery)
                {
                    IHashObject hs = queryParams.Clone();
                    hs["isovertask"] = 2;
                    listData = Service.GetDataSource(hs);
                }
                // An empty list sets the unfinished label to 0 and stops.
                if (listData.Count == 0)
                {
                    this.Form.lbl1.Text = "你今天还有0条日志没有完成";
                    return;
                }

                for (int i = 0; i < listData.Count; i++)
                {
                    HashObject temp = (HashObject)listData[i];
                    DateTime overDate = temp.GetValue<DateTime>("overdate").Date;
                    DateTime currDate = queryParams.GetValue<DateTime>("QDate").Date;
                    if (temp.GetValue<bool>("isovertask") && overDate == currDate)
                        count++;

                    if(!temp.GetValue<bool>("isovertask"))
                        count2++;
                }
               
                this.Form.lbl1.Text = string.Format("你今天还有{0}条日志没有完成", count2);
			}
			internal void btnClose(object sender, EventArgs e) {
				this.Form.Close();
			}

            internal void DoLoaded(object sender, EventArgs e)
            {
                for (int i = 0; i < Form.datePanel.Items.Count; i++)
                {
                    CMDayControl temp = Form.datePanel.Items[i];
                    if (temp == null) continue;
                    // Selects the cell whose Date equals the text before the first space of
                    // DateTime.Now.ToString(), so cell dates must follow the current culture's
                    // date format to match; the loop does not stop early, so a later match wins.
                    if (temp.Date == System.DateTime.Now.ToString().Split(' ')[0])
                        Form.datePanel.SelectItem = temp;
                }
            }
			
			internal void HOnClick(object sender, EventArgs e) {
			    // Opens the help topic for this page.
			    AppUtils.ExecHelp("工作台/工作台",false);	
			}
			public ScheduleManageAction(ScheduleManageForm form)
				: base(form) {
			}
			public ScheduleManageAction()
				: base() {
			}

			protected override ScheduleManageForm CreateForm() {
				return GamlReader.LoadForm<ScheduleManageForm>("WorkTable/BusinessManage/Memorandum/ScheduleManage.gaml");
			}
		}
}
