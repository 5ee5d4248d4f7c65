using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.MeasurementStudio.Windows.Forms
{
    /// <summary>
    /// A window with a progress bar of a given number of steps.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly ProgressBar _progressBar = new ProgressBar();

        public ProgressForm(int steps)
        {
            Text = "Working";
            ClientSize = new Size(300, 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            _progressBar.SetBounds(10, 10, 280, 20);
            _progressBar.Maximum = steps;
            _progressBar.Step = 1;
            Controls.Add(_progressBar);
        }

        public void PerformStep()
        {
            _progressBar.PerformStep();
        }
    }
}
