/*
 * Bundles a content provider's delegate, version number and info in public fields; the constructor
 * sets all of them except packageId, which keeps its default.
 */
namespace Tizen.TV.Service.ContentSharing.Provider
{
    ///<exclude/>
    public class ContentProviderAgent
    {
        ///<exclude/>
        public string packageId;
        ///<exclude/>
        public DelegateFork function;
        ///<exclude/>
        public int version;
        ///<exclude/>
        public ContentProviderInfo info;

        ///<exclude/>
        public ContentProviderAgent(DelegateFork function, int version, ContentProviderInfo info)
        {
            this.function = function;
            this.version = version;
            this.info = info;
        }
    }
}
