/*
 * A WPF 3D view holding one mesh model that the user rotates by dragging with the left button and
 * pans by dragging with both buttons; public methods set the camera, the materials and extra
 * transforms. Every rotation or translation, from the mouse or from a setter, is appended as a new
 * child of the model's Transform3DGroup, so they build up until ResetTransform swaps in an empty
 * group. The model is built in the constructor but only reaches group when SetScene is called.
 * MouseDown, MouseMove and MouseUp share the drag flags and the last drag point.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace QUASANIA.Drawing3D.Wpf3DCanvas
{
    public partial class Canvas : IDisposable
    {
        /// <summary>
        /// Raised with empty EventArgs each time the pointer enters WpfCanvas.
        /// </summary>
        public event EventHandler CanvasHasMouseEvent;

        /// <summary>
        /// True from a left-button MouseDown until MouseUp; while set, MouseMove rotates the model.
        /// </summary>
        private bool _mouseDownPosition;
        /// <summary>
        /// Decided once at MouseDown; when true, MouseMove pans instead of rotating.
        /// </summary>
        private bool _mouseBothButton;
        private Point _reportedPosition;
        private Point _actualPosition;
        /// <summary>
        /// Previous drag point in viewport-centred coordinates with Y pointing up; each move
        /// measures its delta from here.
        /// </summary>
        private Point _mouseLastPosition;
        private Transform3DGroup _transform3DGroup;
        private TranslateTransform3D _translateTransform3D;
        private QuaternionRotation3D _quaternionRotation3D;
        private GeometryModel3D _geometry;
        private DiffuseMaterial _diffuseSurfaceMaterial;
        private DiffuseMaterial _diffuseBackMaterial;
        private MeshGeometry3D _mesh;

        public DiffuseMaterial DiffuseSurfaceMaterial
        {
            get { return _diffuseSurfaceMaterial; }
            set
            {
                _diffuseSurfaceMaterial = value;
                // Assigning applies the material to the model at once.
                _geometry.Material = _diffuseSurfaceMaterial;
            }
        }

        public DiffuseMaterial DiffuseBackMaterial
        {
            get { return _diffuseBackMaterial; }
            // Only stores the field; the model's BackMaterial changes only through SetMaterial
            // with MaterialSide.Backing.
            set { _diffuseBackMaterial = value; }
        }

        public MeshGeometry3D Mesh
        {
            get { return _mesh; }
            // Only replaces the field; the model keeps the mesh it was given in InitializeScene.
            set { _mesh = value; }
        }

        public Canvas()
        {
            // Named XAML elements exist only after InitializeComponent, and InitializeScene must
            // create _geometry before any handler or setter dereferences it.
            InitializeComponent();
            InitializeScene();
            WireEvents();
        }

        ~Canvas()
        {
            Dispose(true);
        }
		
        private void WpfCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            if (CanvasHasMouseEvent != null)
            {
                CanvasHasMouseEvent(this, new EventArgs());
            }
        }

        private void WpfCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed && e.LeftButton == MouseButtonState.Pressed)
            {
                _mouseBothButton = true;
            }
            else
            {
                _mouseBothButton = false;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _mouseDownPosition = true;
                _reportedPosition = Mouse.GetPosition(viewport);
                // Moves the origin to the viewport centre and flips Y. For example, a 400x300
                // viewport clicked at (250, 100) gives (50, 50).
                _mouseLastPosition = new Point(_reportedPosition.X - viewport.ActualWidth/2,
                                               viewport.ActualHeight/2 - _reportedPosition.Y);
            }
        }

        private void WpfCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseBothButton)
            {
                _reportedPosition = Mouse.GetPosition(viewport);
                _actualPosition = new Point(_reportedPosition.X - viewport.ActualWidth/2,
                                            viewport.ActualHeight/2 - _reportedPosition.Y);

                // Pans at 1/100 of the pointer movement, so a 50-pixel drag to the right moves the
                // model 0.5 units along X.
                var changedX = (_actualPosition.X - _mouseLastPosition.X)/100;
                var changedY = (_actualPosition.Y - _mouseLastPosition.Y)/100;

                _transform3DGroup = _geometry.Transform as Transform3DGroup;
                _translateTransform3D = new TranslateTransform3D(new Vector3D(changedX, changedY, 0));
                _transform3DGroup.Children.Add(_translateTransform3D);

                _mouseLastPosition = new Point(_actualPosition.X, _actualPosition.Y);
                // Returning here keeps a both-button drag from also rotating.
                return;
            }

            if (_mouseDownPosition)
            {
                _reportedPosition = Mouse.GetPosition(viewport);
                _actualPosition = new Point(_reportedPosition.X - viewport.ActualWidth/2,
                                            viewport.ActualHeight/2 - _reportedPosition.Y);

                var changedX = _actualPosition.X - _mouseLastPosition.X;
                var changedY = _actualPosition.Y - _mouseLastPosition.Y;

                double angle = 0;
                // No movement leaves angle at 0; the resulting rotation then has a zero angle.
                if (!(changedX == 0 && changedY == 0))
                {
                    // Drags along an axis get exact angles, which also keeps the asin branch from
                    // dividing by a zero length.
                    if (changedX == 0 && changedY != 0)
                    {
                        angle = Math.Sign(changedY) > 0 ? Math.PI/2 : 3*Math.PI/2;
                    }
                    else if (changedX != 0 && changedY == 0)
                    {
                        angle = Math.Sign(changedX) > 0 ? 0 : Math.PI;
                    }
                    else
                    {
                        // Takes the drag direction as an angle from the asin of |dy| over the drag
                        // length, then places it in its quadrant. For example, dx = 3 and dy = 4
                        // gives asin(0.8), about 0.927 rad, and dx = -3, dy = 4 gives pi - 0.927.
                        angle = Math.Asin(Math.Abs(changedY)/Math.Sqrt(Math.Pow(changedX, 2) + Math.Pow(changedY, 2)));
                        if (changedX < 0 && changedY > 0)
                        {
                            angle = Math.PI - angle;
                        }
                        else if (changedX < 0 && changedY < 0)
                        {
                            angle += Math.PI;
                        }
                        else if (changedX > 0 && changedY < 0)
                        {
                            angle = 2*Math.PI - angle;
                        }
                    }
                }

                // Turning the drag direction by 90 degrees gives a rotation axis in the XY plane
                // perpendicular to the drag. A drag to the right (angle 0) yields the axis (0, 4,
                // 0), so the model spins about Y.
                double angleFromY = angle + Math.PI/2;
                Vector3D vector = new Vector3D(Math.Cos(angleFromY)*4, Math.Sin(angleFromY)*4, 0);
                // Radians turned per pixel of drag: a drag of dx = 3, dy = 4 has length 5 and
                // gives 0.05 rad, which the next step converts to about 2.86 degrees because the
                // Quaternion constructor takes degrees.
                var dAngle = 0.01*(Math.Sqrt(Math.Pow(changedX, 2) + Math.Pow(changedY, 2)));

                _transform3DGroup = _geometry.Transform as Transform3DGroup;
                _quaternionRotation3D = new QuaternionRotation3D(new Quaternion(vector, dAngle*180/Math.PI));
                _transform3DGroup.Children.Add(new RotateTransform3D(_quaternionRotation3D));
                // Moving the reference point forward makes each event rotate only by the movement
                // since the previous event.
                _mouseLastPosition = _actualPosition;
            }
        }

        private void WpfCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _mouseDownPosition = false;
            _mouseBothButton = false;
        }

        private void InitializeScene()
        {
            _mesh = new MeshGeometry3D();
            _geometry = new GeometryModel3D();
            // The handlers and setters cast Transform to Transform3DGroup, so it has to remain a
            // group.
            _geometry.Transform = new Transform3DGroup();
            _geometry.Geometry = _mesh;

            SetMaterial(Brushes.Goldenrod, MaterialSide.Surface);
            SetMaterial(Brushes.Brown, MaterialSide.Backing);
        }

        public void MouseZoom(int delta)
        {
            // Dollies the camera along Z by half the delta; a delta of 120 lowers Z by 60.
            camera.Position = new Point3D(camera.Position.X, camera.Position.Y, camera.Position.Z - delta/2d);
        }

        public void ResetTransform()
        {
            // Drops every accumulated rotation and translation in one step.
            _geometry.Transform = new Transform3DGroup();
        }

        public void SetCameraPosition(Point3D point)
        {
            camera.Position = point;
        }

        public void SetFieldOfView(double fieldOfView)
        {
            //only accept values 1 and above
            if (fieldOfView >= 1)
            {
                camera.FieldOfView = fieldOfView;
            }
        }

        public void SetLookDirection(Vector3D vector)
        {
            camera.LookDirection = vector;
        }

        public void SetMaterial(string pathToTexture)
        {
            // A null or empty path leaves the current material unchanged.
            if (String.IsNullOrEmpty(pathToTexture))
            {
                return;
            }
            try
            {
                // An exception from any step below is caught and ignored, so the material remains
                // whatever had been applied before the failing step.
                ImageSource imageSource = new BitmapImage(new Uri(pathToTexture));
                ImageBrush imageBrush = new ImageBrush(imageSource);
                if (imageBrush != null)
                {
                    _diffuseSurfaceMaterial = new DiffuseMaterial(imageBrush);
                    // With a black ambient colour the material reflects no ambient light, so only
                    // the diffuse brush shows.
                    _diffuseSurfaceMaterial.AmbientColor = Colors.Black;
                    _geometry.Material = _diffuseSurfaceMaterial;
                }
            }
            catch (Exception)
            {
            }
        }

        public void SetMaterial(SolidColorBrush solidColorBrush, MaterialSide materialSide)
        {
            if (solidColorBrush == null)
            {
                return;
            }
            // A side other than these two values changes nothing.
            switch (materialSide)
            {
                case MaterialSide.Surface:
                    _diffuseSurfaceMaterial = new DiffuseMaterial(solidColorBrush);
                    _diffuseSurfaceMaterial.AmbientColor = Colors.Black;
                    _geometry.Material = _diffuseSurfaceMaterial;
                    break;
                case MaterialSide.Backing:
                    _diffuseBackMaterial = new DiffuseMaterial(solidColorBrush);
                    _diffuseBackMaterial.AmbientColor = Colors.Black;
                    _geometry.BackMaterial = _diffuseBackMaterial;
                    break;
            }
        }

        public void SetRotate(Vector3D vector, double angle)
        {
            //Angle is in degrees - not radians
            if (angle <= 0)
            {
                return;
            }
            var transform3DGroup = _geometry.Transform as Transform3DGroup;
            var rotateTransform3D = new RotateTransform3D();
            rotateTransform3D.CenterX = 0;
            rotateTransform3D.CenterY = 0;
            rotateTransform3D.CenterZ = 0;
            // The new rotation is about the origin and comes after every transform already in the
            // group.
            rotateTransform3D.Rotation = new AxisAngleRotation3D(vector, angle);
            transform3DGroup.Children.Add(rotateTransform3D);
        }

        public void SetScene()
        {
            // Each call adds _geometry to group again.
            group.Children.Add(_geometry);
        }

        public void SetTranslate(Vector3D vector)
        {
            _transform3DGroup = _geometry.Transform as Transform3DGroup;
            // The Z component of the vector is dropped, so translations stay in the XY plane.
            _translateTransform3D = new TranslateTransform3D(new Vector3D(vector.X, vector.Y, 0));
            _transform3DGroup.Children.Add(_translateTransform3D);
        }

        private void WireEvents()
        {
            // The handlers listen on WpfCanvas but take their positions relative to viewport.
            WpfCanvas.MouseUp += WpfCanvas_MouseUp;
            WpfCanvas.MouseMove += WpfCanvas_MouseMove;
            WpfCanvas.MouseDown += WpfCanvas_MouseDown;
            WpfCanvas.MouseEnter += WpfCanvas_MouseEnter;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only clears references. After this, every member that reaches _geometry throws, and
            // the finalizer also runs this path with disposing true.
            if (disposing)
            {
                if (_mesh != null)
                {
                    _mesh = null;
                }
                if (_geometry != null)
                {
                    _geometry = null;
                }
                if (_diffuseSurfaceMaterial != null)
                {
                    _diffuseSurfaceMaterial = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running Dispose again once it has been called explicitly.
            GC.SuppressFinalize(this);
        }
    }
}
