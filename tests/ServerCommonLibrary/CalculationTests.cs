/*
 * Checks Func's rounding of amounts to each precision and its lenient parsing of text. Also checks
 * Function.GetFormulaValue, which evaluates arithmetic text, returns the value as a string and
 * reports a bad formula through its ref flag.
 */
using System;
using ServerCommonLibrary.Common;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// The numbers of a bill: quantities, totals and prices at their precision, and the formulas
    /// of assembly bills.
    /// </summary>
    public class CalculationTests
    {
        [Fact]
        public void AmountsRoundHalvesAwayFromZeroAtTheirPrecision()
        {
            // 2.345 rounds to 2.35 at two places, and -2.345 rounds to -2.35: halves go away from
            // zero.
            Assert.Equal(2.35, Func.ToTotal("2.345"));
            Assert.Equal(-2.35, Func.ToTotal(-2.345));
            Assert.Equal(1.2346, Func.ToQty(1.23456));
            // A tax price keeps six places, so 0.1234565 becomes 0.123457.
            Assert.Equal(0.123457, Func.ToTaxPrice("0.1234565"));
            Assert.Equal(3.14, Func.StringToDouble("3.1415", 2));
            // Null, empty and non-numeric input all give 0 instead of throwing.
            Assert.Equal(0, Func.ToQty(null));
            Assert.Equal(0, Func.ToPrice(""));
            Assert.Equal(0, Func.ToTotal("abc"));
            Assert.Equal(12, Func.StringToInt("12"));
            Assert.Equal(0, Func.StringToInt("x"));
        }

        [Fact]
        public void FormulasAreEvaluatedAndBadOnesReported()
        {
            bool isError = false;
            Assert.Equal(9, double.Parse(Function.GetFormulaValue("(1+2)*3", ref isError, false)));
            Assert.False(isError);
            Assert.Equal(2.5, double.Parse(Function.GetFormulaValue("10/4", ref isError, false)));
            Assert.False(isError);
            // Two numbers with no operator between them set the flag.
            Function.GetFormulaValue("1 2", ref isError, false);
            Assert.True(isError);
        }

        [Fact]
        public void ASmallFunctionValueIsMultipliedAsANumber()
        {
            bool isError = false;
            // The comparison uses 8 decimal places, because 2 × sin(0.0001) is only close to
            // 0.0002, not equal to it.
            Assert.Equal(0.0002, double.Parse(Function.GetFormulaValue("sin(0.0001)*2", ref isError, false)), 8);
            Assert.False(isError);
        }
    }
}
