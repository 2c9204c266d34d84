namespace LtfsMgmtRes.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up the LTFS messages.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MessageResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LtfsMgmtRes.Properties.MessageResources", typeof(MessageResources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string like "LTFS60238E The drive letter {0} is not valid.".
        /// </summary>
        public static string LTFS60238E {
            get {
                return ResourceManager.GetString("LTFS60238E", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string like "LTFS60239E The drive address {0} is not valid.".
        /// </summary>
        public static string LTFS60239E {
            get {
                return ResourceManager.GetString("LTFS60239E", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string like "LTFS60240E The argument {0} is not needed.".
        /// </summary>
        public static string LTFS60240E {
            get {
                return ResourceManager.GetString("LTFS60240E", resourceCulture);
            }
        }
    }
}
