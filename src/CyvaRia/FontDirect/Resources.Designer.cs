namespace CyvaRia.FontDirect {


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FontDirect.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        internal static string configure {
            get {
                return ResourceManager.GetString("configure", resourceCulture);
            }
        }
        
        internal static string createFontFile {
            get {
                return ResourceManager.GetString("createFontFile", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap crosscheck {
            get {
                object obj = ResourceManager.GetObject("crosscheck", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string downloadCard {
            get {
                return ResourceManager.GetString("downloadCard", resourceCulture);
            }
        }
        
        internal static string downloadDRAM {
            get {
                return ResourceManager.GetString("downloadDRAM", resourceCulture);
            }
        }
        
        internal static string downloadFlash {
            get {
                return ResourceManager.GetString("downloadFlash", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon FontDirect {
            get {
                object obj = ResourceManager.GetObject("FontDirect", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string fontTransferError {
            get {
                return ResourceManager.GetString("fontTransferError", resourceCulture);
            }
        }
        
        internal static string formatCard {
            get {
                return ResourceManager.GetString("formatCard", resourceCulture);
            }
        }
        
        internal static string formatCardTitle {
            get {
                return ResourceManager.GetString("formatCardTitle", resourceCulture);
            }
        }
        
        internal static string formatDRAM {
            get {
                return ResourceManager.GetString("formatDRAM", resourceCulture);
            }
        }
        
        internal static string formatDRAMTitle {
            get {
                return ResourceManager.GetString("formatDRAMTitle", resourceCulture);
            }
        }
        
        internal static string formatFlash {
            get {
                return ResourceManager.GetString("formatFlash", resourceCulture);
            }
        }
        
        internal static string formatFlashTitle {
            get {
                return ResourceManager.GetString("formatFlashTitle", resourceCulture);
            }
        }
        
        internal static string incompatibleFont {
            get {
                return ResourceManager.GetString("incompatibleFont", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap logoFontDirect {
            get {
                object obj = ResourceManager.GetObject("logoFontDirect", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string noFontData {
            get {
                return ResourceManager.GetString("noFontData", resourceCulture);
            }
        }
        
        internal static string noPrinter {
            get {
                return ResourceManager.GetString("noPrinter", resourceCulture);
            }
        }
        
        internal static string noPrintersFound {
            get {
                return ResourceManager.GetString("noPrintersFound", resourceCulture);
            }
        }
        
        internal static string notImplemented {
            get {
                return ResourceManager.GetString("notImplemented", resourceCulture);
            }
        }
        
        internal static string restartMessage {
            get {
                return ResourceManager.GetString("restartMessage", resourceCulture);
            }
        }
        
        internal static string select {
            get {
                return ResourceManager.GetString("select", resourceCulture);
            }
        }
    }
}
