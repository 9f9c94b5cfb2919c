/*
 * Builds the header ("master") data that a bill report prints, as an ordered list of field
 * descriptors plus a name-to-value map that receive the same entries in the same order.
 * LoadPrintMasterData is the entry point: it gives the event args a fresh map and then calls the
 * virtual InitPrintMasterData. That method fills both collections from fixed session and bill
 * values, from the visible editor controls on the form, from three bill-title selectors, and
 * finally from a QR code image that it uploads through the service.
 */
using System;
using System.Text;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using System.Windows;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据查找基类
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService>
        : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight,
          BillSelector.ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage,
          BillSelector.ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// 初始化报表主栏字段数据
        /// </summary>
        /// <param name="masterFields">主栏字段列表</param>
        /// <param name="masterData">主栏字段数据</param>
        protected virtual void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool IsUsingCarpaReport)
        {
            // The field list is emptied before any entries are added, so repeated calls do not
            // pile up stale fields. The map is not cleared here; the caller hands it over, and
            // LoadPrintMasterData passes a new one.
            masterFields.Clear();

            // Each fixed field repeats one pattern: the display name doubles as the data field
            // key, and the name/value pair is added to the list and to the map. These fixed names
            // skip FindSameFieldName; only the control-derived names below go through it.
            MasterFieldData v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "表名";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = this.Form.Title;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "系统日期";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            // The date uses a four-digit year, then two-digit month and day, separated by hyphens.
            // It does not depend on the culture, unlike the long time string in the next field.
            v_MasterFieldData.value = System.DateTime.Now.ToString("yyyy-MM-dd");
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "系统时间";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = System.DateTime.Now.ToLongTimeString();
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "登录日期";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = FBills.defaultLogOnDate;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "操作员";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = GlobalStaticParams.CurrOperatorName;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "公司名称";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = GlobalStaticParams.CompanyName;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "公司地址";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = GlobalStaticParams.Address;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "公司电话";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = GlobalStaticParams.Telephone;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "会计年度";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = GlobalStaticParams.CurrentYear;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "制单人";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            // The creator is the stored input name of the loaded bill when that name is non-empty.
            // Otherwise, for example on a new bill with no name yet, it is the operator currently
            // logged in.
            v_MasterFieldData.value = string.IsNullOrEmpty(BillOldBillInfo.obInputName) ? ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName : BillOldBillInfo.obInputName;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "保存时间";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = this.saveTime;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "修改时间";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = this.modifyTime;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "修改人";
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            v_MasterFieldData.value = this.modifyPerson;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);

            // The auditor field is printed only while its label is shown on the form. A bill whose
            // auditor label is hidden has no such key in the map at all.
            if (lbAuditor.IsVisible)
            {
                v_MasterFieldData = new MasterFieldData();
                v_MasterFieldData.name = "审核人";
                v_MasterFieldData.dataField = v_MasterFieldData.name;
                v_MasterFieldData.value = lbAuditor.Text;
                masterFields.Add(v_MasterFieldData);
                masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
            }

            // Each remaining control on the form becomes at most one field. Containers, grids,
            // popup menus, layout blocks and invisible controls are skipped. The skip tests read
            // this.Form.Controls, while the type tests and values read the form parameter at the
            // same index i.
            string v_Name;
            for (int i = 0; i < this.Form.Controls.Count; i++)
            {
                // The tests run in order and the first match wins. A control that satisfies more
                // than one of the type tests below is handled only by the earliest branch.
                if (this.Form.Controls[i] is PanelBase || this.Form.Controls[i] is RootPanel || this.Form.Controls[i] is DataGrid)
                    continue;
                else if (this.Form.Controls[i] is PopupMenu)
                    continue;
                else if (this.Form.Controls[i] is HBlock || this.Form.Controls[i] is VBlock)
                    continue;
                else if (!(this.Form.Controls[i] as Control).IsVisible)
                    continue;
                else if (form.Controls[i] is XWSelectorEdit)
                {
                    // The field name is the control's ReportField when that is set, else its
                    // Label. The name then passes through ReplaceSpecialChar and then
                    // FindSameFieldName, which sees the map as filled so far. The value printed is
                    // the control's displayed Text, not any underlying id.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as XWSelectorEdit).ReportField) ? (form.Controls[i] as XWSelectorEdit).ReportField : (form.Controls[i] as XWSelectorEdit).Label;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    v_MasterFieldData.value = (form.Controls[i] as XWSelectorEdit).Text;
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (form.Controls[i] is DateEdit)
                {
                    // Same naming as the selector branch: ReportField, else Label. Dates are
                    // printed as the text shown in the editor, so their format follows the
                    // control.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as DateEdit).ReportField) ? (form.Controls[i] as DateEdit).ReportField : (form.Controls[i] as DateEdit).Label;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    v_MasterFieldData.value = (form.Controls[i] as DateEdit).Text;
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (form.Controls[i] is ButtonEdit)
                {
                    // Button editors use the same ReportField-or-Label name and print their shown
                    // text.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as ButtonEdit).ReportField) ? (form.Controls[i] as ButtonEdit).ReportField : (form.Controls[i] as ButtonEdit).Label;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    v_MasterFieldData.value = (form.Controls[i] as ButtonEdit).Text;
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (form.Controls[i] is TextEdit)
                {
                    // Text editors use the same ReportField-or-Label name and print their shown
                    // text.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as TextEdit).ReportField) ? (form.Controls[i] as TextEdit).ReportField : (form.Controls[i] as TextEdit).Label;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    v_MasterFieldData.value = (form.Controls[i] as TextEdit).Text;
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (form.Controls[i] is NumberEdit)
                {
                    // Number editors print their Text, the formatted string as displayed, rather
                    // than a numeric value.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as NumberEdit).ReportField) ? (form.Controls[i] as NumberEdit).ReportField : (form.Controls[i] as NumberEdit).Label;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    v_MasterFieldData.value = (form.Controls[i] as NumberEdit).Text;
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (form.Controls[i] is DropDownEdit)
                {
                    // Drop-down editors print the text of the current selection.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as DropDownEdit).ReportField) ? (form.Controls[i] as DropDownEdit).ReportField : (form.Controls[i] as DropDownEdit).Label;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    v_MasterFieldData.value = (form.Controls[i] as DropDownEdit).Text;
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (form.Controls[i] is CheckBox)
                {
                    // A CMCheckBox whose CanPrint is false is left out entirely. Other check boxes
                    // always produce a field.
                    if (form.Controls[i] is CMCheckBox && !((CMCheckBox)form.Controls[i]).CanPrint)
                        continue;
                    // Check boxes fall back to their Text rather than a Label when no ReportField
                    // is set. This is because their caption is their own text.
                    v_Name = !string.IsNullOrEmpty((form.Controls[i] as CheckBox).ReportField) ? (form.Controls[i] as CheckBox).ReportField : (form.Controls[i] as CheckBox).Text;
                    v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                    v_Name = FindSameFieldName(v_Name, masterData);
                    v_MasterFieldData = new MasterFieldData();
                    v_MasterFieldData.name = v_Name;
                    // The checked state is rendered as 是 when checked and 否 otherwise. A false or
                    // unset IsChecked gives 否.
                    v_MasterFieldData.value = !(form.Controls[i] as CheckBox).IsChecked ? "否" : "是";
                    v_MasterFieldData.dataField = v_MasterFieldData.name;
                    masterFields.Add(v_MasterFieldData);
                    masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                }
                else if (this.Form.Controls[i] is Label)
                {
                    // The print-count label is matched by reference and always gets the fixed name
                    // 打印次数. That name does not pass through ReplaceSpecialChar or
                    // FindSameFieldName.
                    if (this.Form.Controls[i] == lbPrintCount)
                    {
                        v_MasterFieldData = new MasterFieldData();
                        v_MasterFieldData.name = "打印次数";
                        v_MasterFieldData.value = lbPrintCount.Text;
                        v_MasterFieldData.dataField = v_MasterFieldData.name;
                        masterFields.Add(v_MasterFieldData);
                        masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                    }
                    else if (!((this.Form.Controls[i] as Label).Tag is TLabelWordColor))
                    {
                        // Labels whose Tag is a TLabelWordColor are skipped. Every other label
                        // uses the same ReportField-or-Label naming and prints its Text.
                        v_Name = !string.IsNullOrEmpty((form.Controls[i] as Label).ReportField) ? 
                            (form.Controls[i] as Label).ReportField : (form.Controls[i] as Label).Label;
                        v_Name = CommonFunc.ReplaceSpecialChar(v_Name);
                        v_Name = FindSameFieldName(v_Name, masterData);
                        v_MasterFieldData = new MasterFieldData();
                        v_MasterFieldData.name = v_Name;
                        v_MasterFieldData.value = (form.Controls[i] as Label).Text;
                        v_MasterFieldData.dataField = v_MasterFieldData.name;
                        masterFields.Add(v_MasterFieldData);
                        masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
                    }
                }
            }

            // The three bill-title entries (Oar, Our, Store) are each checked on their own. Any
            // entry whose Controls is set is cast to XWSelectorEdit and handed to
            // SetBtypePrintData, which adds its fields to the same list and map. The new
            // XWSelectorEdit created here is replaced before any use.
            XWSelectorEdit v_dKind = new XWSelectorEdit();
            if (FBills.BillTitles[TBillTitleProperty.BtypeOar].Controls != null)
            {
                v_dKind = FBills.BillTitles[TBillTitleProperty.BtypeOar].Controls as XWSelectorEdit;
                this.SetBtypePrintData(v_dKind, masterFields, masterData);
            }
            if (FBills.BillTitles[TBillTitleProperty.BtypeOur].Controls != null)
            {
                v_dKind = FBills.BillTitles[TBillTitleProperty.BtypeOur].Controls as XWSelectorEdit;
                this.SetBtypePrintData(v_dKind, masterFields, masterData);
            }
            if (FBills.BillTitles[TBillTitleProperty.BtypeStore].Controls != null)
            {
                v_dKind = FBills.BillTitles[TBillTitleProperty.BtypeStore].Controls as XWSelectorEdit;
                this.SetBtypePrintData(v_dKind, masterFields, masterData);
            }
            // The image name is the client ID plus ".png". For a client ID "abc" this gives
            // "abc.png", so each client writes to its own file name.
            string imgName = PushServiceClientDelegate.ClientID + ".png";
            // The QR code bytes are uploaded under that name before the field is built. The field
            // carries only a URL to the uploaded file, not the image itself.
            this.Service.UploadQRCode(this.imgBtnQRcode.QrCode.GetBytes(), imgName);
            v_MasterFieldData = new MasterFieldData();
            v_MasterFieldData.name = "二维码";
            // The URL is the application's source URI resolved against "../", which is one
            // directory above the folder that holds the source. The image page name and the query
            // with the image name are appended to it. For "abc.png" the value ends in
            // "GoodsImage.gspx?ImageName=abc.png".
            v_MasterFieldData.value = new Uri(Application.Current.Host.Source, "../").ToString() + "GoodsImage.gspx?ImageName=" + imgName;
            v_MasterFieldData.dataField = v_MasterFieldData.name;
            // hasValue and imageInfo mark this field as an image for the report. Its width and
            // height are copied from the QR code control, so the printed size matches the
            // on-screen code.
            v_MasterFieldData.hasValue = true;
            Galbenia.Windows.Common.ReportImageInfo v_ReportImageInfo = new Galbenia.Windows.Common.ReportImageInfo();
            v_ReportImageInfo.width = this.imgBtnQRcode.QrCode.Width;
            v_ReportImageInfo.height = this.imgBtnQRcode.QrCode.Height;
            v_MasterFieldData.imageInfo = v_ReportImageInfo;
            masterFields.Add(v_MasterFieldData);
            masterData.Add(v_MasterFieldData.name, v_MasterFieldData.value);
        }

        /// <summary>
        /// 加载主栏字段数据
        /// </summary>
        /// <param name="e">参数</param>
        protected void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // A new HashObject replaces any map the args already held. Combined with the list
            // being cleared in InitPrintMasterData, each report check starts from empty
            // collections. The virtual call lets derived bill actions add or change fields, and it
            // receives the sending report's form and its IsUsingCarpaReport flag.
            e.MasterData = new HashObject();
            this.InitPrintMasterData(e.MasterFields, e.MasterData, e.Sender.Form, e.Sender.IsUsingCarpaReport);
        }
    }
}
