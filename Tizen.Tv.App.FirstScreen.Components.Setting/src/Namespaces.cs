// Namespaces the setting files import, from which they take no type: declared so that their using lines stand.
namespace Tizen.Tv.App.FirstScreen.Components.NetworkSetting { }
namespace Tizen.Tv.App.FirstScreen.Components.ExpertPictureSetting { }
namespace Tizen.Tv.App.FirstScreen.Components.Setting.SettingEco { }
namespace Tizen.Tv.App.FirstScreen.Components.Setting.SettingLanguage { }
namespace Tizen.Tv.App.FirstScreen.Components.Setting.SettingSoundOutput { }
namespace Tizen.Tv.App.FirstScreen.Components.Setting.SettingStoreDemo { }
namespace Tizen.Tv.App.FirstScreen.Components.CompMenu { }
namespace Tizen.Tv.App.FirstScreen.Components.C.Setting { }
namespace Tizen.Tv.App.FirstScreen.Domain.Library { }
namespace Tizen.Tv.App.FirstScreen.Framework { }
namespace Tizen.Tv.App.FirstScreen.Common.Naviframe { }
namespace Tizen.Tv.App.FirstScreen.Common.Widget { }
namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.TextToSpeech { }
namespace Tizen.TV.Service.Settings.Information { }
namespace Tizen.TV.System.Context { }
