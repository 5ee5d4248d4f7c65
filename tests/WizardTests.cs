/*
 * Drives the wizards end to end: each test lays out a project folder and a global task store on
 * disk, launches a .vsz through VisualStudio.Program.Run, and then checks the wizard's result, the
 * files left in the folder and the messages in the host's Shown list. Run hooks Application.Idle
 * so that, once a WizardDialog is visible, a test's answer delegate works its controls while
 * Program.Run is still waiting on the dialog. A global task is a store file named after the task
 * holding its channels; a project task is a header declaring a class derived from NI::CNiDAQmxTask
 * plus an .mxb holding its channels. The store folder and Application.Idle are shared by all
 * tests, so the assembly turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using NationalInstruments.DAQmxUtil;
using NationalInstruments.MeasurementStudio.WizardFramework;
using VisualStudio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WizardTests
{
    /// <summary>
    /// Launches the .vsz files through the host stand-in and answers the wizard dialog with its own
    /// controls, as a user would.
    /// </summary>
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// Project wizards are read from Install/VC/vcprojects and item wizards from
        /// Install/VC/vcprojectitems beside the test assembly.
        /// </summary>
        private static readonly string VCDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Install", "VC");
        /// <summary>
        /// A fresh random temp folder per test; it is the parent of the new project for newproject
        /// and the project folder itself for additem.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Host _host = new Host();

        public WizardTests()
        {
            // The store is emptied before each test so that tasks written by one test never appear
            // in another's lists.
            if (Directory.Exists(QueryList.StoreDirectory))
                Directory.Delete(QueryList.StoreDirectory, true);
            Directory.CreateDirectory(QueryList.StoreDirectory);
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void NewProjectGetsATaskAndItsComponent()
        {
            // Finish alone takes the wizard's defaults; the project must get a task file and a
            // Components.txt holding the one component the stub helper accepts.
            Assert.Equal(wizardResult.wizardResultSuccess, Run(Finish, "newproject", Path.Combine(VCDirectory, "vcprojects", "DAQmxProject.vsz"), _folder, "Demo"));

            Assert.True(File.Exists(Path.Combine(_folder, "Demo", "DAQmxTask.mxb")));
            Assert.Equal("{DFFE0AB9-03B9-406e-A1AE-34EAE6853D8E}", File.ReadAllText(Path.Combine(_folder, "Demo", "Components.txt")).Trim());
        }

        [Fact]
        public void NewProjectWithoutItsTemplateIsReported()
        {
            string vsz = Path.Combine(_folder, "Missing.vsz");
            // A hand-written .vsz names the project wizard but gives it templates it cannot find,
            // so the failure comes before any dialog and the answer passed is null.
            File.WriteAllLines(vsz, new[] { "VSWIZARD 7.0", "Wizard=NationalInstruments.MeasurementStudio.Tools.VC.DAQmx.ProjectWizard.2008", "Param=Missing.vsz", "Param=DAQmxTask.vsz" });

            Assert.Equal(wizardResult.wizardResultFailure, Run(null, "newproject", vsz, _folder, "Demo"));
            Assert.Contains("A template that the wizard needs was not found.", _host.Shown.Single());
            // A failed run must leave no project folder behind.
            Assert.False(Directory.Exists(Path.Combine(_folder, "Demo")));
        }

        [Fact]
        public void AddTaskAddsANewTask()
        {
            AddGlobalTask("Temp", "Dev1/ai0");

            // With the default choice the new item is an empty task file under the item name; the
            // global task Temp is not copied.
            Assert.Equal(wizardResult.wizardResultSuccess, AddItem("DAQmxTask.vsz", "Acq.mxb", Finish));
            Assert.Equal(new[] { "Acq.mxb" }, ProjectFiles());
            Assert.Equal("", ProjectFile("Acq.mxb"));
        }

        [Fact]
        public void AddTaskCopiesTheChosenGlobalTask()
        {
            AddGlobalTask("Temp", "Dev1/ai0");
            AddGlobalTask("Volts", "Dev2/ai1");

            Assert.Equal(wizardResult.wizardResultSuccess, AddItem("DAQmxTask.vsz", "Acq.mxb", dialog =>
            {
                Choose(dialog, "_globalTaskRadioButton", "_globalTaskListComboBox", "Volts");
                Finish(dialog);
            }));
            Assert.Equal(new[] { "Acq.mxb" }, ProjectFiles());
            // Picking Volts copies that store file's text, its channel list, into the new item.
            Assert.Equal("Dev2/ai1", ProjectFile("Acq.mxb"));
        }

        [Fact]
        public void AddTaskCopiesEveryGlobalTaskOnTheAllTasksKey()
        {
            AddGlobalTask("Temp", "Dev1/ai0");
            AddGlobalTask("Volts", "Dev2/ai1");

            Assert.Equal(wizardResult.wizardResultSuccess, AddItem("DAQmxTask.vsz", "Acq.mxb", dialog =>
            {
                PressAllTasksKey(dialog);
                Finish(dialog);
            }));
            // The all-tasks key ignores the item name Acq.mxb and writes one file per global task,
            // named after the task.
            Assert.Equal(new[] { "Temp.mxb", "Volts.mxb" }, ProjectFiles());
            Assert.Equal("Dev2/ai1", ProjectFile("Volts.mxb"));

            // A project item named after the last task copied stops the copy before any task is added.
            string[] names = QueryList.GetTaskQuery().GetNames();
            // Relies on GetNames listing the two tasks in the order the wizard copies them, so
            // names[1] is the last one copied.
            string last = names[1] + ".mxb";
            // With the first task's file gone, a folder still holding only the last file shows
            // that the clash stopped the run before anything was written.
            File.Delete(Path.Combine(_folder, names[0] + ".mxb"));
            Assert.Equal(wizardResult.wizardResultFailure, AddItem("DAQmxTask.vsz", "Acq.mxb", dialog =>
            {
                PressAllTasksKey(dialog);
                Finish(dialog);
            }));
            Assert.Contains("The project already has a file named " + last + ".", _host.Shown.Single());
            Assert.Equal(new[] { last }, ProjectFiles());
        }

        [Fact]
        public void AddUserCodeForAProjectTask()
        {
            // The stub helper finds CTask1 by scanning Task1.h, and Task1.mxb supplies the channel
            // that must show up in the generated header.
            AddProjectTask();

            Assert.Equal(wizardResult.wizardResultSuccess, AddItem("DAQmxUserCode.vsz", "Reader.h", Finish));
            // From Reader.h the wizard makes class CReader plus a dialog set of header, source and
            // resource files; the expected names are in ordinal order, as ProjectFiles returns
            // them.
            Assert.Equal(new[] { "Reader.cpp", "Reader.h", "ReaderDlg.cpp", "ReaderDlg.h", "ReaderDlg.rc", "ReaderDlgResource.h", "Task1.h", "Task1.mxb" }, ProjectFiles());
            string header = ProjectFile("Reader.h");
            Assert.Contains("#include \"Task1.h\"", header);
            Assert.Contains("class CReader", header);
            Assert.Contains("CTask1 m_task;", header);
            Assert.Contains("Dev1/ai0", header);
            Assert.Contains("m_task()", ProjectFile("Reader.cpp"));
        }

        [Fact]
        public void AddUserCodeForAGlobalTask()
        {
            AddProjectTask();
            AddGlobalTask("Temp", "Dev2/ai1");

            Assert.Equal(wizardResult.wizardResultSuccess, AddItem("DAQmxUserCode.vsz", "Reader.h", dialog =>
            {
                Choose(dialog, "_globalTaskRadioButton", "_globalTaskListComboBox", "Temp");
                Finish(dialog);
            }));
            // A global task has no generated class, so the member has the library's task type and
            // is loaded by name at construction.
            Assert.Contains("NI::CNiDAQmxTask m_task;", ProjectFile("Reader.h"));
            Assert.Contains("m_task(CNiDAQmxSystem::LoadTask(\"Temp\"))", ProjectFile("Reader.cpp"));
        }

        [Fact]
        public void AddUserCodeForEveryTaskOnTheAllTasksKey()
        {
            AddProjectTask();
            AddGlobalTask("Temp", "Dev2/ai1");

            Assert.Equal(wizardResult.wizardResultSuccess, AddItem("DAQmxUserCode.vsz", "Reader.h", dialog =>
            {
                PressAllTasksKey(dialog);
                Finish(dialog);
            }));
            // Here the item name is unused: each task gets files suffixed _project or _global, and
            // 14 is the two Task1 files plus 12 generated for the two tasks.
            Assert.False(File.Exists(Path.Combine(_folder, "Reader.h")));
            Assert.Contains("class CCTask1_project", ProjectFile("CTask1_project.h"));
            Assert.Contains("#include \"Task1.h\"", ProjectFile("CTask1_project.h"));
            Assert.Contains("LoadTask(\"Temp\")", ProjectFile("Temp_global.cpp"));
            Assert.Equal(14, ProjectFiles().Length);
        }

        [Fact]
        public void SelectTaskTurnsNextAndFinishOffWithoutTasks()
        {
            // Both start true so the asserts also fail if the answer never ran.
            bool nextEnabled = true, finishEnabled = true;

            Assert.Equal(wizardResult.wizardResultCancel, AddItem("DAQmxUserCode.vsz", "Reader.h", dialog =>
            {
                // With an empty store and no project task there is nothing to select, so the
                // buttons are read before Cancel.
                nextEnabled = dialog.WizardNextButton.Enabled;
                finishEnabled = dialog.WizardFinishButton.Enabled;
                ((Button)dialog.CancelButton).PerformClick();
            }));
            Assert.False(nextEnabled);
            Assert.False(finishEnabled);
        }

        [Fact]
        public void ItemNamesAreRefusedBeforeTheDialog()
        {
            File.WriteAllText(Path.Combine(_folder, "Acq.mxb"), "");

            // answer is null because these names must be refused before any dialog; if one showed,
            // the null call would throw, close it and fail the test through Run.
            Assert.Equal(wizardResult.wizardResultFailure, AddItem("DAQmxTask.vsz", "Acq.mxb", null));
            // 2Reader is refused because a class name cannot start with a digit.
            Assert.Equal(wizardResult.wizardResultFailure, AddItem("DAQmxUserCode.vsz", "2Reader.h", null));
            Assert.Contains("The project already has a file named Acq.mxb.", _host.Shown[0]);
            Assert.Contains("2Reader is not a valid class name.", _host.Shown[1]);
            Assert.Equal(new[] { "Acq.mxb" }, ProjectFiles());
        }

        [Fact]
        public void AddUserCodeForATaskWithoutChannelsAddsNothing()
        {
            // An empty store file is a global task without channels.
            AddGlobalTask("Empty", "");

            Assert.Equal(wizardResult.wizardResultFailure, AddItem("DAQmxUserCode.vsz", "Reader.h", Finish));
            Assert.Empty(ProjectFiles());
        }

        private static void AddGlobalTask(string name, string channels)
        {
            // Writes the store file for a global task; its text is what a copied .mxb later
            // contains.
            File.WriteAllText(Path.Combine(QueryList.StoreDirectory, name), channels);
        }

        private void AddProjectTask()
        {
            // The header text matches the helper's "class X : public Base" pattern, so CTask1 is
            // found as derived from NI::CNiDAQmxTask.
            File.WriteAllText(Path.Combine(_folder, "Task1.h"), "class CTask1 : public NI::CNiDAQmxTask\n{\n};\n");
            File.WriteAllText(Path.Combine(_folder, "Task1.mxb"), "Dev1/ai0");
        }

        private string[] ProjectFiles()
        {
            // Ordinal order keeps the expected arrays independent of culture settings.
            return Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        private string ProjectFile(string name)
        {
            return File.ReadAllText(Path.Combine(_folder, name));
        }

        private wizardResult AddItem(string vsz, string itemName, Action<WizardDialog> answer)
        {
            // For additem the project folder is _folder itself, so items land directly in it.
            return Run(answer, "additem", Path.Combine(VCDirectory, "vcprojectitems", vsz), _folder, itemName);
        }

        /// <summary>
        /// Runs the host's command; answer gets the wizard dialog once it shows, and the dialog is
        /// closed if answer fails.
        /// </summary>
        private wizardResult Run(Action<WizardDialog> answer, params string[] args)
        {
            // An exception from answer is held here and rethrown after Program.Run returns, so it
            // reaches the test instead of the message loop.
            Exception failure = null;
            EventHandler idle = null;
            idle = delegate
            {
                // Idle also fires before the dialog is shown; only a visible WizardDialog counts.
                WizardDialog dialog = Application.OpenForms.OfType<WizardDialog>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                // Unhooking before answering makes answer run once, even though Idle keeps firing
                // while answer clicks buttons.
                Application.Idle -= idle;
                try
                {
                    answer(dialog);
                }
                catch (Exception e)
                {
                    failure = e;
                    // Closing the dialog lets Program.Run return so the held failure can be
                    // rethrown.
                    dialog.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                // Program.Run blocks while the dialog is up; the idle handler runs on this same
                // thread during that time.
                wizardResult result = VisualStudio.Program.Run(_host, args);
                if (failure != null)
                    throw failure;
                return result;
            }
            finally
            {
                // Covers runs where no dialog appeared, so a leftover handler cannot answer a
                // later test's dialog.
                Application.Idle -= idle;
            }
        }

        /// <summary>
        /// Find searches child controls at every depth, and Single throws if a name is missing or
        /// repeated; the radio button is clicked before the list is set, as a user would.
        /// </summary>
        private static void Choose(WizardDialog dialog, string radioButton, string list, string item)
        {
            ((RadioButton)dialog.Controls.Find(radioButton, true).Single()).PerformClick();
            ((ComboBox)dialog.Controls.Find(list, true).Single()).SelectedItem = item;
        }

        /// <summary>
        /// Raises the dialog's key event for Ctrl+Alt+F12, which the X server keeps for itself.
        /// </summary>
        private static void PressAllTasksKey(WizardDialog dialog)
        {
            // OnKeyDown is protected, so it is called through reflection on Control, reaching the
            // dialog's key handling without the key passing through the window system.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dialog, new object[] { new KeyEventArgs(Keys.Control | Keys.Alt | Keys.F12) });
        }

        private static void Finish(WizardDialog dialog)
        {
            // The answer most tests give: accept whatever the dialog currently holds.
            dialog.WizardFinishButton.PerformClick();
        }
    }
}
