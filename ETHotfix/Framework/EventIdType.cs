namespace ETHotfix
{
    /// <summary>
    /// Event names that are also written as plain strings; the values must match.
    /// </summary>
    public static class EventIdType
    {
        public const string ShowDig = "ShowDig";
        public const string UpdateActivity = "UpdateActivity";
        public const string UpdateYaoshi = "UpdateYaoshi";
    }
}
