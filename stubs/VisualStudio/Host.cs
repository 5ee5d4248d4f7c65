// Stand-in for the host (Visual Studio 2008): one object hands in every service that the wizards
// ask for, starts the wizard that a .vsz file names, and prints what it is asked to show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using EnvDTE;
using NationalInstruments.MeasurementStudio.Interfaces80;

namespace VisualStudio
{
    public class Host : IServiceProvider, IMsShell, IMsGlobalDictionary, IMsDirectories, IMsVCDirectories, IMsProduct,
        IMsAspCodeGeneratorManager, IUIService, IHelpService, IWin32Window
    {
        /// <summary>
        /// The install folder beside the host, with VC/vcprojects and VC/vcprojectitems.
        /// </summary>
        private static readonly string InstallDirectory =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Install") + Path.DirectorySeparatorChar;

        private readonly Dictionary<string, object> _globals = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _codeGeneratorCache = new Dictionary<string, object>();

        /// <summary>
        /// What the host was asked to show, in order.
        /// </summary>
        public List<string> Shown { get; } = new List<string>();

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IMsProjectHelper))
                return new ProjectHelper();
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        private void Show(string text)
        {
            Shown.Add(text);
            Console.WriteLine(text);
        }

        #region IMsShell
        public Project ActiveProject { get; set; }

        public IWin32Window VisualStudioWindow => this;

        public IntPtr Handle => IntPtr.Zero;

        /// <summary>
        /// Creates the class whose ProgId the .vsz names and runs it with the .vsz's Param lines.
        /// </summary>
        public wizardResult LaunchWizard(string vszFile, ref object[] contextParameters)
        {
            string progId = null;
            List<object> customParameters = new List<object>();
            foreach (string line in File.ReadAllLines(vszFile))
            {
                if (line.StartsWith("Wizard="))
                    progId = line.Substring("Wizard=".Length);
                else if (line.StartsWith("Param="))
                    customParameters.Add(line.Substring("Param=".Length));
            }

            Type wizardType = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic)
                .SelectMany(assembly => assembly.GetExportedTypes())
                .First(type => type.GetCustomAttribute<ProgIdAttribute>()?.Value == progId);
            IDTWizard wizard = (IDTWizard)Activator.CreateInstance(wizardType);
            object[] parameters = customParameters.ToArray();
            wizardResult result = wizardResult.wizardResultFailure;
            wizard.Execute(this, Handle, ref contextParameters, ref parameters, ref result);
            return result;
        }
        #endregion

        #region IMsGlobalDictionary
        public void Add(string key, object value) => _globals[key] = value;

        public void Remove(string key) => _globals.Remove(key);

        public bool Contains(string key) => _globals.ContainsKey(key);
        #endregion

        #region IMsDirectories, IMsVCDirectories, IMsProduct
        public string CommonDirectory => InstallDirectory + "Common7" + Path.DirectorySeparatorChar;

        public string VisualStudioEnvironmentDirectory => CommonDirectory + "IDE" + Path.DirectorySeparatorChar;

        public string VCProductDirectory => InstallDirectory + "VC" + Path.DirectorySeparatorChar;

        public string ProductName => "Host stand-in";

        public string Version => "9.0";

        /// <summary>
        /// There is no licence here: the evaluation edition.
        /// </summary>
        public string EditionInstalled => "{714F7501-0755-4723-8436-0C7A80B4E235}";
        #endregion

        #region IMsAspCodeGeneratorManager
        public void AddToCache(string key, object value) => _codeGeneratorCache[key] = value;

        /// <summary>
        /// Fills the template's section named by the cached recipe's TemplateName: each
        /// &lt;%= Key %&gt; gets the cache's value, else the recipe's.
        /// </summary>
        public string Generate(string templatePath)
        {
            IDictionary recipe = (IDictionary)_codeGeneratorCache["ExampleCodeRecipe"];
            string[] sections = Regex.Split(File.ReadAllText(templatePath), @"<%-- (\w+) --%>\r?\n");
            string section = sections[Array.IndexOf(sections, (string)recipe["TemplateName"]) + 1];
            return Regex.Replace(section, @"<%= (\w+) %>", match =>
            {
                string key = match.Groups[1].Value;
                return Convert.ToString(_codeGeneratorCache.TryGetValue(key, out object value) ? value : recipe[key]);
            });
        }
        #endregion

        #region IUIService
        public void ShowError(string message) => Show("Error: " + message);

        public void ShowMessage(string message) => Show(message);

        public IDictionary Styles => throw new NotImplementedException();
        public bool CanShowComponentEditor(object component) => throw new NotImplementedException();
        public IWin32Window GetDialogOwnerWindow() => throw new NotImplementedException();
        public void SetUIDirty() => throw new NotImplementedException();
        public bool ShowComponentEditor(object component, IWin32Window parent) => throw new NotImplementedException();
        public DialogResult ShowDialog(Form form) => throw new NotImplementedException();
        public void ShowError(Exception ex) => throw new NotImplementedException();
        public void ShowError(Exception ex, string message) => throw new NotImplementedException();
        public void ShowMessage(string message, string caption) => throw new NotImplementedException();
        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) => throw new NotImplementedException();
        public bool ShowToolWindow(Guid toolWindow) => throw new NotImplementedException();
        #endregion

        #region IHelpService
        public void ShowHelpFromKeyword(string helpKeyword) => Show("Help: " + helpKeyword);

        public void AddContextAttribute(string name, string value, HelpKeywordType keywordType) => throw new NotImplementedException();
        public void ClearContextAttributes() => throw new NotImplementedException();
        public IHelpService CreateLocalContext(HelpContextType contextType) => throw new NotImplementedException();
        public void RemoveContextAttribute(string name, string value) => throw new NotImplementedException();
        public void RemoveLocalContext(IHelpService localContext) => throw new NotImplementedException();
        public void ShowHelpFromUrl(string helpUrl) => throw new NotImplementedException();
        #endregion
    }
}
