using Xunit;

namespace Tests
{
    public class MyContentsTextsTests
    {
        // MyContents' texts are read through the Designer's resource name: the .resx must be embedded under it,
        // the two names the Designer lacked included.
        [Fact]
        public void TextsResolveThroughTheDesignerName()
        {
            Assert.Equal("Do you want to exit?", TextResources.TextResources.Resources.COM_TV_SID_DO_YOU_WANT_TO_EXIT);
            Assert.Equal("Channel", TextResources.TextResources.Resources.COM_SID_CHANNEL);
            Assert.Equal("Cancel", TextResources.TextResources.Resources.UID_CANCEL);
        }
    }
}
