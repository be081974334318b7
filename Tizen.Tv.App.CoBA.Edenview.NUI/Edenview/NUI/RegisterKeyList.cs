/*
 * Holds a settable list of key name strings; it is null until assigned, since the constructor sets
 * nothing.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class RegisterKeyList
    {
        private List<string> _key_list;
        public List<string> key_list {
            get { return _key_list; }
            set { _key_list = value; }
        }
        public RegisterKeyList() { }
    }
}
