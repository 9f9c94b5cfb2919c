/*
 * Supplies bill-form helpers: it renders the form to JPEG bytes, fills the bill number and date
 * editors, searches grids for a matching row or the next editable column, builds summary text from
 * a template per voucher type, and flattens the main and other grids into print rows.
 * SetBillNumber depends on GetNewBillNumber, which asks the service for a number only when auto
 * numbering is on and the date editor holds text. The summary and print helpers read shared form
 * state such as FBills, the title controls, SumTotal and FBillSerialNo instead of taking it as
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.IO;
using CommonClient.Common;
using Galbenia.Windows.Controls.Extensions;
namespace CommonClient.Bills {
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, ClientCommonLibrary.Common.IBillCheckColumnCanModify, ClientCommonLibrary.Common.IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen where TForm : Form where TService : BillParentServiceProxy {
        /// <summary>
        /// Draws the whole Form into a bitmap with no transform and passes it to GetImageStream, so
        /// the bytes show the form as it currently looks on screen.
        /// </summary>
        private byte[] GetFormImage() {
            byte[] fjImages = null;
            var bit = new WriteableBitmap(Form, null);
            if (bit != null) {
                fjImages = GetImageStream(bit);
            }
            return fjImages;
        }
        /// <summary>
        /// 获取图片流
        /// </summary>
        /// <param name="bitmap">图片</param>
        /// <returns>byte[]</returns>
        private byte[] GetImageStream(WriteableBitmap bitmap) {
            int width = bitmap.PixelWidth;
            int height = bitmap.PixelHeight;
            // Three planes hold red, green and blue; the alpha byte of each pixel is dropped
            // because the JPEG is built in an RGB color space.
            int bands = 3;
            byte[][,] pixels = new byte[bands][,];
            // Each plane is indexed [column, row], that is [x, y], which is the layout the
            // FluxJpeg image constructor receives here.
            for (int i = 0; i < bands; i++) pixels[i] = new byte[width, height];
            for (int row = 0; row < height; row++) {
                for (int col = 0; col < width; col++) {
                    // Pixels is a flat row-major array, so pixel (col,row) sits at width*row+col;
                    // each int packs alpha, red, green and blue from high to low byte, e.g.
                    // 0xFF336699 yields red 0x33, green 0x66 and blue 0x99 after the shifts, as
                    // the byte casts keep only the low eight bits.
                    int pixel = bitmap.Pixels[width * row + col];
                    pixels[0][col, row] = (byte)(pixel >> 16);
                    pixels[1][col, row] = (byte)(pixel >> 8);
                    pixels[2][col, row] = (byte)pixel;
                }
            }

            var cm = new FluxJpeg.Core.ColorModel { colorspace = FluxJpeg.Core.ColorSpace.RGB };
            var outputImage = new FluxJpeg.Core.Image(cm, pixels);
            var outputStream = new MemoryStream();
            // Quality 100 is the highest setting, trading size for fidelity.
            var encoder = new FluxJpeg.Core.Encoder.JpegEncoder(outputImage, 100, outputStream);
            encoder.Encode();
            // Encoding leaves the position at the end, so without this rewind the Read below would
            // copy nothing.
            outputStream.Seek(0, SeekOrigin.Begin); //将位置设为开始位置
            var fJImages = new byte[outputStream.Length];                     //再将文件转为二进制       
            outputStream.Read(fJImages, 0, (int)outputStream.Length);
            return fJImages;
        }
        /// <summary>
        /// Writes a fresh number and raises DoDataChange only when it differs from the current
        /// text; an empty number leaves the shown text unchanged.
        /// </summary>
        protected void SetBillNumber() {
            var num = GetNewBillNumber();
            if (!num.Equals(billNumberEdit.Text)) {
                billNumberEdit.Text = string.IsNullOrEmpty(num) ? billNumberEdit.Text : num;
                DoDataChange(billNumberEdit, null);
            }
        }
        /// <summary>
        /// Sends the real voucher type, voucher code, date text and current number to the service;
        /// an empty result means auto numbering is off or no date is entered.
        /// </summary>
        protected string GetNewBillNumber() {
            if (FBills.autoNumber && !string.IsNullOrEmpty(billDateEdit.Text)) return Service.GetBillNumber(FBills.realvchtype, FBills.vchcode, billDateEdit.Text, billNumberEdit.Text);
            else return "";
        }
        /// <summary>
        /// Starts from the current time, then takes the opening date for initial bills or the
        /// default log-on date otherwise.
        /// </summary>
        protected void SetBillDate() {
            var date = DateTime.Now;
            if (IsIniBill()) DateTime.TryParse(FBills.iniDate, out date);
            else DateTime.TryParse(FBills.defaultLogOnDate, out date);
            // Dates are kept as text with a four-digit year and zero-padded month and day, the
            // same format used for the editor value and text below.
            billDateEdit.DefaultValue = date.ToString("yyyy-MM-dd");
            // Only adding or action states overwrite the shown date, so an opened existing bill
            // keeps its own date; obDate is set to the same text.
            if (BillState == TBillState.BillADD || BillState == TBillState.BillAction) { billDateEdit.Value = date.ToString("yyyy-MM-dd"); billDateEdit.Text = date.ToString("yyyy-MM-dd"); BillOldBillInfo.obDate = billDateEdit.Text; }
        }
        /// <summary>
        /// Returns the index of the first row whose dataField equals value, or -1; null rows and
        /// empty fields are skipped, so an empty value never matches.
        /// </summary>
        protected int FindSame(XWGrid grid, string dataField, string value) {
            var index = -1;
            for (var i = 0; i < grid.RecordCount; i++) {
                var data = grid.FindRowData(i);
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>(dataField))) continue;
                if (data.GetValue<string>(dataField) == value) return i;
            }
            return index;
        }
        /// <summary>
        /// Walks columns in order; after the column bound to dataField is passed, the first later
        /// column that is writable, enabled and visible stops the loop and is returned.
        /// </summary>
        protected Column FindNextEditColumn(XWGrid grid, string dataField) {
            Column result = null;
            var flag = false;
            for (var i = 0; i < grid.Columns.Count; i++) {
                result = grid.Columns[i];
                if (!flag && result.DataField.Equals(dataField)) { flag = true; continue; }
                if (result.IsReadOnly || !result.IsEnabled || !result.IsVisible) continue;
                if (flag) {
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 获取根据公式获取摘要
        /// </summary>
        /// <returns></returns>
        protected virtual string GetAutoSummary(BillData billData) {
            var summaryFormat = GlobalStaticParams.GetBillSummaryText(FBills.realvchtype);
            if (string.IsNullOrEmpty(summaryFormat) || !GlobalStaticParams.CheckSysCon(6)) return "";//，没有自动生成摘要公式或者系统设置不自动生成摘要的
            // The template is lowercased so placeholders match in any case, but inserted values
            // keep their case: "#BType# #Total#" with unit text "North Store" and SumTotal 150
            // becomes "North Store 150".
            var result = summaryFormat.ToLower();
            var sBtypeID = "";
            var sEtypeID = "";
            var sKtypeID = "";
            var sDtypeID = "";
            var sPTypeName = "";
            var sPFcontactName = "";
            var sAtypeName = "";
            var sWorkShopID = "";
            var sWBTypeID = "";
            var SourcevchtypeName = "";
            // A title text is read only when its control exists; otherwise the variable stays
            // empty and its placeholder is replaced by nothing.
            if (FBills.BillTitles[TBillTitleProperty.Btype].Controls != null) sBtypeID = (FBills.BillTitles[TBillTitleProperty.Btype].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.Etype].Controls != null) sEtypeID = (FBills.BillTitles[TBillTitleProperty.Etype].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.Ktype].Controls != null) sKtypeID = (FBills.BillTitles[TBillTitleProperty.Ktype].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.Dtype].Controls != null) sDtypeID = (FBills.BillTitles[TBillTitleProperty.Dtype].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.PFcontact].Controls != null) sPFcontactName = (FBills.BillTitles[TBillTitleProperty.PFcontact].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.WorkShop].Controls != null) sWorkShopID = (FBills.BillTitles[TBillTitleProperty.WorkShop].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.WBtype].Controls != null) sWBTypeID = (FBills.BillTitles[TBillTitleProperty.WBtype].Controls as SelectorEdit).Text;
            if (FBills.BillTitles[TBillTitleProperty.Sourcevchtype].Controls != null) SourcevchtypeName = (FBills.BillTitles[TBillTitleProperty.Sourcevchtype].Controls as XWSelectorEdit).Text;
            // For voucher type 21 the #ktype# value comes from the Stype title control instead.
            if (FBills.vchtype == 21) sKtypeID = (FBills.BillTitles[TBillTitleProperty.Stype].Controls as SelectorEdit).Text;
            result = result.Replace("#btype#", sBtypeID);
            result = result.Replace("#etype#", sEtypeID);
            result = result.Replace("#ktype#", sKtypeID);
            result = result.Replace("#dtype#", sDtypeID);
            result = result.Replace("#sourcevchtype#", SourcevchtypeName);
            result = result.Replace("#workshop#", sWorkShopID);
            result = result.Replace("#wbtype#", sWBTypeID);
            // Takes the name from the first Normal detail with a non-empty id: the account for
            // footer voucher types, otherwise the product when the main grid exists.
            foreach (BillDetail data in billData.Details) {
                if (BillBasicConfig.PFootVchTypes.Contains(FBills.vchtype)) {
                    if (data.usedtype == (int)TUsedType.Normal && !data.atypeid.Equals(string.Empty)) {
                        sAtypeName = data.afullname; break;
                    }
                }
                else if (billMainGrid != null) {
                    if (data.usedtype == (int)TUsedType.Normal && !data.ptypeid.Equals(string.Empty)) {
                        sPTypeName = data.pfullname;
                        break;
                    }
                }
            }
            result = result.Replace("#ptype#", sPTypeName);
            // Type 204 fills #total# here, from SumTotal in mode 0 or the trimmed tax-total editor
            // (empty becomes "0") otherwise; later #total# replacements then find nothing.
            if (FBills.vchtype == 204) {
                if (BillTypeMode == 0) result = result.Replace("#total#", SumTotal.ToString());
                else {
                    string total = (FBills.BillTitles[TBillTitleProperty.ETotaltaxaction].Controls as NumberEdit).Text.Trim();
                    total = string.IsNullOrEmpty(total) ? "0" : total;
                    result = result.Replace("#total#", total);
                }
            }
            // Footer voucher types also clear #counttype#, which the other branches leave in
            // place.
            if (BillBasicConfig.PFootVchTypes.Contains(FBills.vchtype)) {
                result = result.Replace("#total#", SumTotal.ToString());
                result = result.Replace("#atype#", sAtypeName);
                result = result.Replace("#counttype#", "");
            }
            else {
                // Type 77 puts the contact title text into #atype# instead of a detail account
                // name.
                if (FBills.vchtype == 77) {
                    result = result.Replace("#total#", SumTotal.ToString());
                    result = result.Replace("#atype#", sPFcontactName);
                }
                else {
                    if (FBills.vchtype == 204 && BillTypeMode == 1) result = result.Replace("#total#", (FBills.BillTitles[TBillTitleProperty.ETotaltaxaction].Controls as NumberEdit).Text);
                    else result = result.Replace("#total#", SumTotal.ToString());
                    foreach (BillDetail data in billData.Details) {
                        if (data.usedtype == (int)TUsedType.Normal && !data.atypeid.Equals(string.Empty)) {
                            sAtypeName = data.afullname; break;
                        }
                    }
                    result = result.Replace("#atype#", sAtypeName);
                }
            }
            // Double quotes are stripped from the finished summary, including any that came from
            // inserted values.
            result = result.Replace("\"", "");
            return result;
        }
        /// <summary>
        /// In grid mode 0 returns one object holding, under keyName, a flat list: main rows, main
        /// totals, a caption row naming the other grid, other rows and other totals; any other mode
        /// returns defaultObjectList unchanged.
        /// </summary>
        private IHashObject BuildPrintData(string keyName, IHashObject defaultObjectList) {
            if (printGridMode == 0) {
                var list = new Carpa.Collections.HashObjectList();
                var row = new Carpa.Collections.HashObject();
                for (var i = 0; i < billMainGrid.RecordCount; i++) {
                    IHashObject data = billMainGrid.GetRowData(i);
                    if (data == null) continue;
                    row = new Carpa.Collections.HashObject();
                    for (var j = 0; j < billMainGrid.Columns.Count; j++) {
                        Column col = billMainGrid.Columns[j];
                        if (!col.ReportVisible) continue;
                        // Only report-visible columns are copied; a column's ReplaceText, when
                        // set, replaces every row's value for that column.
                        row[col.DataField] = string.IsNullOrEmpty(col.ReplaceText) ? data.GetValue<string>(col.DataField, "") : col.ReplaceText;
                    }
                    // Every row gets a 序列号 entry, empty when no serial numbers were entered, so
                    // the report always finds the key.
                    if (FBillSerialNo == null || FBillSerialNo.Count <= 0) row["序列号"] = "";//没有输入序列号
                    else {
                        var no = "";
                        List<TBillSerialNo> serialNoList;
                        // Serial numbers are looked up by the row's AutoID value and joined with
                        // commas, e.g. entries A1 and A2 give "A1,A2"; a row without entries gets
                        // "".
                        if (FBillSerialNo.TryGetValue(data.GetValue<string>(billMainGrid.CMVchNumbers[TBillColumnNumField.AutoID].szDataBaseName, ""), out serialNoList)) {
                            for (var k = 0; k < serialNoList.Count; k++) {
                                no = string.IsNullOrEmpty(no) ? serialNoList[k].SerialNo : no + "," + serialNoList[k].SerialNo;
                            }
                        }
                        row["序列号"] = no;
                    }
                    list.Add(row);
                }
                // The totals row carries 合计 in pfullname for voucher type 16, otherwise in the
                // MemInfoA10 field, plus each Sum column's summary value or its ReplaceText.
                row = new Carpa.Collections.HashObject();
                if (FBills.vchtype == 16) {
                    row["pfullname"] = "合计";
                } else {
                    row[FBills.BillMainFields[TBillColumnNumField.MemInfoA10].szDataBaseName] = "合计";
                }
                for (var i = 0; i < billMainGrid.Columns.Count; i++) {
                    Column col = billMainGrid.Columns[i];
                    if (col != null && col.SummaryKind == ColumnSummaryKind.Sum) row[col.DataField] = string.IsNullOrEmpty(col.ReplaceText) ? col.SummaryValue.ToString() : col.ReplaceText;
                }
                row["序列号"] = "";
                list.Add(row);
                // The caption row reuses the same label field so the other grid's name prints
                // where the totals label did.
                row = new Carpa.Collections.HashObject();
                if (FBills.vchtype == 16) {
                    row["pfullname"] = PrintOtherGridName;
                } else {
                    row[FBills.BillMainFields[TBillColumnNumField.MemInfoA10].szDataBaseName] = printOtherGridName;
                }
                list.Add(row);
                // The other grid is flattened the same way as the main grid, with its own
                // serial-number lookup through its AutoID column.
                for (var i = 0; i < billOtherGrid.RecordCount; i++) {
                    IHashObject data = billOtherGrid.GetRowData(i);
                    if (data == null) continue;
                    row = new Carpa.Collections.HashObject();
                    for (var j = 0; j < billOtherGrid.Columns.Count; j++) {
                        Column col = billOtherGrid.Columns[j];
                        if (!col.ReportVisible) continue;
                        row[col.DataField] = string.IsNullOrEmpty(col.ReplaceText) ? data.GetValue<string>(col.DataField, "") : col.ReplaceText;
                    }
                    if (FBillSerialNo == null || FBillSerialNo.Count <= 0) row["序列号"] = "";//没有输入序列号
                    else {
                        var no = "";
                        List<TBillSerialNo> serialNoList;
                        if (FBillSerialNo.TryGetValue(data.GetValue<string>(billOtherGrid.CMVchNumbers[TBillColumnNumField.AutoID].szDataBaseName, ""), out serialNoList)) {
                            for (var k = 0; k < serialNoList.Count; k++) {
                                no = string.IsNullOrEmpty(no) ? serialNoList[k].SerialNo : no + "," + serialNoList[k].SerialNo;
                            }
                        }
                        row["序列号"] = no;
                    }
                    list.Add(row);
                }
                // The closing totals row takes its label field from BillOtherFields rather than
                // BillMainFields.
                row = new Carpa.Collections.HashObject();
                if (FBills.vchtype == 16) {
                    row["pfullname"] = "合计";
                } else {
                    row[FBills.BillOtherFields[TBillColumnNumField.MemInfoA10].szDataBaseName] = "合计";
                }
                for (var i = 0; i < billOtherGrid.Columns.Count; i++) {
                    Column col = billOtherGrid.Columns[i];
                    if (col != null && col.SummaryKind == ColumnSummaryKind.Sum) row[col.DataField] = string.IsNullOrEmpty(col.ReplaceText) ? col.SummaryValue.ToString() : col.ReplaceText;
                }
                row["序列号"] = "";
                list.Add(row);
                // The flat list is wrapped under keyName so the report finds it as a single named
                // data set.
                var result = new Carpa.Collections.HashObject();
                result.Add(keyName, list);
                return result;
            }
            else return defaultObjectList;
        }
    }
}
