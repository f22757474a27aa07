namespace CodeStage.AntiCheat.Common
{
    /// <summary>
    /// Constants for inner library use only.
    /// </summary>
    internal class ACTkConstants
    {
        /// General library version. It will be the same for all anti-cheat types and the whole Anti-Cheat Toolkit as a whole.
        internal const string VERSION = "1.5.6.1";

        /// log prefix for log messages related to Anti-Cheat Toolkit
        internal const string LOG_PREFIX = "[ACTk] ";
    }
}
