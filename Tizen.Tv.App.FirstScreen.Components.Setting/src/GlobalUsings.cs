// The setting files name these namespaces by their last part (LibavocEnum.X, Types.X, Utils.X, Util.X) where
// they import only the parent namespace, which does not bring a nested namespace in.
global using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
global using Types = Tizen.TV.Broadcast.TVService.Types;
global using Utils = Tizen.TV.Broadcast.TVService.Utils;
global using Util = Tizen.Tv.App.FirstScreen.Common.Util;
