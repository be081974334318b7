/*
 * Generic read and write of a value; each call reports success as a bool.
 */
namespace Tizen.TV.Service.ContentSharing
{
    public interface ISharedMemory
    {
        bool WriteData<T>(T data);

        bool ReadData<T>(out T data);
    }
}
