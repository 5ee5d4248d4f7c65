using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NationalInstruments.MeasurementStudio.WizardFramework
{
    /// <summary>
    /// The last step of a wizard: shows what the wizard will do.
    /// </summary>
    public class SummaryStep : WizardStep
    {
        private readonly string _summary;

        public SummaryStep(IServiceProvider serviceProvider, Dictionary<string, object> wizardSettings, string summary, string helpKeyword)
            : base(serviceProvider, wizardSettings, helpKeyword)
        {
            _summary = summary;
        }

        public override string Title
        {
            get { return "Summary"; }
        }

        public override string Description
        {
            get { return "Click Finish to do the following."; }
        }

        public override WizardStepControl CreateControl()
        {
            WizardStepControl control = new WizardStepControl();
            TextBox summaryTextBox = new TextBox();
            summaryTextBox.Multiline = true;
            summaryTextBox.ReadOnly = true;
            summaryTextBox.Dock = DockStyle.Fill;
            summaryTextBox.Text = _summary;
            control.Controls.Add(summaryTextBox);
            return control;
        }
    }
}
