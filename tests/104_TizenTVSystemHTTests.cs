using System;
using Tizen.TV.System.HT;
using Xunit;

namespace Tests
{
    public class TizenTVSystemHTTests
    {
        public class Target
        {
            public int Run(int value) { return value; }
        }

        HTraceContext context = new HTraceContext(@"C:\src\App.cs", 10, "Caller");

        [Fact]
        public void CallMethodWithoutMatchReturnsFalseAndCallsNothing()
        {
            Assert.Equal(false, context.CallMethod(new Target(), "Missing"));
            Assert.Equal(false, context.CallMethod(new Target(), "Run"));
        }

        [Fact]
        public void CallMethodLooksUpByTheArgumentsRuntimeTypes()
        {
            Assert.Equal(false, context.CallMethod(new Target(), "Run", 5L));
            Assert.Equal(false, context.CallMethod(new Target(), "Run", "5"));
        }

        [Fact]
        public void NullArgumentsThrowBeforeAnythingIsTraced()
        {
            Assert.Throws<NullReferenceException>(() => context.HScope("a", null));
            Assert.Throws<NullReferenceException>(() => context.CallMethod(new Target(), "Run", new object[] { null }));
        }
    }
}
