namespace BmpBender.Business
{
    /// <summary>
    /// The file formats a model is saved in.
    /// </summary>
    public enum ModelFormat
    {
        /// <summary>
        /// STL in its text (ASCII) form.
        /// </summary>
        ASC,

        /// <summary>
        /// Wavefront OBJ.
        /// </summary>
        OBJ
    };

    /// <summary>
    /// The views the camera is set to.
    /// </summary>
    public enum ModelView
    {
        /// <summary>
        /// Face-on, looking down the Z axis.
        /// </summary>
        Z,

        /// <summary>
        /// Tilted for an isometric look.
        /// </summary>
        Iso
    };
}
