namespace NationalInstruments.MeasurementStudio.Interfaces86
{
    /// <summary>
    /// The host's helper for a C++ project.
    /// </summary>
    public interface IMsVCProjectHelper2008
    {
        /// <summary>
        /// Adds a component by its id; false when the host does not know the id.
        /// </summary>
        bool AddComponent(string componentId);

        void SaveProject();
    }
}
