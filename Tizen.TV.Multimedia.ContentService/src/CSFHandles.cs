using System;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Native CSF handles. Each wraps one IntPtr, so it marshals by value exactly as a pointer does;
    /// the implicit conversions let IntPtr.Zero and raw pointers be used wherever a handle is expected.
    /// </summary>
    public struct AgentHandle
    {
        private IntPtr _nPtr;

        private AgentHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator AgentHandle(IntPtr value)
        {
            return new AgentHandle(value);
        }

        public static implicit operator IntPtr(AgentHandle param)
        {
            return param._nPtr;
        }
    }

    public struct GeneralParamHandle
    {
        private IntPtr _nPtr;

        private GeneralParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator GeneralParamHandle(IntPtr value)
        {
            return new GeneralParamHandle(value);
        }

        public static implicit operator IntPtr(GeneralParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct PageParamHandle
    {
        private IntPtr _nPtr;

        private PageParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator PageParamHandle(IntPtr value)
        {
            return new PageParamHandle(value);
        }

        public static implicit operator IntPtr(PageParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct ShareParamHandle
    {
        private IntPtr _nPtr;

        private ShareParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator ShareParamHandle(IntPtr value)
        {
            return new ShareParamHandle(value);
        }

        public static implicit operator IntPtr(ShareParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct ShareUserDataParamHandle
    {
        private IntPtr _nPtr;

        private ShareUserDataParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator ShareUserDataParamHandle(IntPtr value)
        {
            return new ShareUserDataParamHandle(value);
        }

        public static implicit operator IntPtr(ShareUserDataParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct PlaylistFileParamHandle
    {
        private IntPtr _nPtr;

        private PlaylistFileParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator PlaylistFileParamHandle(IntPtr value)
        {
            return new PlaylistFileParamHandle(value);
        }

        public static implicit operator IntPtr(PlaylistFileParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct PlaylistItemParamHandle
    {
        private IntPtr _nPtr;

        private PlaylistItemParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator PlaylistItemParamHandle(IntPtr value)
        {
            return new PlaylistItemParamHandle(value);
        }

        public static implicit operator IntPtr(PlaylistItemParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct CommentParamHandle
    {
        private IntPtr _nPtr;

        private CommentParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator CommentParamHandle(IntPtr value)
        {
            return new CommentParamHandle(value);
        }

        public static implicit operator IntPtr(CommentParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct LikeParamHandle
    {
        private IntPtr _nPtr;

        private LikeParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator LikeParamHandle(IntPtr value)
        {
            return new LikeParamHandle(value);
        }

        public static implicit operator IntPtr(LikeParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct DetailParamHandle
    {
        private IntPtr _nPtr;

        private DetailParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator DetailParamHandle(IntPtr value)
        {
            return new DetailParamHandle(value);
        }

        public static implicit operator IntPtr(DetailParamHandle param)
        {
            return param._nPtr;
        }
    }

    public struct PlaylistHandler
    {
        private IntPtr _nPtr;

        private PlaylistHandler(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator PlaylistHandler(IntPtr value)
        {
            return new PlaylistHandler(value);
        }

        public static implicit operator IntPtr(PlaylistHandler param)
        {
            return param._nPtr;
        }
    }

    public struct StorageHandle
    {
        private IntPtr _nPtr;

        private StorageHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator StorageHandle(IntPtr value)
        {
            return new StorageHandle(value);
        }

        public static implicit operator IntPtr(StorageHandle param)
        {
            return param._nPtr;
        }
    }

    public struct StorageListHandle
    {
        private IntPtr _nPtr;

        private StorageListHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator StorageListHandle(IntPtr value)
        {
            return new StorageListHandle(value);
        }

        public static implicit operator IntPtr(StorageListHandle param)
        {
            return param._nPtr;
        }
    }

    public struct FolderThumbHandle
    {
        private IntPtr _nPtr;

        private FolderThumbHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator FolderThumbHandle(IntPtr value)
        {
            return new FolderThumbHandle(value);
        }

        public static implicit operator IntPtr(FolderThumbHandle param)
        {
            return param._nPtr;
        }
    }

    public struct ShareHandle
    {
        private IntPtr _nPtr;

        private ShareHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator ShareHandle(IntPtr value)
        {
            return new ShareHandle(value);
        }

        public static implicit operator IntPtr(ShareHandle param)
        {
            return param._nPtr;
        }
    }

    public struct DeviceCheckHandle
    {
        private IntPtr _nPtr;

        private DeviceCheckHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator DeviceCheckHandle(IntPtr value)
        {
            return new DeviceCheckHandle(value);
        }

        public static implicit operator IntPtr(DeviceCheckHandle param)
        {
            return param._nPtr;
        }
    }
}
