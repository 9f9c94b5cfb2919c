/*
 * Base class for bill processing. It holds a database helper and a parameter object, and offers
 * two checks that scan a result hash for any non-empty error collection. It also declares virtual
 * save, update, delete, audit, draft, transfer, settle and check operations. Each virtual
 * operation here only returns a fresh DefaultRetData. A derived bill class overrides the ones it
 * supports, usually by taking the base result and filling it in; any operation it does not
 * override returns that default object.
 */
using System.Collections.Generic;
using System.Data;
using System.Collections;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process
{
    /// <summary>
    /// 主要负责单据核心规则验证，以及单据业务操作
    /// </summary>
    public class BillBaseProcess
    {
        /// <summary>
        /// Helper that derived operations queue parameters on and execute procedures through; it is
        /// set by the constructor.
        /// </summary>
        protected DbHelper dbHelper;
        /// <summary>
        /// Per-request bill data that the overrides read: voucher code, XML payloads, operator and
        /// audit opinion. Its retDataTable flag also decides which collection type HasErrMsg looks
        /// at.
        /// </summary>
        protected TBillProcessParam FBillProcessParams;

        public BillBaseProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
        {
            this.dbHelper = dbHelper;
            this.FBillProcessParams = ABillProcessParams;
        }

        /// <summary>
        /// 注意不要直接使用，提供给其他业务单据继承处理的
        /// </summary>
        public static bool HasErrMsgDefault(IHashObject data)
        {
            // Returns true at the first value that is an IList with at least one element. Values
            // of any other type are skipped, so an empty hash, or one holding only empty lists,
            // returns false.
            foreach (string key in data.Keys)
            {
                if (data[key] is IList)
                {
                    IList list = data[key] as IList;
                    if (list.Count > 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检测单据规则返回警告信息列表
        /// </summary>
        public bool HasErrMsg(IHashObject data)
        {
            foreach (string key in data.Keys)
            {
                // The flag is read for each key. When it is false, only non-empty IList values
                // count; when it is true, only DataTable values with at least one row count. The
                // same hash can therefore pass in one mode and fail in the other.
                if (!FBillProcessParams.retDataTable)
                {
                    if (data[key] is IList)
                    {
                        IList list = data[key] as IList;
                        if (list.Count > 0)
                            return true;
                    }
                }
                else
                {
                    // In table mode a list value is ignored, even a non-empty one.
                    if (data[key] is DataTable)
                    {
                        DataTable datatable = data[key] as DataTable;
                        if (datatable != null && datatable.Rows.Count>0)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 单据保存，底层数据交互处理    返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData SaveBill()
        {
            // Default result for bills that do not override this method; derived overrides call
            // the base first and then set retCode and errMessage on the object returned.
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据更新，底层数据交互处理    返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData Update()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        public virtual DefaultRetData Delete()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据保存，底层数据交互处理    返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData SaveAuditBill()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据更新，底层数据交互处理(审核状态)  返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData UpdateAudit()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据删除，底层数据交互处理(审核状态)  返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData DeleteAudit()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据保存并且审核关联操作，底层数据交互处理    返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData Auditing()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据保存并且审核关联操作，底层数据交互处理    返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData SaveAndAudit()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据反审核，底层数据交互处理
        /// </summary>
        public virtual DefaultRetData UnAuditing()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 单据驳回，底层数据交互处理
        /// </summary>
        public virtual DefaultRetData ReAuditing()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 草稿单据保存，底层数据交互处理    返回单据主键vcode值
        /// </summary>
        public virtual DefaultRetData SaveDraft()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 自动转单交互处理
        /// </summary>
        public virtual DefaultRetData TurnBill()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }

        /// <summary>
        /// 重新结算交互处理
        /// </summary>
        public virtual DefaultRetData ReSettle()
        {
            DefaultRetData returnData = new DefaultRetData();
            return returnData;
        }


        /// <summary>
        /// 单据基础校验，通过dbHelper获取关联表数据
        /// 各个单据实现
        /// </summary>
        public virtual DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // The default check returns an untouched result. Overrides receive their DbHelper as
            // this argument, separately from the field.
            DefaultRetData retData = new DefaultRetData();
            return retData;
        }
    }
}
