namespace SharedProjectQuamemex.SharedConstants
{
    public static class SharedDataConstants
    {
        public const int DaysInWeekCount = 7;

        /// <summary>
        /// Longest name a user may give a zone.
        /// </summary>
        public const int MaxNameLength = 20;
    }
}
