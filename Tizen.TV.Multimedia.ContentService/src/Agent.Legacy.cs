/*
 * Declares the native entry points of the content agent library. A general parameter handle goes
 * into RequestList, which writes back an AgentHandle that the other calls use to navigate, count,
 * select, read and write items, share them in batches, and prepare play data. Each call goes
 * straight to a Cdecl export and returns the library's ErrorCode unchecked. Where the native side
 * returns a string as a heap pointer, a public overload copies the text into a managed string and
 * releases the buffer with Interop.Libc.Free. Handles passed by ref are outputs that the native
 * call fills in.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        /// <summary>
        /// Each DllImport names the shared object on its own, so changing the library file name
        /// means editing every attribute in this class.
        /// </summary>
        internal static class CSFAgent
        {
            /// <summary>
            /// The native side writes the new agent handle into pAgent and reports completion
            /// through cb, passing pUserData back. The delegate must stay referenced from managed
            /// code until the callback can no longer fire, because a marshaled function pointer
            /// does not keep its delegate alive against garbage collection.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_request_list_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode RequestList(
                GeneralParamHandle general, 
                ListCompleteCB cb,
                IntPtr pUserData,
                ref AgentHandle pAgent); 

            /// <summary>
            /// Takes the agent by value, so pass the same handle that RequestList wrote into
            /// pAgent.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_cancel_request_list_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CancelRequestList(
                AgentHandle agent);

            /// <summary>
            /// Navigation crosses as its underlying enum integer, so its member values must match
            /// the native enumeration.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_navigation_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetNavigation(
                AgentHandle agent, 
                Navigation eNavigation);

            /// <summary>
            /// The ref passes the address of the caller's variable; if the native side does not
            /// write it, the variable keeps its prior value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_navigation_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetNavigation(
                AgentHandle agent,
                ref Navigation peNavigation);

            /// <summary>
            /// Paired with MoveToPrevious. Both take only the agent, so the position they change
            /// lives inside the native agent state.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_move_to_next_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode MoveToNext(    
                AgentHandle agent);

            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_move_to_previous_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode MoveToPrevious(
                AgentHandle agent);

            /// <summary>
            /// No range check happens on the managed side, so an out-of-range nPageIndex reaches
            /// native code, which must reject it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_move_to_index_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode MoveToIndex(   
                AgentHandle agent, 
                int nPageIndex);

            /// <summary>
            /// The count is written through pnCount. Initialize it before the call so that a
            /// failing call leaves a known value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_count_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemCount(  
                AgentHandle agent,
                ref int pnCount);

            /// <summary>
            /// Counts only items of one MediaType, which is marshaled as its enum integer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_count_by_type_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemCountByType(
                AgentHandle agent, 
                MediaType eMediaType, 
                ref int pnCount);

            /// <summary>
            /// Fields are addressed by name through szField, which is passed as a null-terminated
            /// native string. A time value comes back as a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_time_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueTime(
                AgentHandle agent, 
                string szField, 
                ref int pValue);

            /// <summary>
            /// Returns a 64-bit unsigned value for fields wider than the int getters can carry.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_lint_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueLInt(
                AgentHandle agent, 
                string szField, 
                ref UInt64 pValue);

            /// <summary>
            /// Raw form of the string getter: the native side writes a pointer to a buffer that
            /// GetItemValueString below frees. A direct caller of this method takes over that
            /// release.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_char_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueChar(
                AgentHandle agent, 
                string szField,
                ref IntPtr pValue);

            /// <summary>
            /// Reads a string field by calling GetItemValueChar for a raw pointer, copying the text
            /// into pValue, and freeing the native buffer.
            /// </summary>
            public static ErrorCode GetItemValueString(
                AgentHandle agent, 
                string szField, 
                ref string pValue)
            {
                // Starting from IntPtr.Zero lets the check below tell whether the native side
                // wrote a pointer at all.
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetItemValueChar(agent, szField, ref intPtr);
                // A zero pointer leaves pValue untouched, so the caller's earlier value survives;
                // for example, null stays null when nothing was returned.
                if (intPtr != IntPtr.Zero)
                {
                    // PtrToStringAnsi reads up to the terminating zero byte and makes a managed
                    // copy, so the native buffer can be released on the next line.
                    pValue = Marshal.PtrToStringAnsi(intPtr);
                    // Runs for any non-zero pointer whatever the result, so a returned buffer is
                    // released even when the status is not a success code.
                    Interop.Libc.Free(intPtr);
                }
                // The native status passes through unchanged. pValue may already have been set
                // even when this is not a success code.
                return result;
            }

            /// <summary>
            /// Plain 32-bit integer field read by name.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_int_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueInt(
                AgentHandle agent, 
                string szField, 
                ref int pValue);

            /// <summary>
            /// With default marshaling, bool crosses as a 4-byte integer, where zero means false
            /// and any other value means true.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_bool_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueBool(  
                AgentHandle agent,  
                string szField, 
                ref bool pValue); 
            
            /// <summary>
            /// Reads an 8-byte floating-point field.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_double_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueDouble( 
                AgentHandle agent, 
                string szField, 
                ref double pValue); 

            /// <summary>
            /// The setters take their value by value rather than by ref, so nothing is written back
            /// to the caller.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_item_value_time_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetItemValueTime( 
                AgentHandle agent,
                string szField,
                int pValue); 

            /// <summary>
            /// Writes an integer field by name; the same szField names the getters use apply here.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_item_value_int_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetItemValueInt(
                AgentHandle agent, 
                string szField, 
                int pValue);

            /// <summary>
            /// The string is copied into a temporary native buffer that lives only for this call,
            /// so the library must copy it if it keeps the value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_item_value_char_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetItemValueChar(
                AgentHandle agent, 
                string szField,
                string pValue); 

            /// <summary>
            /// Looks up where the item with media id szMediaId sits and writes that page index into
            /// pnPageIndex.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_page_index_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageIndex(  
                AgentHandle agent, 
                string szMediaId, 
                ref int pnPageIndex);

            /// <summary>
            /// Clears the selection state that ToggleSelect, SelectGroup and GetSelectedState work
            /// on.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_deselect_all_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DeselectAll(
                AgentHandle agent);

            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_disconnect_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Disconnect(
                AgentHandle agent);

            /// <summary>
            /// Writes the selection state of one page index into pSelected, using the same 4-byte
            /// bool marshaling as GetItemValueBool.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_selected_state_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetSelectedState(
                AgentHandle agent, 
                int nPageIndex, 
                ref bool pSelected);

             /// <summary>
             /// Writes into pnCount how many items are selected.
             /// </summary>
             [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_selection_count_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetSelectionCount(
                AgentHandle agent, 
                ref int pnCount);

            /// <summary>
            /// Flips the selection of one page index; call it twice and the item returns to its
            /// original state.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_toggle_select_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode ToggleSelect( 
                AgentHandle agent, 
                int nPageIndex);

            /// <summary>
            /// Applies a page style object built with the CSFType page style setters and created by
            /// CSFType.CreatePageParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_page_style_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStyle(
                AgentHandle agent, 
                PageParamHandle page);

            /// <summary>
            /// Writes the number of groups into pnCount. Group indexes are what SetExpandMode,
            /// SelectGroup and DeselectGroup take.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_group_count_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGroupCount(
                AgentHandle agent, 
                ref int pnCount);

            /// <summary>
            /// Starts a batch job of kind eShareType, configured by a share handle and a user-data
            /// handle built in CSFType. The job handle is written into pHandler, and
            /// StopBatchProcess needs that handle.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_batch_process_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode BatchProcess(
                ProcessorType eShareType, 
                ShareParamHandle share, 
                AgentHandle agent, 
                ShareUserDataParamHandle userdata, 
                ref ShareHandle pHandler);

            /// <summary>
            /// Takes the ShareHandle that BatchProcess filled in.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_stop_batch_process_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode StopBatchProcess(
                ShareHandle share);

            /// <summary>
            /// Raw form: writes a pointer to the prepared data into szPrepareData; the public
            /// overload below frees it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_prepare_play_data_v2", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode PreparePlayData(
                AgentHandle agent, 
                ref IntPtr szPrepareData);

            /// <summary>
            /// Returns the agent's prepared play data as a managed string, using the same
            /// copy-then-free sequence as GetItemValueString.
            /// </summary>
            public static ErrorCode PreparePlayData(
                AgentHandle agent, 
                ref string szPrepareData)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = PreparePlayData(agent, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPrepareData = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }
                return result;
            }

            /// <summary>
            /// Starts checking the device at szPath and reports through cb with pUserData. The
            /// handle written into pDeviceHandle is what StopCheckDevice takes, and the delegate
            /// must stay referenced while checking can still call it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_check_device_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CheckDevice(
                string szPath, 
                DeviceCheckCB cb,
                IntPtr pUserData,
                ref DeviceCheckHandle pDeviceHandle);

            /// <summary>
            /// Stops the check identified by the handle that CheckDevice wrote.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_stop_checking_device_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode StopCheckDevice(
                DeviceCheckHandle handle);

            /// <summary>
            /// Expands or collapses one group. bExpand crosses as a 4-byte integer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_expand_mode_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetExpandMode(
                AgentHandle agent, 
                int nGroupIndex, 
                bool bExpand);

            /// <summary>
            /// Raw item getter by page index; it stays private so callers use the string overload.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_v2", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetItem(
                AgentHandle agent, 
                int nPageIndex, 
                ref IntPtr pValue);

            /// <summary>
            /// Overload resolution picks this public method because its last parameter is ref
            /// string rather than ref IntPtr. It frees the native buffer after copying the text.
            /// </summary>
            public static ErrorCode GetItem(
                AgentHandle agent, 
                int nPageIndex, 
                ref string pValue)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetItem(agent, nPageIndex, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    pValue = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }
                return result;
            }

            /// <summary>
            /// Selects every item of group nGroupIndex; DeselectGroup reverses it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_select_group_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SelectGroup(
                AgentHandle agent, 
                int nGroupIndex);

            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_deselect_group_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DeselectGroup(
                AgentHandle agent, 
                int nGroupIndex);

            /// <summary>
            /// Delivers bookmarks through callback with pUserData. No handle comes back, so nothing
            /// here can cancel the request.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_book_mark_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetBookMark(
                AgentHandle agent, 
                GetDlnaBookmarkCB callback, 
                IntPtr pUserData);

            /// <summary>
            /// Raw rating getter; the overload below converts and frees the result.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_rating_info_v2", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetRatingInfo(
                AgentHandle agent,
                ref IntPtr ppValue);

            /// <summary>
            /// If no pointer is returned, ppValue keeps the value the caller passed in.
            /// </summary>
            public static ErrorCode GetRatingInfo(AgentHandle agent, ref string ppValue)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetRatingInfo(agent, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    ppValue = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }
                return result;
            }

            /// <summary>
            /// Raw form keyed by mount path instead of an agent handle, so it needs no list
            /// request.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_storage_id_v2", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetStorageID(
                string pMountPath,
                ref IntPtr ppStorageId);

            /// <summary>
            /// Converts the storage id for pMountPath and frees the native copy. It can be called
            /// before any agent exists.
            /// </summary>
            public static ErrorCode GetStorageID(string pMountPath, ref string ppStorageId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetStorageID(pMountPath, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    ppStorageId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }
                return result;
            }

            /// <summary>
            /// Requests thumbnail paths for a folder. The cancel call below needs the same folder
            /// path, content type, request number and handle, so keep all four.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_request_folder_thumbnail_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode RequestFolderThumbnailPath(
                string pFolderPath,
                string pContentType,
                int nRequestNum,
                FolderThumbCB cb,
                IntPtr pUserData,
                ref FolderThumbHandle pHandle);

            /// <summary>
            /// Must repeat the arguments of the matching request; the handle alone is not enough.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_cancel_request_folder_thumbnail_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CancelRequestFolderThumbnailPath(
                string pFolderPath,
                string pContentType,
                int nRequestNum,
                FolderThumbHandle pHandle);

            /// <summary>
            /// Takes no arguments, so it cannot target a single request.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_cancel_all_request_folder_thumbnail_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CancelAllRequestFolderThumbnailPath();

            /// <summary>
            /// Adds pExtension to the first variant; its cancel at the next entry needs the same
            /// extension.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_request_folder_thumbnail_path_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode RequestFolderThumbnailPathV2(
                string pFolderPath,
                string pContentType,
                string pExtension,
                int nRequestNum, 
                FolderThumbCB cb,
                IntPtr pUserData,
                ref FolderThumbHandle pHandle);

            /// <summary>
            /// Matches RequestFolderThumbnailPathV2 argument for argument, apart from the callback
            /// and user data.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_cancel_request_folder_thumbnail_path_v2", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CancelRequestFolderThumbnailPathV2(
                string pFolderPath,
                string pContentType,
                string pExtension,
                int nRequestNum,
                FolderThumbHandle pHandle);

            /// <summary>
            /// Addresses the item by media id string instead of an agent handle, so it works
            /// without a list request.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_item_value_int_mcf", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetItemValueIntMcf(
                string szMediaId,
                string szField,
                ref int pValue);

            /// <summary>
            /// Writes an integer field of the item named by szMediaId; the counterpart of
            /// GetItemValueIntMcf.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_item_value_int_mcf", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetItemValueIntMcf(
                string szMediaId,
                string szField,
                int pValue);
        }

    }
}
