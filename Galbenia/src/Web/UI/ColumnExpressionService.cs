/*
 * Web methods that test a user-entered column formula against a pager's data source before it is
 * accepted. Each method finds the source by pager id and builds an XWColumnExpression from
 * exprText and exprChinese. It then evaluates the expression once on sample data: the first row of
 * the queried table, or a record sent by the client. A return of true means nothing was thrown.
 * Any failure is rethrown either unchanged or as a fixed message, depending on
 * XWSettings.UseXiWa3.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;
using Galbenia.XiWa.Script.Internal;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.UI
{
    public class ColumnExpressionService : DbPageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public bool CheckExprValid(string pagerId, string exprText, string exprChinese)
        {
            // The as-cast yields null for a source of any other type, and that raises the
            // unsupported-type exception before any evaluation.
            DbPagerDataSourceBase source = GetPagerDataSource(pagerId) as DbPagerDataSourceBase;
            if (source == null)
                throw new Exception("不支持的数据源类型,数据源类型应继承于DbPagerDataSourceBase");

            else
            {
                try
                {
                    System.Data.DataTable dataTable = source.QueryData;
                    XWColumnExpression xwColumnExp = new XWColumnExpression(exprText, exprChinese, XWColumnExpressionContextType.DataRow);
                    // With an empty result set the expression is built but never evaluated, so
                    // only errors raised while constructing it are caught and true is returned.
                    if (dataTable.Rows.Count > 0)
                    {
                        xwColumnExp.Evaluate(dataTable.Rows[0]);
                    }
                    return true;
                }
                catch (System.Exception ex)
                {
                    // The same UseXiWa3 switch decides here and in CheckSpExprValid whether the
                    // caller gets the original exception or only the fixed message.
                    if (XWSettings.UseXiWa3)
                    {
                        throw ex;//显示详细的公式错误信息。
                    }
                    else
                    {
                        throw new System.Exception("公式非法，请检查！");//万一用户猜出来公式是什么，可以根据这个错误信息推导出原来公式...
                    }
                }

            }
        }

        [WebMethod]
        public bool CheckSpExprValid(string pagerId, string exprText, string exprChinese, HashObject record)
        {
            SpPagerDataSourceBase source = GetPagerDataSource(pagerId) as SpPagerDataSourceBase;
            if (source == null)
                throw new Exception("不支持的数据源类型,数据源类型应继承于SpPagerDataSourceBase");

            else
            {
                try
                {
                    XWColumnExpression xwColumnExp = new XWColumnExpression(exprText, exprChinese, XWColumnExpressionContextType.HashObject);
                    // An empty record skips evaluation, so the check then succeeds whenever the
                    // expression can be constructed in the HashObject context.
                    if (record .Count > 0)
                    {
                        xwColumnExp.EvaluateHashObject(record);
                    }
                    return true;
                }
                catch (System.Exception ex)
                {
                    if (XWSettings.UseXiWa3)
                    {
                        throw ex;//显示详细的公式错误信息。
                    }
                    else
                    {
                        throw new System.Exception("公式非法，请检查！");//万一用户猜出来公式是什么，可以根据这个错误信息推导出原来公式...
                    }
                }

            }
        }
    }
}
