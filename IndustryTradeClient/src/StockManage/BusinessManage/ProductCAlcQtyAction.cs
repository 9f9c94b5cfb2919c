/*
 * Runs the form that works out how many units of an assembly a template allows. It loads the
 * templates for a stock item into a combo box and the chosen template's rows into the grid. It
 * then shows the smallest configqty/qty1 ratio across those rows. Initialize reads id and ptypeid
 * from the page parameters, and LoadAllTemplate must run before GetInfo because it may set id.
 * Changing the item or the template reruns the same chain. For printing, it adds template code,
 * template name and item full name as master fields before the detail data and the report run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using IndustryTradeServer.StockManage.BusinessManage.Proxy;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.StockManage.BusinessManage
{
    public class ProductCAlcQtyAction : PageAction<ProductCAlcQtyForm, ProductCAlcQtyServiceProxy>, IPrintReportInterceptor
    {

        /// <summary>
        /// Template currently shown. GetInfo treats 0 as no template and leaves the form empty.
        /// </summary>
        private int id;
        /// <summary>
        /// Stock item whose templates fill the combo box. It is set from the page parameters and
        /// from the item editor.
        /// </summary>
        private string ptypeid;
        /// <summary>
        /// usercode, fullname and pfullname are cached by GetInfo and read only when printing.
        /// </summary>
        private string usercode;
        private string fullname;
        private string pfullname;

        /// <summary>
        /// 创建Form实例
        /// </summary>
        /// <returns></returns>
        protected override ProductCAlcQtyForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ProductCAlcQtyForm>("StockManage/BusinessManage/ProductCAlcQty.gaml");
        }

        public ProductCAlcQtyAction(ProductCAlcQtyForm form)
            : base(form)
        {
        }

        public ProductCAlcQtyAction()
        {
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public override void Initialize()
        {

            base.Initialize();
            this.id = this.PageParams.GetValue<int>("id");
            this.ptypeid = this.PageParams.GetValue<string>("ptypeid");
            // LoadAllTemplate may overwrite id, so it must come before GetInfo, which reads it.
            LoadAllTemplate();
            GetInfo();
            CommonFunc.SetXWGridRightDisableFields(this.Form.grid);

        }

        /// <summary>
        /// 装入全部模板
        /// </summary>
        private void LoadAllTemplate()
        {
            this.Form.cmbTemplate.DataSource = this.Service.GetAllTemplate(ptypeid);
            // A positive id keeps the caller's template. Otherwise the first template is taken
            // when any exist, and id stays unchanged when the list is empty.
            if (this.id > 0)
            {
             
                // Match the template whose value equals the id passed in. If no item matches,
                // IndexOf on a null item returns -1 and nothing is selected. Convert.ToInt32 reads
                // the value over the full range of the id.
                ListItem listItem = this.Form.cmbTemplate.Items.AsQueryable().Cast<ListItem>().SingleOrDefault(o => Convert.ToInt32(o.Value) == this.id);
                this.Form.cmbTemplate.SelectedIndex = this.Form.cmbTemplate.Items.IndexOf(listItem);
            }
            else if (this.Form.cmbTemplate.ItemCount > 0)
            {
                this.Form.cmbTemplate.SelectedIndex = 0;
                // Syncs id with the first item so GetInfo loads its rows.
                this.id = (this.Form.cmbTemplate.SelectedItem as IHashObject).GetValue<int>("id");
            }
        }

        /// <summary>
        /// 取得组装模板信息
        /// </summary>
        private void GetInfo()
        {
            // The grid is cleared first, so a missing template leaves it empty.
            this.Form.grid.Clear();
            if (this.id == 0)
            {
                this.Form.lblQty.Text = string.Empty;
                this.usercode = string.Empty;
                this.fullname = string.Empty;
                // With no template, the printed item name falls back to the editor's text.
                this.pfullname = this.Form.edtPtype.Text;
            }
            else
            {
                IList list = this.Service.GetProdureDly(this.id);
                // No rows means the template is not an assembly template or was deleted. The label
                // and cached names then keep their previous values.
                if (list.Count <= 0)
                {
                    Galbenia.Windows.Common.MessageBox.Show("您选择的模板不是组装模板或者已经被其他用户删除，请重新选择。");
                    return;
                }
                // Only the first row supplies the code and names used for printing.
                IHashObject hash = list[0] as IHashObject;
                this.usercode = hash.GetValue<string>("nusercode");
                this.fullname = hash.GetValue<string>("nfullname");
                this.pfullname = hash.GetValue<string>("fullname");
                this.Form.grid.DataSource = this.Service.DoQuery(this.id);
                // Calculate reads grid rows, so it must run after DataSource is set.
                this.Calculate();
            }
        }

        /// <summary>
        /// gid检测配比数量
        /// </summary>
        internal void DoCalc(object sender, EventArgs e)
        {
            // Event handler that recomputes the quantity from the grid's current rows.
            this.Calculate();
        }

        /// <summary>
        /// 计算组装数量
        /// </summary>
        private void Calculate()
        {
            double configqty = 0;
            double qty1 = 0;
            double preQty = 0;
            double minQty = 0;
            // Each row's configqty/qty1 is how many units that component allows. Negatives count
            // as 0, and the smallest ratio is the result. For example, rows 10/4 = 2.5 and 6/2 = 3
            // give 2.5.
            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                IHashObject record = this.Form.grid.GetRowData(i);
                configqty = record.GetValue<double>("configqty");
                qty1 = record.GetValue<double>("qty1");
                preQty = configqty / qty1;
                if (preQty < 0)
                    preQty = 0;
                // The first row seeds the minimum. With no rows, minQty stays 0 and the label
                // shows 0.
                if (i == 0)
                    minQty = preQty;
                if (minQty > preQty)
                    minQty = preQty;
            }
            // Values below 0.00005 show as 0, and values from 0.00005 up to 0.0001 show as 0.0001.
            // For example, 0.00007 shows 0.0001, and anything larger prints unrounded.
            if (minQty < 0.00005)
                this.Form.lblQty.Text = "0";
            else if ((minQty >= 0.00005) && (minQty < 0.0001))
                this.Form.lblQty.Text = "0.0001";
            else
                this.Form.lblQty.Text = minQty.ToString();

        }

        internal void OnEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event stops the Enter key's default handling.
            e.Cancel = true;
        }

        internal void DoExit(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void AfterBind(object sender, EventArgs e)
        {
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Shows the item from the page parameters, with its full name looked up in local base
            // info.
            this.Form.edtPtype.Value = ptypeid;
            this.Form.edtPtype.Text = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", ptypeid); 
            
        }

        /// <summary>
        /// 装入打印单据相关的基本信息
        /// </summary>
        /// <param name="e"></param>
        private void LoadPrintMasterData( ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //加载报表共同字段
            PrintCommon.LoadPrintMasterData(ref e);
            //加载基本字段
            MasterFieldData field = new MasterFieldData();
            //第一个字段,模板编号
            field.name = "模板编号";
            // Each field uses its name as dataField, and the same name/value pair is added to
            // MasterData.
            field.dataField = field.name;
            field.value = this.usercode;
            e.MasterFields.Add(field);
            e.MasterData.Add(field.name, field.value);

            //第二个字段,模板名称
            field = new MasterFieldData();
            field.name = "模板名称";
            field.dataField = field.name;
            field.value = this.fullname;
            e.MasterFields.Add(field);
            e.MasterData.Add(field.name, field.value);

            //第三个字段，存货全名
            field = new MasterFieldData();
            field.name = "存货全名";
            field.dataField = field.name;
            field.value = this.pfullname;
            e.MasterFields.Add(field);
            e.MasterData.Add(field.name, field.value);

        }

        #region 单据打印
        /// <summary>
        /// 单据打印前调用用,业务系统实现此方法，完成单据打印的数据装入
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            //装入所有相关字段
            this.LoadPrintMasterData(ref e);
            //装入明细表记录，carpa3.7报表类型为新类型，其他为旧类型
            if (e.Sender.IsUsingCarpaReport)
            {
                // The sender's IsUsingCarpaReport flag picks the newer Carpa detail loader or the
                // older one.
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
            {
                PrintCommon.LoadOldPrintDetailData(ref e);
            }
            //报表调用
            e.DoReport();
        }
        #endregion

        #region 单据打印
        /// <summary>
        /// 单据打印后调用,业务系统实现此方法，完成单据打印后的处理
        /// </summary>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 模板选择事件
        /// </summary>
        internal void DoDropDownChange(object sender, EventArgs e)
        {
            // With nothing selected, the grid is emptied, while id and the label are left as they
            // were.
            if (this.Form.cmbTemplate.SelectedIndex < 0)
            {
                this.Form.grid.Clear();
                return;
            }
            // Takes the id from the selected item, then reloads rows and quantity.
            this.id = (this.Form.cmbTemplate.SelectedItem as IHashObject).GetValue<int>("id");
            this.GetInfo();
        }


        internal void DoPtypeChange(object sender, EventArgs e)
        {
            // id is reset so LoadAllTemplate picks the first template of the new item instead of
            // matching the old id.
            this.id = 0;
            this.ptypeid = Convert.ToString(this.Form.edtPtype.Value);
            this.LoadAllTemplate();
            this.GetInfo();

        }

        internal void DoPtypeSelectorInit(object sender, Galbenia.Windows.Controls.SelectorInitEventArgs e)
        { 

            // Limits the item selector to the assembly and disassembly options.
            e.Edit.SelectorPageParams["SelectOption"]= new List<BaseSelectOption>(){ BaseSelectOption.存货档案_组装件, BaseSelectOption.存货档案_拆卸件};

        }
    }
}
