namespace ETModel
{
    public static class Define
    {
        /// <summary>
        /// False: this build loads the hotfix assembly by reflection (mono mode).
        /// </summary>
        public static readonly bool IsILRuntime = false;
    }
}
