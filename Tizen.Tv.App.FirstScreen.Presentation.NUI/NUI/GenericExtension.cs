using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    static class GenericExtension
    {
        /// <summary>
        /// Get the length of the common head
        /// </summary>
        private static int FindCommonLengthImpl<T>(this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals,
            Func<IReadOnlyList<T>,int, T> listAccessor)
        {
            // Only the shorter length is compared; if one list is a prefix of the other, the
            // result is the shorter count.
            int count = Math.Min(self.Count, that.Count);

            for (int i = 0; i < count; i++)
            {
                T obj1 = listAccessor(self, i);
                T obj2 = listAccessor(that, i);

                if (!equals(obj1, obj2))
                {
                    return i;
                }
            }

            return count;
        }

        /// <summary>
        /// 공통의 정보 길이를 출력한다. <br />
        /// 예를  들어, [3,2,3] 벡터와 [3,2,1,0]의 경우 2를 출력한다. 
        /// </summary>
        internal static int FindCommonHeadLength<T>(this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals)
        {
            // Example: [3,2,3] and [3,2,1,0] match at indexes 0 and 1, so the result is 2.
            return self.FindCommonLengthImpl(that, equals, (list, index) => list[index]);
        }

        /// <summary>
        /// 공통의 정보 길이 출력, FindCommonHeadLength와 동일하지만, 끝에서부터 검색하여, 공통부분의 길이를 출력
        /// </summary>
        internal static int FindCommonTailLength<T>(this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals)
        {
            // Index 0 maps to the last element, so this counts matches from the end, e.g. [1,5,6]
            // and [9,5,6] give 2.
            return self.FindCommonLengthImpl(that, equals, (list, index) => list[list.Count - index - 1]);
        }

        internal static int FindIndex<T>(this IReadOnlyList<T> self, Predicate<T> predicate)
        {
            for (int i = 0; i < self.Count; i++)
            {
                if (predicate(self[i]))
                {
                    return i;
                }
            }

            // -1 means no element matched, including for an empty list.
            return -1;
        }
    }
}
