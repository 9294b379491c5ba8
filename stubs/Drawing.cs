// Stand-in for the host program's drawing library (DrawingBox, ZoomableDiagram): a plain WPF canvas
// that scales about a centre, with no scroll bars.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AspenTech.EDR.Drawing
{
    public delegate void ZoomChangedEventHandler(double oldZoomFactor, double newZoomFactor);

    public class DrawingBox : Canvas
    {
        public DrawingBox()
        {
            FontSize = 12;
            CurrentZoomFactor = 1;
            PreviousZoomFactor = 1;
        }

        public Color FillColor { get; set; }

        public double FontSize { get; set; }

        public bool IsPrinting { get; set; }

        public double DiagramWidth { get; set; }

        public double DiagramHeight { get; set; }

        public double PreferredAspectRatio { get; set; }

        public double CurrentZoomFactor { get; set; }

        public double PreviousZoomFactor { get; set; }

        public Point ScreenCenter
        {
            get { return new Point(ActualWidth / 2, ActualHeight / 2); }
        }

        public void Cls()
        {
            Children.Clear();
        }

        public void Zoom(double factor, Point centre)
        {
            RenderTransform = new ScaleTransform(factor, factor, centre.X, centre.Y);
        }

        public void ResetZoom()
        {
            CurrentZoomFactor = 1;
            RenderTransform = Transform.Identity;
        }

        public void EnableScrollBar(bool enable)
        {
        }

        public void UpdateHorizontalScrollbarInfo()
        {
        }

        public void UpdateVerticalScrollbarInfo()
        {
        }

        public void RefreshDiagramOnSizeChanged()
        {
        }
    }

    public class ZoomableDiagram : Border
    {
        private const double m_ZoomStep = 1.25;

        public event ZoomChangedEventHandler ZoomChangedEvent;

        public ZoomableDiagram()
        {
            Drawing_Box = new DrawingBox();
            Child = Drawing_Box;
            Background = Brushes.White;
            ClipToBounds = true;
        }

        public DrawingBox Drawing_Box { get; private set; }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                return;
            }
            double oldZoomFactor = Drawing_Box.CurrentZoomFactor;
            double newZoomFactor = e.Delta > 0 ? oldZoomFactor * m_ZoomStep : oldZoomFactor / m_ZoomStep;
            Drawing_Box.PreviousZoomFactor = oldZoomFactor;
            Drawing_Box.CurrentZoomFactor = newZoomFactor;
            Drawing_Box.Zoom(newZoomFactor, Drawing_Box.ScreenCenter);
            e.Handled = true;
            ZoomChangedEvent?.Invoke(oldZoomFactor, newZoomFactor);
        }
    }
}
