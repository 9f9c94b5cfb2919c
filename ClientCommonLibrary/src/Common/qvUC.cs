/*
 * Plain data holders that describe query-condition parameters and their drop-down entries. Apart
 * from DropDataList's constructor they carry no behaviour, only public fields with defaults.
 * QueryParams and ConditionSet each hold a caption, basic type, selection options, drop-down list
 * and label query type. Condition groups a list of ConditionSet entries under a page caption.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;

using Carpa.Collections;
using Galbenia.Windows.Controls;


namespace ClientCommonLibrary.Common
{
	public class QueryParams
	{
		public int Id = 0;
		public string Name = "";
		
		public string ParamCaption = "";
		public string CustomCaption = "";
		public BasicType   basicType   = BasicType.No;
		public bool        IsDateInterval = false;
		public string      DefaultValue   = "";
		public int         Digit          = 0;
        public string      MinValue       = "";
        public string      MaxValue       = "";
		public int         MaxLength      = 0;
		public string      Vchtype        = "";
		public int labelAlignLength = 4;
        public bool CanModifyLabel  = false;
        public bool Required  = false;
        public bool Fixed     = false;
        public bool NotApplicable = false;
        public bool SysDefaultShow = false;
        /// <summary>
        /// dropListData starts as an empty list, while paramName and selectOptions are left unset
        /// until assigned.
        /// </summary>
        public List<DropDataList> dropListData = new List<DropDataList>();
        public ParamsName       paramName;
        public List<BaseSelectOption>           selectOptions;
		public LabelQueryType   LabelQueryType = LabelQueryType.Standard;	
		public int Tag = 0;
	}
	
	public class Condition
	{
		/// <summary>
		/// canSaveDate defaults to true, and the default page caption is Chinese for "query
		/// conditions".
		/// </summary>
		public bool canSaveDate = true;
		public List<ConditionSet> conditionSetType = new List<ConditionSet>();
		public string pageCaption = "查询条件";
	}

    public class DropDataList
    {
        /// <summary>
        /// One drop-down entry, pairing a stored value with its display text.
        /// </summary>
        public string value = "";
        public string text = "";
        public DropDataList(string value, string text)
        {
            this.value = value;
            this.text = text;
        }
    }

    public class ConditionSet
    {
        public ParamsName       paramName;
        public List<BaseSelectOption>  selectOptions;
        public string           typeid = "00000";
        public string           text = "";
        public bool             isChecked = false;
        public bool             readOnly = false;
        public bool             enabled = true;
        public bool             isVisible = true;
        public bool             required = false;
        public bool             allowEmpty = false;
        public string           caption = "";
        /// <summary>
        /// Numeric inputs default to the range -100,000,000 to 100,000,000, with digit 4 and
        /// totaldigit 14.
        /// </summary>
        public decimal          maxNumber = 100000000;
        public decimal          minNumber = -100000000;
        public int              digit = 4;
        public int              totaldigit = 14;
        public int              rec = 0;
        public int              labelAlignLength = 0;
        public BasicType        baseType = BasicType.No;
        public List<DropDataList>      dropListData = new List<DropDataList>();

        public DefaultDateType  dateType = DefaultDateType.LogOnDate;
        public LabelQueryType   queryType = LabelQueryType.Standard;
        /// <summary>
        /// selPageParams starts as a new HashObject rather than null.
        /// </summary>
        public IHashObject      selPageParams = new HashObject();
        public string           minDate = "";
        public string           maxDate = "";
        public bool             isTrimmingText = false;
        public string vchType = "";
        public bool useSaveDate = false;
    }
}
