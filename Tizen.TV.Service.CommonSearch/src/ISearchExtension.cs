namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Told by the search when it hides (the caller hides its own window then).
    /// </summary>
    public delegate void CommonSearchEventHandler();

    /// <summary>
    /// What a program that loads CommonSearch.dll calls on the search it creates (061's CommonSearch wrapper);
    /// CommonSearch.CommonSearch implements it.
    /// </summary>
    public interface ISearchExtension
    {
        void CreateSearch(object parent, string callerID, bool isSealInited, CommonSearchEventHandler hideHl);
        void ShowSearch();
        void HideSearch();
        void DestorySearch();
        void CookData(object o);
        void ResumeView();
        void PauseView();
    }
}
