// Stand-in for the host's project helpers: finds classes by scanning the project's headers for
// "class X : public Base", follows C++ naming rules, and adds the components that the host knows,
// writing the project's component list to Components.txt on save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EnvDTE;
using NationalInstruments.MeasurementStudio.Interfaces80;
using NationalInstruments.MeasurementStudio.Interfaces86;

namespace VisualStudio
{
    public class ProjectHelper : IMsProjectHelper, IMsLanguageService, IMsVCProjectHelper2008
    {
        private static readonly Regex ClassDeclaration = new Regex(@"class\s+(\w+)\s*:\s*public\s+([\w:]+)");
        private static readonly string[] KnownComponents = { "{DFFE0AB9-03B9-406e-A1AE-34EAE6853D8E}" };

        private Project _project;
        private readonly List<(string ClassName, string BaseName, string File)> _classes = new List<(string, string, string)>();
        private readonly List<string> _components = new List<string>();

        public void Initialize(Project project) => _project = project;

        public IMsLanguageService LanguageService => this;

        public object SpecificProjectHelper => this;

        public void RefreshCodeTypeCache()
        {
            _classes.Clear();
            foreach (string file in Directory.GetFiles(_project.FullName, "*.h"))
            {
                foreach (Match match in ClassDeclaration.Matches(File.ReadAllText(file)))
                    _classes.Add((match.Groups[1].Value, match.Groups[2].Value, file));
            }
        }

        public List<string> GetCodeItemsDerivedFrom(string baseClassName)
        {
            return _classes.Where(type => type.BaseName == baseClassName).Select(type => type.ClassName).ToList();
        }

        public ProjectItem GetItemContaining(string className)
        {
            return _classes.Where(type => type.ClassName == className)
                .Select(type => new VsProjectItem(_project, type.File)).FirstOrDefault();
        }

        public ProjectItem GetItem(string fileName)
        {
            string path = Path.Combine(_project.FullName, fileName);
            return File.Exists(path) ? new VsProjectItem(_project, path) : null;
        }

        public string CreateSafeName(string name)
        {
            string safeName = Regex.Replace(name, "[^A-Za-z0-9_]", "_");
            return IsValidClassName(safeName) ? safeName : "_" + safeName;
        }

        public bool IsValidClassName(string name) => Regex.IsMatch(name, @"^[A-Za-z_][A-Za-z0-9_]*\z");

        public bool AddComponent(string componentId)
        {
            if (!KnownComponents.Contains(componentId, StringComparer.OrdinalIgnoreCase))
                return false;
            _components.Add(componentId);
            return true;
        }

        public void SaveProject() => File.WriteAllLines(Path.Combine(_project.FullName, "Components.txt"), _components);
    }
}
