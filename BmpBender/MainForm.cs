/*
 * Links the window's menus, settings controls and 3D view to one Manager, which does every image
 * and model job; the form only gathers files, colours and numbers from dialogs and shows the
 * results. An image goes from the open dialog through Manager.LoadImage into the picture box, and
 * each image job returns the next image to ShowImage, which also enables the menus that need one.
 * Building or opening a model always calls NewCanvas first, so the Manager writes into a fresh
 * canvas, and the view, zoom, field of view and material handlers then act on that current canvas.
 * Manager progress is shown in the status bar.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BmpBender.Business;
using BmpBender.Drawing.Imaging.Filters;
using QUASANIA.Drawing3D.Wpf3DCanvas;
using Canvas = QUASANIA.Drawing3D.Wpf3DCanvas.Canvas;

namespace BmpBender
{
    /// <summary>
    /// The main window: the image, the 3D view and every job of the <see cref="Manager"/>.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Members

        /// <summary>
        /// Shared by the open-image and texture dialogs, so both accept the same file types.
        /// </summary>
        private const string IMAGE_FILTER = "Images (*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff)|*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff";
        /// <summary>
        /// Created once in the constructor and used by every handler; its PreviousImage decides
        /// whether a restore is offered.
        /// </summary>
        private Manager _manager;
        /// <summary>
        /// The canvas currently shown in elementHost. It is null only until the constructor's
        /// NewCanvas call and is replaced on every build or model open.
        /// </summary>
        private Canvas _canvas;

        #endregion Members

        #region Constructors
        /// <summary>
        /// The order matters: the Manager must exist before the stored model height is read from it
        /// and before NewCanvas, which asks it to reset the zoom and set up the scene.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            this._manager = new Manager();
            // Wired before any job can run, so every job's progress reaches the status bar.
            this._manager.ProgressEvent += new EventHandler<Manager.ProgressBarEventArgs>(Manager_ProgressEvent);
            // Set before its handler is wired, so that the start does not write the setting back.
            this.nudModelHeight.Value = this._manager.RetrieveModelHeight();
            this.nudModelHeight.ValueChanged += new EventHandler(nudModelHeight_ValueChanged);
            // Gives the 3D view its first canvas, so the view, zoom and material menus have a
            // target before any model exists.
            NewCanvas();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Puts a new canvas into the 3D view and disposes the old one, since a canvas's mesh
        /// only grows.
        /// </summary>
        private void NewCanvas()
        {
            // Kept so the old canvas can be unhooked and disposed only after the new one has taken
            // its place in the host.
            Canvas oldCanvas = this._canvas;
            // The zoom goes back to 50 first, so that it matches the new canvas's camera.
            this._manager.ResetZoom(this.tbZoom);
            this._canvas = new Canvas();
            this._canvas.CanvasHasMouseEvent += new EventHandler(Canvas_CanvasHasMouseEvent);
            // The new canvas gets the scene and the current field-of-view setting, so switching
            // canvases keeps what the control shows.
            this._manager.SetScene(this._canvas);
            this._manager.SetFieldOfView(this._canvas, (int)this.nudFieldOfView.Value);
            // Set before the old canvas is disposed, so the host never holds a disposed canvas.
            this.elementHost.Child = this._canvas;
            if (oldCanvas != null)
            {
                // Unhooked so a disposed canvas no longer calls back into the form; a new delegate
                // to the same method removes the one that was added.
                oldCanvas.CanvasHasMouseEvent -= new EventHandler(Canvas_CanvasHasMouseEvent);
                oldCanvas.Dispose();
            }
        }

        /// <summary>
        /// Shows the image and enables the jobs that need one.
        /// </summary>
        /// <param name="image">The image.</param>
        private void ShowImage(System.Drawing.Image image)
        {
            this.pictureBox.Image = image;
            this.imageMenu.Enabled = true;
            this.saveImageMenuItem.Enabled = true;
            this.buildModelMenuItem.Enabled = true;
            // Only a blur can be restored.
            this.restoreMenuItem.Enabled = this._manager.PreviousImage != null;
        }

        /// <summary>
        /// Shows the message of a refused job.
        /// </summary>
        /// <param name="ex">The exception.</param>
        private void ShowError(Exception ex)
        {
            MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks for a colour and puts it on one side of the model.
        /// </summary>
        /// <param name="materialSide">The side.</param>
        private void ChooseColor(MaterialSide materialSide)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    System.Drawing.Color color = dialog.Color;
                    // Copies A, R, G and B one by one, because the canvas takes a WPF colour
                    // rather than a WinForms one.
                    this._manager.SetMaterial(this._canvas, System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B), materialSide);
                    // From now on there is a material to undo.
                    this.resetMaterialMenuItem.Enabled = true;
                }
            }
        }

        #endregion Methods

        #region Event handlers

        private void Manager_ProgressEvent(object sender, Manager.ProgressBarEventArgs e)
        {
            // 0 clears the bar: the job is done.
            this.progressBar.Value = e.Percent;
            // Repaints the strip at once, so the bar moves while a job is still running and not
            // only when the window next repaints.
            this.statusStrip.Refresh();
        }

        private void Canvas_CanvasHasMouseEvent(object sender, EventArgs e)
        {
            // The host takes the focus, so that the mouse drags reach the canvas.
            this.elementHost.Focus();
        }

        private void openImageMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = IMAGE_FILTER;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The warning appears only while it is not suppressed. Answering No stores the
                // suppression, but the image is loaded whatever the answer.
                if (!SettingsManager.IsImageWarningSuppressed() &&
                    MessageBox.Show(this, "The image is turned to grayscale and reduced to at most 640,000 pixels.\n\nShow this warning again?",
                                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    this._manager.SuppressImageWarning();
                }
                try
                {
                    // Whatever LoadImage returns becomes the shown image and enables the image,
                    // save and build menus.
                    ShowImage(this._manager.LoadImage(dialog.FileName));
                }
                catch (ArgumentException ex)
                {
                    // Image32 refuses the formats it cannot prepare.
                    ShowError(ex);
                }
            }
        }

        private void saveImageMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "PNG (*.png)|*.png|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // FilterIndex counts from 1 in the same order as the filter string: choosing
                    // BMP gives 2, and 2 - 1 picks formats[1], which is Bmp. The saved image is
                    // the one shown in the picture box.
                    ImageFormat[] formats = { ImageFormat.Png, ImageFormat.Bmp, ImageFormat.Jpeg };
                    this._manager.SaveModelImage(this.pictureBox.Image, dialog.FileName, formats[dialog.FilterIndex - 1]);
                }
            }
        }

        private void openModelMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "3D models (*.obj;*.stl)|*.obj;*.stl";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A fresh canvas, so the file's mesh is not added to the mesh already shown.
                    NewCanvas();
                    this._manager.ReadModel(this._canvas, dialog.FileName);
                    // Every newly loaded model starts in the Z view.
                    this._manager.SetView(ModelView.Z, this._canvas);
                }
            }
        }

        private void saveModelMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "OBJ (*.obj)|*.obj|STL text (*.stl)|*.stl";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Index 1 is OBJ; the only other entry, STL text, maps to ASC.
                    this._manager.SaveModel(this._canvas, dialog.FilterIndex == 1 ? ModelFormat.OBJ : ModelFormat.ASC, dialog.FileName);
                }
            }
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void blurMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ShowImage(this._manager.Blur((int)this.nudBlurRadius.Value));
            }
            catch (InvalidOperationException ex)
            {
                // Refused while the image has transparency.
                ShowError(ex);
            }
        }

        private void restoreMenuItem_Click(object sender, EventArgs e)
        {
            ShowImage(this._manager.RestoreBeforeBlur());
        }

        private void invertMenuItem_Click(object sender, EventArgs e)
        {
            ShowImage(this._manager.Invert());
        }

        private void transparencyWhiteMenuItem_Click(object sender, EventArgs e)
        {
            ShowImage(this._manager.SetTransparencyColor(TransparencyOperation.White));
        }

        private void transparencyBlackMenuItem_Click(object sender, EventArgs e)
        {
            ShowImage(this._manager.SetTransparencyColor(TransparencyOperation.Black));
        }

        private void buildModelMenuItem_Click(object sender, EventArgs e)
        {
            // A fresh canvas for each build, for the same reason as opening a model: the old mesh
            // would otherwise keep growing.
            NewCanvas();
            // Builds from the Manager's current image, the one last given to ShowImage, using the
            // model height already handed over.
            this._manager.TransmogrifyImage(this._canvas);
            this._manager.SetView(ModelView.Z, this._canvas);
        }

        private void zViewMenuItem_Click(object sender, EventArgs e)
        {
            this._manager.SetView(ModelView.Z, this._canvas);
        }

        private void isoViewMenuItem_Click(object sender, EventArgs e)
        {
            this._manager.SetView(ModelView.Iso, this._canvas);
        }

        private void resetZoomMenuItem_Click(object sender, EventArgs e)
        {
            this._manager.ResetZoom(this.tbZoom);
        }

        private void surfaceColorMenuItem_Click(object sender, EventArgs e)
        {
            ChooseColor(MaterialSide.Surface);
        }

        private void backingColorMenuItem_Click(object sender, EventArgs e)
        {
            ChooseColor(MaterialSide.Backing);
        }

        private void textureMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = IMAGE_FILTER;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The canvas takes the texture by an absolute URI.
                    this._manager.SetMaterial(this._canvas, Path.GetFullPath(dialog.FileName));
                    this.resetMaterialMenuItem.Enabled = true;
                }
            }
        }

        private void resetMaterialMenuItem_Click(object sender, EventArgs e)
        {
            // Puts back the canvas's default material after a colour or texture was set.
            this._manager.ResetMaterial(this._canvas);
        }

        private void nudModelHeight_ValueChanged(object sender, EventArgs e)
        {
            // Passes the height on only after start-up, because this handler is wired after the
            // stored value is loaded.
            this._manager.SetModelHeight((float)this.nudModelHeight.Value);
        }

        private void nudFieldOfView_ValueChanged(object sender, EventArgs e)
        {
            // Applied to the current canvas at once; NewCanvas applies the same value to each
            // later canvas.
            this._manager.SetFieldOfView(this._canvas, (int)this.nudFieldOfView.Value);
        }

        private void tbZoom_ValueChanged(object sender, EventArgs e)
        {
            // The canvas is passed by ref, so the Manager may put a different canvas in the field.
            this._manager.SetCanvasZoom(this.tbZoom.Value, ref this._canvas);
        }

        #endregion Event handlers
    }
}
