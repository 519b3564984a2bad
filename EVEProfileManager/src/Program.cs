using EVEStandard;
using EVEStandard.Enumerations;
using static EVEProfileManager.Classes.FileHandling;

namespace EVEProfileManager {
    /// <summary>
    /// Holds the entry point and the one shared client that character name lookups go through.
    /// </summary>
    public static class Program {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        static void Main() {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            Application.Run(new EVEProfileManagerForm());
        }

        /// <summary>
        /// Built once when the class is first used; each name lookup calls the live server and may
        /// wait up to 30 seconds.
        /// </summary>
        public static EVEStandardAPI esiClient = new EVEStandardAPI(
            "EveProfileManager",
            DataSource.Tranquility,
            TimeSpan.FromSeconds(30)
        );
    }
}
