/*
 * Declares change callbacks. The Additional interfaces take free string keys and the others take
 * FSConfigAdapter's enum keys. FSConfigAdapter accepts enum-key registrations only inside the
 * Common range.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    public delegate void DelegateJob(object obj);

    public interface IAdditionalConfigBoolListener
    {
        void OnChange(string key, bool changedValue);
    }

    public interface IAdditionalConfigIntListener
    {
        void OnChange(string key, int changedValue);
    }

    public interface IAdditionalConfigStrListener
    {
        void OnChange(string key, string changedValue);
    }

    public interface IConfigBoolListener
    {
        void OnChange(FSConfigAdapter.BoolKey key, bool changedValue);
    }

    public interface IConfigIntListener
    {
        void OnChange(FSConfigAdapter.IntKey key, int changedValue);
    }

    public interface IConfigStrListener
    {
        void OnChange(FSConfigAdapter.StrKey key, string changedValue);
    }
}
