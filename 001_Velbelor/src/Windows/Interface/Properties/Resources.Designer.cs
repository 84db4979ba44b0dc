namespace Velbelor.Windows.Interface.Properties {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velbelor.Windows.Interface.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
            
        /// <summary>Key of onboarding page 1; the onboarding view names its pages by these keys.</summary>
        internal static string OnBoarding1 => ResourceManager.GetString("OnBoarding1", resourceCulture);
        
        /// <summary>Key of onboarding page 2; the onboarding view names its pages by these keys.</summary>
        internal static string OnBoarding2 => ResourceManager.GetString("OnBoarding2", resourceCulture);
        
        /// <summary>Key of onboarding page 3; the onboarding view names its pages by these keys.</summary>
        internal static string OnBoarding3 => ResourceManager.GetString("OnBoarding3", resourceCulture);
        
        /// <summary>Key of onboarding page 4; the onboarding view names its pages by these keys.</summary>
        internal static string OnBoarding4 => ResourceManager.GetString("OnBoarding4", resourceCulture);
        
        /// <summary>Key of onboarding page 5; the onboarding view names its pages by these keys.</summary>
        internal static string OnBoarding5 => ResourceManager.GetString("OnBoarding5", resourceCulture);
    }
}
