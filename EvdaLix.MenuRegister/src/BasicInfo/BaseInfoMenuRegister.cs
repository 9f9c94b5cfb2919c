/*
 * Registers 31 menu entries by passing each Chinese caption and the menu type behind it to
 * MenuFunc.RegistorMenu from CommonClient.Common. The static class keeps no state of its own.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BasicInfo
{
    public static class BaseInfoMenuRegister
    {
        /// <summary>
        /// Makes one RegistorMenu call per line, in source order. Nothing here guards against a
        /// second call, so calling it twice repeats every registration, and MenuFunc alone decides
        /// what a repeated caption does.
        /// </summary>
        public static void Register()
        {
            MenuFunc.RegistorMenu("基本信息导入", typeof(ImportBaseInfoMenu));  
            MenuFunc.RegistorMenu("基础资料规则设置", typeof(BaseConfigMenu));  
            // The inner spaces pad two-character captions to the width of four-character ones.
            // They are passed as part of the string, so "部    门" and "部门" are different captions.
            MenuFunc.RegistorMenu("部    门", typeof(DtypeListMenu));
            MenuFunc.RegistorMenu("职    员", typeof(EmployeeListMenu));
            MenuFunc.RegistorMenu("地    区", typeof(AreaListMenu));
           
            MenuFunc.RegistorMenu("供 应 商", typeof(StypeListMenu));
            MenuFunc.RegistorMenu("客    户", typeof(CtypeListMenu));
            MenuFunc.RegistorMenu("仓    库", typeof(KtypeListMenu));
            MenuFunc.RegistorMenu("品    牌", typeof(BrandListMenu));
            MenuFunc.RegistorMenu("存货核算方法", typeof(GPTypeListMenu));
            MenuFunc.RegistorMenu("存货自定义项", typeof(CustomListMenu));
            MenuFunc.RegistorMenu("存货档案", typeof(PtypeListMenu));
            MenuFunc.RegistorMenu("存货条码打印", typeof(BarcodePrintMenu));
            MenuFunc.RegistorMenu("车    间", typeof(WTypeListMenu));
            MenuFunc.RegistorMenu("工    序", typeof(WPtypeListMenu));
            MenuFunc.RegistorMenu("工 作 组", typeof(WGtypeListMenu));
            MenuFunc.RegistorMenu("检验项目", typeof(TItypeListMenu));
            MenuFunc.RegistorMenu("存货售价设置", typeof(SetSalePriceMenu));
            MenuFunc.RegistorMenu("会计科目", typeof(AtypeListMenu));
            MenuFunc.RegistorMenu("项    目", typeof(MtypeListMenu));
            MenuFunc.RegistorMenu("外    币", typeof(UseForeignCurrencyMenu));
            MenuFunc.RegistorMenu("常用摘要", typeof(SummaryListMenu));
            MenuFunc.RegistorMenu("结算方式", typeof(JtypeListMenu));
            MenuFunc.RegistorMenu("自定义档案", typeof(UserDefinedSetMenu));
            MenuFunc.RegistorMenu("工序计划", typeof(WorkPlanListMenu));
            MenuFunc.RegistorMenu("货    位", typeof(PositionListMenu));
            MenuFunc.RegistorMenu("存货多编码", typeof(BtypeOtherCodeMenu));
            MenuFunc.RegistorMenu("存货价格设置", typeof(PtypePriceSettingMenu));
            MenuFunc.RegistorMenu("存货数量价格", typeof(PtypePromotionPriceMenu));
            MenuFunc.RegistorMenu("客户协议价", typeof(CustomerAgreeMentPriceMenu));
            // To add a menu, add one more call with its caption and type.
            MenuFunc.RegistorMenu("最小订购量", typeof(MinPurchaseQuantityMenu));
        }
    }
}
