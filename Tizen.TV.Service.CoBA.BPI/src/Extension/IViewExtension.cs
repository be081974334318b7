/*
 * Lifecycle contract for a pluggable NUI view: Create receives a parent View and returns a View,
 * and Show, Update, Hide and Destroy each take optional JSON.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.CoBA.BPI.Extension
{
    public interface IViewExtension
    {
        View Create(View parent, string json = null);
        void Show(string json = null);
        void Update(string json = null);
        void Hide(string json = null);
        void Destroy(string json = null);
        string Doxygen();
    }
}
