namespace iCheck
{
    public static class LanguageCode
    {
        /// <summary>
        /// The positions of the languages in the login window's combo box.
        /// </summary>
        public enum Language
        {
            Ko = 0,
            En = 1,
            Jp = 2
        }
    }
}
