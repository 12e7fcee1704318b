namespace SharedProjectQuamemex.SharedConstants
{
    public static class SharedProtocolConstants
    {
        /// <summary>
        /// Day programs the device keeps for each zone, one per day of the week.
        /// </summary>
        public const int DayDatasCountInZone = 7;
    }
}
