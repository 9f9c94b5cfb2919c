/*
 * Moves base records of one selected type between the account set and Excel files. It can list
 * records for export, load an uploaded workbook into the grid, and send the selected rows back for
 * import. The dropdown value picks the type, and nearly every handler reads it again.
 * InitialBaseColumnInfo refills the shared gridColumns list from that value, and IniGrid turns the
 * list into grid columns, so one list drives export, file parsing and import. Import is a chain of
 * callbacks: edit-permission check, add-permission check, row collection, a settlement-term check
 * for suppliers and customers, a final confirmation, then the service call. The multi-select
 * column selectd is shown only while the grid holds records, and most paths that change the data
 * resync it.
 */
using System;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Message;
using ClientCommonLibrary.Common;
using System.Collections;
using Carpa.Net;
using Carpa.Common;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	/// <summary>
	/// Uses ImportBaseInfoForm as its view and ImportBaseInfoServiceProxy as Service. Results from
	/// the service come back through the delegates passed to each call, so the follow-up work lives
	/// inside those delegates. gridColumns holds HashObjects with caption and fieldName keys, and
	/// its order is the order of the data columns. BaseInfoName keeps the trimmed dropdown text
	/// from the last column rebuild. basemode is indexed by the dropdown value, so its positions
	/// must match the type values 0 to 10.
	/// </summary>
	public class ImportBaseInfoAction : PageAction<ImportBaseInfoForm, ImportBaseInfoServiceProxy>
	{

        #region 声明
        /// <summary>
        /// 数据带入模式
        /// </summary>
        protected string BaseInfoName = "";
        /// <summary>
        /// 用于导出数据的列
        /// </summary>
        protected IList gridColumns = new List<HashObject>();
        /// <summary>
        /// 基本资料类型
        /// </summary>
        protected string[] basemode = new string[] { "P", "SB", "CB", "D", "E", "Area", "K", "Brand", "GX", "PS", "W" };
        /// <summary>
        /// Read once in Initialize. While it is true, the cover-import checkbox stays hidden for
        /// every type.
        /// </summary>
        private bool FCompanyFlag;//如果不为空，导入基础资料窗体显示往来单位（区分公司）
        #endregion

        #region 初始化窗体

        public ImportBaseInfoAction(ImportBaseInfoForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ImportBaseInfoAction()
			: base()
        {
        }

        /// <summary>
        /// Loads the view from its GAML layout. Every control this class touches (grid,
        /// ddlBaseInfoName, chkCoverImport, lblFileName, edtGoodsProp, btnImport, btnExport) must
        /// exist in that layout under those names.
        /// </summary>
        protected override ImportBaseInfoForm CreateForm()
        {
            return GamlReader.LoadForm<ImportBaseInfoForm>("SysMaintainManage/BusinessManage/ImportBaseInfo.gaml");
        }

        /// <summary>
        /// Runs after base initialization. It builds the columns for the type selected at load
        /// time, prunes dropdown items by version, and sets the cover-import checkbox for that
        /// initial type.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Convert.ToBoolean accepts only "True" or "False", in any case, so any other text in
            // this context entry throws FormatException. A null entry fails earlier, at ToString.
            FCompanyFlag = Convert.ToBoolean(this.ServerContext["FCompanyFlag"].ToString());

            // Built before any dropdown items are removed below, using the value the dropdown
            // starts with.
            IniGrid();
            //调整文件名控件宽度
            this.Form.lblFileName.Width = Application.Current.Host.Content.ActualWidth - 750;
            #region 货位低版本不可用
            // When PubVersion2 is 2680 or lower, the storage-location entry is removed. This check
            // must come before the workshop check: removing the second-to-last item leaves the
            // original last item at ItemCount - 1, whereas the reverse order would shift the index
            // this line looks at.
            if (VersionSystem.PubVersion2 <= 2680)
            {
                // The text comparison is the guard. If the item at that position is not the
                // expected one, nothing is removed.
                if (this.Form.ddlBaseInfoName.Items[this.Form.ddlBaseInfoName.ItemCount - 2].Text == "货位")
                    this.Form.ddlBaseInfoName.Items.RemoveAt(this.Form.ddlBaseInfoName.ItemCount - 2);
            }
            #endregion
            // When PubMainVersion is "CMSQ", the workshop entry, found by its text as the last
            // item, is removed, so type 10 cannot be chosen.
            if (VersionSystem.PubMainVersion == "CMSQ")
            {
                if (this.Form.ddlBaseInfoName.Items[this.Form.ddlBaseInfoName.ItemCount - 1].Text == "车间")
                    this.Form.ddlBaseInfoName.Items.RemoveAt(this.Form.ddlBaseInfoName.ItemCount - 1);
            }
            this.Form.grid.IsModifyOnly = true;
            //处理是否显示覆盖导入按钮
            this.Form.chkCoverImport.IsVisible = (AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value) == 0 && !this.FCompanyFlag);
        }


        /// <summary>
        /// Clears the goods-property editor on every type change. That editor is shown again only
        /// after an inventory workbook is opened.
        /// </summary>
        private void IniControls()
        {
            this.Form.edtGoodsProp.Value = "";
        }
        /// <summary>
        /// Builds one column descriptor. caption becomes the grid header, and fieldName is the row
        /// key used in the data sent to and received from the service. Example: ("存货编号",
        /// "usercode") yields {caption: 存货编号, fieldName: usercode}.
        /// </summary>
        private IHashObject ConcreteColumn(string caption,string fieldName)
        {
            IHashObject column = new HashObject();
            column["caption"] = caption;
            column["fieldName"] = fieldName;
            return column;
        }

        /// <summary>
        /// 要导入的基础资料数据行对应的列
        /// </summary>
        private void InitialBaseColumnInfo()
        {
            // Captured before the switch because cases 3, 5 and 7 build their captions from it.
            // Dropdown text " 客户类别 " trims to 客户类别, which gives the captions 客户类别编号 and 客户类别全名.
            BaseInfoName = this.Form.ddlBaseInfoName.Text.Trim();
            // The same list instance is emptied and refilled on every call, so any code holding
            // gridColumns sees the new set.
            gridColumns.Clear();
            // The parent code is the first data column for every type, placed ahead of the
            // type-specific ones.
            gridColumns.Add(ConcreteColumn("父项编号", "parusercode"));//每个都需要.

            // A value outside 0 to 10 matches no case, which leaves only the parent-code column.
            switch (AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value))
            {
                case 0://存货资料（采购、供应链）
                    gridColumns.Add(ConcreteColumn("存货编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("存货全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("简名", "name"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("规格", "standard"));
                    gridColumns.Add(ConcreteColumn("型号", "type"));
                    gridColumns.Add(ConcreteColumn("产地", "area"));
                    gridColumns.Add(ConcreteColumn("条码", "barcode"));
                    gridColumns.Add(ConcreteColumn("缺省供应商", "bfullname"));
                    gridColumns.Add(ConcreteColumn("缺省仓库", "kfullname"));
                    gridColumns.Add(ConcreteColumn("品牌", "brand"));
                    gridColumns.Add(ConcreteColumn("基本单位", "unit1"));
                    gridColumns.Add(ConcreteColumn("辅助单位1", "unit2"));
                    gridColumns.Add(ConcreteColumn("单位关系1", "unitrate1"));
                    gridColumns.Add(ConcreteColumn("辅助单位2", "unit3"));
                    gridColumns.Add(ConcreteColumn("单位关系2", "unitrate2"));
                    gridColumns.Add(ConcreteColumn("入库默认", "definunit"));
                    gridColumns.Add(ConcreteColumn("出库默认", "defoutunit"));
                    gridColumns.Add(ConcreteColumn("参考零售价", "preprice4"));
                    gridColumns.Add(ConcreteColumn("最低售价", "minsaleprice"));
                    gridColumns.Add(ConcreteColumn("一级批发价", "preprice1"));
                    gridColumns.Add(ConcreteColumn("二级批发价", "preprice2"));
                    gridColumns.Add(ConcreteColumn("三级批发价", "preprice3"));
                    gridColumns.Add(ConcreteColumn("四级批发价", "preprice5"));
                    gridColumns.Add(ConcreteColumn("五级批发价", "preprice6"));
                    gridColumns.Add(ConcreteColumn("六级批发价", "tradeprice6"));
                    gridColumns.Add(ConcreteColumn("七级批发价", "tradeprice7"));
                    gridColumns.Add(ConcreteColumn("八级批发价", "tradeprice8"));
                    gridColumns.Add(ConcreteColumn("九级批发价", "tradeprice9"));
                    gridColumns.Add(ConcreteColumn("十级批发价", "tradeprice10"));
                    gridColumns.Add(ConcreteColumn("十一级批发价", "tradeprice11"));
                    gridColumns.Add(ConcreteColumn("十二级批发价", "tradeprice12"));
                    gridColumns.Add(ConcreteColumn("十三级批发价", "tradeprice13"));
                    gridColumns.Add(ConcreteColumn("十四级批发价", "tradeprice14"));
                    gridColumns.Add(ConcreteColumn("十五级批发价", "tradeprice15"));
                    gridColumns.Add(ConcreteColumn("安全库存天数", "safedaycount"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    gridColumns.Add(ConcreteColumn("副单位", "unitother"));
                    gridColumns.Add(ConcreteColumn("成本计价", "costmode"));
                    // The early breaks gate fields by version. With PubVersion2 = 880, the list
                    // ends at costmode. With 2000, it also gets safeqty, bblockno and takeout.
                    // Only above 2680 are the serial-number, custom-flag and spare fields
                    // appended.
                    if (VersionSystem.PubVersion2 <= 880) break;
                    #region 这3个字段是for版本880
                    gridColumns.Add(ConcreteColumn("安全库存数量", "safeqty"));
                    gridColumns.Add(ConcreteColumn("管理批号", "bblockno"));
                    gridColumns.Add(ConcreteColumn("近效期先出库", "takeout"));//8.10.1新增，命中率110722012
                    #endregion
                    if (VersionSystem.PubVersion2 <= 2680) break;
                    #region for 版本 >= 2680
                    gridColumns.Add(ConcreteColumn("启用序列号管理", "manserialnum"));
                    // The three sourcing flags are inserted only for main version "GM". That
                    // shifts the position of every later inventory column relative to other main
                    // versions.
                    if (VersionSystem.PubMainVersion == "GM")//制造业，新五大
                    {
                        gridColumns.Add(ConcreteColumn("是否外购", "bpurchase"));
                        gridColumns.Add(ConcreteColumn("是否自制", "bproduce"));
                        gridColumns.Add(ConcreteColumn("是否委外", "bconsign"));
                    }
                    gridColumns.Add(ConcreteColumn("管理自定义项1", "bcustom1"));
                    gridColumns.Add(ConcreteColumn("管理自定义项2", "bcustom2"));
                    gridColumns.Add(ConcreteColumn("管理自定义项3", "bcustom3"));
                    gridColumns.Add(ConcreteColumn("管理自定义项4", "bcustom4"));
                    gridColumns.Add(ConcreteColumn("核算方法", "goodsprop"));
                    gridColumns.Add(ConcreteColumn("参考成本", "refprice"));//制造业
                    gridColumns.Add(ConcreteColumn("存货备用1", "comment1"));
                    gridColumns.Add(ConcreteColumn("存货备用2", "comment2"));
                    gridColumns.Add(ConcreteColumn("存货备用3", "comment3"));
                    gridColumns.Add(ConcreteColumn("存货备用4", "comment4"));
                    gridColumns.Add(ConcreteColumn("存货备用5", "comment5"));
                    gridColumns.Add(ConcreteColumn("存货备用6", "comment6"));
                    gridColumns.Add(ConcreteColumn("存货备用7", "comment7"));
                    gridColumns.Add(ConcreteColumn("存货备用8", "comment8"));
                    #endregion
                    break;

                // The supplier and customer lists differ in three ways: the payment or receipt
                // wording in the term captions, bquality (suppliers only) and arlimit (customers
                // only). Their rdate, rdate3 and mdate fields are what CheckBtypeSettleMode
                // inspects before import.
                case 1://供应商
                    gridColumns.Add(ConcreteColumn("单位编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("单位全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("简名", "name"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("地址", "telandaddress"));
                    gridColumns.Add(ConcreteColumn("电话", "area"));
                    gridColumns.Add(ConcreteColumn("手机", "mobile"));
                    gridColumns.Add(ConcreteColumn("传真", "fax"));
                    gridColumns.Add(ConcreteColumn("地区", "arfullname"));
                    gridColumns.Add(ConcreteColumn("缺省职员", "efullname"));
                    gridColumns.Add(ConcreteColumn("邮编", "postcode"));
                    gridColumns.Add(ConcreteColumn("联系人", "person"));
                    gridColumns.Add(ConcreteColumn("税号", "taxnumber"));
                    gridColumns.Add(ConcreteColumn("开户银行", "bankandacount"));
                    gridColumns.Add(ConcreteColumn("开户行账号", "bankacount"));
                    gridColumns.Add(ConcreteColumn("电子信箱", "email"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    gridColumns.Add(ConcreteColumn("证件号", "attnid"));
                    gridColumns.Add(ConcreteColumn("税务登记号", "taxregnum"));
                    gridColumns.Add(ConcreteColumn("结算单位", "sbfullname"));
                    gridColumns.Add(ConcreteColumn("付款期限-天", "rdate"));
                    gridColumns.Add(ConcreteColumn("付款期限-月", "rdate3"));
                    gridColumns.Add(ConcreteColumn("月结日期", "mdate"));
                    gridColumns.Add(ConcreteColumn("预设采购价", "preprice"));
                    gridColumns.Add(ConcreteColumn("供应商备用1", "comment1"));
                    gridColumns.Add(ConcreteColumn("供应商备用2", "comment2"));
                    gridColumns.Add(ConcreteColumn("供应商备用3", "comment3"));
                    gridColumns.Add(ConcreteColumn("供应商备用4", "comment4"));
                    gridColumns.Add(ConcreteColumn("供应商备用5", "comment5"));
                    gridColumns.Add(ConcreteColumn("供应商备用6", "comment6"));
                    gridColumns.Add(ConcreteColumn("供应商备用7", "comment7"));
                    gridColumns.Add(ConcreteColumn("供应商备用8", "comment8"));
                    gridColumns.Add(ConcreteColumn("需要质检", "bquality"));
                    break;

                case 2://客户
                    gridColumns.Add(ConcreteColumn("单位编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("单位全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("简名", "name"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("地址", "telandaddress"));
                    gridColumns.Add(ConcreteColumn("电话", "area"));
                    gridColumns.Add(ConcreteColumn("手机", "mobile"));
                    gridColumns.Add(ConcreteColumn("传真", "fax"));
                    gridColumns.Add(ConcreteColumn("地区", "arfullname"));
                    gridColumns.Add(ConcreteColumn("缺省职员", "efullname"));
                    gridColumns.Add(ConcreteColumn("邮编", "postcode"));
                    gridColumns.Add(ConcreteColumn("联系人", "person"));
                    gridColumns.Add(ConcreteColumn("税号", "taxnumber"));
                    gridColumns.Add(ConcreteColumn("开户银行", "bankandacount"));
                    gridColumns.Add(ConcreteColumn("开户行账号", "bankacount"));
                    gridColumns.Add(ConcreteColumn("电子信箱", "email"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    gridColumns.Add(ConcreteColumn("证件号", "attnid"));
                    gridColumns.Add(ConcreteColumn("税务登记号", "taxregnum"));
                    gridColumns.Add(ConcreteColumn("结算单位", "sbfullname"));
                    gridColumns.Add(ConcreteColumn("收款期限-天", "rdate"));
                    gridColumns.Add(ConcreteColumn("收款期限-月", "rdate3"));
                    gridColumns.Add(ConcreteColumn("月结日期", "mdate"));
                    gridColumns.Add(ConcreteColumn("预设售价", "preprice"));
                    gridColumns.Add(ConcreteColumn("信用额度", "arlimit"));
                    gridColumns.Add(ConcreteColumn("客户备用1", "comment1"));
                    gridColumns.Add(ConcreteColumn("客户备用2", "comment2"));
                    gridColumns.Add(ConcreteColumn("客户备用3", "comment3"));
                    gridColumns.Add(ConcreteColumn("客户备用4", "comment4"));
                    gridColumns.Add(ConcreteColumn("客户备用5", "comment5"));
                    gridColumns.Add(ConcreteColumn("客户备用6", "comment6"));
                    gridColumns.Add(ConcreteColumn("客户备用7", "comment7"));
                    gridColumns.Add(ConcreteColumn("客户备用8", "comment8"));
                    break;
                // The three category types share one column set. Their code and full-name captions
                // come from the dropdown text rather than fixed strings.
                case 3://往来单位类别
                case 5://客户类别
                case 7://供应商类别
                    gridColumns.Add(ConcreteColumn(BaseInfoName + "编号", "usercode"));
                    gridColumns.Add(ConcreteColumn(BaseInfoName + "全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    break;
                case 4://职员设置
                    gridColumns.Add(ConcreteColumn("职员编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("职员全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("所在部门", "dfullname"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("性别", "sex"));
                    gridColumns.Add(ConcreteColumn("电话", "tel"));
                    gridColumns.Add(ConcreteColumn("出生日期", "birthday"));
                    gridColumns.Add(ConcreteColumn("入职日期", "ondutydate"));
                    gridColumns.Add(ConcreteColumn("住址", "address"));
                    gridColumns.Add(ConcreteColumn("银行账号", "account"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    gridColumns.Add(ConcreteColumn("学历", "education"));
                    gridColumns.Add(ConcreteColumn("身份证", "id"));
                    gridColumns.Add(ConcreteColumn("籍贯", "birthplace"));
                    break;
                case 6://仓库
                    gridColumns.Add(ConcreteColumn("仓库编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("仓库全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("简名", "name"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    // Uses the same version threshold as the inventory extras above: bposition
                    // appears only when PubVersion2 exceeds 2680.
                    if (VersionSystem.PubVersion2 > 2680)
                        gridColumns.Add(ConcreteColumn("启用货位管理", "bposition"));//8.10.1新增，命中率110722012
                    break;
                
                #region 8.10.0
                case 8://工序
                    gridColumns.Add(ConcreteColumn("工序编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("工序全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("工作组编号", "wgusercode"));
                    gridColumns.Add(ConcreteColumn("准备工时", "preparehour"));//基础设置-基础资料设置>生产工序设置 中的字段
                    gridColumns.Add(ConcreteColumn("标准工时", "standardhour"));//基础设置-基础资料设置>生产工序设置 中的字段
                    gridColumns.Add(ConcreteColumn("单位工资", "unitsalary"));//基础设置-基础资料设置>生产工序设置 中的字段
                    // Workshop and equipment codes are added only for main version "GM"; the
                    // comment column always comes last.
                    if (VersionSystem.PubMainVersion == "GM")//制造业，新五大
                    {
                        gridColumns.Add(ConcreteColumn("车间编号", "wusercode"));
                        gridColumns.Add(ConcreteColumn("设备编号", "fixusercode"));
                    }
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    break;
                #endregion

                #region 8.10.1
                case 9://货位
                    gridColumns.Add(ConcreteColumn("货位编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("货位全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("简名", "name"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    break;
                #endregion

                #region 制造业，新五大
                case 10://车间
                    gridColumns.Add(ConcreteColumn("车间编号", "usercode"));
                    gridColumns.Add(ConcreteColumn("车间全名", "fullname"));
                    gridColumns.Add(ConcreteColumn("助记码", "namepy"));
                    gridColumns.Add(ConcreteColumn("备注", "comment"));
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Rebuilds every grid column in a fixed order: a hidden sequence column, the selection
        /// checkbox column, then one read-only column per gridColumns entry, in list order.
        /// </summary>
        private void IniGrid()
        {
            // Must run first so that gridColumns matches the current dropdown value before the
            // columns are generated from it.
            InitialBaseColumnInfo();
            this.Form.grid.Columns.Clear();
            // The sequence column is hidden in the grid, the designer and reports. It is bound to
            // the field named leveal.
            XWNumberColumn number = new XWNumberColumn();
            number.IsVisible = false;
            number.DesignVisible = false;
            number.ReportVisible = false;
            number.DataField = "leveal";
            number.NumberType = NumberType.Sequence;
            this.Form.grid.Columns.Add(number);

            // Several handlers look this column up by its field name selectd through FindColumn,
            // so renaming it here would break those lookups.
            MultiSelectColumn column = new MultiSelectColumn();
            column.ShowHeaderCheckBox = true;
            column.DataField = "selectd";
            column.IsReadOnly = false;
            column.AllowSort = false;
            this.Form.grid.Columns.Add(column);//2.保留首行多选复选框,防止二次导入添加

            for (int i = 0; i < gridColumns.Count; i++)
            {
                // Only inventory (value 0) gets numeric columns, and only for captions in this
                // set. Every other caption becomes a text column.
                if (AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value) == 0 &&
                    (((gridColumns[i] as HashObject).GetValue<string>("caption", string.Empty)).In(new string[] { "单位关系1", "单位关系2", "存货税率(%)" })))
                {
                    XWNumberColumn column0 = new XWNumberColumn();
                    column0.Caption = (gridColumns[i] as HashObject).GetValue<string>("caption");
                    column0.DataField = (gridColumns[i] as HashObject).GetValue<string>("fieldName");
                    column0.IsReadOnly = true;
                    //设置数字格式的字段的小数位数
                    if (column0.Caption.Contains("单位关系"))
                        column0.DecimalScale = 8;
                    else
                    {
                        // Numeric captions other than the unit relations get two decimals and show
                        // blank for zero. Unit relations get eight decimals.
                        column0.DecimalScale = 2;
                        column0.DisplayEmptyForZero = true;
                    }
                    this.Form.grid.Columns.Add(column0);
                }
                else
                {
                    TextColumn column1 = new TextColumn();
                    column1.Caption = (gridColumns[i] as HashObject).GetValue<string>("caption");
                    column1.DataField = (gridColumns[i] as HashObject).GetValue<string>("fieldName");
                    column1.IsReadOnly = true;
                    // Captions of five or more characters get an explicit width of 100 + length -
                    // 50. For 十一级批发价, which has 6 characters, that is 100 + 6 - 50 = 56. Shorter
                    // captions keep the default width.
                    if (column1.Caption.Length >= 5)
                        column1.Width = new DataGridLength(100 + column1.Caption.Length - 50);
                    this.Form.grid.Columns.Add(column1);//3.
                }
            }
            // The checkbox column is visible only when the grid holds records; with 0 records it
            // is hidden.
            this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
        }

        /// <summary>
        /// 业务下拉框变更处理
        /// </summary>
        internal void DoDDLChange(object sender, EventArgs e)
        {
            // Changing the type discards the loaded rows and the file label, because the old rows
            // do not match the new columns. Import stays disabled until a file is opened again,
            // while export is available at once.
            this.Form.edtGoodsProp.IsVisible = false;
            this.Form.grid.Clear();
            this.Form.btnImport.IsEnabled = false;
            this.Form.btnExport.IsEnabled = true;//可导出
            // The column rebuild reads the newly selected dropdown value.
            IniGrid();//初始化Grid表格及排序控件
            IniControls();
            this.Form.lblFileName.Text = "";
            this.Form.lblFileName.Hint = "";
            this.Form.lblFileName.IsVisible = false;
            //处理是否显示覆盖导入按钮，只有存货基础资料才显示，而且客户商非区分公司的情况下
            this.Form.chkCoverImport.IsVisible = (AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value) == 0 && !this.FCompanyFlag);
        }

        /// <summary>
        /// 数据显示（导出的数据与导入的列对应，所以，必须与InitialGridColumnInfo保持一直）
        /// </summary>
        internal void DoQueryClick(object sender, EventArgs e)
        {
            // Asks the service for the existing records of the selected type so they can be viewed
            // and exported.
            HashObject hash = new HashObject();
            // The dropdown value indexes basemode directly: value 0 sends "P" and value 6 sends
            // "K". A value outside 0 to 10 throws IndexOutOfRangeException.
            hash["cMode"] = this.basemode[AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value)];
            hash["TypeID"] = "00000";
            #region 数据显示
            // The callback replaces the grid data. The checkbox column appears only if rows came
            // back.
            this.Service.GetBaseInfoForExport(hash, delegate(IList result)
            {
                this.Form.grid.DataSource = result;
                if (this.Form.grid.FindColumn("selectd") != null)
                    this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
            });

            // These resets do not depend on the result. The rows now come from the database rather
            // than a file, so the file label is hidden, import is off and export is on.
            this.Form.lblFileName.Text = "";
            this.Form.lblFileName.Hint = "";
            this.Form.lblFileName.IsVisible = false;
            this.Form.btnImport.IsEnabled = false;
            this.Form.btnExport.IsEnabled = true;
            this.Form.edtGoodsProp.IsVisible = false;
            #endregion
        }

        #endregion

        #region 按钮事件
        /// <summary>
        /// Exports the currently selected grid rows, along with the column descriptors, the type's
        /// display name, the column count and the type value. The service returns a string that
        /// becomes the url parameter of the download page.
        /// </summary>
        internal void DoExportClick(object sender, EventArgs e)
        {
            IList selectedItems = this.Form.grid.SelectedItems;//20131115
            //增加显示提示，149002012——9099
            this.Service.ShowWaiting(null, "正在导出基本信息模板");//由于导出的表格数据会改变DataGrid的内容 故此处做了特殊处理
            this.Service.ExportBaseInfo(selectedItems, gridColumns, this.Form.ddlBaseInfoName.Text, this.gridColumns.Count, AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value),
                delegate(string result)
                {
                    // The returned string is URL-encoded before it goes into the query string, so
                    // characters such as & or spaces cannot split the parameter.
                    MessageBox.Show("模板生成成功，即将跳转到下载页面。", () => BrowserUtils.Navigate(string.Format("DownloadBaseInfoDemo.gspx?url={0}",
                        BrowserUtils.UrlEncode(result))));
                });
            this.Service.EnableShowWaiting = false;
        }

        /// <summary>
        /// Lets the user pick a workbook and checks its name. It then uploads the file and asks the
        /// service to parse it against gridColumns, and the parsed rows fill the grid.
        /// </summary>
        internal void DoOpenClick(object sender, EventArgs e)
        {
            //打开选择文件对话框           
            FileInfo fileInfo = FileUtils.SelectFile("Excel files (*.xls,*.xlsx)|*.xls;*.xlsx");
            // Cancelling the dialog gives null and leaves the grid as it was.
            if (fileInfo == null)
                return;

            //数据合法性检查
            #region 数据合法性检查
            //a.基础资料模板文件类型判断（xls）
            bool hasError = false;
            // A name with no dot is invalid. Otherwise the part before the last dot may be at most
            // 64 characters. For "goods.v2.xlsx", the base is "goods.v2" (8 characters) and the
            // suffix is "xlsx".
            if (fileInfo.Name.LastIndexOf(".") < 0)
                hasError = true;
            else
            {
                //检查文件名长度
                UIUtils.CheckError(fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")).Length > 64, "文件名不能超过64个字符。");
                string suffix = fileInfo.Name.Substring(fileInfo.Name.LastIndexOf(".") + 1);//2013-03-14:*FIX*8.0不能导入"xlsx"文件（Excel2007）
                // The comparison is case-sensitive, so "data.XLSX" is treated as invalid.
                hasError = (suffix != "xls" && suffix != "xlsx");
            }

            UIUtils.CheckError(hasError, "该文件不是有效的基本信息模板文件。");
            #endregion

            //读取文件数据               
            #region 将数据填入Grid表格中
            this.Form.grid.Clear();
            // The grid is emptied before the upload, so the checkbox column stays hidden until
            // parsed rows arrive.
            this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
            //添加哦文件路径参数
            IList<FileInfo> files = new List<FileInfo>();
            files.Add(fileInfo);

            // The uploader's own progress display is turned off. The service's waiting message
            // appears once the upload finishes.
            MultiFileUploader uploader = new MultiFileUploader();
            uploader.IsProgressorVisible = false;
            try
            {
                uploader.Upload(files, delegate()
                {
                    this.Service.ShowWaiting(null, "正在进行数据合法性检查");
                    // Only the file name is passed to the service, together with gridColumns and
                    // its count, so the parsed rows use the same field names the grid columns are
                    // bound to.
                    this.Service.OpenFile(fileInfo.Name, gridColumns, AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value),
                             this.gridColumns.Count, delegate(IList result0)
                             {
                                // Missing mnemonic codes are filled in before the rows are bound.
                                result0 = FormatNamePy(result0);//格式化名拼音
                                this.Form.grid.DataSource = result0;
                                this.Form.lblFileName.IsVisible = true;
                                this.Form.lblFileName.Text = "文件名：" + fileInfo.Name;
                                this.Form.lblFileName.Hint = "文件名：" + fileInfo.Name;
                                // The goods-property editor is shown only when the loaded file is
                                // an inventory file.
                                this.Form.edtGoodsProp.IsVisible = (AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value) == 0);
                                // After a file loads, import is allowed and export is blocked.
                                // Export returns only after a type change or a query.
                                this.Form.btnImport.IsEnabled = true;
                                this.Form.btnExport.IsEnabled = false;
                                this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
                             });
                });
            }
            catch
            {
                // When starting the upload throws, a retry message is shown, and the form
                // refreshes once it is closed.
                MessageBox.Show("文件打开失败，请稍后重试。若打开的文件正被使用，请先关闭。", () => this.Form.Refresh());
            }
            #endregion
        }

        /// <summary>
        /// 格式化用于记忆码
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private IList FormatNamePy(IList result)
        {
            int cMode = AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value);

            // The type value is read again here. Null input and process rows (value 8) are
            // returned unchanged.
            if (result == null || cMode == 8)//add cMode==8表示工序
                return result;


            for (int i = 0; i < result.Count; i++)
            {
                IHashObject tempHash = result[i] as HashObject;
                // Every row must carry a namepy entry, because ToString on a null value throws.
                // Only empty codes are regenerated from fullname; codes supplied in the file are
                // kept.
                if (string.IsNullOrEmpty(tempHash["namepy"].ToString()))//add|20140512：修改存货资料生成助记码逻辑
                {
                    // Category types 3, 5 and 7 use the overload with a length argument of 50. All
                    // other types use the two-argument form.
                    switch (cMode)
                    {
                        case 3://往来单位类别
                        case 5://客户类别
                        case 7://供应商类别
                            tempHash["namepy"] = StringUtils.GetPinyinCode(tempHash.GetValue<string>("fullname"), false, Decimal.ToInt32(50));//50，第二位实名描述，最多支持50字
                            break;
                        default:
                            tempHash["namepy"] = StringUtils.GetPinyinCode(tempHash.GetValue<string>("fullname"), false);
                            break;
                    }
                }
                // For inventory, unit-relation values are converted to doubles so that the
                // eight-decimal numeric columns built in IniGrid bind numbers. For example, "12"
                // becomes 12.0.
                if (cMode == 0)
                {
                    tempHash["unitrate1"] = AppUtils.ToDouble(tempHash.GetValue<string>("unitrate1"));
                    tempHash["unitrate2"] = AppUtils.ToDouble(tempHash.GetValue<string>("unitrate2"));
                }
                // Each row is written back at its own index, so the list keeps its length and
                // order.
                result[i] = tempHash;
            }
            return result; 
        }
        #region **Fix转载单据类型未同步问题** 108382013-11-18
        /// <summary>
        /// Scans the selected rows of a supplier (1) or customer (2) import for conflicting
        /// settlement terms and collects one warning per conflicting row. runOk is called straight
        /// away when there are no warnings, and otherwise only after the user answers OK.
        /// </summary>
        private void CheckBtypeSettleMode(int cMode, Action runOk)
        {
            MessageComm messages = new MessageComm();

            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                if (this.Form.grid.GetRowSelected(i) == true)
                {
                    IHashObject row = this.Form.grid.GetRowData(i);
                    string temp = string.Empty;
                    // Chooses the caption wording: the payment term for suppliers, the receipt
                    // term for any other cMode.
                    if (cMode == 1)
                    {
                        temp = "付款期限";
                    }
                    else
                    {
                        temp = "收款期限";
                    }
                    string msg = string.Empty;
                    // A field counts as set when its text is anything other than "0", including an
                    // empty value. The branches run from the three-field case down, so a row gets
                    // at most one message. The day term wins in every pair except month versus
                    // monthly date. Example: rdate "30", rdate3 "0", mdate "15" skips the first
                    // two branches and hits the third.
                    if (row.GetValue<string>("rdate") != "0" && row.GetValue<string>("rdate3") != "0" && row.GetValue<string>("mdate") != "0")
                    {
                        // The row number in the message is the grid row index plus one.
                        msg = string.Format("模板第{0}行[{1}-天]、[{1}-月]和[月结日期]都不为空，默认结账方式改为[{1}-天]，是否继续？",
                            (i + 1), temp);
                        messages.AddMsg(msg);
                    }
                    else if (row.GetValue<string>("rdate") != "0" && row.GetValue<string>("rdate3") != "0")
                    {
                        msg = string.Format("模板第{0}行[{1}-天]和[{1}-月]都不为空，默认结账方式改为[{1}-天]，是否继续？",
                            (i + 1), temp);
                        messages.AddMsg(msg);
                    }

                    else if (row.GetValue<string>("rdate") != "0" && row.GetValue<string>("mdate") != "0")
                    {
                        msg = string.Format("模板第{0}行[{1}-天]和[月结日期]都不为空，默认结账方式改为[{1}-天]，是否继续？",
                            (i + 1), temp);
                        messages.AddMsg(msg);
                    }
                    else if (row.GetValue<string>("rdate3") != "0" && row.GetValue<string>("mdate") != "0")
                    {
                        msg = string.Format("模板第{0}行[{1}-月]和[月结日期]都不为空，默认结账方式改为[{1}-月]，是否继续？",
                            (i + 1), temp);
                        messages.AddMsg(msg);
                    }

                }
            }

            // Any answer other than OK leaves runOk uncalled, so the import stops there.
            if (messages.HasMsg())
            {
                messages.ConfirmOkCancel();
                messages.OnSettled += (InfoResult) =>
                {
                    if (InfoResult == TMessageResult.OK)
                    {
                        runOk();
                    }
                };
            }
            else
            {
                runOk();
            }
        }


        #endregion

        /// <summary>
        /// 导入基础数据之前的处理
        /// </summary>
        /// <param name="cMode">基础资料类型</param>
        private void BeforeConfirmImport(int cMode ,Action runOk)
        {
            // Only supplier and customer imports go through the settlement check. Every other type
            // continues immediately.
            if (cMode.In(new int[] { 1, 2}))//1：供应商资料；2：客户资料
            {               
                CheckBtypeSettleMode(cMode,runOk);
            }
            else
            {
                runOk();
            }
        }
        /// <summary>
        /// 取得Grid Rows的数据
        /// </summary>
        /// <returns></returns>
        private IList GetGridData()
        {
            // Collects the selected, non-empty grid rows as clones, each tagged with its 1-based
            // grid position.
            IHashObjectList list = new HashObjectList();

            // Iterates RowCount, which covers every grid row including empty ones; empty rows are
            // skipped.
            for (int i = 0; i <= this.Form.grid.RowCount - 1; i++)
            {
                if (this.Form.grid.IsEmptyRow(i))//判断空行
                    continue;

                IHashObject row = this.Form.grid.GetRowData(i);
                if (row != null && this.Form.grid.GetRowSelected(i))//2.保留首行选中的行,防止二次选中添加行
                {
                    // RowNo is set before cloning so the copy carries it. The third grid row gets
                    // RowNo 3 even when the rows above it are unselected.
                    row["RowNo"] = i + 1;
                    list.Add(row.Clone());
                }
            }
            return list;
        }

        /// <summary>
        /// 权限编辑处理，导入时如有基础资料又更改权限的话处理
        /// </summary>
        private void CheckEditLimit(Action action)
        {
            // Matters only when cover import is ticked. If the service check with code 1023
            // returns true, the user is offered import in add mode instead. The continuation is
            // passed as the confirm handler, so the import carries on only through that dialog.
            if (this.Form.chkCoverImport.IsChecked && this.Service.CheckEditLimit(1023))
            {
                string message = "你没有修改该基础资料的权限，是否以新增方式导入？";
                Action _action = () =>
                {
                    // The box is unticked before the action runs, so the checks in DoImportClick
                    // see add mode and apply the add-permission check.
                    this.Form.chkCoverImport.IsChecked = false;
                    action();
                };
                MessageBox.ConfirmOk(message, new MessageBoxShowClosedHandler(_action));
            }
            else
                action();
        }

        /// <summary>
        /// Runs the import chain: edit permission, add permission, row validation, settlement
        /// check, final confirmation, then the service call. Each step continues in a callback of
        /// the one before it.
        /// </summary>
        internal void DoImportClick(object sender, EventArgs e)
        {
            this.Form.btnImport.Focus();//触发edtFormat_Olostfocus事件
            // The type value is captured once, and the closures below use this copy. BaseName, by
            // contrast, is read from the dropdown text later.
            int cMode = AppUtils.ToInt32(Form.ddlBaseInfoName.Value);
            
            CheckEditLimit(() =>
            {
                // The add-permission check applies only in add mode. A true result from
                // CheckDetailLimit blocks the import with this message, and types that
                // CheckDetailLimit does not map never block.
                UIUtils.CheckError(this.Form.chkCoverImport.IsChecked == false && this.CheckDetailLimit(),
                                        "你没有增加该基础资料的权限，请先在权限设置中设置。");

                IList list = GetGridData();
                //检查列状态
                UIUtils.CheckError(list.Count == 0 && this.Form.grid.RecordCount > 0, "请至少选择一条你要导入的数据。");
                UIUtils.CheckError(list.Count == 0, "没有可以导入的数据。");
                UIUtils.CheckError(list.Count == 1 && !(list[0] as HashObject).ContainsKey("fullname"), "没有可导入的数据。");

                BeforeConfirmImport(cMode, () =>
                {
                    #region 点击“确定”按钮
                    // The form's saved values form the base of the request; count, cMode and
                    // BaseName are added on top.
                    IHashObject hash = this.Form.SaveData();
                    hash["count"] = list.Count;
                    hash["cMode"] = cMode;
                    hash["BaseName"] = this.Form.ddlBaseInfoName.Text;
                    // The row list and the column count are attached only after the user confirms.
                    MessageBox.ConfirmOk("是否将所选基本信息导入到当前账套中？", delegate
                    {
                        //先取得要导入的数据
                        hash["list"] = list;
                        hash["gridcolcount"] = gridColumns.Count;
                        try
                        {
                            // The cover flag is read at call time, after CheckEditLimit may
                            // already have cleared it.
                            this.Service.ImportToDataBase(hash, gridColumns, this.Form.chkCoverImport.IsChecked, delegate(IHashObject result)
                            {
                                // A negative nRet means failure; a missing nRet counts as 0. The
                                // errmsg of each ErrList entry is collected into one error
                                // display.
                                if (result.GetValue<int>("nRet", 0) < 0)
                                {
                                    MessageComm message = new MessageComm();
                                    IList ErrList = result.GetValue<IList>("ErrList");
                                    foreach (IHashObject i in ErrList)
                                    {
                                        message.AddMsg(i.GetValue<string>("errmsg", ""));
                                    }
                                    if (message.HasMsg())
                                        message.ShowErrorMsg();
                                }
                                else
                                {
                                    // After an inventory import, the four custom-field visibility
                                    // settings are reloaded from the service.
                                    if (cMode == 0)
                                        RefreshAllCustomVisible();//如果是存货资料则刷新

                                    // The count shown is the number of rows sent, not a figure
                                    // returned by the server. The grid is cleared only after this
                                    // message is closed.
                                    MessageBox.Show(string.Format("数据写入结束，有{0}条记录引入。", list.Count), delegate { this.Form.grid.Clear(); });//20131118，122677 导入成功后，弹出成功提示框 改为点击 《确定》按钮后清空界面上的数据 原来提示“是否继续导入服务合同基础资料”会有死循环，因为每次操作界面都会恢复数据；因此取消此操作，改为《取消》按钮
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // On an exception thrown during the call, the checkbox column is
                            // resynced before the error is rethrown as a new Exception carrying
                            // only the message.
                            this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
                            throw new Exception(ex.Message);
                        }
                    });
                    #endregion 
                });
            });
        }
        private void RefreshAllCustomVisible()
        {
            // Expects a sequence of booleans ordered Custom1 to Custom4, with at least four
            // entries. Cast throws InvalidCastException while enumerating any element that is not
            // a bool.
            IList<bool> list = this.Service.GetCustomVisible().Cast<bool>().ToList();
            ClientSettings.Custom1Visible = list[0];
            ClientSettings.Custom2Visible = list[1];
            ClientSettings.Custom3Visible = list[2];
            ClientSettings.Custom4Visible = list[3];
        }
        /// <summary>
        /// 判断是否有增加基础资料表的权限
        /// </summary>
        /// <returns></returns>
        private bool CheckDetailLimit()
        {
            // Maps the type value to a menu code for the permission query: 0 to 1023, 1 to 1021, 2
            // to 1020, 9 to 2109. Any other type returns false without calling the service.
            int cLimitMpoint = AppUtils.ToInt32(this.Form.ddlBaseInfoName.Value);
            int nMenuNO = 0;
            switch (cLimitMpoint)
            {
                case 0://货品
                    nMenuNO = 1023;
                    break;
                case 1://供应商
                    nMenuNO = 1021;
                    break;
                case 2://客户
                    nMenuNO = 1020;
                    break;
                case 9://货位
                    nMenuNO = 2109;
                    break;
                default:
                    return false;
            }
            // The service result is returned unchanged. DoImportClick treats true as lacking add
            // permission.
            return this.Service.GetDetailLimit(nMenuNO);
        }

        private void ShowErrorMessage()
        {
            MessageBox.Show("数据写入结束，有0条记录引入。");
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp(@"文件/基本信息导入", false);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }
        internal void OnFormChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the checkbox column in step with the record count after each data bind.
        /// </summary>
        internal void OnAfterDataBind(object sender, EventArgs e)
        {
            this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
        }

        /// <summary>
        /// After the column configuration is reset, the columns are rebuilt from the current type
        /// and the existing data source is bound again, so loaded rows stay visible.
        /// </summary>
        internal void OnConfigResetted(object sender, EventArgs e)
        {
            IniGrid();
            this.Form.grid.Refresh(this.Form.grid.DataSource);
            if (this.Form.grid.FindColumn("selectd") != null)
                this.Form.grid.FindColumn("selectd").IsVisible = this.Form.grid.RecordCount > 0;
        }
		#endregion
	
	}
}
