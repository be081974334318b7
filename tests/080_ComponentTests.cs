using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.StandIn;
using Tizen.TV.NUI;
using Xunit;

namespace Tests
{
    public class ComponentTests
    {
        static ComponentTests() => new ComponentEntry().Initialize();

        static Key Press(string name) => new Key(name, Key.StateType.Down);

        static T Find<T>(View root, string name) where T : View
        {
            for (uint i = 0; i < root.ChildCount; i++)
            {
                View child = root.GetChildAt(i);
                if (child.Name == name && child is T found)
                    return found;
                T inner = Find<T>(child, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        // Runs what the stand-in host has queued so far (finished animations, posted work).
        static void Drain()
        {
            MainLoop.Post(MainLoop.Quit);
            MainLoop.Run();
        }

        static TextItem ShownTextItem(string style, int width, int height)
        {
            var item = new TextItem(style) { Size = new Size(width, height, 0) };
            Window.Instance.GetDefaultLayer().Add(item);
            return item;
        }

        internal class ItemBridge : LinearBridge
        {
            public ItemBridge(int count) : base(Enumerable.Range(0, count).Cast<object>().ToList()) { }
            public override View GetItemView(int groupIndex, int itemIndex) => new View();
            public override Size GetNormalSize(int groupIndex, int itemIndex) => new Size(100, 50, 0);
            // Item n grows by half its normal width per n when focused: item 2 is 200 wide, its focus scale 2.
            public override Size GetFocusedSize(int groupIndex, int itemIndex) => new Size(100 + 50 * (int)GetData(itemIndex, groupIndex), 50, 0);
        }

        [Theory]
        [InlineData(null, null, 360, 0, 0)]
        [InlineData("sub", null, 175, 205, 175)]
        [InlineData("sub", 0.75f, 262, 292, 87)]
        public void SingleLine05MainTextTakesTheSubTextRoomOrItsRatioOfTheRow(string subText, float? ratio, int mainWidth, int subX, int subWidth)
        {
            // The style's text box is 400 - 40 - 10 = 350 wide, starts at 20, with a 10 gap and a 0.5 ratio.
            TextItem item = ShownTextItem("C_TextItem_WhiteSingleline05", 400, 80);
            item.MainText = "main";
            item.SubText1 = subText;
            item.MainTextOccupyRatio = ratio;

            Assert.Equal(mainWidth, Find<TextLabel>(item, "MainText").Size2D.Width);
            TextLabel sub = Find<TextLabel>(item, "SubText1");
            Assert.Equal(subText == null, sub == null);
            if (sub != null)
            {
                Assert.Equal(subX, (int)sub.PositionX);
                Assert.Equal(subWidth, sub.Size2D.Width);
                Assert.Equal("sub", sub.Text);
            }
        }

        [Theory]
        [InlineData(true, false, "highlight/r_highlight_bg_focus_9patch.png", 314, 104)]
        [InlineData(true, true, "highlight/r_highlight_bg_focus_9patch.png", 314, 104)]
        [InlineData(false, true, "c_textitem/c_textitem_bg_select_9patch.png", 300, 80)]
        [InlineData(false, false, "c_textitem/c_textitem_normal_transparentbg.png", 300, 80)]
        public void TextItemBackgroundShowsFocusOverSelectionGrownByTheStateBorder(bool focused, bool selected, string image, int width, int height)
        {
            TextItem item = ShownTextItem("C_TextItem_WhiteSingleline05", 300, 80);
            item.StateFocused = focused;
            item.StateSelected = selected;

            ImageView background = Find<ImageView>(item, "BackgroundView");
            Assert.EndsWith(image, background.ResourceUrl);
            Assert.Equal(new[] { width, height }, new[] { background.Size2D.Width, background.Size2D.Height });
        }

        [Theory]
        [InlineData(false, 2)]
        [InlineData(true, 0)]
        public void LinearViewStopsAtTheLastItemUnlessCircular(bool circular, int expected)
        {
            var list = new LinearView("C_LinearView_Default") { Size = new Size(1000, 100, 0), StateRightCircularEnable = circular };
            Window.Instance.GetDefaultLayer().Add(list);
            list.SetBridge(new ItemBridge(3));
            FocusManager.Instance.SetCurrentFocusView(list);
            Drain();

            for (int i = 0; i < 3; i++)
            {
                list.MoveFocus("Right");
                Drain();
            }
            list.GetFocusItemIndex(out int group, out int item);
            Assert.Equal((0, expected), (group, item));
        }

        // An item removed before the focused one: the focused item springs back to its own focus scale (the bridge
        // still holds the removed item while the list plays its delete motion).
        [Fact]
        public void LinearViewDeleteBeforeTheFocusKeepsTheFocusedItemsScale()
        {
            var list = new LinearView("C_LinearView_Default") { Size = new Size(1000, 100, 0) };
            Window.Instance.GetDefaultLayer().Add(list);
            var bridge = new ItemBridge(4);
            list.SetBridge(bridge);
            FocusManager.Instance.SetCurrentFocusView(list);
            Drain();
            list.MoveFocus("Right");
            list.MoveFocus("Right");
            Drain();

            bridge.Remove(0, 0, true);
            Drain();

            list.GetFocusItemIndex(out _, out int item);
            Assert.Equal((1, 2f), (item, ((View)list.GetLoadedItemView(0, 1)).ScaleX));
        }

        [Theory]
        [InlineData("Up", 1)]
        [InlineData("Down", -1)]
        public void LinearViewHandsVerticalKeysOutAsListFocusOut(string key, int direction)
        {
            var list = new LinearView("C_LinearView_Default") { Size = new Size(1000, 100, 0) };
            Window.Instance.GetDefaultLayer().Add(list);
            list.SetBridge(new ItemBridge(2));
            FocusManager.Instance.SetCurrentFocusView(list);
            Drain();
            var events = new List<LinearView.ListEventArgs>();
            list.LinearViewEvent += (s, e) => events.Add(e);

            list.MoveFocus(key);

            LinearView.ListEventArgs focusOut = Assert.Single(events, e => e.EventType == LinearView.ListEventType.ListFocusOut);
            Assert.Equal(direction, focusOut.param[2]);
            list.GetFocusItemIndex(out _, out int item);
            Assert.Equal(0, item);
        }

        [Fact]
        public void BottomPopupMovesAlongItsButtonRowAndLeavesTheEndsAndUpToItsOwner()
        {
            var popup = new Popup("C_PopupBasic_WhiteBottom") { Size = new Size(966, 440, 0) };
            popup.ButtonCount = 3;
            Window.Instance.GetDefaultLayer().Add(popup);
            var events = new List<Popup.EventType>();
            popup.PopupEvent += (s, e) => events.Add(e.PopupEventType);

            Assert.False(popup.OnKey(Press("Left")));
            Assert.True(popup.OnKey(Press("Right")));
            Assert.True(popup.OnKey(Press("Right")));
            Assert.False(popup.OnKey(Press("Right")));
            Assert.Equal(2, popup.FocusedButtonIndex);

            Assert.False(popup.OnKey(Press("Up")));
            Assert.Equal(new[] { Popup.EventType.ButtonKeyUp }, events);
        }

        // A new PIN saved by the popup is the one its one-row check reads back.
        [Fact]
        public void PinPopupSavesTheNewPinWhereItsCheckReadsIt()
        {
            string before = Tizen.TV.System.Vconf.GetString("db/menu/system/change_pin");
            var popup = new PinPopup("C_PIN1Line_White");
            try
            {
                int[] typed = popup.GetInputtedPins();
                new[] { 5, 2, 7, 0 }.CopyTo(typed, 0);

                popup.SaveInputtedPins();

                Assert.Equal("5270", Tizen.TV.System.Vconf.GetString("db/menu/system/change_pin"));
                Assert.Equal(new[] { 5, 2, 7, 0 }, popup.GetSavedPins());
            }
            finally
            {
                Tizen.TV.System.Vconf.SetString("db/menu/system/change_pin", before);
                popup.Dispose();
            }
        }

        // Noon is 12 PM and midnight 12 AM: the hour spin runs from 1 to 12.
        [Theory]
        [InlineData(12, 12, 1)]
        [InlineData(0, 12, 0)]
        [InlineData(15, 3, 1)]
        public void TimePickerShowsNoonAndMidnightAsTwelve(int hourOfDay, int hour, int pm)
        {
            var picker = new Picker("C_TimePicker_White", new System.DateTime(2024, 5, 1, hourOfDay, 30, 0), Picker.Format.HourMinutePm);

            Assert.Equal((hour, pm, 30), (picker.Hour, picker.PmAm, picker.Minute));
        }

        // Attributes without a text entry for the state, as new SpinControl.Attributes() are, still apply.
        [Fact]
        public void SpinControlAppliesAttributesThatHaveNoStateTexts()
        {
            var spin = new SpinControl((SpinControl.Attributes)null) { SpinType = SpinControl.SpinTypes.Number, TextFormat = "D2" };

            spin.Update(new SpinControl.Attributes { MinValue = 0, MaxValue = 59, CurrentValue = 7 });

            Assert.Equal("07", spin.TextValue);
        }

        // A number spin with no value shows its default once per digit of the maximum, each time it is set again.
        [Fact]
        public void SpinControlDefaultNumberHasOneMarkPerDigitOfTheMaximum()
        {
            var spin = new SpinControl((SpinControl.Attributes)null) { SpinType = SpinControl.SpinTypes.Number };
            spin.Update(new SpinControl.Attributes { MaxValue = 999, DefaultNumberValue = "-" });

            spin.CurrentValue = null;
            spin.CurrentValue = null;

            Assert.Equal("---", spin.TextValue);
        }

        // The text beside a tooltip's icon goes back to the left edge, after the icon, when the direction turns back to LTR.
        [Fact]
        public void TooltipTextBesideItsIconReturnsToTheLeftAfterRightToLeft()
        {
            var tooltip = new Tooltip("C_Tooltip_WhiteIcon") { Size = new Size(400, 116, 0), IconSize = new Size(40, 40, 0), Text = "tip" };
            Window.Instance.GetDefaultLayer().Add(tooltip);
            TextLabel text = null;
            for (uint i = 0; i < tooltip.ChildCount; i++)
                text ??= tooltip.GetChildAt(i) as TextLabel;
            float x = text.PositionX;

            tooltip.UIDirection = UIDirection.RTL;
            Assert.Equal((ParentOrigin.CenterRight.X, -x), (text.ParentOrigin.X, text.PositionX));
            tooltip.UIDirection = UIDirection.LTR;

            Assert.Equal((ParentOrigin.CenterLeft.X, x), (text.ParentOrigin.X, text.PositionX));
        }

        // In RTL a top arrow that was at a side before takes the top-right anchor again, so it stays on the background.
        [Fact]
        public void TooltipArrowMovedFromASideToTheTopStaysOnTheBackgroundInRightToLeft()
        {
            var tooltip = new Tooltip("C_Tooltip_White") { Size = new Size(400, 116, 0), Text = "tip" };
            Window.Instance.GetDefaultLayer().Add(tooltip);
            tooltip.UIDirection = UIDirection.RTL;

            tooltip.ArrowPosition = Tooltip.ArrowImagePosition.LeftCenter;
            tooltip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;

            ImageView arrow = Find<ImageView>(tooltip, "MyArrowImageView");
            Assert.Equal((ParentOrigin.TopRight.X, PivotPoint.TopRight.X, -179f), (arrow.ParentOrigin.X, arrow.PivotPoint.X, arrow.PositionX));
        }

        // A tooltip shown for a while, hidden at once and shown again for good is not hidden by the first show's timer.
        [Fact]
        public void TooltipShownAgainAfterAHideWithoutAnimationStaysShown()
        {
            var tooltip = new Tooltip("C_Tooltip_White") { Size = new Size(400, 116, 0), Text = "tip" };
            Window.Instance.GetDefaultLayer().Add(tooltip);

            tooltip.Show(100);
            tooltip.Hide(false);
            tooltip.Show();
            MainLoop.Post(MainLoop.Quit, 300);
            MainLoop.Run();

            Assert.True(tooltip.Visibility);
        }

        // Sized by its attributes alone, a tooltip keeps a size when natural width goes on and off again.
        [Fact]
        public void TooltipSizedByItsAttributesStaysVisibleAfterNaturalWidthIsTurnedOff()
        {
            var tooltip = new Tooltip(new Tooltip.Attributes { BackgroundAttrs = new ImageAttributes { Size = new Size(300, 116, 0) }, TextAttrs = new TextAttributes { Size = new Size(250, 48, 0) } }) { Text = "tip" };
            Window.Instance.GetDefaultLayer().Add(tooltip);

            tooltip.IsNaturalWidth = true;
            tooltip.IsNaturalWidth = false;

            Assert.True(tooltip.SizeWidth > 0 && Find<ImageView>(tooltip, "MyBackgroundImageView").SizeWidth > 0);
        }

        // Text attributes given in a later update reach a tooltip whose first attributes had none.
        [Fact]
        public void TooltipTakesTextAttributesOfALaterUpdateWhenItsFirstHadNone()
        {
            var tooltip = new Tooltip(new Tooltip.Attributes { BackgroundAttrs = new ImageAttributes { Size = new Size(300, 116, 0) } }) { Text = "tip" };
            Window.Instance.GetDefaultLayer().Add(tooltip);

            tooltip.Update(new Tooltip.Attributes { TextAttrs = new TextAttributes { PointSize = 20 } });

            Assert.Equal(20f, ((TextLabel)tooltip.GetChildAt(1)).PointSize);
        }

        [Fact]
        public void ListViewReportsFocusMovesAndLeavesItsEndsToTheParent()
        {
            var list = new ListView((ListView.Attributes)null) { Size = new Size(400, 300, 0) };
            Window.Instance.GetDefaultLayer().Add(list);
            var bridge = new ListBridge(new List<object> { "a", "b" });
            list.SetBridge(bridge);
            var events = new List<ListView.ListEventArgs>();
            list.ListEvent += (s, e) => events.Add(e);

            Assert.False(list.OnKey(Press("Up")));
            Assert.True(list.OnKey(Press("Down")));
            Assert.False(list.OnKey(Press("Down")));
            Assert.True(list.OnKey(Press("Return")));

            Assert.Equal(new[] { ListView.ListEventType.FocusMoveOut, ListView.ListEventType.ItemFocused, ListView.ListEventType.FocusMoveOut, ListView.ListEventType.ItemSelected, ListView.ListEventType.ItemClicked },
                events.Select(e => e.EventType));
            Assert.Equal((int)Direction.Up, events[0].param[0]);
            Assert.Equal((0, 1), (events[1].param[0], events[1].param[1]));
            Assert.Equal((int)Direction.Down, events[2].param[0]);
            Assert.Equal(1, events[3].param[0]);
        }
    }
}
