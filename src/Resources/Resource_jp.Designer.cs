namespace iCheck.Resources {
    /// <summary>
    ///  厳密に型指定されたリソース クラスなどを検索するために使用します。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource_jp {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource_jp() {
        }
        
        /// <summary>
        ///  このクラスによって使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iCheck.Resources.Resource_jp", typeof(Resource_jp).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  このリソース文字列テーブルを使用して、すべての文字列検索リソースをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string lblBit {
            get {
                return ResourceManager.GetString("lblBit", resourceCulture);
            }
        }
        
        internal static string lblClientMode {
            get {
                return ResourceManager.GetString("lblClientMode", resourceCulture);
            }
        }
        
        internal static string lblClose {
            get {
                return ResourceManager.GetString("lblClose", resourceCulture);
            }
        }
        
        internal static string lblCompare {
            get {
                return ResourceManager.GetString("lblCompare", resourceCulture);
            }
        }
        
        internal static string lblConfirm {
            get {
                return ResourceManager.GetString("lblConfirm", resourceCulture);
            }
        }
        
        internal static string lblDelete {
            get {
                return ResourceManager.GetString("lblDelete", resourceCulture);
            }
        }
        
        internal static string lblDeleteFile {
            get {
                return ResourceManager.GetString("lblDeleteFile", resourceCulture);
            }
        }
        
        internal static string lblDeleteList {
            get {
                return ResourceManager.GetString("lblDeleteList", resourceCulture);
            }
        }
        
        internal static string lblDeleteMenu {
            get {
                return ResourceManager.GetString("lblDeleteMenu", resourceCulture);
            }
        }
        
        internal static string lblDeleteReg {
            get {
                return ResourceManager.GetString("lblDeleteReg", resourceCulture);
            }
        }
        
        internal static string lblDeleteService {
            get {
                return ResourceManager.GetString("lblDeleteService", resourceCulture);
            }
        }
        
        internal static string lblDeleteServiceFile {
            get {
                return ResourceManager.GetString("lblDeleteServiceFile", resourceCulture);
            }
        }
        
        internal static string lblDeleteServiceWin {
            get {
                return ResourceManager.GetString("lblDeleteServiceWin", resourceCulture);
            }
        }
        
        internal static string lblDeleteWin {
            get {
                return ResourceManager.GetString("lblDeleteWin", resourceCulture);
            }
        }
        
        internal static string lblDiagnostics {
            get {
                return ResourceManager.GetString("lblDiagnostics", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsADODB {
            get {
                return ResourceManager.GetString("lblDiagnosticsADODB", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsBasic {
            get {
                return ResourceManager.GetString("lblDiagnosticsBasic", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsDLL {
            get {
                return ResourceManager.GetString("lblDiagnosticsDLL", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsEXCEL {
            get {
                return ResourceManager.GetString("lblDiagnosticsEXCEL", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsFail {
            get {
                return ResourceManager.GetString("lblDiagnosticsFail", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsList {
            get {
                return ResourceManager.GetString("lblDiagnosticsList", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsMXService {
            get {
                return ResourceManager.GetString("lblDiagnosticsMXService", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsSystem {
            get {
                return ResourceManager.GetString("lblDiagnosticsSystem", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsUAC {
            get {
                return ResourceManager.GetString("lblDiagnosticsUAC", resourceCulture);
            }
        }
        
        internal static string lblDiagnosticsVBA {
            get {
                return ResourceManager.GetString("lblDiagnosticsVBA", resourceCulture);
            }
        }
        
        internal static string lblEnvCompare {
            get {
                return ResourceManager.GetString("lblEnvCompare", resourceCulture);
            }
        }
        
        internal static string lblEnvDiagnostics {
            get {
                return ResourceManager.GetString("lblEnvDiagnostics", resourceCulture);
            }
        }
        
        internal static string lblFile {
            get {
                return ResourceManager.GetString("lblFile", resourceCulture);
            }
        }
        
        internal static string lblFileName {
            get {
                return ResourceManager.GetString("lblFileName", resourceCulture);
            }
        }
        
        internal static string lblInfo {
            get {
                return ResourceManager.GetString("lblInfo", resourceCulture);
            }
        }
        
        internal static string lblInstallInfo {
            get {
                return ResourceManager.GetString("lblInstallInfo", resourceCulture);
            }
        }
        
        internal static string lblInstallInfoMenu {
            get {
                return ResourceManager.GetString("lblInstallInfoMenu", resourceCulture);
            }
        }
        
        internal static string lblLogFirst {
            get {
                return ResourceManager.GetString("lblLogFirst", resourceCulture);
            }
        }
        
        internal static string lblLogin {
            get {
                return ResourceManager.GetString("lblLogin", resourceCulture);
            }
        }
        
        internal static string lblLogRead {
            get {
                return ResourceManager.GetString("lblLogRead", resourceCulture);
            }
        }
        
        internal static string lblLogSecond {
            get {
                return ResourceManager.GetString("lblLogSecond", resourceCulture);
            }
        }
        
        internal static string lblLogSelect {
            get {
                return ResourceManager.GetString("lblLogSelect", resourceCulture);
            }
        }
        
        internal static string lblMode {
            get {
                return ResourceManager.GetString("lblMode", resourceCulture);
            }
        }
        
        internal static string lblMXServicefail {
            get {
                return ResourceManager.GetString("lblMXServicefail", resourceCulture);
            }
        }
        
        internal static string lblMXServiceok {
            get {
                return ResourceManager.GetString("lblMXServiceok", resourceCulture);
            }
        }
        
        internal static string lblNormal {
            get {
                return ResourceManager.GetString("lblNormal", resourceCulture);
            }
        }
        
        internal static string lblNotGuarantee {
            get {
                return ResourceManager.GetString("lblNotGuarantee", resourceCulture);
            }
        }
        
        internal static string lblOnTop {
            get {
                return ResourceManager.GetString("lblOnTop", resourceCulture);
            }
        }
        
        internal static string lblOpen {
            get {
                return ResourceManager.GetString("lblOpen", resourceCulture);
            }
        }
        
        internal static string lblOpenMenu {
            get {
                return ResourceManager.GetString("lblOpenMenu", resourceCulture);
            }
        }
        
        internal static string lblOS {
            get {
                return ResourceManager.GetString("lblOS", resourceCulture);
            }
        }
        
        internal static string lblPassword {
            get {
                return ResourceManager.GetString("lblPassword", resourceCulture);
            }
        }
        
        internal static string lblPerDiagnostics {
            get {
                return ResourceManager.GetString("lblPerDiagnostics", resourceCulture);
            }
        }
        
        internal static string lblRefresh {
            get {
                return ResourceManager.GetString("lblRefresh", resourceCulture);
            }
        }
        
        internal static string lblRowLimit {
            get {
                return ResourceManager.GetString("lblRowLimit", resourceCulture);
            }
        }
        
        internal static string lblSave {
            get {
                return ResourceManager.GetString("lblSave", resourceCulture);
            }
        }
        
        internal static string lblSaveAs {
            get {
                return ResourceManager.GetString("lblSaveAs", resourceCulture);
            }
        }
        
        internal static string lblSaveErr {
            get {
                return ResourceManager.GetString("lblSaveErr", resourceCulture);
            }
        }
        
        internal static string lblSaveMenu {
            get {
                return ResourceManager.GetString("lblSaveMenu", resourceCulture);
            }
        }
        
        internal static string lblScreenReset {
            get {
                return ResourceManager.GetString("lblScreenReset", resourceCulture);
            }
        }
        
        internal static string lblSearchDefaultText {
            get {
                return ResourceManager.GetString("lblSearchDefaultText", resourceCulture);
            }
        }
        
        internal static string lblSearchFilter {
            get {
                return ResourceManager.GetString("lblSearchFilter", resourceCulture);
            }
        }
        
        internal static string lblSelectColumn {
            get {
                return ResourceManager.GetString("lblSelectColumn", resourceCulture);
            }
        }
        
        internal static string lblServerMode {
            get {
                return ResourceManager.GetString("lblServerMode", resourceCulture);
            }
        }
        
        internal static string lblServerURL {
            get {
                return ResourceManager.GetString("lblServerURL", resourceCulture);
            }
        }
        
        internal static string lblSetting {
            get {
                return ResourceManager.GetString("lblSetting", resourceCulture);
            }
        }
        
        internal static string lblStart {
            get {
                return ResourceManager.GetString("lblStart", resourceCulture);
            }
        }
        
        internal static string lblStatusRun {
            get {
                return ResourceManager.GetString("lblStatusRun", resourceCulture);
            }
        }
        
        internal static string lblStatusStop {
            get {
                return ResourceManager.GetString("lblStatusStop", resourceCulture);
            }
        }
        
        internal static string lblStop {
            get {
                return ResourceManager.GetString("lblStop", resourceCulture);
            }
        }
        
        internal static string lblTool {
            get {
                return ResourceManager.GetString("lblTool", resourceCulture);
            }
        }
        
        internal static string lblTypeLibfail {
            get {
                return ResourceManager.GetString("lblTypeLibfail", resourceCulture);
            }
        }
        
        internal static string lblTypeLibok {
            get {
                return ResourceManager.GetString("lblTypeLibok", resourceCulture);
            }
        }
        
        internal static string lblUACoff {
            get {
                return ResourceManager.GetString("lblUACoff", resourceCulture);
            }
        }
        
        internal static string lblUACon {
            get {
                return ResourceManager.GetString("lblUACon", resourceCulture);
            }
        }
        
        internal static string lblVBAresult {
            get {
                return ResourceManager.GetString("lblVBAresult", resourceCulture);
            }
        }
        
        internal static string lblViewAll {
            get {
                return ResourceManager.GetString("lblViewAll", resourceCulture);
            }
        }
        
        internal static string msgAlreadyRun {
            get {
                return ResourceManager.GetString("msgAlreadyRun", resourceCulture);
            }
        }
        
        internal static string msgCapsLock {
            get {
                return ResourceManager.GetString("msgCapsLock", resourceCulture);
            }
        }
        
        internal static string msgDeleteConfirm {
            get {
                return ResourceManager.GetString("msgDeleteConfirm", resourceCulture);
            }
        }
        
        internal static string msgDeleteExtFile {
            get {
                return ResourceManager.GetString("msgDeleteExtFile", resourceCulture);
            }
        }
        
        internal static string msgDeleteLocation {
            get {
                return ResourceManager.GetString("msgDeleteLocation", resourceCulture);
            }
        }
        
        internal static string msgDeleteRunProgram {
            get {
                return ResourceManager.GetString("msgDeleteRunProgram", resourceCulture);
            }
        }
        
        internal static string msgLoginErr {
            get {
                return ResourceManager.GetString("msgLoginErr", resourceCulture);
            }
        }
        
        internal static string msgServerLogErr {
            get {
                return ResourceManager.GetString("msgServerLogErr", resourceCulture);
            }
        }
    }
}
