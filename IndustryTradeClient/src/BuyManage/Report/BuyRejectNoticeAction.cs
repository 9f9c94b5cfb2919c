/*
 * Edits a single purchase reject notice: a header bound to the form plus a detail grid in which
 * only the row comment can be edited. DoLoaded either loads an existing notice by FVchCode through
 * two chained service calls, after existence and rights checks, or fills the form from NdxData and
 * Details passed in PageParams. Saving runs CheckData, which does local text checks and then a
 * server check with FVchCode and the FPubufts timestamp. It then calls SaveData with header and
 * rows serialized as XML by PackTitleData and PackageData. IsDataChange drives the save prompt on
 * close, and OnRejectDataChange is raised after a delete or a successful save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Common;
using CommonClient.Message;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyRejectNoticeAction : PageAction<BuyRejectNoticeForm, BuyRejectNoticeServiceProxy>
    {
        //单据内码
        private int FVchCode;
        //来源单据时间戳
        private int FPubufts;
        //单据数据发生变化
        private bool IsDataChange;

        /// <summary>
        /// 拒收单信息变化
        /// </summary>
        public Action OnRejectDataChange;

        /// <summary>
        /// Wraps an existing form.
        /// </summary>
        public BuyRejectNoticeAction(BuyRejectNoticeForm form)
            : base(form)
        {
        }

        public BuyRejectNoticeAction()
        {
        }

        /// <summary>
        /// The form layout comes from the gaml file, and the controls used below are resolved from
        /// it.
        /// </summary>
        protected override BuyRejectNoticeForm CreateForm()
        {
            return GamlReader.LoadForm<BuyRejectNoticeForm>("BuyManage/Report/BuyRejectNotice.gaml");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // A VchCode of 0 means the notice has not been saved yet. That value disables delete,
            // enables the date editor, and makes SaveData return the new code.
            FVchCode = PageParams.GetValue<int>("VchCode");

            // This is reset here, and DoLoaded sets it again: true for a new notice, false after
            // Load completes.
            IsDataChange = false;

            SetButtonEnabled();

            Form.edtEType.Focus();

            // When CheckSysCon(110) returns false, the qty column shows no summary.
            if (!GlobalStaticParams.CheckSysCon(110))
                Form.MainGrid.FindColumn("qty").SummaryKind = ColumnSummaryKind.None;
        }

        /// <summary>
        /// 根据ID获取采购拒收单数据
        /// </summary>
        /// <param name="VchCode"></param>
        private void Load(int VchCode)
        {
            // The detail request starts only inside the header callback, so header, timestamp and
            // rows arrive in that order. The header is read as the first element of the result.
            Service.GetDlyNdxReject(VchCode, ndx =>
            {
                IHashObject ndxData = ndx[0] as IHashObject;
                Form.DataSource = ndxData;

                // The timestamp read here is sent back with CheckRejectNotice, so reloading after
                // a save keeps it current.
                FPubufts = ndxData.GetValue<int>("fpubufts");

                Service.GetDlyRejectDetail(VchCode, (details) =>
                {
                    Form.MainGrid.Refresh(details);
                    // Setting both default and maximum row count to the number of rows fixes the
                    // grid at exactly the loaded rows.
                    Form.MainGrid.DefaultRowCount = details.Count;
                    Form.MainGrid.MaxRowCount = details.Count;

                    // This is cleared last, so edits raised while the form and grid were being
                    // filled are not counted as user changes.
                    IsDataChange = false;
                });
            });
        }

        /// <summary>
        /// 设置按钮可用性
        /// </summary>
        private void SetButtonEnabled()
        {
            // Delete needs a saved notice and the CanDel flag from ServerContext. The date can be
            // edited only before the first save.
            Form.btnDel.IsEnabled = (FVchCode > 0 && (bool)ServerContext["CanDel"]);
            Form.edtBillDate.IsEnabled = (FVchCode == 0);
        }

        /// <summary>
        /// 装载送货单数据
        /// </summary>
        /// <param name="NdxData"></param>
        /// <param name="Details"></param>
        private void LoadDlyOrdersData(IHashObject NdxData, List<IHashObject> Details)
        {
            // Fills a notice that is not yet saved from the data passed in, with the grid fixed to
            // the given row count just as in Load.
            Form.DataSource = NdxData;

            Form.MainGrid.Refresh(Details);
            Form.MainGrid.DefaultRowCount = Details.Count;
            Form.MainGrid.MaxRowCount = Details.Count;
        }

        #region 事件
        /// <summary>
        /// 表格编辑事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCellBeginEdit(object sender,DataGridCellBeginEditEventArgs e)
        {
            // Editing is cancelled for every column except comment.
            e.Cancel = true;

            if (e.Column.DataField == "comment")
                e.Cancel = false;
        }

        /// <summary>
        /// 数据变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDataChange(object sender, EventArgs e)
        {
            IsDataChange = true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnDelClick(object sender, EventArgs e)
        {
            // CheckError stops here when VersionSystem.AccountFormally is false. An unsaved notice
            // has nothing to delete.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (FVchCode == 0)
                return;

            // The delete runs only after confirmation. On success it notifies listeners and clears
            // IsDataChange before closing, so DoCloseing does not prompt.
            MessageBox.ConfirmOk("是否删除选中的拒收通知单？", () => Service.DelRejectNotice(FVchCode, () =>
            {
                if (OnRejectDataChange != null)
                    OnRejectDataChange();
                IsDataChange = false;
                Form.Close();
            }));
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnSaveClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The button stays disabled during validation and save. It is re-enabled right away if
            // CheckData fails, otherwise only after the success message is dismissed.
            Form.btnSave.IsEnabled = false;

            CheckData((isOk) =>
            {
                if (isOk)
                    Service.SaveData(FVchCode,
                        Form.edtBillDate.Text,
                        PackTitleData(),
                        PackageData(),
                        (result) =>
                        {
                            // A positive result replaces FVchCode, which turns a new notice into a
                            // saved one. SetButtonEnabled and Load then use that code.
                            if (result > 0)
                                FVchCode = result;

                            if (OnRejectDataChange != null)
                                OnRejectDataChange();

                            SetButtonEnabled();

                            Load(FVchCode);

                            MessageBox.Show("保存成功。", () =>
                            {
                                Form.btnSave.IsEnabled = true;
                            });
                        });
                else
                    Form.btnSave.IsEnabled = true;
            });
        }

        /// <summary>
        /// 数据检查
        /// </summary>
        /// <param name="isOk"></param>
        private void CheckData(Action<bool> isOk)
        {
            MessageComm FMessageComm = new MessageComm();

            // Attribute values in the XML are wrapped in double quotes and ReplaceSpecialChar does
            // not escape them, so they are rejected in the summary and row comments.
            if (Form.edtSummary.Text.Contains("\""))
                FMessageComm.AddMsg("[摘    要]不允许有特殊字符："+ "\"" +"。");

            if (Form.edtSummary.Text.Length > 255)
                FMessageComm.AddMsg("[摘    要]长度太长，不能继续。");

            // i is the 1-based row number used in messages and advances on every row, so a bad
            // comment on the third row reports 3.
            int i = 1;

            foreach (IHashObject item in Form.MainGrid.DataSource)
            {
                if (string.IsNullOrEmpty(item.GetValue<string>("comment")))
                {
                    i = i + 1;
                }
                else            
                {
                    if (item.GetValue<string>("comment").Contains("\""))
                        FMessageComm.AddMsg(string.Format("第{0}行[行摘要]不允许有特殊字符："+ "\"" +"。", i));

                    if (item.GetValue<string>("comment").Length > 255 )
                        FMessageComm.AddMsg(string.Format("第{0}行[行摘要]长度超过255，不能继续。", i));

                    i = i + 1;
                }
            }

            // Local errors stop here without a server call. Otherwise every non-empty errmsg from
            // the server check is collected, and isOk gets false if any exists.
            if (FMessageComm.HasMsg())
            {
                FMessageComm.ShowErrorMsg();
                isOk(false);
            }
            else
                Service.CheckRejectNotice(FVchCode,FPubufts,
                    PackTitleData(),
                    PackageData(),
                    (result) =>
                    {
                        foreach (IHashObject item in result)
                        {
                            if (!string.IsNullOrEmpty(item.GetValue<string>("errmsg")))
                                FMessageComm.AddMsg(item.GetValue<string>("errmsg"));
                        }

                        if (FMessageComm.HasMsg())
                        {
                            FMessageComm.ShowErrorMsg();
                            isOk(false);
                        }
                        else
                            isOk(true);
                    });
        }

        /// <summary>
        /// 保存单据时组织单据数据
        /// </summary>
        /// <returns></returns>
        private string PackTitleData()
        {
            // Builds one Record element with the header fields as attributes. Vchcode is the
            // current FVchCode, so it is 0 for an unsaved notice.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            IHashObject data = Form.SaveData();

            sb.Append("<Root>");
            sb.Append("<Record ");
            sb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", this.FVchCode, " "));
            sb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", data.GetValue<string>("btypeid"), " "));
            sb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", data.GetValue<string>("etypeid"), " "));
            sb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", data.GetValue<string>("projectid"), " "));
            // The input operator is the current operator, not a form field.
            sb.Append(ReplaceSpecialChar("InputNo=\"{0}\"{1}", GlobalStaticParams.CurrOperatorId, " "));
            sb.Append(ReplaceSpecialChar("Summary=\"{0}\"{1}", data.GetValue<string>("summary"), " "));
            sb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", data.GetValue<string>("date"), " "));
            sb.Append("/> ");
            sb.Append("</Root>");

            return sb.ToString();
        }

        /// <summary>
        /// 保存单据时组织分录数据
        /// </summary>
        /// <returns></returns>
        private string PackageData()
        {
            // Emits one Record per grid row, in grid order.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<Root>");
            // RowNo is numbered from 1 by position. Dlyorder defaults to 0 when the row has none.
            int intRow = 1;

            foreach (IHashObject item in Form.MainGrid.DataSource)
            {
                sb.Append("<Record ");
                sb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", this.FVchCode, " "));
                sb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.GetValue<int>("dlyorder", 0), " "));
                sb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", intRow, " "));
                sb.Append(ReplaceSpecialChar("PtypeId=\"{0}\"{1}", item.GetValue<string>("ptypeid"), " "));
                sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.GetValue<string>("qty"), " "));
                sb.Append(ReplaceSpecialChar("OrderCode=\"{0}\"{1}", item.GetValue<string>("ordercode"), " "));
                sb.Append(ReplaceSpecialChar("CheckCode=\"{0}\"{1}", item.GetValue<string>("checkcode"), " "));
                sb.Append(ReplaceSpecialChar("SourceVchCode=\"{0}\"{1}", item.GetValue<string>("sourcevchcode"), " "));
                sb.Append(ReplaceSpecialChar("SourceVchType=\"{0}\"{1}", item.GetValue<string>("sourcevchtype"), " "));
                sb.Append(ReplaceSpecialChar("SourceDlyOrder=\"{0}\"{1}", item.GetValue<string>("sourcedlyorder"), " "));
                sb.Append(ReplaceSpecialChar("QMPubufts=\"{0}\"{1}", item.GetValue<string>("qmpubufts"), " "));
                sb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.GetValue<string>("comment"), " "));
                sb.Append("/> ");
                intRow = intRow + 1;
            }

            sb.Append("</Root>");

            return sb.ToString();
        }

        /// <summary>
        /// 替换特殊字符
        /// </summary>
        /// <param name="AText"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The whole fragment is formatted first, so escaping also covers the name and literal
            // text. For example, "Summary=\"{0}\"{1}" with A&B gives Summary="A&amp;B" followed by
            // a space.
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCloseing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled whenever there are unsaved changes. Button 0 saves, button 1
            // discards and closes, and button 2 returns to the form.
            if (IsDataChange)
            {
                e.Cancel = true;
                MessageBox.Ask("拒收通知已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。", "保存", "否", "取消", (closed) =>
                {
                    if (closed == 0)
                    {
                        // This repeats the save path from DobtnSaveClick, but the form closes only
                        // when SaveData returns a positive result and the message is dismissed.
                        UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

                        CheckData((isOk) =>
                        {
                            if (isOk)
                            {
                                Service.SaveData(FVchCode,
                                    Form.edtBillDate.Text,
                                    PackTitleData(),
                                    PackageData(),
                                    (result) =>
                                    {
                                        if (result>0)
                                            MessageBox.Show("保存成功。", () =>
                                            {
                                                if (OnRejectDataChange != null)
                                                    OnRejectDataChange();
                                                IsDataChange = false;
                                                Form.Close();
                                            });
                                    }
                                );
                            }
                            else
                                return;
                        });
                    }
                    else if (closed == 1)
                    {
                        // IsDataChange is cleared before Close so that this handler does not
                        // prompt a second time.
                        IsDataChange = false;
                        Form.Close();
                    }
                    else if (closed == 2)
                    {
                        return;
                    }
                });
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            // DoCloseing still runs, so unsaved changes are prompted for.
            Form.Close();
        }

        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/拒收通知",false);
        }

        /// <summary>
        /// 判断单据上的信息是否都在相应的权限范围内
        /// </summary>
        /// <param name="VchCode"></param>
        public void CheckBillHasRights(int VchCode)
        {
            // CheckError stops when CheckBillHasRights returns false.
            UIUtils.CheckError(!Service.CheckBillHasRights(VchCode), "您没有拒收通知上所涉及基本信息的权限，不能打开。");
        }

        #endregion

        #region 事件
        internal void DoLoaded(object sender, EventArgs e)
        {
            // When editing, both checks are synchronous service calls, and a failure shows a
            // message and closes the form before anything loads.
            if (PageParams.GetValue<bool>("IsEdit"))
            {
                if (!Service.CheckBillIsExits(FVchCode))
                {
                    MessageBox.Show("拒收通知不存在或已被删除，不能打开。");
                    Form.Close();
                    return;
                }

                if (!Service.CheckBillHasRights(FVchCode))
                {
                    MessageBox.Show("您没有拒收通知上所涉及基本信息的权限，不能打开。");
                    Form.Close();
                    return;
                }

                // Load is queued on the grid's dispatcher instead of being called inline from the
                // Loaded handler.
                Form.MainGrid.Dispatcher.BeginInvoke(() => Load(FVchCode));
            }
            else
            {
                LoadDlyOrdersData(PageParams.GetValue<IHashObject>("NdxData"), PageParams.GetValue<List<IHashObject>>("Details"));
                // Data passed in for a new notice is unsaved, so closing prompts to store it.
                IsDataChange = true;
            }
        }

        /// <summary>
        /// These three columns are the ones DoCellClick opens, and they are styled as links.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.MainGrid.FindColumn("ordernumber"), "Blue", Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.MainGrid.FindColumn("buychecknumber"), "Blue", Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.MainGrid.FindColumn("qmchecknumber"), "Blue", Cursors.Hand); 
        }

        internal void ViewBill(int vchcode, int vchtype)
        {
            FunParams param = new FunParams();
            param.vchcode = vchcode;
            param.vchtype = vchtype;
            BillInterFace obj = new BillInterFace();
            obj.AllLoadBill(param);
        }

        internal void DoCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Only left clicks on a selected row open a bill.
            if (!e.IsLeftClick)
                return;

            int VchCode = 0;
            int VchType = 0;
            string fieldName = "";

            IHashObject data = Form.MainGrid.SelectedRowData as IHashObject;

            if (data == null)
                return;

            fieldName = e.Column.ColumnName;

            // The two document-number columns use a fixed type code. The qmchecknumber column
            // takes code and type from the row's source fields.
            if (fieldName.Equals("ordernumber"))//送货单编号
            {
                VchCode = data.GetValue<int>("ordercode");
                VchType = 150;
            }

            if (fieldName.Equals("buychecknumber"))//采购发票编号
            {
                VchCode = data.GetValue<int>("checkcode");
                VchType = 146;
            }

            if (fieldName.Equals("qmchecknumber"))//正常验退单编号
            {
                VchCode = data.GetValue<int>("sourcevchcode");
                VchType = data.GetValue<int>("sourcevchtype");
            }

            // Any other column leaves both values at 0, and so does a row with no source, so
            // nothing opens.
            if (VchCode <= 0 || VchType <= 0)
                return;
            ViewBill(VchCode, VchType);
        }

        internal void DoSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // The selector is given the OnlyShowStopMark option.
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.OnlyShowStopMark };
        }

        internal void DoETypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The department is replaced only when the employee's default is non-empty and differs
            // from the current one. That change is then marked as a data change.
            IHashObject result = Service.GetDefaultDepartMent(Form.edtEType.Value.ToString());

            if (!string.IsNullOrEmpty(result.GetValue<string>("dtypeid")) && result.GetValue<string>("dtypeid") != Form.edtDType.Value.ToString())
            {
                Form.edtDType.Value = result.GetValue<string>("dtypeid", "");
                Form.edtDType.Text = result.GetValue<string>("dfullname", "");

                DoDataChange(null, null);
            }
        }
        #endregion
    }
}
