// Stand-in for the task driver's configuration: where the driver is installed.
using System.IO;

namespace NationalInstruments.MeasurementStudio.Max
{
    public static class Config
    {
        /// <summary>
        /// The driver's install folder: DAQmx beside this assembly, which the build fills from
        /// stubs/DAQmx.
        /// </summary>
        public static string MaxAssistantDirectory
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location), "DAQmx"); }
        }
    }
}
