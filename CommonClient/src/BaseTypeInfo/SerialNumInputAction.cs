/*
 * Lets the user enter or generate serial numbers for stock rows on two tabs (book stock on tab 0,
 * physical stock on tab 1), then saves them to the server as XML. Each main-grid row has a list of
 * blank detail rows, one per unit of quantity, which the detail grid edits in place. Generated
 * numbers come from ranges reserved per numbering class, which are shared by all rows of a tab so
 * rows don't reuse numbers. Clearing a row gives its ranges back. On OK, each tab is validated,
 * its top reserved numbers are sent with the XML, and the server's result code decides the message
 * shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.Message;

namespace CommonClient.BaseTypeInfo
{
    public class SerialNumInputAction : PageAction<SerialNumInputForm, CommonServer.BaseTypeInfo.Proxy.SerialNumInputServiceProxy>
    {
        /// <summary>
        /// Gathers every validation message CheckSN finds for one main row, so they are shown
        /// together in a single warning.
        /// </summary>
        MessageComm FBatchMessage;
        /// <summary>
        /// Keyed by main-grid row index; each value holds that row's detail rows, and the detail
        /// grid is bound to these same list objects, so grid edits land here.
        /// </summary>
        IDictionary<int, IList> FDataList1;
        IDictionary<int, IList> FDataList2;
        /// <summary>
        /// Ranges reserved for each main row, kept so that DoClearData can remove exactly those
        /// ranges from the shared per-class lists.
        /// </summary>
        IDictionary<int, IList<SnBatchUnit>> FSnBatchList1;
        IDictionary<int, IList<SnBatchUnit>> FSnBatchList2;
        /// <summary>
        /// Reserved number ranges for snlex 0, 1 and 2, shared by all rows of a tab; GetSnBatch
        /// indexes these by snlex, so a rule whose snlex is outside 0–2 fails with a missing key.
        /// </summary>
        IDictionary<int, IList<SnBatchUnit>> FSnBatchs1;
        IDictionary<int, IList<SnBatchUnit>> FSnBatchs2;
        /// <summary>
        /// Highest reserved EndNo per snlex, set in OKClick from the last range of each list; the
        /// larger value of the two tabs is sent to the server.
        /// </summary>
        int FYearMaxNo1;
        int FMonthMaxNo1;
        int FDayMaxNo1;
        int FYearMaxNo2;
        int FMonthMaxNo2;
        int FDayMaxNo2;
        /// <summary>
        /// Stand in for the "机器名" (machine name) and "操作员" (operator) placeholders in GetSN.
        /// </summary>
        string hostName;
        string userId;

        public SerialNumInputAction(SerialNumInputForm form) : base(form)
        { }

        public SerialNumInputAction()
        { }

        protected override SerialNumInputForm CreateForm()
        {
            return GamlReader.LoadForm<SerialNumInputForm>("BaseTypeInfo/SerialNumInput.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            FBatchMessage = new MessageComm();
            IHashObject data = null;
            FSnBatchList1 = new Dictionary<int, IList<SnBatchUnit>>();
            FSnBatchList2 = new Dictionary<int, IList<SnBatchUnit>>();
            FSnBatchs1 = new Dictionary<int, IList<SnBatchUnit>>() { {0, new List<SnBatchUnit>()}, {1, new List<SnBatchUnit>()}, {2, new List<SnBatchUnit>()} };
            FSnBatchs2 = new Dictionary<int, IList<SnBatchUnit>>() { { 0, new List<SnBatchUnit>() }, { 1, new List<SnBatchUnit>() }, { 2, new List<SnBatchUnit>() } };
            FDataList1 = new Dictionary<int, IList>();
            FDataList2 = new Dictionary<int, IList>();
            hostName = ServerContext["HostName"].ToString();
            userId = ServerContext["UserId"].ToString();
            for (int index = 0; index < Form.MainGrid1.DataSource.Count; index++)
            {
                data = Form.MainGrid1.DataSource[index] as IHashObject;
                // Quantity is rounded up, so qty 2.5 gives 3 detail rows and qty 0 gives none.
                int iQty = (int)Math.Ceiling(data.GetValue<double>("qty"));
                IList dataList = new List<IHashObject>();
                for (int i = 0; i < iQty; i++)
                {
                    IHashObject da = new HashObject();
                    // rowindex ties a detail row back to its main row; DoClearData and
                    // DoBatchGenerateSn read it from the first detail row.
                    da["rowindex"] = index;
                    da["ptypeid"] = data["ptypeid"];
                    da["ktypeid"] = data["ktypeid"];
                    // ftypeid and stypeid are carried as custom1 and custom2, the attribute names
                    // ToXML writes.
                    da["custom1"] = data["ftypeid"];
                    da["custom2"] = data["stypeid"];
                    da["blockno"] = data["blockno"];
                    da["sn"] = "";
                    da["comment"] = "";
                    da["prodate"] = data["prodate"];
                    dataList.Add(da);
                }
                FDataList1.Add(index, dataList);
                FSnBatchList1.Add(index, new List<SnBatchUnit>());
                // Shows the first row's detail list so the grid isn't empty before the user
                // selects a row.
                if (index == 0) Form.OtherGrid1.DataSource = dataList;
            }

            for (int index = 0; index < Form.MainGrid2.DataSource.Count; index++)
            {
                data = Form.MainGrid2.DataSource[index] as IHashObject;
                int iQty = (int)Math.Ceiling(data.GetValue<double>("qty"));
                IList dataList = new List<IHashObject>();
                for (int i = 0; i < iQty; i++)
                {
                    IHashObject da = new HashObject();
                    da["rowindex"] = index;
                    da["ptypeid"] = data["ptypeid"];
                    da["ktypeid"] = data["ktypeid"];
                    da["custom1"] = data["ftypeid"];
                    da["custom2"] = data["stypeid"];
                    da["blockno"] = data["blockno"];
                    da["sn"] = "";
                    da["comment"] = "";
                    da["prodate"] = data["prodate"];
                    dataList.Add(da);
                }
                FDataList2.Add(index, dataList);
                FSnBatchList2.Add(index, new List<SnBatchUnit>());
                if (index == 0) Form.OtherGrid2.DataSource = dataList;
            }
            SetRulesSelectIndex(Service.GetSelectedIndex());
        }

        /// <summary>
        /// Selects the rule whose item value, as a string, equals itemValue; if none matches, the
        /// current selection stays.
        /// </summary>
        private void SetRulesSelectIndex(String itemValue)
        {
            for (int i = 0; i < Form.ddeRules.ItemCount; i++)
            {
                if (Form.ddeRules.Items[i].Value.ToString() == itemValue)
                {
                    Form.ddeRules.SelectedIndex = i;
                    break;
                }
            }
        }

        private IList CreateDataList()
        {
            IList dataList = new List<IHashObject>();
            return dataList;
        }

        /// <summary>
        /// Validates tab 0 first and then tab 1; the first main row with errors is selected on its
        /// tab and the save is skipped.
        /// </summary>
        internal void OKClick(object sender, EventArgs e)
        {
            int res = 0;
            res = CheckSN(FDataList1);
            if (res >= 0)
            {
                Form.pcMain.SetSelectedTabIndex(0);
                Form.MainGrid1.SetSelectedRowIndex(res);
                return;
            }
            res = CheckSN(FDataList2);
            if (res >= 0)
            {
                Form.pcMain.SetSelectedTabIndex(1);
                Form.MainGrid2.SetSelectedRowIndex(res);
                return;
            }
            // The last range of each list is the highest one, because GetSnBatch inserts and
            // appends in ascending order; fields for an empty list keep their earlier value.
            if (FSnBatchs1[0].Count > 0) FYearMaxNo1 = FSnBatchs1[0][FSnBatchs1[0].Count - 1].EndNo;
            if (FSnBatchs1[1].Count > 0) FMonthMaxNo1 = FSnBatchs1[1][FSnBatchs1[1].Count - 1].EndNo;
            if (FSnBatchs1[2].Count > 0) FDayMaxNo1 = FSnBatchs1[2][FSnBatchs1[2].Count - 1].EndNo;
            if (FSnBatchs2[0].Count > 0) FYearMaxNo2 = FSnBatchs2[0][FSnBatchs2[0].Count - 1].EndNo;
            if (FSnBatchs2[1].Count > 0) FMonthMaxNo2 = FSnBatchs2[1][FSnBatchs2[1].Count - 1].EndNo;
            if (FSnBatchs2[2].Count > 0) FDayMaxNo2 = FSnBatchs2[2][FSnBatchs2[2].Count - 1].EndNo;
            String sSnDataList1 = ToXML(FDataList1);
            String sSnDataList2 = ToXML(FDataList2);
            // The save is asynchronous; the callback maps the negative result codes to messages
            // and switches to the tab that failed.
            Service.SaveGoodsStockSn(Form.hdnPTypeId.Value.ToString(), sSnDataList1, sSnDataList2,
                Math.Max(FYearMaxNo1, FYearMaxNo2), Math.Max(FMonthMaxNo1, FMonthMaxNo2), Math.Max(FDayMaxNo1, FDayMaxNo2),
                resData =>
                {
                    res = resData.GetValue<int>("res");
                    String errSn = resData.GetValue<String>("@errSn");
                    if (res < 0)
                    {
                        switch (res)
                        {
                            case -1:
                                MessageBox.Show(String.Format("账面库存录入的序列号{0}有重复项，请修改后再提交。", errSn));
                                Form.pcMain.SetSelectedTabIndex(0);
                                break;
                            case -2:
                                MessageBox.Show(String.Format("实物库存录入的序列号{0}有重复项，请修改后再提交。", errSn));
                                Form.pcMain.SetSelectedTabIndex(1);
                                break;
                            case -3:
                                MessageBox.Show(String.Format("账面库存录入的序列号{0}数据库中已存在，请修改后再提交。", errSn));
                                Form.pcMain.SetSelectedTabIndex(0);
                                break;
                            case -4:
                                MessageBox.Show(String.Format("实物库存录入的序列号{0}数据库中已存在，请修改后再提交。", errSn));
                                Form.pcMain.SetSelectedTabIndex(1);
                                break;
                            case -5:
                                // Code -5 means this item has already been back-filled; the form
                                // still closes once the message is dismissed.
                                String s = "该存货已经补录过了。";
                                MessageBox.Show(s, () =>
                                {
                                    Form.DoOk();
                                });
                                break;
                            default:
                                break;
                        }
                        return;
                    }
                    // On success the form closes only after the user confirms the message.
                    String s1 = "数据保存成功。";
                    MessageBox.Show(s1, () =>
                    {
                        Form.DoOk();
                    });
                });
        }

        /// <summary>
        /// Writes one self-closing ROW element per detail row of every main row, with single-quoted
        /// attributes; an empty dictionary gives "" instead of an empty ROWDATA element.
        /// </summary>
        private String ToXML(IDictionary<int, IList> AList)
        {
            if (AList.Count == 0) return "";
            StringBuilder sbXML = new StringBuilder("<ROWDATA>");
            foreach (var strList in AList)
            {
                foreach (IHashObject variableValues in strList.Value)
                {
                    sbXML.Append("<ROW ");
                    sbXML.AppendFormat("ptypeid='{0}' ", variableValues["ptypeid"]);
                    sbXML.AppendFormat("ktypeid='{0}' ", variableValues["ktypeid"]);
                    sbXML.AppendFormat("custom1='{0}' ", variableValues["custom1"]);
                    sbXML.AppendFormat("custom2='{0}' ", variableValues["custom2"]);
                    sbXML.AppendFormat("blockno='{0}' ", variableValues["blockno"]);
                    // Only sn and comment pass through SpacialReplace, since these are the
                    // free-text fields typed by the user.
                    sbXML.AppendFormat("sn='{0}' ", SpacialReplace(variableValues["sn"].ToString()));
                    sbXML.AppendFormat("comment='{0}' ", SpacialReplace(variableValues["comment"].ToString()));
                    sbXML.AppendFormat("prodate='{0}' ", variableValues["prodate"]);
                    // position is never set in this class, so the default "" is written.
                    sbXML.AppendFormat("position='{0}' ", variableValues.GetValue<string>("position", ""));
                    sbXML.Append("/>");
                }
            }
            sbXML.Append("</ROWDATA>");
            return sbXML.ToString();
        }

        /// <summary>
        /// Escapes user text for a quoted XML attribute; "&gt;" is legal inside attribute values
        /// and is left alone.
        /// </summary>
        private String SpacialReplace(String AStr)
        {
            // "&" must be replaced first; done later, it would turn the "&lt;" produced below into
            // "&amp;lt;". Example: a<b'c becomes a&lt;b&apos;c.
            AStr = AStr.Replace("&", "&amp;");
            AStr = AStr.Replace("<", "&lt;");
            AStr = AStr.Replace("'", "&apos;");
            AStr = AStr.Replace("\"", "&quot;");
            return AStr;
        }

        /// <summary>
        /// Returns the key of the first main row whose detail rows break the rules (empty sn, sn
        /// over 100 characters, comment over 255 characters after trimming), or -1 if all pass.
        /// </summary>
        private int CheckSN(IDictionary<int, IList> datalist)
        {
            FBatchMessage.ClearMsg();
            foreach (var strList in datalist)
            {
                // Numbering is 1-based and restarts for each main row, matching the rows the
                // detail grid shows for that main row.
                int iRowIndex = 0;
                foreach (IHashObject variableValues in strList.Value)
                {
                    iRowIndex += 1;
                    String sSN = variableValues.GetValue<String>("sn").Trim();
                    if (sSN == "") FBatchMessage.AddMsg(String.Format("第{0}行序列号为空。", iRowIndex));
                    if (sSN.Length > 100) FBatchMessage.AddMsg(String.Format("第{0}行序列号长度超过100。", iRowIndex));
                    String sComment = variableValues.GetValue<String>("comment").Trim();
                    if (sComment.Length > 255) FBatchMessage.AddMsg(String.Format("第{0}行备注长度超过255。", iRowIndex));
                }
                // Checking stops at the first main row with messages, so later rows are reported
                // only after this one is fixed.
                if (FBatchMessage.HasMsg())
                {
                    //  处理行选中
                    FBatchMessage.ShowWarningMsg();
                    return strList.Key;
                }
            }
            return -1;
        }

        internal void DoSelectionChanged1(object sender, EventArgs e)
        {
            // A negative index means nothing is selected; swapping the bound list keeps edits
            // because the list objects are shared.
            if (Form.MainGrid1.SelectedRowIndex < 0) return;
            Form.OtherGrid1.DataSource = FDataList1[Form.MainGrid1.SelectedRowIndex];
        }

        internal void DoSelectionChanged2(object sender, EventArgs e)
        {
            if (Form.MainGrid2.SelectedRowIndex < 0) return;
            Form.OtherGrid2.DataSource = FDataList2[Form.MainGrid2.SelectedRowIndex];
        }

        /// <summary>
        /// Blanks sn and comment on the active tab's detail rows and releases the number ranges
        /// reserved for that main row, so the next generation can reuse them.
        /// </summary>
        internal void DoClearData(object sender, EventArgs e)
        {
            XWGrid GridControl = null;
            if (Form.pcMain.SelectedTabIndex == 0) GridControl = Form.OtherGrid1; else GridControl = Form.OtherGrid2;
            // Also guards the read of the first row below.
            if (GridControl.DataSource.Count <= 0) return;
            for (int i = 0; i < GridControl.DataSource.Count; i++)
            {
                IHashObject data = GridControl.DataSource[i] as IHashObject;
                data["sn"] = "";
                data["comment"] = "";
                GridControl.ModifyRowData(i, data);
            }
            int iRowIndex = (GridControl.DataSource[0] as IHashObject).GetValue<int>("rowindex");
            if (Form.pcMain.SelectedTabIndex == 0)
            {
                // SnLex tells which shared list the range came from; removing the exact object
                // frees just that row's reservation.
                for (int i = 0; i < FSnBatchList1[iRowIndex].Count; i++) FSnBatchs1[FSnBatchList1[iRowIndex][i].SnLex].Remove(FSnBatchList1[iRowIndex][i]);
                FSnBatchList1[iRowIndex].Clear();
            }
            else
            {
                for (int i = 0; i < FSnBatchList2[iRowIndex].Count; i++) FSnBatchs2[FSnBatchList2[iRowIndex][i].SnLex].Remove(FSnBatchList2[iRowIndex][i]);
                FSnBatchList2[iRowIndex].Clear();
            }
        }

        /// <summary>
        /// Reserves ACount numbers in class ASnLex, starting after AMaxNo and skipping held ranges.
        /// Ranges are half-open [BeginNo, EndNo). Example: held [5,8), AMaxNo 3, ACount 4 gives
        /// [3,5), then skips [5,8), then appends [8,10).
        /// </summary>
        private IList<SnBatchUnit> GetSnBatch(IDictionary<int, IList<SnBatchUnit>> ASns, int AMaxNo, int ASnLex, int ACount)
        {
            IList<SnBatchUnit> result = new List<SnBatchUnit>();
            int index = 0;
            int FMaxNo = AMaxNo; 
            int FCnt = 0;
            while (FCnt != ACount)
            {
                SnBatchUnit FNew;
                // Past every held range, the rest fits in one new range at the end.
                if (index >= ASns[ASnLex].Count)
                {
                    FNew = new SnBatchUnit();
                    FNew.SnLex = ASnLex; FNew.BeginNo = FMaxNo; FNew.EndNo = FMaxNo + ACount - FCnt;
                    ASns[ASnLex].Add(FNew);
                    result.Add(FNew);
                    return result;
                }
                // The start lies inside or at the end of a held range, so it jumps to that range's
                // end; equality also skips an adjacent range.
                if (FMaxNo >= ASns[ASnLex][index].BeginNo && FMaxNo <= ASns[ASnLex][index].EndNo)
                {
                    FMaxNo = ASns[ASnLex][index].EndNo;
                    index += 1;
                }
                else if (FMaxNo < ASns[ASnLex][index].BeginNo)
                {
                    // The gap before the next held range fits what remains, so one range is
                    // inserted there, keeping the list in ascending order.
                    if (ASns[ASnLex][index].BeginNo - FMaxNo >= ACount - FCnt)
                    {
                        FNew = new SnBatchUnit();
                        FNew.SnLex = ASnLex; FNew.BeginNo = FMaxNo; FNew.EndNo = FMaxNo + ACount - FCnt;
                        ASns[ASnLex].Insert(index, FNew);
                        result.Add(FNew);
                        return result;
                    }
                    else
                    {
                        // Fills the whole gap, counts it, and moves the start to the held range;
                        // the next loop then steps over the inserted range and the held one.
                        FNew = new SnBatchUnit();
                        FNew.SnLex = ASnLex; FNew.BeginNo = FMaxNo; FNew.EndNo = ASns[ASnLex][index].BeginNo;
                        FCnt += ASns[ASnLex][index].BeginNo - FMaxNo; FMaxNo = ASns[ASnLex][index].BeginNo;
                        ASns[ASnLex].Insert(index, FNew);
                        result.Add(FNew);
                    }
                }
                else
                {
                    // A held range that ends below the start is passed over.
                    index += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Regenerates serials for the selected main row on the active tab: a timestamp without a
        /// rule, or formatted numbers from reserved ranges with a rule.
        /// </summary>
        internal void DoBatchGenerateSn(object sender, EventArgs e)
        {
            XWGrid GridControl = null;
            IDictionary<int, IList<SnBatchUnit>> FSns;
            IDictionary<int, IList<SnBatchUnit>> FSnBatchList;
            int FYearMaxNo;
            int FMonthMaxNo;
            int FDayMaxNo;
            if (Form.pcMain.SelectedTabIndex == 0)
            {
                GridControl = Form.OtherGrid1;
                FSns = FSnBatchs1;
                FSnBatchList = FSnBatchList1;
                FYearMaxNo = FYearMaxNo1;
                FMonthMaxNo = FMonthMaxNo1;
                FDayMaxNo = FDayMaxNo1;
            }
            else
            {
                GridControl = Form.OtherGrid2;
                FSns = FSnBatchs2;
                FSnBatchList = FSnBatchList2;
                FYearMaxNo = FYearMaxNo2;
                FMonthMaxNo = FMonthMaxNo2;
                FDayMaxNo = FDayMaxNo2;
            }
            // Clearing first releases this row's old ranges, so regenerating reuses them instead
            // of reserving new numbers past them.
            DoClearData(null, null);
            if (Form.ddeRules.Value == null)
            {
                for (int i = 0; i < GridControl.DataSource.Count; i++)
                {
                    IHashObject data = GridControl.DataSource[i] as IHashObject;
                    // Uses the current time down to the second, taken again for each row.
                    data["sn"] = DateTime.Now.ToString("yy-MM-dd HH:mm:ss");
                    GridControl.ModifyRowData(i, data);
                }
            }
            else
            {
                // The rule supplies its numbering class and format; the server supplies the
                // highest number already used in that class.
                IHashObject data = Service.GetSnRulesById((int)Form.ddeRules.Value);
                int iSnLex = data.GetValue<int>("snlex");
                String sSnFormat = data.GetValue<String>("snformat");
                int iMaxNo = Service.GetMaxNoBySnLex(iSnLex);
                int count = GridControl.DataSource.Count;
                int iRowIndex = (GridControl.DataSource[0] as IHashObject).GetValue<int>("rowindex");
                IList<SnBatchUnit> datalist = GetSnBatch(FSns, iMaxNo, iSnLex, count);
                // Replaces the row's reservation list so a later clear releases exactly these
                // ranges.
                FSnBatchList[iRowIndex] = datalist;
                int index = 0;
                foreach (SnBatchUnit variableValue in datalist)
                {
                    // A range [b,e) yields b to e-1, and GetSN adds one to each, so server max 41
                    // with 3 rows gives 42, 43 and 44.
                    for (int i = variableValue.BeginNo; i < variableValue.EndNo; i++)
                    {
                        // Stops writing once every detail row has a serial.
                        if (index >= GridControl.DataSource.Count) return;
                        String sSN = GetSN(i, sSnFormat);
                        data = GridControl.DataSource[index] as IHashObject;
                        data["sn"] = sSN;
                        GridControl.ModifyRowData(index, data);
                        index += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a serial format: date tokens first, then the machine name and operator
        /// placeholders, then the first [...] pair becomes maxNo+1 padded by GetFMT. Example:
        /// "SN[0000]X" with maxNo 41 gives "SN0042X". Without a "[" before a "]", maxNo is unused.
        /// </summary>
        public String GetSN(int maxNo, String snFormat)
        {
            snFormat = snFormat.Replace("\r", "");
            DateTime nowTime = DateTime.Now;
            // The DateTimeFormat helper from the controls library formats the date tokens using
            // the current time.
            Grasp.IndustryTrade.Controls.CMControls.DateTimeFormat nowString = new Grasp.IndustryTrade.Controls.CMControls.DateTimeFormat(snFormat, nowTime);
            snFormat = nowString.DoFormat();
            snFormat = snFormat.Replace("机器名", hostName);
            snFormat = snFormat.Replace("操作员", userId);
            String old = snFormat;
            int n1 = snFormat.IndexOf("[");
            int n2 = snFormat.IndexOf("]");
            if (n1 >= 0 && n2 > n1)
            {
                maxNo++;
                snFormat = snFormat.Substring(0, n1) + GetFMT(snFormat.Substring(n1 + 1, n2 - n1 - 1), maxNo.ToString());
                // Appends whatever follows the closing bracket; text before "[" was kept by the
                // Substring above.
                if (n2 + 1 < old.Length) snFormat = snFormat + old.Substring(n2 + 1, old.Length - n2 - 1);
            }
            return snFormat;
        }

        /// <summary>
        /// Puts the digits of nsn into the '0' slots of szfmt from right to left, keeping the other
        /// characters. Example: "00-00" with "123" gives "01-23"; unused leading zeros stay as
        /// padding. With fewer slots than digits, the high digits are dropped: "00" with "123"
        /// gives "23".
        /// </summary>
        private String GetFMT(String szfmt, String nsn)
        {
            if (szfmt.Length == 0)
                return nsn;
            String sret = "";
            for (int i = 0; i < nsn.Length; i++)
            {
                int pos = szfmt.LastIndexOf("0");
                if (pos < 0)
                    break;
                // Takes the next digit from the right and keeps any literal characters that
                // followed this slot.
                sret = nsn.Substring(nsn.Length - i - 1, 1) + szfmt.Substring(pos + 1, szfmt.Length - pos - 1) + sret;
                szfmt = szfmt.Substring(0, pos);
            }
            return szfmt + sret;
        }

    }
}
