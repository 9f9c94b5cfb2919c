/*
 * Builds a bill's print data, runs the print and preview workflow, and supplies grid edit checks
 * and the downstream-bill menu for the bill action. DoBeforePrint is the entry point. It applies
 * the system-setting gates (save before printing, print only formal bills, print password), then
 * calls LoadPrintData and asks the event args to run the report. LoadPrintData fills the master
 * data and then the detail data by one of two paths. The Carpa path uses every visible CMXWGrid on
 * the form; the older path uses a single grid chosen by the print grid mode. DoAfterReport then
 * either resets the form for a new bill or refreshes the print-count label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using GlobalStaticParams = ClientCommonLibrary.Common.GlobalStaticParams;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using CommonClient.CommonBox;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据主模块Action基类
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public abstract partial class BillParentAction<TForm, TService> :
        PageAction<TForm, TService>,
        BillForm,
        IPrintReportInterceptor,
        IPrintReportCheckRight,
        ISelectorParentForm,
        IBillCheckColumnCanModify,
        IPrintGetPtypeImage,
        ICheckKRight,
        ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {

        #region IPrintReportInterceptor Members

        /// <summary>
        /// 加载表体打印数据
        /// </summary>
        /// <param name="e"></param>
        private void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // DetailDataList is created first so the Add calls below have a target. In mode 0 the
            // existing list is passed to BuildPrintData, and its result replaces the list.
            if (e.DetailDataList == null) e.DetailDataList = new HashObject();

            //加载表体数据
            if (PrintGridMode == 0)
                e.DetailDataList = BuildPrintData(e.Sender.Grid, e.DetailDataList);
            else
            {
                // In any mode other than 0, the field printGridMode picks the grid: 2 prints
                // billOtherGrid when it exists, and every other value falls back to billMainGrid.
                // With neither grid present, no detail data is added.
                if (printGridMode == 2 && billOtherGrid != null)
                    e.DetailDataList.Add(billOtherGrid.Name, PrintCommon.GetGridPrintData(billOtherGrid, FBillSerialNo, FBills.realvchtype));
                else if (billMainGrid != null)
                    e.DetailDataList.Add(billMainGrid.Name, PrintCommon.GetGridPrintData(billMainGrid, FBillSerialNo, FBills.realvchtype));
            }

            // When this setting check returns true, columns hidden on screen are left out of the
            // printed field list even if they are marked ReportVisible.
            bool hideColumn = GlobalStaticParams.CheckSysCon((int)TSystemCon.DisplayMainGridAllColumn);

            //加载表体字段
            DetailFieldData detailData = new DetailFieldData();
            IHashObjectList list = new HashObjectList();
            //加载表体的查询 模板
            DetailFieldDataCollection detailFields = new DetailFieldDataCollection();
            // The field list is built for one grid only, chosen by the same mode rule as the data
            // above. In mode 2 with no billOtherGrid there is no fallback to the main grid, so
            // DetailFields can remain unset and reach the placeholder at the end.
            if (printGridMode == 2)
            {
                if (billOtherGrid != null)
                {
                    if (e.DetailFields == null) e.DetailFields = new HashObject();
                    // Clearing drops any groups from an earlier run, so only this grid's group is
                    // registered under DetailFields.
                    e.DetailFields.Clear();
                    for (int i = 0; i < billOtherGrid.Columns.Count; i++)
                    {
                        Column gridColumn = billOtherGrid.Columns[i];
                        // A column must be ReportVisible to print. For example, a column with
                        // ReportVisible true and IsVisible false is skipped when hideColumn is
                        // true and included when it is false.
                        if (!gridColumn.ReportVisible) continue;
                        if (hideColumn && !gridColumn.IsVisible)
                            continue;

                        detailData = new DetailFieldData();
                        // Each field is grouped under the grid's Name, the same key under which
                        // the grid's rows were added to DetailDataList.
                        detailData.groupName = billOtherGrid.Name;
                        detailData.dataField = gridColumn.DataField;
                        detailData.name = gridColumn.ReportField;
                        detailData.hidden = false;
                        detailFields.Add(detailData);

                    }
                    #region 生成赠品名称等数据

                    #region 序列号
                    // The serial-number field is appended only when the grid maps Serialno to a
                    // non-empty database column name.
                    if (!string.IsNullOrEmpty(billOtherGrid.CMVchNumbers[TBillColumnNumField.Serialno].szDataBaseName))
                    {
                        detailData = new DetailFieldData();
                        detailData.groupName = billOtherGrid.Name;
                        detailData.dataField = "序列号";
                        detailData.name = "序列号";
                        detailData.hidden = false;
                        detailFields.Add(detailData);
                    }
                    #endregion

                    #region 存货图片
                    // When the grid has CMPrintImage set, four fields are appended after the
                    // columns. Three image fields use the SysDef print image size, and the QR-code
                    // field is fixed at 120 by 120.
                    if (null != billOtherGrid && billOtherGrid.CMPrintImage)
                    {
                        detailData = new DetailFieldData();
                        detailData.groupName = billOtherGrid.Name;
                        detailData.dataField = "Image1";
                        detailData.name = "存货图片1";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                        detailFields.Add(detailData);

                        detailData = new DetailFieldData();
                        detailData.groupName = billOtherGrid.Name;
                        detailData.dataField = "Image2";
                        detailData.name = "存货图片2";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                        detailFields.Add(detailData);

                        detailData = new DetailFieldData();
                        detailData.groupName = billOtherGrid.Name;
                        detailData.dataField = "Image3";
                        detailData.name = "存货图片3";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                        detailFields.Add(detailData);


                        detailData = new DetailFieldData();
                        detailData.groupName = billOtherGrid.Name;
                        detailData.dataField = "PtypeQrCode";
                        detailData.name = "存货二维码";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(120, 120);
                        detailFields.Add(detailData);
                    }
                    #endregion

                    #endregion
                    // The whole collection is stored under the grid's name, matching the group
                    // name given to each field.
                    e.DetailFields.Add(billOtherGrid.Name, detailFields);
                }
            }
            else if (billMainGrid != null)
            {
                // This block builds the same field list as the branch above, but for the main
                // grid, and applies to every mode other than 2.
                if (e.DetailFields == null) e.DetailFields = new HashObject();
                e.DetailFields.Clear();
                for (int i = 0; i < billMainGrid.Columns.Count; i++)
                {
                    Column gridColumn = billMainGrid.Columns[i];
                    if (!gridColumn.ReportVisible) continue;
                    if (hideColumn && !gridColumn.IsVisible)
                        continue;

                    detailData = new DetailFieldData();
                    detailData.groupName = billMainGrid.Name;
                    detailData.dataField = gridColumn.DataField;
                    detailData.name = gridColumn.ReportField;
                    detailData.hidden = false;
                    detailFields.Add(detailData);

                }
                #region 生成赠品名称等数据

                #region 序列号
                if (!string.IsNullOrEmpty(billMainGrid.CMVchNumbers[TBillColumnNumField.Serialno].szDataBaseName))
                {
                    detailData = new DetailFieldData();
                    detailData.groupName = billMainGrid.Name;
                    detailData.dataField = "序列号";
                    detailData.name = "序列号";
                    detailData.hidden = false;
                    detailFields.Add(detailData);
                }
                #endregion

                #region 存货图片
                if (null != billMainGrid && billMainGrid.CMPrintImage)
                {
                    detailData = new DetailFieldData();
                    detailData.groupName = billMainGrid.Name;
                    detailData.dataField = "Image1";
                    detailData.name = "存货图片1";
                    detailData.hidden = false;
                    detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                    detailFields.Add(detailData);

                    detailData = new DetailFieldData();
                    detailData.groupName = billMainGrid.Name;
                    detailData.dataField = "Image2";
                    detailData.name = "存货图片2";
                    detailData.hidden = false;
                    detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                    detailFields.Add(detailData);

                    detailData = new DetailFieldData();
                    detailData.groupName = billMainGrid.Name;
                    detailData.dataField = "Image3";
                    detailData.name = "存货图片3";
                    detailData.hidden = false;
                    detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                    detailFields.Add(detailData);

                    detailData = new DetailFieldData();
                    detailData.groupName = billMainGrid.Name;
                    detailData.dataField = "PtypeQrCode";
                    detailData.name = "存货二维码";
                    detailData.hidden = false;
                    detailData.imageInfo = new ReportImageInfo(120, 120);
                    detailFields.Add(detailData);
                }
                #endregion

                #endregion
                e.DetailFields.Add(billMainGrid.Name, detailFields);
            }


            // This fallback runs only when no grid branch ran and no DetailFields came in. It
            // registers a single hidden placeholder field under the group "grid". A non-null
            // DetailFields passed in by the caller is kept unchanged when no grid is present.
            if (e.DetailFields == null)
            {
                e.DetailFields = new HashObject();
                detailData = new DetailFieldData();
                detailData.groupName = "grid";
                detailData.dataField = "数据";
                detailData.name = "数据";
                detailData.hidden = true;
                detailFields.Add(detailData);
                e.DetailFields.Add("grid", detailFields);
            }
        }

        /// <summary>
        /// 加载表体打印数据
        /// </summary>
        /// <param name="e"></param>
        private void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The setting has the same meaning as in the older path: when it is true, columns
            // hidden on screen are not printed.
            bool hideColumn = GlobalStaticParams.CheckSysCon((int)TSystemCon.DisplayMainGridAllColumn);

            // Every visible DataGrid among the form's direct controls is collected, so several
            // detail grids can print in one report.
            List<DataGrid> grids = new List<DataGrid>();
            //加载表体字段
            DetailFieldData detailData = new DetailFieldData();
            //加载表体的查询 模板
            DetailFieldDataCollection detailFields = new DetailFieldDataCollection();
            //usingCarpaReport
            for (int i = 0; i < e.Sender.Form.Controls.Count; i++)
            {
                if (e.Sender.Form.Controls[i] is DataGrid)
                {
                    if (((DataGrid)e.Sender.Form.Controls[i]).IsVisible)
                    {
                        grids.Add(e.Sender.Form.Controls[i] as DataGrid);
                    }
                }
            }

            // With no visible grid, the method returns before touching DetailFields or
            // DetailDataList, so they keep whatever they held (possibly null).
            if (grids.Count <= 0) return;

            if (e.DetailFields == null) e.DetailFields = new HashObject();
            if (e.DetailDataList == null) e.DetailDataList = new HashObject();
            // Both collections are emptied so they hold only the grids found on this run, each
            // keyed by its name.
            e.DetailFields.Clear();
            e.DetailDataList.Clear();

            for (int j = 0; j < grids.Count; j++)
            {
                    DataGrid billGrid = grids[j];
                    // Grids that are not CMXWGrid contribute neither data nor fields.
                    if (!(billGrid is CMXWGrid)) continue;

                //打印时需要关闭存货图片的加载，保证平台打印机用户能够打印带图片的功能
                //不然会导致表体sql超长出现报错提示
                bool isPrintImageTemp = (billGrid as CMXWGrid).CMPrintImage;
                // The original flag was saved above and is written back once this grid's fields
                // are registered, so the change lasts only for this grid's pass.
                if (e.ExecuteAction == ReportExecuteAction.PreView)
                {
                    (billGrid as CMXWGrid).CMPrintImage = false;
                }

                    // Data is fetched after the flag change, so a preview collects rows with image
                    // loading turned off.
                    e.DetailDataList.Add(billGrid.Name, PrintCommon.GetGridPrintData(billGrid as CMXWGrid, FBillSerialNo, FBills.realvchtype));

                    // Each grid gets a fresh collection, so one grid's fields never appear in
                    // another grid's group.
                    detailFields = new DetailFieldDataCollection();

                    for (int i = 0; i < billGrid.Columns.Count; i++)
                    {
                        Column gridColumn = billGrid.Columns[i];
                        if (!gridColumn.ReportVisible) continue;
                        if (hideColumn &&!gridColumn.IsVisible)
                            continue;

                        detailData = new DetailFieldData();
                        detailData.groupName = billGrid.Name;
                        detailData.dataField = gridColumn.DataField;
                        detailData.name = gridColumn.ReportField;
                        detailData.hidden = false;
                        detailFields.Add(detailData);

                    }

                    #region 序列号
                    // Unlike the older path, CMVchNumbers is checked for null before its Serialno
                    // entry is read.
                    if ((billGrid as CMXWGrid).CMVchNumbers != null
                        && !string.IsNullOrEmpty((billGrid as CMXWGrid).CMVchNumbers[TBillColumnNumField.Serialno].szDataBaseName))
                    {
                        detailData = new DetailFieldData();
                        detailData.groupName = billGrid.Name;
                        detailData.dataField = "序列号";
                        detailData.name = "序列号";
                        detailData.hidden = false;
                        detailFields.Add(detailData);
                    }
                    #endregion

                    #region 存货图片
                    // During a preview this is false because the flag was cleared above, so no
                    // image or QR fields are added. When printing, the grid's own setting decides.
                    if (billGrid is CMXWGrid && (billGrid as CMXWGrid).CMPrintImage)
                    {
                        detailData = new DetailFieldData();
                        detailData.groupName = billGrid.Name;
                        detailData.dataField = "Image1";
                        detailData.name = "存货图片1";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                        detailFields.Add(detailData);
                                          
                        detailData = new DetailFieldData();
                        detailData.groupName = billGrid.Name;
                        detailData.dataField = "Image2";
                        detailData.name = "存货图片2";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                        detailFields.Add(detailData);
                                          
                        detailData = new DetailFieldData();
                        detailData.groupName = billGrid.Name;
                        detailData.dataField = "Image3";
                        detailData.name = "存货图片3";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(SysDef.PrintImageWidth, SysDef.PrintImageHeight);
                        detailFields.Add(detailData);

                        detailData = new DetailFieldData();
                        detailData.groupName = billGrid.Name;
                        detailData.dataField = "PtypeQrCode";
                        detailData.name = "存货二维码";
                        detailData.hidden = false;
                        detailData.imageInfo = new ReportImageInfo(120, 120);
                        detailFields.Add(detailData);
                    }


                #endregion


                // The grid's fields are registered under its name, the same key its rows were
                // added under in DetailDataList.
                e.DetailFields.Add(billGrid.Name, detailFields);

                (billGrid as CMXWGrid).CMPrintImage = isPrintImageTemp;

            }
        }


        /// <summary>
        /// 加载单据打印数据
        /// </summary>
        /// <param name="e"></param>
        private void LoadPrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //加载表头打印数据
            LoadPrintMasterData(ref e);
            //加载表体，表体字段及表体查询模板
            if (e.Sender.IsUsingCarpaReport) LoadCarpaPrintDetailData(ref e);
            else LoadOldPrintDetailData(ref e);
        }

        /// <summary>
        /// Empty hook that DoBeforePrint calls after the save-before-print prompt, whichever button
        /// is chosen; derived actions can override it.
        /// </summary>
        protected virtual void AfterPrintSave()
        {
        }

        /// <summary>
        /// 打印审核前业务处理
        /// </summary>
        /// <param name="e"></param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // With PrintBillMustSave on, a bill that is being added or modified, or that is only
            // temporarily saved, triggers a prompt. DoBeforePrint then returns without loading
            // data or running the report, whichever button is chosen.
            if (GlobalStaticParams.CheckSysCon((int)TSystemCon.PrintBillMustSave))
            {
                if (BillModifyState == TBillModifyState.Add ||
                    BillModifyState == TBillModifyState.Modify ||
                    BillState == TBillState.TemporarySave)
                {
                    MessageBox.Ask("打印前请先保存单据，按[保存]键开始保存，按[取消]键将不做任何处理返回到录入窗口。", new string[] { "保存", "取消" }, index =>
                    {
                        // Index 0 is the Save button. AfterPrintSave runs for both choices.
                        if (index == 0) DoSave();
                        AfterPrintSave();
                    });
                    return;
                }
            }

            // The && conditions bind tighter than ||, so the error fires when the state is outside
            // the allowed list or the form is not in Browse. For example, BillState Normal with
            // BillModifyState Modify still raises the error.
            if (GlobalStaticParams.CheckSysCon((int)TSystemCon.CanNotPreBill))
            {
                if (BillState != TBillState.Normal &&
                    BillState != TBillState.Modified &&
                    BillState != TBillState.Empty &&
                    BillState != TBillState.Reversed &&
                    BillState != TBillState.CantModify &&
                    BillState != TBillState.BbcSaved &&
                    BillState != TBillState.ComplexInputSaved
                    || BillModifyState != TBillModifyState.Browse)
                {
                    CommonFunc.ThrowErrorMsg("根据系统配置，你只能打印正式的单据。");
                }

            }

            // The print-password check is skipped for bills in the Add, Edit, HasDeleted or
            // TempInput states.
            if (BillState != TBillState.Add
                && BillState != TBillState.Edit
                && BillState != TBillState.HasDeleted
                && BillState != TBillState.TempInput)
            {
                // When the service reports a print password for this bill, a modal password form
                // is shown. Data loading and the report run only from its success handler, and the
                // method returns here.
                if (base.Service.CheckPrintPass(FBills.realvchtype, FBills.vchcode))
                {
                    var action = new InputPrintPassAction();

                    action.Form.ShowModal();
                    action.OnSuccessed += () =>
                    {
                        // e is captured by the lambda, so the data is loaded into the same event
                        // args object the report then uses.
                        LoadPrintData(ref e);
                        e.DoReport();
                    };
                    return;
                }
            }

            // This is the normal path, taken when no gate returned early: load all print data,
            // then run the report.
            LoadPrintData(ref e);
            e.DoReport();
        }

        /// <summary>
        /// 打印审核后业务处理
        /// </summary>
        /// <param name="e"></param>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
            // isPrint is true only for an actual print, not for a preview, and it decides whether
            // the print count is incremented below.
            bool isPrint = (e.ExecuteAction == ReportExecuteAction.Print);

            // With IsKeepToBill on after a save-and-new, the form is reset to a blank new bill and
            // the print-count refresh is skipped. vchcode is set to 0 so the form no longer refers
            // to the printed bill.
            if (GlobalStaticParams.CheckSysCon((int)TSystemCon.IsKeepToBill)
                &&
                BillSaveLoadState == TBillSaveLoadState.SaveAndNew)
            {
                BillState = TBillState.Add;
                ClearBillData();

                FBills.vchcode = 0;
                BillModifyState = TBillModifyState.New;
                BillSaveLoadState = TBillSaveLoadState.Normal;
                return;
            }

            //刷新打印次数
            if (isPrint)
                Service.UpdatePrintCount(FBills.realvchtype, FBills.vchcode, () =>
                {
                    Service.GetPrintCount(FBills.realvchtype, FBills.vchcode, result => { lbPrintCount.Text = "打印 " + result.ToString() + " 次"; });
                });
            else Service.GetPrintCount(FBills.realvchtype, FBills.vchcode, result => { lbPrintCount.Text = "打印 " + result.ToString() + " 次"; });
        }

        #endregion

        #region IPrintReportCheckRight Members
        /// <summary>
        /// 是否有打印权限
        /// </summary>
        /// <returns></returns>
        public bool HasPrintRight()
        {
            // Returns the Print flag from the form's detail permissions.
            return powerDetail.Detail[FuncDetailPowers.Print];
        }
        #endregion

        #region IPowerDetailRelations Members

        /// <summary>
        /// 检查详细权限限制情况
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public bool CheckDetailLimit(FuncDetailPowers detail)
        {
            // Looks up the requested detail permission in the same powerDetail table.
            return powerDetail.Detail[detail];
        }

        #endregion

        #region IBillCheckColumnCanModify Members
        /// <summary>
        /// 列是否可修改检查
        /// </summary>
        /// <param name="column">需要修改的列</param>
        /// <param name="rowIndex">行号。正数，0为批改列</param>
        /// <param name="data">行数据，修改批改列时，此值为null</param>
        /// <returns></returns>
        public virtual bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Only bill types listed as having gift rows are restricted. For any other bill type
            // this base check allows every column.
            if(BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype))
            {
                string dataField = column.DataField;
                //如果是赠品，要限制某些列
                if (data != null && (dataField == FBills.BillMainFields[TBillColumnNumField.Numbers].szDataBaseName ||
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Cost].szDataBaseName || 
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Money].szDataBaseName || 
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName ||
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Discount].szDataBaseName || 
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Discount1should].szDataBaseName || 
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Discount1after].szDataBaseName ||
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Discount2after].szDataBaseName || 
                                     dataField == FBills.BillMainFields[TBillColumnNumField.Discount2money].szDataBaseName))
                {
                    // A row whose gift field equals 1 locks these columns. Any other value, such
                    // as 0, leaves them editable.
                    if (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Gift].szDataBaseName) == 1)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 列是否可修改检查
        /// </summary>
        /// <param name="column">需要修改的列</param>
        /// <param name="rowIndex">行号。正数，0为批改列</param>
        /// <param name="rowData">行数据，修改批改列时，此值为null</param>
        /// <returns></returns>
        public bool CheckColumnCanModify(Column column, int rowIndex, IHashObject rowData)
        {
            // Forwards to the virtual ColumnCanModify so derived actions can change the rule
            // without changing the interface method.
            return ColumnCanModify(column, rowIndex, rowData);
        }
        #endregion

        #region 生成下游票据处理
        /// <summary>
        /// 生成下游票据按钮Click事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DobtnBuildBillClick(object sender, EventArgs e)
        {
            // Both controls are found by name. If either is missing, the click does nothing.
            var btnBuildBill = Form.FindControl<Button>("btnBuildBill");
            var pmnBuildBill = Form.FindControl<PopupMenu>("pmnBuildBill");
            if (btnBuildBill != null && pmnBuildBill != null)
            {
                var p = new Point();
                // The menu opens at the button's top-right corner: X is the button's left position
                // plus its width.
                p.X = btnBuildBill.Position.X + btnBuildBill.Width;
                p.Y = btnBuildBill.Position.Y;
                pmnBuildBill.PopupAt(p);
            }
        }

        /// <summary>
        /// 构建通过复制生成下游菜单
        /// </summary>
        /// <param name="sender"></param>
        protected void CreateBillCopyMenu(PopupMenu sender)
        {
            // Items are cleared first so rebuilding the menu does not append duplicates.
            sender.Items.Clear();
            // The menu entries are fetched from the service for the bill's realvchtype each time
            // the menu is built.
            var datas = Service.GetBillCopyMenu(FBills.realvchtype);
            foreach (IHashObject item in datas)
            {
                // Each entry's name becomes the menu text, and its vchtype is stored in Tag for
                // the shared DoCopyBillClick handler.
                var mnu = new MenuItem
                              {
                                  Text = item.GetValue<string>("name"),
                                  Tag = item.GetValue<int>("vchtype")
                              };
                MenuItem menu = mnu;
                menu.Click += DoCopyBillClick;
                sender.Items.Add(menu);
            }
        }
        #endregion
    }
}
