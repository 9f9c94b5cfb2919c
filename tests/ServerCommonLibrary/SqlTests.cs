using ServerCommonLibrary.Common;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// Statements built for sys.sp_executesql, whose parameter values are written as quoted literals.
    /// </summary>
    public class SqlTests
    {
        [Fact]
        public void DateParameterValueIsWrittenAsAQuotedLiteral()
        {
            var builder = new BuildRepareSql("select @D");
            builder.Add("@D", "datetime", "2026-12-16");
            Assert.Equal("EXEC sys.sp_executesql N'select @D', N'@D datetime', @D='2026-12-16'", builder.ExecSql);
        }
    }
}
