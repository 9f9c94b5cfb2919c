/*
 * Adapts the generic base selector to voucher types, keyed by "VCH" and identified by the row
 * field "vtypeid". It loads its form from a markup file and sets its key fields before base
 * initialization. On a double-click it either drills into the clicked row's children or returns
 * that row as the only selection.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace CommonClient.Selector
{
    /// <summary>
    /// 凭证类型选择器的事件和方法等
    /// </summary>
    public class BillSelectorAction : BaseSelectorAction<BillSelectorForm,
        CommonServer.Selector.Proxy.BillSelectorServiceProxy>
    {
        public BillSelectorAction(BillSelectorForm form) : base(form) { }

        public BillSelectorAction() : base() { }

        protected override BillSelectorForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BillSelectorForm>("Selector/BillSelector.gaml");
        }

        public override void Initialize()
        {
            // These are set before base.Initialize so that the base setup runs with the voucher
            // key and full-name field.
            hashKey = "VCH";
            fullNameField = "vfullname";
            base.Initialize();        
        }

        protected override string GetBaseHashKey()
        {
            return "VCH";
        }

        /// <summary>
        /// 获取RowKeyValue
        /// </summary>
        /// <param name="rowData">行记录</param>
        protected override string GetGridRowKeyValue(Carpa.Collections.IHashObject rowData)
        {
            return rowData.GetValue<string>("vtypeid");
        }

        internal override void DoRowDblClick(object sender, System.EventArgs e)
        {
            Carpa.Collections.IHashObject vchObject = grid.SelectedRowData;

            if (vchObject == null)
                return;

            // The clicked row becomes the parent ID in both branches, so a refresh lists that
            // row's children.
            queryParams["parID"] = vchObject["vtypeid"].ToString();

            if (CheckSonnum(vchObject))
                //如果取消下级显示则刷新grid, 表示双击为查询下级， 否则相反
                DoRefreshGrid("", true);
            else
            {
                // A new list replaces any earlier selection, so exactly one record, the
                // double-clicked row, is returned.
                retRecords = new System.Collections.Generic.List<BaseInfo>();
                AddOneBaseInfo(grid.SelectedRowData);
                ReturnSelectedRecords();
            }
        }

        protected override string GetTypeNameFromGrid()
        {
            return "vchtype";
        }

        protected override string GetTypeIdField()
        {
            return "vtypeid";
        }
    }      
}
