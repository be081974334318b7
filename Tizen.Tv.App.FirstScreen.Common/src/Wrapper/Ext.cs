/*
 * Defines a Get extension on WeakReference<T> that returns the live target or null. Because it
 * sits in the innermost Config namespace, code there resolves Get to this copy first.
 */
using System;
using Tizen.TV.System;
using Tizen.Applications;
using Tizen.TV.Service.SourceList;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper
{
    namespace Config
    {
        static class Ext
        {
            public static T Get<T>(this WeakReference<T> reference) where T : class
            {
                T referenced;
                if (reference.TryGetTarget(out referenced))
                {
                    return referenced;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
