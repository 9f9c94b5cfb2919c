/*
 * Adds one cash or bank daily ledger entry and, when the create-voucher box is ticked, also saves
 * a two-row accounting voucher for it. Initialize reads the page parameters and server defaults
 * into the form. Change handlers keep the selected opposite account, its assistant items in
 * oppositeAssistant, and a dirty flag up to date. OK runs ConfirmAdd: CheckDate, then CheckAdd,
 * then either CheckVoucherData → SaveVoucher → AddDailyData, or AddDailyData directly.
 * AddDailyData checks that the daily serial number is continuous before DoAdd posts the entry.
 * After a successful add, DoAdd either resets the form for the next entry or closes it, depending
 * on cbkChecked.
 */
namespace IndustryTradeClient.GeneralManage.Report
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Browser;
    using ClientCommonLibrary.Common;
    using Carpa.Collections;
    using Carpa.Common;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using CommonClient.CommonBox;
    using CommonClient.Selector;
    using IndustryTradeClient.FAManage.BusinessManage;
    using IndustryTradeClient.FAManage.Common;
    using IndustryTradeServer.GeneralManage.Report.Proxy;
    using System.Windows;
    using System.Windows.Input;
    using AppUtils = ClientCommonLibrary.Common.AppUtils;
    using MessageBox = Galbenia.Windows.Common.MessageBox;

    /// <summary>
    /// Page action that pairs BankWaterAccountAddForm with its service proxy. Every server call
    /// goes through Service, and PageParams supply Type, IsInit, SubjectID and Period.
    /// </summary>
    public class BankWaterAccountAddAction : Galbenia.Windows.Controls.PageAction<BankWaterAccountAddForm, BankWaterAccountAddServiceProxy>
    {
        #region fields

        /// <summary>
        /// Set by the change handlers and cleared after form load and after a post-save reset.
        /// IsDataChanged reads it first when the form is closing.
        /// </summary>
        protected bool isFormChanged = false;

        /// <summary>
        /// Parsed from RPStartDate in Initialize. CheckDate compares the entry date against it, and
        /// the messages there call it the cashier start date.
        /// </summary>
        protected DateTime rpStartDate;

        /// <summary>
        /// Last accepted date text, starting as LogOnDate. OnDateChange and CheckDate put it back
        /// when the date box is invalid or empty.
        /// </summary>
        protected string logDate;

        /// <summary>
        /// The same RPStartDate as its raw string, kept only for insertion into CheckDate messages.
        /// </summary>
        protected string rpDate;

        /// <summary>
        /// The Type page parameter, read again before each serial-number request.
        /// </summary>
        protected int type;

        /// <summary>
        /// Mirrors the cbklxsr checkbox. After a successful add, true resets the form for another
        /// entry and false closes it; save-on-close forces it to false.
        /// </summary>
        protected bool cbkChecked = true;

        /// <summary>
        /// Baseline values compared by IsDataChanged. AddDailyData declares a local of the same
        /// name, so this field is not what gets posted.
        /// </summary>
        protected IHashObject formData = new HashObject();

        /// <summary>
        /// True only for Type 1 or 11. It decides whether the ledger voucher row carries the
        /// settlement type, number and date.
        /// </summary>
        private bool isBankDaily = false;

        /// <summary>
        /// From the IsInit parameter. It hides the create-voucher checkbox and lets CheckDate
        /// accept entries before the cashier book is started.
        /// </summary>
        private bool isInit = false;

        /// <summary>
        /// Value of the first voucher type kept by LoadVoucherType. SetVoucherUI selects it when
        /// voucher creation is switched on.
        /// </summary>
        object firstVoucherType;

        /// <summary>
        /// Assistant items of the opposite account. Selectors, GetDefaultAssistant and
        /// InputAsstAcnt fill it; CheckVoucherData prunes it; GetVoucherOppoisteRow writes it out.
        /// </summary>
        private AssistantRecord oppositeAssistant;

        /// <summary>
        /// Last accepted opposite account. DoATypeSelected writes these back into the editor first,
        /// so a rejected or still-pending selection leaves the previous account displayed.
        /// </summary>
        private string lastAtypeId = string.Empty;

        private string lastAtypeCode = string.Empty;

        #endregion fields

        #region constructors

        public BankWaterAccountAddAction( BankWaterAccountAddForm form )
            : base( form )
        {
        }

        public BankWaterAccountAddAction()
            : base()
        {
        }

        #endregion constructors

        #region methods

        protected override BankWaterAccountAddForm CreateForm()
        {
            // Builds the form from its gaml layout; the base PageAction is expected to call this
            // when no form is passed in.
            return GamlReader.LoadForm< BankWaterAccountAddForm >( "GeneralManage/Report/BankWaterAccountAdd.gaml" );
        }

        /// <summary>
        /// Order matters: LoadVoucherType must run before doFormLoaded calls SetVoucherUI, which
        /// selects firstVoucherType.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            type = PageParams.GetValue< int >( "Type" );
            this.isInit = PageParams.GetValue<bool>( "IsInit" , false );
            // Example: Type 11 gives true, Type 2 gives false.
            this.isBankDaily = ( this.type == 1 || this.type == 11 );
            // Each selector gets a SelectOption list that holds only Enable.
            SetXWSelectorSelectOptions( Form.etype , new List< BaseSelectOption > { BaseSelectOption.Enable } );
            SetXWSelectorSelectOptions( Form.jtype , new List< BaseSelectOption > { BaseSelectOption.Enable } );
            SetXWSelectorSelectOptions( Form.edtSelectAtype , new List<BaseSelectOption> {BaseSelectOption.Enable} ); 
            (Form.edtSelectAtype as SelectorEdit).SelectorPageParams[ "AddType" ] = true; 
            // GetBasicInfo for this type supplies LogOnDate, RPStartDate and SerialNo.
            // DateTime.Parse below throws if RPStartDate cannot be parsed.
            IHashObject basicInfo = Service.GetBasicInfo( type );
            logDate = basicInfo.GetValue< string >( "LogOnDate" );
            // Records the initial date as the IsDataChanged baseline while also showing it in the
            // form.
            formData[ "keepacntdate" ] = Form.date.Text = logDate;
            rpStartDate = DateTime.Parse( basicInfo.GetValue< string >( "RPStartDate" ) );
            this.rpDate = basicInfo.GetValue< string >( "RPStartDate" );
            formData[ "serialno" ] = Form.serialNo.Text = basicInfo.GetValue< string >( "SerialNo" );
            // Summary and settlement number start empty in the baseline, so any typed summary
            // counts as a change.
            formData[ "summary" ] = "";
            formData[ "settlementno" ] = "";
            // Hooks the handler that swallows the V key in the serial-number box.
            Form.serialNo.KeyDown += new EventHandler< KeyEventArgs >( serialNo_KeyDown );
            Form.chkCreateVoucher.IsVisible = !this.isInit; 
            // Stays disabled until SetVoucherUI enables it when voucher creation is ticked.
            Form.deVoucherType.IsEnabled = false;
            LoadVoucherType();
            // The initial period comes from the server's current period, not from the date;
            // SetPeriod falls back to the first item if it is not found.
            SetPeriod( Service.GetPeriod() ); 
        }

        /// <summary>
        /// Deferred with BeginInvoke so it runs after the current load work. isFormChanged is
        /// cleared afterwards, so values set by SetVoucherUI do not count as user edits.
        /// </summary>
        internal void doFormLoaded(object sender, EventArgs e)
        {
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                SetVoucherUI( this.Form.chkCreateVoucher.IsChecked );
                this.isFormChanged = false;
            }); 
        }

        /// <summary>
        /// 加载凭证类型
        /// </summary>
        private void LoadVoucherType()
        {
            // Cleared first so that repeated loads do not duplicate items.
            this.Form.deVoucherType.Items.Clear();
            IList result = Service.LoadVoucherTypeData();
            int index = 0;
            foreach (HashObject item in result)
            {
                VoucherType type = item.GetValue<VoucherType>("vtid");
                // These two erase voucher types are never offered in the list.
                if (type == VoucherType.RCErase || type == VoucherType.JZErase)
                {
					continue;
                }
                ListItem li = new ListItem();
                li.Text = item.GetValue<string>("vtname");
                li.Value = item.GetValue<int>("vtid");
                this.Form.deVoucherType.Items.Add(li);
                // Only the first item that is kept is remembered; skipped erase types do not count
                // toward the index.
                if (index == 0) firstVoucherType = li.Value; 
                index++;
            }
            // -1 is the value this class uses throughout for "no voucher type selected".
            Form.deVoucherType.Value = -1; 
        }

        /// <summary>
        /// Calls succeedEvent straight away unless the PZSubjectRPHint system value is "1". In that
        /// case the hint is shown only for the contrast accounts AR_ID or AP_ID, and the
        /// continuation runs through the hint's callbacks. atypeId must not be null because Equals
        /// is called on it.
        /// </summary>
        void RARPSubjectHint( string atypeId, OnSucceed succeedEvent, OnFailed failedEvent )
        {
            if (this.Service.GetSysValue( "PZSubjectRPHint" ) != "1")
            {
                succeedEvent();
                return;
            }
            if ( atypeId.Equals( Service.GetContrastAtypeId( "AR_ID" ) )
                || atypeId.Equals( Service.GetContrastAtypeId( "AP_ID" ) ) )
                RARPSubjectHintAction.ShowRARPSubjectHint( succeedEvent ,
                                                           failedEvent );
            else
                succeedEvent();
        }

        /// <summary>
        /// Applies an accepted opposite account. Because DoATypeSelected has already reset the
        /// editor to lastAtypeId, the comparison is against the previously accepted account. A
        /// different account clears its assistant items and reloads defaults from the form; the
        /// same account keeps them.
        /// </summary>
        void RefreshATypeInfo( Atype atype )
        {
            Atype temp = atype as Atype;
            if( Convert.ToString( Form.edtSelectAtype.Value ) != temp.TypeId )
            {
                ClearATypeAssistant();
                GetDefaultAssistant();
            }
            Form.edtSelectAtype.Value = temp.TypeId;
            Form.edtSelectAtype.Text = temp.UserCode;  
            // The read-only text field shows the same user code, so whichever of the two controls
            // is visible shows the account.
            Form.otheratypeid.Text = temp.UserCode;
            lastAtypeId = temp.TypeId;
            lastAtypeCode = temp.UserCode;
        }

        /// <summary>
        /// Stock accounts get extra handling; any other account is applied at once.
        /// </summary>
        void SetSelectedAType( Atype atype )
        {  
            if ( Service.CheckAtypeIsStock( atype.TypeId ) )
            {
                // When system setting 106 is on, only the message is shown, and the editor keeps
                // the previous account restored by DoATypeSelected.
                if ( GlobalStaticParams.CheckSysCon( 106 ) )
                {
                    UIUtils.ShowMessage( "根据您的配置，存货科目不能在此使用。" );
                }
                else
                { 
                    // Otherwise the account is applied only if the user proceeds past the
                    // stock-account hint; passing null means cancelling does nothing.
                    RARPSubjectHintAction.ShowPtypeSubjectHint( () => RefreshATypeInfo(atype) ,
                                                          null ); 
                }
            }
            else
            {
                RefreshATypeInfo( atype );
            }
        }

        /// <summary>
        /// Handles a pick in the opposite-account selector. It validates rights, may show hints,
        /// and only then applies the pick through SetSelectedAType.
        /// </summary>
        internal void DoATypeSelected( object sender , SelectorSelectedEventArgs e )
        { 
            // Restores the last accepted account before validating, so any early return leaves the
            // editor unchanged.
            e.Edit.Value = this.lastAtypeId;
            e.Edit.Text = this.lastAtypeCode;
            HiddenField aForm = e.Form.FindControl< HiddenField >( "retRecords" ); 
            // Takes only the first returned record, cast to Atype.
            Atype temp = ( aForm.Value as List<BaseInfo> )[ 0 ] as Atype; 
            //科目检查权限   
            if ( !Service.ATypeHasRights( temp.TypeId ) )
            {
                UIUtils.ShowMessage(string.Format("会计科目[{0}]没有权限。" , temp.FullName)); 
                return;
            }
            // When PubVersion2 is 880, the receivable/payable hint step is skipped.
            if ( VersionSystem.PubVersion2 != 880 )
            {
                string atypeId = temp.TypeId;
                RARPSubjectHint( atypeId ,
                                () => SetSelectedAType( temp ) ,
                                 null );
            }
            else
                SetSelectedAType( temp ); 
        }

        /// <summary>
        /// Copies the picked settlement type into the opposite account's assistant items. The main
        /// form's jtype is not changed.
        /// </summary>
        internal void OnSettleTypeSelected( object sender , SelectorSelectedEventArgs e )
        {
            HiddenField aForm = e.Form.FindControl< HiddenField >( "retRecords" );
            BaseInfo temp = ( aForm.Value as List<BaseInfo> )[ 0 ]; 
            oppositeAssistant.JTypeID = temp.TypeId;
            oppositeAssistant.JFullName = temp.FullName; 
        }

        /// <summary>
        /// Copies the picked employee into the opposite account's assistant items.
        /// </summary>
        internal void DoEmployeeSelected( object sender , SelectorSelectedEventArgs e )
        {
            HiddenField aForm = e.Form.FindControl< HiddenField >( "retRecords" );
            Employee temp = ( aForm.Value as List<BaseInfo> )[ 0 ] as Employee;
            oppositeAssistant.ETypeID = temp.TypeId;
            oppositeAssistant.EFullName = temp.FullName;
        }

        /// <summary>
        /// Only e.Key is tested, so the V key is swallowed with or without Ctrl.
        /// </summary>
        internal void serialNo_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.V) { //禁止Ctrl + V 
                e.Handled = true; 
            }
        }

        internal void OnFormChange( object sender , EventArgs e )
        {
            this.isFormChanged = true;
        }

        /// <summary>
        /// Keeps the trimmed settlement number as the opposite account's bill number, which
        /// GetVoucherOppoisteRow writes as JBillNo.
        /// </summary>
        internal void OnSettleNoChange(object sender, EventArgs e)
        {
            oppositeAssistant.BillNo = this.Form.settlementno.Text.Trim();
            this.isFormChanged = true;
        }

        /// <summary>
        /// 页面内数据是否改变
        /// </summary>
        /// <returns></returns>
        private bool IsDataChanged()
        {
            // Checks run in order and stop at the first change: the explicit flag, the date
            // against the baseline, the summary against the empty baseline, then either total
            // being non-zero after integer conversion.
            if (isFormChanged) return true;
            if (!this.Form.date.Text.Equals(formData["keepacntdate"].ToString())) return true;
            if (!this.Form.summary.Value.Equals(formData["summary"])) return true;
            if (AppUtils.ToInt32(this.Form.debittotal.Value) != 0) return true;
            if (AppUtils.ToInt32(this.Form.lendtotal.Value) != 0) return true;
            return false;
        }

        /// <summary>
        /// Any text that converts to zero or less is replaced, for example "-3" becomes "0".
        /// CheckAdd still rejects a serial number of 0.
        /// </summary>
        internal void OnSerialNoChange( object sender , EventArgs e )
        {
            this.isFormChanged = true;
            if (AppUtils.ToInt32(Form.serialNo.Text) <= 0)
                Form.serialNo.Text = "0";
        }

        /// <summary>
        /// 设置会计期间
        /// </summary>
        /// <param name="period"></param>
        private void SetPeriod(int period)
        {
            // Defaults to the first item, then picks the item whose value text equals the period.
            // Example: period 5 selects the item valued "5"; no match keeps index 0.
            this.Form.period.SelectedIndex = 0;
            for (int i = 0; i < Form.period.ItemCount; i++)
            {
                if (this.Form.period.Items[i].Value.ToString() == period.ToString())
                {
                    this.Form.period.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Accepts dates up to 2099-12-31 and remembers them in logDate. Later or unparseable dates
        /// are reverted to logDate, with the parse exception caught.
        /// </summary>
        internal void OnDateChange( object sender , EventArgs e )
        {
            try
            {
                if ( DateTime.Parse( Form.date.Text ) <= DateTime.Parse( "2099-12-31" ) )
                {
                    DateTime currDate = DateTime.Parse( Form.date.Text );
                    logDate = Form.date.Text;
                }
                else
                {
                    Form.date.Text = logDate;
                }
            }
            catch
            {
                Form.date.Text = logDate;
            }
            // The period follows the date only in voucher mode; otherwise the user chooses it.
            if (this.Form.chkCreateVoucher.IsChecked) this.SetPeriod(this.Service.DateToPeriod(this.Form.date.Text));
            // The opposite account's settlement date tracks the entry date.
            oppositeAssistant.JDate = Form.date.Date;
			this.type = PageParams.GetValue<int>( "Type" );
            // The serial number is fetched again for the new date, so editing the date overwrites
            // any typed serial number.
            Form.serialNo.Text = Service.GetSerialNo(this.type, this.Form.date.Text); 
            this.isFormChanged = true;
        }

        internal void CBKChange( object sender , EventArgs e )
        {
            cbkChecked = Form.cbklxsr.IsChecked; 
        }

        /// <summary>
        /// 添加
        /// </summary>
        internal void BtnOKClick( object sender , EventArgs e )
        {
            ConfirmAdd(); 
            formData[ "keepacntdate" ] = Form.date.Text;
        }


        /// <summary>
        /// 获得科目Id
        /// </summary>
        /// <returns></returns>
        private string GetATypeId()
        {
                // The ledger's own account always comes from the SubjectID page parameter, unlike
                // the opposite account in edtSelectAtype.
                return PageParams.GetValue< string >( "SubjectID" );
        }

        /// <summary>
        /// (凭证类型，-1：不检查；0：现金类或银行类，1：现金类；2：银行类)
        /// </summary>
        /// <param name="voucherType"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private int GetATypeProperty( int voucherType , ref char direction )
        {
            switch ( ( VoucherType )voucherType )
            {
                case VoucherType.Receipt:
                    return -1;
                case VoucherType.CashDrawToBank:
                    direction = 'D';
                    return 0;
                case VoucherType.CashPayToBank:
                    direction = 'L';
                    return 0;
                case VoucherType.RCErase:
                case VoucherType.JZErase:
                    direction = 'N';
                    return 0;
                case VoucherType.CashReceipt:
                    direction = 'D';
                    return 1;
                case VoucherType.CashPayment:
                    direction = 'L';
                    return 1;
                case VoucherType.BankReceipt:
                    direction = 'D';
                    return 2;
                case VoucherType.BankPayment:
                    direction = 'L';
                    return 2;
            }
            return -1;
        }

        /// <summary>
        /// 检查借方科目
        /// </summary>
        /// <param name="propertyId"></param>
        /// <param name="contain"></param>
        /// <returns></returns>
        private bool CheckDebitAtype( int propertyId , bool contain )
        {
            bool result = false;
            double total = AppUtils.ToDouble( Form.debittotal.Text );

            // Picks the account that sits on the voucher's debit side. When the ledger debit is
            // zero, the opposite account takes the debit, because GetVoucherOppoisteRow swaps the
            // totals. Example: debit 0 and credit 100 check edtSelectAtype; debit 100 checks
            // SubjectID.
            string atype = BasicFun.TotalIsZero( total ) ? Form.edtSelectAtype.Value.ToString() : GetATypeId();
            //is or not contain cash
            bool isCash = Service.CheckSetAtype( atype , "1" );
            bool isBank = Service.CheckSetAtype( atype , "2" );
            bool isExist = Service.CheckSetAtype( atype , propertyId.ToString() );
            // Class 0 means cash or bank, so with contain true it passes if the account is set as
            // either. Classes 1 and 2 use the matching single check.
            if ( propertyId == 0 ) //银行类或现金类
            {
                if ( isCash == contain || isBank == contain )
                    result = true;
            }
            else
            {
                if ( isExist == contain )
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// 检查贷方科目
        /// </summary>
        /// <param name="propertyId"></param>
        /// <param name="contain"></param>
        /// <returns></returns>
        private bool CheckLendAtype( int propertyId , bool contain )
        {
            bool result = false;
            double total = AppUtils.ToDouble( Form.lendtotal.Text );

            // Mirror of the debit check. When the ledger credit is zero, the opposite account
            // holds the credit side.
            string atype = BasicFun.TotalIsZero( total ) ? Form.edtSelectAtype.Value.ToString() : GetATypeId();
            //is or not contain cash
            bool isCash = Service.CheckSetAtype( atype , "1" );
            bool isBank = Service.CheckSetAtype( atype , "2" );
            bool isExist = Service.CheckSetAtype( atype , propertyId.ToString() );
            if ( propertyId == 0 ) //银行类或现金类
            {
                if ( isCash == contain || isBank == contain )
                    result = true;
            }
            else
            {
                if ( isExist == contain )
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// 验证凭证类型
        /// </summary>
        /// <returns></returns>
        private bool CheckVoucherType()
        {
            char direction = ' ';
            int property = GetATypeProperty( ( int )Form.deVoucherType.Value , ref direction );
            string propertyName = string.Empty;
            switch ( property )
            {//(凭证类型，-1：不检查；0：现金类或银行类，1：现金类；2：银行类)
                case 0:
                    propertyName = "现金类或银行类";
                    break;
                case 1:
                    propertyName = "现金类";
                    break;
                case 2:
                    propertyName = "银行类";
                    break;
                case -1:
                    return true;
                default:
                    propertyName = string.Empty;
                    break;
            }
            // The voucher type name goes into full-width brackets at the start of every message
            // below.
            string message = string.Format("［{0}］" , Form.deVoucherType.Text);
            switch ( direction )
            {
                case 'D':
                    if ( !CheckDebitAtype( property , true ) )
                    { 
                        UIUtils.ShowMessage( string.Format( "{0}的借方必须包含下列科目\r\n\r\n   {1}" , message, propertyName ) );
                        return false;
                    }
                    if ( CheckLendAtype( 0 , true ) )
                    { 
                        UIUtils.ShowMessage( string.Format( "{0}的贷方不能包含下列任何科目\r\n\r\n   现金类或银行类" , message ) );
                        return false;
                    }
                    break;
                case 'L':
                    if ( !CheckLendAtype( property , true ) )
                    { 
                        UIUtils.ShowMessage( string.Format( "{0}的贷方必须包含下列科目\r\n\r\n   {1}" , message, propertyName ) );
                        return false;
                    }
                    break; 
                case 'N':
                    if ( CheckDebitAtype( property , true ) ) 
                    { 
                        UIUtils.ShowMessage(string.Format("{0}的借方不能包含下列任何科目\r\n\r\n   {1}" , message, propertyName));
                        return false;
                    }
                    if ( CheckLendAtype( property , true ) )
                    {
                        UIUtils.ShowMessage( string.Format( "{0}的贷方不能包含下列任何科目\r\n\r\n   {1}" , message, propertyName ) );
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 检查凭证时的效验
        /// </summary>
        /// <returns></returns>
        private void CheckVoucherData(OnSucceed onSucceed)
        {
            // Permissions are read for id 1213; without the Saved detail, the check fails with the
            // message about voucher-entry save rights.
            PowerDetailRelations detail =
                CommonFunc.GetDetailLimit( Service.GetDetailLimitString( 1213 ) );
            UIUtils.CheckError( !detail.Detail[FuncDetailPowers.Saved], 
                                "没有\"凭证录入\"模块的[保存]明细权限，不能生成凭证。");
            string atypeId = Form.edtSelectAtype.Value.ToString();
            IList atypes = Service.GetATypeInfo(atypeId);
            // The opposite account must still exist; atypes[0] below relies on this count check.
            UIUtils.CheckError(atypes.Count == 0, "对方科目已被删除，不能生成凭证。");
            //是否存货科目
            UIUtils.CheckError(Service.CheckAtypeIsStock(atypeId) && GlobalStaticParams.CheckSysCon(106), "根据您的配置，存货科目不能在此使用。");

            HashObject atype = atypes[0] as HashObject; 
            //停用判断
            UIUtils.CheckError(atype.GetValue<bool>( "sealupkeep" ), "对方科目已停用，不能生成凭证。"); 
            //非明细科目
            UIUtils.CheckError( atype.GetValue<int>( "sonnum" ) > 0, "对方科目已被分类，不能生成凭证。"); 
            //科目检查权限   
            UIUtils.CheckError( !Service.ATypeHasRights( atypeId ), string.Format( "对方科目[{0}]没有权限。" , Form.edtSelectAtype.Text ) ); 


            // A failed type check returns without calling onSucceed, so neither the voucher nor
            // the daily entry is saved.
            if (!this.CheckVoucherType()) return;
            // Each assistant item the account does not check for is emptied, so stale selections
            // from an earlier account are not written into the voucher row.
            if (!atype.GetValue<bool>("checkbtype") && !atype.GetValue<bool>("checkclient"))
            {
                oppositeAssistant.BTypeID = string.Empty;
                oppositeAssistant.BFullName = string.Empty;
            }

            if (!atype.GetValue<bool>("checkdep"))
            {
                oppositeAssistant.DTypeID = string.Empty;
                oppositeAssistant.DFullName = string.Empty;
            }

            if (!atype.GetValue<bool>("checketype"))
            {
                oppositeAssistant.ETypeID = string.Empty;
                oppositeAssistant.EFullName = string.Empty;
            }

            if (!atype.GetValue<bool>("checkmtype"))
            {
                oppositeAssistant.MTypeID = string.Empty;
                oppositeAssistant.MFullName = string.Empty;
            }

            if (!atype.GetValue<bool>("checkqty"))
            {
                oppositeAssistant.Qty = 0;
                oppositeAssistant.Price = 0;
                oppositeAssistant.Total = 0;
            }
            else
            {
                double total = AppUtils.ToDouble(this.Form.debittotal.Text);
                // Mirrors the row placement. Example: debit 0 and credit 250 give Director 'd' and
                // Total 250.
                oppositeAssistant.Director = BasicFun.TotalIsZero(total) ? 'd' : 'l';
                oppositeAssistant.Total = BasicFun.TotalIsZero(total) ? AppUtils.ToDouble(Form.lendtotal.Text) : total;
            }

            if (!atype.GetValue<bool>("checkjtype"))
            {
                oppositeAssistant.JTypeID = string.Empty;
                oppositeAssistant.JFullName = string.Empty;
                oppositeAssistant.BillNo = string.Empty;
                oppositeAssistant.JDate = null;
            }

            // WaibiId is reset to 0 and gets checkwaibiid only when checkwaibi is off. When
            // checkwaibi is on, the last clause of the check below is therefore always true, and
            // the input dialog opens.
            oppositeAssistant.CheckAllWaibi = atype.GetValue<bool>("checkwaibi") && (atype.GetValue<int>("checkwaibiid") <= 0);
            oppositeAssistant.WaibiId = 0;
            oppositeAssistant.WaibiName = "";
            if (!atype.GetValue<bool>("checkwaibi")) oppositeAssistant.WaibiId = atype.GetValue<int>("checkwaibiid");
            // Any checked item still empty, a zero quantity, a missing settlement type or bill
            // number, or a required foreign id of 0 makes the record incomplete.
            if ((((atype.GetValue<bool>("checkbtype") || atype.GetValue<bool>("checkclient")) && string.IsNullOrEmpty(oppositeAssistant.BTypeID))) ||
                  ((atype.GetValue<bool>("checkdep")) && string.IsNullOrEmpty(oppositeAssistant.DTypeID)) ||
                  ((atype.GetValue<bool>("checketype")) && string.IsNullOrEmpty(oppositeAssistant.ETypeID)) ||
                  ((atype.GetValue<bool>("checkmtype")) && string.IsNullOrEmpty(oppositeAssistant.MTypeID)) ||
                  ((atype.GetValue<bool>("checkqty")) && BasicFun.IsZero(oppositeAssistant.Qty)) ||
                  ((atype.GetValue<bool>("checkjtype")) && (string.IsNullOrEmpty(oppositeAssistant.JTypeID) || string.IsNullOrEmpty(oppositeAssistant.BillNo))) ||
                  !(!atype.GetValue<bool>("checkwaibi") || (oppositeAssistant.WaibiId > 0)))
            {
                UIUtils.ShowMessage( "对方科目的辅助核算不完整，请重新录入。" );
                // Opens the assistant input dialog for the opposite account. When it completes,
                // the edited record is read back from PageParams under asstAcnt and the save
                // continues.
                CommonClient.CommonBox.InputAssistantItems.InputAsstAcnt(Form, atypeId, true, true,
                                                          oppositeAssistant,
                                                          default( AssistantItem ),
                                                          5, (int row) =>
                {
                    oppositeAssistant = PageParams.GetValue<CommonClient.CommonBox.AssistantRecord>("asstAcnt");
                    onSucceed();
                }, -1, null);
            }
            else
                onSucceed();
        }

        private string GetAttribute(string attributeName, string attributeValue , bool startWithSpace = true)
        {
            // Example: GetAttribute("RowNo", "1", false) gives RowNo = "1"; the default adds a
            // leading space for chaining. Values are inserted as given; CheckAdd rejects the
            // characters " ' < > in the summary, which becomes Comment.
            string result = startWithSpace ? " {0} = \"{1}\"" : "{0} = \"{1}\"";
            return string.Format(result , attributeName, attributeValue);
        }

        /// <summary>
        /// 得到凭证的起始头
        /// </summary>
        private string GetVoucherHeader()
        {
            // The voucher number is sent as 0, the summary is empty, and the current operator id
            // is sent as InputNo.
            string result = GetAttribute( "Period" , Form.period.Value.ToString() , false );
            result += GetAttribute( "VoucherType" , Form.deVoucherType.Value.ToString() );
            result += GetAttribute( "VouchNo" , "0" );
            result += GetAttribute( "Date" , Form.date.Text );
            result += GetAttribute( "Summary" , "" );
            result += GetAttribute( "InputNo" , GlobalStaticParams.CurrOperatorId );
            return result;
        }

        /// <summary>
        /// 获得借贷的某一行
        /// </summary>
        /// <returns></returns>
        private string GetVoucherDailyRow( string sRowNo )
        {
            string result = GetAttribute( "RowNo" , sRowNo , false );
            result += GetAttribute( "Period" , Form.period.Value.ToString() ); 
            result += GetAttribute( "VoucherType" , Form.deVoucherType.Value.ToString() );
            result += GetAttribute( "ATypeId" , GetATypeId() );
            result += GetAttribute( "BTypeId" , "" );
            // Reads the ledger account's settings so that the employee is written only when that
            // account checks employees.
            IList atypes = Service.GetATypeInfo(GetATypeId());
            HashObject atype = atypes[0] as HashObject; 
            result += atype.GetValue<bool>("checketype") ? GetAttribute("ETypeId", Form.etype.Value.ToString()) : GetAttribute("ETypeId", "");
            result += GetAttribute("DTypeId", "");
            result += GetAttribute( "MTypeId" , "" );
            if ( this.isBankDaily )
            {
                result += GetAttribute( "JTypeId" , Form.jtype.Value.ToString() );
                result += GetAttribute( "JBillNo" , Form.settlementno.Text );
                result += GetAttribute( "JDate" , Form.date.Text );
            }
            else
            {
                result += GetAttribute( "JTypeId" , "" );
                result += GetAttribute( "JBillNo" , "" );
                result += GetAttribute( "JDate" , "" );
            }
            result += GetAttribute( "DebitTotal" , Form.debittotal.Text );
            result += GetAttribute( "LendTotal" , Form.lendtotal.Text );
            result += GetAttribute( "DebitTotal_f" , "0" );
            result += GetAttribute( "LendTotal_f" , "0" );
            result += GetAttribute( "DebitQty" , "0" );
            result += GetAttribute( "LendQty" , "0" );
            // 最短信息长度
            string summary = Form.summary.Text.Trim();
            // Limits Comment to 60 characters; a 75-character summary keeps its first 60, and a
            // shorter one is kept whole.
            int maxLength = summary.Length < 60 ? summary.Length : 60;
            result += GetAttribute( "Comment" , summary.Substring( 0 , maxLength ) );
            result = string.Format( "<Vouchers {0}/>" , result );
            return result;
        }

        /// <summary>
        /// 获得对应科目借贷行 
        /// </summary>
        private string GetVoucherOppoisteRow( string sRowNo )
        {
            string result = GetAttribute( "RowNo" , sRowNo , false );
            result += GetAttribute( "Period" , Form.period.Value.ToString() );
            result += GetAttribute( "VoucherType" , Form.deVoucherType.Value.ToString() );
            result += GetAttribute( "ATypeId" , Form.edtSelectAtype.Value.ToString() ); 
            result += GetAttribute( "BTypeId" , oppositeAssistant.BTypeID );
            result += GetAttribute( "ETypeId" , oppositeAssistant.ETypeID );
            result += GetAttribute( "DTypeId" , oppositeAssistant.DTypeID );
            result += GetAttribute( "MTypeId" , oppositeAssistant.MTypeID );
            result += GetAttribute( "JTypeId" , oppositeAssistant.JTypeID );
            result += GetAttribute( "JBillNo" , oppositeAssistant.BillNo );
            result += GetAttribute( "ForeignId" , oppositeAssistant.WaibiId.ToString() );
            // A null settlement date becomes an empty attribute rather than a formatted date.
            result += GetAttribute( "JDate" , oppositeAssistant.JDate == null ? string.Empty :
                        DateUtils.DateTimeToStr( oppositeAssistant.JDate ) );

            // Example: ledger debit 100 and credit 0 give this row DebitTotal 0 and LendTotal 100.
            result += GetAttribute( "DebitTotal" , Form.lendtotal.Text );
            result += GetAttribute( "LendTotal" , Form.debittotal.Text );
            result += GetAttribute( "DebitTotal_f" , "0" );
            result += GetAttribute( "LendTotal_f" , "0" );
            // Quantity is placed on the debit side when the ledger debit is zero, and on the
            // credit side otherwise.
            if ( BasicFun.TotalIsZero( AppUtils.ToDouble( Form.debittotal.Text ) ) )
            {
                result += GetAttribute("DebitQty", BasicFun.FloatToStringBit(oppositeAssistant.Qty, 4));
                result += GetAttribute( "LendQty" , "0" ); 
            }
            else
            {
                result += GetAttribute( "DebitQty" , "0" );
                result += GetAttribute( "LendQty" , BasicFun.FloatToStringBit( oppositeAssistant.Qty , 4 ) );
            }
            // 最短信息长度
            string summary = Form.summary.Text.Trim();
            int maxLength = summary.Length < 60 ? summary.Length : 60;
            result += GetAttribute( "Comment" , summary.Substring( 0 , maxLength ) );
            result = string.Format( "<Vouchers {0}/>" , result );
            return result;
        }

        /// <summary>
        /// 得到与该凭证的保存XML
        /// </summary>
        /// <returns></returns>
        private string GetVoucherXml()
        {
            // The row with the non-zero debit is numbered 1. A ledger debit of 100 puts the ledger
            // row first; a ledger debit of 0 puts the opposite row first. Both sit inside
            // <Root><Voucher header>…</Voucher></Root>.
            string result = "";
            if( Math.Abs( AppUtils.ToDouble( Form.debittotal.Text ) ) > 0.0001 )
                result = string.Format("{0} {1}", GetVoucherDailyRow("1"), GetVoucherOppoisteRow("2"));
            else
                result = string.Format( "{0} {1}" , GetVoucherDailyRow( "2" ) , GetVoucherOppoisteRow( "1" ) );
            return string.Format("<Root><Voucher {0}>{1}</Voucher></Root>" , GetVoucherHeader() , result);
        }

        /// <summary>
        /// 保存凭证
        /// </summary>
        private void SaveVoucher(ref int vchcode)
        {
           // vchcode is assigned only after the code returned from the server passes the positive
           // check; a value of 0 or less is reported with the server's @ErrorMessage.
           IHashObject ihshResult = Service.SaveVoucher(GetVoucherXml() , GlobalStaticParams.CurrOperatorName);
           int tVchcode = ihshResult.GetValue< int >( "vchcode" );
           UIUtils.CheckError( tVchcode <= 0 , ihshResult.GetValue<string>("@ErrorMessage") );
           vchcode = tVchcode;
        }

        /// <summary>
        /// 保存银行现金类信息
        /// </summary>
        /// <param name="vchcode"></param>
        private void AddDailyData(int vchcode)
        {
            HashObject formData = new HashObject();
            // Types above 10 are reduced by 10 before posting, so Type 11 posts as 1.
            if ( PageParams.GetValue< int >( "Type" ) > 10 )
                formData[ "Type" ] = PageParams.GetValue< int >( "Type" ) - 10;
            else
                formData[ "Type" ] = PageParams.GetValue< int >( "Type" ); 
            formData[ "UpdateType" ] = 0;
            // The period posted here comes from the Period page parameter, not from the period
            // control.
            formData[ "Period" ] = PageParams.GetValue< int >( "Period" , 0 );
            formData[ "DailyAcntID" ] = 0;
            formData[ "KeepAcntDate" ] = Form.date.Text;
            formData[ "SerialNo" ] = Form.serialNo.Text;
            // Without voucher creation, the voucher code picked through OnVchCodeClick is posted;
            // it is 0 if none was picked.
            if ( !Form.chkCreateVoucher.IsChecked )
                vchcode = AppUtils.ToInt32( Form.vchcode.Value );
            formData[ "VchCode" ] = vchcode;
            formData[ "ATypeID" ] = GetATypeId();
            formData[ "OtherATypeID" ] = Form.otheratypeid.Text;
            formData[ "ETypeID" ] = Convert.ToString( Form.etype.Value );
            formData[ "Summary" ] = Form.summary.Text;
            formData[ "DebitTotal" ] = AppUtils.ToDouble( Form.debittotal.Text );
            formData[ "LendTotal" ] = AppUtils.ToDouble( Form.lendtotal.Text );
            formData[ "SettlementType" ] = Form.jtype.Value.ToString();
            formData[ "SettlementNo" ] = Form.settlementno.Text;
            formData[ "SettlementDate" ] = Form.date.Text;
            formData[ "Comment" ] = Form.edtComment.Text;
            formData[ "IsCreateVoucher" ] = Form.chkCreateVoucher.IsChecked;

            IHashObject ihshResult = Service.CheckSerialNo(formData);
            int vCount = ihshResult.GetValue<int>("@vCount");
            int maxValue = ihshResult.GetValue<int>("@vMaxValue");
            int serialno = formData.GetValue<int>("SerialNo");
            // Example: the server max is 4 and the typed number is 5, so 5 is shown and the entry
            // posts directly. Typing 8, or a non-zero @vCount, asks for confirmation to change the
            // number to 5 instead, and posts only after OK.
            if (vCount == 0 && maxValue + 1 >= serialno)
            {
                Form.serialNo.Text = (maxValue + 1).ToString();
                this.DoAdd(formData, maxValue);
            }
            else
            {
                string message = string.Format("当日序号{0}必须连续，系统将自动将其改为{1}。", serialno, (maxValue + 1));
                MessageBox.ConfirmOk(message, () =>
                {
                    formData[ "SerialNo" ] = ( maxValue + 1 );
                    DoAdd( formData , maxValue );
                } );
            }
        }

        /// <summary>
        /// Stops at once if CheckDate fails. In voucher mode the voucher must save first, so its
        /// code can be posted with the daily entry; both steps run inside the CheckVoucherData
        /// continuation.
        /// </summary>
        protected void ConfirmAdd()
        {
            if ( !CheckDate() ) return;
            CheckAdd();
            int vchcode = 0;
            if ( Form.chkCreateVoucher.IsChecked )
            {
                this.CheckVoucherData( () =>
                {
                    SaveVoucher( ref vchcode );
                    AddDailyData( vchcode );
                } );
            }
            else
            {
                AddDailyData( vchcode );
            }
        }

        private bool CheckDateInCurYear(string date)
        {
            // The date must fall inclusively between the StartDate and EndDate returned by
            // AccountDateEnds.
            IHashObject acntData = Service.AccountDateEnds(); 
            if (AppUtils.ToDateTime(date) < AppUtils.ToDateTime(acntData.GetValue<string>("StartDate")))
                return false;
            if (AppUtils.ToDateTime(date) > AppUtils.ToDateTime(acntData.GetValue<string>("EndDate")))
                return false;
            return true;
        }

        protected void CheckAdd()
        {
            // The account-period range applies only when a voucher is being created.
            if (this.Form.chkCreateVoucher.IsChecked)  
            UIUtils.CheckError( !CheckDateInCurYear( DateUtils.DateToStr( Form.date.Date ) ), "录单日期不在当前账套所设置会计期间内。");
            //检查摘要
            string specialChar = "\",',<,>";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.summary.Text.Trim()), "摘要不能包含以下特殊字符：" + Environment.NewLine + specialChar + "。");
            //科目是否被分类或被删除   
            UIUtils.CheckError(Service.ATypeHasChild(PageParams.GetValue<string>("SubjectID")), "科目已删除或分类，不能保存。");
            //当日序号
            int serialNo = AppUtils.ToInt32( Form.serialNo.Text );
            UIUtils.CheckError( serialNo <= 0 , "当日序号只能为正数。" );
            //出纳是否启用
            string rpSettleDate = Service.GetRPSettleDate();
            // With a settle date set, the entry date must be later than it.
            if ( !string.IsNullOrEmpty( rpSettleDate ) )
            UIUtils.CheckError( Form.date.Date <= AppUtils.ToDateTime( rpSettleDate ) , string.Format( "录单日期不能为已轧账的日期。" ) );
            if ( Form.chkCreateVoucher.IsChecked )
            UIUtils.CheckError( string.IsNullOrEmpty( Convert.ToString( Form.edtSelectAtype.Value ) ), "对方科目不能为空。");
            string debitTotal = Form.debittotal.Text.ToString();
            string lendTotal = Form.lendtotal.Text.ToString();
            // Exactly one total must be non-zero. Example: debit 100 and credit 50 fail the second
            // check; both 0 fail the first.
            UIUtils.CheckError( AppUtils.ToDouble( debitTotal ) == 0 && AppUtils.ToDouble( lendTotal ) == 0 , "借方金额和贷方金额不能同时为零。" );
            UIUtils.CheckError( AppUtils.ToDouble( debitTotal ) != 0 && AppUtils.ToDouble( lendTotal ) != 0 , "借方金额和贷方金额不能同时有值。" ); 
        }

        protected bool CheckDate()
        {
            bool iniOver = Service.CheckRPIniOver();
            // In voucher mode, a date after the cashier start but before the current period start
            // falls in a closed period and is rejected.
            UIUtils.CheckError(this.Form.chkCreateVoucher.IsChecked && DateTime.Parse(Form.date.Text) < DateTime.Parse(Service.GetCurrentStartDate()) && DateTime.Parse(Form.date.Text) > rpStartDate, "录单日期在当前已结账期间，不能生成凭证。");
            // When the cashier book is not started, only initial-entry mode (isInit) may continue.
            UIUtils.CheckError(!isInit && !iniOver, string.Format("出纳账还未启用，不能录入{0}。",Form.Title));
            if (Form.date.Text.Equals(string.Empty))
                Form.date.Text = logDate;
            // Before the start (initial entries), the date must be earlier than the start date.
            // Otherwise the message's callback moves the date to the day before the start and
            // fetches a serial number for it, while this call already returns false.
            if ( !iniOver )
            {
                //录单日期必须小于出纳启用日期
                DateTime currDate = DateTime.Parse( Form.date.Text );
                if ( currDate >= rpStartDate )
                {
                    string message = string.Format( "录单日期必须在出纳启用日期（{0}）之前。" , rpDate );
                    MessageBox.Show( message , () =>
                                               {
					                               type = PageParams.GetValue<int>( "Type" );
                                                   Form.date.Text = rpStartDate.AddDays( -1 ).ToString( "yyyy-MM-dd" );
                                                   Form.serialNo.Text = Service.GetSerialNo(type, Form.date.Text);
                                               } );
                    return false;
                }
            }
            else
            {
                // After the start, the date must lie between the cashier start date and the
                // year-end date, both inclusive.
                DateTime currDate = DateTime.Parse( Form.date.Text );
                if ( currDate < rpStartDate )
                {
                    MessageBox.Show( string.Format( "录单日期不能小于出纳启用日期（{0}）。" , rpDate ) );
                    return false;
                }
                string yearEnd = Service.GetYearEndDate();
                DateTime year = DateTime.Parse(yearEnd);
                if (currDate > year)
                {
                    MessageBox.Show(string.Format("录单日期不能大于会计期间的最大日期（{0}）。", yearEnd));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Empties the party, department, employee, M-type, quantity, price and settlement items of
        /// the opposite account.
        /// </summary>
        private void ClearATypeAssistant()
        {
            oppositeAssistant.BTypeID = string.Empty;
            oppositeAssistant.BFullName = string.Empty;
            oppositeAssistant.DTypeID = string.Empty;
            oppositeAssistant.DFullName = string.Empty;
            oppositeAssistant.ETypeID = string.Empty;
            oppositeAssistant.EFullName = string.Empty;
            oppositeAssistant.MTypeID = string.Empty;
            oppositeAssistant.MFullName = string.Empty;
            oppositeAssistant.Qty = 0;
            oppositeAssistant.Price = 0;
            oppositeAssistant.JTypeID = string.Empty;
            oppositeAssistant.JFullName = string.Empty;
            oppositeAssistant.BillNo = string.Empty;
            oppositeAssistant.JDate = null;
        }

        /// <summary>
        /// Seeds the opposite account's employee, settlement type, number and date from the main
        /// form's current values.
        /// </summary>
        private void GetDefaultAssistant()
        {
            oppositeAssistant.ETypeID = Form.etype.Value.ToString();
            oppositeAssistant.EFullName = Form.etype.Text;
            oppositeAssistant.JTypeID = Form.jtype.Value.ToString();
            oppositeAssistant.JFullName = Form.jtype.Text;
            oppositeAssistant.BillNo = Form.settlementno.Text;
            oppositeAssistant.JDate = Form.date.Date;
        }

        /// <summary>
        /// 添加现金银行存取单
        /// </summary>
        /// <param name="formData"></param>
		protected void DoAdd( HashObject formData , int maxValue )
        {
			// Each negative ret code maps to a message naming the account, employee or settlement
			// type involved. Only when the code passes these checks is the form reset or closed.
			Service.AddBill( formData , result =>
                {
                    int ret = result.GetValue< int >( "ret" );
                    UIUtils.CheckError(
                        ret == -101 , 
                        string.Format( "科目[{0}]已经被其他用户删除。" , ServerContext["SubjectName"].ToString() ) );
                    UIUtils.CheckError(
                        ret == -102 , 
                        string.Format( "科目[{0}]已经被其他用户分类。" , ServerContext["SubjectName"].ToString() ) );
                    UIUtils.CheckError(
                        ret == -103 , 
                        string.Format( "经办人[{0}]已经被其他用户删除。" , Form.etype.Text.Trim() ) );
                    UIUtils.CheckError(
                        ret == -104 , 
                        string.Format( "经办人[{0}]已经被其他用户分类。" , Form.etype.Text.Trim() ) );
                    UIUtils.CheckError(
                        ret == -108, 
                        string.Format( "结算方式[{0}]已经被其他用户删除。" , Form.jtype.Text.Trim() ) );
                    UIUtils.CheckError(
                        ret == -109 , 
                        string.Format( "结算方式[{0}]已经被其他用户分类。" , Form.jtype.Text.Trim() ) );

                    if ( cbkChecked )
                    {
                        string DailyAcntID = result.GetValue< string >( "@OutDailyAcntID" );
                        // Advances the shown serial number past the one the server stored.
                        // Example: maxValue 4 and @OutSerialNo 5 show 6.
                        if( maxValue <= result.GetValue< int >( "@OutSerialNo" ) )
                            Form.serialNo.Text = ( result.GetValue< int >( "@OutSerialNo" ) + 1 ).ToString();
                        Form.summary.Text = string.Empty;
                        Form.debittotal.Text = "0";
                        Form.lendtotal.Text = "0";
                        // In voucher mode, the settlement number, employee and voucher type stay
                        // for the next entry and only the assistant items are cleared. Otherwise
                        // those three fields are cleared.
                        if ( Form.chkCreateVoucher.IsChecked )
                            ClearATypeAssistant();
                        else
                        {
                            Form.settlementno.Text = string.Empty;
                            Form.etype.Value = null;
                            Form.deVoucherType.Value = -1;
                        }
                        Form.vchcode.Value = null;
                        Form.otheratypeid.Text = null;
                        Form.edtSelectAtype.Value = null;
                        Form.edtComment.Text = string.Empty;
                        isFormChanged = false;
                    }
                    else
                    {
                        // Used for the single-entry case and for the Yes answer when closing.
                        Form.Close(true);
                    }
                } );
        } 

        #region 凭证代码

        /// <summary>
        /// 按凭证代码选择
        /// </summary>
        internal void OnVchCodeClick( object sender , EventArgs e)
        {
            // Opens a voucher picker limited to the ledger account and the chosen period. The Ok
            // handler copies the picked voucher's period, code, type, number, account, summary and
            // totals into the form.
            VchCodeSelectAction vchCodeSelect = new VchCodeSelectAction();

            vchCodeSelect.PageParams[ "SubjectID" ] = GetATypeId();
            vchCodeSelect.PageParams[ "Period" ] = Form.period.Value.ToString();
            vchCodeSelect.PageParams[ "HaveSelected" ] = 0;
            vchCodeSelect.Form.ShowModal();
            vchCodeSelect.Form.Ok += ( sender1 , e1 ) =>
                                         {
                                             //取出凭证信息
                                             IHashObject info = new HashObject();
                                             info = vchCodeSelect.Form.retRecords.Value as IHashObject;
                                             if (info == null) return;
                                             Form.period.Value = info.GetValue<string>("Period");
                                             Form.vchcode.Value = info.GetValue<string>("vchcode");
                                             Form.deVoucherType.Value = info.GetValue<string>("counttype");
                                             Form.vchcode.Text = info.GetValue<string>("voucherno");
                                             Form.otheratypeid.Text = info.GetValue<string>("otherATypeId");
                                             Form.summary.Text = info.GetValue<string>("summary");
                                             // Totals pass through double and back to text, so
                                             // they show in the default numeric format.
                                             double debittotal = AppUtils.ToDouble(info.GetValue<string>("DebitTotal"));
                                             double lendtotal = AppUtils.ToDouble(info.GetValue<string>("LendTotal"));
                                             Form.debittotal.Text = debittotal.ToString();
                                             Form.lendtotal.Text = lendtotal.ToString();
                                             // Marks the form changed only when a voucher code was
                                             // actually set.
                                             if( Form.vchcode.Value != null ) isFormChanged = true;
                                         };
        }

        #endregion

        #region SetUI

        /// <summary>
        /// 设置 SWSelector 的 SelectOptions 参数
        /// </summary>
        /// <param name="seEdit"></param>
        /// <param name="selectOptions"></param>
        protected void SetXWSelectorSelectOptions( XWSelectorEdit seEdit , List<BaseSelectOption> selectOptions )
        {
            // Stores the list under SelectOption in the editor's selector parameters, which the
            // selector page receives when it opens.
            seEdit.SelectorPageParams[ "SelectOption" ] = selectOptions;
        }

        /// <summary>
        /// A blank total becomes "0", and anything below -9999999999.99 is clamped to that floor.
        /// Example: "-20000000000" becomes "-9999999999.99".
        /// </summary>
        internal void DoTotalChange(object sender, EventArgs e)
        {
            if (Form.debittotal.Text.Trim() == "") Form.debittotal.Text = "0"; 
            if (Form.lendtotal.Text.Trim() == "") Form.lendtotal.Text = "0";
            if (AppUtils.ToDouble(Form.debittotal.Text) < -9999999999.99) Form.debittotal.Text = "-9999999999.99";
            if (AppUtils.ToDouble(Form.lendtotal.Text) < -9999999999.99) Form.lendtotal.Text = "-9999999999.99";

            isFormChanged = true;
        }

        #endregion

        #endregion methods

        /// <summary>
        /// Empties both the hidden id and the shown code of the opposite account, and its read-only
        /// text copy.
        /// </summary>
        private void ClearOtherSubject()
        {
            Form.otheratypeid.Text = string.Empty;
            Form.edtSelectAtype.Value = string.Empty;
            Form.edtSelectAtype.Text = string.Empty;
        }

        /// <summary>
        /// Switching modes always clears the picked voucher code and the opposite account. In
        /// voucher mode the period follows the date and is locked, and the voucher type is enabled
        /// with firstVoucherType. Otherwise the server period is used, and the voucher code and the
        /// read-only account field are available.
        /// </summary>
        private void SetVoucherUI( bool isCreateVoucher )
        {
            Form.vchcode.Text = string.Empty;
            this.ClearOtherSubject();
            if ( Form.chkCreateVoucher.IsChecked )
                this.SetPeriod( this.Service.DateToPeriod( Form.date.Text ) );
            else
            {
                Form.vchcode.Value = "";
                Form.edtSelectAtype.Value = "";
                SetPeriod( Service.GetPeriod() );
            }
            Form.deVoucherType.Value = isCreateVoucher ? firstVoucherType : -1;
            Form.period.IsEnabled = !isCreateVoucher;
            Form.vchcode.IsEnabled = !isCreateVoucher;
            Form.deVoucherType.IsEnabled = isCreateVoucher;
            Form.otheratypeid.IsVisible = !isCreateVoucher;
            Form.edtSelectAtype.IsVisible = isCreateVoucher;
        }

        internal void chkCreateVoucherClick( object sender , EventArgs e )
        {
            SetVoucherUI( Form.chkCreateVoucher.IsChecked );
        }

        /// <summary>
        /// Only an Enter key while system setting 153 is on, in a non-empty XWSelectorEdit, opens
        /// the summary list. The list is filtered by the typed text, with BaseMode "JTC".
        /// </summary>
        internal void DoSummaryKeyDown( object sender , KeyEventArgs e )
        {
            if ( e.Key == Key.Enter && GlobalStaticParams.CheckSysCon( 153 ) )
            {
                if ( !( sender is Galbenia.Windows.Controls.XWSelectorEdit ) )
                    return;
                if ( string.IsNullOrEmpty( ( sender as Galbenia.Windows.Controls.XWSelectorEdit ).Text ) )
                    return;
                CommonClient.Selector.SummaryListAction summarySelector = new CommonClient.Selector.SummaryListAction();
                IHashObject ihshParam = new HashObject();
                ihshParam[ "isFilter" ] = true;
                ihshParam[ "isEnter" ] = true;
                ihshParam[ "BaseMode" ] = "JTC";
                ihshParam[ "filterStr" ] = ( sender as Galbenia.Windows.Controls.XWSelectorEdit ).Text;
                summarySelector.PageParams = ihshParam;
                summarySelector.Form.ShowModal();
                summarySelector.Form.Ok += ( se , ee ) =>
                {
                    HiddenField retRecords = ( HiddenField )summarySelector.Form.FindControl( "retRecords" );
                    // The first returned record's FullName replaces the typed text. Focus moves on
                    // after both Ok and Cancel.
                    if ( null != retRecords )
                    {
                        ( sender as Galbenia.Windows.Controls.XWSelectorEdit ).Text = ( retRecords.Value as List<BaseInfo> )[ 0 ].FullName;
                        ( sender as Galbenia.Windows.Controls.XWSelectorEdit ).Text = ( retRecords.Value as List<BaseInfo> )[ 0 ].FullName;
                    }
                    ( sender as Galbenia.Windows.Controls.XWSelectorEdit ).FocusNext();
                };
                summarySelector.Form.Cancel += ( se , ee ) => { ( sender as Galbenia.Windows.Controls.XWSelectorEdit ).FocusNext(); };
            }
        }

        /// <summary>
        /// Closing is always cancelled first. It is allowed straight away only when nothing
        /// changed.
        /// </summary>
        internal void DoFormClosing( object sender , CancelEventArgs e )
        {
            e.Cancel = true;
            if ( IsDataChanged() )
            {
                MessageBox.Ask( "数据已改变，是否保存？" , new string[] { "  是  " , "  否  " , "  取消  " } ,
                    ( int result ) =>
                    {
                        // 0 (Yes) saves with cbkChecked off, so DoAdd closes the form after a
                        // successful add. 1 (No) closes without saving. 2 (Cancel) keeps the form
                        // open.
                        if ( result == 0 || result == 1 )
                        {
							if ( result == 0 )
							{
								cbkChecked = false;
								ConfirmAdd();	
							}
							else
								Form.Close(true);
                        }
                    } );
            }
            else
                e.Cancel = false; //没有改变时直接退出
        }
    }
}
