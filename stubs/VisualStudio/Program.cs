// Stand-in for the host's command line: makes the host's New Project or Add Item context, launches
// the .vsz, then prints the wizard's result and the project's files.
using System;
using System.IO;
using EnvDTE;
using NationalInstruments.MeasurementStudio.WizardFramework;

namespace VisualStudio
{
    public static class Program
    {
        private static readonly Guid NewProjectWizardType = new Guid(Constants.vsWizardNewProject);
        private static readonly Guid AddItemWizardType = new Guid(Constants.vsWizardAddItem);

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 4 || (args[0] != "newproject" && args[0] != "additem"))
            {
                Console.Error.WriteLine("usage: Host.exe newproject <vsz> <folder> <project name>");
                Console.Error.WriteLine("       Host.exe additem <vsz> <project folder> <item name>");
                return 2;
            }

            Host host = new Host();
            wizardResult result = Run(host, args);
            Console.WriteLine(result);
            if (host.ActiveProject != null)
            {
                string[] files = Directory.GetFiles(host.ActiveProject.FullName);
                Array.Sort(files);
                foreach (string file in files)
                    Console.WriteLine(Path.GetFileName(file));
            }
            return result == wizardResult.wizardResultSuccess ? 0 : 1;
        }

        /// <summary>
        /// newproject vsz folder name: a new project in folder/name; additem vsz folder name: an item
        /// added to the project in folder.
        /// </summary>
        public static wizardResult Run(Host host, params string[] args)
        {
            string folder = Path.GetFullPath(args[2]);
            object[] context;
            if (args[0] == "newproject")
            {
                context = new object[] { NewProjectWizardType, args[3], Path.Combine(folder, args[3]) + Path.DirectorySeparatorChar,
                    host.VisualStudioEnvironmentDirectory, true, args[3], false };
            }
            else
            {
                Directory.CreateDirectory(folder);
                host.ActiveProject = new VsProject(folder);
                context = new AddItemWizardInfo(AddItemWizardType, host.ActiveProject.Name, host.ActiveProject.ProjectItems,
                    folder + Path.DirectorySeparatorChar, args[3], host.VisualStudioEnvironmentDirectory, false).ToArray();
            }
            return host.LaunchWizard(args[1], ref context);
        }
    }
}
