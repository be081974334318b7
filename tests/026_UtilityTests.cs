using System;
using Tizen.TV.Application.Utility;
using Xunit;

namespace Tests
{
    public class UtilityTests
    {
        [Theory]
        [InlineData("AbZ-az_09", "abz-az_09", "ABZ-AZ_09")]
        [InlineData("ÄÖß@[`{", "ÄÖß@[`{", "ÄÖß@[`{")]
        [InlineData("", "", "")]
        public void AsciiCaseChangesOnlyLatinLetters(string input, string lower, string upper)
        {
            Assert.Equal(lower, input.ToAsciiLower());
            Assert.Equal(upper, input.ToAsciiUpper());
        }

        [Fact]
        public void TmCountsYearsFrom1900AndMonthsFromZero()
        {
            var tm = TVTimerUtil.DateTimeToTm(new DateTime(2024, 1, 31, 23, 5, 9));
            Assert.Equal((124, 0, 31, 23, 5, 9), (tm.Year, tm.Mon, tm.MDay, tm.Hour, tm.Min, tm.Sec));
            Assert.Equal(new DateTime(2024, 1, 31, 23, 5, 9), TVTimerUtil.TmToDateTime(tm));
        }

        [Theory]
        [InlineData((int)TVTimer.TVTimerError.NoSuchTimer, "NoSuchTimer")]
        [InlineData((int)TVTimer.TVTimerError.TVTimerTimeNotInitialized, "TVTimerErrorTimeNotInitialized")]
        [InlineData((int)TVTimer.TVTimerError.OperationUnknown, "Unknown")]
        [InlineData(12345, "Unknown")]
        public void TimerErrorsReadAsNames(int error, string name)
        {
            Assert.Equal(name, TVTimerUtil.ErrorToString(error));
        }
    }
}
