using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NationalInstruments.MeasurementStudio.WizardFramework
{
    /// <summary>
    /// One page of a WizardDialog; the steps of a wizard share one settings dictionary.
    /// </summary>
    public abstract class WizardStep
    {
        protected WizardStep(IServiceProvider serviceProvider, Dictionary<string, object> wizardSettings, string helpKeyword)
        {
            WizardSettings = wizardSettings;
            HelpKeyword = helpKeyword;
        }

        protected Dictionary<string, object> WizardSettings { get; private set; }

        public string HelpKeyword { get; private set; }

        public abstract string Title { get; }

        public abstract string Description { get; }

        public abstract WizardStepControl CreateControl();

        public virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        public virtual void SaveWizardSettings()
        {
        }
    }

    /// <summary>
    /// The UI of a step; WizardDialog is the dialog that shows it.
    /// </summary>
    public class WizardStepControl : UserControl
    {
        public WizardDialog WizardDialog { get; set; }
    }
}
