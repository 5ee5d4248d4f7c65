/*
 * Holds fixed Guid identifiers as static read-only fields that other code of the tool can refer
 * to.
 */
using System;

namespace NationalInstruments.MeasurementStudio.Tools.VC.DAQmx
{
	static internal class GuidList
	{
		public static readonly Guid MeasurementStudioAssistant = new Guid("{F35B61A2-430C-4db4-B6F1-D94825665EC2}");
		public static readonly Guid VisaTask = new Guid("{542EE984-39AF-4e9a-89EA-57048D5EEF6E}");
		public static readonly Guid VCDAQmxComponent = new Guid("{DFFE0AB9-03B9-406e-A1AE-34EAE6853D8E}");
	}
}
