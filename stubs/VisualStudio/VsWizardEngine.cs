// Stand-in for the host's own C++ project engine: makes the project folder and makes it the
// active project.
using System;
using System.IO;
using System.Runtime.InteropServices;
using EnvDTE;

namespace VisualStudio
{
    [ProgId("VsWizard.VsWizardEngine.9.0")]
    public class VsWizardEngine : IDTWizard
    {
        public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            string localDirectory = (string)ContextParams[2];
            Directory.CreateDirectory(localDirectory);
            ((Host)Application).ActiveProject = new VsProject(localDirectory);
            retval = wizardResult.wizardResultSuccess;
        }
    }
}
