/*
 * Drives the page that creates, views and edits one stock record (Ptype), moving data between
 * PtypeInfoForm and PtypeInfoServiceProxy. Initialize reads the page parameters, then IniData
 * loads the record or prepares a blank one, and LoadPtypeData fills the form on the dispatcher.
 * LoadPtypeData also takes snapshots that DataIsChange later compares against. Saving runs through
 * SavePtype into AddPtype or UpdatePtype, which build a HashObject from Form.SaveData plus the
 * unit grid rows and post it to the service. Shared fields (typeId, operateMode, the snapshots,
 * the stored batch, custom and cost settings, and the close flags isEnable, isCancel and
 * isCheckSure) tie the grid handlers, page turning, image buttons, print interceptor and closing
 * logic together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Carpa;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.BaseTypeInfo;
using CommonClient.Selector;
using CommonServer.BaseTypeInfo;
using CommonServer.BaseTypeInfo.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// Page action for the stock record form, and also the print interceptor for it. Through the
    /// three interfaces, the report code calls DoBeforePrint, HasPrintRight and SetReportName on
    /// this same instance.
    /// </summary>
    public class PtypeInfoAction : PageAction<PtypeInfoForm, PtypeInfoServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight, IPrintSetReportName
    {
        /// <summary>
        /// Callback that UpdatePtype runs after the server update returns. SavePtype passes one
        /// that closes with DoOk, and PageTurning passes one that loads the next record.
        /// </summary>
        public delegate void SaveDataEventHandler();

        #region common
        /// <summary>
        /// Set true only by DoCancel. DoClosing reads it to decide whether to ask about saving, and
        /// FormClose reads it to decide whether to close. DoClosing resets it to false before
        /// saving or closing, so that the second Close does not prompt again.
        /// </summary>
        protected bool isEnable = false;

        /// <summary>
        /// Id of the record shown. LoadPtypeData replaces it on every load. In the add-child case
        /// it is the parent id, which AddPtype copies into parId.
        /// </summary>
        private string typeId;

        /// <summary>
        /// Parent id sent as "parid" when adding. AddPtype overwrites it with typeId when a child
        /// is added.
        /// </summary>
        private string parId;

        /// <summary>
        /// Read from the "cMode" page parameter. Nearly every branch in this class tests it against
        /// A, B or M, and OnPageSelected reads it again.
        /// </summary>
        private OperationMode operateMode;

        /// <summary>
        /// goodsprop value as it was when the record was loaded. UpdatePtype compares it with the
        /// value being saved to decide whether to run the is-used check first.
        /// </summary>
        private string fGoodsPropId;

        /// <summary>
        /// Taken from the "isAddChild" parameter. It selects ChildParId and the parent handling in
        /// AddPtype and CheckPtypeOtherCode. After a copy-mode save it is reset to false, so
        /// further saves add siblings.
        /// </summary>
        private bool isAddChild;

        /// <summary>
        /// Batch-number flag as stored on the server. UpdatePtype and OnCostModeChanged put
        /// chkBlockNo back to this value when it may not change.
        /// </summary>
        private bool bBlockNo = false;

        private bool bViewPrice = true; //是否有查看存货价格权限

        /// <summary>
        /// Stored custom-item management flags. These four fields are set together from baseData or
        /// the loaded record. UpdatePtype compares them with the four checkboxes and restores them
        /// when a change is refused.
        /// </summary>
        private bool ManageCustom1 = false;

        private bool ManageCustom2 = false;

        private bool ManageCustom3 = false;

        private bool ManageCustom4 = false;

        /// <summary>
        /// Stored cost mode code. It maps to a drop-down index as code &gt; 1 ? code - 1 : code, so
        /// codes 0, 1, 2 and 3 map to indexes 0, 1, 1 and 2.
        /// </summary>
        private int costmode = 0;

        /// <summary>
        /// Map from record id to its position in the browse order, returned by GetPtypeInFormation.
        /// Its key order is what FindFormationKey indexes.
        /// </summary>
        private HashObject ptypeInFormation;

        /// <summary>
        /// Position of typeId in ptypeInFormation. It is 0 when the id is absent, and it is the
        /// base for the prior and next keys.
        /// </summary>
        private int formationIndex;

        //是否已经增加了打印权限及点击打印按钮再次单据预览后增加打印权限
        private bool hasPrint;

        /// <summary>
        /// True only when the save was started by Form.sure. AddPtype passes the negation to
        /// FormClose and UpdatePtype passes it as is.
        /// </summary>
        private bool isCheckSure;

        /// <summary>
        /// Image box that the last image handler acted on. Upload, save and delete callbacks read
        /// it after their server call returns.
        /// </summary>
        private CMDBImage selectedImageButton;

        /// <summary>
        /// Snapshot of the form data taken at load, plus refprice, unitother and tax. DataIsChange
        /// compares the current data against it.
        /// </summary>
        private IHashObject initialData;

        /// <summary>
        /// Image names recorded by LoadPtypeImage, keyed btnImage1 to btnImage3. DataIsChange
        /// compares the current image tags against them.
        /// </summary>
        private IHashObject iniImageData;

        /// <summary>
        /// Unit summary computed by LoadUnitInfo at load time. CheckUnitIsUsed compares the edited
        /// UnitRate1 and UnitRate2 with it.
        /// </summary>
        private IHashObject ptypeUnitInfo;

        /// <summary>
        /// Price column definitions loaded in DoLoading. DoColumnChange, DoLoading and
        /// LoadPrintMasterData loop over this list, so it has to be filled before they run.
        /// </summary>
        private List<IHashObject> FPtypePrices;

        /// <summary>
        /// Option list given to every XWSelectorEdit in Initialize. The four custom editors get
        /// their own list afterwards.
        /// </summary>
        private List<BaseSelectOption> selectOptions = new List<BaseSelectOption> { BaseSelectOption.isused };

        /// <summary>
        /// Tab index kept when the form is reset after an add. DoFromLoaded uses it as the default
        /// when "pageindex" is missing.
        /// </summary>
        private int pageIndex = 0;

        /// <summary>
        /// Set by DoClosing before a save started from the close prompt, so AddPtype ends with
        /// DoOk. SureClick clears it.
        /// </summary>
        private bool isCancel = false;

        /// <summary>
        /// Set by grid, barcode and refprice edits and cleared on load. DataIsChange reports a
        /// change whenever it is true, even if the compared hashes are equal.
        /// </summary>
        private bool priceIsChanged = false;

        #endregion //common

        #region 授权树刷新事件

        /// <summary>
        /// Raised after a successful add, once SetBaseRight finishes. It passes the add-child flag
        /// from before the save and the new id.
        /// </summary>
        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd;

        /// <summary>
        /// Raised in each update callback once the server has saved the record.
        /// </summary>
        public event UpdateListAfterModifyEventHandler OnUpdateListAfterModify;

        #endregion //授权树刷新事件

        #region 构造

        public PtypeInfoAction(PtypeInfoForm form) : base(form)
        {
        }

        public PtypeInfoAction()
        {
        }

        /// <summary>
        /// Supplies the form from the GAML layout at BaseTypeInfo/PtypeInfo.gaml.
        /// </summary>
        protected override PtypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<PtypeInfoForm>("BaseTypeInfo/PtypeInfo.gaml");
        }

        #endregion //构造

        #region 生命周期

        /// <summary>
        /// Order matters here. Parameters and selector options are set first, then units, images
        /// and the record are loaded, then permission and version gates are applied. The
        /// initialData snapshot is taken last so that DataIsChange ignores changes made by these
        /// setup steps.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Page parameters used here: typeId, parId, cMode, isAddChild and hasPrint. IniData
            // and the other methods read more later, such as IsCopy, copyId, baseData, BlankData
            // and pageindex.
            var pageParams = (HashObject)PageParams;
            iniImageData = new HashObject();
            initialData = new HashObject();
            typeId = pageParams.GetValue<string>("typeId"); //点击转到按钮时存的typeid
            parId = pageParams.GetValue<string>("parId");
            operateMode = pageParams.GetValue<OperationMode>("cMode");
            isAddChild = pageParams.GetValue<bool>("isAddChild");
            // Printing is allowed unless the caller passes hasPrint = false. HasPrintRight returns
            // this value.
            hasPrint = pageParams.GetValue<bool>("hasPrint", true);

            // Starts with the first image box so image handlers have a target before any click.
            selectedImageButton = Form.btnImage1;

            //通过PageParams设置相关查询条件.
            foreach (IControl ctrl in Form.Controls)
            {
                // Controls are matched by the text of ToString. Each XWSelectorEdit gets the
                // shared selectOptions list and an empty FilterChars.
                if (ctrl.ToString().Contains("XWSelectorEdit"))
                {
                    ((SelectorEdit)((XWSelectorEdit)ctrl).Selector.OwningEdit).SelectorPageParams["SelectOption"] = selectOptions;
                    ((XWSelectorEdit)ctrl).FilterChars = "";
                }

            }

            // Runs after the loop on purpose. If the four custom editors were also matched there,
            // this replaces their list with one that also carries unlock.
            SetCustomSelectOption();

            // Units and images are prepared before IniData, because LoadPtypeData's dispatcher
            // callback sets unitOther and the image tags on top of them.
            LoadCommonUnit();
            LoadCommonTaxRate();
            IniPtypeImage();

            IniData();

            // Asynchronous. btnPrint visibility is only changed when the callback reports a limit,
            // and then it follows the print detail right. Without a limit, the button keeps its
            // layout visibility.
            Service.HasLimit(1023, hasLimit =>
            {
                if (hasLimit.GetValue<bool>("hasLimit"))
                {
                    Form.btnPrint.IsVisible = CommonFunc.GetDetailLimit(hasLimit.GetValue<string>("detailLimit", "")).Detail[FuncDetailPowers.print];
                }
            });

            var dataSource = Form.DataSource as HashObject;
            if (dataSource != null)
            {

                Form.edtGJType.Text = dataSource.GetValue<string>("gjvchcode");
                var dataCostMode = dataSource.GetValue<int>("costmode", 0);
                // Same code-to-index mapping as the costmode field. For example, a stored 3
                // selects index 2, and index 2 disables chkBlockNo.
                Form.ddpCostMode.SelectedIndex = dataCostMode > 1 ? dataCostMode - 1 : dataCostMode;
                if (Form.ddpCostMode.SelectedIndex == 2) Form.chkBlockNo.IsEnabled = false;

            }

            // chkProdate mirrors chkBlockNo. chkTakeOut can only be on while batch numbers are
            // checked, so it is unchecked when disabled.
            Form.chkProdate.IsChecked = Form.chkBlockNo.IsChecked;
            Form.chkTakeOut.IsEnabled = Form.chkBlockNo.IsChecked;
            if (Form.chkTakeOut.IsEnabled == false) Form.chkTakeOut.IsChecked = false;   //批号更改要重新联动效期产出日期


            // Lock applied only when PubVersion2 is exactly 880.
            if (VersionSystem.PubVersion2 == 880)
            {
                //2012-11-13 屏蔽/开放成本模式和批号管理
                Form.ddpCostMode.IsEnabled = false;
                Form.chkBlockNo.IsEnabled = false;
            }

            // The four custom checkboxes and editors are hidden unless PubVersion2 is above 2680.
            if (!(VersionSystem.PubVersion2 > 2680))
            {
                Form.chkCostom1.IsVisible = false;
                Form.chkCostom2.IsVisible = false;
                Form.chkCostom3.IsVisible = false;
                Form.chkCostom4.IsVisible = false;

                Form.edtCustom1.IsVisible = false;
                Form.edtCustom2.IsVisible = false;
                Form.edtCustom3.IsVisible = false;
                Form.edtCustom4.IsVisible = false;
            }

            SetCustomEditEnabled();

            // The attachment button is hidden in mode A. It stays visible but greyed, with the
            // alternate image, when detail right 71 of 1023 is missing.
            Form.btnAttch.IsVisible = operateMode != OperationMode.A;
            Form.btnAttch.IsEnabled = Service.CheckDetailLimit(1023, 71);
            if (!Form.btnAttch.IsEnabled)
                Form.btnAttch.Image = "/ClientCommonLibrary;component/Images/fujian2.png";

            // chkSerialNum is hidden for PubVersion2 2680 and 4680 only.
            if (ExtendFuc.In(VersionSystem.PubVersion2, new int[] { 2680, 4680 }))
                Form.chkSerialNum.IsVisible = false;

            // Baseline for DataIsChange. refprice is added separately because SaveData does not
            // give the text of edtrefprice in the form compared here.
            initialData = Form.SaveData(true, true).Clone();
            initialData["refprice"] = Form.edtrefprice.Text;

        }

        #endregion //生命周期

        #region 基类数据准备

        /// <summary>
        /// The four custom editors list both isused and unlock items, while other selectors get
        /// isused only. Every custom editor shares one list instance.
        /// </summary>
        private void SetCustomSelectOption()
        {
            //自定义项参照设置:起用为是，允许修改
            List<BaseSelectOption> CustomselectOption = new List<BaseSelectOption> { BaseSelectOption.isused, BaseSelectOption.unlock };
            ((SelectorEdit)Form.edtCustom1.Selector.OwningEdit).SelectorPageParams["SelectOption"] = CustomselectOption;
            ((SelectorEdit)Form.edtCustom2.Selector.OwningEdit).SelectorPageParams["SelectOption"] = CustomselectOption;
            ((SelectorEdit)Form.edtCustom3.Selector.OwningEdit).SelectorPageParams["SelectOption"] = CustomselectOption;
            ((SelectorEdit)Form.edtCustom4.Selector.OwningEdit).SelectorPageParams["SelectOption"] = CustomselectOption;
        }

        /// <summary>
        /// 检测数据是否已被修改
        /// </summary>
        /// <returns></returns>
        private bool DataIsChange()
        {
            #region 处理由于表单默认的文本参照初始值数据带来的多余的数据比较结果
            // Empty custom 3 and 4 editors have their Value cleared so that a leftover value
            // behind an empty text does not count as a change.
            if (string.IsNullOrEmpty(Form.edtCustom3.Text)) Form.edtCustom3.Value = "";
            if (string.IsNullOrEmpty(Form.edtCustom4.Text)) Form.edtCustom4.Value = "";
            #endregion

            // Fields whose selector text is empty are forced to "" so they compare equal to a
            // cleared snapshot.
            var curData = Form.SaveData().Clone();
            if (Form.goodsPropId.Text == "") curData["goodsprop"] = "";
            if (Form.edtBrand.Text == "") curData["brandtypeid"] = "";
            if (Form.edtBtype.Text == "") curData["btypeid"] = "";
            if (Form.edtKtype.Text == "") curData["ktypeid"] = "";
            if (Form.edtWorkShop.Text == "") curData["workshop"] = "";
            // A negative safe-day count is reset to 0 both on screen and in the compared data, so
            // it never counts as an edit.
            if (Func.StringToInt(Form.edtSafeDay.Text) < 0)
            {
                Form.edtSafeDay.Text = "0";
                curData["safedaycount"] = "0";
            }
            curData["refprice"] = Form.edtrefprice.Text;
            // A null or missing refprice in the snapshot becomes "", matching the text read from
            // edtrefprice.
            initialData["refprice"] = string.IsNullOrEmpty(initialData.GetValue<string>("refprice")) ? "" : initialData.GetValue<string>("refprice");
            curData["costmode"] = Form.ddpCostMode.Value;
            curData["unitother"] = Form.unitOther.Text;
            curData["tax"] = Form.edtTaxRate.Text;
            var curImageData = new HashObject();
            LoadButtonImageName(curImageData);
            // True if priceIsChanged is set, if any compared field differs, or if any image name
            // differs. It is false only when none of these hold.
            return !(!priceIsChanged && CommonFunc.CheckHashEquality(initialData, curData)) || !CommonFunc.CheckHashObjectEquality(iniImageData, curImageData);
        }

        /// <summary>
        /// Decides what to load by mode. In mode A it loads a copy or a blank record with the
        /// system tax rate and the next user code. In mode B it loads read-only. Otherwise it loads
        /// the record for editing and takes the stored flags from baseData.
        /// </summary>
        private void IniData()
        {
            // "00000" is sent when typeId is empty. The result sets the browse order for the
            // paging buttons.
            var FormationKeys = Service.GetPtypeInFormation(string.IsNullOrEmpty(typeId) ? "00000" : typeId);
            ptypeInFormation = (HashObject)FormationKeys;
            // An id missing from the map gives position 0.
            formationIndex = ptypeInFormation.GetValue<int>(typeId, 0);
            CheckFormationButtonEnabled();
            Form.ckbCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);
            // Under IsCMSQ, the cost price, days-before, attributes, workshop and GJ type fields
            // are hidden. IsGM hides only the GJ type panel.
            if (CommonFunc.IsCMSQ())
            {
                Form.edtCostPrice.IsVisible = false;
                Form.edtBeforeDay.IsVisible = false;
                Form.pnlAttributes.IsVisible = false;//要求隐藏此字段.
                Form.edtWorkShop.IsVisible = false;
                Form.pnlGJType.IsVisible = false;//要求隐藏此字段.
            }

            if (CommonFunc.IsGM()) Form.pnlGJType.IsVisible = false;
            // Paging buttons are hidden in mode A. A copy loads the source record through
            // LoadPtypeData; otherwise only the tax rate is set.
            if (operateMode == OperationMode.A)
            {
                Form.first.IsVisible = false;
                Form.prior.IsVisible = false;
                Form.next.IsVisible = false;
                Form.last.IsVisible = false;
                if (PageParams.GetValue<bool>("IsCopy", false))
                {
                    LoadPtypeData(PageParams.GetValue<string>("copyId"));
                }
                else
                {
                    Form.edtTaxRate.Text = Service.GetSysTaxRate().ToString();
                }

                // Deferred so that it runs after LoadPtypeData's own dispatcher callback has bound
                // the copied record. This leaves tName and tNamepy empty.
                Form.Dispatcher.BeginInvoke(() =>
                {
                    Form.tName.Text = "";//名称应为空,故意清除的值.
                    Form.tNamepy.Text = "";//简称为空,故意清除的值.
                });

                // The unit grid is filled from the copy source, or from "00000" when copyId equals
                // it.
                if (PageParams.GetValue<string>("copyId") != "00000")
                {
                    LoadUnitInfo(PageParams.GetValue<string>("copyId"));
                }
                else
                    LoadUnitInfo("00000");

                // The next user code is requested under ChildParId, which is the current record
                // when adding a child and the parent otherwise.
                Service.GetNextUserCode(ChildParId, usercode => Form.tUserCode.Text = usercode);

            }
            else if (operateMode == OperationMode.B)
            {
                // Image boxes are locked before loading. LoadPtypeData then makes the whole form
                // read-only through SetViewControlState.
                Form.btnImage1.SetModifyState(false);
                Form.btnImage2.SetModifyState(false);
                Form.btnImage3.SetModifyState(false);
                LoadPtypeImage(typeId);
                LoadPtypeData(typeId);

            }
            else
            {
                // Reads goodsprop and sonnum from the form before LoadPtypeData rebinds it. When
                // sonnum is greater than 0, stopping and serial numbers are disabled.
                fGoodsPropId = Form.goodsPropId.Value.ToString();
                var sonNum = (Form.DataSource as HashObject).GetValue<int>("sonnum", 0);
                Form.ckbStop.IsEnabled = sonNum == 0;
                if (sonNum > 0) Form.chkSerialNum.IsEnabled = false;
                Form.sure.IsVisible = Form.PageParams.GetValue<bool>("isShowButton");
                LoadPtypeImage(typeId);
                LoadPtypeData(typeId);
                // The stored flags come from the caller's baseData when given. LoadPtypeData later
                // sets them again from the server result.
                var baseData = PageParams.GetValue<HashObject>("baseData");
                if (baseData != null)
                {
                    bBlockNo = baseData.GetValue<bool>("bblockno");
                    ManageCustom1 = baseData.GetValue<bool>("bcustom1");
                    ManageCustom2 = baseData.GetValue<bool>("bcustom2");
                    ManageCustom3 = baseData.GetValue<bool>("bcustom3");
                    ManageCustom4 = baseData.GetValue<bool>("bcustom4");
                    costmode = baseData.GetValue<int>("costmode");
                }
            }


            //处理没有查看价格权限的页面显示
            if (!(bool)ServerContext["PriceRight"])
            {
                // Without the PriceRight context flag, the real price editors are swapped for the
                // temporary ones, which InitBasicFormData fills with "***". The temporary cost
                // price stays hidden under IsCMSQ.
                Form.edtrefprice.IsVisible = false;
                Form.edtTempRefPrice.IsVisible = true;

                Form.edtCostPrice.IsVisible = false;
                Form.edtTempCostPrice.IsVisible = CommonFunc.IsCMSQ() ? false : true;
            }

            // Runs after the mode branches so the title, copy checkbox and unitOther length limit
            // apply in every mode.
            InitPageState();
        }
        #region  基本单位信息

        /// <summary>
        /// 加载单位表.
        /// </summary>
        private void LoadCommonUnit()
        {
            // Rebuilds the unitOther list from the common unit table each time it is called.
            // AddPtype calls it again when resetting the form.
            Form.unitOther.Items.Clear();
            var units = Service.GetCommonUnit();
            ListItem item;
            foreach (HashObject unit in units)
            {
                item = new ListItem();
                item.Text = unit.GetValue<string>("unit");

                // Only units whose type is 3 are offered.
                if (unit.GetValue<int>("type", 0) == 3)
                    Form.unitOther.Items.Add(item);
            }

            // Deferred until the items are bound. BlankData clears the text. A copy with baseData
            // shows the stored unitother only if PTypeIsExists confirms typeId.
            Form.Dispatcher.BeginInvoke(() =>
            {
                var baseData = PageParams.GetValue<HashObject>("baseData");
                if (PageParams.GetValue<bool>("BlankData"))
                {
                    Form.unitOther.Text = "";
                }
                else if (baseData != null && PageParams.GetValue<bool>("IsCopy"))
                {
                    Form.unitOther.SelectedIndex = -1;
                    Form.unitOther.SelectedText = Service.PTypeIsExists(typeId) ? baseData.GetValue<string>("unitother", "") : string.Empty;
                }

            });



        }
        #endregion  基本单位信息


        #region  基本税率信息

        /// <summary>
        /// 具体还要看税，暂不处理
        /// </summary>
        private void LoadCommonTaxRate(bool iniSelect = true)//是否初始化选择一个选项
        {

        }
        #endregion //基本税率信息

        /// <summary>
        /// 根据自定义项管理设置自定义项编辑框是否可编辑
        /// </summary>
        private void SetCustomEditEnabled()
        {
            // A custom editor is enabled only outside mode B and only while its checkbox is
            // ticked. Call it again after changing any chkCostom value.
            Form.edtCustom1.IsEnabled = operateMode != OperationMode.B && Form.chkCostom1.IsChecked;
            Form.edtCustom2.IsEnabled = operateMode != OperationMode.B && Form.chkCostom2.IsChecked;
            Form.edtCustom3.IsEnabled = operateMode != OperationMode.B && Form.chkCostom3.IsChecked;
            Form.edtCustom4.IsEnabled = operateMode != OperationMode.B && Form.chkCostom4.IsChecked;
        }

        /// <summary>
        /// Makes every control read-only for mode B. Most controls are found by the text of
        /// ToString and set read-only or disabled. The named ones after the loop are locked
        /// explicitly, and the paging buttons are hidden.
        /// </summary>
        private void SetViewControlState()
        {
            foreach (IControl ic in Form.Controls)
            {
                if (ic.ToString().Contains("TextEdit"))
                {
                    ((TextEdit)ic).IsReadOnly = true;
                }
                else if (ic.ToString().Contains("NumberEdit"))
                {
                    ((NumberEdit)ic).IsReadOnly = true;
                }
                else if (ic.ToString().Contains("XWSelectorEdit"))
                {
                    ((XWSelectorEdit)ic).IsEnabled = false;
                }
                else if (ic.ToString().Contains("DropDownEdit"))
                {
                    ((DropDownEdit)ic).IsEnabled = false;
                }
                else if (ic.ToString().Contains("CheckBox"))
                {
                    ((CheckBox)ic).IsEnabled = false;
                }
                else if (ic.ToString().Contains("CMXWGrid"))
                    ((CMXWGrid)ic).IsReadOnly = true;
            }
            // Controls not caught by the type checks in the loop are locked here one by one.
            Form.cbTaxPrice.IsEnabled = false;
            Form.tComment.IsReadOnly = true;
            Form.pnlAttributes.IsEnabled = false;
            Form.ckbCopy.IsEnabled = Form.vpanel.IsEnabled = Form.ckbStop.IsEnabled = false;
            Form.sure.IsVisible = false;
            // Only items of the image button panel whose ToString contains "Button" are disabled.
            foreach (var obj in Form.imageButtons.Items)
            {
                if (obj.ToString().Contains("Button"))
                    ((Button)obj).IsEnabled = false;
            }
            Form.pageButtons.IsVisible = false;
            Form.pnlGJType.IsEnabled = false;
            Form.pnlAttributes.IsEnabled = false;
            Form.ddpCostMode.IsEnabled = false;
            Form.chkBlockNo.IsEnabled = false;
            Form.chkCostom1.IsEnabled = false;
            Form.chkCostom2.IsEnabled = false;
            Form.chkCostom3.IsEnabled = false;
            Form.chkCostom4.IsEnabled = false;

            // With operateMode B, this disables all four custom editors.
            SetCustomEditEnabled();
        }

        #endregion //基类数据准备

        #region 图片

        /// <summary>
        /// Clears the three image boxes btnImage1 to btnImage3: the URL keeps only the prefix and
        /// the tag is empty. An empty tag is how the image handlers detect "no image".
        /// </summary>
        private void IniPtypeImage()
        {
            for (var i = 1; i < 4; i++)
            {
                var btnImage = Form.FindControl<CMDBImage>(string.Format("btnImage{0}", i));
                btnImage.Image = "GoodsImage.gspx?ImageName=";
                btnImage.Tag = "";
            }
        }

        /// <summary>
        /// 实现存货图片管理时图片的加载，包括三种图片的加载
        /// </summary>
        /// <param name="ptypeid">点击管理的goods的id</param>
        private void LoadPtypeImage(string ptypeid)
        {
            // ClearGoodsImage runs first, so the names on the form before loading are handed to
            // DelImageOperate. The stored names for ptypeid are then shown.
            ClearGoodsImage();
            IHashObject ImageName = Service.GetDBImageName(ptypeid);

            for (int i = 1; i < 4; i++)
            {
                CMDBImage btnImage = Form.FindControl<CMDBImage>(string.Format("btnImage{0}", i));
                string itemImageName = ImageName.GetValue<string>("btnImage" + i, "");
                btnImage.Tag = itemImageName;
                // Records each stored name so DataIsChange can tell when an image was uploaded or
                // deleted afterwards.
                iniImageData["btnImage" + i] = itemImageName;
                btnImage.Image = "GoodsImage.gspx?ImageName=" + itemImageName;
            }
        }
        /// <summary>
        /// 清空图片
        /// </summary>
        private void ClearGoodsImage()
        {
            // Collects the current tags before blanking them, then sends that list to
            // DelImageOperate with an empty callback. Empty tags are included in the list.
            List<string> ImageName = new List<string>();

            for (var i = 1; i < 4; i++)
            {
                var btnImage = Form.FindControl<CMDBImage>(string.Format("btnImage{0}", i));
                ImageName.Add(btnImage.Tag.ToString());
                btnImage.Image = "GoodsImage.gspx?ImageName=";
                btnImage.Tag = "";
            }
            //2011-08-06 处理没有及时的清空图片
            Service.DelImageOperate(ImageName, () => { });
        }

        #endregion //图片

        #region

        /// <summary>
        /// With isAddChild the current record is the parent, so its id is used. Otherwise parId is
        /// used.
        /// </summary>
        private string ChildParId
        {
            get { return isAddChild ? typeId : parId; }
        }

        #region 税率和编码规则

        /// <summary>
        /// 由于服务端的接收问题.Value将数据都自动转换成decimal类型的了.这边默认还是处理成string类型的.故提取成了此方法.
        /// </summary>
        /// <param name="value"></param>
        private void InsertTaxRate(string value)
        {
        }

        #endregion //税率和编码规则

        #region 界面数据加载

        /// <summary>
        /// 加载界面数据
        /// </summary>
        /// <param name="ptypeId"></param>
        private void LoadPtypeData(string ptypeId)
        {
            // typeId is updated at once, but the fields are filled later in the dispatcher
            // callback. Code that runs right after this call still sees the old form contents.
            typeId = ptypeId;
            var result = Service.GetPtypeInfo(ptypeId);
            // Everything that depends on the bound data happens inside this callback: tax,
            // unitOther, snapshots, checkbox rules, images, the unit grid and the QR code.
            Form.Dispatcher.BeginInvoke(() =>
            {

                // Read-only is lifted before binding. For ids starting with 'a', the last step
                // sets it again.
                SetFieldReadonly(false);
                Form.DataSource = result;

                string value = result.GetValue<double>("tax").ToString(); //由于服务端的接收问题.Value将数据都自动转换成decimal类型的了.这边默认还是处理成string类型的.
                InsertTaxRate(value);
                Form.unitOther.SelectedIndex = -1;
                Form.unitOther.SelectedText = result.GetValue<string>("unitother", "");

                Form.edtTaxRate.SelectedIndex = -1;
                // The tax is shown as the text of a double. Value is set to the same text so the
                // drop-down holds no separate coded value.
                Form.edtTaxRate.Text = result.GetValue<double>("tax").ToString();
                Form.edtTaxRate.Value = Form.edtTaxRate.Text;//默认最好一致,万一含有<,|,"等其他的.

                //其他属性设置
                Form.chkCostom1.IsEnabled = true;
                Form.chkCostom2.IsEnabled = true;
                Form.chkCostom3.IsEnabled = true;
                Form.chkCostom4.IsEnabled = true;
                // All settings checkboxes are enabled first. The usage checks below then disable
                // some for saved records.
                Form.ddpCostMode.IsEnabled = true;
                Form.chkBlockNo.IsEnabled = true;
                Form.chkSerialNum.IsEnabled = true;


                // New baseline for DataIsChange, taken after the bind and before any user edit.
                priceIsChanged = false;
                initialData = Form.SaveData(true).Clone();
                initialData["unitother"] = Form.unitOther.Text;
                initialData["tax"] = Form.edtTaxRate.Text;
                initialData["refprice"] = Form.edtrefprice.Text;
                fGoodsPropId = Form.goodsPropId.Value.ToString();
                // Position is looked up again for the new typeId so the paging buttons match.
                formationIndex = ptypeInFormation.GetValue<int>(typeId, 0);

                //禁用按钮状态判断
                Form.ckbStop.IsEnabled = result.GetValue<string>("sonnum", "0") == "0";
                // Stored cost code mapped to an index as in Initialize. Index 2 disables
                // chkBlockNo.
                costmode = result.GetValue<int>("costmode", 0);
                Form.ddpCostMode.SelectedIndex = costmode > 1 ? costmode - 1 : costmode;
                if (Form.ddpCostMode.SelectedIndex == 2) Form.chkBlockNo.IsEnabled = false;
                // Outside mode A, several usage checks decide which settings may no longer change.
                // Use in stock bills or initial balances locks batch and custom flags.
                // Cost-related use locks the cost mode.
                if (operateMode != OperationMode.A)
                {
                    if (Service.IsUsedInStockBills(ptypeId))
                    {
                        Form.chkCostom1.IsEnabled = false;
                        Form.chkCostom2.IsEnabled = false;
                        Form.chkCostom3.IsEnabled = false;
                        Form.chkCostom4.IsEnabled = false;
                        Form.chkBlockNo.IsEnabled = false;//出入库使用过无论如何都不能更改批号管理.
                    }

                    if (Service.CostModifyJudge(ptypeId))//有期初时，不允许改核算方法
                    {
                        Form.ddpCostMode.IsEnabled = false;
                    }

                    if (Service.IsUsedInIni(ptypeId))//期初使用过无论如何都不能更改自定义项管理.
                    {
                        Form.chkCostom1.IsEnabled = false;
                        Form.chkCostom2.IsEnabled = false;
                        Form.chkCostom3.IsEnabled = false;
                        Form.chkCostom4.IsEnabled = false;
                        Form.chkBlockNo.IsEnabled = false;//出入库使用过无论如何都不能更改批号管理.
                    }
                    // Use in any of these other places locks only the four custom flags, not batch
                    // numbers.
                    if (Service.IsUsedInXunJia(ptypeId) || Service.IsUsedInBillOrder(ptypeId) || Service.IsUsedInSC(ptypeId) || Service.IsUsedInIni(typeId) || Service.UsedInSerialBills(ptypeId, false) || Service.IsUsedInBaoJia(typeId) || Service.IsUsedInBatchRole(ptypeId))
                    {
                        Form.chkCostom1.IsEnabled = false;
                        Form.chkCostom2.IsEnabled = false;
                        Form.chkCostom3.IsEnabled = false;
                        Form.chkCostom4.IsEnabled = false;
                    }

                    // Serial-number management is locked when the record has serial numbers, has
                    // children (sonnum > 0), or appears in serial bills.
                    if (Service.HasSerialNumber(ptypeId) || result.GetValue<int>("sonnum", 0) > 0 || Service.UsedInSerialBills(ptypeId,true))
                        Form.chkSerialNum.IsEnabled = false;
                 



                }
                // Recomputes the custom editor state now that the checkboxes are bound.
                SetCustomEditEnabled();

                // Stored flags are reset from the loaded record, for rollback in UpdatePtype and
                // OnCostModeChanged.
                bBlockNo = result.GetValue<bool>("bblockno");

                ManageCustom1 = result.GetValue<bool>("bcustom1");
                ManageCustom2 = result.GetValue<bool>("bcustom2");
                ManageCustom3 = result.GetValue<bool>("bcustom3");
                ManageCustom4 = result.GetValue<bool>("bcustom4");
                // Batch-related checkboxes are linked again after binding. chkTakeOut is only
                // enabled, not rechecked.
                Form.chkProdate.IsChecked = Form.chkBlockNo.IsChecked;
                Form.chkTakeOut.IsEnabled = Form.chkBlockNo.IsChecked;
                CheckFormationButtonEnabled();  //当前单据显示的状态按钮是否可用的显示
                // In mode A the bound images belong to the copy source, so they are cleared.
                // Otherwise the record's images are loaded.
                if (operateMode == OperationMode.A) ClearGoodsImage();
                else LoadPtypeImage(ptypeId);
                LoadUnitInfo(ptypeId);
                // Read-only view is applied last so it overrides everything enabled above.
                if (operateMode == OperationMode.B)
                {
                    SetViewControlState();
                }
                // The QR button is disabled in mode A. Otherwise its data is built from the server
                // code, the current database name and ptypeId.
                if (operateMode == OperationMode.A)
                    Form.btnQRCode.IsEnabled = false;
                else
                {
                    Form.btnQRCode.IsEnabled = true;
                    Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"ptype\",\"typeid\"=\"{2}\"}}", Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, ptypeId);
                }

                // Ids whose first character is 'a' lock the fields listed in SetFieldReadonly.
                if (typeId[0] == 'a') SetFieldReadonly(true);
            });

        }


        /// <summary>
        /// 加载界面数据,在上下页点击时，将判断是否编辑过数据进行保存操作
        /// </summary>
        /// <param name="ptypeId">点击翻页按钮时的id</param>
        private void PageTurning(string ptypeId)
        {
            // Focus moves to the grid column and then to btnCancel so that an edit in progress
            // ends before DataIsChange reads the form.
            if (Form.priceGrid.FocusedColumn != null) Form.priceGrid.FocusedColumn.Focus();
            Form.btnCancel.Focus();
            // With no change, the target record loads directly. With a change, the dialog decides:
            // 0 saves then loads, 1 loads without saving, and any other answer stays on the
            // record.
            if (DataIsChange())
            {

                //判断是否改变
                MessageBox.Ask(string.Format("[{0}]存货信息已被修改，是否保存？", Form.tFullName.Text), new[] { " 是 ", " 否 ", "取消" }
                , result =>
                {
                    if (result == 0)
                    {
                        #region 是
                        // A save that turns a stop on is abandoned when CheckCanStop refuses. The
                        // record is then not loaded.
                        if (operateMode != OperationMode.A && Form.ckbStop.IsChecked && !Service.CheckCanStop(typeId)) return;
                        CheckPtypeInfo();
                        CheckUnitInfo();
                        SetEmptyValue();
                        CheckTaxRate();
                        // isCheckSure false means UpdatePtype's FormClose(false) does nothing, so
                        // the page stays open for the next record.
                        isCheckSure = false;

                        // The next record is loaded only in the update callback, after the server
                        // has saved.
                        UpdatePtype(() =>
                        {
                            RefreshAllCustomVisible();

                            LoadPtypeData(ptypeId);
                        });
                        #endregion

                    }
                    //返回1为直接汉，不保存界面数据后跳转
                    else if (result == 1)
                    {
                        LoadPtypeData(ptypeId);
                    }
                });
            }
            else
            {
                LoadPtypeData(ptypeId);
            }
        }
        #endregion //界面数据加载

        #region 查看权限参数设置

        private void RefreshAllCustomVisible()
        {
            // The first four values of GetCustomVisible are stored in ClientSettings. The list
            // needs at least four bool entries.
            var customVisible = Service.GetCustomVisible().Cast<bool>().ToList();
            ClientSettings.Custom1Visible = customVisible[0];
            ClientSettings.Custom2Visible = customVisible[1];
            ClientSettings.Custom3Visible = customVisible[2];
            ClientSettings.Custom4Visible = customVisible[3];
        }

        #endregion //查看权限参数设置

        #region 翻页键

        /// <summary>
        /// Keys are copied in dictionary order and indexed by position. Any position outside
        /// 0..Count-1 returns "00000", which callers treat as "no record".
        /// </summary>
        private string FindFormationKey(int value)
        {
            var keys = new string[ptypeInFormation.Keys.Count];
            ptypeInFormation.Keys.CopyTo(keys, 0);
            return value < ptypeInFormation.Keys.Count && value >= 0 ? keys[value] : "00000";
        }

        /// <summary>
        /// 判断当前操作的是首条.前一条.后一条.末尾条，按钮是否可以点击
        /// </summary>
        private void CheckFormationButtonEnabled()//主要是考虑增加的基本信息位置
        {
            // Example with 5 keys at position 0: first is off, prior is off because position -1
            // gives "00000", next and last are on. At position 4, next and last are off.
            Form.first.IsEnabled = !(formationIndex == 0);
            Form.prior.IsEnabled = FindFormationKey(formationIndex - 1) != "00000";
            Form.next.IsEnabled = FindFormationKey(formationIndex + 1) != "00000";
            Form.last.IsEnabled = !(formationIndex == ptypeInFormation.Keys.Count - 1);
        }

        #endregion //翻页键

        #region 权限设置

        /// <summary>
        /// The copy checkbox is editable only in mode A. unitOther is limited to 8 characters.
        /// </summary>
        private void InitPageState()
        {
            Form.Title = "存货档案";
            Form.ckbCopy.IsEnabled = operateMode == OperationMode.A;
            Form.unitOther.MaxLength = 8;
        }

        #endregion 权限设置

        #region 非空检测和默认值设置

        /// <summary>
        /// The full name must not be blank. The user code and full name may not contain &amp;,
        /// comma or double quote.
        /// </summary>
        private void CheckPtypeInfo()
        {
            UIUtils.CheckError(Form.tFullName.Text.Trim() == "", "全名不能为空。");
            var sChar = "&,\"";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(sChar, Form.tUserCode.Text) || CommonFunc.CheckSpecialChar(sChar, Form.tFullName.Text),
                               string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", sChar));
        }

        /// <summary>
        /// 设置某些编辑框为空时的默认值.
        /// </summary>
        private void SetEmptyValue()
        {
            // Fills blanks before saving: name from the full name, goodsprop "00001", the pinyin
            // code from the full name, and tax "0".
            if (Form.tName.Text.Trim() == "")
            {
                Form.tName.Text = Form.tFullName.Text.Trim();
            }
            if (Form.goodsPropId.Text.Trim() == "")
            {
                Form.goodsPropId.Value = "00001";

            }
            if (Form.tNamepy.Text.Trim() == string.Empty) Form.tNamepy.Text = StringUtils.GetPinyinCode(Form.tFullName.Text.Trim(), false);

            if (string.IsNullOrEmpty(Form.edtTaxRate.Text.Trim()))
            {
                Form.edtTaxRate.Text = "0";
                Form.edtTaxRate.Value = Form.edtTaxRate.Text;
            }
        }

        #endregion //非空检测和默认值设置

        #region 检测税率和编码规则

        /// <summary>
        /// 具体还要看税，暂不处理
        /// </summary>
        private void CheckTaxRate()
        {
        }

        #endregion //检测税率和编码规则

        #region 控件事件


        /// <summary>
        /// 点击“确定”按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void SureClick(object sender, EventArgs e)
        {
            // Clears isCancel so AddPtype does not call DoOk on its own; the close comes from
            // FormClose instead.
            isCancel = false;
            SavePtype(sender, e);
        }
        /// <summary>
        /// 保存存货档案信息，分新增、修改左该保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SavePtype(object sender, EventArgs e)
        {
            // Validation runs in order: stop check, record fields, unit grid, then defaults. Mode
            // A then adds, and every other mode updates.
            if (operateMode != OperationMode.A && Form.ckbStop.IsChecked)
            {// 先校验是否能停用
                if (!Service.CheckCanStop(typeId))
                {
                    return;
                }
            }
            CheckPtypeInfo();
            CheckUnitInfo();
            SetEmptyValue();
            CheckTaxRate();
            // A save from the sure button closes through UpdatePtype. An add started that way
            // keeps the page open, because AddPtype passes the negation.
            isCheckSure = sender == Form.sure;
            // In mode A, the other-code confirmation for the parent runs before the record is
            // posted.
            if (operateMode == OperationMode.A)
            {
                //保存了存货档案数据后才插入图片.
                CheckPtypeOtherCode(() =>
                {
                    AddPtype();

                });

            }
            else
            {

                // After an update, custom visibility is refreshed and the form closes with DoOk.
                UpdatePtype(() =>
                {
                    RefreshAllCustomVisible();
                    Form.DoOk();
                });
            }

        }
        /// <summary>
        /// Only applies when adding a child. If the parent (typeId) has other-code data, the user
        /// must confirm, that data is deleted, and only then is runOver called. Answering no
        /// cancels the add silently.
        /// </summary>
        private void CheckPtypeOtherCode(Action runOver)
        {
            string otherCodeFullName;
            if (isAddChild)
            {
                otherCodeFullName = Service.GetPtypeOtherCodeFullName(typeId);
                // An empty or null full name means the parent has no such data, so the add
                // proceeds.
                if (string.IsNullOrEmpty(otherCodeFullName)) runOver.Invoke();
                else
                {
                    var message = $"存货【{otherCodeFullName}】已经设置了往来单位多编码数据，当前操作将清空存货【{otherCodeFullName}】往来单位多编码数据，是否继续？";
                    MessageCommonBox.ConfirmYesNo(message, isYes =>
                        {
                            if (isYes) Service.DeletePtypeOtherCode(typeId, () => { runOver.Invoke(); });
                        });
                }
            }
            else runOver.Invoke();
        }

        /// <summary>
        /// 复制单位信息
        /// </summary>
        /// <param name="ptypeInfo"></param>
        private void CopyPTypeUnitInfo(IHashObject ptypeInfo)
        {
            // Copies the GetUnitInfo summary into the lower-case keys the server expects,
            // overwriting any values SaveData produced for them.
            var ptypeUnitInfo = GetUnitInfo();

            //存货数据,用于保存
            ptypeInfo["unit1"] = ptypeUnitInfo.GetValue<string>("BaseUnit");
            ptypeInfo["unit2"] = ptypeUnitInfo.GetValue<string>("AssUnit1");
            ptypeInfo["unit3"] = ptypeUnitInfo.GetValue<string>("AssUnit2");
            ptypeInfo["barcode"] = ptypeUnitInfo.GetValue<string>("BarCode");
            ptypeInfo["barcode1"] = ptypeUnitInfo.GetValue<string>("BarCode1");
            ptypeInfo["barcode2"] = ptypeUnitInfo.GetValue<string>("BarCode2");
            ptypeInfo["unitfz"] = ptypeUnitInfo.GetValue<string>("UnitFz");
            // Missing unit rates default to "1" and missing prices to 0.
            ptypeInfo["unitrate1"] = ptypeUnitInfo.GetValue<string>("UnitRate1", "1");
            ptypeInfo["unitrate2"] = ptypeUnitInfo.GetValue<string>("UnitRate2", "1");
            ptypeInfo["definunit"] = ptypeUnitInfo.GetValue<int>("DefInUnit");
            ptypeInfo["defoutunit"] = ptypeUnitInfo.GetValue<int>("DefOutUnit");
            ptypeInfo["defpandianunit"] = ptypeUnitInfo.GetValue<int>("DefPandianUnit");
            ptypeInfo["preprice1"] = ptypeUnitInfo.GetValue<double>("PrePrice1", 0d);
            ptypeInfo["preprice2"] = ptypeUnitInfo.GetValue<double>("PrePrice2", 0d);
            ptypeInfo["preprice3"] = ptypeUnitInfo.GetValue<double>("PrePrice3", 0d);
            ptypeInfo["preprice4"] = ptypeUnitInfo.GetValue<double>("PrePrice4", 0d);
            ptypeInfo["preprice5"] = ptypeUnitInfo.GetValue<double>("PrePrice5", 0d);
            ptypeInfo["preprice6"] = ptypeUnitInfo.GetValue<double>("PrePrice6", 0d);
            ptypeInfo["minsaleprice"] = ptypeUnitInfo.GetValue<double>("MinSalePrice", 0d);
            ptypeInfo["defaultprice"] = ptypeUnitInfo.GetValue<double>("DefaultPrice", 0d);
        }

        /// <summary>
        /// 添加存货档案
        /// </summary>
        private void AddPtype()
        {
            // Builds the post data from SaveData and the values SaveData does not carry the way
            // the server needs them: cost mode, unitother, tax, trimmed comment, refprice and the
            // unit summary.
            IHashObject postData = new HashObject();
            postData = Form.SaveData(true, true).Clone();

            postData["costmode"] = Form.ddpCostMode.Value;
            postData["unitother"] = Form.unitOther.Text;
            postData["tax"] = Form.edtTaxRate.Text;
            postData["comment"] = postData.GetValue<string>("comment", "").TrimEnd();
            postData["refprice"] = Form.edtrefprice.Text;//注:批标状态.
            CopyPTypeUnitInfo(postData);

            // An empty GJ type text is sent as workplanvchcode "0".
            if (string.IsNullOrEmpty(Form.edtGJType.Text))
                postData["workplanvchcode"] = "0";

            // When adding a child, both parid and the parId field become typeId, so later adds use
            // the same parent.
            if (isAddChild)
                postData["parid"] = parId = typeId;
            else
                postData["parid"] = parId;

            // Image names and every unit grid row are included so the server saves them with the
            // record.
            LoadButtonImageName(postData);
            postData["unitinfos"] = GetUnitInfoList();//保存单位参数

            // The server reports failure through a non-empty errorMessage. On success the form is
            // reset for the next entry instead of being reloaded.
            Service.GetAddPtypeInfoResult(postData, result =>
            {
                var isStopped = Form.ckbStop.IsChecked;
                if (result.GetValue<string>("errorMessage", "") == string.Empty)
                {
                    RefreshAllCustomVisible();
                    var rightGroup = new SetRightGroupAction();
                    var tempAddChild = isAddChild;
                    // The new id gets base rights first, and the list refresh event fires in that
                    // callback. tempAddChild keeps the flag even if it is reset below.
                    rightGroup.SetBaseRight("P", result.GetValue<string>("NewTypeID"), () => OnUpdateListAfterAdd?.Invoke(tempAddChild, result.GetValue<string>("NewTypeID", "")));
                    // Closes only when the save did not come from sure and DoCancel has set
                    // isEnable.
                    FormClose(!isCheckSure);
                    // Fills in the next user code under the (possibly updated) ChildParId after
                    // the form reset.
                    Service.GetNextUserCode(ChildParId, usercode =>
                           {
                               // Copy mode keeps the other fields and clears only the names, tax
                               // normalisation and images. The next add becomes a sibling.
                               if (Form.ckbCopy.IsChecked)
                               {
                                   LoadCommonTaxRate(false);
                                   isAddChild = false;
                                   Form.tName.Text = "";//名称应为空,故意清除的值.
                                   Form.tNamepy.Text = "";//简称为空,故意清除的值.
                                   InsertTaxRate(AppUtils.ToTotal(Form.edtTaxRate.Text).ToString());
                                   Form.Dispatcher.BeginInvoke(() =>
                                   {
                                       Form.edtTaxRate.Text = AppUtils.ToTotal(Form.edtTaxRate.Text).ToString();
                                       Form.edtTaxRate.Value = Form.edtTaxRate.Text;
                                   });
                                   ClearGoodsImage();//存货复制要及时的清空图片
                               }
                               else
                               {
                                   // Without copy, the form is reset to blank defaults: goodsprop
                                   // "00001", cost index 0, batch options cleared, the system tax
                                   // rate, unitOther emptied and an empty unit grid.
                                   ClearGoodsImage();//存货复制要及时的清空图片
                                   pageIndex = Form.pcMain.SelectedTabIndex;
                                   InitBasicFormData();
                                   LoadCommonTaxRate();
                                   Form.chkPurchase.IsChecked = false;
                                   Form.chkProduce.IsChecked = false;
                                   Form.chkConsign.IsChecked = false;
                                   Form.goodsPropId.Value = "00001";
                                   Form.goodsPropId.Text = Service.GetBasicFullName("00001");
                                   Form.ckbStop.IsChecked = isStopped;
                                   Form.ddpCostMode.SelectedIndex = 0;
                                   Form.chkBlockNo.IsEnabled = true;
                                   Form.chkTakeOut.IsChecked = false;
                                   Form.chkTakeOut.IsEnabled = false;
                                   Form.edtTaxRate.SelectedIndex = -1;
                                   Form.edtTaxRate.Text = Service.GetSysTaxRate().ToString();
                                   Form.edtTaxRate.Value = Form.edtTaxRate.Text;
                                   LoadCommonUnit();
                                   Form.Dispatcher.BeginInvoke(() =>
                                   {
                                       Form.unitOther.SelectedIndex = -1;
                                       Form.unitOther.SelectedText = "";
                                       Form.unitOther.Text = "";
                                       Form.unitOther.Value = "";
                                   });

                                   LoadUnitInfo("");
                                   SetCustomEditEnabled();
                               }
                               Form.tUserCode.Text = usercode;
                           });
                    // Set when the save came from the close prompt, so the page closes once the
                    // add succeeds.
                    if (isCancel) Form.DoOk();
                }
                else
                {
                    // On failure the message is shown, then FormClose runs with the same rule as
                    // success.
                    var errorMessage = result.GetValue<string>("errorMessage", "");
                    MessageBox.Show(errorMessage, () =>
                    {
                        FormClose(!isCheckSure);
                    });
                }
            });
        }
        /// <summary>
        /// 基类action的加载用于该模块时不会初始化。
        /// </summary>
        private void InitBasicFormData()
        {
            // After the shared reset, the temporary price editors show "***".
            CommonFunc.InitBasicFormData(Form);
            Form.edtTempRefPrice.Text = "***";
            Form.edtTempCostPrice.Text = "***";
        }
        /// <summary>
        /// 更新存货档案
        /// </summary>
        /// <param name="saveDataEvent"></param>
        private void UpdatePtype(SaveDataEventHandler saveDataEvent)
        {
            // Builds the post data like AddPtype, then enforces the locks. Cost mode, batch and
            // custom changes are reverted on screen and reported when usage forbids them. A rate
            // or unit change may also stop the save.
            IHashObject hashParams = new HashObject();
            hashParams = Form.SaveData(true, true).Clone();
            hashParams["refprice"] = Form.edtrefprice.Text;//注:批标状态.
            if (string.IsNullOrEmpty(Form.edtGJType.Text))
                hashParams["workplanvchcode"] = "0";

            hashParams["costmode"] = Form.ddpCostMode.Value;
            hashParams["unitother"] = Form.unitOther.Text;
            hashParams["tax"] = Form.edtTaxRate.Text;
            hashParams["comment"] = hashParams.GetValue<string>("comment", "").TrimEnd();
            CopyPTypeUnitInfo(hashParams);

            // The lock checks run only when the caller passed baseData.
            var baseData = PageParams.GetValue<HashObject>("baseData");

            if (baseData != null)
            {
                //成本管理的时候就不可以再改"成本计价方式"
                if (Service.CostModifyJudge(typeId))
                {
                    // Compares the drop-down's cost code with the stored code and resets the
                    // selection to the stored one when they differ.
                    if (Func.StringToInt(Form.ddpCostMode.Value.ToString()) != costmode)
                    {
                        Form.ddpCostMode.SelectedIndex = costmode > 1 ? costmode - 1 : costmode;
                        UIUtils.CheckError(true, "该存货已有相关单据，不能再修改成本计价方式。");
                    }
                }

                // A batch-number change is refused for records used in stock bills or initial
                // balances.
                if (Service.IsUsedInStockBills(typeId) || Service.IsUsedInIni(typeId))
                {
                    if (Form.chkBlockNo.IsChecked != bBlockNo)
                    {
                        // The batch checkboxes are rolled back only when the cost code is not 3.
                        // Code 3 is the index-2 mode, which forces the batch checkbox.
                        if (Func.StringToInt(Form.ddpCostMode.Value.ToString()) != 3)
                        {
                            Form.chkBlockNo.IsChecked = bBlockNo;
                            Form.chkProdate.IsChecked = Form.chkBlockNo.IsChecked;
                            Form.chkTakeOut.IsEnabled = Form.chkBlockNo.IsChecked;
                            Form.chkTakeOut.IsChecked = Form.chkBlockNo.IsChecked;  //批号更改要重新联动效期产出日期
                            if (Form.chkTakeOut.IsEnabled == false) Form.chkTakeOut.IsChecked = false;

                        }
                        UIUtils.CheckError(true, "该存货已有相关单据，不能再修改批号管理。");
                    }
                }

                // Each flag is compared separately, so both turning a flag on and turning it off
                // are detected.
                if (Form.chkCostom1.IsChecked != ManageCustom1 || Form.chkCostom2.IsChecked != ManageCustom2
                    || Form.chkCostom3.IsChecked != ManageCustom3 || Form.chkCostom4.IsChecked != ManageCustom4)//关键相应string.equal的方式不予采用.因为无法区分出是否切入开启.和关闭.
                {
                    if (Service.IsUsedInStockBills(typeId) || Service.IsUsedInBillOrder(typeId) || Service.IsUsedInSC(typeId) || Service.IsUsedInIni(typeId) || Service.IsUsedInBaoJia(typeId) || Service.IsUsedInBatchRole(typeId))//出入库,期初使用过无论如何都不能更改自定义项管理.
                    {

                        Form.chkCostom1.IsChecked = ManageCustom1;
                        Form.chkCostom2.IsChecked = ManageCustom2;
                        Form.chkCostom3.IsChecked = ManageCustom3;
                        Form.chkCostom4.IsChecked = ManageCustom4;
                        SetCustomEditEnabled();

                        UIUtils.CheckError(true, "该存货已有相关单据，不能再修改自定义项管理。");
                    }
                    // A separate check that gives its own message for the inquiry case.
                    if (Service.IsUsedInXunJia(typeId))
                    {
                        Form.chkCostom1.IsChecked = ManageCustom1;
                        Form.chkCostom2.IsChecked = ManageCustom2;
                        Form.chkCostom3.IsChecked = ManageCustom3;
                        Form.chkCostom4.IsChecked = ManageCustom4;
                        SetCustomEditEnabled();

                        UIUtils.CheckError(true, "该存货已在询价表中被使用过，不能再修改自定义项管理。");
                    }

                }
            }

            var unitInfo = GetUnitInfo();
            // Stops here with no save when CheckUnitIsUsed returns false.
            if (!CheckUnitIsUsed(typeId, unitInfo)) return;//这里涉及到该存货的单位是否被其他地方使用过.比如:出入库,售价....

            LoadButtonImageName(hashParams);
            hashParams["unitinfos"] = GetUnitInfoList();//保存单位参数

            // A changed goodsprop triggers the is-used check. For a used record the user must
            // confirm before updating.
            if (fGoodsPropId != hashParams["goodsprop"].ToString())
            { //检查此存货是否被使用
                Service.GetPTypeIsUsed(hashParams["typeid"].ToString(), result =>
                {

                    if (result)
                    {
                        // Declining leaves the record unsaved and saveDataEvent is not called.
                        MessageBox.Confirm("存货已经被使用，如果修改存货核算方法可能会导致业务数据和账务数据不等，是否继续？"
                    , isOk =>
                    {
                        if (isOk)
                        {
                            Service.GetUpdatePtypeInfoResult(hashParams, res =>
                            {
                                OnUpdateListAfterModify();

                                ClearGoodsImage();
                                FormClose(isCheckSure);
                                saveDataEvent();
                            });
                        }
                    });
                    }
                    else
                    {
                        // Unused record: update directly, then invalidate the cached "ptype" entry
                        // before notifying the list.
                        Service.GetUpdatePtypeInfoResult(hashParams, res =>
                        {
                            //更新订货设置，状态信息
                            XWClientBaseInfoCache.InvalidateBaseInfoCache("ptype", typeId);
                            OnUpdateListAfterModify();

                            ClearGoodsImage();
                            FormClose(isCheckSure);
                            saveDataEvent();
                        });
                    }


                });
            }
            else
            {
                // goodsprop unchanged: the update goes straight to the server.
                Service.GetUpdatePtypeInfoResult(hashParams, res =>
                {
                    //更新订货设置，状态信息
                    XWClientBaseInfoCache.InvalidateBaseInfoCache("ptype", typeId);
                    OnUpdateListAfterModify();

                    ClearGoodsImage();
                    FormClose(isCheckSure);
                    saveDataEvent();
                });
            }


        }

        /// <summary>
        /// Writes the tags of btnImage1 to btnImage3 into param under the same key names. An empty
        /// tag means that box has no image.
        /// </summary>
        private void LoadButtonImageName(IHashObject param)
        {
            for (var i = 1; i < 4; i++)
            {
                var btnImage = Form.FindControl<CMDBImage>(string.Format("btnImage{0}", i));
                param["btnImage" + i] = ((object)btnImage.Tag).ToString();
            }
        }


        /// <summary>
        /// 保存成功后关闭界面
        /// </summary>
        /// <param name="isClose"></param>
        private void FormClose(bool isClose)
        {
            // Needs both a close request and isEnable. Images are cleared before DoOk.
            if (isClose && isEnable)
            {
                ClearGoodsImage();
                Form.DoOk();
            }
        }

        #endregion //控件事件

        #region datagrid编辑所需的代码
        /// <summary>
        /// 处理价格小于0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoPriceExit(object sender, EventArgs e)
        {
            // A negative number is replaced with "0". Empty text is left as is.
            if ((sender as NumberEdit).Text.Trim() != string.Empty && double.Parse((sender as NumberEdit).Text) < 0)
                (sender as NumberEdit).Text = "0";
        }

        /// <summary>
        /// 全名文本框离开焦点后，计算全名的拼音码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFullNameLostFocus(object sender, EventArgs e)
        {
            // Always overwrites tNamepy, replacing any custom short code.
            Form.tNamepy.Text = StringUtils.GetPinyinCode(Form.tFullName.Text.Trim(), false);
        }


        internal void DoNumberLostFocus(object sender, EventArgs e)
        {
            // Empty number editors become "0".
            if ((sender as NumberEdit).Text.Trim() == string.Empty)
                (sender as NumberEdit).Text = "0";
        }

        private static void CountTSNumber(ref double nFenZi, ref double nFenMo, int tsNumber)
        {
            double nfz = 0;
            double nfm = 0;
            while (true)
            {
                nfz = Math.Floor(nFenMo / tsNumber);
                nfm = nFenMo - tsNumber * nfz;
                double dfz = Math.Floor(nFenZi / tsNumber);
                double dfm = nFenZi - tsNumber * dfz;
                if (nfm == 0 && dfm == 0)
                {
                    nFenMo = Math.Floor(nFenMo / tsNumber);
                    nFenZi = Math.Floor(nFenZi / tsNumber);
                }
                else
                    return;
            }
        }


        #endregion //datagrid编辑所需的代码

        #region 图片管理

        /// <summary>
        /// 将选择的图片加入临时图片附件中，只保存图片的路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoImageManage(object sender, EventArgs e)
        {
            // Does nothing in mode B. The dialog result is a FileInfo; null means cancelled.
            if (operateMode == OperationMode.B) return;
            selectedImageButton = sender as CMDBImage;
            var myOpenFileDialog = FileUtils.SelectFile("JPG Image Files (*.jpg)|*.jpg|JPEG Image Files (*.jpeg)|*.jpeg|Bitmaps (*.bmp)|*.bmp");
            if (myOpenFileDialog == null) return;
            IList<FileInfo> files = new List<FileInfo>();
            files.Add(myOpenFileDialog);

            // Empty files are rejected. The limit from the server is in K and is shown in M from
            // 1024 upwards, for example 2048 becomes "2M".
            UIUtils.CheckError(myOpenFileDialog.Length == 0, "图片文件不能小于等于0K！");
            var fileSize = Service.GetPtypeImageMaxSize();
            string sFileSize = fileSize + "K";
            if (fileSize >= 1024) sFileSize = (fileSize / 1024) + "M";
            UIUtils.CheckError(CommonFunc.CheckFileSize(myOpenFileDialog.Length, fileSize, false), "图片文件不能大于{0}！", sFileSize);

            // After the upload finishes, the server gives the name for the box's current tag. The
            // box then shows that name, and focus returns to the form on the dispatcher.
            var uploader = new MultiFileUploader();
            uploader.Upload(files, () => Service.GetUploadImageName(selectedImageButton.Tag.ToString(), imageName =>
            {
                selectedImageButton.Tag = imageName;
                selectedImageButton.Image = "GoodsImage.gspx?ImageName=" + imageName;
                Form.Dispatcher.BeginInvoke(() => Form.Focus());
            }));

        }

        /// <summary>
        /// 另存图片的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSaveAsClick(object sender, EventArgs e)
        {
            if (operateMode == OperationMode.B) return;
            selectedImageButton = sender as CMDBImage;
            // A box with no tag has nothing to save.
            UIUtils.CheckError(selectedImageButton.Tag.ToString() == string.Empty, string.Format("{0}中没有图片，不能另存。", selectedImageButton.VersionTag));
            var mySaveFileDialog = new System.Windows.Controls.SaveFileDialog();
            mySaveFileDialog.Filter = "JPG Image Files (*.jpg)|*.jpg|JPEG Image Files (*.jpeg)|*.jpeg|Bitmaps (*.bmp)|*.bmp";
            mySaveFileDialog.FilterIndex = 1;

            var dialogResult = mySaveFileDialog.ShowDialog();
            // Writes only when the dialog returned true. The bytes come from the server as an
            // object array and are converted before writing.
            if (dialogResult != null && (bool)dialogResult)
                Service.GetImageBtype(selectedImageButton.Tag.ToString(), result =>
                {//重新计算byte类型
                    using (Stream fs = mySaveFileDialog.OpenFile())
                    {
                        var imagebyte = ObjectToBtype(result.GetValue<Object[]>("imageBtype"));
                        fs.Write(imagebyte, 0, imagebyte.Length);
                        fs.Close();
                    }

                });
        }

        /// <summary>
        /// Each element must be a boxed int. It is unboxed and narrowed to a byte with the default
        /// unchecked conversion.
        /// </summary>
        private byte[] ObjectToBtype(object[] o)
        {
            var b = new byte[o.Length];//还原源数据类型byte[]
            for (int i = 0; i < o.Length; i++)
            {
                b[i] = (byte)(int)o[i];
            }
            return b;
        }

        /// <summary>
        /// 删除图片的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDeleteClick(object sender, EventArgs e)
        {
            // Asks before deleting. The box is cleared only in the callback, after DelImageOperate
            // returns.
            if (operateMode == OperationMode.B) return;
            selectedImageButton = sender as CMDBImage;
            UIUtils.CheckError(selectedImageButton.Tag.ToString() == string.Empty, string.Format("{0}中没有图片，不能删除。", selectedImageButton.VersionTag));
            var imageName = new List<string> { selectedImageButton.Tag.ToString() };
            MessageBox.ConfirmOk(string.Format("是否确定删除{0}中的图片？", selectedImageButton.VersionTag), () =>
            {
                Service.DelImageOperate(imageName, () =>
                {
                    selectedImageButton.Tag = "";
                    selectedImageButton.Image = "GoodsImage.gspx?ImageName=";
                    MessageBox.Show(string.Format("成功删除{0}中的图片。", selectedImageButton.VersionTag));
                });
            });

        }
        #endregion //图片管理

        #region 翻页按钮事件

        internal void DoFirstClick(object sender, EventArgs e)
        {
            // Paging handlers turn a position into a key with FindFormationKey and go through
            // PageTurning, which may save first.
            PageTurning(FindFormationKey(0));
        }
        internal void DoPriorClick(object sender, EventArgs e)
        {
            PageTurning(FindFormationKey(formationIndex - 1));
        }
        internal void DoNextClick(object sender, EventArgs e)
        {
            PageTurning(FindFormationKey(formationIndex + 1));
        }
        internal void DoLastClick(object sender, EventArgs e)
        {
            // The last position is computed from the count of ptypeInFormation.
            PageTurning(FindFormationKey(ptypeInFormation.Count - 1));
        }

        #endregion //翻页按钮事件

        #region 图片按钮

        /// <summary>
        /// 选择当前放大图片按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ImageButton_OnClick(object sender, EventArgs e)
        {
            // Shows the border on the clicked box and hides it on the other two.
            for (var i = 1; i < 4; i++)
            {
                var btnImage = Form.FindControl<CMDBImage>(string.Format("btnImage{0}", i));
                if (btnImage == sender)
                {
                    btnImage.ShowBorder();
                }
                else
                {
                    btnImage.HideBorder();
                }
            }
        }

        /// <summary>
        /// 双击图片生成时间临时文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ImageButton_OnDoubleClick(object sender, EventArgs e)
        {
            selectedImageButton = sender as CMDBImage;

            // Skips boxes with no image, meaning a null, empty or bare-prefix URL.
            if (selectedImageButton.Image != null && selectedImageButton.Image != "" && selectedImageButton.Image != "GoodsImage.gspx?ImageName=")
                Service.GetImageBtype(selectedImageButton.Tag.ToString(), result =>
                {
                    //还原源字符

                    #region 将循环控制放在最后
                    var imagebyte = ObjectToBtype(result.GetValue<Object[]>("imageBtype"));

                    // The bytes are copied one by one into ClientSysInfo, which writes the file
                    // under the server's SaveFileName and opens it.
                    var sysInfo = new ClientSysInfo();
                    sysInfo.SetFileDataLength(imagebyte.Length);
                    for (long i = 0; i < imagebyte.Length; i++)
                    {
                        sysInfo.AddFileData(i, imagebyte[i]);
                    }
                    sysInfo.SaveFileAndOpen(result.GetValue<string>("SaveFileName"));
                    #endregion
                });
        }

        #endregion

        #region 打印按钮事件

        internal void DoPrint(object sender, EventArgs e)
        {
            // Binds the current form data as a single row to the print grid.
            IHashObject postData = new HashObject();
            postData = Form.SaveData().Clone();
            Form.grid.DataSource = new List<IHashObject>() { postData };
        }
        #endregion //打印按钮事件

        #region 停用复选框

        /// <summary>
        /// 判断存货是否已经设置了库存量，如果设置了则进行停用确认
        /// </summary>
        internal void DoStopClick(object sender, EventArgs e)
        {
            // Only runs when stopping a saved record. With no stock and no inquiry use, the stop
            // stays checked without asking.
            if (!Form.ckbStop.IsChecked || operateMode == OperationMode.A) return;//停用时才会往下判断

            var hasGoodsStocks = Service.CheckGoodsStocks(typeId);
            var hasUsedXunJia = Service.CheckIsUsedXunJia(typeId);
            if (!hasGoodsStocks && !hasUsedXunJia) return;
        
                #region 先检查是否被询价使用

                // With both conditions there are two questions in a row. A no at either one
                // unchecks the stop.
                if (hasUsedXunJia && hasGoodsStocks)
                {
                    MessageBox.Ask(string.Format("存货[{0}]在询价单中有记录，是否停用？", Form.tFullName.Text), new[] { " 是 ", " 否 " }, result =>
                    {
                        if (result == 0)
                        {
                            Form.ckbStop.IsChecked = true;
                            MessageBox.Ask(string.Format("存货[{0}]有库存记录，是否停用？", Form.tFullName.Text), new[] { " 是 ", " 否 " }
                            , result1 =>
                            {
                                Form.ckbStop.IsChecked = result1 == 0;

                            });
                        }
                        else
                        {
                            Form.ckbStop.IsChecked = false;
                            return;
                        }

                    });


                }
                else if (hasUsedXunJia)
                {
                    // Only one condition applies, so a single question sets the checkbox to the
                    // answer.
                    MessageBox.Ask(string.Format("存货[{0}]在询价单中有记录，是否停用？", Form.tFullName.Text), new[] { " 是 ", " 否 " }
                    , result =>
                    {
                        Form.ckbStop.IsChecked = result == 0;

                    });

                }
                else
                {
                    MessageBox.Ask(string.Format("存货[{0}]有库存记录，是否停用？", Form.tFullName.Text), new[] { " 是 ", " 否 " }
                    , result1 =>
                    {
                        Form.ckbStop.IsChecked = result1 == 0;

                    });

                }
                #endregion  // 先检查是否被询价使用
           
        }

        #endregion //停用复选框

        #region 工具档案选择

        /// <summary>
        /// 增加对工具档案选择相关的的弹出参照。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void edtGJTypeClick(object sender, EventArgs e)
        {
            //调用基础参照表
            TBasicParams baseParams = new TBasicParams();
            // In mode A the query uses "00000" and is editable. Otherwise it uses the typeId page
            // parameter and is read-only.
            baseParams.PTypeId = (operateMode == OperationMode.A) ? "00000" : PageParams.GetValue<string>("typeId");
            bool canEdit = (operateMode == OperationMode.A);
            CommonClient.Common.ReportQueryCondition queryform = new CommonClient.Common.ReportQueryCondition(baseParams);


            CommonClient.CommonBox.BaseQueryFormAction queryform1 = new CommonClient.CommonBox.BaseQueryFormAction(queryform.WorkPlanQureyCondition(canEdit));

            queryform1.Form.ShowModal();
            // When the query form closes with Ok, the GJ selector opens with its page parameters.
            queryform1.Form.Ok += (sen, ee) =>
                                  {
                                      GJSelectorAction SelecGJ = new GJSelectorAction();
                                      SelecGJ.PageParams = queryform1.Form.PageParams;
                                      SelecGJ.Form.ShowModal();
                                      SelecGJ.OnSelected += result =>
                                      {
                                          // The selection is applied by rebinding the form with
                                          // vchcode replaced, then putting the chosen number in
                                          // edtGJType.
                                          var value = Form.SaveData(true, true).Clone();
                                          value["vchcode"] = result.GetValue<string>("vchcode");
                                          Form.DataSource = value;
                                          Form.edtGJType.Text = result.GetValue<string>("number");//提供回填的数据.
                                      };
                                  };
        }

        #endregion //工具档案选择

        #region 基类提供的方法

        /// <summary>
        /// 窗口即将关闭事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoClosing(object sender, CancelEventArgs e)
        {
            //判断是否要保存录入
            if (isEnable && operateMode != OperationMode.B)
            {
                // The close is cancelled while the user answers. Yes saves through SavePtype, and
                // no clears images and closes.
                e.Cancel = true;
                var message = "是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";

                MessageBox.Confirm(message, isOk =>
                {
                    if (isOk)
                    {
                        // isCancel lets AddPtype call DoOk after success. isEnable false stops
                        // FormClose and DoClosing from acting again. Outside mode A, passing
                        // Form.sure makes UpdatePtype close.
                        isCancel = true;
                        isEnable = false;
                        if (operateMode == OperationMode.A)
                            SavePtype(sender, e);
                        else
                            SavePtype(Form.sure, e);//修改界面时的确定按钮
                    }
                    else
                    {
                        // Closing without saving also sends the current images to DelImageOperate.
                        ClearGoodsImage();
                        isEnable = false;
                        Form.Close();
                    }

                });
            }
        }
        /// <summary>
        /// 点击关闭后现执行的方法不会先Form入closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCancel(object sender, EventArgs e)
        {
            // Arms the save prompt in DoClosing and allows FormClose to close.
            isEnable = true;
        }

        #endregion 基类提供的方法

        #region 打印模板的问题

        /// <summary>
        /// Fills report master fields with the unit summary and, for each of the first three grid
        /// rows, the unit rate, default flags, each visible price column and the barcode. Without
        /// bViewPrice, prices show as "***".
        /// </summary>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {

            PrintCommon.LoadPrintMasterData(ref e);
            var ptypeUnitInfo = GetUnitInfo();//基本单位和辅助单位信息
            AddMasterField("基本单位", ptypeUnitInfo.GetValue<string>("BaseUnit"), ref e);
            AddMasterField("存货条码", ptypeUnitInfo.GetValue<string>("BarCode"), ref e);
            AddMasterField("辅助单位1", ptypeUnitInfo.GetValue<string>("AssUnit1"), ref e);
            AddMasterField("单位关系1", ptypeUnitInfo.GetValue<string>("UnitRate1"), ref e);
            AddMasterField("辅助单位2", ptypeUnitInfo.GetValue<string>("AssUnit2"), ref e);
            AddMasterField("单位关系2", ptypeUnitInfo.GetValue<string>("UnitRate2"), ref e);
            AddMasterField("批发价含税", ptypeUnitInfo.GetValue<bool>("istaxprice") ? "是" : "否", ref e);
            AddMasterField("说明", ptypeUnitInfo.GetValue<string>("UnitFz"), ref e);
            var definunit = ptypeUnitInfo.GetValue<bool>("definunit") ? "√" : string.Empty;
            var defoutunit = ptypeUnitInfo.GetValue<bool>("defoutunit") ? "√" : string.Empty;
            var defpandianunit = ptypeUnitInfo.GetValue<bool>("defpandianunit") ? "√" : string.Empty;
            // Rows 0, 1 and 2 are labelled in this order, and the label is added to the per-row
            // field names.
            for (int i = 0; i < 3; i++)
            {
                string pre;
                if (i == 0)
                    pre = "基本单位";
                else if (i == 1)
                    pre = "辅助单位1";
                else
                    pre = "辅助单位2";
                AddMasterField("单位关系(" + pre + ")", Form.priceGrid.CMGetRowData(i).GetValue<string>("unitrate"), ref e);
                AddMasterField("入库默认", ptypeUnitInfo.GetValue<bool>("definunit") ? "√" : string.Empty, ref e);
                AddMasterField("出库默认", defoutunit, ref e);
                AddMasterField("盘点单位", defpandianunit, ref e);
                // Only price columns marked visible are printed, the same set DoLoading adds to
                // the grid.
                foreach (var fprice in FPtypePrices)
                {
                    if (fprice.GetValue<bool>("visible"))
                    {
                        if (!bViewPrice)
                            AddMasterField(fprice.GetValue<string>("showname") + "(" + pre + ")", "***", ref e);
                        else
                            AddMasterField(
                                fprice.GetValue<string>("showname") + "(" + pre + ")",
                                Form.priceGrid.CMGetRowData(i).GetValue<string>(fprice.GetValue<string>("datafield").ToLower()),
                                ref e);
                    }
                }

                AddMasterField("存货条码(" + pre + ")", Form.priceGrid.CMGetRowData(i).GetValue<string>("barcode"), ref e);
            }
            //单据图片，设置的是字符串类型
            MasterFieldData tempMasterField = new MasterFieldData();
            // Each image box becomes a master field holding the converted URL of its image and the
            // box's width and height.
            tempMasterField.name = "存货档案图片一";
            tempMasterField.value = Carpa.Common.BrowserUtils.ConvertUrl(Form.btnImage1.Image);
            tempMasterField.dataField = tempMasterField.name;
            tempMasterField.hasValue = true;
            ReportImageInfo inf = new ReportImageInfo();
            inf.width = Form.btnImage1.Width;
            inf.height = Form.btnImage1.Height;
            tempMasterField.imageInfo = inf;
            e.MasterFields.Add(tempMasterField);
            e.MasterData.Add(tempMasterField.name, tempMasterField.value);
            tempMasterField = new MasterFieldData();
            tempMasterField.name = "存货档案图片二";
            tempMasterField.value = Carpa.Common.BrowserUtils.ConvertUrl(Form.btnImage2.Image);
            tempMasterField.dataField = tempMasterField.name;
            tempMasterField.hasValue = true;
            inf = new ReportImageInfo();
            inf.width = Form.btnImage2.Width;
            inf.height = Form.btnImage2.Height;
            tempMasterField.imageInfo = inf;
            e.MasterFields.Add(tempMasterField);
            e.MasterData.Add(tempMasterField.name, tempMasterField.value);
            tempMasterField = new MasterFieldData();
            tempMasterField.name = "存货档案图片三";
            tempMasterField.value = Carpa.Common.BrowserUtils.ConvertUrl(Form.btnImage3.Image);
            tempMasterField.dataField = tempMasterField.name;
            tempMasterField.hasValue = true;
            inf = new ReportImageInfo();
            inf.width = Form.btnImage3.Width;
            inf.height = Form.btnImage3.Height;
            tempMasterField.imageInfo = inf;
            e.MasterFields.Add(tempMasterField);
            e.MasterData.Add(tempMasterField.name, tempMasterField.value);

        }

        #endregion //打印模板的问题

        #region 打印权限

        protected void AddMasterField(string fieldName, string value, ref BusinessReportInterceptorCheckReportEventArgs e)
        {

            // If a field with this name already exists, its value is replaced in place. Otherwise
            // it is added. Repeated names in the loop above therefore keep one entry.
            foreach (var mf in e.MasterFields)
            {
                if (mf.name == fieldName)
                {
                    mf.value = value;
                    e.MasterData[fieldName] = value;
                    return;
                }
            }
            MasterFieldData masterField = new MasterFieldData();
            masterField.name = fieldName;
            masterField.dataField = masterField.name;
            masterField.value = value;
            e.MasterFields.Add(masterField);
            e.MasterData.Add(masterField.name, masterField.value);
        }

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data is filled before DoReport runs.
            LoadPrintMasterData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        /// <summary>
        /// 判断点击打印按钮是否增加打印权限
        /// </summary>
        /// <returns></returns>
        public bool HasPrintRight()
        {
            // Value of the hasPrint page parameter, true by default.
            return hasPrint;
        }

        public void SetReportName(CMReportAction action)
        {
        }

        #endregion //打印权限

        #region 设置成本计算法会影响批号管理

        /// <summary>
        /// Keeps the batch checkbox consistent with the cost mode. Returning to the stored mode
        /// restores the stored batch flag. Any other mode checks the box only at index 2.
        /// </summary>
        internal void OnCostModeChanged(object sender, EventArgs e)
        {
            //设置完"成本计价方式"和"批号管理"的状态，防止点击取消后，"成本计价方式"和"批号管理"状态显示不正常的情况
            var bl = costmode > 1 ? Form.ddpCostMode.SelectedIndex == costmode - 1 : Form.ddpCostMode.SelectedIndex == costmode;
            // Example: with stored code 3 and index 2 selected, bl is true and bBlockNo is
            // restored.
            Form.chkBlockNo.IsChecked = bl ? bBlockNo : Form.ddpCostMode.SelectedIndex == 2;
            // Index 2 always disables the batch checkbox. Outside mode A it is also disabled when
            // the record is used in stock bills or initial balances.
            if (operateMode == OperationMode.A) Form.chkBlockNo.IsEnabled = !(Form.ddpCostMode.SelectedIndex == 2);
            else
                //批号管理优先级高于零售.
                Form.chkBlockNo.IsEnabled = Form.ddpCostMode.SelectedIndex != 2 && !Service.IsUsedInStockBills(typeId) && !Service.IsUsedInIni(typeId);
            // The same batch links as in OnBlockNoClick are applied, and chkTakeOut is checked
            // along with batch.
            Form.chkProdate.IsChecked = Form.chkBlockNo.IsChecked;
            Form.chkTakeOut.IsEnabled = Form.chkBlockNo.IsChecked;
            Form.chkTakeOut.IsChecked = Form.chkBlockNo.IsChecked;  //批号更改要重新联动效期产出日期
            if (Form.chkTakeOut.IsEnabled == false) Form.chkTakeOut.IsChecked = false;

        }

        #endregion

        #region 批号管理联动 效期管理 产出日期

        internal void OnBlockNoClick(object sender, EventArgs e)
        {
            // chkProdate always mirrors batch. chkTakeOut is enabled and checked with batch, and
            // unchecked and disabled without it.
            if (Form.chkBlockNo.IsChecked == false)
            {
                Form.chkProdate.IsChecked = Form.chkBlockNo.IsChecked;
                Form.chkTakeOut.IsChecked = false;
                Form.chkTakeOut.IsEnabled = false;
            }
            else
            {
                Form.chkProdate.IsChecked = Form.chkBlockNo.IsChecked;
                Form.chkTakeOut.IsEnabled = true;  //批号更改要重新联动效期产出日期
                Form.chkTakeOut.IsChecked = Form.chkBlockNo.IsChecked;
            }
        }

        #endregion

        #region 进销存需求(序列号管理相关)

        internal void OnchkSerialNumClick(object sender, EventArgs e)
        {
            // Only checking the box on a saved record triggers the server check. An empty message
            // list keeps it checked.
            if (!Form.chkSerialNum.IsChecked || operateMode == OperationMode.A) return;
            var messageArray = Service.CheckPtypeManSerialNo(typeId);
            if (messageArray.Count > 0)
            {

                // Only the first message's msgtype is tested. A 0 gives a yes/no prompt; any other
                // type lists every message and unchecks the box.
                if (((HashObject)messageArray[0]).GetValue<int>("msgtype") == 0)
                {
                    //基础数据非空异常信息
                    string message = ((HashObject)messageArray[0]).GetValue<string>("errmsg");
                    MessageCommonBox.ConfirmYesNo(message, askResult =>
                    {
                        Form.chkSerialNum.IsChecked = false;

                        // The box is unchecked right away. On yes, the serial input dialog opens,
                        // and its Ok sets checked and enabled from the server again.
                        if (askResult)
                        {
                            var serialAction = new SerialNumInputAction();
                            serialAction.PageParams["ptypeid"] = typeId;
                            serialAction.ExecuteModal();
                            serialAction.Form.Ok += (se, ea) =>
                                                    {
                                                        Form.chkSerialNum.IsChecked = Service.ManageSerialNo(typeId);
                                                        Form.chkSerialNum.IsEnabled = !Service.HasSerialNumber(typeId);
                                                    };
                        }
                        else
                            Form.chkSerialNum.IsChecked = false;
                    });

                }
                else
                {
                    var msgComm = new Message.MessageComm();
                    foreach (HashObject masage in messageArray)
                    {
                        msgComm.AddMsg(masage.GetValue<string>("errmsg"));
                    }
                    msgComm.ShowMsg();
                    Form.chkSerialNum.IsChecked = false;
                }
            }




        }


        #endregion //进销存需求(序列号管理相关)

        #region  是否显示报价列控制

        internal void chkSerialNumClick(object sender, EventArgs e)
        {

        }

        #endregion

        #region 自定义项管理

        internal void chkCostom1Click(object sender, EventArgs e)
        {
            // The editor follows its checkbox. Unticking clears both its Value and Text.
            Form.edtCustom1.IsEnabled = Form.chkCostom1.IsChecked;
            if (!Form.chkCostom1.IsChecked)
            {
                Form.edtCustom1.Value = string.Empty;
                Form.edtCustom1.Text = string.Empty;
            }
        }

        internal void chkCostom2Click(object sender, EventArgs e)
        {
            Form.edtCustom2.IsEnabled = Form.chkCostom2.IsChecked;
            if (!Form.chkCostom2.IsChecked)
            {
                Form.edtCustom2.Value = string.Empty;
                Form.edtCustom2.Text = string.Empty;
            }
        }

        internal void chkCostom3Click(object sender, EventArgs e)
        {
            Form.edtCustom3.IsEnabled = Form.chkCostom3.IsChecked;
            if (!Form.chkCostom3.IsChecked)
            {
                Form.edtCustom3.Value = string.Empty;
                Form.edtCustom3.Text = string.Empty;
            }
        }

        internal void chkCostom4Click(object sender, EventArgs e)
        {
            Form.edtCustom4.IsEnabled = Form.chkCostom4.IsChecked;
            if (!Form.chkCostom4.IsChecked)
            {
                Form.edtCustom4.Value = string.Empty;
                Form.edtCustom4.Text = string.Empty;
            }
        }

        #endregion //自定义项管理

        #region 页签切换

        internal void OnPageSelected(object sender, EventArgs e)
        {
            // Mode and page index are read again from PageParams. The local pageIndex hides the
            // field.
            operateMode = PageParams.GetValue<OperationMode>("cMode");
            var pageIndex = PageParams.GetValue<int>("pageindex", 0);
            //此段代码是兼容已经被查看价格变为可编辑状态的
            if (operateMode == OperationMode.B && pageIndex == 3)//查看单价页
            {
                var TabControl = sender as PageControl;
                var data = Form.DataSource as HashObject;
                // In mode B with page index 3, returning to tab 0 puts unitOther and the tax text
                // back from the data source. The system rate is used when there is no tax.
                if (data != null && TabControl.SelectedTabIndex == 0)//基本页
                {
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        Form.unitOther.SelectedIndex = -1;
                        Form.unitOther.Text = data.GetValue<string>("unitother", "");
                        Form.unitOther.Value = data.GetValue<string>("unitother", "");

                        Form.edtTaxRate.SelectedIndex = -1;
                        Form.edtTaxRate.Text = data.GetValue<string>("tax", Service.GetSysTaxRate().ToString()); 
                    });
                }
            }


        }
        #endregion

        #region 存货档案分拆单位处理
        private void LoadUnitInfo(string ptypeId)
        {
            // Binds the server's unit rows to priceGrid and keeps the summary in ptypeUnitInfo as
            // the rate baseline. The display label is set on the dispatcher.
            Form.priceGrid.DataSource = Service.LoadUnitInfo(ptypeId);
            ptypeUnitInfo = GetUnitInfo();
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.lblUnitDisplay.Text = ptypeUnitInfo.GetValue<string>("UnitFz", string.Empty);
            });
        }

        /// <summary>
        /// 保存所有单位信息
        /// </summary>
        private void SaveUnitInfo(string ptypeId)
        {
            for (var i = 0; i < Form.priceGrid.RowCount; i++)
            {
                var unitInfo = Form.priceGrid.CMGetRowData(i);

                Service.SaveUnitInfo(ptypeId, unitInfo);
            }
        }

        /// <summary>
        /// 保存当前设置单位信息，用于保存
        /// </summary>
        private List<IHashObject> GetUnitInfoList()
        {
            // Returns the grid rows as they are, in grid order, for the "unitinfos" post field.
            var unitInfoList = new List<IHashObject>();
            for (var i = 0; i < Form.priceGrid.RowCount; i++)
            {
                var unitInfo = Form.priceGrid.CMGetRowData(i);
                unitInfoList.Add(unitInfo);
            }
            return unitInfoList;
        }

        private int GetDefaultUnit(bool isOutUnit = false)
        {
            // Returns the nunit of the first row with the flag set, or 0 when no row has it.
            var tempColumn = isOutUnit ? "defoutunit" : "definunit";
            var unitIndex = 0;
            for (var i = 0; i < Form.priceGrid.RowCount; i++)
            {
                var unitInfo = Form.priceGrid.CMGetRowData(i);
                if (unitInfo.GetValue<bool>(tempColumn, false) == true)
                {
                    unitIndex = unitInfo.GetValue<int>("nunit", 0);
                    break;
                }
            }

            return unitIndex;
        }

        private int GetDefaultInUnit()
        {
            return GetDefaultUnit(false);
        }

        private int GetDefaultOutUnit()
        {
            return GetDefaultUnit(true);
        }

        private int GetDefaultPandianUnit()
        {
            // Same search for defpandianunit.
            var unitIndex = 0;
            for (var i = 0; i < Form.priceGrid.RowCount; i++)
            {
                var unitInfo = Form.priceGrid.CMGetRowData(i);
                if (unitInfo.GetValue<bool>("defpandianunit", false) == true)
                {
                    unitIndex = unitInfo.GetValue<int>("nunit", 0);
                    break;
                }
            }

            return unitIndex;
        }

        /// <summary>
        /// 获取辅助单位关系显示，由于1个辅助单位设置和2辅助单位设置是统一的这边就统一做处理
        /// </summary>
        /// <returns></returns>
        private string GetAssistantUnit()
        {
            // Builds the unit relation text from cloned rows whose unitrate is inverted, sorted by
            // UnitRateComparer. Rows without a unit name are skipped.
            var unitInfos = new List<IHashObject>();
            for (var i = 0; i < Form.priceGrid.RowCount; i++)
            {
                var unitInfo = Form.priceGrid.CMGetRowData(i).Clone();
                unitInfo["unitrate"] = 1 / unitInfo.GetValue<decimal>("unitrate", 0m);
                unitInfos.Add(unitInfo);
            }
            IComparer<IHashObject> rateComparer = new UnitRateComparer();
            unitInfos.Sort(rateComparer);
            var rateValue = 0.00000000m;
            var displaytext = string.Empty;
            for (var i = 0; i < unitInfos.Count; i++)
            {
                var info = unitInfos[i];
                var unitname = info.GetValue<string>("unitname", string.Empty);
                if (string.IsNullOrEmpty(unitname)) //单位关系中数据
                    continue;
                var dunitratevalue = info.GetValue<decimal>("unitrate", 1);

                // The first named row sets rateValue back to its original rate. Later rows show
                // inverted rate times rateValue. Example: if the row with rate 12 comes first and
                // then the rate-1 row, the text is "1<name>=12<name>".
                if (string.IsNullOrEmpty(displaytext))
                {
                    rateValue = 1 / dunitratevalue;
                    displaytext = string.Format("1{0}", unitname);
                }
                else
                {
                    // Rounded to 8 decimals, then shown with 4.
                    var dispvult = BasicFun.FloatToFloatBit(dunitratevalue * rateValue, 8);
                    displaytext += string.Format("={0}{1}", BasicFun.FloatToFloatBit(dispvult, 4), unitname);
                }
            }
            return displaytext;
        }


        private IHashObject GetUnitInfo()
        {
            // Rows 0, 1 and 2 are taken as base, first auxiliary and second auxiliary. A missing
            // row becomes an empty HashObject, so lookups return defaults.
            var baseUnit = Form.priceGrid.CMGetRowData(0);
            if (baseUnit == null) baseUnit = new HashObject();
            var assUnit1 = Form.priceGrid.CMGetRowData(1);
            if (assUnit1 == null) assUnit1 = new HashObject();
            var assUnit2 = Form.priceGrid.CMGetRowData(2);
            if (assUnit2 == null) assUnit2 = new HashObject();

            var ptypeInfo = new HashObject();
            ptypeInfo["BaseUnit"] = baseUnit.GetValue<string>("unitname", string.Empty);
            ptypeInfo["AssUnit1"] = assUnit1.GetValue<string>("unitname", string.Empty);
            ptypeInfo["AssUnit2"] = assUnit2.GetValue<string>("unitname", string.Empty);
            ptypeInfo["UnitFz"] = GetAssistantUnit();
            var barcode = baseUnit.GetValue<string>("barcode", string.Empty);
            ptypeInfo["BarCode"] = barcode == null ? string.Empty : barcode.Trim();
            barcode = assUnit1.GetValue<string>("barcode", string.Empty);
            ptypeInfo["BarCode1"] = barcode == null ? string.Empty : barcode.Trim();
            barcode = assUnit2.GetValue<string>("barcode", string.Empty);
            ptypeInfo["BarCode2"] = barcode == null ? string.Empty : barcode.Trim();
            ptypeInfo["AssUnitId1"] = assUnit1.GetValue<int>("nunit", 0);
            ptypeInfo["AssUnitId2"] = assUnit2.GetValue<int>("nunit", 0);
            ptypeInfo["UnitRate1"] = assUnit1.GetValue<string>("unitrate", "1");
            ptypeInfo["UnitRate2"] = assUnit2.GetValue<string>("unitrate", "1");
            ptypeInfo["DefInUnit"] = GetDefaultInUnit();
            ptypeInfo["DefOutUnit"] = GetDefaultOutUnit();
            ptypeInfo["DefPandianUnit"] = GetDefaultPandianUnit();
            // Prices and default flags come from the base row only.
            ptypeInfo["PrePrice1"] = baseUnit.GetValue<double>("tradeprice1", 0);
            ptypeInfo["PrePrice2"] = baseUnit.GetValue<double>("tradeprice2", 0);
            ptypeInfo["PrePrice3"] = baseUnit.GetValue<double>("tradeprice3", 0);
            ptypeInfo["PrePrice4"] = baseUnit.GetValue<double>("retailprice", 0);
            ptypeInfo["PrePrice5"] = baseUnit.GetValue<double>("tradeprice4", 0);
            ptypeInfo["PrePrice6"] = baseUnit.GetValue<double>("tradeprice5", 0);
            ptypeInfo["MinSalePrice"] = baseUnit.GetValue<double>("minsaleprice", 0);
            ptypeInfo["DefaultPrice"] = baseUnit.GetValue<double>("defaultprice", 0);
            // istaxprice comes from cbTaxPrice, not from the grid.
            ptypeInfo["istaxprice"] = Form.cbTaxPrice.IsChecked;
            ptypeInfo["definunit"] = baseUnit.GetValue<bool>("definunit");
            ptypeInfo["defoutunit"] = baseUnit.GetValue<bool>("defoutunit");
            ptypeInfo["defpandianunit"] = baseUnit.GetValue<bool>("defpandianunit");
            return ptypeInfo;
        }

        /// <summary>
        /// 检查单位设置参数
        /// </summary>
        private void CheckUnitInfo()
        {
            // Checks the base row for quotes in the name and for ~, ' or " in the barcode. Other
            // rows are checked in the loop.
            var baseUnit = Form.priceGrid.CMGetRowData(0);
            var unitname = baseUnit == null ? string.Empty : baseUnit.GetValue<string>("unitname", string.Empty);
            UIUtils.CheckError(!string.IsNullOrEmpty(unitname) && (unitname.Contains("'") || unitname.Contains("\"")), string.Format("“{0}”的单位名称不能包含 \" ' 字符。", baseUnit.GetValue<string>("unittype", string.Empty)));
            var barcode = baseUnit == null ? string.Empty : baseUnit.GetValue<string>("barcode", string.Empty);
            UIUtils.CheckError(!string.IsNullOrEmpty(barcode) && (barcode.Contains("~") || barcode.Contains("'") || barcode.Contains("\"")), "条码不能包含 \" ' ~ 字符。");
            var needCheckUnitname = false;
            // A row with a rate other than 1 needs a name. A named row needs a positive rate. Any
            // named auxiliary row requires a named base row.
            for (var i = 1; i < Form.priceGrid.RowCount; i++)
            {
                var unitInfo = Form.priceGrid.CMGetRowData(i);
                var unitRate = unitInfo.GetValue<double>("unitrate", 1);
                var unitName = unitInfo.GetValue<string>("unitname", string.Empty);
                var unitBarCode = unitInfo.GetValue<string>("barcode", string.Empty);
                var unitType = unitInfo.GetValue<string>("unittype", string.Empty);
                UIUtils.CheckError(!BasicFun.IsEqual(unitRate, 1) && string.IsNullOrEmpty(unitName), string.Format("请录入“{0}”的单位名称。", unitType));
                UIUtils.CheckError(!string.IsNullOrEmpty(unitName) && (unitName.Contains("'") || unitName.Contains("\"")), string.Format("“{0}”的单位名称不能包含 \" ' 字符。", unitType));
                UIUtils.CheckError(!string.IsNullOrEmpty(unitName) && (BasicFun.IsZero(unitRate) || unitRate < 0), string.Format("请录入“{0}”的单位关系。", unitType));
                UIUtils.CheckError(!string.IsNullOrEmpty(unitBarCode) && (unitBarCode.Contains("~") || unitBarCode.Contains("'") || unitBarCode.Contains("\"")), "条码不能包含 \" ' ~ 字符。");
                if (needCheckUnitname == false && !string.IsNullOrEmpty(unitName))
                    needCheckUnitname = true;
            }
            // Example: row 1 named "box" with row 0 unnamed fails here.
            UIUtils.CheckError(needCheckUnitname && string.IsNullOrEmpty(unitname), string.Format("请录入“{0}”的单位名称。", baseUnit.GetValue<string>("unittype", string.Empty)));
        }


        /// <summary>
        /// 存货档案单位信息修改检测
        /// </summary>
        private bool CheckUnitIsUsed(string ptypeId, IHashObject unitInfo)
        {
            // Returns false and explains why when a unit used in bills or agreement prices would
            // be removed. Otherwise it asks for confirmation when such a unit's rate changes from
            // ptypeUnitInfo.
            var assUint1 = unitInfo.GetValue<int>("AssUnitId1", 0);
            var assUint2 = unitInfo.GetValue<int>("AssUnitId2", 0);
            var assUint1Use = Service.PTypeUnitIsUsed(ptypeId, assUint1);
            var assUint2Use = Service.PTypeUnitIsUsed(ptypeId, assUint2);
            // A removed unit shows up as an empty AssUnit name. Bill use is checked before
            // agreement-price use.
            if (assUint1Use && string.IsNullOrEmpty(unitInfo["AssUnit1"].ToString()))
            {
                MessageBox.Show("辅助单位1已经在单据中使用，不能删除辅助单位1。");
                return false;
            }
            else if (assUint2Use && string.IsNullOrEmpty(unitInfo["AssUnit2"].ToString()))
            {
                MessageBox.Show("辅助单位2已经在单据中使用，不能删除辅助单位2。");
                return false;
            }

            // Only the first matching case applies, so a removal refusal takes precedence over the
            // rate-change question.
            var assUintPrice1Use = Service.PTypeUnitIsAgreeMentPriceUsed(ptypeId, assUint1);
            var assUintPrice2Use = Service.PTypeUnitIsAgreeMentPriceUsed(ptypeId, assUint2);

            if (assUintPrice1Use && string.IsNullOrEmpty(unitInfo["AssUnit1"].ToString()))
            {
                MessageBox.Show("辅助单位1已经在售价管理中使用，不能删除辅助单位1。");
                return false;
            }
            else if (assUintPrice2Use && string.IsNullOrEmpty(unitInfo["AssUnit2"].ToString()))
            {
                MessageBox.Show("辅助单位2已经在售价管理中使用，不能删除辅助单位2。");
                return false;
            }
            else if (assUint1Use && !BasicFun.IsEqual(unitInfo.GetValue<double>("UnitRate1", 0), ptypeUnitInfo.GetValue<double>("UnitRate1", 0)))
            {
                // The save goes on only if the user confirms.
                return UIUtils.Confirm("辅助单位1已经在单据中使用，修改单位关系可能引起数据显示错误，确定继续修改吗？");
            }
            else if (assUint2Use && !BasicFun.IsEqual(unitInfo.GetValue<double>("UnitRate2", 0), ptypeUnitInfo.GetValue<double>("UnitRate2", 0)))
            {
                return UIUtils.Confirm("辅助单位2已经在单据中使用，修改单位关系可能引起数据显示错误，确定继续修改吗？");
            }

            return true;
        }
        #endregion  //存货档案分拆单位处理


        #region DataGrid Action

        internal void DoCheckBoxColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Makes a flag column exclusive. The clicked row's new value is kept, every row is
            // cleared, then that value is put back. At most one row holds the flag.
            var alineData = Form.priceGrid.CMGetRowData(e.RowIndex);
            var value = alineData.GetValue<bool>(e.Column.DataField, false);
            for (var i = 0; i < Form.priceGrid.RowCount; i++)
            {
                var currentData = Form.priceGrid.CMGetRowData(i);
                currentData[e.Column.DataField] = false;
                Form.priceGrid.ModifyRowData(i, currentData, true);
            }
            alineData[e.Column.DataField] = value;
            Form.priceGrid.ModifyRowData(e.RowIndex, alineData, true);
            priceIsChanged = true;
        }

        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Decides editability per column. A missing nunit counts as 1.
            var rowData = e.RowData as HashObject;
            var unitname = rowData.GetValue<string>("unitname", string.Empty);
            if (string.IsNullOrEmpty(unitname)) unitname = string.Empty;
            var nunit = rowData.GetValue<int>("nunit", 1);

            // unittype is never editable. Default flags need an editable grid and a named row.
            // Rates need nunit above 1 and a name. Barcodes are blocked only on unnamed non-base
            // rows. unitname is always editable.
            if (e.Column.DataField == "unittype")
                e.Cancel = true;
            else if (e.Column.DataField == "definunit" || e.Column.DataField == "defoutunit" || e.Column.DataField == "defpandianunit")
                e.Cancel = Form.priceGrid.IsReadOnly || string.IsNullOrEmpty(unitname);
            else if (e.Column.DataField == "unitrate")
                e.Cancel = nunit <= 1 || string.IsNullOrEmpty(unitname.Trim());
            else if (e.Column.DataField == "barcode")
                e.Cancel = nunit != 1 && string.IsNullOrEmpty(unitname.Trim());
            else if (e.Column.DataField != "unitname")
                e.Cancel = !(nunit == 1 || !string.IsNullOrEmpty(unitname.Trim())) || !bViewPrice;
        }

        internal void DoColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Shared handler for name, rate and price columns. Every call marks priceIsChanged.
            var rowData = Form.priceGrid.CMGetRowData(e.RowIndex);

            if (e.Column.DataField == "unitname")
            {
                var unitname = rowData.GetValue<string>(e.Column.DataField, string.Empty);
                unitname = string.IsNullOrEmpty(unitname) ? string.Empty : unitname.Trim();
                var nunit = rowData.GetValue<int>("nunit");
                // Clearing a name removes the default flags. On non-base rows it also resets the
                // rate to 1, every price column to 0 and the barcode.
                if (string.IsNullOrEmpty(unitname))
                {
                    rowData["definunit"] = false;
                    rowData["defoutunit"] = false;
                    rowData["defpandianunit"] = false;
                    if (nunit != 1)
                    {
                        rowData["unitrate"] = 1;
                        foreach (var fprice in FPtypePrices)
                            rowData[fprice.GetValue<string>("datafield").ToLower()] = 0;
                        rowData["barcode"] = string.Empty;
                    }
                    Form.priceGrid.ModifyRowData(e.RowIndex, rowData, true);
                }
                Form.lblUnitDisplay.Text = GetAssistantUnit();
            }
            else if (e.Column.DataField == "unitrate")
            {
                // A zero or negative rate is refused and reset to 1.
                var unitValue = rowData.GetValue<double>(e.Column.DataField, 0);
                if (BasicFun.IsZero(unitValue) || unitValue < 0)
                {
                    UIUtils.ShowMessage("单位关系不能小于等于0。");
                    rowData[e.Column.DataField] = 1;
                    Form.priceGrid.ModifyRowData(e.RowIndex, rowData, true);
                }
                Form.lblUnitDisplay.Text = GetAssistantUnit();
            }
            else if (FPtypePrices.Where(s => s.GetValue<string>("datafield").ToLower() == e.Column.DataField).Count() > 0 || e.Column.DataField == "defaultprice")
            {
                // Zero or negative prices in price columns or defaultprice are stored as 0.
                var value = rowData.GetValue<double>(e.Column.DataField, 0);
                if (BasicFun.IsZero(value) || value < 0)
                {
                    rowData[e.Column.DataField] = 0;
                    Form.priceGrid.ModifyRowData(e.RowIndex, rowData, true);
                }
            }

            priceIsChanged = true;
        }

        internal void DoBarCodeColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // A barcode edit only marks the data as changed.
            priceIsChanged = true;
        }


        #endregion //DataGrid Action

        /// <summary>
        /// 选中执行分拆dataGrid 行数据双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoUnitDoubleClick(object sender, EventArgs e)
        {
            // nunit 1, 2 and 3 map to common unit types 1, 2 and 4, and anything else maps to 0.
            // Nothing opens when the grid is read-only, no row is selected, or the type has no
            // units.
            if (Form.priceGrid.IsReadOnly) return;
            var rowData = Form.priceGrid.SelectedRowData;
            if (rowData == null) return;
            var unittype = rowData.GetValue<int>("nunit");
            var commonType = 0;
            switch (unittype)
            {
                case 1: commonType = 1; break;
                case 2: commonType = 2; break;
                case 3: commonType = 4; break;
                default: commonType = 0; break;
            }
            if (Service.GetCommonUnitCount(commonType) == 0) return;

            var commonUnitAction = new SelectCommonUnitAction();
            commonUnitAction.PageParams["CommonUnitType"] = commonType;
            commonUnitAction.Form.ShowModal();
            // The chosen name is written into the row, then DoColumnChange is run as if the
            // unitname column had been edited.
            commonUnitAction.OnSelected += result =>
                                           {
                                               var unitname = result.GetValue<string>("unitname");
                                               var orgunitname = rowData.GetValue<string>("unitname");
                                               rowData["unitname"] = unitname;
                                               Form.priceGrid.ModifySelectedRowData(rowData);
                                               DoColumnChange(sender, new ColumnChangeEventArgs(rowData, Form.priceGrid.SelectedRowIndex, sender as TextColumn, unitname, orgunitname));
                                           };
        }
        /// <summary>
        /// 打开窗体时加载数据.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoLoading(object sender, EventArgs e)
        {
            // Loads the price view right and the price column list. One number column is added for
            // each visible entry, then defaultprice and barcode columns.
            bViewPrice = Service.CheckDetailLimit(1023, 72);


            FPtypePrices =
                Service.GetPtypePriceColumn().Cast<IHashObject>().ToList<IHashObject>();
            var dynamicColumn = new DynamicColumn(Form.priceGrid, false);
            foreach (var item in FPtypePrices)
            {
                if (item.GetValue<bool>("visible"))
                {
                    // Columns accept 0 to 100000000, show blank for 0, and mask with "***" without
                    // bViewPrice.
                    var column = dynamicColumn.AddNumberColumn("price4", item.GetValue<string>("showname"), item.GetValue<string>("datafield").ToLower(), 100);
                    column.DisplayEmptyForZero = true;
                    column.MaxValue = 100000000;
                    column.MinValue = 0;
                    if (!bViewPrice)
                    {
                        column.ReplaceText = "***";
                    }
                    column.Change += DoColumnChange;


                }
            }
            // defaultprice is added after the loop, so it is always present even when no
            // configured column is visible.
            var col = dynamicColumn.AddNumberColumn("price4", "默认报价", "defaultprice", 100);
            col.DisplayEmptyForZero = true;
            col.MaxValue = 100000000;
            col.MinValue = 0;
            col.Change += DoColumnChange;
            if (!bViewPrice)
                col.ReplaceText = "***";
            // The barcode column is limited to 50 characters.
            var barCodeCol = dynamicColumn.AddTextColumn("条码", "barcode", -1);
            barCodeCol.MaxLength = 50;
            barCodeCol.Change += DoBarCodeColumnChange;

        }

        internal void DoFromLoaded(object sender, EventArgs e)
        {
            // Opens on the tab from the "pageindex" parameter, falling back to the kept pageIndex.
            Form.Focus();
            Form.pcMain.SelectedTabIndex = PageParams.GetValue<int>("pageindex", pageIndex);

        }

        internal void DoAttchClick(object sender, EventArgs e)
        {
            // Passes the record id and full name. PtypeMode is "V" in mode B and "A" otherwise.
            var appInfoAction = new CommonClient.BillAttach.BasicTypeAttachAction();
            appInfoAction.PageParams["TypeId"] = typeId;
            appInfoAction.PageParams["TypeName"] = "存货";
            appInfoAction.PageParams["fullname"] = Form.tFullName.Text;
            appInfoAction.PageParams["BasicType"] = "ptype";
            appInfoAction.PageParams["PtypeMode"] = operateMode == OperationMode.B ? "V" : "A";
            appInfoAction.ExecuteModal();
        }
        internal void DoRefPriceChange(object sender, EventArgs e)
        {
            // Marks the data changed because refprice is compared separately from the grid.
            priceIsChanged = true;

        }
        /// <summary>
        /// 设置存货档案对应的项目不可编辑
        /// </summary>
        /// <param name="isReadonly"></param>
        private void SetFieldReadonly(bool isReadonly)
        {
            // Only acts in mode M when CompanyFlag is 2. In every other case the call does
            // nothing.
            if (operateMode != OperationMode.M) return;
            if (GlobalStaticParams.CompanyFlag != 2) return;

            Form.tUserCode.IsReadOnly = isReadonly;//编码
            Form.tFullName.IsReadOnly = isReadonly;//全称
            Form.tNamepy.IsReadOnly = isReadonly;//首拼
            Form.tName.IsReadOnly = isReadonly;//自定义词
            Form.ddpCostMode.IsReadOnly = isReadonly;//成本计算
            Form.goodsPropId.IsReadOnly = isReadonly;//分类
            Form.txtStandard.IsReadOnly = isReadonly;//规格
            Form.txtType.IsReadOnly = isReadonly;
            Form.txtArea.IsReadOnly = isReadonly;
            Form.unitOther.IsReadOnly = isReadonly;//辅助单位
            Form.chkBlockNo.IsReadOnly = isReadonly;//批号管理
            Form.chkProdate.IsReadOnly = isReadonly;
            Form.chkTakeOut.IsReadOnly = isReadonly;
            Form.chkSerialNum.IsReadOnly = isReadonly;

            Form.edtrefprice.IsReadOnly = isReadonly;//参考价
            Form.edtCostPrice.IsReadOnly = isReadonly;//成本价
            Form.edtTempRefPrice.IsReadOnly = isReadonly;//临时参考价
            Form.edtTempCostPrice.IsReadOnly = isReadonly;//临时成本价

            Form.cbTaxPrice.IsReadOnly = isReadonly;//批发价含税
            Form.edtTaxRate.IsReadOnly = isReadonly;//税率


            Form.priceGrid.IsReadOnly = isReadonly;//价格

            Form.edtShelfLife.IsReadOnly = isReadonly;//保质期
            Form.edtSafeQty.IsReadOnly = isReadonly;
            Form.edtSafeDay.IsReadOnly = isReadonly;
            Form.chkCostom1.IsReadOnly = isReadonly;
            Form.chkCostom2.IsReadOnly = isReadonly;
            Form.chkCostom3.IsReadOnly = isReadonly;
            Form.chkCostom4.IsReadOnly = isReadonly;
            Form.edtBeforeDay.IsReadOnly = isReadonly;

            Form.chkPurchase.IsReadOnly = isReadonly;
            Form.chkProduce.IsReadOnly = isReadonly;
            Form.chkConsign.IsReadOnly = isReadonly;
            Form.tComment.IsReadOnly = isReadonly;

            // Image boxes take the opposite of isReadonly, so they are modifiable when the fields
            // are editable.
            Form.btnImage1.SetModifyState(!isReadonly);
            Form.btnImage2.SetModifyState(!isReadonly);
            Form.btnImage3.SetModifyState(!isReadonly);

            Form.txtComment1.IsReadOnly = isReadonly;
            Form.txtComment2.IsReadOnly = isReadonly;
            Form.txtComment3.IsReadOnly = isReadonly;
            Form.txtComment4.IsReadOnly = isReadonly;
            Form.txtComment5.IsReadOnly = isReadonly;
            Form.txtComment6.IsReadOnly = isReadonly;
            Form.txtComment7.IsReadOnly = isReadonly;
            Form.txtComment8.IsReadOnly = isReadonly;
        }
        #endregion //事件
    }
}
