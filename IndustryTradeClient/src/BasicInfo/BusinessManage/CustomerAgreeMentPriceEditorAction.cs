/*
 * Edits the agreement prices one customer gets for stock items, then saves them to the server. The
 * user picks a customer, fills the grid with items and units, and enters or generates a price per
 * row. Initialize sets up the controls first and then the data, both driven by page parameters and
 * server context. Picking items fills rows locally; a server call then fills the default unit and
 * prices for rows that still have unit 0. A per-customer price formula can be loaded, applied to
 * every row on the server, and saved after the prices. The shared fields isEdited, addCount,
 * priceFormula and formulaNewest decide whether closing prompts, whether the formula is saved, and
 * whether the form closes with Ok.
 */
#region　　　　引用命名空间

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Controls;

using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonClient.Message;
using CommonClient.Selector;


using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

#endregion

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 客户协议价编辑
    /// </summary>
    public class CustomerAgreeMentPriceEditorAction : PageAction<CustomerAgreeMentPriceEditorForm, CustomerAgreeMentPriceEditorServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight
    {
        #region　　　　构造函数

        /// <summary>
        /// 
        /// </summary>
        public CustomerAgreeMentPriceEditorAction(CustomerAgreeMentPriceEditorForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public CustomerAgreeMentPriceEditorAction()
        {
        }

        /// <summary>
        /// 加载窗体布局
        /// </summary>
        protected override CustomerAgreeMentPriceEditorForm CreateForm()
        {
            // Loads the layout from this GAML path. Every control used below (grid, edtBType,
            // chkIsTaxPrice, chkContinued, btnPrint) must exist in that layout.
            return GamlReader.LoadForm<CustomerAgreeMentPriceEditorForm>("BasicInfo/BusinessManage/CustomerAgreeMentPriceEditor.gaml");
        }

        #endregion　　　　构造函数

        #region　　　　私有字段

        /// <summary>
        /// 存货单位修改标识
        /// </summary>
        private const string PtypeUnitFormat = "P[{0}]U[{1}]";

        /// <summary>
        /// 表格是否编辑过
        /// </summary>
        private bool isEdited = false;

        /// <summary>
        /// 新增对象数量
        /// </summary>
        private int addCount = 0;

        /// <summary>
        /// 是否由关闭按钮触发保存。
        /// </summary>
        private bool isCloseBtnClick = false;

        /// <summary>
        /// 当前窗体数据的副本。
        /// </summary>
        private IHashObjectList copyDataSource;

        /// <summary>
        /// 价格关系。
        /// </summary>
        private IHashObject priceFormula;

        /// <summary>
        /// 价格公式是否已变。
        /// </summary>
        private bool formulaNewest;


        #endregion　　　　私有字段

        #region　　　　页面方法

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public override void Initialize()
        {
            // The base class is initialized first. The controls are set up before the data, so the
            // extra columns exist before any rows are bound.
            base.Initialize();

            InitFormCtrl();
            InitFormData();

            // 不允许录入单据表体。
            if (!Service.CheckBillDetailLimit())
            {
                // Columns are matched by their caption text. Renaming the captions 最近采购价 or 参考成本
                // in the layout would stop them being hidden when the bill-detail check fails.
                foreach (Column col in Form.grid.Columns)
                {
                    // 最近采购价和参考成本在允许录入单据表体的基础上增设权限控制，多款软件共用该窗体
                    if (col.Caption == "最近采购价" || col.Caption == "参考成本")
                    {
                        col.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// 初始化窗体页面的显示控件等。
        /// </summary>
        private void InitFormCtrl()
        {
            // If CanPrint is absent it counts as false. It switches the print button, grid export
            // and distributing report together, and HasPrintRight reads the same parameter.
            bool canPrint = PageParams.GetValue<bool>("CanPrint", false);
            Form.btnPrint.IsVisible = canPrint;

            Form.grid.AllowExport = canPrint;
            Form.grid.AllowDistributingReport = canPrint;

            // HasRight controls three things: the tax-price checkbox here, the row-delete context
            // menu below, and the unit picker in DoUnitDoubleClick.
            Form.chkIsTaxPrice.IsEnabled = PageParams.GetValue<bool>("HasRight", false);

            if (PageParams.GetValue<bool>("HasRight", false))
            {
                Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(this.DoGridPopopMenuLoading);
            }

            // Adds the hidden item-detail columns whose fields SetPtypeColumn fills for each
            // chosen item.
            AddPtypeColumns(Form.grid);
        }

        /// <summary>
        /// 初始化窗体页面的数据。
        /// </summary>
        private void InitFormData()
        {
            // In copy mode the page starts as edited, so closing asks to save even if the user
            // changed nothing.
            isEdited = PageParams.GetValue<bool>("IsCopy", false);

            if (PageParams.GetValue<bool>("IsCopy", false))
            {
                // Keeps a deep copy of the copied rows so that ClearData can restore them after
                // each save in continued-entry mode. The copy is null if the context has no
                // dataSource.
                copyDataSource = CloneHashList(ServerContext["dataSource"] as IList);
            }

            // 如果开启了客户开关，则不需要帮客户Value和Text赋值，否则还需要帮客户Value和Text赋值
            Form.Dispatcher.BeginInvoke(() =>
            {
                // Runs later on the dispatcher, after initialization. Convert.ToBoolean turns a
                // null value into false, which means the customer fields get filled.
                bool customerControl = Convert.ToBoolean(ServerContext["CustomerEnable"]);
                if (!customerControl)
                {
                    Form.edtBType.Value = ServerContext["BtypeID"];
                    Form.edtBType.Text = Convert.ToString(ServerContext["BFullName"]);
                    // Clears the flag after the customer is assigned in code. This stops a change
                    // handler raised by these assignments from counting as a user edit.
                    isEdited = false;
                }
            });
        }

        /// <summary>
        /// 深clone IHashObject 的列表数据
        /// </summary>
        private IHashObjectList CloneHashList(IList srcObj)
        {
            // A null source gives null. ClearData then binds null as the grid data source.
            if (srcObj == null)
            {
                return null;
            }

            IHashObjectList hashObjlst = new HashObjectList();
            // Each element is cast to HashObject. An element of any other type makes the loop
            // throw.
            foreach (HashObject obj in srcObj)
            {
                // Each row is cloned so that later edits to grid rows cannot change the saved
                // copy.
                hashObjlst.Add(obj.Clone());
            }
            return hashObjlst;
        }
        #endregion　　　　页面方法


        #region　　　　界面检查权限

        /// <summary>
        /// BeforePrint拦截事件
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The master data must be loaded before the detail data. The detail loader is chosen
            // by which report engine the sender uses, and the report runs only after both are
            // loaded.
            PrintCommon.LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            else
                PrintCommon.LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        /// <summary>
        /// 处理打印后的相关业务。
        /// </summary>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        /// <summary>
        /// 检查打印权限。
        /// </summary>
        public bool HasPrintRight()
        {
            // Returns the same CanPrint value that set the print controls in InitFormCtrl.
            return PageParams.GetValue<bool>("CanPrint", false);
        }

        /// <summary>
        /// 鼠标右键菜单（仅在有权限设置的情况下，才赋予用户该权限），实现删除一行的功能。
        /// </summary>
        internal void DoGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the single context-menu entry each time the grid popup opens. The handler is
            // only attached when HasRight is true.
            MenuItem deleteRowMenuItem = new MenuItem();

            #region 删除一行
            deleteRowMenuItem = new MenuItem();
            deleteRowMenuItem.Text = "删除一行";
            deleteRowMenuItem.Tag = 1;
            deleteRowMenuItem.BeginGroup = true;
            deleteRowMenuItem.Click += new EventHandler(this.DoGridDeleteOneRow);
            // Disabled while the grid is read-only, so the delete cannot run against a locked
            // grid.
            deleteRowMenuItem.IsEnabled = !Form.grid.IsReadOnly;

            e.PopupMenu.Items.Add(deleteRowMenuItem);
            #endregion 删除一行
        }

        /// <summary>
        /// 删除当前行。
        /// </summary>
        internal void DoGridDeleteOneRow(object sender, EventArgs e)
        {
            // Does nothing for an empty row, a missing row object, or a row with no item id.
            if (Form.grid.IsEmptyRow(Form.grid.SelectedRowIndex))
                return;

            IHashObject data = Form.grid.SelectedRowData;
            if (data == null)
                return;
            if (string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;

            // The message shows the 1-based row number. Choice 0 is the 是 button.
            MessageBox.Ask(string.Format("是否删除第{0}行存货【{1}】协议价信息？", Form.grid.SelectedRowIndex+1, data.GetValue<string>("pfullname")), new string[] { "     是     ", "     否     " }, (yes) =>
            {
                if (yes == 0)
                {
                    int index = Form.grid.SelectedRowIndex;

                    // The grid is kept at 15 rows or more. For example, deleting from 15 rows
                    // leaves 14, and the blank row added after it brings the count back to 15;
                    // with 20 rows the grid just shrinks to 19.
                    if (Form.grid.RowCount > 15)
                    {
                        Form.grid.DeleteSelectedRow();
                    }
                    else
                    {
                        Form.grid.DeleteSelectedRow();
                        Form.grid.AppendRowData(null, true);
                    }

                    // Keeps the selection on the same index, or on the last row if that index is
                    // now past the end. For example, deleting index 19 of 20 rows leaves 19 rows
                    // and selects index 18.
                    Form.grid.SelectedRowIndex = Form.grid.RowCount > index ? index : Form.grid.RowCount - 1;

                    isEdited = true;
                }
            });
        }
        #endregion　　　　界面检查权限


        #region　　　　表单事件

        /// <summary>
        /// 窗体加载
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Clears any edited state that binding or setup raised before the form became visible.
            isEdited = false;
        }

        //生成新协议价
        internal void DoMakePrice(object sender, EventArgs e)
        {
            // Does nothing when every grid row is empty.
            if (this.PtypeRowCount == 0) return;

            CustomerAgreeMentPriceMakePriceAction makePriceAction = new CustomerAgreeMentPriceMakePriceAction();
            // Loads the formula for the current customer only if no customer change has loaded one
            // yet.
            if (priceFormula == null)
                priceFormula = GetPriceFormula(Form.edtBType.Value.ToString());
            // Passes the formula object itself as the dialog's parameters, so the dialog starts
            // from the current base field, operator and operand.
            makePriceAction.PageParams = this.priceFormula;
            makePriceAction.Form.ShowModal();
            // On Ok the chosen values are copied back and formulaNewest is set. That flag is what
            // lets SavePriceFormula store the formula after a successful save.
            makePriceAction.Form.Ok += new EventHandler<CancelEventArgs>(delegate(object sender1, CancelEventArgs e1)
            {
                isEdited = true;
                formulaNewest = true;

                priceFormula["PriceField"] = makePriceAction.PageParams.GetValue<string>("PriceField");
                priceFormula["Operat"] = makePriceAction.PageParams.GetValue<string>("Operat");
                priceFormula["OtherPrice"] = makePriceAction.PageParams.GetValue <double>("OtherPrice");
                priceFormula["BtypeID"] = Form.edtBType.Value.ToString();

                // With no base price field and a zero operand there is nothing to apply, so the
                // rows stay as they are. The formula values still count as changed.
                if (string.IsNullOrEmpty(priceFormula.GetValue<string>("PriceField")) && BasicFun.IsZero(priceFormula.GetValue<double>("OtherPrice")))
                    return;

                // Sends every non-empty row to the server to get fresh prices, then computes the
                // new agreement prices locally.
                RefreshPtypeAgreeMentPrice();

            });
        }

        /// <summary>
        /// 获取当前网格中非空行的数量
        /// </summary>
        private int PtypeRowCount
        {
            // Counts the rows that IsEmptyRow does not report as empty, whatever their item id
            // holds.
            get
            {
                int rowCount = 0;
                for (int i = 0; i <= Form.grid.RowCount - 1; i++)
                {
                    if (Form.grid.IsEmptyRow(i)) continue;
                    rowCount++;

                }
                return rowCount;
            }
        }

        /// <summary>
        /// 用价格公式重新计算网格数据的协议价
        /// </summary>
        private void RefreshPtypeAgreeMentPrice()
        {
            //发送到服务器计算
            Service.GetAgreeMentMakePrice(this.PackageGridXML(), (result) =>
            {
                // The server returns one record per submitted row. Its rowno is the 1-based RowNo
                // written by PackageGridXML, so subtracting 1 gives back the grid index.
                string priceField=string.Empty;
                double tmpPrice = 0;
                double tmpNewPrice = 0;
                // The key name is recomputed on every loop pass, and it comes out the same each
                // time.
                foreach (HashObject row in result)
                {
                    //服务端返回的价格字段名为小写
                    if(priceFormula.GetValue<string>("PriceField","").Equals("BuyPrice"))
                        priceField = "buyprice";
                    else
                        priceField = priceFormula.GetValue<string>("PriceField", "").ToLower();

                    // Rows that no longer exist at that index are skipped.
                    IHashObject hashClient = Form.grid.GetRowData(row.GetValue<int>("rowno") - 1);

                    if (hashClient == null)
                        continue;

                    // Without a base field, tmpPrice is never set and stays 0. If the operator is
                    // also empty, Calculate(0, OtherPrice) returns the operand, so every row gets
                    // the fixed price OtherPrice.
                    if(!string.IsNullOrEmpty(priceFormula.GetValue<string>("PriceField","")))
                        tmpPrice = row.GetValue<double>(priceField,0);

                    // The reference prices in the row are refreshed from the server whether or not
                    // a new agreement price is written.
                    hashClient["retailprice"] = row.GetValue<double>("retailprice", 0);
                    hashClient["minsaleprice"] = row.GetValue<double>("minsaleprice", 0);
                    hashClient["refprice"] = row.GetValue<double>("refprice", 0);
                    hashClient["saleprice"] = row.GetValue<double>("saleprice", 0);
                    hashClient["buyprice"] = row.GetValue<double>("buyprice", 0);

                    // Worked example: buyprice 50 with operator * and operand 1.2 gives 60.
                    tmpNewPrice = Calculate(tmpPrice, priceFormula.GetValue<double>("OtherPrice", 0));
                    // Only a positive result replaces the agreement price. A zero result,
                    // including a negative one clamped to 0, leaves the existing price in place.
                    if (BasicFun.GreaterThan(tmpNewPrice, 0))
                        hashClient["agreementprice"] = tmpNewPrice;

                    // Writes the updated row back at the same index so the grid shows the new
                    // values.
                    Form.grid.ModifyRowData(row.GetValue<int>("rowno") - 1, hashClient, true);
                }

            });
        }

        /// <summary>
        /// 算新协议价。
        /// </summary>
        private double Calculate(double num1, double num2)
        {
            double result;

            // Applies the stored operator to the base price and the operand. For example, 50 - 80
            // = -30, which is clamped to 0. Any operator other than + - * / returns the operand
            // itself.
            if (priceFormula.GetValue<string>("Operat") == "+")
                result = num1 + num2;
            else if (priceFormula.GetValue<string>("Operat") == "-")
                result = num1 - num2;
            else if (priceFormula.GetValue<string>("Operat") == "*")
                result = num1 * num2;
            else if (priceFormula.GetValue<string>("Operat") == "/")
                result = num1 / num2;
            else
                result = num2;
            // Keeps the result within 0 to 100000000. For example, 2e8 becomes 100000000.
            if (result < 0)
                result = 0;
            else if (result > 100000000)
                result = 100000000;

            return result;
        }

        /// <summary>
        /// 获取当前客户的价格公式。
        /// </summary>
        private IHashObject GetPriceFormula(string btypeId)
        {
            // With no customer, returns a blank formula without calling the server.
            IHashObject resulteFormula = new HashObject();
            if (string.IsNullOrEmpty(btypeId))
            {
                resulteFormula["BtypeID"] = "";
                resulteFormula["PriceField"] = "";
                resulteFormula["Operat"] = "";
                resulteFormula["OtherPrice"] = 0;
                return resulteFormula;
            }

            // If the server result has an empty BtypeID, this customer has no formula of its own.
            IHashObject serFormula = Service.GetPriceFormulaData(btypeId);
            if (string.IsNullOrEmpty(serFormula.GetValue<string>("BtypeID")))
            {
                // If the formula held in memory is not tied to any customer, it is carried over to
                // the new customer. formulaNewest is then set so the formula is saved for that
                // customer. DoCustomerDataChange clears the flag before calling this method, so
                // this branch is the only place that turns it back on.
                if (priceFormula != null && string.IsNullOrEmpty(priceFormula.GetValue<string>("BtypeID", ""))) //上一个客户不是使用系统默认价格公式
                {   //使用上一个公式。
                    formulaNewest = true;
                    resulteFormula = priceFormula;
                }
                else
                {  //设计系统默认价格公式。
                    // Otherwise a blank formula is used, in which the base field and the operator
                    // are both empty.
                    resulteFormula["BtypeID"] = "";
                    resulteFormula["PriceField"] = "";
                    resulteFormula["Operat"] = "";
                    resulteFormula["OtherPrice"] = 0;
                }
            }
            else
            {
                // Works on a clone so that later edits by DoMakePrice do not change the object the
                // server call returned.
                resulteFormula = serFormula.Clone();
            }

            return resulteFormula;
        }

        /// <summary>
        /// 保存价格公式。
        /// </summary>
        private void SavePriceFormula(string btypeId, IHashObject formula)
        {
            // Saves the formula only when a customer is set and the formula was changed or carried
            // over since it was loaded.
            if (string.IsNullOrEmpty(btypeId) || !formulaNewest) return;
            Service.SavePriceFormula(btypeId, formula);
        }

        /// <summary>
        /// 保存（回车）
        /// </summary>
        internal void DoSave(object sender, EventArgs e)
        {
            #region 检查

            // Stops here if the customer is empty or any grid row fails validation.
            if (!CheckBeforeSave())
                return;

            // Asks the server about existing prices only in copy mode, or when the page was opened
            // without a customer. When the left side is false, the && skips the server call
            // entirely.
            bool hasExists = (PageParams.GetValue<bool>("IsCopy", false) || string.IsNullOrEmpty(PageParams.GetValue<string>("BtypeID", ""))) && Service.ExistsAgreeMentPriceInfo(Form.edtBType.Value.ToString().Trim());
            if (hasExists)
            {
                // Overwriting needs HasModifyRight. The message is shown only when the user lacks
                // it.
                UIUtils.CheckError(!PageParams.GetValue<bool>("HasModifyRight", false), "你没有修改权限，不能覆盖协议价。");

                string tip = string.Format("客户【{0}】已经设置了协议价，是否覆盖？", Form.edtBType.Text.Trim());
                string[] buttons = new string[] { "     是     ", "     否     " };
                // Saves only if the user picks 是 (index 0). Picking 否 keeps the form open and
                // unsaved.
                MessageBox.Ask(tip, buttons, (yes) =>
                {
                    if (yes == 0)
                    {
                        SaveData();
                    }
                }
                );
            }
            else
            {
                SaveData();
            }
            #endregion 检查

        }

        // 成功保存后
        private void DoAfterSaveData()
        {
            // Closes with Ok when the continued-entry checkbox is hidden or the save came from the
            // close prompt. Otherwise a ticked checkbox clears the form for the next customer and
            // an unticked one closes it.
            if (!Form.chkContinued.IsVisible || isCloseBtnClick)   // 若是单据窗体，或者关闭保存
                Form.DoOk();
            else
            {
                if (Form.chkContinued.IsChecked)
                    ClearData();
                else Form.DoOk();
            }
        }

        // 清除数据
        private void ClearData()
        {
            // 清除客户编码数据，协议价表体数据。公共的设置数据保留：价钱公式及含税价等
            Form.edtBType.Value = "";
            // The customer fields are cleared, while the tax flag and formula settings stay for
            // the next entry.
            Form.edtBType.Text = "";

            // Rebinds a fresh clone of the copied rows, so the next customer starts from the same
            // copied data.
            Form.grid.DataSource = (IList)CloneHashList(copyDataSource);

            // The formula is blanked in place, keeping the same object, and marked as not changed.
            // The next save then stores nothing unless the user regenerates or carries over a
            // formula.
            formulaNewest = false;
            if (priceFormula == null)
                priceFormula = new HashObject();

            priceFormula["BtypeID"] = "";
            priceFormula["PriceField"] = "";
            priceFormula["Operat"] = "";
            priceFormula["OtherPrice"] = 0;

            // Restores the edited flag to the same value InitFormData sets, which is true only in
            // copy mode.
            isEdited = PageParams.GetValue<bool>("IsCopy", false);

            if (PageParams.GetValue<bool>("IsCopy", false))
            {
                // In copy mode the tax checkbox goes back to the value stored in the server
                // context.
                Form.chkIsTaxPrice.IsChecked = (bool)ServerContext["IsTaxPrice"];
            }
        }

        // 保存数据
        private void SaveData()
        {
            // An empty result list means success. Otherwise each returned row carries an errinfo
            // message.
            Service.SaveAgreeMentPrice(Form.edtBType.Value.ToString(), PackageGridXML(), GlobalStaticParams.CurrOperatorName, result =>
            {
                // 保存成功
                if (result.Count == 0)
                {
                    String msg = "协议价保存成功。";
                    MessageBox.Show(msg, () =>
                    {
                        // These run after the success message is closed. addCount makes ExitForm
                        // close with Ok, so the calling page can refresh.
                        addCount += 1;
                        //保存价格关系。
                        SavePriceFormula(Form.edtBType.Value.ToString(), priceFormula);
                        // This must come before DoAfterSaveData, because ClearData empties the
                        // customer box.
                        PageParams["LastBtypeId"] = Form.edtBType.Value.ToString();
                        DoAfterSaveData();
                    });
                }
                else // 保存失败，显示错误信息
                {
                    // Collects every server error and shows them in one dialog.
                    MessageComm comm = new MessageComm();
                    foreach (HashObject data in result)
                    {
                        comm.AddMsg(data.GetValue<string>("errinfo"));
                    }
                    comm.ShowErrorMsg();
                }
            });
        }

        /// <summary>
        /// 打包网格数据为xml。
        /// </summary>
        private string PackageGridXML()
        {
            StringBuilder xml = new StringBuilder();
            IHashObject row;
            // The tax flag is read once and written to every record.
            int isTaxPrice = Form.chkIsTaxPrice.IsChecked.ToInt();

            xml.Append("<Root>");
            // Empty and missing rows are skipped, but RowNo still holds the 1-based grid position.
            // So the RowNo values can have gaps, and the server's rowno always maps back to the
            // right grid row.
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                if (Form.grid.IsEmptyRow(i))
                    continue;

                row = Form.grid.GetRowData(i);
                if (row == null)
                    continue;

                xml.Append(@"<Record ");
                xml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
                xml.Append(ReplaceSpecialChar("PtypeID=\"{0}\"{1}", (string)row.GetValue<string>("ptypeid", ""), " "));
                // A missing unit defaults to 1 here, while CheckPtypeGridData defaults it to 0.
                xml.Append(ReplaceSpecialChar("nUnit=\"{0}\"{1}", (int)row.GetValue<int>("nunit", 1), " "));
                xml.Append(ReplaceSpecialChar("UnitName=\"{0}\"{1}", (string)row.GetValue<string>("unitname", ""), " "));
                // The price is written with six decimals. For example, 12.5 becomes
                // AgreeMentPrice="12.500000".
                xml.Append(ReplaceSpecialChar("AgreeMentPrice=\"{0}\"{1}", row.GetValue<double>("agreementprice", 0.0).ToString("F6"), " "));
                xml.Append(ReplaceSpecialChar("IsTaxPrice=\"{0}\"{1}", isTaxPrice, " "));
                xml.Append(@"/>");
            }
            xml.Append("</Root>");
            return xml.ToString();
        }

        /// <summary>
        /// 转换字符串中的特殊字符。
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The fragment is formatted first and escaped afterwards. & is replaced before <, so
            // the &lt; that the second step adds is not escaped a second time.
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        /// <summary>
        /// 检查多点协议价表头即表体数据的正确性
        /// </summary>
        private bool CheckBeforeSave()
        {
            #region 检查表头
            // The header check comes first, and the grid is checked only after it.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBType.Value.ToString().Trim()), "客户不能为空。");
            #endregion 检查表头

            // The result depends only on the grid rows.
            return CheckPtypeGridData();
        }

        /// <summary>
        /// 检查多点协议价表体数据的正确性
        /// </summary>
        private bool CheckPtypeGridData()
        {
            #region 检查网格，因为是不确定的行数

            // Gathers all row errors first and shows them in one dialog instead of stopping at the
            // first.
            MessageComm comm = new MessageComm();

            List<string> ptypeList = new List<string>();
            string ptypeUnit = string.Empty;
            string punitName = string.Empty;
            int validRow = 0;

            IHashObject row;
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                if (Form.grid.IsEmptyRow(i)) //过滤空行 ，空行不检查协议价不能为空及协议价重复的问题
                    continue;
                row = Form.grid.GetRowData(i);
                if (row == null)
                    continue;

                validRow++;

                // The duplicate key joins the item id and the unit. For example, item 1001 with
                // unit 2 gives P[1001]U[2], so the same item may appear once per unit.
                ptypeUnit = string.Format(PtypeUnitFormat, row.GetValue<string>("ptypeid", ""), row.GetValue<int>("nunit",0));
                punitName = row.GetValue<string>("unitname", "");
                // The first occurrence is recorded. Each later row with the same key is reported
                // under its own 1-based row number.
                if (ptypeList.IndexOf(ptypeUnit) < 0) ptypeList.Add(ptypeUnit);
                else
                {
                    if (string.IsNullOrEmpty(punitName)) comm.AddMsg(string.Format("第{0}行存货全名[{1}]在表格中重复设置。", i + 1, row.GetValue<string>("pfullname", "")));
                    else comm.AddMsg(string.Format("第{0}行存货全名[{1}]计量单位[{2}]在表格中重复设置。", i + 1, row.GetValue<string>("pfullname", ""), punitName));
                }

                // A zero agreement price fails. Rows filled from the item picker start at 0, so
                // each one needs a price entered or generated.
                if (BasicFun.IsZero(row.GetValue<double>("agreementprice", 0)))
                {
                    if (string.IsNullOrEmpty(punitName)) comm.AddMsg(string.Format("第{0}行存货全名[{1}]的协议价不能为0。", i + 1, row.GetValue<string>("pfullname", "")));
                    else comm.AddMsg(string.Format("第{0}行存货全名[{1}]计量单位[{2}]的协议价不能为0。", i + 1, row.GetValue<string>("pfullname", ""), punitName));
                }
            }

            // Fails when every row is empty, even if there are no other errors.
            if (validRow == 0)
                comm.AddMsg("至少录入一行存货。");

            // The selected row and column are captured before the dialog opens, so focus can go
            // back to the cell the user was on.
            int selectedIndex = Form.grid.SelectedRowIndex;
            string selectedField = Form.grid.FocusedColumn.DataField;
            if (comm.HasMsg()) comm.ShowErrorMsg();

            // Once the error dialog closes, the captured cell gets focus back.
            comm.OnSettled += new BatchMessageHandler((result) =>  //消息弹窗关闭后设置
            {
                ResetCellFocus(Form.grid, selectedIndex, selectedField);
            });

            #endregion 检查网格，因为是不确定的行数

            // True only when no message was collected.
            return !comm.HasMsg();
        }

        /// <summary>
        /// 重新设置表格的焦点单元格
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="rowIndex"></param>
        private void ResetCellFocus(CMXWGrid grid, int rowIndex, string fieldName)
        {
            // Runs on the dispatcher after the dialog has closed. It does nothing on a grid with
            // no rows, and it moves to the column only if that column exists and is visible.
            grid.Dispatcher.BeginInvoke(() =>
            {
                if (grid.RowCount > 0)
                {
                    grid.Focus();
                    grid.SelectedRowIndex = rowIndex;
                    Column fcmsColumn = grid.FindColumn(fieldName);
                    if (fcmsColumn != null) if (fcmsColumn.IsVisible) grid.FocusedColumn = fcmsColumn;
                }
            });
        }

        #region　　　　关闭事件

        /// <summary>
        /// 关闭事件，检查数据是否已经保存（如果没保存，询问是否需要保存，否则关闭窗口）
        /// </summary>
        internal void DoClose(object sender, EventArgs e)
        {
            // Closes at once when nothing changed. Otherwise it asks whether to save first.
            if (isEdited)
            {
                // Makes DoAfterSaveData close the form after a successful save, even when
                // continued entry is ticked.
                isCloseBtnClick = true;

                string tip = "数据发生改变，是否保存？";
                string[] buttons = new string[] { "     是     ", "     否     " };
                bool notifyForce = true; // 强制显示

                MessageBox.Ask(tip, buttons, notifyForce, (yes) =>
                {
                    if (yes == 0)//保存
                    {
                        // Goes through the full save path, so validation and the overwrite prompt
                        // can still stop the close.
                        DoSave(sender, e);
                    }
                    else if (yes == 1)//离开
                    {
                        // Leaves without saving. ExitForm still closes with Ok if an earlier save
                        // succeeded.
                        ExitForm();
                    }
                });
            }
            else
            {
                ExitForm();
            }
        }

        // 关闭窗体
        private void ExitForm()
        {
            // 保存过数据时以确定方式关闭，使业务主表界面对应数据可以更新
            if (addCount > 0)
                Form.DoOk();
            else
                Form.Close();
        }

        /// <summary>
        /// 窗体数据发生改变时。
        /// </summary>
        internal void DoDataChange(object sender, EventArgs e)
        {
            // Any change to the form data marks the page as edited, so closing will prompt.
            isEdited = true;
        }

        /// <summary>
        /// 窗体客户发生改变时。
        /// </summary>
        internal void DoCustomerDataChange(object sender, EventArgs e)
        {
            // A new customer needs its own formula. formulaNewest is cleared first so that only a
            // carried-over formula marks itself for saving.
            isEdited = true;
            formulaNewest = false;
            priceFormula = GetPriceFormula(Form.edtBType.Value.ToString());
        }
        #endregion　　　　关闭事件

        #region　　　　存货客户事件
        /// <summary>
        /// 客户列表初始化.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            ((SelectorCancelEventArgs)e).Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Compact, BaseSelectOption.GroupCustomer, BaseSelectOption.NoSubGroupOrType };
        }

        // 存货选择！
        private void SelectPtype(SelectorEdit e, bool isFilter)
        {
            #region 获取选中行
            // The selector options depend on the row. A row with no item id gets Default and
            // NoSubGroupOrType on top of Compact and ShowScan.
            List<BaseSelectOption> selectOptions;
            IHashObject data = Form.grid.SelectedRowData;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid", "")))//新增
            {
                selectOptions = new List<BaseSelectOption>() { BaseSelectOption.Default, BaseSelectOption.Compact, BaseSelectOption.NoSubGroupOrType, BaseSelectOption.ShowScan };
            }
            else//单据
            {
                selectOptions = new List<BaseSelectOption>() { BaseSelectOption.Compact, BaseSelectOption.ShowScan };
            }
            #endregion

            HashObject parms = new HashObject();
            parms["SelectOption"] = selectOptions;
            // These parameters go to SelectorIntf.SelectPtype unchanged.
            parms["vchtype"] = -2;
            
            //键入的模糊方式进行查询
            if (!((object)e.Value).ToString().Equals(e.Text) && isFilter)
            {
                // A filtered search happens only on Enter, and only when the typed text differs
                // from the stored value. The button path always opens the plain selector.
                parms["filterStr"] = e.Text;
                parms["isFilter"] = true;
                parms["isEnter"] = true;
            }

            // The chosen records come back through SetPtypeColumn.
            SelectorIntf.SelectPtype(null, parms, new SelectorSelectedEventHandler(SetPtypeColumn));
        }

        // 根据所选择的存货记录设置数据到表格相关列，因按多选设置，需要循环处理列表数据
        private void SetPtypeColumn(List<BaseInfo> records)
        {
            // The first record goes into the selected row. Each further record goes into the next
            // empty row after the selection, found again by ptypeid on every pass.
            IHashObject ptypeData = Form.grid.SelectedRowData; //原始的数据
            int rowIndex = 0;
            for (int i = 0; i < records.Count; i++)
            {
                isEdited = true;

                if (i > 0)
                {
                    // For multi-select, the target is looked up again on each pass, so it sees the
                    // rows the previous pass appended.
                    rowIndex = Form.grid.GetNextEmptyRow(Form.grid.SelectedRowIndex, "ptypeid");
                    ptypeData = Form.grid.CMGetRowData(rowIndex);
                }
                else
                {
                    rowIndex = Form.grid.SelectedRowIndex;
                }

                #region 赋值
                // A row that already has an item is updated in place, so keys not written below
                // keep their old values. An empty row gets a new object.
                if ((ptypeData == null) || string.IsNullOrEmpty(ptypeData.GetValue<string>("ptypeid", "")))//新增
                {
                    ptypeData = new HashObject();
                }

                Ptype ptype = (Ptype)records[i];  //当前处理的列表数据
                ptypeData["ptypeid"] = ptype.TypeId;
                ptypeData["pfullname"] = ptype.FullName;
                ptypeData["pusercode"] = ptype.UserCode;
                ptypeData["pname"] = ptype.Name;
                ptypeData["pnamepy"] = ptype.NamePy;

                ptypeData["parea"] = ptype.Area;
                ptypeData["psafedaycount"] = ptype.Safedaycount;
                ptypeData["ptype"] = ptype.Type;
                ptypeData["pstandard"] = ptype.Standard;
                ptypeData["unit1"] = ptype.Unit;
                ptypeData["unit2"] = ptype.Unit2;
                ptypeData["unit3"] = ptype.Unit3;
                ptypeData["unitfz"] = ptype.UnitFz;
                ptypeData["unitrate1"] = ptype.UnitRate1;
                ptypeData["unitrate2"] = ptype.UnitRate2;
                ptypeData["tax"] = ptype.TaxRate;
                ptypeData["pcomment"] = ptype.Comment;
                ptypeData["punitother"] = ptype.UnitOther;
                ptypeData["pbrandtypename"] = ptype.BrandName;


                ptypeData["comment1"] = ptype.Comment1;
                ptypeData["comment2"] = ptype.Comment2;
                ptypeData["comment3"] = ptype.Comment3;
                ptypeData["comment4"] = ptype.Comment4;
                ptypeData["comment5"] = ptype.Comment5;
                ptypeData["comment6"] = ptype.Comment6;
                ptypeData["comment7"] = ptype.Comment7;
                ptypeData["comment8"] = ptype.Comment8;

                ptypeData["pcostmode"] = ptype.pCostModeName;
                ptypeData["isscan"] = ptype.isScan;

                // For scanned records, the default unit and its prices are fetched with one server
                // call per record.
                if (ptype.isScan)
                {
                    ptypeData["pbarcode"] = ptype.Barcode;
                    ptypeData["nunit"] = ptypeData["defaultunitid"] = ptype.DefaultUnitId;
                    ptypeData["unitname"] = ptypeData["defaultunit"] = ptype.DefaultUnit;

                    IHashObject result = Service.GetUnitPrice(ptype.TypeId, ptype.DefaultUnitId);

                    ptypeData["retailprice"] = result.GetValue<double>("retailprice");
                    ptypeData["minsaleprice"] = result.GetValue<double>("minsaleprice");
                    ptypeData["refprice"] = result.GetValue<double>("refprice");
                    ptypeData["saleprice"] = result.GetValue<double>("saleprice");
                    ptypeData["buyprice"] = result.GetValue<double>("buyprice");
                    // The agreement price always starts at 0, so validation forces a price to be
                    // entered or generated.
                    ptypeData["agreementprice"] = 0;
                }
                else
                {
                    // Non-scanned records get unit 0. That marks them for RefreshPtypeUnitData to
                    // fill in the default unit.
                    ptypeData["nunit"] = 0;
                    ptypeData["unitname"] = string.Empty;
                    ptypeData["minsaleprice"] = 0;
                    ptypeData["retailprice"] = 0;
                    ptypeData["refprice"] = 0;
                    ptypeData["saleprice"] = 0;
                    ptypeData["buyprice"] = 0;
                    ptypeData["agreementprice"] = 0;
                }
                #endregion 赋值

                #region 刷新
                // Both grid calls also add a row, so there is always an empty row for the next
                // record.
                if (i == 0)
                    Form.grid.ModifySelRowDataAndAppendRow(ptypeData);
                else
                    Form.grid.ModifyRowDataAndAppendRow(rowIndex, ptypeData);

                // Only for scanned records, and only when the system control checked by
                // CheckSysCon(129) is on, is the selection target moved to the next empty row.
                if (ptype.isScan && GlobalStaticParams.CheckSysCon(129)) // 系统控制：自动插入行
                {
                    rowIndex = Form.grid.GetNextEmptyRow();
                }
                #endregion 刷新
            }

            // Selects the last row written, or the next empty row from the branch above.
            Form.grid.SelectedRowIndex = rowIndex;

            // One server request fills the units and prices for every row still at unit 0.
            RefreshPtypeUnitData();
        }

        /// <summary>
        /// 刷新存货单位、价格等（对未选择计量单位的行刷新）
        /// </summary>
        private void RefreshPtypeUnitData()
        {
            // PackageNoUnitPtypeXml returns exactly this string when no row qualifies, and then
            // the server is not called.
            string xml = PackageNoUnitPtypeXml();
            if (xml.Equals("<Root></Root>"))
                return;

            Service.GetPtypeDefaultUnitType(xml, result =>
            {
                int rowIndex = 0;
                IHashObject gridData;
                foreach (IHashObject record in result)
                {
                    // rowindex is the 0-based index written by PackageNoUnitPtypeXml, so it is
                    // used as it is.
                    rowIndex = record.GetValue<int>("rowindex");
                    gridData = Form.grid.GetRowData(rowIndex);

                    // Rows that no longer exist are skipped.
                    if (gridData == null) continue;

                    gridData["nunit"] = record.GetValue<int>("nunit");
                    gridData["unitname"] = record.GetValue<string>("unitname");
                    gridData["pbarcode"] = record.GetValue<string>("barcode");
                    // The prices here are read and stored as strings, while the other paths store
                    // doubles.
                    gridData["minsaleprice"] = record.GetValue<string>("minsaleprice");
                    gridData["retailprice"] = record.GetValue<string>("retailprice");
                    gridData["refprice"] = record.GetValue<string>("refprice");
                    gridData["saleprice"] = record.GetValue<string>("saleprice");
                    gridData["buyprice"] = record.GetValue<string>("buyprice");

                    Form.grid.ModifyRowData(rowIndex, gridData, true);
                }

                // Moves focus to the agreement price column, if it exists and is visible, so the
                // user can type the price next.
                Column ctrl = Form.grid.FindColumn("agreementprice");
                if (ctrl != null) if (ctrl.IsVisible) Form.grid.FocusedColumn = ctrl;
            });
        }

        /// <summary>
        /// 打包未选计量单位的存货数据的XML
        /// </summary>
        private string PackageNoUnitPtypeXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");

            IHashObject gridData;
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                if (Form.grid.IsEmptyRow(i))
                    continue;
                gridData = Form.grid.GetRowData(i);
                if (gridData == null)
                    continue;

                // Only rows that have an item but no unit (nunit 0, or missing) are sent.
                if (!string.IsNullOrEmpty(gridData.GetValue<string>("ptypeid")) && gridData.GetValue<int>("nunit", 0) == 0)
                {
                    xml.Append(@"<Record ");
                    // The index is 0-based here, unlike RowNo in PackageGridXML.
                    xml.Append(ReplaceSpecialChar("RowIndex=\"{0}\"{1}", i, " "));
                    xml.Append(ReplaceSpecialChar("PtypeID=\"{0}\"{1}", gridData.GetValue<string>("ptypeid", ""), " "));
                    xml.Append(@"/>");
                }
            }

            xml.Append("</Root>");
            return xml.ToString();
        }

        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {
            // The selector button always opens the item selector without a text filter.
            SelectPtype(e.Edit, false);
        }

        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {
            // Enter opens a filtered selector instead of moving on. FocusNext and Cancel keep the
            // cell and the typed text in place.
            e.FocusNext = false;
            SelectPtype(((SelectorCancelEventArgs)e).Edit, true);
            e.Cancel = true;
        }

        internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
        {
            // Clearing the item cell resets the whole row to a blank row. The page counts as
            // edited only if an item was there before.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString().Trim()))
            {
                if ((e.RowData as HashObject).GetValue<string>("ptypeid", string.Empty).Length > 0)
                    isEdited = true;
                Form.grid.ModifyRowData(e.RowIndex, Form.grid.CreateRowData(), true);
            }
        }

        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            IHashObject currentRow = Form.grid.SelectedRowData;

            // Any other column's edit is cancelled before it starts.
            if (!ColumnCanModify(e.Column, currentRow)) e.Cancel = true;
        }

        private bool ColumnCanModify(Column column, IHashObject data)
        {
            string fieldName = column.DataField;

            // The item code and name columns can always be edited. The agreement price can be
            // edited only once the row has an item, and every other column is read-only.
            if (fieldName == "pusercode" || fieldName == "pfullname") return true;
            else if (data != null && !string.IsNullOrEmpty(data.GetValue<string>("ptypeid", string.Empty)) && fieldName == "agreementprice") return true;
            else return false;
        }
        #endregion 存货客户事件


        /// <summary>
        /// 获得焦点
        /// </summary>
        internal void DoContextMenu(object sender, EventArgs e)
        {
            // The sender must be a DataGrid, and its name becomes the active control.
            Form.ActiveControl = (sender as DataGrid).Name;
        }

        /// <summary>
        /// 页面数据绑定后。
        /// </summary>
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            // A read-only grid shows just its records. An editable grid that is full gets one
            // extra row: with MaxRowCount 50 and 50 records, the limit becomes 51 and a blank row
            // is added.
            if (Form.grid.IsReadOnly)
                Form.grid.DefaultRowCount = Form.grid.RecordCount;
            else if (Form.grid.RecordCount >= Form.grid.MaxRowCount)
            {
                Form.grid.MaxRowCount = Form.grid.RecordCount + 1;
                Form.grid.AppendRowData(Form.grid.CreateRowData(), true);
            }

            // Always starts with the first row selected.
            Form.grid.SelectedRowIndex = 0;
        }

        /// <summary>
        /// 双击计量单位单元格触发
        /// </summary>
        internal void DoUnitDoubleClick(object sender, EventArgs e)
        {
            // Without HasRight the unit cannot be changed.
            if (!((IHashObject)PageParams).GetValue<bool>("HasRight", false)) return;

            IHashObject rowData = Form.grid.SelectedRowData;

            // Does nothing for a row with no item.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            HashObject memo = new HashObject();
            memo["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            // Does nothing for items the server reports as having no units.
            if (Service.GetPtypeUnitCount(rowData.GetValue<string>("ptypeid", "")) == 0) return;

            #region 显示计量单位选择页面

            SelectUnitAction SelectUnitPageAction = new SelectUnitAction();
            // The picker is given only the item id.
            SelectUnitPageAction.PageParams = memo;
            SelectUnitPageAction.Form.ShowModal();

            SelectUnitPageAction.OnSelected += new SelectorEventHander(delegate (IHashObject result)
            {
                // Missing values count as 0 for the old unit and 1 for the new unit. The prices
                // are fetched again only when the unit actually changes.
                int oldUnit = rowData.GetValue<int>("nunit");
                int newUnit = result.GetValue<int>("unit", 1);

                if (oldUnit != newUnit)
                {
                    rowData["nunit"] = newUnit;
                    // One server call returns the unit name, barcode and every reference price for
                    // the new unit.
                    IHashObject hash = Service.GetPtypePrice(rowData.GetValue<string>("ptypeid", ""), newUnit); // 读取 新 单位的价格
                    rowData["unitname"] = hash.GetValue<string>("UnitName");
                    rowData["retailprice"] = hash.GetValue<double>("RetailPrice");
                    rowData["minsaleprice"] = hash.GetValue<double>("MinSalePrice");
                    rowData["pbarcode"] = hash.GetValue<string>("BarCode");
                    rowData["refprice"] = hash.GetValue<double>("RefPrice");
                    rowData["saleprice"] = hash.GetValue<double>("SalePrice");
                    rowData["buyprice"] = hash.GetValue<double>("BuyPrice");
                    Form.grid.ModifySelectedRowData(rowData);
                }
                // The page is marked as edited even when the same unit is picked again.
                isEdited = true;
            });
            #endregion 显示计量单位选择页面
        }

        /// <summary>
        /// 向网格中添加需要添加的列
        /// </summary>
        /// <param name="grid"></param>
        private void AddPtypeColumns(CMXWGrid grid)
        {
            // Each column added here is read-only and hidden by default, but it can be shown from
            // the design view and is printed in reports. Its DataField must match a key that
            // SetPtypeColumn writes.
            TextColumn customerTc;

            customerTc = new TextColumn();
            customerTc.DataField = "pname";
            customerTc.Caption = "存货简名";
            customerTc.ReportField = "存货简名";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            // Listing the field as default-hidden lets the grid restore the hidden state when
            // column settings are reset.
            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "pnamepy";
            customerTc.Caption = "存货助记码";
            customerTc.ReportField = "存货助记码";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "pbarcode";
            customerTc.Caption = "存货条码";
            customerTc.ReportField = "存货条码";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "pstandard";
            customerTc.Caption = "存货规格";
            customerTc.ReportField = "存货规格";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "ptype";
            customerTc.Caption = "存货型号";
            customerTc.ReportField = "存货型号";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "parea";
            customerTc.Caption = "存货产地";
            customerTc.ReportField = "存货产地";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            // The unit-name columns show unit1, unit2, unit3 and unitfz as copied from the chosen
            // item.
            customerTc = new TextColumn();
            customerTc.DataField = "unit1";
            customerTc.Caption = "基本单位";
            customerTc.ReportField = "基本单位";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "unit2";
            customerTc.Caption = "辅助单位1";
            customerTc.ReportField = "辅助单位1";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "unit3";
            customerTc.Caption = "辅助单位2";
            customerTc.ReportField = "辅助单位2";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "unitfz";
            customerTc.Caption = "辅助单位";
            customerTc.ReportField = "辅助单位";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            // The unit-ratio columns show unitrate1 and unitrate2 as copied from the chosen item.
            customerTc = new TextColumn();
            customerTc.DataField = "unitrate1";
            customerTc.Caption = "单位关系1";
            customerTc.ReportField = "单位关系1";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "unitrate2";
            customerTc.Caption = "单位关系2";
            customerTc.ReportField = "单位关系2";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "pcomment";
            customerTc.Caption = "存货备注";
            customerTc.ReportField = "存货备注";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "psafedaycount";
            customerTc.Caption = "安全库存天数";
            customerTc.ReportField = "安全库存天数";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "punitother";
            customerTc.Caption = "副单位";
            customerTc.ReportField = "副单位";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "pcostmode";
            customerTc.Caption = "存货成本计价";
            customerTc.ReportField = "存货成本计价";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "pbrandtypename";
            customerTc.Caption = "品牌";
            customerTc.ReportField = "品牌";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            // The eight spare-field columns comment1 to comment8 match the Comment1 to Comment8
            // values copied in SetPtypeColumn.
            customerTc = new TextColumn();
            customerTc.DataField = "comment1";
            customerTc.Caption = "存货备用1";
            customerTc.ReportField = "存货备用1";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment2";
            customerTc.Caption = "存货备用2";
            customerTc.ReportField = "存货备用2";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment3";
            customerTc.Caption = "存货备用3";
            customerTc.ReportField = "存货备用3";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment4";
            customerTc.Caption = "存货备用4";
            customerTc.ReportField = "存货备用4";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment5";
            customerTc.Caption = "存货备用5";
            customerTc.ReportField = "存货备用5";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment6";
            customerTc.Caption = "存货备用6";
            customerTc.ReportField = "存货备用6";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment7";
            customerTc.Caption = "存货备用7";
            customerTc.ReportField = "存货备用7";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);

            customerTc = new TextColumn();
            customerTc.DataField = "comment8";
            customerTc.Caption = "存货备用8";
            customerTc.ReportField = "存货备用8";
            customerTc.ReportVisible = true;
            customerTc.IsReadOnly = true;
            customerTc.IsVisible = false;
            customerTc.DesignVisible = true;
            customerTc.SaveInitConfig = true;
            customerTc.SaveInitVisible = true;

            grid.AllDefaultHideColumn.Add(customerTc.DataField);
            grid.Columns.Add(customerTc);
        }
        #endregion　　　　表单事件

        /// <summary>
        /// 是否含税发生改变！
        /// </summary>
        internal void DoTaxPriceChange(object sender, EventArgs e)
        {
            // The checkbox value is read only when the XML is built, so changing it just marks the
            // page as edited.
            isEdited = true;
        }
    }
}
