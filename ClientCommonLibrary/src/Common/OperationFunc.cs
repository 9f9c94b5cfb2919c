/*
 * Decides whether a bill can be kept as a draft from its VchType value. A missing or empty type
 * gives false. Eleven listed types are each passed to UIUtils.CheckError with their own message,
 * and the method returns true only after all eleven checks have run.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Common;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows.Controls.Primitives;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 单据操作统一方法封装类
    /// </summary>
    public static class OperationFunc
    {
        /// <summary>
        /// 检查单据是否可以暂存草稿
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool BillHasDraft(IHashObject obj)
        {
            // The type is first read as text so that a missing value returns false before the
            // integer read. Each later check passes a true condition only for the one matching
            // type.
            if (string.IsNullOrEmpty(obj.GetValue<string>("VchType")))
                return false;

            int vchType = obj.GetValue<int>("VchType");
            UIUtils.CheckError(vchType == 57, "“调价单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 38, "“应付费用分配单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 83, "“往来核销单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 161, "“估价入库单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 187, "“委外费用分配单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 201, "“库存期初结存单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 202, "“实物仓库期初结存单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 203, "“委托代销期初结存单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 204, "“期初未结算单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 146, "“送检单”不能存为草稿，请选择其他单据类型。");
            UIUtils.CheckError(vchType == 147, "“采购检验单”不能存为草稿，请选择其他单据类型。");
            return true;
        }
    }
}
