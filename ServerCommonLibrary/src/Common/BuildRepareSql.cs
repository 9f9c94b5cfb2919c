/*
 * Turns a statement and a list of named, typed parameters into one sys.sp_executesql call written
 * as plain T-SQL text. Add appends SqlParam entries to paramList in order, and StdSql holds the
 * statement. The ExecSql getter rebuilds the whole call from both on each read. Clear empties the
 * list so an instance can be reused with a new statement.
 */
using System;
using System.Collections;

namespace ServerCommonLibrary.Common
{
    #region 构造语句
    public class SqlParam
    {
        public String ParamName;
        public String ParamType;
        public String ParamValue;
        public SqlParam() { }
    }

    public class BuildRepareSql
    {
        System.Collections.IList paramList = new ArrayList();

        public BuildRepareSql()
        {
            paramList.Clear();
        }

        public BuildRepareSql(String ASql)
        {
            paramList.Clear();
            this.StdSql = ASql;
        }

        private String _execSql;

        public String StdSql
        {
            get { return _execSql; }
            set { _execSql = value; }
        }

        public void Clear()
        {
            paramList.Clear();
        }

        /// <summary>
        /// Parameters keep the order they were added in, and adding the same name twice declares it
        /// twice.
        /// </summary>
        public void Add(String AParamName, String AParamType, String AParamValue)
        {
            SqlParam vSqlParam = new SqlParam();
            vSqlParam.ParamName = AParamName;
            vSqlParam.ParamType = AParamType;
            vSqlParam.ParamValue = AParamValue;
            paramList.Add(vSqlParam);
        }

        public String ExecSql
        {
            get
            {
                // With no parameters added only the statement is passed to sp_executesql.
                String vSql = "EXEC sys.sp_executesql N'{0}', {1}, {2}";
                String vSqlParam = "";
                String vSqlParamValue = "";
                for (int i = 0; i < paramList.Count; i++)
                {
                    SqlParam vSqlParam1 = (SqlParam)paramList[i];
                    // Doubling the braces lets the text built so far pass through the
                    // String.Format calls below unchanged; only the newly appended {0} and {1}
                    // slots are filled.
                    vSqlParam = vSqlParam.Replace("{", "{{").Replace("}", "}}");
                    vSqlParamValue = vSqlParamValue.Replace("{", "{{").Replace("}", "}}");
                    if (String.IsNullOrEmpty(vSqlParam))
                        vSqlParam = "{0} {1}";
                    else
                        vSqlParam += ", {0} {1}";

                    String vParamValue = vSqlParam1.ParamValue;
                    // The first parameter's fragment has no leading comma, and later ones are
                    // appended after ", ". A type written without a length, such as plain
                    // nvarchar, takes the '...' form.
                    if (String.IsNullOrEmpty(vSqlParamValue))
                    {
                        // Types containing "varchar(" are quoted as N'...'; any other type's value is
                        // quoted as '...' (SQL Server converts it to the parameter's type).
                        if (vSqlParam1.ParamType.ToLower().Contains("varchar("))
                            vSqlParamValue = "{0}=N'{1}'";
                        else
                            vSqlParamValue = "{0}='{1}'";
                    }
                    else
                    {
                        if (vSqlParam1.ParamType.ToLower().Contains("varchar("))
                            vSqlParamValue += ", {0}=N'{1}'";
                        else
                            vSqlParamValue += ", {0}='{1}'";
                    }

                    // Quotes in values are doubled so they stay inside the literal. A null value
                    // is formatted as empty text, giving name=''.
                    if (vParamValue != null)
                        vParamValue = vParamValue.Replace("'", "''");

                    // Names, types and values are formatted into the fragment after it is built;
                    // earlier fragments are escaped above so their braces are not reparsed.
                    vSqlParam = String.Format(vSqlParam, vSqlParam1.ParamName, vSqlParam1.ParamType);
                    vSqlParamValue = String.Format(vSqlParamValue, vSqlParam1.ParamName, vParamValue);
                }
                if (paramList.Count == 0)
                    return String.Format("EXEC sys.sp_executesql N'{0}'", this.StdSql.Replace("'", "''"));
                vSqlParam = "N'" + vSqlParam + "'";
                // For @a int = 1 and @b nvarchar(10) = x'y the result is EXEC sys.sp_executesql
                // N'<statement>', N'@a int, @b nvarchar(10)', @a='1', @b=N'x''y'.
                return String.Format(vSql, this.StdSql.Replace("'", "''"), vSqlParam, vSqlParamValue);
            }
        }
    }
    #endregion
}
