using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tests.TvApp
{
    class ItemBridge : LinearBridge
    {
        public ItemBridge(List<object> data) : base(data) { }

        public override View GetItemView(int groupIndex, int itemIndex) =>
            new TextItem("C_TextItem_WhiteSingleline05") { Name = "Item" + itemIndex, MainText = GetData(itemIndex, groupIndex) as string };

        public override void FocusChange(int groupIndex, int itemIndex, View view, bool flagFocused, bool bSelected = false)
        {
            if (view is TextItem item)
                item.StateFocused = flagFocused;
        }

        public override Size GetNormalSize(int groupIndex, int itemIndex) => new Size(300, 80, 0);
    }

    /// <summary>Two lists of text items, one above the other; the arrows move the focus in a list and between them.</summary>
    class App : TVUIApplication
    {
        LinearView NewList(string name, int y, params string[] texts)
        {
            var list = new LinearView("C_LinearView_Default") { Name = name, Size = new Size(1600, 120, 0), Position = new Position(100, y, 0) };
            Window.Instance.GetDefaultLayer().Add(list);
            list.SetBridge(new ItemBridge(new List<object>(texts)));
            list.KeyEvent += (s, e) =>
            {
                if (e.Key.State != Key.StateType.Down || e.Key.KeyPressedName is not ("Left" or "Right" or "Up" or "Down"))
                    return false;
                list.MoveFocus(e.Key.KeyPressedName);
                return true;
            };
            return list;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            LinearView top = NewList("TopList", 100, "First", "Second", "Third");
            LinearView bottom = NewList("BottomList", 300, "Fourth", "Fifth");
            top.LinearViewEvent += (s, e) => { if (e.EventType == LinearView.ListEventType.ListFocusOut && e.param[2] < 0) FocusManager.Instance.SetCurrentFocusView(bottom); };
            bottom.LinearViewEvent += (s, e) => { if (e.EventType == LinearView.ListEventType.ListFocusOut && e.param[2] > 0) FocusManager.Instance.SetCurrentFocusView(top); };
            FocusManager.Instance.SetCurrentFocusView(top);
        }

        static void Main(string[] args) => new App().Run(args);
    }
}
