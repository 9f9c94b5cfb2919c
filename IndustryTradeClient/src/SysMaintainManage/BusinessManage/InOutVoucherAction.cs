/*
 * Runs a three-step import: step 0 uploads a file and receives parsed rows, step 1 edits an
 * account-code mapping grid (Form.grid), and step 2 shows the mapped rows in Form.gridVoucher for
 * checking and import. The current step lives in queryParams["step"]. GoToNextStep and GoToOldStep
 * change it, directly or through CheckStep1/CheckStep2, and DoRefrsh shows the matching page and
 * buttons. costDataSource holds the uploaded rows and gridVoucherDataSource the rows step 2
 * displays. AtypeConvertChanged records unsaved mapping edits. The import button is enabled only
 * after a successful server data check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Galbenia.Windows.Controls;
using Carpa.Collections;

using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

using Carpa.Net;

using ClientCommonLibrary.Common;
using CommonClient.Selector;

using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;



namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// Per-page state shared by the wizard handlers; Form and Service come from the PageAction
    /// base.
    /// </summary>
    public class InOutVoucherAction:PageAction<InOutVoucherForm, InOutVoucherServiceProxy>
    {
        /// <summary>
        /// Set true by mapping-grid edits, single-row deletes and clearing all rows. Cleared by
        /// SaveToDlyExport and whenever step 1 is shown. When true, leaving step 1 first asks
        /// whether to save the mapping.
        /// </summary>
        public bool AtypeConvertChanged = false;
        /// <summary>
        /// Bound to gridVoucher on entering step 2. It starts as the same list as costDataSource
        /// and is replaced by the mapped list from VoucherDataSourceChanged.
        /// </summary>
        public IList gridVoucherDataSource;
        /// <summary>
        /// Rows returned by the upload. VoucherDataSourceChanged reads it through
        /// CommonFunc.CopyList and never reassigns it.
        /// </summary>
        public IList costDataSource;
        /// <summary>
        /// Only "step" is kept here: 0 upload, 1 mapping, 2 voucher grid.
        /// </summary>
        public IHashObject queryParams = new HashObject();
        private List<string> needYellowCol = new List<string>();//月份 日期

        public InOutVoucherAction(InOutVoucherForm form) : base(form)
        {
        }

        public InOutVoucherAction()
        {
        }

        protected override InOutVoucherForm CreateForm()
        {
            return GamlReader.LoadForm<InOutVoucherForm>("SysMaintainManage/BusinessManage/InOutVoucher.gaml");
        }

        #region Initialize

        public override void Initialize()
        {
            base.Initialize();
            needYellowCol.Add("BillDate");  //日期
            // Starts at step 0 with the upload page showing.
            SetQueryParams();
            // Both code and name columns of the mapping grid get the same selector parameter.
            SetXWSelectorSelectOptions(Form.grid.FindColumn("ausercode") as XWSelectorColumn);
            SetXWSelectorSelectOptions(Form.grid.FindColumn("afullname") as XWSelectorColumn);
            Form.grid.AllowReorder = false;
            Form.gridVoucher.AllowReorder = false;
            // Guards voucher-grid editing so cells without row data cannot be edited.
            Form.gridVoucher.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(gridVoucher_CellBeginEdit);
        }
        private void gridVoucher_CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // No row behind the cell means there is nothing to write the edit into, so the edit is
            // cancelled.
            if (e.RowData  == null)
                e.Cancel = true; 
        }
        #endregion

        public void SetQueryParams()
        {
            // DoRefrsh is not called here, so the buttons keep the form's own states until the
            // first step change.
            queryParams["step"] = 0;

            Form.firstInPage.IsVisible = true;
            Form.secoundInPage.IsVisible = false;
            Form.secoundInPage.IsVisible = false;
        }

        #region 控制按钮权限
        internal void GoToNextStep(object sender, EventArgs e)
        {
            // Steps 0 and 1 do not advance here. CheckStep1 and CheckStep2 raise the step
            // themselves once their checks or server calls finish. At step 2 the page is only
            // redrawn.
            if (queryParams.GetValue<int>("step") == 0)
            {
                CheckStep1();
            }
            else if (queryParams.GetValue<int>("step") == 1)
            {
                CheckStep2();
            }
            else if (queryParams.GetValue<int>("step") == 2)
            {

                DoRefrsh();
            }
        }
        internal void GoToOldStep(object sender, EventArgs e)
        {
            // At step 0 nothing happens. Going from 2 back to 1 redraws step 1, which reloads the
            // mapping grid from the server.
            if (queryParams.GetValue<int>("step") > 0)
            {
                queryParams["step"] = queryParams.GetValue<int>("step") - 1;
                DoRefrsh();
            }
        }
        #endregion
        #region 检查
        private void CheckStep1()
        {
            Form.hfUserId.Value = (ulong)123;   //死值 测试用
            // The upload editor must hold a file; otherwise a message is shown and the wizard
            // stays at step 0.
            if (((Galbenia.Windows.Controls.Primitives.UploadFileInfo)Form.edit.Value).File == null)
            {
                MessageBox.Show("必须输入一个有效的文件名。");
                return;
            }
            // The upload is asynchronous, so the step rises only inside this callback, after the
            // server returns the parsed rows.
            Form.fileUpload.Submit<IHashObject>(delegate(IHashObject result)
            {
                // Step becomes 1. Both lists point at the same returned list: costDataSource as
                // the mapping source, and gridVoucherDataSource as what step 2 shows if no mapping
                // pass replaces it.
                queryParams["step"] = queryParams.GetValue<int>("step") + 1;
                //从服务器上传过来的数据源
                gridVoucherDataSource = costDataSource = result.GetValue<IList>("dataSourceVoucher");

                //文件导入抬头格式参数
                HashObject FileName = result.GetValue<HashObject>("fileTitle");
                // Caption and number of the returned "fileTitle" are kept on the title label's
                // Hint and Tag.
                Form.lbFileTitl.Hint = FileName.GetValue<string>("caption");
                Form.lbFileTitl.Tag = FileName.GetValue<int>("number");
                DoRefrsh();
            });
        }

        private void CheckStep2()
        {
            // The confirm box answers through this callback instead of blocking, so moving to step
            // 2 has to happen inside it.
            AfterMessageProcess AfterMessageConfirm = delegate(bool result)
            {
                if (result)
                {
                    // The save runs before the mapping pass. Both read the grid rows through
                    // SaveData.
                    SaveToDlyExport(); //保存科目对应关系
                    VoucherDataSourceChanged(); //数据预处理
                }
                else
                {
                    // Answering No discards the edits by reloading the mapping from the server.
                    // The mapping pass is skipped, so gridVoucherDataSource keeps its previous
                    // rows.
                    Service.DataSourceRefresh(param => Form.grid.Refresh(param));
                }
                CheckStep2To3();
            };

            if (AtypeConvertChanged == true)
            {
                string content = "是否保存当前科目对应关系设置？";
                MessageCommonBox.ConfirmYesNo(content, AfterMessageConfirm);
            }
            else
            {
                // With no unsaved edits, the current grid mapping is applied straight away.
                VoucherDataSourceChanged(); //数据预处理 
                CheckStep2To3();
            }

        }

        private void CheckStep2To3()
        {
            // The rows are bound before the step rises, so the step-2 page already holds them when
            // DoRefrsh shows it.
            Form.gridVoucher.DataSource = gridVoucherDataSource;

            queryParams["step"] = queryParams.GetValue<int>("step") + 1;
            DoRefrsh();
        }
        //数据预处理 
        private void VoucherDataSourceChanged()
        {
            // The mapping is applied to the list returned by CopyList. The result becomes
            // gridVoucherDataSource, and costDataSource is left assigned to the uploaded list.
            IList _costDataSource = CommonFunc.CopyList(costDataSource);

            string eatypeid2 = "";
            // Each mapping row pairs an atypeid2 code found in the uploaded rows with the
            // ausercode that should replace it.
            IList dataSource = Form.grid.SaveData();   //获取科目对应关系中数据

            // Mapping rows are applied in grid order, and later rows see earlier replacements. For
            // example, row A {atypeid2 "1001", ausercode "2001"} followed by row B {atypeid2
            // "2001", ausercode "3001"} turns an uploaded "1001" into "3001".
            foreach (HashObject items in dataSource)
            {
                eatypeid2 = items.GetValue<string>("atypeid2");
                foreach (HashObject item in _costDataSource)
                {
                    // When rbUseParallelism is unchecked this test fails for every row, and the
                    // copy passes through unchanged.
                    if ((item.GetValue<string>("ausercode") == eatypeid2) && Form.rbUseParallelism.IsChecked)
                        item["ausercode"] = items.GetValue<string>("ausercode");
                    else
                        continue;
                }
            }
            gridVoucherDataSource = _costDataSource;
        }

        private void SaveToDlyExport()
        {
            // One AtypeConvert call with "D" runs first. Then the whole grid list is sent with "I"
            // through AtypeConvertList.
            Service.AtypeConvert("", "", "D", "2", "", "");

            string eatypeid = Form.grid.FindColumn("atypeid").ToString();
            string eatypeid2 = Form.grid.FindColumn("atypeid2").ToString();

            IList dataSource = Form.grid.SaveData();        //获取科目对应关系中数据
            if (eatypeid != null)
                if (eatypeid2 != null)
                {
                    Service.AtypeConvertList(dataSource, "I", "2", "", "");
                }
            // Cleared after sending, so leaving step 1 again only asks after new edits.
            AtypeConvertChanged = false;
        }
        #endregion
        private void DoRefrsh()
        {
            // startInVoucher is disabled in every step; only a successful OnDataCheckClick enables
            // it. A step value outside 0 to 2 changes nothing.
            switch (queryParams.GetValue<int>("step"))
            {
                case 0:
                    Form.upButton.IsEnabled = false;
                    Form.nextButton.IsEnabled = true;

                    Form.firstInPage.IsVisible = true;
                    Form.secoundInPage.IsVisible = false;
                    Form.thirdInPage.IsVisible = false;
                    Form.checkSpacer.IsVisible = true;
                    Form.checkData.IsVisible = false;
                    Form.startInVoucher.IsEnabled = false;
                    break;
                case 1:
                    Form.upButton.IsEnabled = true;
                    Form.nextButton.IsEnabled = true;

                    Form.firstInPage.IsVisible = false;
                    Form.secoundInPage.IsVisible = true;
                    Form.thirdInPage.IsVisible = false;
                    Form.checkSpacer.IsVisible = true;
                    Form.checkData.IsVisible = false;
                    Form.startInVoucher.IsEnabled = false;

                    // Entering step 1 drops any unsaved-edit mark and reloads the mapping from the
                    // server.
                    AtypeConvertChanged = false;
                    Service.DataSourceRefresh(delegate(IList param)
                    {
                        Form.grid.Refresh(param);
                        // A blank row is appended after the reload so a new mapping can be typed
                        // in directly.
                        Form.grid.AppendRowData(Form.grid.CreateRowData(), true);
                    });
                    break;
                case 2:
                    Form.upButton.IsEnabled = true;
                    Form.nextButton.IsEnabled = false;
                    Form.firstInPage.IsVisible = false;
                    Form.secoundInPage.IsVisible = false;
                    Form.thirdInPage.IsVisible = true;
                    Form.checkSpacer.IsVisible = false;
                    Form.checkData.IsVisible = true;
                    Form.startInVoucher.IsEnabled = false;
                    break;
            }
        }
        #region 上部表格控制按钮
        internal void groupMenu_OnOpening(object sender, EventArgs e)
        {
            Galbenia.Windows.Controls.MenuItem mi1 = this.Form.addOneRecord;
            Galbenia.Windows.Controls.MenuItem mi2 = this.Form.deleteOneRecord;
            Galbenia.Windows.Controls.MenuItem mi3 = this.Form.deleteAllRecord;
            // All four menu items are made visible each time the menu opens.
            Form.refreshRecord.IsVisible = mi3.IsVisible = mi2.IsVisible = mi1.IsVisible = true;
        }

        internal void OnAddOneRecord(object sender, EventArgs e)
        {
            // Adds an empty mapping row at the end. The flag is not set until a cell in it
            // changes.
            this.Form.grid.AppendRowData(Form.grid.CreateRowData(), true);
        }

        internal void DoDeleteOneRecord(object sender, EventArgs e)
        {
            IHashObject hobj = Form.grid.SelectedRowData;
            // Rows with an empty atypeid are neither deleted nor marked as a change.
            // OnParallelismChangeClick empties atypeid once a row's other three fields are empty.
            if (hobj != null)
                if (!string.IsNullOrEmpty(hobj.GetValue<string>("atypeid")))
                {
                    Form.grid.DeleteRow(Form.grid.SelectedRowIndex);
                    AtypeConvertChanged = true;
                }
        }

        internal void DoDeleteAllRecord(object sender, EventArgs e)
        {
            // After confirmation the grid gets a new empty list with no blank row. The server is
            // updated only when leaving step 1 with Yes.
            Galbenia.Windows.Common.MessageBox.ConfirmOk("是否删除当前所有的科目对应关系记录？", delegate()
            {
                Form.grid.DataSource = new List<HashObject>();
                AtypeConvertChanged = true;
            });
        }

        internal void DoRefreshRecord(object sender, EventArgs e)
        {
            // Reloads the mapping from the server and appends a blank row. AtypeConvertChanged is
            // left as it was.
            Service.DataSourceRefresh(delegate(IList result)
                {
                    Form.grid.Refresh(result);
                    Form.grid.AppendRowData(Form.grid.CreateRowData(), true);
                });
        }

        #region 放置下拉框控件不编辑情况出现(用词条分类类别)
        protected void SetXWSelectorSelectOptions(XWSelectorColumn seEdit)
        {
            // Called from Initialize for the ausercode and afullname columns of the mapping grid.
            seEdit.SelectorPageParams["AddType"] = true; //在词条分类的过滤器里 类别判断出现下拉框
        }
        #endregion

        internal void OnUseParallelism(object sender, EventArgs e)
        {
            // The mapping grid can be edited only in this mode, which is also the only mode in
            // which VoucherDataSourceChanged applies the mapping.
            if (Form.rbUseParallelism.IsChecked)
            {
                Form.grid.IsEnabled = true;
            }
        }

        internal void OnNotUseParallelism(object sender, EventArgs e)
        {
            if (Form.rbNotUseParallelism.IsChecked)
            {
                Form.grid.IsEnabled = false;
            }
        }

        internal void OnParallelismButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // Picking a value through a selector button counts as a mapping change.
            AtypeConvertChanged = true;
        }

        internal void OnParallelismChangeClick(object sender, ColumnChangeEventArgs e)
        {
            AtypeConvertChanged = true;
            IHashObject hobj = Form.grid.SelectedRowData;
            if (hobj != null)
            {
                // When ausercode, afullname and atypeid2 are all empty, atypeid is cleared as
                // well, so the row counts as empty for DoDeleteOneRecord.
                if ((string.IsNullOrEmpty(hobj.GetValue<string>("ausercode")))
                   && (string.IsNullOrEmpty(hobj.GetValue<string>("afullname")))
                   && (string.IsNullOrEmpty(hobj.GetValue<string>("atypeid2"))))
                    hobj["atypeid"] = "";
            
            }
        }
        #endregion

        #region 下部表格
        //设置单元格的背景颜色为yellow
        private void SetBackYellowColor(string gridColumn)
        {
            // Colours only the selected row's cell in the named column.
            Column aindex = Form.gridVoucher.FindColumn(gridColumn);
            Form.gridVoucher.SetRowColumnBackColor(Form.gridVoucher.SelectedRowIndex, aindex, "yellow");
        }
        //清楚背景颜色
        private void ClearBackColor(string gridColumn)
        {
            Column aindex = Form.gridVoucher.FindColumn(gridColumn);
            // An empty colour string removes the highlight.
            Form.gridVoucher.SetRowColumnBackColor(Form.gridVoucher.SelectedRowIndex, aindex, "");
        }

        //检查日期是否有效，无效时单元格变黄
        internal void OnDateLostFocus(object sender, EventArgs e)
        {
            // The server decides whether the date text is valid. Any exception while reading or
            // checking it also marks the cell yellow.
            try
            {
                if (Service.CheckVoucherDate(Form.gridVoucher.SelectedRowData.GetValue<string>("BillDate")))
                    ClearBackColor("BillDate");
                else
                    SetBackYellowColor("BillDate");
            }
            catch (Exception)
            {
                SetBackYellowColor("BillDate");
            }
        }
        //数据检查
        internal void OnDataCheckClick(object sender, EventArgs e)
        {
            // The result carries the reworked rows ("dataSource"), per-row errors ("errorData")
            // and a "success" flag.
            IList dataSource = Form.gridVoucher.DataSource;
            Service.ShowWaiting(null, "");
            Service.CheckGridData(dataSource, 
                result =>
                {
                    HashObject errorData = result.GetValue<HashObject>("errorData");
                    // The grid is refreshed before colouring, so row indexes below refer to the
                    // returned rows.
                    Form.gridVoucher.Refresh(result.GetValue<IList>("dataSource"));
                    //给dataField相对应的列的单元格赋颜色
                    for (int i = 0; i < Form.gridVoucher.DataSource.Count; i++)
                    {
                        foreach (Column item in Form.gridVoucher.Columns)
                        {
                            // errorData maps a row index, as text, to comma-separated field names.
                            // For row 0 with "BillDate,ausercode", ",BillDate,ausercode" contains
                            // ",ausercode", so that cell turns yellow and cells whose fields are
                            // not listed are cleared.
                            if ((("," + errorData.GetValue<string>(i.ToString(), "")).IndexOf("," + item.DataField)) >= 0)
                                Form.gridVoucher.SetRowColumnBackColor(i, item, "yellow");
                            else
                                Form.gridVoucher.SetRowColumnBackColor(i, item, "");
                        }
                    }

                    // Only a successful check enables startInVoucher.
                    if (result.GetValue<bool>("success"))
                    {
                        MessageBox.Show("数据检查成功，可以运行导入。");
                        Form.startInVoucher.IsEnabled = true;
                    }
                    else
                    {
                        MessageBox.Show("检查出有未知信息，请将变色的数据修改后再运行导入。");
                    }
                }
                    );
        }
        //修改选中行的数据
        private void ModifySelectRowData(string gridColumn, object value)
        {
            // No selection means nothing to change.
            if (Form.gridVoucher.SelectedRowData == null)
                return;
            IHashObject sRowData = Form.gridVoucher.SelectedRowData;
            sRowData[gridColumn] = value;
            int sIndex = Form.gridVoucher.SelectedRowIndex;
            // The whole row is written back at the selected index so the grid shows the new value.
            Form.gridVoucher.ModifyRowData(sIndex, sRowData, true);
        }
        //数据长度不能过大
        private void Greater13(string gridColumn)
        {
            // The message comes first, then the cell is reset to "0".
            MessageBox.Show("数据长度不能超过13位，请重新录入。");
            ModifySelectRowData(gridColumn, "0");
        }
        //数据值过大
        private void SoBig(string gridColumn)
        {
            // Same reset as Greater13, used when the value rather than the text length is too
            // large.
            MessageBox.Show("数据值过大，请重新录入。");
            ModifySelectRowData(gridColumn, "0");
        }
        //将string装换成Double
        private Double StringToDouble(string gridColumn)
        {
            // Any failure to read the value as a double yields 0, so text that cannot be read as a
            // number passes the size checks below.
            try
            {
                return Form.gridVoucher.SelectedRowData.GetValue<Double>(gridColumn);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        //借方金额01
        internal void OnJFTOTALLostFocus(object sender, EventArgs e)
        {
            // Text length is checked first, then the numeric limit. For example, "10000000000" has
            // 11 characters and passes the length check, but 1e10 > 9999999999.99, so it is reset
            // to "0".
            if (Form.gridVoucher.SelectedRowData.GetValue<string>("JFTOTAL").Length > 13)
            {
                Greater13("JFTOTAL");
            }
            if (StringToDouble("JFTOTAL") > 9999999999.99)
                SoBig("JFTOTAL");
        }
        //贷方金额02
        internal void OnDFTOTALLostFocus(object sender, EventArgs e)
        {
            // Same limits as the debit amount.
            if (Form.gridVoucher.SelectedRowData.GetValue<string>("DFTOTAL").Length > 13)
            {
                Greater13("DFTOTAL");
            }
            if (StringToDouble("DFTOTAL") > 9999999999.99)
                SoBig("DFTOTAL");
        }
        //外币借方03
        internal void OnwJFTOTALLostFocus(object sender, EventArgs e)
        {
            // Same limits as the debit amount.
            if (Form.gridVoucher.SelectedRowData.GetValue<string>("wJFTOTAL").Length > 13)
            {
                Greater13("wJFTOTAL");
            }
            if (StringToDouble("wJFTOTAL") > 9999999999.99)
                SoBig("wJFTOTAL");
        }
        //外币贷方04
        internal void OnwDFTOTALLostFocus(object sender, EventArgs e)
        {
            // Same limits as the debit amount.
            if (Form.gridVoucher.SelectedRowData.GetValue<string>("wDFTOTAL").Length > 13)
            {
                Greater13("wDFTOTAL");
            }
            if (StringToDouble("wDFTOTAL") > 9999999999.99)
                SoBig("wDFTOTAL");
        }
        //借方数量05
        internal void OnjfqytLostFocus(object sender, EventArgs e)
        {
            // Quantities only get a length limit of 15 characters and no value check.
            if (Form.gridVoucher.SelectedRowData.GetValue<string>("jfqty").Length > 15)
            {
                MessageBox.Show("数据长度过大。");
                ModifySelectRowData("jfqty", "0");
            }
        }
        //贷方数量06
        internal void OndfqtyLostFocus(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData.GetValue<string>("dfqty").Length > 15)
            {
                MessageBox.Show("数据长度过大。");
                ModifySelectRowData("dfqty", "0");
            }
        }

        #region DataGrid的类型之间的联动修改
        //使用表格数据还是检查错误信息数据
        internal void UseGridVoucherOrErrorList(object sender, EventArgs e)
        {
            // If neither radio button is checked, visibility stays as it is.
            if (Form.rbErrorList.IsChecked)
            {
                Form.edtErrorList.IsVisible = true;
                Form.gridVoucher.IsVisible = false;
            }
            else if (Form.rbGridVoucher.IsChecked)
            {
                Form.edtErrorList.IsVisible = false;
                Form.gridVoucher.IsVisible = true;
            }
        }
        // 若数据检查后无错误才能运行导入
        internal void OnRunClick(object sender, EventArgs e)
        {
            // Sends the current grid rows. The server's errorMessage goes to the error text box
            // shown by rbErrorList.
            Service.SaveImportVoucherRun(Form.gridVoucher.SaveData(), result =>
            {
                Form.edtErrorList.Text = result.GetValue<string>("errorMessage");
                MessageBox.Show(result.GetValue<string>("SMessage"));
            });

        }

        /// <summary>
        /// Applies a selector result to the voucher grid. With cbModify checked only the selected
        /// row changes. Otherwise every row holding the same old value changes. For example, if the
        /// selected dfullname is "Sales", all rows with dfullname "Sales" get the new name and
        /// dtypeid, and their highlight is cleared.
        /// </summary>
        private void ModifyCellData(string dataField, string idName, BaseInfo vaule, bool CheckEmpty = false)
        {
            //原值
            String sValue = Form.gridVoucher.SelectedRowData.GetValue<string>(dataField).Trim();
            //新值
            String newUserCode = (dataField == "ausercode" ? vaule.UserCode : vaule.FullName);
            //新Id
            String newTypeId = (idName == "inputid" ? vaule.FullName : vaule.TypeId);

            Column sColumn = Form.gridVoucher.FindColumn(dataField);
            IHashObject sRowData;
            if (Form.cbModify.IsChecked)
            {
                sRowData = Form.gridVoucher.SelectedRowData;
                sRowData[dataField] = newUserCode;
                sRowData[idName] = newTypeId;
                Form.gridVoucher.SetRowColumnBackColor(Form.gridVoucher.SelectedRowIndex, sColumn, "");
                Form.gridVoucher.ModifySelectedRowData(sRowData);
            }
            else
            {
                // With CheckEmpty false, an empty old value still matches, so every row with an
                // empty field is filled. With CheckEmpty true and an empty old value, only the
                // selected row is filled below.
                if ((CheckEmpty && !String.IsNullOrEmpty(sValue)) || (!CheckEmpty))
                {
                    for (int i = 0; i < Form.gridVoucher.DataSource.Count; i++)
                    {
                        sRowData = Form.gridVoucher.DataSource[i] as HashObject;
                        // Compares each row's stored text exactly against the trimmed old value of
                        // the selected row.
                        if (sRowData.GetValue<string>(dataField) == sValue)
                        {
                            sRowData[dataField] = newUserCode;
                            sRowData[idName] = newTypeId;
                            Form.gridVoucher.SetRowColumnBackColor(i, sColumn, "");
                            Form.gridVoucher.ModifyRowData(i, sRowData, true);
                        }
                    }
                }
                if (CheckEmpty)
                {
                    // With CheckEmpty true the selected row is always written, even when the bulk
                    // pass already updated it.
                    sRowData = Form.gridVoucher.SelectedRowData;
                    sRowData[dataField] = newUserCode;
                    sRowData[idName] = newTypeId;
                    Form.gridVoucher.SetRowColumnBackColor(Form.gridVoucher.SelectedRowIndex, sColumn, "");
                    Form.gridVoucher.ModifySelectedRowData(sRowData);
                }
            }
        }


        //科目  
        internal void Atype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            SelectorIntf.SelectAtype(null, sOptions, delegate(List<BaseInfo> result)
            {
                // Only the first selected entry is used. For "ausercode" the cell gets UserCode
                // and atypeid gets TypeId.
                ModifyCellData("ausercode", "atypeid", result[0]);
            });
        }
        //摘要
        internal void Zdtype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            SelectorIntf.SelectOPtype(null, new List<BaseSelectOption>(), delegate(List<BaseInfo> result)
            {
                // For the "inputid" id, both the cell and the id get the entry's FullName.
                ModifyCellData("zd_efullname", "inputid", result[0]);
            });
        }
        //部门
        internal void Dtype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            sOptions.Add(BaseSelectOption.DState_18);
            SelectorIntf.SelectDtype(null, sOptions, delegate(List<BaseInfo> result)
            {
                // Like the other selectors below, the cell gets FullName and the id column gets
                // TypeId.
                ModifyCellData("dfullname", "dtypeid", result[0]);
            });
        }
        //业务员
        internal void Etype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            sOptions.Add(BaseSelectOption.DState_18);
            SelectorIntf.SelectEtype(null, sOptions, delegate(List<BaseInfo> result)
            {
                ModifyCellData("efullname", "etypeid", result[0]);
            });
        }
        //币种
        internal void Bvtype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            sOptions.Add(BaseSelectOption.DState_18);
            SelectorIntf.SelectBStype(null, sOptions, delegate(List<BaseInfo> result)
            {
                ModifyCellData("bvbfullname", "btypeid", result[0]);
            });
        }
        //汇率
        internal void Bctype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            sOptions.Add(BaseSelectOption.DState_18);
            SelectorIntf.SelectBCtype(null, sOptions, delegate(List<BaseInfo> result)
            {
                ModifyCellData("bcbfullname", "ctypeid", result[0]);
            });
        }
        //项目大类
        internal void Mtype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            sOptions.Add(BaseSelectOption.DState_18);
            SelectorIntf.SelectMtype(null, sOptions, delegate(List<BaseInfo> result)
            {
                ModifyCellData("mfullname", "mtypeid", result[0]);
            });
        }
        //项目
        internal void Jtype_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            List<BaseSelectOption> sOptions = new List<BaseSelectOption>();
            sOptions.Add(BaseSelectOption.Hide);
            sOptions.Add(BaseSelectOption.DState_18);
            SelectorIntf.SelectJtype(null, sOptions, delegate(List<BaseInfo> result)
            {
                ModifyCellData("jfullname", "jtypeid", result[0]);
            });
        }

        //帮助按钮
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this page.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("文件/凭证导入导出", false);
        }
        #endregion

        #region 动态设置下拉框控件过滤器参数
        internal void OnOtherSelectorInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn sColumn = sender as SelectorColumn;
            // Filter parameters are reset on every selector open, so an earlier filter does not
            // carry over.
            sColumn.SelectorPageParams["filterStr"] = "";//保证每次过滤器初始为空
            sColumn.SelectorPageParams["isFilter"] = false; //在新增换汇类型的时候发现有过滤器值的影响
        }

        #region 供应商 客户
        internal void Foreign_DoubleClick(object sender, EventArgs e)
        {
            if (Form.gridVoucher.SelectedRowData == null) return;
            SelectorIntf.SelectForeign(null, delegate(List<BaseInfo> result)
            {
                    // CheckEmpty true: an empty foreignname fills only the selected row instead of
                    // every empty row.
                    ModifyCellData("foreignname", "foreignid", result[0],true);
            });
        }
        #endregion

        #endregion

        #endregion

    }
}
