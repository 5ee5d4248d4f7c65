namespace NationalInstruments.MeasurementStudio.Text
{
    public static class StringUtility
    {
        public static string EnsureTrailingBackslash(string path)
        {
            return path.EndsWith("\\") ? path : path + "\\";
        }
    }
}
