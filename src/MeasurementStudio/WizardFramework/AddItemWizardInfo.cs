using System;
using EnvDTE;

namespace NationalInstruments.MeasurementStudio.WizardFramework
{
    /// <summary>
    /// The host's AddItem context: WizardType, ProjectName, ProjectItems, LocalDirectory, ItemName,
    /// InstallationDirectory, Silent.
    /// </summary>
    public class AddItemWizardInfo
    {
        private readonly object[] _contextParameters;

        public AddItemWizardInfo(object[] contextParameters)
        {
            _contextParameters = contextParameters;
        }

        public AddItemWizardInfo(Guid wizardType, string projectName, ProjectItems projectItems, string localDirectory,
            string itemName, string installationDirectory, bool silent)
            : this(new object[] { wizardType, projectName, projectItems, localDirectory, itemName, installationDirectory, silent })
        {
        }

        public ProjectItems ProjectItems
        {
            get { return (ProjectItems)_contextParameters[2]; }
        }

        public string ItemName
        {
            get { return (string)_contextParameters[4]; }
        }

        public object[] ToArray()
        {
            return _contextParameters;
        }
    }

    /// <summary>
    /// The host's NewProject context: WizardType, ProjectName, LocalDirectory, InstallationDirectory,
    /// FExclusive, SolutionName, Silent.
    /// </summary>
    public class ProjectWizardInfo
    {
        private readonly object[] _contextParameters;

        public ProjectWizardInfo(object[] contextParameters)
        {
            _contextParameters = contextParameters;
        }

        public string ProjectName
        {
            get { return (string)_contextParameters[1]; }
        }

        public string LocalDirectory
        {
            get { return (string)_contextParameters[2]; }
        }
    }
}
