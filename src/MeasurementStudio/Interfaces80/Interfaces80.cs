using System.Collections.Generic;
using System.Windows.Forms;
using EnvDTE;

namespace NationalInstruments.MeasurementStudio.Interfaces80
{
    /// <summary>
    /// The host's shell: starts the wizard that a .vsz file names and knows the active project.
    /// </summary>
    public interface IMsShell
    {
        wizardResult LaunchWizard(string vszFile, ref object[] contextParameters);

        Project ActiveProject { get; }

        IWin32Window VisualStudioWindow { get; }
    }

    /// <summary>
    /// Named values that the wizards of one host share.
    /// </summary>
    public interface IMsGlobalDictionary
    {
        void Add(string key, object value);

        void Remove(string key);

        bool Contains(string key);
    }

    /// <summary>
    /// The host's folders, each ending in a separator.
    /// </summary>
    public interface IMsDirectories
    {
        string CommonDirectory { get; }

        string VisualStudioEnvironmentDirectory { get; }
    }

    /// <summary>
    /// The folder of the host's C++ product, ending in a separator.
    /// </summary>
    public interface IMsVCDirectories
    {
        string VCProductDirectory { get; }
    }

    public interface IMsProduct
    {
        string ProductName { get; }

        string Version { get; }

        string EditionInstalled { get; }
    }

    /// <summary>
    /// Finds items and classes in a project.
    /// </summary>
    public interface IMsProjectHelper
    {
        void Initialize(Project project);

        IMsLanguageService LanguageService { get; }

        /// <summary>
        /// The helper for the project's language, such as an IMsVCProjectHelper2008.
        /// </summary>
        object SpecificProjectHelper { get; }

        void RefreshCodeTypeCache();

        List<string> GetCodeItemsDerivedFrom(string baseClassName);

        ProjectItem GetItemContaining(string className);

        /// <summary>
        /// The project item of that file name, or null.
        /// </summary>
        ProjectItem GetItem(string fileName);
    }

    /// <summary>
    /// The naming rules of the project's language.
    /// </summary>
    public interface IMsLanguageService
    {
        string CreateSafeName(string name);

        bool IsValidClassName(string name);
    }

    /// <summary>
    /// Fills a code template from the values in its cache.
    /// </summary>
    public interface IMsAspCodeGeneratorManager
    {
        void AddToCache(string key, object value);

        string Generate(string templatePath);
    }
}
