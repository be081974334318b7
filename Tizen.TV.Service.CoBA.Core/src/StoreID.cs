namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    ///     AppStoreID define
    /// </summary>
    public class StoreID
    {
        /// <summary>
        ///     KEY_NETFLIX appStoreID define
        /// </summary>
        public const string NETFLIX = "11101200001";

        /// <summary>
        ///     KEY_YOUTUBE appStoreID define
        /// </summary>
        public const string YOUTUBE = "111299001912";

        /// <summary>
        ///     KEY_AMAZON appStoreID define
        /// </summary>
        public const string AMAZON = "3201512006785";

		/// <summary>
		///     KEY_UNIVERSALGUIDE appStoreID define
		/// </summary>
		public const string UNIVERSALGUIDE = "3201710015067";
	}
}
