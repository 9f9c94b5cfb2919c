using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;




namespace ClientCommonLibrary.Bills.Common
{
	//存储过程变参
	public class TBillProcessParam:HashStructure
	{
		/// <summary>
		/// Parameters for the bill stored procedures named in each field's comment. Every field has
		/// a non-null default: strings start empty, numbers at 0 and bools false.
		/// </summary>
		public int VchCode = 0; //单据号 (sp_BillProcess)
		public int VchType = 0; //单据类型 (sp_BillProcess)
		public int Draft = 0; //存储状态 (sp_BillProcess)
		public int Appoint = 0; //指定生成：0为非指定生成，1为指定生成，2为ERP生成，多次生成的时候用；以前判断指定生成和非指定生成的方法在多次生成的时候会有问题(sp_BillProcess)

		public int CancelType = 0; //对账操作类型 (0结算/-1反结算）(sp_BillProcess)(SP_BillAutoGatheringCancel)
		public int ArSettleType = 0; //往来单位结算类型 0单位不结算1单位分户2单位汇总结算(sp_BillProcess)(SP_BillAutoGatheringCancel)
		public int ApSettleType = 0; //往来单位结算类型 0单位不结算1单位分户2单位汇总结算(sp_BillProcess)(SP_BillAutoGatheringCancel)
		public int IsClient = 0; // (sp_BillProcess)

		public int TimeStamp = 0; //(sp_BillAutoGatheringCancel)
		public int Period = 0; //(sp_BillAutoGatheringCancel)
		public double TotalZero = 0; //(sp_BillAutoGatheringCancel)

		//bool 参数

		public bool RefreshBillNumber = false; //重新新号 (sp_BillProcess)
		public bool ReSettle = false; //是否强制本应分摊至红字单据的数量，在补单时被修改(PRO_BillAutoGathering)

		//String 参数

		public string OperateMode = ""; // 保存方式 "B"草稿"S" 保存"D"审恁"C"作废恢复)(sp_BillProcess)
		public string Date = ""; //单据日期(sp_BillProcess)
		public string Number = ""; //单据新编号(sp_BillProcess)
		public string AuditOpinion = ""; // 业务员审核意见(sp_BillProcess)

		public string TitleXml = ""; //单头XML(sp_BillProcess)
		public string DetailXml = ""; //单身XML(sp_BillProcess)
		public string JsXml = ""; //结算XML(sp_BillProcess)

		public string ArCancelXml = ""; //针对销售(PRO_BillAutoGathering)(invchtype=1231,收款退货单)(vchcode,vchtype,balanceedtotal,settletotal,balancetotal) XML
		public string ApCancelXml = ""; //针对采购(PRO_BillAutoGathering)(invchtype=1131,开票退货单)(vchcode,vchtype,balanceedtotal,settletotal,balancetotal) XML

		public string FeeAllotXml = ""; //针对费用入账((vchcode,vchtype,feetypeid,costtotal))XML
		public string ExpenseAllotXml = ""; //费用成本分摊 

		public string ToQtyXml = ""; //XML (sp_BillAutoOutByQty)
		public string ToQtyXml2 = ""; //XML (sp_BillAutoOutByQty)

		public string OutQtyXml = ""; //扣减转单已退数XML  无用，通过ToQtyXml获取(sp_BillAutoOutByQty)

		public string CorrespondXml = ""; //存货对应XML

		public string StocksXml = "";//账存数量更新XML

		public string CommissionXml  = "";//佣金计提XML

		public string ProduceStockXml = "";//生成库存XML
		public string ConsignStockXml = "";//外部订单生成库存XML

		public string SerialNoDetailXml = "";//序列号XML

		public bool CheckBill = false;//审查时不做些操作

		/// <summary>
		/// 批量保存（不更新）之后打印单据：由 OnPrintReport 引发（事件不是公有字段，不随参数传给服务器）
		/// </summary>
		public event System.EventHandler PrintReport;

		public void OnPrintReport()
		{
			if (PrintReport != null) PrintReport(this, System.EventArgs.Empty);
		}

		public TBillProcessParam()
		{
		}
	}

	//开新单/旧单参数
	public class TBillLoadParams:HashStructure
	{
		/// <summary>
		/// Draft is a bool here but an int state in TBillProcessParam and BillData. Convert it when
		/// passing values between them.
		/// </summary>
		public int VchCode = 0;//单号
		public int VchType = 0;//单据类型
		public bool Draft = false;//未保存单
		public int ArSettleType = 0;//往来单位结算类型，0单位不结算 1单位分户， 2单位合并
		public int ApSettleType = 0;//往来单位结算类型，0单位不结算 1单位分户， 2单位合并
		public int BillType = 0;//加载的类型 0为单据加载 1为期初加载

		public TBillLoadParams()
		{
		}
	}

	//余额表参数
	public class TBillBalanceParams:HashStructure
	{
		public int VchCode = 0; //单据号
		public int VchType = 0; //单据类型
		public int CancelType = 0; //结算状态 0结算/-1反结算 *****
		public int ArSettleType = 0; //往来单位结算类型，0单位不结算 1单位分户， 2单位合并
		public int ApSettleType = 0; //往来单位结算类型，0单位不结算 1单位分户， 2单位合并




		public string BtypeId = ""; //单位类型 0 销售客户 1 采购供应商
		public string PtypeId = ""; //商品类型

		public string BeginDate = ""; //开始日期
		public string EndDate = ""; //结束日期

		public string MtypeId = "";//业务员

		public TBillBalanceParams()
		{
		}
	}

	//单位库位存货仓位
	public class TBillPositionInfo
	{
		public string PtypeId = ""; //商品ID
		public string KtypeId = ""; //库位ID
		public string BlockNo = ""; //批次
		public string ProDate = ""; //到期日

		public string UserDefined01 = ""; //仓位 ****
		public string UserDefined02 = "";
		public string UserDefined03 = "";
		public string UserDefined04 = "";

		public TBillPositionInfo()
		{
		}
	}

	//单据是否管理的商品仓位
	public class TBillManagePositionInfo
	{
		public bool ManagePosition1 = false;
		public bool ManagePosition2 = false;

		public TBillManagePositionInfo()
		{
		}
	}

	//配置变参
	public class TBillProcessRet
	{
		/// <summary>
		/// Starts at -1001, which the field comment gives as "no configuration", so a result that
		/// is never filled in reports that code.
		/// </summary>
		public int retCode = - 1001; //该单据无配置
		public string errMsg = "";

		public TBillProcessRet()
		{
		}
	}

	//商品信息（库存、批次CoLDB_4_BlockNo、商品ID、库位ID）常用于传参
	public class TBillBlockNoInfo
	{
		public string PtypeId = "";//商品ID
		public string KtypeId = "";//库位ID
		public string BtypeId = "";//往来单位ID
		public string WtypeId = "";//经手人ID
		public string Position = "";//存货仓位
		public string UserDefined01 = "";//自定义项,"批次"常常存储在此处
		public string UserDefined02 = "";//自定义项
		public string UserDefined03 = "";//自定义项
		public string UserDefined04 = "";//自定义项

		public TBillBlockNoInfo()
		{
		}
	}

	//红冲单、老冲单
	public class TBillRedInfo
	{
		public bool RedWord = false;
		public bool RedOld = false;

		public TBillRedInfo()
		{
		}
	}

	//订货超订、用户超订
	public class TBillOverInfo
	{
		public bool OrderOver = false;
		public bool UserOver = false;
		public TBillOverInfo() { }
	}

	//弹出框类
	public class TBillPopInfoParam:HashStructure
	{
		public string PtypeId = "";//商品ID
		public string KtypeId = "";//库位ID
		public string BtypeId = "";//往来单位ID
		public string WtypeId = "";//经手人ID
		public string Position = "";//存货仓位
		public string BlockNo = "";//批次
		public string ProDate = "";//有效日

		public string UserDefined01 = "";//自定义项
		public string UserDefined02 = "";
		public string UserDefined03 = "";
		public string UserDefined04 = "";

		public TBillPopInfoParam()
		{
		}
	}

	public class TBillMessageInfo:HashStructure
	{
		public string errmsg = "";
		//全称信息
		public string pusercode = "";
		public string pfullname = "";
		public string pstandard = "";
		public string ptype = "";
		public string kfullname = "";
		public string bfullname = "";
		public string psfullname = ""; //配送部门全称
		public string wfullname = "";
		public string ct1fullname = "";
		public string ct2fullname = "";
		public string ct3fullname = "";
		public string ct4fullname = "";

		//库存信息
		public string blockno = "";
		public string prodate = "";
		public string serialno = "";
		public double stockqty = 0;//X档数量
		public double changeqty = 0;
		public double qty = 0;

		public TBillMessageInfo()
		{
		}
	}

	//结算提示点转单
	public class TBillNextVchParam:HashStructure
	{
		public int Type = 0;//转单类型 0采购单 2销售单 1088反向采购请求单 1085反向销售请求单 48合并销售
		public int Vchtype = 0;//目标单据类型
		public int Vchcode = 0;//目标单据ID
		public int BillType = 0;//目标单据类型 0业务单参数 1费用单参数
		public TBillNextVchParam(){}
	}

	//序列号
	public class TBillSerialNo
	{
		public string Guid = "";
		public string SerialNo = "";
		public string Comment = "";

		public TBillSerialNo(){}
	}

	//存储过程变参2
	public class TBillSerialInfo
	{
		public int VchCode = 0; //单据号

		public int VchType = 0; //单据类型

		public int DlyOrder = 0; //单据细单行号

		public string PtypeId = ""; //商品类型

		public string KtypeId = ""; //仓库类型

		public string Custom1 = "";

		public string Custom2 = "";

		public string Custom3 = "";

		public string Custom4 = "";

		public string BlockNo = ""; //批次

		public string ProDate = ""; //生成日期

		public string Position = ""; //库位

		public string SN = ""; //序列号

		public int InOut = 0; //是否出库 （入库为0，出库为1)

		public int RowNo = 0; //行号

		/*未使用
		 * ---- ---- ---- ---- ----
		 * ---- UsedType     tinyint      
		 * ---- PointTrace   tinyint      
		 * ---- TrueBalance  bit          
		 * ---- Conversion   bit          
		 * ---- SerialNoDec  bit          
		 * ---- Position     nvarchar(25) 
		 */
		public int UsedType = 1; //作用类型，1常规作用、2成本检查、3成本反审（置为不做操作类型）
		public string Comment = "";

		/*临时变量（数据库未用）
		 * ---- ---- ---- ---- ----
		 * CoLD_14_SourceVchType smallint    
		 * CoLD_15_SourceVchCode int         
		 * CoLD_16_SourceDlyorder int        
		 */
		public int SourceVchCode = 0; //来源单据号
		public int SourceVchType = 0; //来源单据类型
		public int SourceDlyOrder = 0; //来源行号

		public TBillSerialInfo(){}
	}

	//商品此时价格
	public class TBillPtypePriceParam:HashStructure
	{
		public int VchType = 0; //单据类型
		public string ProcName = ""; //存储过程
		public string BillDate = ""; //单据日期
		public string BtypeId = ""; //往来单位ID
		public string KtypeId = ""; //库位ID
		public string PtypeId = ""; //商品ID
		public string Custom1 = "";
		public string Custom2 = "";
		public string Custom3 = "";
		public string Custom4 = "";
		public string BlockNo = ""; //批次
		public string ProDate = ""; //有效日
		public int BillUnit = 1;   //单位

		public double Discount = 0; //折扣
		public double TaxRate = 0; //税率
		public double Qty = 0; //数量

		public TBillPtypePriceParam(){}
	}

	public class TBillPtypePriceInfo:HashStructure
	{
		/// <summary>
		/// Defaults to 1 as the neutral discount rate, while TBillPtypePriceParam.Discount defaults
		/// to 0. Code copying between the two cannot rely on a shared default.
		/// </summary>
		public double Discount = 1; //折扣
		public double TaxRate = 0; //税率
		public double Price = 0; //采购价、销售价成本价 などなど
		public bool IsFromQtyOrBtype = false;//商品价格来源于价格体系还是期初单位商品挂接
		public bool IsTaxPrice = false;
		public TBillPtypePriceInfo(){}
	}

	//自定义项
	public class TBillFreeDomParam:HashStructure
	{
		public int VchType = 0; //单据类型
		public string ProcNames = ""; //存储过程，多个存储过程,号隔开
		public string BillDate = ""; //单据日期
		public string BtypeId = ""; //往来单位ID
		public string KtypeId = ""; //库位ID
		public string PtypeId = ""; //商品ID
		public string Custom1 = "";
		public string Custom2 = "";
		public string Custom3 = "";
		public string Custom4 = "";
		public string BlockNo = ""; //批次
		public string ProDate = ""; //有效日
		public int BillUnit = 1;   //单位

		/*--- ---- ---- ---- ----
		 * @FreeDom01      nvarchar(50)     
		 * @FreeDom02      nvarchar(50)     
		 * @FreeDom03      nvarchar(50)     
		 * @FreeDom04      nvarchar(50)     
		 * @FreeDom05      nvarchar(50)     
		 * @FreeDom06      nvarchar(50)     
		 * @FreeDom07      nvarchar(50)     
		 * @FreeDom08      nvarchar(50)     
		 * @FreeDom09      nvarchar(50)     
		 * @FreeDom10      nvarchar(50)     
		 * @FreeDom11      nvarchar(50)     
		 * @FreeDom12      nvarchar(50)     
		 * @FreeDom13      nvarchar(50)     
		 * @FreeDom14      float            
		 * @FreeDom15      float            
		 * @FreeDom16      float
		 */
		public string FreeDom01 = "";
		public string FreeDom02 = "";
		public string FreeDom03 = "";
		public string FreeDom04 = "";
		public string FreeDom05 = "";
		public string FreeDom06 = "";
		public string FreeDom07 = "";
		public string FreeDom08 = "";
		public string FreeDom09 = "";
		public string FreeDom10 = "";
		public string FreeDom11 = "";
		public string FreeDom12 = "";
		public string FreeDom13 = "";
		public double FreeDom14 = 0;
		public double FreeDom15 = 0;
		public double FreeDom16 = 0;

		public TBillFreeDomParam(){}
	}

	public class TBillFreeDomInfo:HashStructure
	{
		public string FreeDom01 = "";
		public string FreeDom02 = "";
		public string FreeDom03 = "";
		public string FreeDom04 = "";
		public string FreeDom05 = "";
		public string FreeDom06 = "";
		public string FreeDom07 = "";
		public string FreeDom08 = "";
		public string FreeDom09 = "";
		public string FreeDom10 = "";
		public string FreeDom11 = "";
		public string FreeDom12 = "";
		public string FreeDom13 = "";
		public double FreeDom14 = 0;
		public double FreeDom15 = 0;
		public double FreeDom16 = 0;

		public TBillFreeDomInfo(){}
	}

	public class TBillSerialNumber
	{
		public string Guid = "";
		public int VchType = 0; //单据类型
		public int VchCode = 0; //单据号
		public int DlyOrder = 0; //细单行号
		public string PtypeId = ""; //商品类型
		public double Qty = 0; //数量
		public string KtypeId = ""; //库位ID
		public string BillNumber = ""; //单据编号
		public string BlockNo = ""; //批次
		public string Date = ""; //过账日
		public string FZtypeId = ""; //发货库位ID
		public string SZtypeId = ""; //收货库位ID
		public string Custom3 = "";//配送部门
		public string Custom4 = "";//配送人
		public bool ManageCustom1 = false; //管理自定义项1
		public bool ManageCustom2 = false; //管理自定义项2
		public bool ManageCustom3 = false; //管理自定义项3
		public bool ManageCustom4 = false; //管理自定义项4
		public bool ManageBlockNo = false; //管理批次
		public string PStypeId = ""; //分割时源序列号
		public int SourceVchType = 0; //来源单据类型
		public int SourceVchCode = 0; //来源单据号
		public int SourceDlyOrder = 0; //来源细单行号

		public TBillSerialNumber() { }
	}

	//单据状态
	public static class BillStates
	{
		/// <summary>
		/// Maps a stored draft value to a TBillState: 0 New, 1 Draft, 2 Settled, 4 Auditing. Any
		/// other value, such as 3 or a negative number, is not in the table and throws
		/// KeyNotFoundException. The table is rebuilt on every call.
		/// </summary>
		public static TBillState GetBillState(int draft)
		{
			Dictionary<int, TBillState> dic = new Dictionary<int, TBillState>();
			dic.Add(1, TBillState.Draft);
			dic.Add(2, TBillState.Settled);
			dic.Add(4, TBillState.Auditing);
			dic.Add(0, TBillState.New);

			return dic[draft];
		}
	}

	/// <summary>
	/// 单据常数变量
	/// </summary>
	public class TBills
	{
		/// <summary>
		/// Per-bill settings held while a bill is open: state flags, identifiers, procedure names
		/// and the title, field and column layouts. Every member has a default, and the layout
		/// dictionaries are already filled when the constructor returns.
		/// </summary>
		public bool iniOver = false; //单据加载是否完成
		public bool isEndState = false; //单据是否结束状态
		public bool billUserAuditing = false; //单据是否二次审核
		public bool showQtySummary = false; //单据列表是否显示数量汇总
		public bool autoNumber = false; //单据自动生成编号
		public bool modifyJxcPrice = false;//进销存成本单价能修改
		public bool showPopTip = false;//单据是否弹窗提示 保存 审核 结算
		public bool PType = false; //单据是否存货类单据
		public bool IsNew = false; //新单
		public bool isViewAble = false; //单据只能查看
		public string auditor = ""; //审核人
		public string auditortm = ""; //审核时间
		public string ct1FullName = ""; //自定义项1名称
		public string ct2FullName = ""; //自定义项2名称
		public IHashObject HBillMain = new HashObject(); //单据主表数据
		public IHashObject HBillTitle = new HashObject(); //单头数据
		public object VchDataBaseItem = null; //单据数据项

		/// <summary>
		/// The seven layout dictionaries are filled in the constructor. Assigning through a
		/// property setter swaps in the caller's dictionary as is, and lookups then find only the
		/// keys that dictionary holds.
		/// </summary>
		private Dictionary<TBillTitleProperty, BillTitle> billTitles = new Dictionary<TBillTitleProperty, BillTitle>(); //单头控件设置
		private Dictionary<TBillColumnNumField, BillColumn> billMainFields = new Dictionary<TBillColumnNumField, BillColumn>(); //单身字段设置					- 主单位
		private Dictionary<TBillColumnNumField, BillColumn> billOtherFields = new Dictionary<TBillColumnNumField, BillColumn>(); //单身字段设置 				- 辅单位
		private Dictionary<TBillColumnNumField, BillColumn> billProcessFields = new Dictionary<TBillColumnNumField, BillColumn>(); //单身字段设置				- 工序
		private Dictionary<int, BillColumn> billMainColumns = new Dictionary<int, BillColumn>(); //单身列设置										- 主单位
		private Dictionary<int, BillColumn> billOtherColumns = new Dictionary<int, BillColumn>(); //单身列设置 										- 辅单位
		private Dictionary<int, BillColumn> billProcessColumns = new Dictionary<int, BillColumn>(); //单身列设置										- 工序

		public int vchtype = 0; //单据类型
		public int realvchtype = 0;//真实单据类型 比如部分这里是1225的单据符合分割合并等条件就成了1227
		public int billType = 0; //业务单据 or 费用单据 0业务单据 3费用单据
		public int vchcode = 0; //单据ID
		public int defaultRowCount = 1; //新单时默认空白行数
		public int functionNo = 0;
		public string BillPtypePriceProcName = "";
		public string BillCheckPtypeHasQtyPriceProcName = "";
		public string BillFreeDomProcNames = "";
		public string inputno = ""; //单据录入人
		public string iniDate = ""; //单元初始化日期默认值
		public int arSettleType = 0; //往来单位结算类型 0单位不结算1单位分户2单位合并
		public int apSettleType = 0; //往来单位结算类型 0单位不结算1单位分户2单位合并
		public int inventoryAccounting = 0; //存货核算方式 0移动平均核算1先进先出核算2后进先出核算
		public TBillBatch batchType = TBillBatch.Standard; //单据批次控制:一般 or 超市 or 酒楼
		public TBillOpenType openType = TBillOpenType.New; //打开单据：新单 or 旧单
		public string defaultatypeId = ""; //默认制单人ID
		public string defaultafullName = ""; //默认制单人
		/// <summary>
		/// Taken once, when the TBills is created, from local time in yyyy-MM-dd form. It does not
		/// move if the object outlives midnight.
		/// </summary>
		public string defaultLogOnDate = System.DateTime.Now.ToString("yyyy-MM-dd");//暂定系统时间

		//合计项目启用
		public bool IsTotalUpFreeDom01 = false;
		public bool IsTotalUpFreeDom02 = false;
		public bool IsTotalUpFreeDom03 = false;
		public bool IsTotalUpFreeDom04 = false;
		public bool IsTotalUpFreeDom05 = false;
		public bool IsTotalUpFreeDom06 = false;
		public bool IsTotalUpFreeDom07 = false;
		public bool IsTotalUpFreeDom08 = false;
		public bool IsTotalUpFreeDom09 = false;
		public bool IsTotalUpFreeDom10 = false;
		public bool IsTotalUpFreeDom14 = false;
		public bool IsTotalUpFreeDom15 = false;
		public bool IsTotalUpFreeDom16 = false;

		public Dictionary<TBillTitleProperty, BillTitle> BillTitles
		{
			get
			{
				return billTitles;
			}

			set
			{
				billTitles = value;
			}
		}

		public Dictionary<TBillColumnNumField, BillColumn> BillMainFields
		{
			get
			{
				return billMainFields;
			}

			set
			{
				billMainFields = value;
			}
		}

		public Dictionary<TBillColumnNumField, BillColumn> BillOtherFields
		{
			get
			{
				return billOtherFields;
			}

			set
			{
				billOtherFields = value;
			}
		}

		public Dictionary<TBillColumnNumField, BillColumn> BillProcessFields
		{
			get
			{
				return billProcessFields;
			}

			set
			{
				billProcessFields = value;
			}
		}

		public Dictionary<int, BillColumn> BillMainColumns
		{
			get
			{
				return billMainColumns;
			}

			set
			{
				billMainColumns = value;
			}
		}

		public Dictionary<int, BillColumn> BillOtherColumns
		{
			get
			{
				return billOtherColumns;
			}

			set
			{
				billOtherColumns = value;
			}
		}

		public Dictionary<int, BillColumn> BillProcessColumns
		{
			get
			{
				return billProcessColumns;
			}
			set
			{
				billProcessColumns = value;
			}
		}

		/// <summary>
		/// Pre-fills every dictionary, so indexer lookups for keys in range and for every named
		/// title and field never miss: 63 title entries, 140 in each field dictionary and 240 in
		/// each column dictionary, plus the named members past those ranges.
		/// </summary>
		public TBills()
		{
			// Keys 0 to 62 are cast to TBillTitleProperty whether or not the enum names them.
			for (int i = 0; i < 63; i++)
			{
				billTitles.Add((TBillTitleProperty)i, new BillTitle());
			}
			// Keys 0 to 139 are cast to TBillColumnNumField. The same key in the main, auxiliary
			// and process dictionaries maps to three separate BillColumn objects, so changing one
			// never touches the other two.
			for (int i = 0; i < 140; i++)
			{
				billMainFields.Add((TBillColumnNumField)i, new BillColumn());
				billOtherFields.Add((TBillColumnNumField)i, new BillColumn());
				billProcessFields.Add((TBillColumnNumField)i, new BillColumn());
			}
			// Column dictionaries are keyed by plain int 0 to 239, a wider range than the 140
			// field keys. Each of the three again gets its own instances.
			for (int i = 0; i < 240; i++)
			{
				billMainColumns.Add(i, new BillColumn());
				billOtherColumns.Add(i, new BillColumn());
				billProcessColumns.Add(i, new BillColumn());
			}
			// The named titles and fields numbered past those ranges get their entries too, so a
			// bill that sets or reads one of them finds it.
			foreach (TBillTitleProperty title in System.Enum.GetValues(typeof(TBillTitleProperty)))
			{
				if (!billTitles.ContainsKey(title)) billTitles.Add(title, new BillTitle());
			}
			foreach (TBillColumnNumField field in System.Enum.GetValues(typeof(TBillColumnNumField)))
			{
				if (billMainFields.ContainsKey(field)) continue;
				billMainFields.Add(field, new BillColumn());
				billOtherFields.Add(field, new BillColumn());
				billProcessFields.Add(field, new BillColumn());
			}
		}
	}

	//旧单信息
	public class TBillOldBillInfo
	{
		public string obDate = "";
		public string obNumber = "";
		public string obInputName = "";
		public int obPeriod = 0;
		public int obTimeStamp = 0;

		public TBillOldBillInfo() { }
	}

	//单据源信息
	public class TBillSourceInfo
	{
		public int bsiVchtype = 0;//订货单、入库单
		public int bsiVchCode = 0;
		public string bsiNumber = "";
		public string bsiBillDate = "";

		public bool BatchBill = false;//批量生成？

		public int bsiOldVchType = 0;//是否转入旧单
		public int bsiOldVchCode = 0;
		public int bsiTimeStamp = 0;

		public bool bsiReSelectBill = false;//是否重新选单

		public string bsiWTypeID = ""; //保存了经手人
		public string bsiPTypeID = ""; //保存了商品
		public string bsiBTypeID = ""; //保存了往来单位


		public TBillSourceInfo() { }
	}

	//某费用比例/金额信息
	public class TFeeProperty
	{
		public string fpName = "";
		public string fpTypeID = "";
		public string fpCOLDBName = "";
		public double fpTotal = 0;
		public double fpScale = 0;
		public double fpAllotTotal = 0;

		public TFeeProperty() { }
	}

	/// <summary>
	/// 单头属性
	/// </summary>
	public class BillTitle
	{
		public TBillTitleProperty titleOrder;

		public int dataType = 0; //0字符串 1数字 2日期
		public int stringNo = 0;
		public string displayName = "";
		public bool visible = false;
		public bool enabled = false;
		/// <summary>
		/// A new title starts hidden, disabled and read-only with a width of 150 until the bill
		/// configuration changes it.
		/// </summary>
		public bool readOnly = true;
		public bool required = false;
		public bool btnVisible = false;
		public ControllorType controlType = ControllorType.SelectorEdit;
		public int width = 150;
		public Galbenia.Windows.Controls.Control Controls = null;
	}

	/// <summary>
	/// 商品价格信息
	/// </summary>
	public class ProductPrice : HashStructure
	{
		public string typeId = "";//商品ID
		public string userCode = "";//商品编号
		public string fullName = "";//商品名称
		public double costPrice = 0;//成本（进、销存账.最新采购价）
		public double prePrice1 = 0;//最近/缺省价
		public double prePrice2 = 0;//预设价格体系 [价格1]
		public double prePrice3 = 0;//预设价格体系 [价格2]
		public double prePrice4 = 0;//预设价格体系 [价格3]
		public double prePrice5 = 0;//预设价格体系 [价格4]
		public double prePrice6 = 0;//预设价格体系 [价格5]
		public double prePrice7 = 0;//预设价格体系 [价格6]
		public double prePrice8 = 0;//预设价格体系 [价格7]
		public double prePrice9 = 0;//预设价格体系 [价格8]
		public double recPrice = 0;//预设价格体系 [批发价]
		public double disRecPrice = 0;//预设价格体系 [折扣价]
		public double buyPrice = 0;//预设价格体系 [预设进价]
		public double salePrice = 0;//预设价格体系 [预设售价]
		public double buyDisCount = 0;//预设价格体系 [采购折扣]
		public double saleDisCount = 0;//预设价格体系 [销售折扣]
		public double newSalePrice = 0;//预设价格体系 [调价后售价]
		public double otherNewPrice = 0;//预设价格体系[其他价1]
		public double costTotal = 0;//进、销存账.最新采购价
                public int btypePrePrice = 0;//btype对应哪一个预设价格体系 
	}


	/// <summary>
	/// 明细表信息(C0_LD)
	/// </summary>
	public class BillDetail : HashStructure
	{
		public int vchcode = 0; // vchcode int,                /*单据ID*/                      (int)
		public string date = ""; // date datetime,               /*单据日期*/                   (string)
		public string atypeid = ""; // atypeid nvarchar (25),         /*业务员ID*/                   (string)
		public string ausercode = ""; // 全称 1,        //业务员编号string
		public string afullname = ""; // 全称 1,        //业务员名称string
		public string btypeid = ""; // btypeid nvarchar(25),        /*往来单位ID  p_btype上的ID*/  (string)
		public string ptypeid = ""; // ptypeid nvarchar(25),        /*商品类型ID*/                 (string)
		public string etypeid = ""; // etypeid nvarchar(25)         /*部门*/                       (string)
		public string ktypeid = ""; // ktypeid nvarchar(25),        /*库位ID*/                     (string)
		public string kusercode = ""; // 全称 1,        //库位编号string
		public string kfullname = ""; // 全称 1,        //库位名称string
		public string ktypeid2 = ""; // ktypeid2 nvarchar(25),       /*调出库位ID*/                 (string)
		public string wtypeid = ""; // wtypeid nvarchar(25),        /*经手人ID （wtype表）*/       (string)
		public string bwtypeid = ""; // bwtypeid nvarchar(25),       /*经手人ID （btype表）*/       (string)
		public string projectid = ""; // projectid nvarchar(25),      /*项目/合约|合同*/             (string)
		public string pusercode = ""; // 全称 1,        //商品编号string
		public string pfullname = ""; // 全称 1,        //商品名称string
		public string gtypeid = ""; // gtypeid nvarchar(25),        /*货位*/                       (string)
		public string ofullname = ""; // 全称 1,        //货位			string
		public int orec = 0; // orec int ,                   /*缺货量*/                     (int)
		public double qty = 0; // qty float,                   /*单据数量*/                   (float)
		public double baseqty = 0; // baseqty float,               /*进销存辅助数量*/             (float)
		public double price = 0; // price float,                 /*单价*/                       (float)
		public double total = 0; // total float,                 /*金额*/                       (float)
		/// <summary>
		/// Defaults to 1, the neutral rate, matching TBillPtypePriceInfo.Discount.
		/// </summary>
		public double discount = 1; // discount float,              /*折率*/                       (float)
		public double discountprice = 0; // discountprice float,         /*折扣单价*/                   (float)
		public double discounttotal = 0; // discounttotal float,         /*折扣金额*/                   (float)
		public double tax = 0; // tax float,                   /*税率*/                       (float)
		public double taxprice = 0; // taxprice float,              /*含税单价*/                   (float)
		public double taxtotal = 0; // taxtotal float,              /*税额*/                       (float)
		public double tax_total = 0; // tax_total float,             /*价税合计*/                   (float)
		public double costprice = 0; // costprice float,             /*成本价*/                     (float)
		public double costtotal = 0; // costtotal float,             /*成本额*/                     (float)
		public double fzqty = 0; // fzqty float,                 /*发货数量*/                   (float)
		public double fzqty2 = 0; // fzqty2 float,                /*对应发货数量*/               (float)
		public double qtyother = 0; // qtyother float,              /*未结算对单数量*/             (float)
		public double toqty = 0; // toqty float,                 /*转单数*/                     (float)
		public string comment = ""; // comment nvarchar(50),        /*明细备注*/                   (string)
		public string mode = "I"; // mode nvarchar (1),           /*明细状态*/                   (string)
		/// <summary>
		/// Overwritten by BillData.SetDetailData: 1 for rows read from "details", 2 for rows read
		/// from "details2".
		/// </summary>
		public int usedtype = 0; // usedtype  tinyint,           /*用途类型*/                   (int)
		public int dlyorder = 0; // dlyorder  smallint,          /*行号*/                       (int)
		public int compared = 0; // compared int,                /*比较标记-保存时判断增减*/    (int)
		public int sourcevchcode = 0; // sourcevchcode int,           /*来源单据号*/                 (int)
		public int sourcevchtype = 0; // sourcevchtype smallint,      /*来源单据类型*/               (int)
		public int sourcedlyorder = 0; // sourcedlyorder smallint,     /*来源行号*/                   (int)
		public int groupId = 0; // groupid int,                 /*明细分组*/                   (int)
		public string requiredate = ""; // requiredate datetime,        /*要货日期*/                   (string)
		public string ftypeid = ""; // 存储过程资料过来  C0_LD_0_FTypeId   nvarchar(50)=NULL,         /*辅助属性ID *///string 
		public string ct1fullname = ""; //CoLD_1_CType1FullName nvarchar(50)=NULL
		public string stypeid = ""; // 存储过程资料过来  C0_LD_2_STypeId   nvarchar(50)=NULL,         /*辅助属性ID */string 
		public string ct2fullname = ""; //CoLD_1_CType2FullName nvarchar(50)=NULL
		public string c3typeid = ""; // 存储过程资料过来  C0_LD_4_C3TypeId   nvarchar(50)=NULL,         /*辅助属性ID */string 
		public string ct3fullname = ""; //C0_LD_5_CType3FullName nvarchar(50)=NULL
		public string c4typeid = ""; // 存储过程资料过来  C0_LD_6_C4TypeId   nvarchar(50)=NULL,         /*辅助属性ID */string 
		public string ct4fullname = ""; //C0_LD_7_CType4FullName nvarchar(50)=NULL
		public string freedom01 = ""; // freedom01 nvarchar(50),      /*自定义列1*/                  (string)
		public string freedom02 = ""; // freedom02 nvarchar(50),      /*自定义列2*/                  (string)
		public string freedom03 = ""; // freedom03 nvarchar(50),      /*自定义列3*/                  (string)
		public string freedom04 = ""; // freedom04 nvarchar(50),      /*自定义列4*/                  (string)
		public string freedom05 = ""; // freedom05 nvarchar(50),      /*自定义列5*/                  (string)
		public string freedom06 = ""; // freedom06 nvarchar(50),      /*自定义列6*/                  (string)
		public string freedom07 = ""; // freedom07 nvarchar(50),      /*自定义列7*/                  (string)
		public string freedom08 = ""; // freedom08 nvarchar(50),      /*自定义列8*/                  (string)
		public string freedom09 = ""; // freedom09 nvarchar(50),      /*自定义列9*/                  (string)
		public string freedom10 = ""; // freedom10 nvarchar(50),      /*自定义列10*/                 (string)
		public string freedom11 = ""; // freedom11 nvarchar(50),      /*自定义列11*/                 (string)
		public string freedom12 = ""; // freedom12 nvarchar(50),      /*自定义列12*/                 (string)
		public string freedom13 = ""; // freedom13 nvarchar(50),      /*自定义列13*/                 (string)
		public double freedom14 = 0; // freedom14 float,             /*自定义列14*/                 (float)
		public double freedom15 = 0; // freedom15 float,             /*自定义列15*/                 (float)
		public double freedom16 = 0; // freedom16 float,             /*自定义列16*/                 (float)
		public int freedomdatedif = 0; // freedomdatedif smallint,     /*自由保质期*/                 (int)
		public string blockno = ""; // blockno nvarchar(50),        /*批次*/                       (string)
		public string prodate = ""; // prodate datetime,            /*有效日*/                     (string)
		public string producedate = ""; // producedate datetime,        /*生成日期*/                   (string)
		public int goodsno = 0; // goodsno tinyint,             /*单品号*/                     (int)
		public int unit = 1; // unit int,                    /*单位*/                       (int)
		public string custom1 = ""; // custom1 nvarchar(25),        /*自定义项1（str）*/           (string)                                            
		public string custom2 = ""; // custom2 nvarchar(25),        /*自定义项2（str）*/           (string)
		public string custom3 = ""; // custom3 nvarchar(50),        /*自定义项3（str）*/           (string)                                  //删除波次号类型
		public string custom4 = ""; // custom4 nvarchar(50),        /*自定义项4（str）*/           (string)
		public string custom5 = ""; // custom5 nvarchar(50),        /*自定义项5（str）*/           (string)
		public int svchcode = 0; // svchcode int,                /*关联单单据*/                 (int)
		public int svchtype = 0; // svchtype smallint,           /*关联单单据类型*/             (int)
		public int jvchcode = 0; // jvchcode int,                /*结算单据 付款单 收款单 等*/  (int)
		public int gatheringtype = 0; //gatheringtype int,           /*收付款方式*/                 (int)
		public int draft = 0; // draft int,                   /*保存状态*/                   (int)
		public string feetypeid = ""; // 存储过程资料过来 C0_LD_66_FeeTypeId nvarchar(25)=NULL,       /*费用项目*///string
		public double invoicetotal = 0; // invoicetotal  float          /*发票金额*/                   (float)
		public int costmode = 0; // costmode      int            /*成本模式*/                   (int)
		public int vchcode2 = 0; // vchcode2      int            /*关联单号2*/                  (int)
		public int vchtype2 = 0; // vchtype2      smallint       /*关联单类型2*/                (int)
		public double qty2 = 0; // qty2          float          /*辅助数量2*/                  (float)
		public double qty3 = 0; // qty3          float          /*费用金额(辅助数量3)*/        (float)
		public double qty4 = 0; // qty4          float          /*进销存数(辅助数量4)*/        (float)
		public double unitrate1 = 0; // unitrate1     float          /*单位换算系数1*/              (float)
		public double unitrate2 = 0; // unitrate2     float          /*单位换算系数2*/              (float)
		public string newcolumn = ""; // newcolumn     nvarchar(50)   /*过程专用列*/                 (string)
		public double toptotalcurrentallot = 0; // toptotalcurrentallot float   /*顶部合计隐藏汇总-本单分摊金额*/ (float)
		public int rowNo = 0; // rowno              int,                  /*行号-结算页*/                (int)
		public double bottomtotaltraffic = 0; // bottomtotaltraffic float ,        /*底部合计隐藏汇总-运费*/      (float)
		public double bottomtotalassemble = 0; // bottomtotalassemble float ,       /*底部合计隐藏汇总-装卸费*/    (float)
		public double bottomtotalinsure = 0; // bottomtotalinsure float,          /*底部合计隐藏汇总-保险费*/    (float)
		public double bottomtotalother = 0; // bottomtotalother float,           /*底部合计隐藏汇总-其他费用*/  (float)
		public string number = ""; // number  nvarchar (30),            /*编号-结算页*/                (string)
		public double billbalanceedtotal = 0; // billbalanceedtotal  float         /*赋值时本单未结算金额*/       (float)
		public double billbalancetotal = 0; // billbalancetotal    float         /*单据合计-结算页*/            (float)
		public double vchtotal = 0; // vchtotal            float         /*累计结算金额-结算页*/        (float)
		public double ytotal = 0; // ytotal              float         /*已结算金额*/                 (float)
		public double wtotal = 0; // wtotal              float         /*未结算金额*/                 (float) 
		public double btotal = 0; // btotal              float         /*本次结算金额*/               (float)
		public double ltotal = 0; // ltotal              float         /*结余金额*/                   (float)
		public double planprice = 0; // planprice           float         /*计划成本价*/                 (float)
		public double plantotal = 0; // plantotal           float         /*计划成本额*/                 (float)
		public double settleprice = 0; // settleprice         float         /*核算成本价*/                 (float)
		public double settletotal = 0; // settletotal         float         /*核算成本额*/                 (float)
		public string summary = ""; // summary             nvarchar (50) ,     /*和一般查询出来都是默认为空 暂时无用摘要*/ (string)
		public int jsdetail = 0; // jsdetail            int           /*0增加 1删除*/                (int)
		public string mtypeid = ""; // mtypeid             nvarchar(25), /*明细业务员ID*/             (string)
		public string dtypeid = ""; // dtypeid             nvarchar(25), /*明细部门ID*/               (string)
		public double gatheringtotal = 0; // gatheringtotal float =0,      /*-预计收款金额 勾对款使用 */     (float)
		public double offerqty = 0; // offerqty            float ,       /*报价总人数*/                 (float)
		public string workgroupid = ""; // workgroupid         nvarchar(25), /*工作中心ID*/                 (string)
		public string processtypeid = ""; // processtypeid       nvarchar(25), /*工序项目ID*/                 (string)
		public string nextprocesstypeid = ""; // nextprocesstypeid   nvarchar(25), /*后置工序项目ID*/             (string)
		public int workplanvchcode = 0; // workplanvchcode     int,          /*作业计划单 vchcode_k */      (int)
		public string finishdate = ""; // finishdate          datetime ,    /*完工日期*/                   (string)
		public double workhour = 0; // workhour            float ,       /*生产工时*/                   (float)
		public double wasteqty = 0; // wasteqty            float   /*废品数量*/                             (float)
		public double sumqty = 0; // sumqty              float   /*生产总量*/                             (float)
		public int leveal = 0; // leveal              smallint,     /*层次*/                               (int)
		public string compact = ""; // compact             nvarchar(50) ,/*单据摘要（会计摘要）*/             (string)
		public int currentstep = 0; // currentstep         smallint,     /*已结算步骤（工序单据等使用）*/       (int)
		public int allsteps = 0; // allsteps            smallint  ,   /*总步骤数（工序单据等使用）*/         (int)
		public string datebegin = ""; // datebegin           datetime ,    /*计划开始日期*/                       (string)
		public int sourcevchcode2 = 0; // sourcevchcode2      int,          /*来源单据号2*/                        (int)
		public int sourcevchtype2 = 0; // sourcevchtype2      smallint,     /*来源单据类型2*/                      (int)
		public int sourcedlyorder2 = 0; // sourcedlyorder2     smallint,     /*来源行号2*/                          (int)
		public int timestamp = 0; // timestamp           int,          /*自动成本时间戳用*/                   (int)
		public int sourcetimestamp = 0; // sourcetimestamp     int,          /*来源单据时间戳*/                     (int)
		public int fixid = 0; // fixid               int,          /*固定资产ID*/                         (int)
		public string etypeid2 = ""; // etypeid2            nvarchar(25), /*调入部门ID*/                         (string)
		public string bomtype = ""; // bomtype             NVARCHAR(25), /*BOM类型*/                            (string)
		public int refill = 0; // refill              INT
		public int invchtype = 0; // invchtype           int,          /*转出单据类型*/                       (int)
		public int invchcode = 0; // invchcode           int,          /*转出单据*/                           (int)
		public int indlyorder = 0; // indlyorder          int,          /*转出行号*/                           (int)
		public string innumber = ""; // innumber            nvarchar (30),     /*入库单编号*/                         (string)
		public string position = "";
		public string position2 = "";
		public string gxtypeid = ""; // NVARCHAR(25), /*调入工序*///string
		public string gxtypeid2 = ""; // NVARCHAR(25), /*调出工序*///string
		public string gztypeid = ""; // NVARCHAR(25), /*车间*/ string 
		public string barcode = ""; // barcode             nvarchar (25),     /*主查询是返回*/                       条码
		public string standard = ""; // standard            nvarchar (255),    /*主查询是返回*/                       
		public string type = ""; // type                nvarchar (255),     /*主查询是返回*/  
		public string baseunit = ""; // baseunit            nvarchar (50),     /*主查询是返回*/                       (string)
		public string billunit = ""; // billunit            nvarchar (50),     /*主查询是返回*/                       (string)
		public string billunitfz = ""; // billunitfz          nvarchar (50),     /*主查询是返回*/                       (string)
		public string billunitfz2 = ""; // billunitfz2         nvarchar (50),     /*主查询是返回*/                       (string)
		public string unitfz = ""; // unitfz              nvarchar (50),     /*主查询是返回*/                       (string)
		public double retailprice = 0; // retailprice         float,             /*主查询是返回*/                       (float)
		public string pname = ""; // pname               nvarchar (50),     /*主查询是返回*/                       (string)
		public string pnamepy = ""; // pnamepy             nvarchar (50),     /*主查询是返回*/                       (string)
		public string parea = ""; // parea               nvarchar ,         /*主查询是返回*/                       (string)
		public int psafedaycount = 0; // psafedaycount   smallint,          /*主查询是返回*/                       (int)
		public string pcomment = ""; // pcomment            nvarchar (50) ,    /*主查询是返回*/                       (string)
		public string punitother = ""; // punitother          nvarchar (50) ,    /*临时创建*/                           (string)
		public double gridprice = 0; // gridprice           float  ,           /*临时创建*/                           (float)
		public double griddiscountprice = 0; // griddiscountprice   float  ,           /*临时创建*/                           (float)
		public double gridtaxprice = 0; // gridtaxprice        float  ,           /*临时创建*/                           (float)
		public double invoiceprice = 0; // invoiceprice        float,             /*临时创建*/                           (float)
		public double invoiceqty = 0; // invoiceqty          float  ,           /*临时创建*/                           (float)
		public int pdetail = 0; // pdetail   smallint,               /*商品启用小数*/
		public string havebom = ""; // havebom   nvarchar (25) ,         /*进销存存储过程返回，bom识别商品*/
		public string serialguid = ""; // serialguid   nvarchar(38)     /*进销存存储过程返回，商品启用序列号关联id*/
		public int manageblockno = 0; // manageblockno     bit,           //manageblockno（管理批次）
		public int managecustom1 = 0; // managecustom1     bit,           //managecustom1（管理自定义项1）
		public int managecustom2 = 0; // managecustom2     bit,           //managecustom2（管理自定义项2）
		public int managecustom3 = 0; // managecustom3     bit,           //managecustom3（管理自定义项3）
		public int managecustom4 = 0; // managecustom4     bit,           //managecustom4（管理自定义项4）
		public int manageserialno = 0; // manageserialno    bit,           //manageserialno（管理序列号）
		public int manageposition = 0; // manageposition    bit,  //manageposition（管理库位货位）
		public int gjvchcode = 0; // gjvchcode int,                  /*关键单据号*/               (int)
		public int processorder = 0; // 顺序		
		public string processorderstr = ""; // 字符串（特殊开发使用，需求：多次分摊费用顺序需要记忆）
		public string journalnumber = ""; // 流水号
		public int batchvchcode = 0; //批次维护单号
		public int batchdlyorder = 0; //批次维护行号
		public string qmreason = "";//审查理由
		public string btypeothercode = ""; // 往来单位辅助编码
		public int detailsign = 0; //汇总线，0显示，1不显示
		public double price_unit = 0; // 单价(商品原始单位对应） 由于用户可能修改商品资料，自动连带了此项2014/03/13
		public double discountprice_unit = 0; //  价(商品原始单位对应） 由于用户可能修改商品资料，自动连带了此项2014/03/13
		public double taxprice_unit = 0; // 单价(商品原始单位对应） 由于用户可能修改商品资料，自动连带了此项2014/03/13
		public int pricetracesign = 0; //单价成本价跟踪 1是0否 (bit )
		public string todate = ""; // 到料日期
	}
	/// <summary>
	/// 单据头表信息(C0_PB)
	/// </summary>
	public class BillData : HashStructure
	{
		/// <summary>
		/// Defaults to the local time at construction, including the time of day. The other dates
		/// here are strings.
		/// </summary>
		public DateTime billdate = DateTime.Now; // date datetime,             /*单据日期*/                       datetime
		public string billnumber = ""; // number nvarchar (30),        /*单据编号*/                        nvarchar     
		public string btypeid = ""; // btypeid nvarchar(25),        /*往来单位ID*/ char
		public string bfullname = ""; // bfullname nvarchar (100),    /*往来单位名称*/  char
		public string btypeid2 = ""; // btypeid2 nvarchar(25),   
		public string bfullname2 = ""; // bfullname2 nvarchar (100), 
		public string etypeid = ""; // etypeid nvarchar(25),        /*部门ID*/ char
		public string efullname = ""; // efullname nvarchar (100),    /*部门名称 */char
		public string ktypeid = ""; // ktyprid nvarchar(25),        /*库位ID*/ char
		public string kfullname = ""; // kfullname nvarchar (100),    /*库位名称*/char
		public string ktypeid2 = ""; // ktypeid2 nvarchar(25),       /*调出库位ID*/
		public string kfullname2 = ""; // kfullname2 nvarchar (100),   /*调出库位名称*/
		public string atypeid = ""; // atypeid nvarchar (25),       /*业务员ID*/           
		public string afullname = ""; // afullname nvarchar (100),    /*业务员名称*/   
		public string wtypeid = ""; // wtypeid nvarchar(25),        /*经手人ID*/           
		public string wfullname = ""; // wfullname nvarchar (100) ,   /*经手人名称*/    
		public string settlebtypeid = ""; // settlebtypeid nvarchar(25),  /*结算往来单位ID*/   
		public string settlebfullname = ""; // settlebfullname nvarchar (100),/*结算往来单位名称*/    
		public string mtypeid = ""; // mtypeid nvarchar(25),        /*备用类型ID (暂没有界面，目前保存的是返利客户)*/ 
		public string mfullname = ""; // mfullname nvarchar (100),    /*备用类型名称 (暂没有界面，目前保存的是返利客户)*/ 
		public string compact = ""; // compact nvarchar(50),        /*会计摘要*/               
		public int period = 0; // period tinyint,              /*会计期间*/               
		/// <summary>
		/// The two red flags are one-character strings defaulting to "F", unlike the bool RedWord
		/// and RedOld of TBillRedInfo. Convert when copying between them.
		/// </summary>
		public string redword = "F"; // redword nvarchar (1),        /*红字*/                   
		public string redold = "F"; //redold nvarchar (1),         /*红冲标记*/               
		public int vchcode = 0; // vchcode int,                 /*ID*/     
		public int vchtype = 0; // vchtype smallint,            /*类型ID*/ 
		public int difatype = 0; // difatype tinyint,            /*制单人方式*/             
		public string ndxsummary = ""; // ndxsummary nvarchar(255),    /*摘要*/                   
		public string inputno = ""; // inputno nvarchar(25),        /*录入人（eoDictionary.OperatorInputCode）*/ 
		/// <summary>
		/// Defaults to 1, which BillStates.GetBillState reads as Draft, so a fresh BillData counts
		/// as a draft.
		/// </summary>
		public int draft = 1; // draft int,                   /*草稿状态*/               
		public double total = 0; // total float,                 /*合计金额*/               
		public double billtotal = 0; // billtotal float,             /*发票金额*/               
		public string gatheringdate = ""; // dateline datetime,           /*帐期*/           datetime     
		public int sourcevchcode = 0; // sourcevchcode int,           /*来源单单号*/             
		public int sourcevchtype = 0; // sourcevchtype smallint,      /*来源单据类型*/           
		public int sourcedlyorder = 0; // sourcedlyorder smallint,     /*来源单单据行号*/         
		public string audit = ""; // audit int,                   /*审查录入人*/             
		public string ndxcomment = ""; // ndxcomment nvarchar(255),    /*备注*/                   
		public string mode = "I"; //mode nvarchar (1)            /*单据状态*/               
		public string accounttypeid = ""; // accounttypeid nvarchar(25),  /*核算方式*/               
		public double accounttotal = 0; // accounttotal float,          /*核算金额*/               
		public double oddmenttotal = 0; // oddmenttotal float,          /*账差金额*/               
		public string projectid = ""; // projectid nvarchar(25),      /*项目ID（目前是结算单位）*/ 
		public string dfullname = ""; // dfullname nvarchar (100),    /*项目名称（目前是结算单位）*/ 
		public string projectid2 = ""; // projectid2 nvarchar(25),     /*项目2ID（目前是客户品牌）*/ 
		public string dfullname2 = ""; // dfullname2 nvarchar (100),   /*项目2名称（目前是客户品牌）*/ 
		public string etypeid2 = ""; // etypeid2 nvarchar(25),       /*调入部门ID*/                       
		public string efullname2 = ""; // efullname2 nvarchar (100),   /*部门2名称*/                        
		public int auditleveal = 0; // auditleveal tinyint,         /*审核层次*/                         
		public int attach = 0; // attach tinyint,              /*附件数*/                           
		public int billtype = 0; // billtype tinyint,            /*单据性质*/                         
		public int cashover = 0; // cashover tinyint,            /*是否整单收款*/                     
		public int appoint = 0; // appoint int,                 /*指定生成*/                         
		public int normcost = 0; // normcost tinyint,            /*成本计算定额(1是0否)*/             
		public int prearap = 0; // prearap tinyint,             /*预收预付*/                         
		public int settletype = 0; // settletype tinyint,          /*描述和 单据性质相同*/              
		public int canceltype = 0; // canceltype tinyint,          /*余额表判断用*/                     
		public int isclient = 0; // isclient tinyint,            /*出入口   0 输入 1 输出 */         
		public string userdefined01 = ""; // userdefined01 nvarchar (50), /*编号-自定义*/                     
		public string userdefined02 = ""; // userdefined02 nvarchar (25), /*员工选择-自定义*/                 
		public string userdefined03 = ""; // userdefined03 nvarchar (50), /*备注1-自定义*/                     
		public string userdefined04 = ""; // userdefined04 nvarchar (50), /*备注2-自定义*/                     
		public string userdefined05 = ""; // userdefined05 nvarchar (50), /*备注3-自定义*/                     
		public string userdefined06 = ""; // userdefined06 nvarchar (50), /*备注4-自定义*/                     
		public string userdefined07 = ""; // userdefined07 nvarchar (50), /*备注5-自定义*/                     
		public string userdefined08 = ""; // userdefined08 nvarchar (50), /*备注自定义8-自定义*/                     
		public string userdefined09 = ""; // userdefined09 nvarchar (50),                                 
		public string userdefined10 = ""; // userdefined10 nvarchar (50),                                 
		public string userdefined11 = ""; // userdefined11 float,                                         
		public string userdefined12 = ""; // userdefined12 float,                                         
		public string userdefined13 = ""; // userdefined13 float,                                         
		public double userdefined14 = 0; // userdefined14 float,                                         
		public double userdefined15 = 0; // userdefined15 datetime,                                      
		public double userdefined16 = 0; // userdefined16 datetime,                                      
		public string notecode = ""; // notecode nvarchar (30),      /*新增单据的编号*/                   
		public string invoicenumber = ""; // invoicenumber nvarchar (50),  /*发票号*/                         
		public string sourcevchname = ""; // sourcevchname nvarchar (50),/*来源单据英文名*/                   
		public string sourcenumber = ""; // sourcenumber nvarchar (30),  /*来源单据号*/                       
		public string custom1 = ""; // #custom1 nvarchar(25),       /*自定义项1*/                       
		public string custom2 = ""; // #custom2 nvarchar(25),       /*自定义项2*/                       
		public string custom3 = ""; // #custom3 nvarchar(25),       /*自定义项3*/                       
		public string custom4 = ""; // #custom4 nvarchar(25),       /*自定义项4*/                       
		public string custom5 = ""; // #custom5 nvarchar(25),       /*自定义项5*/                       
		public string planvchtype = ""; // planvchtype nvarchar (100),  /*修改当前任务单据用，用“,”分隔单据*/ 
		public string datebegin = ""; // datebegin datetime,          /*开始日期*/                         
		public string dateend = ""; // dateend datetime,            /*结束日期*/                         
		public double manhour = 0; // manhour float,               /*开工工时*/                         
		public double matchqty = 0; // matchqty float,              /*配套数*/                           
		public double qty = 0; // qty float,                   /*合计数量*/                         
		public int leveal = 0; // leveal smallint,             /*层次*/                             
		public int groupover = 0; // groupover smallint,           /*组结束 Y */                        
		public int newnumber = 0; // newnumber int,                /*新号码用字段*/                     
		public int oldvchcode = 0; // oldvchcode int,               /*加载前单号*/                       
		public int checkvchcode = 0; // checkvchcode int,             /*审查单号*/                         
		public int sourcetimestamp = 0; // sourcetimestamp int,          /*来源单据时间戳*/                   
		public bool alwaysrefreshnumber = false; // alwaysrefreshnumber bit,      /*新单开单时  是否总是刷新单号*/     
		public string closedate = ""; // closedate datetime,          /*任务单据 关闭时间*/                
		public int isqmcheck = 0;	//0未送审，1已送审 2 审查1 3 审查2
		/// <summary>
		/// No initializer, so Details is null on a new BillData until SetDetailData runs or a list
		/// is assigned.
		/// </summary>
		private IList<BillDetail> _details; // 明细表数据

		public IList<BillDetail> Details
		{
			get
			{
				return _details;
			}
			set
			{
				_details = value;
			}
		}

		/// <summary>
		/// Rebuilds Details from the hash. Rows under "details" come first, then rows under
		/// "details2". An absent key adds nothing, so a hash with neither key leaves Details as an
		/// empty list, never null.
		/// </summary>
		public override void SetDetailData(IHashObject obj)
		{
			Details = new List<BillDetail>();
			base.SetDetailData(obj);

			// Details is recreated after the base call, so whatever that call left in it is
			// dropped and only the rows added below survive.
			this.Details = new List<BillDetail>();


			if (obj.ContainsKey("details"))
			{
				SetDetailList(obj, this, "details", 1);
			}
			// details2 rows are appended after the details rows and tagged with usedtype 2, so
			// callers can tell the two sets apart even though they share one list.
			if (obj.ContainsKey("details2"))
			{
				SetDetailList(obj, this, "details2", 2);
			}
			
		}

		/// <summary>
		/// Appends one BillDetail per entry of obj[hashKey] to data.Details, which must already be
		/// non-null. The value must be an IList. If the key is present with a null value, the call
		/// throws on Count, and any other type throws InvalidCastException at the cast.
		/// </summary>
		private static void SetDetailList(IHashObject obj, BillData data, string hashKey, int usedType)
		{
			var src = (IList)obj[hashKey];
			if (src.Count > 0)
			{
				BillDetail detail;
				// foreach casts each entry to IHashObject. An entry of another type throws
				// InvalidCastException part way through, and the rows before it stay added.
				foreach (IHashObject item in src)
				{
					detail = new BillDetail();
					detail.SetDetailData(item);
					// Set after the row's own data is loaded, so any usedtype that came in the
					// hash is overwritten by the tag of the list the row was read from.
					detail.usedtype = usedType;
					data.Details.Add(detail);
				}
			}
		}
		//克隆一个对象
		public BillData Clone()
		{
			// Deep copy by JSON round trip: the copy, its Details list and each row are new
			// objects. Members the serializer does not write come back at their initializer
			// values. Each call serializes and parses every row.
			var javaScriptSerializer = JavaScriptSerializer.CreateInstance();
			return javaScriptSerializer.Deserialize<BillData>(javaScriptSerializer.Serialize(this));
		}
	}

	public class HashBaseStructure
	{
		/// <summary>
		/// Adds str with a null value only when it is missing. An existing value is left as it is.
		/// </summary>
		public static void EnsureKey(HashObject obj, string str)
		{
			if (!obj.ContainsKey(str)) obj.Add(str, null);
		}
		/// <summary>
		/// Same as the HashObject overload, for callers holding only the interface. An argument
		/// whose static type is HashObject binds to the other overload.
		/// </summary>
		public static void EnsureKey(IHashObject obj, string str)
		{
			if (!obj.ContainsKey(str)) obj.Add(str, null);
		}
		/// <summary>
		/// Removes str if it is present. A missing key is a no-op. There is no IHashObject overload
		/// of this one.
		/// </summary>
		public static void EnsureNoKey(HashObject obj, string str)
		{
			if (obj.ContainsKey(str)) obj.Remove(str);
		}
	}

	/// <summary>
	/// 多账户结算记录: one account row of a bill's settlement (科目 and amount, with the row's
	/// free columns), kept in the bill's settle list and sent as a hash.
	/// </summary>
	public class TSettledRecord : HashStructure
	{
		public string ATypeId = "";
		public string AUserCode = "";
		public string AFullName = "";
		public string ANamePy = "";
		public string AComment = "";
		public double Total = 0;
		public int RowNo = 0;
		public int DlyOrder = 0;
		public string freedom01 = ""; // freedom01 nvarchar(50),      /*自定义列1*/                  (string)
		public string freedom02 = ""; // freedom02 nvarchar(50),      /*自定义列2*/                  (string)
		public string freedom03 = ""; // freedom03 nvarchar(50),      /*自定义列3*/                  (string)
		public string freedom04 = ""; // freedom04 nvarchar(50),      /*自定义列4*/                  (string)
		public string freedom05 = ""; // freedom05 nvarchar(50),      /*自定义列5*/                  (string)
		public string freedom06 = ""; // freedom06 nvarchar(50),      /*自定义列6*/                  (string)
		public string freedom07 = ""; // freedom07 nvarchar(50),      /*自定义列7*/                  (string)
		public string freedom08 = ""; // freedom08 nvarchar(50),      /*自定义列8*/                  (string)
		public string freedom09 = ""; // freedom09 nvarchar(50),      /*自定义列9*/                  (string)
		public string freedom10 = ""; // freedom10 nvarchar(50),      /*自定义列10*/                 (string)
		public string freedom11 = ""; // freedom11 nvarchar(50),      /*自定义列11*/                 (string)
		public string freedom12 = ""; // freedom12 nvarchar(50),      /*自定义列12*/                 (string)
		public string freedom13 = ""; // freedom13 nvarchar(50),      /*自定义列13*/                 (string)
		public double freedom14 = 0; // freedom14 float,             /*自定义列14*/                 (float)
		public double freedom15 = 0; // freedom15 float,             /*自定义列15*/                 (float)
		public double freedom16 = 0; // freedom16 float,             /*自定义列16*/                 (float)
		public int freedomdatedif = 0; // freedomdatedif smallint,     /*自由保质期*/                 (int)
		public string blockno = ""; // blockno nvarchar(50),        /*批次*/                       (string)
	}
}
