using System.Linq;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Defines of channel navigation criteria.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public class NavigationModeHelper
    {

        /// <summary>
        /// Criteria defines consistant with Gets initial criteria in the selected navigation mode
        /// </summary>
        /// <param name="naviMode">The channel navigation mode</param>
        /// <param name="sortMode">The navigation sort mode</param>
        /// <param name="criteria">Database query criteria</param>
        /// <returns>true on success, otherwise false</returns>
        /// <since_tizen> 5 </since_tizen>
        public static bool GetNavigationCriteria(NavigationMode naviMode, ref CriteriaHelper criteria, NavigationSortMode sortMode = NavigationSortMode.Default)
        {
            // Passes 0 as the selection id, which is then the value used for Favorites, Satellite,
            // Bouquets and Genres.
            return GetNavigationCriteria(naviMode, sortMode, 0, ref criteria);
        }

        /// <summary>
        /// Criteria defines consistant with Gets initial criteria in the selected navigation mode
        /// </summary>
        /// <param name="naviMode">The channel navigation mode</param>
        /// <param name="id">selection id</param>
        /// <param name="criteria">Database query criteria</param>
        /// <returns>true on success, otherwise false</returns>
        /// <since_tizen> 5 </since_tizen>
        public static bool GetNavigationCriteria(NavigationMode naviMode, ulong id, ref CriteriaHelper criteria)
        {
            // Uses the default sort order, so no extra ordering is added beyond what the mode
            // itself applies.
            return GetNavigationCriteria(naviMode, NavigationSortMode.Default, id, ref criteria);
        }

        /// <summary>
        /// Criteria defines consistant with Gets initial criteria optimum method
        /// </summary>
        /// <param name="major">Major channel number</param>
        /// <param name="minor">Minor channel number</param>
        /// <param name="criteria">Database query criteria</param>
        /// <param name="naviMode">The channel navigation mode</param>
        /// <returns>true on success, otherwise false</returns>
        /// <since_tizen> 5 </since_tizen>
        public static bool GetOptimumCriteria(ushort major, ushort minor, ref CriteriaHelper criteria, NavigationMode naviMode = NavigationMode.All)
        {
            // Conditions are added to the caller's criteria object and nothing is cleared first,
            // so calling this twice on one object stacks the conditions.
            criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER, (int)major);

            // 0xFFFF means no minor number, and the match is then on the major number alone.
            if (minor != 0xFFFF)
            {
                criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MINOR_CHANNEL_NUM_INTEGER, (int)minor);
            }

            // Radio uses the same service type value, 2, as the Radio case in
            // GetNavigationCriteria. Any other mode adds no type filter here, although the mode is
            // still recorded below.
            if (naviMode == NavigationMode.Radio)
            {
                criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_TYPE_ENUM, 2);
            }

            criteria.NavigationMode = (int)naviMode;
            return true;
        }

        /// <summary>
        /// Criteria defines consistant with Gets initial criteria in the selected navigation mode
        /// </summary>
        /// <param name="naviMode">The channel navigation mode</param>
        /// <param name="sortMode">The navigation sort mode</param>
        /// <param name="id">selection id</param>
        /// <param name="criteria">Database query criteria</param>
        /// <returns>true on success, otherwise false</returns>
        private static bool GetNavigationCriteria(NavigationMode naviMode, NavigationSortMode sortMode, ulong id, ref CriteriaHelper criteria)
        {
            // Each mode adds one filter. For Satellite, Favorites and Genres the id is narrowed to
            // int, so values above int.MaxValue do not survive the cast; Bouquets passes the full
            // ulong.
            switch (naviMode)
            {
                case NavigationMode.All:
                    // Excludes rows whose service type is -1 and keeps everything else.
                    criteria.WhereNot(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_TYPE_ENUM, -1);
                    break;
                case NavigationMode.Full:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SKIPPED_INTEGER, 0);
                    break;
                case NavigationMode.Favorites:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_FAVORITE_ID_INTEGER, (int)id);
                    // Favorites orders by favourite number and returns at once. It therefore
                    // ignores sortMode and never sets criteria.NavigationMode.
                    criteria.OrderBy(EServiceProperty.EINCOMING_SERVICE_PROPERTY_FAVORITE_NUMBER);
                    return true;
                case NavigationMode.Satellite:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SATELLITE_TABLE_ID_INTEGER, (int)id);
                    break;
                case NavigationMode.Bouquets:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_BOUQUET_ID_LONGINT, id);
                    break;
                case NavigationMode.Genres:
                    // This is the only mode that filters on an event property rather than a
                    // service property.
                    criteria.Where(EEventProperty.EEVENT_PROPERTY_GENRE_CONTENT_NIBBLE1_INTEGER, (int)id);
                    break;
                case NavigationMode.Scrambled:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_IS_SCRAMBLED_BOOL, true);
                    break;
                case NavigationMode.Free:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_IS_SCRAMBLED_BOOL, false);
                    break;
                case NavigationMode.Analog:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_IS_DIGITAL_BOOL, false);
                    break;
                case NavigationMode.Digital:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_IS_DIGITAL_BOOL, true);
                    break;
                case NavigationMode.TV:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_TYPE_ENUM, 1);
                    break;
                case NavigationMode.Radio:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_TYPE_ENUM, 2);
                    break;
                case NavigationMode.Other:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_TYPE_ENUM, 3);
                    break;
                case NavigationMode.Virtual:
                    criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, 9);
                    break;
                // An unknown mode returns false with criteria unchanged and NavigationMode not
                // set.
                default:
                    return false;
            }

            // Only BYNAmE adds an ordering. Every other non-default value falls through and leaves
            // the order as it was.
            if (sortMode != NavigationSortMode.Default)
            {
                switch (sortMode)
                {
                    case NavigationSortMode.BYNAmE:
                        criteria.OrderBy(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_NAME);
                        break;
                    default:
                        break;
                }
            }
            // Set only when the method succeeds, and never on the Favorites path.
            criteria.NavigationMode = (int)naviMode;
            return true;
        }
    }
}
