global using TextResources = SearchTextResources.TextResources;
global using LitJson;
// Namespaces that the search's files name in their usings and that hold none of the types they use: the TV
// toolkit's (079/080) older namespaces (their types are all in Tizen.TV.NUI now), the search's own older ones (its
// types are all in Tizen.TV.Service.CommonSearch), those of CSFS.Common.dll (loaded, no type of it used), of the
// separated data service, the navigation frame and the recommendation API, and the platform's application common.
namespace Tizen.TV.NUI.BaseComponents { }
namespace Tizen.TV.NUI.Component { }
namespace Tizen.TV.NUI.Components { }
namespace Tizen.TV.NUI.Constants { }
namespace Tizen.TV.NUI.GraphicsImpl { }
namespace Tizen.TV.NUI.Interfaces { }
namespace Tizen.TV.Service.CommonSearch.Constant { }
namespace Tizen.TV.Service.CommonSearch.SearchModel { }
namespace Tizen.TV.Service.CommonSearch.Utility { }
namespace Tizen.TV.Service.Search.CSFS.Common { }
namespace Tizen.TV.Search.Resource.Localization { }
namespace SearchSeparatedDataService { }
namespace Tizen.TV.Naviframe { }
namespace Tizen.TV.SAF.DocommendApi { }
namespace Tizen.Applications.Common { }
namespace Interop { }
