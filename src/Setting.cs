/*
 * Holds the process-wide language code that App sets at startup.
 */
namespace iCheck {
    public static class Setting {
        public static string LanguageCode {
            get;
            set;
        }
    }
}
