using System;
using System.Windows.Forms.Design;

namespace NationalInstruments
{
    /// <summary>
    /// Shows an error and a suggestion through the host's IUIService.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void HandleException(IServiceProvider serviceProvider, Exception exception, string suggestion, ErrorType errorType)
        {
            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            string text = exception.Message + Environment.NewLine + suggestion;
            if (errorType == ErrorType.Message)
                uiService.ShowMessage(text);
            else
                uiService.ShowError(text);
        }
    }
}
