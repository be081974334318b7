/*
 * Keeps one process-wide store of string keys and values backed by LocalStorage and reached
 * through Instance. The store file sits under the apps_rw data folder named by
 * CommonSearch.callerID. That value is read once, when the instance is built, so it has to be set
 * before the class is first used. If opening the store throws, storage is left null and each
 * accessor falls back: GetItem returns an empty string, while SetItem and RemoveItem only log.
 */
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.TV.Service.CommonSearch
{
    internal class SearchStorage
    {
        private static readonly SearchStorage instance = new SearchStorage();
        private LocalStorage storage;

        public SearchStorage ()
        {
            SearchLogger.Log ("");
            try
            {
                storage = new LocalStorage();
                storage.Init ("/home/owner/apps_rw/" + CommonSearch.callerID + "/data/local-storage.dat");
            }
            catch (global::System.Exception e)
            {
                SearchLogger.Log ("error : " + e);
                // Null marks the failed state that every accessor below checks before it touches
                // the store.
                storage = null;
            }
        }

        public static SearchStorage Instance
        {
            get
            {
                return instance;
            }
        }

        public string GetItem(string key)
        {
            try{
                if(storage == null){
                    SearchLogger.Log ("storage null");
                    return "";
                }
                // If GetItem returns null, the ToString call throws and the catch below returns an
                // empty string, the same result as when the store is null.
                string result = storage.GetItem (key).ToString();
                SearchLogger.Log ("storage read out ["+key+"]: "+result);
                return result;
            }catch(global::System.Exception e){
                SearchLogger.Log ("error: " + e);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception (e);
                return "";
            }
        }

        public void SetItem(string key, string value)
        {
            if( storage != null )
            {
                SearchLogger.Log ("storage set item ["+key+"]: "+value);
                storage.SetItem(key,value);
            }
            else
            {
                SearchLogger.Log ("storage null");
            }
        }

        public void RemoveItem(string key)
        {
            if( storage != null )
            {
                SearchLogger.Log ("storage remove item : " + key);
                storage.RemoveItem(key);
            }
            else
            {
                SearchLogger.Log ("storage null");
            }
        }
    }
}
