using System;
using System.IO;
using EnvDTE;
using NationalInstruments.MeasurementStudio.Interfaces80;
using NationalInstruments.MeasurementStudio.Interfaces86;
using NationalInstruments.MeasurementStudio.Tools.VC.DAQmx;

namespace NationalInstruments.MeasurementStudio.WizardFramework
{
    /// <summary>
    /// Steps that the item wizards share.
    /// </summary>
    public static class WizardHelper
    {
        /// <summary>
        /// A writable folder for files made before they are added to a project; ends in a separator.
        /// </summary>
        public static string TempFolder
        {
            get { return Path.GetTempPath(); }
        }

        /// <summary>
        /// Succeeds when no name is already an item of the project.
        /// </summary>
        public static wizardResult CheckFilesExist(IMsProjectHelper projectHelper, params string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                if (projectHelper.GetItem(fileName) != null)
                    throw new MStudioException(String.Format(Resources.AddItemWizard_FileNameAlreadyExists, fileName), Resources.ChoseAnotherName);
            }
            return wizardResult.wizardResultSuccess;
        }

        /// <summary>
        /// Adds each component to the project; one that the host does not know is reported and the
        /// rest go on. forceSave saves the project afterwards.
        /// </summary>
        public static void AddRequiredVCComponents(IServiceProvider serviceProvider, IMsVCProjectHelper2008 projectHelper, string[] components, bool forceSave)
        {
            foreach (string component in components)
            {
                if (!String.IsNullOrEmpty(component) && !projectHelper.AddComponent(component))
                {
                    ExceptionHandler.HandleException(serviceProvider, new Exception(String.Format(Resources.AddItemWizardErrorMessage_ComponentNotFound, component)),
                        PublicResources.RepareOrReInstallMeasurementStudio, ErrorType.MeasurementStudioResource);
                }
            }

            if (forceSave)
                projectHelper.SaveProject();
        }
    }
}
