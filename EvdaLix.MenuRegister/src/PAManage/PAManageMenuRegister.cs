/*
 * Registers the fixed-asset menu entries. Each call hands MenuFunc.RegistorMenu a caption and the
 * Type meant to handle it. The entries cover base settings, asset additions, reductions and
 * changes, impairment, workload input, depreciation and its reversal, and the asset list and
 * reports.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public static class PAManageMenuRegister
    {
        /// <summary>
        /// Holds no state of its own. It makes fourteen RegistorMenu calls in a fixed order, and a
        /// second call repeats all of them with the same caption and Type pairs.
        /// </summary>
        public static void Register()
        {
            //设置菜单................................................

            //固定资产基础档案设置
            MenuFunc.RegistorMenu("固定资产类别", typeof(FixedAssetBaseOptionMenu));

            //固定资产增减方式设置
            MenuFunc.RegistorMenu("固定资产增减方式", typeof(FixedAssetUpDownMenu));

            //固定资产使用状况设置
            MenuFunc.RegistorMenu("固定资产使用状况", typeof(FixedAssetUseStateMenu));

            //进入固定资产初始数据设置界面
            MenuFunc.RegistorMenu("固定资产初始数据", typeof(FixedAssetBeginMenu));

            //进入固定资产增加录入界面
            MenuFunc.RegistorMenu("固定资产增加", typeof(FixedAssetBeMoreMenu));

            //进入固定资产减少录入界面
            MenuFunc.RegistorMenu("固定资产减少", typeof(FixedAssetBeLessMenu));

            //进入固定资产变更录入界面
            MenuFunc.RegistorMenu("固定资产变更", typeof(FixedAssetChangeMenu));

            //进入固定资产减值准备录入界面
            MenuFunc.RegistorMenu("固定资产减值准备", typeof(FixedAssetPrepareDevalueMenu));

            //固定资产工作量录入界面
            MenuFunc.RegistorMenu("工作量录入", typeof(WorkTimeInputMenu));

            //固定资产计提折旧
            MenuFunc.RegistorMenu("计提折旧", typeof(FixedAssetDepreciationMenu));

            //固定资产反计提折旧
            MenuFunc.RegistorMenu("反计提折旧", typeof(FixedAssetDeDepreciationMenu));

            //固定资产清单
            MenuFunc.RegistorMenu("固定资产清单", typeof(FixedAssetBillMenu));

            //固定资产折旧表
            MenuFunc.RegistorMenu("固定资产折旧表", typeof(FixedAssetBecomeOldMenu));

            //固定资产累计工作量查询
            MenuFunc.RegistorMenu("固定资产累计工作量查询", typeof(FixedAssetWorkTimeTotal));
        }
    }
}
