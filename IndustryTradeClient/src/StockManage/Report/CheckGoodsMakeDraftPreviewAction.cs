/*
 * Turns a stock-count preview grid into draft loss bills (type 9, summary 库存盘点生成的报损单) and draft
 * gain bills (type 14, summary 库存盘点生成的报溢单). When the form loads, each row's counted and book
 * quantities, held in base units, are converted into the row's own unit and two auxiliary units
 * for display. A build button runs the whole process. CheckQty checks the limits on every row.
 * FormatBillData sorts each row by the sign of baseqtydiff. Pending drafts are saved whenever the
 * warehouse id changes between consecutive rows, a list reaches 1000 lines, or the rows run out.
 * Each save callback advances the bill number and records the new vchcode, and LoadDraftBill can
 * then open those drafts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsDraft;
using Galbenia.Windows.Controls;
using CommonClient.Bills;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 库存盘点生成草稿预览窗体动作。
    /// </summary>
    public class CheckGoodsMakeDraftPreviewAction : PageAction<CheckGoodsMakeDraftPreviewForm, CheckGoodsMakeDraftPreviewServiceProxy>
    {
        /// <summary>
        /// Set once in Initialize from the service. When it is false, CalcUnitQty writes 0 into an
        /// auxiliary column whose unit rate is 1, instead of a converted value.
        /// </summary>
        private bool AssistantQty;

        public CheckGoodsMakeDraftPreviewAction(CheckGoodsMakeDraftPreviewForm form)
            : base(form)
        {
        }

        public CheckGoodsMakeDraftPreviewAction()
        {
        }

        protected override CheckGoodsMakeDraftPreviewForm CreateForm()
        {
            // The form layout and its grid come from this GAML resource, not from code.
            return GamlReader.LoadForm<CheckGoodsMakeDraftPreviewForm>("StockManage/Report/CheckGoodsMakeDraftPreview.gaml");
        }

        /// <summary>
        /// 重载初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // This has to be read before the form-loaded event, because CalcUnitQty depends on it
            // when it fills the auxiliary columns.
            AssistantQty = this.Service.IsShowAssistantQtyTotal();
            //处理mastergrid的表头
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("ktypeid", "仓库", "盘点仓库");

            //设置表格的默认列
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(this.Form.grid, "盘点日期,单位,实盘数,账面数,差异数,批号,到期日期", "ktypeid,ptypeid", true);
        }

        /// <summary>
        /// Checks every grid row before any draft is built, so a failing row stops nothing that has
        /// already been saved. Each limit failure is reported through UIUtils.CheckError and names
        /// the item's full name. Whatever the rows hold, this method itself returns true.
        /// </summary>
        private bool CheckQty(IList selecteddata)
        {
            foreach (HashObject obj in selecteddata)
            {
                string ptypeid = obj.GetValue<string>("ptypeid");
                // Rows with no item id are skipped, because they have no unit rates or name to
                // check against.
                if (obj == null || string.IsNullOrEmpty(ptypeid))
                {
                    continue;
                }
                string pfullname = obj.GetValue<string>("pfullname");
                // A blank baseqtydiff counts as 0, so such a row passes all the quantity limits.
                double qty = string.IsNullOrEmpty(obj.GetValue<string>("baseqtydiff")) ? 0 : obj.GetValue<double>("baseqtydiff");
                // 单据合计限值检查
                UIUtils.CheckError(Math.Abs(qty) > 1e+08,
                    string.Format("存货[{0}]的差异数量合计过大，不能生成草稿。",
                                  pfullname));

                // 辅计量1限制检查
                double unitrate1 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", ptypeid);
                // The auxiliary quantity is base quantity divided by the rate, so a rate below 1
                // makes it larger. For example, a diff of 50,000,000 with unitrate1 0.1 gives
                // 500,000,000, which is above 1e8 and fails. A rate within 0.00001 of zero skips
                // this check and avoids the division.
                UIUtils.CheckError(!CMIsZero(unitrate1) && Math.Abs(qty) / unitrate1 > 1e+08,
                    string.Format("存货[{0}]的差异辅助数量1合计过大，不能生成草稿。",
                                  pfullname));

                // 辅计量2限制检查
                double unitrate2 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", ptypeid);
                // Same test as above, but against the second unit rate. For example, a diff of
                // 20,000,000 with unitrate2 0.05 gives 400,000,000, which fails.
                UIUtils.CheckError(!CMIsZero(unitrate2) && Math.Abs(qty) / unitrate2 > 1e+08,
                    string.Format("存货[{0}]的差异辅助数量2合计过大，不能生成草稿。",
                                  pfullname));

                // 批号保留字符限制检查
                string blockno = obj.GetValue<string>("blockno");
                if (!string.IsNullOrEmpty(blockno))
                {
                    // A batch number containing a double quote is rejected. Rows with an empty
                    // batch number are not checked.
                    UIUtils.CheckError(blockno.IndexOf("\"") >= 0, string.Format("存货[{0}]的[批号]不允许有特殊字符“\"”。",
                                  pfullname));
                }
            }
            return true;
        }

        /// <summary>
        /// Adds one detail line for a row. A negative difference goes to listBS as a loss line
        /// (vchtype2 9), and a positive one goes to listBY as a gain line (vchtype2 14). Quantities
        /// are stored as absolute values in either case. Gain lines also get a unit price and
        /// amount.
        /// </summary>
        private void FormatBillData(HashObject obj, IList<BillDetail> listBS, IList<BillDetail> listBY)
        {
            string ptypeid = obj.GetValue<string>("ptypeid");
            BillDetail billdataBS = new BillDetail();
            // A difference of exactly 0 matches neither branch, so the row adds nothing, and a
            // count with no differences produces no drafts.
            if (obj.GetValue<decimal>("baseqtydiff") < 0)
            {
                billdataBS.vchcode2 = 0;
                billdataBS.vchtype2 = 9;
                billdataBS.ptypeid = ptypeid;
                // The sign has already been used to choose between loss and gain, so the quantity
                // is stored positive. For example, -4 becomes a loss line of 4.
                billdataBS.qty = Math.Abs(obj.GetValue<double>("baseqtydiff"));
                billdataBS.tax = 0;
                billdataBS.discount = 1;
                billdataBS.usedtype = 1;
                // The unit is copied from the row's nunit, while the quantity is in base units,
                // the same as baseqtydiff.
                billdataBS.unit = obj.GetValue<int>("nunit");
                billdataBS.prodate = obj.GetValue<string>("prodate");
                billdataBS.blockno = obj.GetValue<string>("blockno");


                // 第一辅助项等
                billdataBS.ftypeid = obj.GetValue<string>("custom1");
                billdataBS.stypeid = obj.GetValue<string>("custom2");
                billdataBS.c3typeid = obj.GetValue<string>("custom3");
                billdataBS.c4typeid = obj.GetValue<string>("custom4");

                listBS.Add(billdataBS);
            }
            else if (obj.GetValue<decimal>("baseqtydiff") > 0)
            {
                // Only gain lines need a price, so the service is called here and not for loss
                // rows.
                double price = this.Service.GetPtypePrice(ptypeid);

                billdataBS.vchcode2 = 0;
                billdataBS.vchtype2 = 14;
                billdataBS.ptypeid = ptypeid;
                billdataBS.qty = Math.Abs(obj.GetValue<double>("baseqtydiff"));
                billdataBS.tax = 0;
                billdataBS.discount = 1;
                billdataBS.usedtype = 1;
                billdataBS.unit = obj.GetValue<int>("nunit");
                billdataBS.prodate = obj.GetValue<string>("prodate");
                billdataBS.blockno = obj.GetValue<string>("blockno");


                // 第一辅助项等
                billdataBS.ftypeid = obj.GetValue<string>("custom1");
                billdataBS.stypeid = obj.GetValue<string>("custom2");
                billdataBS.c3typeid = obj.GetValue<string>("custom3");
                billdataBS.c4typeid = obj.GetValue<string>("custom4");

                billdataBS.price = price;
                // The amount is quantity times price passed through Func.ToTotal. For example, 3
                // units at 2.5 gives 7.5 before ToTotal. An amount whose absolute value is above
                // 1e8 is rejected for that item.
                billdataBS.total = Func.ToTotal(billdataBS.qty * price);
                UIUtils.CheckError(Math.Abs(billdataBS.total) > 1e+08,
                    string.Format("存货[{0}]金额合计过大，不能生成草稿。",
                        LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", billdataBS.ptypeid)));

                listBY.Add(billdataBS);
            }
        }

        /// <summary>
        /// Adds up the line amounts for a gain bill's header total. Loss lines never set total, so
        /// this is only called on listBY. An empty list gives 0.
        /// </summary>
        private double SumTotal(IList<BillDetail> listBY)
        {
            double total = 0;
            foreach (BillDetail b in listBY)
            {
                total += b.total;
            }
            return total;
        }

        /// <summary>
        /// Builds the drafts from the grid rows in their grid order. Rows are grouped only by
        /// consecutive warehouse id, so two separate runs of one warehouse give separate bills.
        /// Each save goes through BillDraft.Process with a callback that counts the bill and
        /// records its type and vchcode in buildBills. The final message, and LoadDraftBill when
        /// needLoadDraft is true, use those counts and records.
        /// </summary>
        private void CreateDraftBill(bool needLoadDraft)
        {
            //获取登录日期
            string logindate = ServerContext["LogInDate"].ToString();
            //获取界面盘点数据
            IList selecteddata = this.Form.grid.DataSource;

            if (CheckQty(selecteddata))
            {
                #region 生成草稿过程

                // The handlers are split by role: a warehouse change (Bs, lBy), the 1000-line cap
                // (Bs2, By2) and the final flush (Bs3, By3).
                ClientCommonLibrary.Common.BillProcessHanlder processHanlderBs = null;
                ClientCommonLibrary.Common.BillProcessHanlder processHanlderlBy = null;
                ClientCommonLibrary.Common.BillProcessHanlder processHanlderBs2 = null;
                ClientCommonLibrary.Common.BillProcessHanlder processHanlderBy2 = null;
                ClientCommonLibrary.Common.BillProcessHanlder processHanlderBs3 = null;
                ClientCommonLibrary.Common.BillProcessHanlder processHanlderBy3 = null;


                // Shared with every save callback. It collects a VchType and Vchcode pair for each
                // draft that saved with a positive return code.
                IHashObjectList buildBills = new HashObjectList();
                IHashObject billData;
                // One header object per bill kind is reused for every bill of that kind. The
                // header fields are rewritten when the warehouse changes, and Details and
                // billnumber are reassigned at each save.
                BillData billdataBs = new BillData();
                BillData billdataBy = new BillData();

                IList<BillDetail> listBS = new List<BillDetail>();
                IList<BillDetail> listBY = new List<BillDetail>();

                //单据详细信息
                int gaincount = 0;
                int losecount = 0;

                string firstcomp3typeid = "";
                string firsteysbid = "";

                //详细数据
                string comptypeid = "00000";
                foreach (HashObject obj in selecteddata)
                {
                    string comptypeid2 = obj.GetValue<string>("ktypeid");
                    // Pending lines are saved before the header is switched to the new warehouse,
                    // so the bills saved here still carry the previous warehouse's ktypeid.
                    if (comptypeid != comptypeid2 && comptypeid != "00000")
                    {
                        //根据生成的数据，不同仓库新建单据，保存
                        //Begin BillDraft Body
                        if (listBS != null && listBS.Count != 0)
                        {
                            billdataBs.Details = listBS;
                            // Each bill takes a new number for its type on the login date.
                            // IncVchNumber is only called in the callback after a successful save.
                            billdataBs.billnumber = this.Service.GetNumber(9, logindate);

                            BillDraft billDraftBs = new BillDraft(9, billdataBs);
                            processHanlderBs = new ClientCommonLibrary.Common.BillProcessHanlder(delegate(TBillProcessRet result)
                                     {
                                         // A positive retCode is taken to mean the save worked and
                                         // is stored as the bill's vchcode. A return of 0 or less
                                         // is neither counted nor recorded.
                                         if (result.retCode > 0)
                                         {
                                             //更改对应的单据号
                                             this.Service.IncVchNumber(billdataBs.vchtype, logindate);
                                             billData = new HashObject();
                                             billData["VchType"] = billdataBs.vchtype;
                                             billData["Vchcode"] = result.retCode;
                                             // The captured billData variable is shared by all the
                                             // callbacks, so a clone is added to keep each record
                                             // separate.
                                             buildBills.Add(billData.Clone());
                                             losecount++;
                                         }
                                         // The loss list is emptied inside the callback, which is
                                         // how the next warehouse's or batch's lines start in an
                                         // empty list.
                                         listBS.Clear();
                                     });

                            billDraftBs.Process(processHanlderBs);
                        }

                        if (listBY != null && listBY.Count != 0)
                        {
                            billdataBy.Details = listBY;
                            billdataBy.billnumber = this.Service.GetNumber(14, logindate);

                            // The gain header's total and billtotal are both set to the sum of the
                            // line amounts just before the save.
                            billdataBy.billtotal = billdataBy.total = SumTotal(listBY);

                            BillDraft billDraftBy = new BillDraft(14, billdataBy);
                            processHanlderlBy = new ClientCommonLibrary.Common.BillProcessHanlder(delegate(TBillProcessRet result2)
                                     {
                                         if (result2.retCode > 0)
                                         {
                                             //更改对应的单据号
                                             this.Service.IncVchNumber(billdataBy.vchtype, logindate);
                                             billData = new HashObject();
                                             billData["VchType"] = billdataBy.vchtype;
                                             billData["Vchcode"] = result2.retCode;
                                             buildBills.Add(billData.Clone());
                                             gaincount++;
                                         }
                                         listBY.Clear();
                                     });

                            billDraftBy.Process(processHanlderlBy); //利用委托异步保存盘点输入草稿数据
                        }
                    }
                    // Runs for the first row and on every warehouse change. It resets both headers
                    // to the new warehouse before that row's lines are added.
                    if (comptypeid != comptypeid2)
                    {
                        //新建单据,抬头数据
                        IHashObject billHdata = this.Service.GetTopOtype(9);
                        // Both bill kinds are dated on the login date taken from ServerContext,
                        // not on the count date.
                        billdataBs.billdate = Convert.ToDateTime(logindate);
                        billdataBs.vchtype = 9;
                        billdataBs.ktypeid = comptypeid2;
                        // Setting draft to 1 marks the bill as a draft rather than a posted bill.
                        billdataBs.draft = 1;
                        billdataBs.redword = "F";
                        billdataBs.ndxsummary = "库存盘点生成的报损单";
                        billdataBs.etypeid = firsteysbid;
                        billdataBs.projectid = firstcomp3typeid;
                        billdataBs.inputno = GlobalStaticParams.CurrOperatorName;
                        billdataBs.difatype = billHdata.GetValue<int>("rec");
                        billdataBs.atypeid = billHdata.GetValue<string>("atypeid");

                        // Same header setup for the gain bill, with defaults read for type 14.
                        IHashObject billHdata2 = this.Service.GetTopOtype(14);
                        billdataBy.billdate = Convert.ToDateTime(logindate);
                        billdataBy.vchtype = 14;
                        billdataBy.ktypeid = comptypeid2;
                        billdataBy.draft = 1;
                        billdataBy.redword = "F";
                        billdataBy.ndxsummary = "库存盘点生成的报溢单";
                        billdataBy.etypeid = firsteysbid;
                        billdataBy.projectid = firstcomp3typeid;
                        billdataBy.inputno = GlobalStaticParams.CurrOperatorName;
                        billdataBy.difatype = billHdata2.GetValue<int>("rec");
                        billdataBy.atypeid = billHdata2.GetValue<string>("atypeid");
                    }
                    //End BillDraft

                    //Begin BillDraft BodyDetail
                    FormatBillData(obj, listBS, listBY);

                    //end BillDraft
                    //不同仓库新建单据
                    comptypeid = comptypeid2;
                    // A loss bill is capped at 1000 lines. When the list reaches exactly 1000
                    // after adding a row, it is saved under the current header, and new lines
                    // collect once the callback has cleared the list.
                    if (listBS.Count == 1000)
                    {
                        //Begin BillDraft Body
                        if (listBS != null && listBS.Count != 0)
                        {
                            billdataBs.Details = listBS;
                            billdataBs.billnumber = this.Service.GetNumber(9, logindate);

                            BillDraft billDraftBs = new BillDraft(9, billdataBs);
                            processHanlderBs2 = new ClientCommonLibrary.Common.BillProcessHanlder(delegate(TBillProcessRet result)
                                     {
                                         if (result.retCode > 0)
                                         {
                                             //更改对应的单据号
                                             this.Service.IncVchNumber(billdataBs.vchtype, logindate);
                                             billData = new HashObject();
                                             billData["VchType"] = billdataBs.vchtype;
                                             billData["Vchcode"] = result.retCode;
                                             buildBills.Add(billData.Clone());
                                             losecount++;
                                         }
                                         listBS.Clear();
                                     });

                            billDraftBs.Process(processHanlderBs2);
                        }
                        //end BillDraft
                    }

                    // The same 1000-line cap for gain bills. The total is recomputed from the
                    // lines being saved.
                    if (listBY.Count == 1000)
                    {
                        //Begin BillDraft Body
                        if (listBY != null && listBY.Count != 0)
                        {
                            billdataBy.Details = listBY;
                            billdataBy.billnumber = Service.GetNumber(14, logindate);
                            billdataBy.billtotal = SumTotal(listBY);
                            billdataBy.total = SumTotal(listBY);

                            BillDraft billDraftBy = new BillDraft(14, billdataBy);
                            processHanlderBy2 = new ClientCommonLibrary.Common.BillProcessHanlder(delegate(TBillProcessRet result2)
                                     {
                                         if (result2.retCode > 0)
                                         {
                                             //更改对应的单据号
                                             this.Service.IncVchNumber(billdataBy.vchtype, logindate);
                                             billData = new HashObject();
                                             billData["VchType"] = billdataBy.vchtype;
                                             billData["Vchcode"] = result2.retCode;
                                             buildBills.Add(billData.Clone());
                                             gaincount++;
                                         }
                                         listBY.Clear();
                                     });

                            billDraftBy.Process(processHanlderBy2); //利用委托异步保存盘点输入草稿数据
                        }
                        //end BillDraft
                    }
                }
                //保存最后一张单据
                //Begin BillDraft Body
                if (listBS != null && listBS.Count != 0)
                {
                    // Saves the lines left over after the last row. Unlike the earlier callbacks,
                    // these do not clear the lists, because nothing is added after this point.
                    billdataBs.Details = listBS;
                    billdataBs.billnumber = this.Service.GetNumber(9, logindate);

                    BillDraft billDraftBs = new BillDraft(9, billdataBs);
                    processHanlderBs3 = new ClientCommonLibrary.Common.BillProcessHanlder(delegate(TBillProcessRet result)
                             {
                                 if (result.retCode > 0)
                                 {
                                     //更改对应的单据号
                                     this.Service.IncVchNumber(billdataBs.vchtype, logindate);
                                     billData = new HashObject();
                                     billData["VchType"] = billdataBs.vchtype;
                                     billData["Vchcode"] = result.retCode;
                                     buildBills.Add(billData.Clone());
                                     losecount++;
                                 }
                             });

                    billDraftBs.Process(processHanlderBs3);
                }

                if (listBY != null && listBY.Count != 0)
                {
                    billdataBy.Details = listBY;
                    billdataBy.billnumber = this.Service.GetNumber(14, logindate);

                    // Final gain bill. Its total comes from the remaining lines only.
                    billdataBy.billtotal = billdataBy.total = SumTotal(listBY);

                    BillDraft billDraftBy = new BillDraft(14, billdataBy);
                    processHanlderBy3 = new ClientCommonLibrary.Common.BillProcessHanlder(delegate(TBillProcessRet result2)
                             {
                                 if (result2.retCode > 0)
                                 {
                                     //更改对应的单据号
                                     this.Service.IncVchNumber(billdataBy.vchtype, logindate);
                                     billData = new HashObject();
                                     billData["VchType"] = billdataBy.vchtype;
                                     billData["Vchcode"] = result2.retCode;
                                     buildBills.Add(billData.Clone());
                                     gaincount++;
                                 }
                             });

                    billDraftBy.Process(processHanlderBy3); //利用委托异步保存盘点输入草稿数据
                }
                //end BillDraft

                // 返回值
                if (gaincount != 0 && losecount != 0)
                    Galbenia.Windows.Common.MessageBox.Show(string.Format("成功生成{0}张报损单草稿和{1}张报溢单草稿。", losecount, gaincount), delegate()
                                                                                                                          {
                                                                                                                              // The drafts open only after the user closes the
                                                                                                                              // message, and only for the build-and-load button.
                                                                                                                              if (needLoadDraft)
                                                                                                                              {
                                                                                                                                  LoadDraftBill(buildBills);
                                                                                                                              }
                                                                                                                          });
                else if (gaincount != 0 && losecount == 0)
                    Galbenia.Windows.Common.MessageBox.Show(string.Format("成功生成{0}张报溢单草稿。", gaincount), delegate()
                                                                                              {
                                                                                                  if (needLoadDraft)
                                                                                                  {
                                                                                                      LoadDraftBill(buildBills);
                                                                                                  }
                                                                                              });
                else if (gaincount == 0 && losecount != 0)
                    Galbenia.Windows.Common.MessageBox.Show(string.Format("成功生成{0}张报损单草稿。", losecount),
                                                         delegate()
                                                             {
                                                                 if (needLoadDraft)
                                                                 {
                                                                     LoadDraftBill(buildBills);
                                                                 }
                                                             });
                else if (gaincount == 0 && losecount == 0)
                    Galbenia.Windows.Common.MessageBox.Show("无差异数量，不需要生成草稿。");
                #endregion
            }
        }

        /// <summary>
        /// 装载草稿
        /// </summary>
        /// <param name="buildBills"></param>
        private void LoadDraftBill(IHashObjectList buildBills)
        {
            // Opens each recorded bill in draft mode with BillInterFace.AllLoadBill, in the order
            // the records were added to buildBills.
            FunParams parms;
            BillInterFace bill = new BillInterFace();
            for (int i = 0; i <= buildBills.Count - 1; i++)
            {
                // Records with a missing or non-positive vchcode are skipped, since there is no
                // saved bill to open.
                if (buildBills[i].GetValue<int>("Vchcode", 0) <= 0)
                    continue;
                parms = new FunParams();
                parms.vchtype = buildBills[i].GetValue<int>("VchType", 0);
                parms.vchcode = buildBills[i].GetValue<int>("Vchcode", 0);
                parms.lbDraft = true;
                bill.AllLoadBill(parms);
            }
            return;
        }

        internal void DobtnBuildDraftAndLoadClick(object sender, EventArgs e)
        {
            // Only a formal account may build drafts. A query-only account is rejected before any
            // draft is made.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            this.CreateDraftBill(true);
            // Once the drafts have been built, DoOk is called, whose effect is defined on the
            // form.
            this.Form.DoOk();
        }

        internal void DobtnBuildDraftClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            // Same as the build-and-load button, except LoadDraftBill is not called after the
            // message.
            this.CreateDraftBill(false);
            this.Form.DoOk();
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            // Closes the form without building anything.
            this.Form.Close();
        }

        /// <summary>
        /// Fills the display quantity columns for each grid row and writes them back into the grid.
        /// qty1 and qty2 are the counted and book quantities in the row's unit. The fz columns are
        /// the same quantities in units 2 and 3. The diff columns are counted minus book. Empty
        /// rows and rows with no data are skipped.
        /// </summary>
        private void CalcUnitQty()
        {
            for (int i = 0; i < this.Form.grid.RowCount; i++)
            {
                if (this.Form.grid.IsEmptyRow(i))
                {
                    continue;
                }
                IHashObject dataRow = this.Form.grid.CMGetRowData(i);
                if (dataRow == null)
                {
                    continue;
                }
                double baseqtyfact = dataRow.GetValue<double>("baseqtyfact", 0);
                double baseqty = dataRow.GetValue<double>("baseqty", 0);
                // A rate of 0 is treated as 1, so the conversions below never divide by zero.
                // Treating it as 1 also zeroes the auxiliary columns when AssistantQty is false.
                double unitrate1 = dataRow.GetValue<double>("unitrate1") == 0 ? 1 : dataRow.GetValue<double>("unitrate1");
                double unitrate2 = dataRow.GetValue<double>("unitrate2") == 0 ? 1 : dataRow.GetValue<double>("unitrate2");
                // A missing nunit defaults to 1, the base unit, which keeps qty1 and qty2 in base
                // units.
                int unit = dataRow.GetValue<int>("nunit", 1);
                // Base quantities are converted into the row's unit and rounded to 4 places. For
                // example, a counted quantity of 120 with unit 2 and unitrate1 12 gives qty1 = 10.
                dataRow["qty1"] = Func.Round(ConvertQtyByUnit(1, baseqtyfact, unitrate1, unitrate2, unit), 4);
                dataRow["qty2"] = Func.Round(ConvertQtyByUnit(1, baseqty, unitrate1, unitrate2, unit), 4);
                dataRow["qtydiff"] = dataRow.GetValue<double>("qty1", 0) - dataRow.GetValue<double>("qty2", 0);
                // When the rate is 1 and AssistantQty is false, the column is 0. Otherwise it is
                // converted. For example, a counted quantity of 120 with unitrate1 12 gives
                // fzqtyfact = 10.
                dataRow["fzqtyfact"] = unitrate1 == 1 && !AssistantQty ? 0 : Func.Round(ConvertQtyByUnit(1, baseqtyfact, unitrate1, unitrate2, 2), 4);
                dataRow["fzqtyfact2"] = unitrate2 == 1 && !AssistantQty ? 0 : Func.Round(ConvertQtyByUnit(1, baseqtyfact, unitrate1, unitrate2, 3), 4);
                dataRow["fzqty"] = unitrate1 == 1 && !AssistantQty ? 0 : Func.Round(ConvertQtyByUnit(1, baseqty, unitrate1, unitrate2, 2), 4);
                dataRow["fzqty2"] = unitrate2 == 1 && !AssistantQty ? 0 : Func.Round(ConvertQtyByUnit(1, baseqty, unitrate1, unitrate2, 3), 4);
                // The difference uses the rounded values already written into the row, so it
                // matches the shown columns. For example, 10 counted minus 8.5 book gives 1.5.
                dataRow["fzqtydiff"] = unitrate1 == 1 && !AssistantQty ? 0 : dataRow.GetValue<double>("fzqtyfact", 0) - dataRow.GetValue<double>("fzqty", 0);
                dataRow["fzqtydiff2"] = unitrate2 == 1 && !AssistantQty ? 0 : dataRow.GetValue<double>("fzqtyfact2", 0) - dataRow.GetValue<double>("fzqty2", 0);

                // The row data is modified, so the grid shows the new columns without a reload.
                this.Form.grid.ModifyRowData(i, dataRow, true);
            }
        }

        /// <summary>
        /// Converts between unit 1 (base), unit 2 (unitRate1 base units) and unit 3 (unitRate2 base
        /// units). Same-unit calls return the quantity unchanged. A near-zero divisor returns 0,
        /// and so does any unit pair outside 1 to 3.
        /// </summary>
        private double ConvertQtyByUnit(int unit, double unitQty, double unitRate1, double unitRate2, int calUnit)
        {

            if (unit == calUnit)
                return unitQty;

            if (unit == 1)
            {
                if (calUnit == 2)
                {
                    if (CMIsZero(unitRate1))
                        return 0;
                    // Base to unit 2 divides by the rate. For example, 120 with rate 12 gives 10.
                    return unitQty / unitRate1;
                }
                else if (calUnit == 3)
                {
                    if (CMIsZero(unitRate2))
                        return 0;
                    return unitQty / unitRate2;
                }
            }
            else if (unit == 2)
            {
                if (calUnit == 1)
                {
                    // Unit 2 to base multiplies by the rate, so no zero check is needed.
                    return unitQty * unitRate1;
                }
                else if (calUnit == 3)
                {
                    if (CMIsZero(unitRate2))
                        return 0;
                    // Unit 2 goes to unit 3 through the base unit. For example, 5 with rate1 12
                    // and rate2 144 gives 60 / 144, about 0.4167.
                    return unitQty * unitRate1 / unitRate2;
                }
            }
            else if (unit == 3)
            {
                if (calUnit == 1)
                {
                    return unitQty * unitRate2;
                }
                else if (calUnit == 2)
                {
                    if (CMIsZero(unitRate1))
                        return 0;
                    // Unit 3 goes to unit 2 through the base unit. For example, 1 with rate2 144
                    // and rate1 12 gives 12.
                    return unitQty * unitRate2 / unitRate1;
                }
            }

            // Reached for any unit or calUnit that is not 1, 2 or 3, so those give 0 rather than
            // an error.
            return 0;
        }

        private bool CMIsZero(double value)
        {
            // Absolute values up to 0.00001 count as zero. The divisor guards in ConvertQtyByUnit
            // and the unit-rate limits in CheckQty rely on this tolerance.
            return Math.Abs(value) <= 0.00001;
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // The unit columns are filled after the form has loaded, when the grid rows are
            // present to be read and rewritten.
            this.CalcUnitQty();
        }
    }
}
