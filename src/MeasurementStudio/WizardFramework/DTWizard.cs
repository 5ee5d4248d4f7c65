using System;
using System.Collections.Generic;
using EnvDTE;

namespace NationalInstruments.MeasurementStudio.WizardFramework
{
    /// <summary>
    /// A wizard that the host starts: it takes the host's services from the Application object,
    /// runs the wizard and reports an error through the host before it returns a failure.
    /// </summary>
    public abstract class DTWizard : IDTWizard, IServiceProvider
    {
        private IServiceProvider _host;

        /// <summary>
        /// The items that the wizard added to the project.
        /// </summary>
        public List<ProjectItem> NewItems { get; } = new List<ProjectItem>();

        protected abstract wizardResult Execute(object[] contextParameters, object[] customParameters);

        void IDTWizard.Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            _host = (IServiceProvider)Application;
            try
            {
                retval = Execute(ContextParams, CustomParams);
            }
            catch (MStudioException e)
            {
                ExceptionHandler.HandleException(this, e, e.Suggestion, e.ErrorType);
                retval = wizardResult.wizardResultFailure;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this, e, PublicResources.ContactNationalInstruments, ErrorType.Unexpected);
                retval = wizardResult.wizardResultFailure;
            }
        }

        public object GetService(Type serviceType)
        {
            return _host.GetService(serviceType);
        }

        /// <summary>
        /// Returns the host's service, or throws a ServiceException when the host has none.
        /// </summary>
        public T GetService<T>()
        {
            object service = GetService(typeof(T));
            if (service == null)
                throw new ServiceException(typeof(T), PublicResources.RepareOrReInstallMeasurementStudio);
            return (T)service;
        }
    }
}
