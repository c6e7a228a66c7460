namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// What a calculation journal is opened with: the record to select and the contract to scroll
    /// to. It lives beside the intents because the journals are reached from several screens and
    /// the calculators report back through it.
    /// </summary>
    public static class JournalIntent
    {
        #region Properties

        public static int ContractIdOption { get; set; }

        public static int SelectedIndexOption { get; set; }

        public static bool Empty => ContractIdOption == 0 && SelectedIndexOption == 0;

        #endregion

        #region Methods

        public static void ClearIntent()
        {
            ContractIdOption = 0;
            SelectedIndexOption = 0;
        }

        #endregion
    }
}
