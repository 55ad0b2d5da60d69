namespace BmpBender.Business
{
    /// <summary>
    /// SettingsManager Class for User.Settings.Default reads/writes.
    /// </summary>
    public sealed class SettingsManager
    {
        /// <summary>
        /// Static and not persisted, so this only lasts for the life of the process.
        /// </summary>
        private static bool _zoomToFit;
        /// <summary>
        /// Gets or sets a value indicating whether to zoom to fit.
        /// </summary>
        /// <value><c>true</c> if [zoom to fit]; otherwise, <c>false</c>.</value>
        public static bool ZoomToFit
        {
            get { return _zoomToFit; }
            set { _zoomToFit = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsManager"/> class.
        /// </summary>
        private SettingsManager()
        {
        }

        /// <summary>
        /// Persists the model height.
        /// </summary>
        /// <param name="modelHeight">Height of the model.</param>
        public static void PersistModelHeight(float modelHeight)
        {
            // Written by setting name, so the key must match the setting. The boxed float must
            // also match the setting's type.
            BmpBender.Properties.Settings.Default.PropertyValues["ModelHeight"].PropertyValue = modelHeight;
            // Save writes the user settings file immediately on every call.
            BmpBender.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Retrieves the model height persisted value.
        /// </summary>
        /// <returns>Model Height</returns>
        public static float RetrieveModelHeight()
        {
            return BmpBender.Properties.Settings.Default.ModelHeight; 
        }

        /// <summary>
        /// Determines whether the image warning is suppressed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is image warning suppressed]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsImageWarningSuppressed()
        {
            return BmpBender.Properties.Settings.Default.IsImageWarningSuppressed;
        }

        /// <summary>
        /// Suppresses the image warning.
        /// </summary>
        public static void SuppressImageWarning()
        {
            // One-way: nothing in this class sets the flag back to false.
            BmpBender.Properties.Settings.Default.PropertyValues["IsImageWarningSuppressed"].PropertyValue = true;
            BmpBender.Properties.Settings.Default.Save();
        }
    }
}
