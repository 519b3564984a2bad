namespace EVEProfileManager {
    /// <summary>
    /// The start-up settings that newer WinForms SDKs generate; net48 has no generator, so they are
    /// set here by hand.
    /// </summary>
    internal static class ApplicationConfiguration {
        public static void Initialize() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
