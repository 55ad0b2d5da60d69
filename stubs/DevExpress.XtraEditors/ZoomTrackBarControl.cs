// Stand-in for the DevExpress ZoomTrackBarControl, which no package registry serves here:
// a plain Windows Forms TrackBar under the same name, with nothing more.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Stand-in for the DevExpress zoom track bar.
    /// </summary>
    public class ZoomTrackBarControl : TrackBar
    {
    }
}
