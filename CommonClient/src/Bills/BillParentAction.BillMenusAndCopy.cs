/*
 * Builds the bill page's linked-bill menus and common interface menu, and handles their clicks
 * plus bill copying. CreatePrevNextBillMenu asks the service for the current bill's upstream and
 * downstream bills and passes a callback to SetPrevNextBillMenu, which fills the two menus with
 * items whose Tag holds a TBillLoadParams; clicking one reaches DoViewBillClick, which loads that
 * bill through BillInterFace. CreateBillIntfCommonMenu fills a popup from the service with items
 * whose Tag holds a page name; DoIntfComMenuClick gathers header values, the selected row and the
 * form's editors and opens that page. DoCopyBillClick packages copy data through the overridable
 * PackageCopyData, runs the hook, may strip cost data, and hands the result to
 * BillInterFace.AllCopyBill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;

using CommonServer.Bills.Proxy;
using Carpa.Net;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据页面基类
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : Galbenia.Windows.Controls.PageAction<TForm, TService> , BillForm , IPrintReportInterceptor , IPrintReportCheckRight, BillSelector.ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Galbenia.Windows.Controls.Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// 设置上下级单据
        /// </summary>
        protected void SetPrevNextBillMenu(IHashObject retViewBill)
        {
            // These locals are reused by both the previous-bill and next-bill loops below.
            IList bills;
            IHashObject billObj;
            TBillLoadParams loadparams;

            // Either menu field can be null; that half is then skipped entirely and the other menu
            // is still built.
            if (menuViewPrevBill != null)
            {
                // Clearing first means repeated calls rebuild the list instead of appending
                // duplicates.
                menuViewPrevBill.Items.Clear();
                // A missing or null PrevBill entry leaves the menu empty, so the line that sets
                // IsEnabled disables it.
                if (retViewBill["PrevBill"] != null)
                {
                     
                    // Each element is cast to IHashObject and read for the keys vchcode, vchtype,
                    // billtype and number.
                    bills = retViewBill.GetValue<IList>("PrevBill");

                    foreach (object v in bills)
                    {
                        billObj = (IHashObject)v;
                        // A fresh TBillLoadParams is needed per item because its reference is kept
                        // in the item's Tag; sharing one instance would make every item open the
                        // last bill read.
                        loadparams = new TBillLoadParams();
                        loadparams.VchCode = billObj.GetValue<int>("vchcode");
                        loadparams.VchType = billObj.GetValue<int>("vchtype");
                        loadparams.BillType = billObj.GetValue<int>("billtype");

                        MenuItem menuitem = new MenuItem();

                        // The caption is the bill-type name that GetBillName returns for VchType,
                        // a full-width colon, then the bill number.
                        menuitem.Text = GlobalStaticParams.GetBillName(loadparams.VchType) + "：" + billObj.GetValue<string>("number");
                        menuitem.Tag = loadparams;

                        // DoViewBillClick later reads the TBillLoadParams back from the clicked
                        // item's Tag.
                        menuitem.Click += new EventHandler(DoViewBillClick);
                        menuViewPrevBill.Items.Add(menuitem);
                    }
                }
                // The menu is enabled only when at least one linked bill was added.
                menuViewPrevBill.IsEnabled = menuViewPrevBill.Items.Count > 0;
            }

            // Same steps as the previous-bill menu, reading the NextBill entry instead.
            if (menuViewNextBill != null)
            {
                menuViewNextBill.Items.Clear();
                if (retViewBill["NextBill"] != null)
                {
                     
                    bills = retViewBill.GetValue<IList>("NextBill");

                    foreach (object v in bills)
                    {
                        billObj = (IHashObject)v;
                        loadparams = new TBillLoadParams();
                        loadparams.VchCode = billObj.GetValue<int>("vchcode");
                        loadparams.VchType = billObj.GetValue<int>("vchtype");
                        loadparams.BillType = billObj.GetValue<int>("billtype");

                        MenuItem menuitem = new MenuItem();

                        menuitem.Text = GlobalStaticParams.GetBillName(loadparams.VchType) + "：" + billObj.GetValue<string>("number");
                        menuitem.Tag = loadparams;

                        menuitem.Click += new EventHandler(DoViewBillClick);
                        menuViewNextBill.Items.Add(menuitem);
                    }
                }
                menuViewNextBill.IsEnabled = menuViewNextBill.Items.Count > 0;
            }
        }

        /// <summary>
        /// 创建上下级单据
        /// </summary>
        protected virtual void CreatePrevNextBillMenu()
        {
            // The current bill's vchcode and realvchtype identify it; the callback rebuilds both
            // menus from the returned object.
            Service.LoadPrevNextBill(FBills.vchcode, FBills.realvchtype, 
                 r =>{
                         SetPrevNextBillMenu(r);
                 }
            );
        }

        /// <summary>
        /// 创建单据通用菜单
        /// </summary>
        protected void CreateBillIntfCommonMenu(PopupMenu sender, CMToolMenuButton toolButton)
        {
            IList dsComm;
            IHashObject commItem;
            MenuItem menuitem;
            // Items are cleared before the service call so a hidden button never keeps stale
            // entries.
            sender.Items.Clear();
            // The menu list is fetched by realvchtype each time this method runs.
            dsComm = Service.GetBillIntfCommMenu(FBills.realvchtype);
            // A null or empty result both disables and hides the tool button, leaving the popup
            // with no items.
            if (dsComm == null || dsComm.Count <= 0)
            {
                toolButton.IsEnabled = false;
                toolButton.IsVisible = false;
            }
            else
            {
                foreach (object v in dsComm)
                {
                    commItem = (IHashObject)v;
                    menuitem = new MenuItem();
                    menuitem.Text = commItem.GetValue<string>("menucaption");
                    // The Tag holds the page name that DoIntfComMenuClick passes to
                    // AppUtils.ShowPage.
                    menuitem.Tag = commItem.GetValue<string>("pagename");

                    menuitem.Click += new EventHandler(DoIntfComMenuClick);
                    sender.Items.Add(menuitem);
                }
            }
        }

        /// <summary>
        /// 打开通用菜单页面
        /// </summary>
        public virtual void DoIntfComMenuClick(object sender, EventArgs e)
        {
            // Nothing happens when the clicked item has no Tag or its text is empty.
            if ((sender as MenuItem).Tag != null && !(string.IsNullOrEmpty((sender as MenuItem).Tag.ToString())) )
            {

                // retObj collects the bill's identity and header values under fixed keys; each
                // header field falls back to an empty string when its BillTitles entry has no
                // control.
                IHashObject retObj = new HashObject();
                retObj["Vchtype"] = FBills.vchtype;
                retObj["RealVchtype"] = FBills.realvchtype;
                retObj["Vchcode"] = FBills.vchcode;
                retObj["BillType"] = billTypeMode;
                retObj["MenuCaption"] = (sender as MenuItem).Text;
                // Each header entry follows the same pattern: if a control exists it is cast to
                // the editor type expected for that field and its value is stored as a string.
                if (FBills.BillTitles[TBillTitleProperty.btypeid].Controls != null)
                {
                    retObj["BtypeId"] = ((FBills.BillTitles[TBillTitleProperty.btypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["BtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.btypeid2].Controls != null)
                {
                    retObj["BtypeId2"] = ((FBills.BillTitles[TBillTitleProperty.btypeid2].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["BtypeId2"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.settlebtypeid].Controls != null)
                {
                    retObj["SettleBtypeId"] = ((FBills.BillTitles[TBillTitleProperty.settlebtypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["SettleBtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.billdate].Controls != null)
                {
                    // Date and numeric fields store the editor's Text, so the value is the
                    // displayed string rather than a typed value.
                    retObj["BillDate"] = ((FBills.BillTitles[TBillTitleProperty.billdate].Controls as DateEdit)).Text;
                }
                else
                {
                    retObj["BillDate"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.billnumber].Controls != null)
                {
                    retObj["BillNumber"] = ((FBills.BillTitles[TBillTitleProperty.billnumber].Controls as ButtonEdit)).Text;
                }
                else
                {
                    retObj["BillNumber"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.etypeid].Controls != null)
                {
                    retObj["EtypeId"] = ((FBills.BillTitles[TBillTitleProperty.etypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["EtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.requestetypeid].Controls != null)
                {
                    retObj["RequestEtypeId"] = ((FBills.BillTitles[TBillTitleProperty.requestetypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["RequestEtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.dtypeid].Controls != null)
                {
                    retObj["DtypeId"] = ((FBills.BillTitles[TBillTitleProperty.dtypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["DtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.requestdtypeid].Controls != null)
                {
                    retObj["RequestDtypeId"] = ((FBills.BillTitles[TBillTitleProperty.requestdtypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["RequestDtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls != null)
                {
                    retObj["KtypeId"] = ((FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["KtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.ktypeid2].Controls != null)
                {
                    retObj["KtypeId2"] = ((FBills.BillTitles[TBillTitleProperty.ktypeid2].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["KtypeId2"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.gatheringdate].Controls != null)
                {
                    retObj["GatheringDate"] = ((FBills.BillTitles[TBillTitleProperty.gatheringdate].Controls as DateEdit)).Text;
                }
                else
                {
                    retObj["GatheringDate"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.wtypeid].Controls != null)
                {
                    retObj["WtypeId"] = ((FBills.BillTitles[TBillTitleProperty.wtypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["WtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.wbtypeid].Controls != null)
                {
                    retObj["WBtypeId"] = ((FBills.BillTitles[TBillTitleProperty.wbtypeid].Controls as XWSelectorEdit)).Value.ToString();
                }
                else
                {
                    retObj["WBtypeId"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.realtotal].Controls != null)
                {
                    retObj["RealTotal"] = ((FBills.BillTitles[TBillTitleProperty.realtotal].Controls as NumberEdit)).Text;
                }
                else
                {
                    retObj["RealTotal"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.oddment].Controls != null)
                {
                    retObj["Oddment"] = ((FBills.BillTitles[TBillTitleProperty.oddment].Controls as NumberEdit)).Text;
                }
                else
                {
                    retObj["Oddment"] = "";
                }
                if (FBills.BillTitles[TBillTitleProperty.summary].Controls != null)
                {
                    // Summary uses the selector's Text, unlike the other selector fields, which
                    // store Value.
                    retObj["Summary"] = ((FBills.BillTitles[TBillTitleProperty.summary].Controls as XWSelectorEdit)).Text;
                }
                else
                {
                    retObj["Summary"] = "";
                }
                // The selected main-grid row supplies RowNo and PtypeId; without a main grid both
                // take the defaults "0" and "".
                if (billMainGrid != null)
                {
                    int index = billMainGrid.SelectedRowIndex;
                    // SelectedRowIndex is zero-based; CMGetRowData returns null when no row data
                    // exists at that index.
                    IHashObject curRow = billMainGrid.CMGetRowData(index);
                    if (curRow == null)
                    {
                        // "0" marks that no row is selected, since real row numbers start at 1.
                        retObj["RowNo"] = "0";
                        retObj["PtypeId"] = "";
                    }
                    else
                    {
                        // RowNo is one-based: a SelectedRowIndex of 2 gives "3".
                        retObj["RowNo"] = (index + 1).ToString();
                        // PtypeId is read only when the ptypeid column is mapped to a database
                        // field name; an unmapped column gives "".
                        if (String.IsNullOrEmpty(billMainGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName))
                        {
                            retObj["PtypeId"] = "";
                        }
                        else
                        {
                            retObj["PtypeId"] = curRow.GetValue<string>(billMainGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                        }
                        // Normalises a null read to an empty string so the receiving page sees ""
                        // rather than null.
                        if (String.IsNullOrEmpty(retObj.GetValue<string>("PtypeId")))
                        {
                            retObj["PtypeId"] = "";
                        }
                    }
                }
                else
                {
                    retObj["RowNo"] = "0";
                    retObj["PtypeId"] = "";
                }

                // billControls lists the bill grids first, then the form's editor controls, and is
                // handed to the opened page only through parameter.
                List<System.Windows.Controls.Control> billControls = new List<System.Windows.Controls.Control>();

                if (billMainGrid != null)
                {
                    billControls.Add(billMainGrid);
                }
                if (billOtherGrid != null)
                {
                    billControls.Add(billOtherGrid);
                }
                if (billProcessGrid != null)
                {
                    billControls.Add(billProcessGrid);
                }
                // Containers, DataGrid instances, popup menus and Run elements in Form.Controls
                // are skipped, so the bill grids enter the list only through the three fields
                // above.
                for (int i = 0; i < Form.Controls.Count; i++)
                {
                    if (Form.Controls[i] is Galbenia.Windows.Controls.PanelBase
                        || Form.Controls[i] is Galbenia.Windows.Controls.Primitives.BlockBase
                        || Form.Controls[i] is Galbenia.Windows.Controls.RootPanel
                        || Form.Controls[i] is Galbenia.Windows.Controls.DataGrid
                        || Form.Controls[i] is Galbenia.Windows.Controls.PageControl
                        )
                    {
                        continue;
                    }
                    if (Form.Controls[i] is Galbenia.Windows.Controls.PopupMenu)
                    {
                        continue;
                    }
                    if (Form.Controls[i] is Galbenia.Windows.Controls.Run)
                    {
                        continue;
                    }
                    // Each control is added at most once, under the first of these editor types it
                    // matches; controls matching none of them are ignored.
                    if (Form.Controls[i] is Galbenia.Windows.Controls.XWSelectorEdit)
                    {
                        billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.XWSelectorEdit));
                    }
                    else
                    {
                        if (Form.Controls[i] is Galbenia.Windows.Controls.DateEdit)
                        {
                            billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.DateEdit));
                        }
                        else
                        {
                            if (Form.Controls[i] is Galbenia.Windows.Controls.ButtonEdit)
                            {
                                billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.ButtonEdit));
                            }
                            else
                            {
                                if (Form.Controls[i] is Galbenia.Windows.Controls.TextEdit)
                                {
                                    billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.TextEdit));
                                }
                                else
                                {
                                    if (Form.Controls[i] is Galbenia.Windows.Controls.NumberEdit)
                                    {
                                        billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.NumberEdit));
                                    }
                                    else
                                    {
                                        if (Form.Controls[i] is Galbenia.Windows.Controls.DropDownEdit)
                                        {
                                            billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.DropDownEdit));
                                        }
                                        else
                                        {
                                            if (Form.Controls[i] is Galbenia.Windows.Controls.CheckBox)
                                            {
                                                billControls.Add((Form.Controls[i] as Galbenia.Windows.Controls.CheckBox));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The modify state and bill state enums are sent as their integer values.
                retObj["BillModifyState"] = (int)BillModifyState;
                retObj["BillState"] = (int)BillState;
                // inputno is sent as the bill maker's ID.
                retObj["BillMakerID"] = FBills.inputno;

                
                IHashObject parameter = new HashObject();
                // parameter is the result of retObj.Clone() with BillControls set on it; ShowPage
                // receives the page name from the Tag, retObj and parameter, and its completion
                // callback does nothing.
                parameter = retObj.Clone();
                parameter["BillControls"] = billControls;
                AppUtils.ShowPage((sender as MenuItem).Tag.ToString() , retObj, parameter, va => { });
                

            }
        }

        /// <summary>
        /// 查看连锁单据
        /// </summary>
        public virtual void DoViewBillClick(object sender, EventArgs e )
        {
            // The Tag was set to a TBillLoadParams by SetPrevNextBillMenu.
            TBillLoadParams loadparams = (sender as MenuItem).Tag as TBillLoadParams;

            BillInterFace billInterface = new BillInterFace();

            FunParams parameter = new FunParams();
            parameter.vchcode = loadparams.VchCode;
            parameter.vchtype = loadparams.VchType;

            // The linked bill is loaded with lbDraft false and the bill type mode taken from the
            // linked-bill data.
            parameter.lbDraft = false;
            parameter.billTypeMode = loadparams.BillType;
            billInterface.AllLoadBill(parameter);
        }

        /// <summary>
        /// 复制单据
        /// </summary>
        public virtual void DoCopyBillClick(object sender, EventArgs e)
        {
            
            // The clicked item's Tag must hold the target vchtype as an integer string; int.Parse
            // throws otherwise.
            int vchtype = int.Parse((sender as MenuItem).Tag.ToString());

            BillInterFace billInterface = new BillInterFace();

                  
            // The base PackageCopyData returns an empty HashObject; subclasses fill it with the
            // ndx header and details rows read below.
            IHashObject param = PackageCopyData(vchtype);

            // The hook receives the source vchtype, the target vchtype, 0, and the packaged header
            // and detail list before the copy runs.
            HookObject.HookBillBuildBillPackagedData(FBills.vchtype, vchtype, 0, param.GetValue<IHashObject>("ndx"), param.GetValue<IList>("details"));

            // For a source vchtype of 16 the packaged data is copied as is; every other source
            // type first goes through ChangeNoViewCostListData, with the cost-price detail limit
            // check deciding whether costs may be viewed.
            if (FBills.vchtype == 16)
            {
                billInterface.AllCopyBill(vchtype, param);
            }
            else billInterface.AllCopyBill(vchtype, ChangeNoViewCostListData( CheckDetailLimit( FuncDetailPowers.CheckCostPriceLimit ), param));

            
        }

        /// <summary>
        /// 设置单据表格状态
        /// </summary>
        public virtual void SetBillNumberColumnTextAndCursor(object sender, EventArgs e)
        {
            // Column text colours and cursors are reset or set first, then each existing grid
            // applies its state, so ApplyGridState sees the new settings.
            SetGridBillNumberColumnTextAndCursor();
            if (billMainGrid != null)
                this.billMainGrid.ApplyGridState();
            if (billOtherGrid != null)
                this.billOtherGrid.ApplyGridState();
            if (billProcessGrid != null)
                this.billProcessGrid.ApplyGridState();
        }


        /// <summary>
        /// 设置表体列显示状态
        /// </summary>
        protected virtual void SetGridBillNumberColumnTextAndCursor()
        {
            //子类重写
            if (billMainGrid != null)
                this.billMainGrid.ClearColumnTextColorAndCursor();
            // Each grid that exists is cleared independently; a null grid is skipped.
            if (billOtherGrid != null)
                this.billOtherGrid.ClearColumnTextColorAndCursor();
            if (billProcessGrid != null)
                this.billProcessGrid.ClearColumnTextColorAndCursor();
        }


        /// <summary>
        /// 包装单据复制参数
        /// </summary>
        protected virtual IHashObject PackageCopyData(int vchtype)
        {            
            // Returns an empty object in the base class; DoCopyBillClick reads ndx and details
            // from whatever a subclass returns.
            return new HashObject();
        }

        /// <summary>
        /// 过滤掉无单位成本材料
        /// </summary>
        protected IHashObject ChangeNoViewCostListData(bool isViewCost,IHashObject param)
        {
            // Rows are changed only when the source bill's vchtype is in CostViewVchTypes and
            // isViewCost is false; each detail row is passed to SetNoViewCostRow, and the same
            // param object is returned either way.
            if(ClientCommonLibrary.Bills.Common.BillBasicConfig.CostViewVchTypes.Contains(this.FBills.vchtype) && !isViewCost)
            {
                // A missing details list leaves param untouched.
                IList rowData = param.GetValue<IList>("details");
                if (rowData != null)
                {
                    foreach (IHashObject row in rowData)
                    {
                        SetNoViewCostRow(row);
                    }
                }
            }
            return param;
        }

        /// <summary>
        /// Overload that applies the same cost filtering directly to a detail list and returns
        /// nothing.
        /// </summary>
        protected void ChangeNoViewCostListData(bool isViewCost, IList details)
        {
            // Same condition as the IHashObject overload: only listed source vchtypes, and only
            // when costs may not be viewed.
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.CostViewVchTypes.Contains(this.FBills.vchtype) && !isViewCost)
            {               
                if (details != null)
                {
                    foreach (IHashObject row in details)
                    {
                        SetNoViewCostRow(row);
                    }
                }
            }
        }
    }
}
