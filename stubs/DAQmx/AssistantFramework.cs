// Stand-in for the task driver's assistant framework: tasks, task files and example-code recipes.
// A task is a name and its channel lines; its blob, and the content of its task file, is those
// lines as UTF-8 text. There is no task editor here.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NationalInstruments.DAQmxUtil;

namespace NationalInstruments.MeasurementStudio.AssistantFramework
{
    public static class TaskStyle
    {
        public enum MeasurementStudio { DaqmxAssistantBlob, DaqmxAssistantMax }
    }

    public static class CodeStyle
    {
        public enum MeasurementStudio { MStudioExampleCodeStyle }
    }

    public class MxwException : Exception
    {
        public MxwException(string message)
            : base(message)
        {
        }
    }

    public static class MxwExceptionHandler
    {
        public static void HandleException(MxwException exception, string productName)
        {
            Console.Error.WriteLine(productName + ": " + exception.Message);
        }
    }

    public class MxwTask : IDisposable
    {
        private const string TemplateName = "Task";
        private readonly string _name;
        private readonly byte[] _blob;

        private MxwTask(string name, byte[] blob)
        {
            _name = name;
            _blob = blob;
        }

        /// <summary>
        /// A new task with no channels, as the task editor would start it.
        /// </summary>
        public static MxwTask CreateNewTask(TaskStyle.MeasurementStudio style, IntPtr parentWindow)
        {
            return new MxwTask("NewTask", new byte[0]);
        }

        public static MxwTask CreateCopyFromMaxTask(Guid taskId, TaskStyle.MeasurementStudio style)
        {
            foreach (string name in QueryList.GetTaskQuery().GetNames())
            {
                if (QueryList.GetTaskId(name) == taskId)
                    return CreateFromMaxTaskName(name, style);
            }
            throw new MxwException(String.Format("No global task has the id {0}.", taskId));
        }

        public static MxwTask CreateFromMaxTaskName(string name, TaskStyle.MeasurementStudio style)
        {
            if (QueryList.GetTaskId(name) == Guid.Empty)
                throw new MxwException(String.Format("There is no global task named {0}.", name));
            return new MxwTask(name, File.ReadAllBytes(Path.Combine(QueryList.StoreDirectory, name)));
        }

        public static MxwTask CreateFromMxbFile(MxbFile file)
        {
            return new MxwTask(file.Name, file.Blob);
        }

        public byte[] GetBlob()
        {
            return _blob;
        }

        public string GetName()
        {
            return _name;
        }

        private string[] Channels
        {
            get { return Encoding.UTF8.GetString(_blob).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries); }
        }

        /// <summary>
        /// A task without channels has no code templates.
        /// </summary>
        public Recipe GetRecipe(CodeStyle.MeasurementStudio style)
        {
            string[] channels = Channels;
            return new Recipe(channels.Length == 0 ? new string[0] : new string[] { TemplateName }, String.Join("\n", channels));
        }

        public void CleanupRecipe(Recipe recipe)
        {
            Marshal.FreeHGlobal(recipe.RecipePtr);
        }

        public ExampleCodeRecipe GetExampleCodeRecipe(CodeStyle.MeasurementStudio style)
        {
            return new ExampleCodeRecipe(Channels);
        }

        public void Dispose()
        {
        }

        public class ExampleCodeRecipe
        {
            private readonly string[] _channels;

            internal ExampleCodeRecipe(string[] channels)
            {
                _channels = channels;
            }

            /// <summary>
            /// A new dictionary each call: the template's name and the task's channels.
            /// </summary>
            public IDictionary GetExampleCodeRecipeInfo()
            {
                Hashtable info = new Hashtable();
                info.Add("TemplateName", TemplateName);
                info.Add("Channels", String.Join(", ", _channels));
                return info;
            }
        }
    }

    /// <summary>
    /// The code templates of a task; RecipePtr holds its channels in native memory until
    /// MxwTask.CleanupRecipe frees it.
    /// </summary>
    public class Recipe
    {
        internal Recipe(string[] templates, string channels)
        {
            Templates = templates;
            RecipePtr = Marshal.StringToHGlobalUni(channels);
        }

        public string[] Templates { get; private set; }

        public IntPtr RecipePtr { get; private set; }
    }

    public class MxbFile
    {
        internal string Name { get; private set; }

        internal byte[] Blob { get; private set; }

        public static MxbFile CreateNewProjectTaskFile(TaskStyle.MeasurementStudio style)
        {
            return new MxbFile();
        }

        public static MxbFile CreateFromFile(string path)
        {
            MxbFile file = new MxbFile();
            file.Name = Path.GetFileNameWithoutExtension(path);
            file.Blob = File.ReadAllBytes(path);
            return file;
        }

        public void SetBlob(byte[] blob)
        {
            Blob = blob;
        }

        public void WriteFile(string path)
        {
            File.WriteAllBytes(path, Blob);
        }
    }
}
