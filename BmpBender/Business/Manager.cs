/*
 * Manager keeps one working grayscale bitmap and an optional backup of it, applies image filters
 * to that bitmap, builds a 3D mesh from it on a canvas, and reads or writes mesh files and camera
 * views. LoadImage sets the working image and clears the backup, Blur takes the backup before its
 * first change, and RestoreBeforeBlur brings it back once. Invert, SetTransparencyColor and
 * TransmogrifyImage then act on whatever _currentImage holds. Progress from the filters and from
 * the OBJ and STL readers and writers is raised again as Manager's own ProgressEvent. The zoom and
 * material fields carry state between calls, so the trackbar and the material reset depend on
 * earlier calls.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using QUASANIA.Drawing3D.Wpf3DCanvas;
using Canvas = QUASANIA.Drawing3D.Wpf3DCanvas.Canvas;
using DevExpress.XtraEditors;
using BmpBender.Drawing;
using BmpBender.Drawing.Imaging.Filters;
using Point = System.Windows.Point;
using System.Drawing.Imaging;
using Size = System.Windows.Size;
using QUASANIA.IO.Model;

namespace BmpBender.Business
{
        /// <summary>
        /// Facade Class for Encapsulation
        /// </summary>
        public class Manager
        {
            #region ProgressBarEventArgs Class
            /// <summary>
            /// ProgressEventArgs
            /// </summary>
            public class ProgressBarEventArgs : EventArgs
            {
                /// <summary>
                /// Set only in the constructor and exposed without a setter, so a raised percentage
                /// cannot be changed by handlers.
                /// </summary>
                private int _percent;
                public int Percent
                {
                    get { return _percent; }
                }

                public ProgressBarEventArgs(int percent)
                {
                    _percent = percent;
                }
            }
            #endregion Class

            #region Members

            /// <summary>
            /// Backing delegate for ProgressEvent; it is null while nobody is subscribed, which
            /// each relay handler checks before invoking it.
            /// </summary>
            private EventHandler<ProgressBarEventArgs> _progressEvent;

            /// <summary>
            /// Overwritten with the last arguments raised by the two FilterBase relays; the OBJ and
            /// STL relays build their arguments without storing them here.
            /// </summary>
            public ProgressBarEventArgs progressBarArguments;
            private DiffuseMaterial _diffuseSurfaceMaterial;
            /// <summary>
            /// Surface material captured after each SetMaterial call; ResetMaterial writes this
            /// value back to the canvas.
            /// </summary>
            private DiffuseMaterial _diffuseBackMaterial;
            /// <summary>
            /// Each filter field is replaced by a new instance on every operation and only holds
            /// the last filter used.
            /// </summary>
            private GaussianBlurFilter Filter_GaussianBlur;
            private InvertFilter Filter_Invert;
            private TransparencyFilter Filter_Transparency;
            private GrayScaleFilter Filter_GrayScale;
            /// <summary>
            /// Last relative step passed to MouseZoom, kept only as the result of the most recent
            /// SetCanvasZoom.
            /// </summary>
            private int zoomDelta;
            /// <summary>
            /// Extrusion height handed to the Transmogrifier; 0.25 until RetrieveModelHeight or
            /// SetModelHeight changes it.
            /// </summary>
            private float _modelHeight = 0.25f;
            /// <summary>
            /// Last trackbar value seen; 50 matches the value ResetZoom restores, so deltas start
            /// from the trackbar's reset position.
            /// </summary>
            private int lastZoom = 50;
            /// <summary>
            /// Backup of the working image from before the first blur; null means there is nothing
            /// to restore.
            /// </summary>
            private Bitmap _previousImage;
            private Bitmap _currentImage;

            #endregion Members

            #region Events

            /// <summary>
            /// Explicit accessors store handlers in the private delegate so the relay methods can
            /// invoke it directly.
            /// </summary>
            public event EventHandler<ProgressBarEventArgs> ProgressEvent
            {
                add { _progressEvent += value; }
                remove { _progressEvent -= value; }
            }
            #endregion Events

            #region Properties
            /// <summary>
            /// The setter replaces the backup directly, outside the rule Blur follows of saving
            /// only when none exists.
            /// </summary>
            public Bitmap PreviousImage
            {
                get { return _previousImage; }
                set { _previousImage = value; }
            }

            public Bitmap CurrentImage
            {
                get { return _currentImage; }
                set { _currentImage = value; }
            }
            #endregion Properties

            #region Constructors
            public Manager()
            {
            }
            #endregion Constructors

            #region Methods
            /// <summary>
            /// Converts the filter's progress arguments into Manager's own type so subscribers see
            /// one event type for all operations.
            /// </summary>
            private void GaussianBlurFilter_ProgressEvent(object sender, FilterBase.ProgressBarEventArgs e)
            {
                if (_progressEvent != null)
                {
                    progressBarArguments = new ProgressBarEventArgs(e.Percent);
                    _progressEvent(this, progressBarArguments);
                }
            }

            private void transmogrifier_ProgressEvent(object sender, FilterBase.ProgressBarEventArgs e)
            {
                if (_progressEvent != null)
                {
                    progressBarArguments = new ProgressBarEventArgs(e.Percent);
                    _progressEvent(this, progressBarArguments);
                }
            }

            /// <summary>
            /// Relays reader and writer progress for OBJ files in the same way as the filter
            /// relays.
            /// </summary>
            private void obj_ProgressEvent(object sender, OBJ.ProgressBarEventArgs e)
            {
                if (_progressEvent != null)
                {
                    _progressEvent(this, new ProgressBarEventArgs(e.Percent));
                }
            }

            private void stl_ProgressEvent(object sender, STL.ProgressBarEventArgs e)
            {
                if (_progressEvent != null)
                {
                    _progressEvent(this, new ProgressBarEventArgs(e.Percent));
                }
            }

            /// <summary>
            /// Blurs the entire image.
            /// </summary>
            /// <param name="radius">The blur radius.</param>
            /// <returns>The blurred image.</returns>
            internal Bitmap Blur(int radius)
            {
                // The backup is taken only when none exists, so after load, blur 3 and blur 5,
                // RestoreBeforeBlur returns the image from before blur 3.
                if (_previousImage == null)
                {
                    _previousImage = (Bitmap)_currentImage.Clone();
                }
                // Blurring is refused when the image has transparency; the backup above has
                // already been set by then and stays set after the throw.
                if (!Image32.HasCurrentTransparency(_currentImage))
                {
                    Filter_GaussianBlur = new GaussianBlurFilter(radius);
                    // The handler is attached only for this call and detached after it; removing a
                    // new delegate instance works because delegates compare equal by target and
                    // method.
                    Filter_GaussianBlur.ProgressEvent += new EventHandler<FilterBase.ProgressBarEventArgs>(GaussianBlurFilter_ProgressEvent);
                    _currentImage = Filter_GaussianBlur.ProcessImage(_currentImage);
                    Filter_GaussianBlur.ProgressEvent -= new EventHandler<FilterBase.ProgressBarEventArgs>(GaussianBlurFilter_ProgressEvent);
                }
                else
                {
                    throw new InvalidOperationException("Operation cannot be done on an\n\rimage containing transparency.");
                }
                // Returns a clone so the caller's bitmap is separate from _currentImage, which
                // later filters replace.
                return (Bitmap)_currentImage.Clone();
            }

            /// <summary>
            /// Gets the the camera ZPosition
            /// </summary>
            /// <param name="bounds">The bounds.</param>
            /// <returns>The camera ZPosition.</returns>
            internal double GetCameraZPosition(Rect3D bounds)
            {
                // Camera distance is the larger of twice the width and 2.5 times the height, e.g.
                // a 100 by 60 mesh gives max(200, 150) = 200.
                return Math.Max(bounds.SizeX / 2.0 * 4.0, bounds.SizeY / 2.0 * 5.0);
            }

            /// <summary>
            /// Gets the recenter Y coordinate.
            /// </summary>
            /// <param name="bounds">The bounds.</param>
            /// <returns>The recenter Y coordinate.</returns>
            internal double GetRecenterDeltaY(Rect3D bounds)
            {
                // Shifts by half the height, e.g. SizeY 60 gives -30; this centers the mesh on the
                // axis only when its bounds start at zero.
                return -(bounds.SizeY / 2.0);
            }

            /// <summary>
            /// Gets the recenter X coordinate.
            /// </summary>
            /// <param name="bounds">The bounds.</param>
            /// <returns>The recenter X coordinate.</returns>
            internal double GetRecenterDeltaX(Rect3D bounds)
            {
                return -(bounds.SizeX / 2.0);
            }

            /// <summary>
            /// Inverts the current image color.
            /// </summary>
            /// <returns>Inverted Bitmap.</returns>
            internal Bitmap Invert()
            {
                // Unlike Blur there is no transparency check and no backup, so a later
                // RestoreBeforeBlur also discards an inversion done after a blur.
                Filter_Invert = new InvertFilter();
                _currentImage = Filter_Invert.ProcessImage(_currentImage);
                return (Bitmap)_currentImage.Clone();
            }

            /// <summary>
            /// Loads the image and converts to grayscale.
            /// </summary>
            /// <param name="fileName">Name of the file.</param>
            /// <returns></returns>
            internal Bitmap LoadImage(string fileName)
            {
                // new Bitmap throws if the file cannot be opened or read as an image; the null
                // check below covers a null result from Image32.Factory.
                this._currentImage = Image32.Factory(new Bitmap(fileName));
                
                if (this._currentImage != null)
                {
                    Filter_GrayScale = new GrayScaleFilter();
                    this._currentImage = Filter_GrayScale.ProcessImage(_currentImage);
                    // The backup is cleared so a restore cannot bring back an image from the
                    // previously loaded file.
                    this._previousImage = null;
                }
                // Null when Image32.Factory returned null, in which case the working image is null
                // too.
                return _currentImage;
            }

            /// <summary>
            /// Reads the model.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            /// <param name="fileName">Name of the file.</param>
            internal void ReadModel(Canvas canvas, string fileName)
            {
                MeshGeometry3D mesh3d = canvas.Mesh;
                // Extensions are matched case-insensitively through ToUpper; files with any other
                // extension are ignored without error.
                if (fileName.ToUpper().EndsWith(".OBJ"))
                {
                    OBJ obj = new OBJ();
                    obj.ProgressEvent += new EventHandler<OBJ.ProgressBarEventArgs>(obj_ProgressEvent);
                    obj.Read(ref mesh3d, fileName);
                    obj.ProgressEvent -= new EventHandler<OBJ.ProgressBarEventArgs>(obj_ProgressEvent);
                }
                else if (fileName.ToUpper().EndsWith(".STL"))
                {
                    STL stl = new STL();
                    stl.ProgressEvent += new EventHandler<STL.ProgressBarEventArgs>(stl_ProgressEvent);
                    stl.Read(ref mesh3d, fileName);
                    stl.ProgressEvent -= new EventHandler<STL.ProgressBarEventArgs>(stl_ProgressEvent);
                }
            }

            /// <summary>
            /// Resets the default Material.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            internal void ResetMaterial(Canvas canvas)
            {
                if (canvas != null)
                {
                    // Reapplies the material captured by the last SetMaterial call, so it is null
                    // until one of those has run.
                    canvas.DiffuseSurfaceMaterial = _diffuseBackMaterial;
                }
            }

            /// <summary>
            /// Resets the model zoom.
            /// </summary>
            /// <param name="tbZoom">The zoom trackbar.</param>
            internal void ResetZoom(ZoomTrackBarControl tbZoom)
            {
                // The trackbar and lastZoom are reset together so the next SetCanvasZoom delta is
                // measured from 50.
                tbZoom.Value = 50;
                this.lastZoom = 50;
            }

            /// <summary>
            /// Restores the image prior to blurring.
            /// </summary>
            /// <returns>The image.</returns>
            internal System.Drawing.Image RestoreBeforeBlur()
            {
                // Requires a backup from Blur; with none, Clone is called on null and throws.
                // Clearing afterwards makes this a single-level undo.
                this._currentImage = (Bitmap)this._previousImage.Clone();
                this._previousImage = null;
                return this._currentImage;
            }

            /// <summary>
            /// Retrieves the high the model should be extruded.
            /// </summary>
            /// <returns>Model height.</returns>
            internal decimal RetrieveModelHeight()
            {
                // Caches the persisted height so the next TransmogrifyImage uses it, then returns
                // it as a decimal.
                this._modelHeight = SettingsManager.RetrieveModelHeight();
                return Convert.ToDecimal(_modelHeight); 
            }

            /// <summary>
            /// Saves the model.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            /// <param name="modelType">Type of the model.</param>
            /// <param name="fileName">Name of the file.</param>
            internal void SaveModel(Canvas canvas, ModelFormat modelType, string fileName)
            {
                MeshGeometry3D mesh3d = canvas.Mesh;
                // An empty mesh writes no file and raises no progress.
                if (canvas.Mesh.Positions.Count == 0) return;
                // ASC is written through the STL writer in ASCII format; ModelFormat values other
                // than ASC and OBJ write nothing.
                if (modelType == ModelFormat.ASC)
                {
                    STL stl = new STL();
                    stl.ProgressEvent += new EventHandler<STL.ProgressBarEventArgs>(stl_ProgressEvent);
                    stl.Save(mesh3d, fileName, QUASANIA.IO.Model.Format.ASCII);
                    stl.ProgressEvent -= new EventHandler<STL.ProgressBarEventArgs>(stl_ProgressEvent);
                }
                else if (modelType == ModelFormat.OBJ)
                {
                    OBJ obj = new OBJ();
                    obj.ProgressEvent += new EventHandler<OBJ.ProgressBarEventArgs>(obj_ProgressEvent);
                    obj.Save(mesh3d, fileName);
                    obj.ProgressEvent -= new EventHandler<OBJ.ProgressBarEventArgs>(obj_ProgressEvent);
                }
            }

            /// <summary>
            /// Saves the model image.
            /// </summary>
            /// <param name="image">The image.</param>
            /// <param name="fileName">Name of the file.</param>
            /// <param name="format">The format.</param>
            internal void SaveModelImage(System.Drawing.Image image, string fileName, ImageFormat format)
            {
                // The caller chooses the file format; the extension in fileName is not checked
                // against it.
                image.Save(fileName, format);
            }

            /// <summary>
            /// Sets the canvas zoom.
            /// </summary>
            /// <param name="zoomLevel">The zoom level.</param>
            /// <param name="canvas">The canvas.</param>
            internal void SetCanvasZoom(int zoomLevel, ref Canvas canvas)
            {
                // Turns the trackbar's absolute value into a relative step, e.g. 50 to 58 gives 8,
                // then 58 to 55 gives -3.
                zoomDelta = zoomLevel - lastZoom;
                lastZoom = zoomLevel;
                // The canvas is passed by reference but never reassigned here.
                canvas.MouseZoom(zoomDelta);
            }

            /// <summary>
            /// Sets the field of view.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            /// <param name="fieldOfView">The field of view.</param>
            internal void SetFieldOfView(Canvas canvas, int fieldOfView)
            {
                canvas.SetFieldOfView(fieldOfView);
            }

            /// <summary>
            /// Sets the material.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            /// <param name="filename">The filename.</param>
            internal void SetMaterial(Canvas canvas, string filename)
            {
                if (canvas != null)
                {
                    canvas.SetMaterial(filename);
                    // Captured after the canvas applies the file so ResetMaterial can restore this
                    // material later.
                    this._diffuseBackMaterial = canvas.DiffuseSurfaceMaterial;
                }
            }

            /// <summary>
            /// Sets the material.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            /// <param name="color">The color.</param>
            /// <param name="materialSide">The side the material is applied to: front, back or all.</param>
            internal void SetMaterial(Canvas canvas, System.Windows.Media.Color color, MaterialSide materialSide)
            {
                if (canvas != null)
                {
                    SolidColorBrush solidColorBrush = new SolidColorBrush(color);
                    canvas.SetMaterial(solidColorBrush, materialSide);
                    // Same capture as the file-based overload, taken after the color brush is
                    // applied to the chosen side.
                    this._diffuseBackMaterial = canvas.DiffuseSurfaceMaterial;
                }
            }

            /// <summary>
            /// Sets the model height.
            /// </summary>
            /// <param name="modelHeight">Height of the model.</param>
            internal void SetModelHeight(float modelHeight)
            {
                // Cached and persisted together; it takes effect on the next TransmogrifyImage
                // call.
                this._modelHeight = modelHeight;
                SettingsManager.PersistModelHeight(modelHeight);
            }

            /// <summary>
            /// Sets the initial scene.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            internal void SetScene(Canvas canvas)
            {
                canvas.SetScene();
            }

            /// <summary>
            /// Sets the color of the transparency.
            /// </summary>
            /// <param name="transparencyType">Type of the transparency.</param>
            /// <returns>The image.</returns>
            internal Bitmap SetTransparencyColor(TransparencyOperation transparencyType)
            {
                Filter_Transparency = new TransparencyFilter(transparencyType);
                _currentImage = Filter_Transparency.ProcessImage(_currentImage);
                return (Bitmap)_currentImage.Clone();
            }

            /// <summary>
            /// Sets the view.
            /// </summary>
            /// <param name="viewType">Type of the view.</param>
            /// <param name="canvas">The canvas.</param>
            internal void SetView(ModelView viewType, Canvas canvas)
            {
                if (canvas != null)
                {
                    // Both views use these bounds for the same camera distance and recentering and
                    // differ only in rotation; other ModelView values leave the canvas unchanged.
                    Rect3D bounds = canvas.Mesh.Bounds;
                    switch (viewType)
                    {
                        case ModelView.Z:
                            canvas.SetCameraPosition(new Point3D(0.0, 0.0, GetCameraZPosition(bounds)));
                            canvas.SetLookDirection(new Vector3D(0.0, 0.0, -10.0));
                            // The transform is reset before translating and rotating so offsets
                            // from an earlier view do not add up.
                            canvas.ResetTransform();
                            canvas.SetTranslate(new Vector3D(GetRecenterDeltaX(bounds), GetRecenterDeltaY(bounds), 0.0));
                            // A zero-degree rotation leaves the mesh unrotated, giving a straight
                            // view down the negative Z axis.
                            canvas.SetRotate(new Vector3D(1.0, 1.0, 1.0), 0.0);

                            break;
                        case ModelView.Iso:
                            canvas.SetCameraPosition(new Point3D(0.0, 0.0, GetCameraZPosition(bounds)));
                            canvas.SetLookDirection(new Vector3D(0.0, 0.0, -10.0));
                            canvas.ResetTransform();
                            canvas.SetTranslate(new Vector3D(GetRecenterDeltaX(bounds), GetRecenterDeltaY(bounds), 0.0));
                            // Tilts the recentered mesh 30 degrees about the (-1, 1, 1) axis for
                            // the isometric view.
                            canvas.SetRotate(new Vector3D(-1.0, 1.0, 1.0), 30.0);

                            break;
                    }
                }
            }

            /// <summary>
            /// Persists the SuppressImageWarning property.
            /// </summary>
            internal void SuppressImageWarning()
            {
                // Sets the flag in settings; nothing in Manager clears it again.
                SettingsManager.SuppressImageWarning();
            }

            /// <summary>
            /// Transmogrifies the image.
            /// </summary>
            /// <param name="canvas">The canvas.</param>
            internal void TransmogrifyImage(Canvas canvas)
            {
                // Pumps pending Windows Forms messages so the UI can update before the long
                // synchronous mesh build.
                System.Windows.Forms.Application.DoEvents();
                // The height is passed in at construction, so it must be set before this call to
                // affect the mesh.
                Transmogrifier transmogrifierFilter = new Transmogrifier(_modelHeight);
                transmogrifierFilter.ProgressEvent += new EventHandler<FilterBase.ProgressBarEventArgs>(transmogrifier_ProgressEvent);
                // Requires a loaded image; the mesh is built from the current, possibly filtered,
                // bitmap onto the canvas.
                transmogrifierFilter.TransmogrifyImage(_currentImage, ref canvas);
                transmogrifierFilter.ProgressEvent -= new EventHandler<FilterBase.ProgressBarEventArgs>(transmogrifier_ProgressEvent);

            }

            #endregion
        }

}
