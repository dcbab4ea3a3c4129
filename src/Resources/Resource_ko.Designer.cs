namespace iCheck.Resources {
    /// <summary>
    ///  Korean texts, looked up by ResourceManager.getLanguage.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource_ko {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iCheck.Resources.Resource_ko", typeof(Resource_ko).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    }
}
