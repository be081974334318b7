/*
 * Binds the native playlist file operations. A PlaylistFileParamHandle from CSFType names the file
 * for Exist, Create and Open. Open writes a PlaylistHandler that the remaining calls use to
 * rename, remove, add, delete, count, read and flush items until Close.
 */
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        internal static class CSFPlayList
        {
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_exist_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Exist(
                PlaylistFileParamHandle file);

            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_create_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Create(
                PlaylistFileParamHandle file);

            /// <summary>
            /// The handler is written through pHandle; every later call on this playlist takes it
            /// by value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_open_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Open(
                PlaylistFileParamHandle file, 
                ref PlaylistHandler pHandle);

            /// <summary>
            /// Takes the handler from Open; the caller's copy keeps its old value afterwards.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_close_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Close(
                PlaylistHandler nHandle);

            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_remove_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Remove(
                PlaylistHandler nHandle);

            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_rename_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Rename(
                PlaylistHandler nHandle, 
                string szNewName);

            /// <summary>
            /// The item is a CSFType playlist item object filled with the SetPlaylistItem setters.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_add_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode AddItem(
                PlaylistHandler nHandle,
                PlaylistItemParamHandle item);

            /// <summary>
            /// The index is a plain int with no managed range check; GetCount gives the number of
            /// items.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_delete_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DeleteItem(
                PlaylistHandler nHandle,
                int nItemIndex);

            /// <summary>
            /// Writes the item count into szCount, which is an int despite its name.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_get_count_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetCount(
                PlaylistHandler nHandle,
                ref int szCount);

            /// <summary>
            /// The item handle goes by value, so native code fills the object it points to. Create
            /// it with CSFType.CreatePlaylistItemParam and read it with the item getters.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_get_item_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItem(
                PlaylistHandler nHandle,
                int nItemIndex,
                PlaylistItemParamHandle item);

            /// <summary>
            /// Takes only the handler; it pairs with the item changes made through AddItem and
            /// DeleteItem.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_playlist_flush_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Flush(
                PlaylistHandler nHandle);
        }
    }
}
