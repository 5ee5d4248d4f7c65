namespace NationalInstruments
{
    /// <summary>
    /// Suggestions shown with an error.
    /// </summary>
    public static class PublicResources
    {
        public const string RepareOrReInstallMeasurementStudio = "Repair or reinstall the wizards.";
        public const string ContactNationalInstruments = "If the problem persists, contact technical support.";
    }
}
