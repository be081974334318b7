using System;
using Newtonsoft.Json;
using Tizen.Uix.Bixby;
using Xunit;

namespace Tests
{
    public class BixbyTests
    {
        [Fact]
        public void CommandSerializesInFieldOrderWithFlattenedContent()
        {
            Assert.Equal("{\"version\":\"1.0\",\"command\":\"esem_client_control\",\"requestId\":\"1\",\"content\":{\"appVisible\":\"true\"}}",
                JsonConvert.SerializeObject(ClientControlCommand.SetAppVisible(true)));
            Assert.Contains("\"content\":{\"pathRuleTimeout\":30}", JsonConvert.SerializeObject(ClientControlCommand.ExtendTimeout(30)));
        }

        [Theory]
        [InlineData(ConfirmMode.TURN_ON, "turnOn")]
        [InlineData(ConfirmMode.SEND, "send")]
        public void ConfirmModeWords(ConfirmMode mode, string word)
        {
            Assert.Equal(word, Converter.ConfirmModeToString(mode));
        }

        [Fact]
        public void UnknownEnumValueHasNoWord()
        {
            Assert.Equal("rule_complete", Converter.StateResultToString(StateResult.RULE_COMPLETE));
            Assert.Throws<ArgumentException>(() => Converter.TtsModeToString((TtsMode)7));
        }

        [Fact]
        public void StateParsesTextValuesAndKeepsFieldsBeforeABadOne()
        {
            State state = new ContentParser("{\"appName\":\"a\",\"seqNum\":\"3\",\"ruleId\":\"r\",\"isLastState\":true," +
                "\"parameters\":[{\"parameterName\":\"p\",\"CH_Objects\":[{\"CH_Type\":\"t\"}]}]}", "emes_state").Parse<State>();
            Assert.Equal(3, state.SequenceNumber);
            Assert.Equal("r", state.PathRuleId);
            Assert.True(state.IsLastState);
            Assert.Equal("t", state.GetParameterByName("p").CriteriaHandlers[0].Type);

            State bad = new ContentParser("{\"appName\":\"a\",\"seqNum\":\"x\",\"stateId\":\"s\"}", "emes_state").Parse<State>();
            Assert.Equal("a", bad.AppName);
            Assert.Null(bad.StateId);
        }

        [Fact]
        public void StateResponseNeedsAStateAndEndsTheRuleOnFailureOrCancel()
        {
            PathRuleClientImpl impl = PathRuleClientImpl.Instance;
            impl.LastState = null;
            Assert.False(new StateResponseCommand(StateResult.SUCCESS).OnBeforeSend());

            var cancel = new ContentParser("{\"seqNum\":-1}", "emes_state").Parse<State>();
            impl.LastState = cancel;
            impl.IsRuleRunning = true;
            var response = new StateResponseCommand(StateResult.SUCCESS);
            Assert.True(response.OnBeforeSend());
            Assert.Equal("esem_state_cancel_result", response.GetCommand());
            response.OnAfterSend();
            Assert.False(impl.IsRuleRunning);
            Assert.Null(impl.LastState);

            impl.LastState = new ContentParser("{\"seqNum\":2}", "emes_state").Parse<State>();
            impl.IsRuleRunning = true;
            var failed = new StateResponseCommand(StateResult.FAILURE);
            Assert.True(failed.OnBeforeSend());
            Assert.Equal("esem_state_result", failed.GetCommand());
            failed.OnAfterSend();
            Assert.False(impl.IsRuleRunning);
        }
    }
}
