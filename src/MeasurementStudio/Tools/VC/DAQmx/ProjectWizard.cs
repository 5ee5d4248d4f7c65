using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Runtime.InteropServices;

using EnvDTE;

using NationalInstruments;
using NationalInstruments.MeasurementStudio.Interfaces80;
using NationalInstruments.MeasurementStudio.WizardFramework;
using System.IO;

namespace NationalInstruments.MeasurementStudio.Tools.VC.DAQmx
{
    /// <summary>
    /// Launches the VC DAQmx project wizards.
    /// </summary>
    [ComVisible(true), ProgId("NationalInstruments.MeasurementStudio.Tools.VC.DAQmx.ProjectWizard.2008"), Guid("503C3744-D01F-4e5e-9FAD-D5F7903D0BC4")]
    public class ProjectWizard : DTWizard, IDTWizard
    {
        const string FORCE_SAVE = "FORCE_SAVE";

        const int PROJECT_WIZARD_INDEX = 0;
        const int ADD_TASK_ITEM_WIZARD_INDEX = 1;

        readonly static Guid ADD_ITEM_GUID = new Guid("{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}"); // See http://msdn.microsoft.com/en-us/library/echweb4a.aspx
        const string DAQMX_TASK_FILE_NAME = "DAQmxTask.mxb";

        const string DONT_SHOW_CLASS_LIBRARY_DIALOG_KEY = "VC_PROJECT_WIZARD_DONT_SHOW_CLASSLIBRARY_DIALOG";
        const string AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT = "VC_DAQMX_PROJECT_WIZARD_AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT";

        const string VC_PROJECT_ITEMS = @"vcprojectitems\";

        const string VC_PROJECTS = @"vcprojects\";

        IMsDirectories _directoryService;
        IMsVCDirectories _vcDirectoryService;
        IMsShell _shell;
        IMsGlobalDictionary _globalDictionary;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public ProjectWizard()
        {
        }

        /// <summary>
        /// Launches one of the project wizards.
        /// </summary>
        /// <param name="contextParameters">The context parameters from Visual Studio.</param>
        /// <param name="customParameters">Custom parameters from Visual Studio.</param>
        /// <returns>A wizardResult indicated whether the action was cancelled or successful.</returns>
        protected override wizardResult Execute(object[] contextParameters, object[] customParameters)
        {
            // Exactly the seven New Project context parameters are required; customParameters must
            // hold a project template at index 0 and a task-item template at index 1.
            ParameterCheck.ValidateLength(contextParameters, 7, "contextParameters");
            ParameterCheck.ValidateNotNull(customParameters, "customParameters");

            wizardResult result = wizardResult.wizardResultCancel;

            _directoryService = GetService<IMsDirectories>();
            _vcDirectoryService = GetService<IMsVCDirectories>();
            _shell = GetService<IMsShell>();
            _globalDictionary = GetService<IMsGlobalDictionary>();

            ProjectWizardInfo projectWizardInfo = new ProjectWizardInfo(contextParameters);

            try
            {
                // The key is present only while the project wizard runs; the finally below removes
                // it even when the template is missing and the exception propagates.
                _globalDictionary.Add(DONT_SHOW_CLASS_LIBRARY_DIALOG_KEY, string.Empty);

                string fileName = _directoryService.CommonDirectory + (string)customParameters[PROJECT_WIZARD_INDEX];
                if (!File.Exists(fileName))
                {
                    // Fallback: the template name is resolved first under the common directory,
                    // then under the VC product's vcprojects folder.
                    fileName = _vcDirectoryService.VCProductDirectory + VC_PROJECTS + (string)customParameters[PROJECT_WIZARD_INDEX];
                }

                if (!File.Exists(fileName))
                {
                    throw new MStudioException(Resources.WizardResourceNotFound, PublicResources.RepareOrReInstallMeasurementStudio, ErrorType.MeasurementStudioResource);
                }
                else
                {
                    result = _shell.LaunchWizard(fileName, ref contextParameters);
                    if (result != wizardResult.wizardResultSuccess)
                    {
                        return result;
                    }
                }
            }
            finally
            {
                _globalDictionary.Remove(DONT_SHOW_CLASS_LIBRARY_DIALOG_KEY);
            }

            // This step runs only when the project wizard succeeded; any other result returned
            // above, so the task item is added only to the project that wizard made.
            try
            {
                _globalDictionary.Add(FORCE_SAVE, true);
                _globalDictionary.Add(AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT, string.Empty);

                // The task template is looked up only under vcprojectitems, with no
                // common-directory fallback and no existence check.
                string fileName = _vcDirectoryService.VCProductDirectory + VC_PROJECT_ITEMS + (string)customParameters[ADD_TASK_ITEM_WIZARD_INDEX];
                // The active project is read after the project wizard has run, so it must be the
                // project that wizard produced; a null ActiveProject would throw here.
                AddItemWizardInfo addItemWizardInfo = new AddItemWizardInfo(ADD_ITEM_GUID, projectWizardInfo.ProjectName, 
                    _shell.ActiveProject.ProjectItems, projectWizardInfo.LocalDirectory, DAQMX_TASK_FILE_NAME,
                    _directoryService.VisualStudioEnvironmentDirectory, true);
                object[] newContextParameters = addItemWizardInfo.ToArray();
               
                result = _shell.LaunchWizard(fileName, ref newContextParameters);
                if (result != wizardResult.wizardResultCancel)
                {
                    return result;
                }
            }
            finally
            {
                // Removal runs in the finally so the force-save and multibyte keys never outlive
                // the add-item wizard, even if it throws.
                _globalDictionary.Remove(AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT);
                _globalDictionary.Remove(FORCE_SAVE);
            }

            // Reached when the project was made and the task-item wizard was cancelled.
            return result;
        }
    }    
}
