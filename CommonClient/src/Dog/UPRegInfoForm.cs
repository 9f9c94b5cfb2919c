namespace CommonClient.Dog
{
	/// <summary>
	/// Form for saving trade and region details; the panels are bound here but no handler is
	/// attached to them.
	/// </summary>
	public class UPRegInfoForm: Galbenia.Windows.Controls.Form
		{
			/// <summary><![CDATA[  Control named "cbbTrade"    ]]></summary>
			internal Galbenia.Windows.Controls.DropDownEdit cbbTrade;
			/// <summary><![CDATA[  Control named "cbArea"    ]]></summary>
			internal Galbenia.Windows.Controls.DropDownEdit cbArea;
			/// <summary><![CDATA[  Control named "cbCity"    ]]></summary>
			internal Galbenia.Windows.Controls.DropDownEdit cbCity;
			/// <summary><![CDATA[  Control named "hpmt"    ]]></summary>
			internal Galbenia.Windows.Controls.HPanel hpmt;
			/// <summary><![CDATA[  Control named "hpwz"    ]]></summary>
			internal Galbenia.Windows.Controls.HPanel hpwz;
			/// <summary><![CDATA[  Control named "hpsl"    ]]></summary>
			internal Galbenia.Windows.Controls.HPanel hpsl;
			/// <summary><![CDATA[  Control named "hpzw"    ]]></summary>
			internal Galbenia.Windows.Controls.HPanel hpzw;
			/// <summary><![CDATA[  Control named "hpjg"    ]]></summary>
			internal Galbenia.Windows.Controls.HPanel hpjg;
		
			/// <summary>
			/// Initializes the action
			/// </summary>
		[System.Diagnostics.DebuggerNonUserCodeAttribute]
            protected override void InitializeAction() {
                this.cbbTrade = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cbbTrade");
                this.cbArea = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cbArea");
                this.cbCity = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cbCity");
                this.hpmt = this.GetControl<Galbenia.Windows.Controls.HPanel>("hpmt");
                this.hpwz = this.GetControl<Galbenia.Windows.Controls.HPanel>("hpwz");
                this.hpsl = this.GetControl<Galbenia.Windows.Controls.HPanel>("hpsl");
                this.hpzw = this.GetControl<Galbenia.Windows.Controls.HPanel>("hpzw");
                this.hpjg = this.GetControl<Galbenia.Windows.Controls.HPanel>("hpjg");
                // The save button has no field; it is used only to attach the save handler.
                Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
                // The cast requires the form's Action to be an UPRegInfoAction.
                CommonClient.Dog.UPRegInfoAction action = ((CommonClient.Dog.UPRegInfoAction)(this.Action));
                this.Loaded += new System.EventHandler(action.DoFormLoaded);
                // Only the area dropdown reports changes, so the city list depends on the area
                // handler.
                this.cbArea.Change += new System.EventHandler(action.DoAreaChange);
                __button1.Click += new System.EventHandler(action.DoSaveReginfoClick);
            }
	}
	
}
