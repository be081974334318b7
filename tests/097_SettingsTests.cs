using System;
using System.Reflection;
using Tizen.TV.Service.Settings;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        static string[] MenuIDs(string json)
        {
            var parse = typeof(SettingsBlockedMenuEventHandler).GetMethod("GetMenuIDList", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                return (string[])parse.Invoke(new SettingsBlockedMenuEventHandler(new string[0]), new object[] { json });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void BlockedMenuListIsReadFromTheMenuIDListArrayInOrder()
        {
            Assert.Equal(new[] { "menu.picture", "menu.sound" }, MenuIDs("{\"menuIDList\":[\"menu.picture\",\"menu.sound\"]}"));
            Assert.Empty(MenuIDs("{\"menuIDList\":[]}"));
        }

        [Fact]
        public void BlockedMenuListWithoutTheArrayThrows()
        {
            Assert.Throws<NullReferenceException>(() => MenuIDs("{\"other\":[]}"));
        }
    }
}
