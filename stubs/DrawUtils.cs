// Stand-in for the host program's drawing helper library (EDRDraw): adds WPF shapes and text to a DrawingBox.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using AspenTech.EDR.Drawing;

namespace ATVDrawUtils
{
    public class EDRDraw
    {
        // Text alignment values, as the callers declare them.
        private const short TA_RIGHT = 2;
        private const short TA_CENTER = 6;
        private const short TA_BOTTOM = 8;
        private const short TA_BASELINE = 24;

        public DrawingBox Draw { get; set; }

        public void DrawBoxFilled(float x1, float y1, float x2, float y2)
        {
            AddBox(x1, y1, x2, y2, new SolidColorBrush(Draw.FillColor));
        }

        public void DrawBox(float x1, float y1, float x2, float y2)
        {
            AddBox(x1, y1, x2, y2, null);
        }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            Draw.Children.Add(new Line { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Stroke = Brushes.Black, StrokeThickness = 1 });
        }

        // Writes text anchored at (x, y); x2 and y2 are not used here.
        public void WriteTextAlign(short hAlign, short vAlign, float x, float y, float x2, float y2, string text)
        {
            TextBlock block = new TextBlock { Text = text, FontSize = Draw.FontSize };
            block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double left = x;
            double top = y;
            if (hAlign == TA_RIGHT)
            {
                left -= block.DesiredSize.Width;
            }
            else if (hAlign == TA_CENTER)
            {
                left -= block.DesiredSize.Width / 2;
            }
            if (vAlign == TA_BOTTOM)
            {
                top -= block.DesiredSize.Height;
            }
            else if (vAlign == TA_BASELINE)
            {
                top -= block.FontFamily.Baseline * block.FontSize;
            }
            Canvas.SetLeft(block, left);
            Canvas.SetTop(block, top);
            Draw.Children.Add(block);
        }

        public void RecordFullDiagramSize()
        {
        }

        private void AddBox(float x1, float y1, float x2, float y2, Brush fill)
        {
            Rectangle box = new Rectangle { Width = Math.Abs(x2 - x1), Height = Math.Abs(y2 - y1), Fill = fill, Stroke = Brushes.Black, StrokeThickness = 1 };
            Canvas.SetLeft(box, Math.Min(x1, x2));
            Canvas.SetTop(box, Math.Min(y1, y2));
            Draw.Children.Add(box);
        }
    }
}
