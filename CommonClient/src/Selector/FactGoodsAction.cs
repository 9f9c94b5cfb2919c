using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// Picker for goods in stock (工程零售弹出选货): the shared goods picker on FactGoodsService;
    /// GoodsInfoAction also asks for a stock quantity above zero when it is this picker.
    /// </summary>
    public class FactGoodsAction : GoodsInfoAction<FactGoodsForm, FactGoodsServiceProxy>
    {
        public FactGoodsAction(FactGoodsForm form)
            : base(form)
        {
        }

        public FactGoodsAction()
            : base()
        {
        }

        protected override FactGoodsForm CreateForm()
        {
            return GamlReader.LoadForm<FactGoodsForm>("Selector/FactGoods.gaml");
        }
    }
}
