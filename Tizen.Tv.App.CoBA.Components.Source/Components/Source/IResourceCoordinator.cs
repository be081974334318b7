using System;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// 소스별 Resource 정보를 관리하는 Interface를 정의한다.
    /// </summary>
    public interface IResourceCoordinator
    {
        /// <summary>
        /// 소스별로 다르게 관리되어지는 리소스를 관리한다.
        /// </summary>
        /// <param name="sourceInfo"> Manager에서 받아온 sourceInfo를 의미한다. </param>
        /// <param name="info"> Tuple&lt;normal, press, dim&gt;</param>
        void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info);
    }

    /// <summary>
    /// 소스 종류별 Resource Coordinator의 Factory class에서 상속받는 Interface이다.
    /// </summary>
    public interface IResourceCoordinatorFactory
    {
        /// <summary>
        /// Resource Coordinator를 생성한다.
        /// </summary>
        /// <returns> 소스 종류별로 다른 형태의 IResourceCoordinator Instance가 생성된다. </returns>
        IResourceCoordinator CreateResourceCoordinator();
    }
}
