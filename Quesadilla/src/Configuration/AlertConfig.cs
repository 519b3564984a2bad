namespace Quesadilla.Classes.Configuration
{
    public enum AlertConfigType
    {
        Range,
        Text,
        FactionSpawn,
        Decloak,
        MiningEndedRoidPopped,
        MiningEndedFull
    }

    /// <summary>
    /// Where a range alert measures its jumps from.
    /// </summary>
    public enum AlertConfigRangeType
    {
        AllOnlineCharacters,
        OneOnlineCharacter,
        Home,
        System
    }

    public enum AlertConfigJumpsComparison
    {
        None,
        LessThanEqual
    }

    /// <summary>
    /// One alert rule; Config.Duplicate copies every field of it by hand.
    /// </summary>
    public class AlertConfig
    {
        public string FriendlyName { get; set; }
        public bool Enabled { get; set; }
        public AlertConfigType AlertType { get; set; }
        public AlertConfigRangeType AlertRangeType { get; set; }
        public string TextDisplay { get; set; }
        public string MenuDisplay { get; set; }
        public string SoundFile { get; set; }
        public AlertConfigJumpsComparison Jumps1Comparison { get; set; }
        public int Jumps1Number { get; set; }
        public AlertConfigJumpsComparison Jumps2Comparison { get; set; }
        public int Jumps2Number { get; set; }
        public string TriggerText { get; set; }
        public int CustomTriggerEverySeconds { get; set; }

        /// <summary>
        /// True when the jump count passes both bounds; a bound set to None always passes.
        /// </summary>
        public bool JumpsInRange(int jumps)
        {
            return (Jumps1Comparison == AlertConfigJumpsComparison.None || jumps <= Jumps1Number)
                && (Jumps2Comparison == AlertConfigJumpsComparison.None || jumps <= Jumps2Number);
        }
    }
}
