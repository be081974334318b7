namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
}
