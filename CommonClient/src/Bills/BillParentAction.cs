/*
 * Base for bill pages: holds the bill's controls, data containers and status flags, and turns a
 * change of bill state into visible status. Assigning BillState runs SetBillState, which records
 * the previous state and resets text colour. It then sets the audit and mark images and the
 * print-count label for the new state, and for most states assigns BillModifyState. That
 * assignment runs SetBillModifyState, which refreshes button enablement and the title read-only
 * hook unless nothing changed. Both constructors create the same empty bill containers, and the
 * two sum properties read column summaries from the main grid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsFill;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Formula;
using Galbenia.Windows.Controls;
using System.Windows;
using CommonServer.Bills.Proxy;
using CommonClient.Bills.BillSelector;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsPopInfo;
using CommonClient.BillAuditProcess;
using ClientCommonLibrary.Bills;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen where TForm : Form where TService : BillParentServiceProxy
    {
        #region 成员变量

        protected ButtonEdit billNumberEdit;                    // 单据号编辑框
        protected DateEdit billDateEdit;                        // 单据日期编录框
        protected Label lbAuditor;                              // 审核人
        protected Label lbPrintCount;                           // 打印次数
        protected Image imageAudit;                             // 单据状态——审核
        protected Image imageBillMark;                          // 单据状态——已完成
        protected CMXWGrid billMainGrid;                        // 主表格
        protected CMXWGrid billOtherGrid;                       // 辅表格
        protected CMXWGrid billProcessGrid;                     // 工序表格
        protected CMXWGrid MainSerialGrid;                      // 主表格序列号
        protected CMXWGrid OtherSerialGrid;                     // 辅表格序列号
        protected CheckBox ckShowPopTip;                        // 录入时弹出单价窗口

        protected bool isSelector = false;                  // 当前是否是单据选择界面
        protected bool isEndPeriod = false;             // 月末检查单据时使用，在月末检查单据时设为true，以防无权限操作是AllPower设为true
        protected bool onModifyClicking = false;            // 若菜单项目点击，值为True；单据单击动作执行完后（对应设置为：程序初始载入数据、拖动滚动条、表单控制的排序、菜单项目点击）值置为False

        protected bool ShowMainGridPtypeInfo;               // 物料参照是否显示物料编码和名称
        protected bool ShowOtherGridPtypeInfo;              // 附属表物料参照是否显示物料编码和名称


        protected bool FReSettle=false;                    // 并单或拆分是否需要结算
        protected bool FIsLastYear=false;                    //是否是上年单据
        private bool modified=false;

        protected bool FCanModifyOther=true;

        /// <summary>
        /// Read by SetBillState for the Update, Reject and UnAudit states to show the rejected
        /// stamp, so it must be set before BillState is assigned for the stamp to appear.
        /// </summary>
        protected bool FIsRejected = false;                 //单据被反审

        protected BillPopInfo FBillPopInfo;
        protected CMImageButton imgBtnGoodsView = new CMImageButton();
        protected CMImageButton imgBtnMessage = new CMImageButton();
        protected CMImageButton imgBtnAttach = new CMImageButton();
        protected CMImageButton imgBtnFirst = new CMImageButton();
        protected CMImageButton imgBtnPrev = new CMImageButton();
        protected CMImageButton imgBtnNext = new CMImageButton();
        protected CMImageButton imgBtnLast = new CMImageButton();
        protected CMImageButton imgBtnHelp = new CMImageButton();
        protected CMImageButton imgBtnBtype = new CMImageButton();
        protected CMImageButton imgBtnEtype = new CMImageButton();
        protected CMImageButton imgBtnKtype = new CMImageButton();
        protected CMImageButton imgBtnDtype = new CMImageButton();
        protected CMImageButton imgBtnBillQuery = new CMImageButton();
        protected CMQRCodeImageButton imgBtnQRcode = new CMQRCodeImageButton();
        protected HPanel topImageBtnPanel = new HPanel();
        protected CMImageButton imgBtnMainSerialNo;
        protected CMImageButton imgBtnOtherSerialNo;
        protected CMImageButton imgBtnMainSerialNoAdd;
        protected CMImageButton imgBtnOtherSerialNoAdd;
        protected MenuItem menuViewPrevBill;
        protected MenuItem menuViewNextBill;
        private MenuItem menuRefreshBtypeOtherCode = new MenuItem();
        private MenuItem menuSetPriceByQty = new MenuItem();
        protected VBlock userDefinedBlock;
        protected HBlock userDefinedPanel;
        protected PopupMenu pmOperation;
        protected MenuItem meBarCodePrintSetting;
        protected MenuItem meBarCodePrint;
        protected List<string> FPlugDisableButton = new List<string>();
        protected bool isFillActionExecute = false;

        private bool billReadOnly = false;                  // 单据在浏览状态下是否为只读状态
        /// <summary>
        /// Starts as the enum value cast from 0; only SetBillState replaces it, and the BillState
        /// getter returns it unchanged.
        /// </summary>
        private TBillState billState = 0;                                    // 单据运行状态 
        /// <summary>
        /// Besides feeding the operation log type, this is compared with billState in
        /// SetBillModifyState; after any SetBillState call with a different state the two differ,
        /// so the next modify-state assignment is never skipped.
        /// </summary>
        private TBillState oldBillState = 0;                                 // 单据状态的改变，用于生成单据的操作日志类型
        /// <summary>
        /// Written directly only in the Create case of SetBillState; elsewhere it changes through
        /// SetBillModifyState, which also refreshes buttons.
        /// </summary>
        private TBillModifyState billModifyState = 0;                        // 单据修改状态
        private int auditLeveal = 0;                                         // 审核级数
        private int billTypeMode = 0;                                        // 单据类型模式
        private int printGridMode = 0;                                       // 打印表格模式
        private string printOtherGridName = "";                              // 打印表格名称

        private bool billUseAuditing = false;                                // 配置文件中是否开启单据审核状态;
        private TBillSourceInfo billSourceInfo;                              // 单据来源信息类
        private TBillOldBillInfo billOldBillInfo;                            // 历史单据信息类
        private TBillSaveLoadState billSaveLoadState;                        // 单据保存加载状态类

        protected PowerDetailRelations powerDetail = new PowerDetailRelations(); // 单据明细权限

        private BillFill billFill;                                            // 单据填充相关   

        private Galbenia.Windows.Controls.BarcodePrint barCodePrint = new Galbenia.Windows.Controls.BarcodePrint() { Width = 0 }; // 打印条码

        private string oldBillDate = "";                                     // 原单据日期

        private string saveTime = "";                                        // 单据保存时保存的时间
        private string modifyTime = "";                                      // 修改时间
        private string modifyPerson = "";                                    // 修改人

        /// <summary>
        /// A public delegate field rather than an event, so assigning to it replaces every handler
        /// already attached.
        /// </summary>
        public BillSettledHandler OnSettled; // 结算委托

        protected TBills FBills;
        protected BillBaseXml FBillXml;
        protected CommonClient.Bills.BillCheck.BillBaseChecker FBillChecker;
        private BillAuditProcessParent FBillAuditer;
        protected TBillManagePositionInfo FBillManagePositionInfo;
        protected Dictionary<string, List<TBillSerialNo>> FBillSerialNo;
        protected TBillRedInfo FBillRedInfo;
        protected TBillOverInfo FBillOverInfo;
        protected List<string> FPopTipProcList;
        protected Dictionary<string, GridFormulaClass> FGridFormulaClassDic;
        private bool canLoadVoucher;
        /// <summary>
        /// Static in a generic class, so one value is shared by all instances of the same
        /// TForm/TService combination, not by every page.
        /// </summary>
        private static Carpa.Net.WebServiceSucceedEventHandler tt;

        #endregion

        #region 构造函数

        /// <summary>
        /// Builds the same empty containers as the form constructor without passing a form to the
        /// base; both leave FBills non-null, which BillTypeMode and the sum properties rely on.
        /// </summary>
        public BillParentAction()
        {
            FBills = new TBills();
            FBillManagePositionInfo = new TBillManagePositionInfo();
            FBillSerialNo = new Dictionary<string, List<TBillSerialNo>>();
            FBillRedInfo = new TBillRedInfo();
            FBillOverInfo = new TBillOverInfo();
            FPopTipProcList = new List<string>();
            FGridFormulaClassDic = new Dictionary<string, GridFormulaClass>();
            canLoadVoucher = true;
        }

        /// <summary>
        /// Passes the form to PageAction and then creates the bill, position, serial-number, red,
        /// over, pop-tip and formula containers, so none of them is null once construction ends.
        /// </summary>
        public BillParentAction(TForm form)
            : base(form)
        {
            FBills = new TBills();
            FBillManagePositionInfo = new TBillManagePositionInfo();
            FBillSerialNo = new Dictionary<string, List<TBillSerialNo>>();
            FBillRedInfo = new TBillRedInfo();
            FBillOverInfo = new TBillOverInfo();

            FPopTipProcList = new List<string>();

            FGridFormulaClassDic = new Dictionary<string, GridFormulaClass>();
            // Both constructors start with voucher loading allowed.
            canLoadVoucher = true;
        }
        #endregion

        /// <summary>
        /// 单据状态Property
        /// </summary>
        protected TBillState BillState
        {
            get
            {
                return billState;
            }
            set
            {
                // There is no equality check here or in SetBillState, so assigning the current
                // state again reruns the whole switch, including another print-count request to
                // the service.
                SetBillState(value);
            }
        }


        /// <summary>
        /// 单据修改状态Property
        /// </summary>
        protected TBillModifyState BillModifyState
        {
            get
            {
                return billModifyState;
            }
            set
            {
                // Goes through SetBillModifyState, which may return early; reading back may then
                // show the old value only if the new one was equal anyway.
                SetBillModifyState(value);
            }
        }


        /// <summary>
        /// 单据修改标记Property
        /// </summary>
        protected bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
            }
        }

        /// <summary>
        /// 单据在浏览状态下是否为只读状态Property
        /// </summary>
        protected bool ReadOnly
        {
            get
            {
                return billReadOnly;
            }
            set
            {
                billReadOnly = value;
            }
        }


        /// <summary>
        /// 审核级数Property
        /// </summary>
        protected int AuditLeveal
        {
            get
            {
                return auditLeveal;
            }
            set
            {
                auditLeveal = value;
            }

        }
     


        /// <summary>
        /// 单据类型模式Property
        /// </summary>
        protected int BillTypeMode
        {
            get
            {
                return billTypeMode;
            }
            set
            {
                billTypeMode = value;
                // Mirrors the mode into FBills.billType so the bill data and this page always
                // carry the same type value.
                FBills.billType = value;
            }
        }

        /// <summary>
        /// 打印表格模式Property
        /// </summary>
        protected int PrintGridMode
        {
            get
            {
                return printGridMode;
            }
            set
            {
                printGridMode = value;
            }
        }

        /// <summary>
        /// 打印辅表格名称Property
        /// </summary>
        protected string PrintOtherGridName
        {
            get
            {
                return printOtherGridName;
            }
            set
            {
                printOtherGridName = value;
            }
        }

        /// <summary>
        /// 是否开启单据审核Property
        /// </summary>
        protected bool BillUseAuditing
        {
            get
            {
                return billUseAuditing;
            }
            set
            {
                billUseAuditing = value;
            }
        }

        /// <summary>
        /// 单据来源信息类Property
        /// </summary>
        protected TBillSourceInfo BillSourceInfo
        {
            get
            {
                return billSourceInfo;
            }
            set
            {
                billSourceInfo = value;
            }
        }

        /// <summary>
        /// 历史单据信息类
        /// </summary>
        protected TBillOldBillInfo BillOldBillInfo
        {
            get
            {
                return billOldBillInfo;
            }
            set
            {
                billOldBillInfo = value;
            }
        }


        /// <summary>
        /// 单据保存加载状态类
        /// </summary>
        protected TBillSaveLoadState BillSaveLoadState
        {
            get
            {
                return billSaveLoadState;
            }
            set
            {
                billSaveLoadState = value;
            }
        }


        /// <summary>
        /// 单据明细权限
        /// </summary>
        protected PowerDetailRelations PowerDetail
        {
            get
            {
                return powerDetail;
            }
            set
            {
                powerDetail = value;
            }
        }


        /// <summary>
        /// 单据填充类
        /// </summary>
        protected BillFill BillFill
        {
            get
            {
                return billFill;
            }

            set
            {
                billFill = value;
            }
        }


        /// <summary>
        /// 金额合计
        /// </summary>
        protected double SumTotal
        {
            get
            {
                Column column = null;
                // Takes the database column name of the Total field from the bill's main field
                // map; if that name is empty, the grid is null or no column matches, the result is
                // 0.
                if (billMainGrid != null)
                    column = String.IsNullOrEmpty(FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName) ? column : billMainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName);
                // Func.ToTotal converts the column's summary (the grid's total for that column)
                // into a double.
                return column == null ? 0d : Func.ToTotal(column.SummaryValue);
            }
        }

        /// <summary>
        ///  税额合计
        /// </summary>
        protected double SumTaxTotal
        {
            get
            {
                Column column = null;
                if (billMainGrid != null)
                {
                    // Prefers the TaxTotal_L field's column; only when that name is empty or its
                    // column is not in the grid does the next line try TaxTotal.
                    column = String.IsNullOrEmpty(FBills.BillMainFields[TBillColumnNumField.TaxTotal_L].szDataBaseName) ? column : billMainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TaxTotal_L].szDataBaseName);
                    // Fallback example: if TaxTotal_L maps to a name the grid lacks, FindColumn
                    // returns null here and the TaxTotal column is used; if both fail, 0 is
                    // returned.
                    if(column==null)
                        column = String.IsNullOrEmpty(FBills.BillMainFields[TBillColumnNumField.TaxTotal].szDataBaseName) ? column : billMainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TaxTotal].szDataBaseName);
                }
                return column == null ? 0d : Func.ToTotal(column.SummaryValue);
            }
        }

        #region protected func

        /// <summary>
        /// 设置单据状态
        /// </summary>
        /// <param name="value">概要：需要设置的单据状态</param>
        protected virtual void SetBillState(TBillState value)
        {
            //单据状态的改变，用于生成单据的操作日志类型
            oldBillState = billState;
            // Stored before the switch so every case, and SetBillModifyState called from it, sees
            // the new state through BillState.
            billState = value;



            // Text colour is reset to black on every state change, so red text from the Red case
            // does not carry over to the next state.
            ControlFactory cf = new ControlFactory(Form);
            cf.SetControlTextColor("Black");
        
            // Every case except Create uses imageAudit, imageBillMark or lbPrintCount, so those
            // controls must be assigned before any other state is set.
            switch (billState)
            {
                #region 特殊状态
                // Assigning the field instead of the property skips SetBillModifyState, so no
                // button refresh and no title read-only hook run, and the images and print label
                // keep whatever they showed before.
                case TBillState.Create:
                    //创建单据时不用判断按钮是否可用
                    billModifyState = 0;
                    break;
                #endregion
                // Both stamps show here; the mark is the finished image for production-indent
                // bills (vchtype equal to ProduceIndent) and the red image for every other bill
                // type.
                case TBillState.ArtUseAmount:
                    imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                    if (FBills.vchtype == (int)TBillMainType.ProduceIndent)
                        imageBillMark.Url = String.Format("{0}Images/Finish.png", ResourceUri);
                    else
                        imageBillMark.Url = String.Format("{0}Images/Red.png", ResourceUri);
                    imageAudit.IsVisible = true;
                    imageBillMark.IsVisible = true;
                    // Each audited or unaudited state asks the service for the print count of this
                    // bill's vchtype and vchcode, so every such state change costs a service call.
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    // The count is fetched and written even when this system setting hides the
                    // label.
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    // Assigned through the property so SetBillModifyState runs; because
                    // oldBillState now differs from billState after a real state change, the
                    // refresh is not skipped.
                    BillModifyState = TBillModifyState.Normal;
                    break;
                // Red bills show only the audit stamp; the mark image is hidden and the form's
                // text turns red after the black reset above.
                case TBillState.Red:
                    imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                    imageAudit.IsVisible = true;
                    imageBillMark.IsVisible = false;
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    cf.SetControlTextColor("Red");
                    break;
                // Order-over and user-over differ only in the mark image; both also show the audit
                // stamp.
                case TBillState.OrderOver:
                    imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                    imageBillMark.Url = String.Format("{0}Images/OrderOver.png", ResourceUri);
                    imageAudit.IsVisible = true;
                    imageBillMark.IsVisible = true;
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    break;
                case TBillState.UserOver:
                    imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                    imageBillMark.Url = String.Format("{0}Images/UserOver.png", ResourceUri);
                    imageAudit.IsVisible = true;
                    imageBillMark.IsVisible = true;
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    break;
                // Stock-check-over and pass-audit look the same as Red here apart from text
                // colour: audit stamp shown, mark hidden.
                case TBillState.StockCheckOver:
                    imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                    imageAudit.IsVisible = true;
                    imageBillMark.IsVisible = false;
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    break;
                case TBillState.PassAudit:
                    imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                    imageAudit.IsVisible = true;
                    imageBillMark.IsVisible = false;
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    break;
                // For bill types listed in AllNoAuditingVchTypes the audit stamp stays hidden even
                // in the Audit state; for the rest it is shown.
                case TBillState.Audit:
                    imageBillMark.IsVisible = false;
                    if (!BillBasicConfig.AllNoAuditingVchTypes.Contains(FBills.vchtype))
                    {
                        imageAudit.Url = String.Format("{0}Images/Audit.png", ResourceUri);
                        imageAudit.IsVisible = true;
                    }
                    else
                        imageAudit.IsVisible = false;
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    break;
                // These three states share handling, and they are also the states that
                // SetBillModifyState never skips, so buttons are refreshed even when neither state
                // nor modify state changed.
                case TBillState.Update:
                case TBillState.Reject:
                case TBillState.UnAudit:
                    imageAudit.IsVisible = false;
                    imageBillMark.IsVisible = false;
                    // Both images are hidden first, then the audit image is reused for the
                    // rejected stamp when FIsRejected is set; the mark stays hidden either way.
                    if (FIsRejected)
                    {
                        imageAudit.Url = String.Format("{0}Images/Rejected.png", ResourceUri);
                        imageAudit.IsVisible = true;
                    }
                    lbPrintCount.Text = "打印 " + Service.GetPrintCount(FBills.vchtype, FBills.vchcode).ToString() + " 次";
                    lbPrintCount.IsVisible = GlobalStaticParams.CheckSysCon((int)TSystemControlType.BillToolBar_IsShowPrint);
                    BillModifyState = TBillModifyState.Normal;
                    break;
                // A copied bill has not been printed yet, so no count is requested and the label
                // is hidden.
                case TBillState.AddCopy:                //制单
                    imageAudit.IsVisible = false;
                    imageBillMark.IsVisible = false;
                    lbPrintCount.IsVisible = false;
                    BillModifyState = TBillModifyState.Normal;
                    break;
                // Unlisted states hide all status controls but leave billModifyState untouched and
                // do not refresh buttons.
                default:
                    imageAudit.IsVisible = false;
                    imageBillMark.IsVisible = false;
                    lbPrintCount.IsVisible = false;
                    break;
            }

        }

        /// <summary>
        /// Stores the modify state, then refreshes button enablement and tells the title-controls
        /// hook whether the bill is read-only.
        /// </summary>
        protected void SetBillModifyState(TBillModifyState value)
        {
            // Skip example: BillState Audit set twice with modify state Normal makes value,
            // oldBillState and billState all match, so the method returns; after Audit→PassAudit
            // oldBillState differs, so the refresh runs.
            if ((billModifyState == value) && (oldBillState == billState) && !(this.BillState.In(TBillState.Reject,TBillState.UnAudit,TBillState.Update) ))
                return;

            billModifyState = value;
            

            // Runs after the new value is stored so button checks read it; the hook that follows
            // receives FBills and the ReadOnly flag.
            SetButtonEnable();
           
            //是否设置－－单据设置标题层控件只读值
            HookObject.HookBillSetTitleControlReadOnly(FBills, ReadOnly);

        }


        #endregion // protected func

    }
}
