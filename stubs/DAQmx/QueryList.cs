// Stand-in for the task driver's global task store: a global task is a text file in the Tasks
// folder of the driver's install folder, named after the task, one channel a line.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NationalInstruments.MeasurementStudio.Max;

namespace NationalInstruments.DAQmxUtil
{
    public class QueryList
    {
        public static string StoreDirectory
        {
            get { return Path.Combine(Config.MaxAssistantDirectory, "Tasks"); }
        }

        public static QueryList GetTaskQuery()
        {
            return new QueryList();
        }

        public string[] GetNames()
        {
            if (!Directory.Exists(StoreDirectory))
                return new string[0];
            return Array.ConvertAll(Directory.GetFiles(StoreDirectory), Path.GetFileName);
        }

        /// <summary>
        /// The id of the global task of that name, derived from the name; Guid.Empty when there is
        /// no such task.
        /// </summary>
        public static Guid GetTaskId(string name)
        {
            if (!File.Exists(Path.Combine(StoreDirectory, name)))
                return Guid.Empty;
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }
    }
}
