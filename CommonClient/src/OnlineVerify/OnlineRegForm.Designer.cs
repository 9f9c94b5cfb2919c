#pragma warning disable 1591
namespace CommonClient.OnlineVerify
{
	#region Using Directives

	

	#endregion
	public partial class OnlineRegForm
	{
		internal Galbenia.Windows.Controls.VPanel pnlDogInfo;
		internal Galbenia.Windows.Controls.TextEdit edtDogNo;
		internal Galbenia.Windows.Controls.TextEdit edtVerificaCode;
		internal Galbenia.Windows.Controls.VPanel pnlInfo;
		internal Galbenia.Windows.Controls.TextEdit edtAgentCode;
		internal Galbenia.Windows.Controls.TextEdit edtAgentSalesMan;
		internal Galbenia.Windows.Controls.TextEdit edtCompany;
		internal Galbenia.Windows.Controls.DropDownEdit ddIndustry;
		internal Galbenia.Windows.Controls.DropDownEdit edtProvince;
		internal Galbenia.Windows.Controls.DropDownEdit edtCity;
		internal Galbenia.Windows.Controls.TextEdit edtAddress;
		internal Galbenia.Windows.Controls.TextEdit edtPostCode;
		internal Galbenia.Windows.Controls.TextEdit edtContact;
		internal Galbenia.Windows.Controls.TextEdit edtEMail;
		internal Galbenia.Windows.Controls.NumberEdit edtCellPhone;
		internal Galbenia.Windows.Controls.TextEdit edtTelephone;
		internal Galbenia.Windows.Controls.TextEdit edtTelephone2;
		internal Galbenia.Windows.Controls.TextEdit edtTelephone3;
		internal Galbenia.Windows.Controls.TextEdit edtHomeTel;
		internal Galbenia.Windows.Controls.RadioButton rbCustResource0;
		internal Galbenia.Windows.Controls.RadioButton rbCustResource1;
		internal Galbenia.Windows.Controls.RadioButton rbCustResource2;
		internal Galbenia.Windows.Controls.RadioButton rbCustResource3;
		internal Galbenia.Windows.Controls.RadioButton rbCustResource4;
		internal Galbenia.Windows.Controls.RadioButton rbCustResource5;
		internal Galbenia.Windows.Controls.RadioButton rbWebSite0;
		internal Galbenia.Windows.Controls.RadioButton rbWebSite1;
		internal Galbenia.Windows.Controls.RadioButton rbComputerCount0;
		internal Galbenia.Windows.Controls.RadioButton rbComputerCount1;
		internal Galbenia.Windows.Controls.RadioButton rbComputerCount2;
		internal Galbenia.Windows.Controls.RadioButton rbComputerCount3;
		internal Galbenia.Windows.Controls.RadioButton rbComputerCount4;
		internal Galbenia.Windows.Controls.RadioButton rbLinkManPosition0;
		internal Galbenia.Windows.Controls.RadioButton rbLinkManPosition1;
		internal Galbenia.Windows.Controls.RadioButton rbLinkManPosition2;
		internal Galbenia.Windows.Controls.RadioButton rbLinkManPosition3;
		internal Galbenia.Windows.Controls.RadioButton rbLinkManPosition4;
		internal Galbenia.Windows.Controls.RadioButton rbAffiliates0;
		internal Galbenia.Windows.Controls.RadioButton rbAffiliates1;
		internal Galbenia.Windows.Controls.Label lblMessage;
		internal Galbenia.Windows.Controls.Button btnReloadRegInfo;
		internal Galbenia.Windows.Controls.Button btnBindingDog;
		internal Galbenia.Windows.Controls.Button btnApply;
		internal Galbenia.Windows.Controls.Button btnReApply;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			pnlDogInfo = GetControl<Galbenia.Windows.Controls.VPanel>("pnlDogInfo");
			edtDogNo = GetControl<Galbenia.Windows.Controls.TextEdit>("edtDogNo");
			edtVerificaCode = GetControl<Galbenia.Windows.Controls.TextEdit>("edtVerificaCode");
			pnlInfo = GetControl<Galbenia.Windows.Controls.VPanel>("pnlInfo");
			edtAgentCode = GetControl<Galbenia.Windows.Controls.TextEdit>("edtAgentCode");
			edtAgentSalesMan = GetControl<Galbenia.Windows.Controls.TextEdit>("edtAgentSalesMan");
			edtCompany = GetControl<Galbenia.Windows.Controls.TextEdit>("edtCompany");
			ddIndustry = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddIndustry");
			edtProvince = GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtProvince");
			edtCity = GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtCity");
			edtAddress = GetControl<Galbenia.Windows.Controls.TextEdit>("edtAddress");
			edtPostCode = GetControl<Galbenia.Windows.Controls.TextEdit>("edtPostCode");
			edtContact = GetControl<Galbenia.Windows.Controls.TextEdit>("edtContact");
			edtEMail = GetControl<Galbenia.Windows.Controls.TextEdit>("edtEMail");
			edtCellPhone = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCellPhone");
			edtTelephone = GetControl<Galbenia.Windows.Controls.TextEdit>("edtTelephone");
			edtTelephone2 = GetControl<Galbenia.Windows.Controls.TextEdit>("edtTelephone2");
			edtTelephone3 = GetControl<Galbenia.Windows.Controls.TextEdit>("edtTelephone3");
			edtHomeTel = GetControl<Galbenia.Windows.Controls.TextEdit>("edtHomeTel");
			rbCustResource0 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbCustResource0");
			rbCustResource1 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbCustResource1");
			rbCustResource2 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbCustResource2");
			rbCustResource3 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbCustResource3");
			rbCustResource4 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbCustResource4");
			rbCustResource5 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbCustResource5");
			rbWebSite0 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbWebSite0");
			rbWebSite1 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbWebSite1");
			rbComputerCount0 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbComputerCount0");
			rbComputerCount1 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbComputerCount1");
			rbComputerCount2 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbComputerCount2");
			rbComputerCount3 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbComputerCount3");
			rbComputerCount4 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbComputerCount4");
			rbLinkManPosition0 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbLinkManPosition0");
			rbLinkManPosition1 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbLinkManPosition1");
			rbLinkManPosition2 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbLinkManPosition2");
			rbLinkManPosition3 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbLinkManPosition3");
			rbLinkManPosition4 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbLinkManPosition4");
			rbAffiliates0 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbAffiliates0");
			rbAffiliates1 = GetControl<Galbenia.Windows.Controls.RadioButton>("rbAffiliates1");
			lblMessage = GetControl<Galbenia.Windows.Controls.Label>("lblMessage");
			btnReloadRegInfo = GetControl<Galbenia.Windows.Controls.Button>("btnReloadRegInfo");
			btnBindingDog = GetControl<Galbenia.Windows.Controls.Button>("btnBindingDog");
			btnApply = GetControl<Galbenia.Windows.Controls.Button>("btnApply");
			btnReApply = GetControl<Galbenia.Windows.Controls.Button>("btnReApply");
			OnlineRegAction action = (OnlineRegAction)Action;
			Loaded += new System.EventHandler(action.DoFormLoaded);
			edtDogNo.KeyPress += new System.EventHandler<Galbenia.Windows.Controls.KeyPressEventArgs>(action.DoDogNoKeyPress);
			edtProvince.Change += new System.EventHandler(action.DoAreaChange);
			btnReloadRegInfo.Click += new System.EventHandler(action.DobtnReloadRegInfoClick);
			btnBindingDog.Click += new System.EventHandler(action.DobtnBindingDogClick);
			btnApply.Click += new System.EventHandler(action.DoApplyRegisterClick);
			btnReApply.Click += new System.EventHandler(action.DoReRegisterClick);
		}
	}
}
#pragma warning restore 1591
