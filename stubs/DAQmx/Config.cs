// Stand-in for the task driver's configuration: where the driver is installed.
using System;
using System.IO;

namespace NationalInstruments.MeasurementStudio.Max
{
    public static class Config
    {
        /// <summary>
        /// The driver's install folder: DAQmx in the program's folder, which the build fills from
        /// stubs/DAQmx.
        /// </summary>
        public static string MaxAssistantDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DAQmx"); }
        }
    }
}
