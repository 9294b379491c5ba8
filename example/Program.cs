// Example host: does the host program's part for the control, so that it can be started.
// It fills the data with one plate-fin exchanger, shows the control, and zooms and prints it.
using System;
using System.Windows;
using System.Windows.Controls;
using ATVInterfacesVB;
using AspenTech.EDR.Infrastructure.BasicDataTypes;
using ATVPlateFinLTDiagram;
using PlateFinDiagram = ATVPlateFinLTDiagram.ATVPlateFinLTDiagram;

namespace ATVPlateFinLTExample
{
    public static class Program
    {
        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment, and creating the window or
        /// controls below on any other kind of thread throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Element types: 1 and 2 headers, 5, 6, 8 and 9 distributors, 11, 12, 15, 18 and 19 tube elements,
            // 16 other structures; any other type is drawn in its stream's colour.
            ATVApp app = new ATVApp();
            app.Scalars["Exch_NumStreams"] = new ATVScalar(3);
            app.Scalars["Exch_NumLayerTypes"] = new ATVScalar(3);
            app.Scalars["Exch_CoreLength"] = new ATVScalar(3.0);
            // Layer_ElementType, Layer_ElementLength and Layer_StreamNo are parallel: value k of
            // set n in each describes the same element, so each gives its sets 5, 6 and 4 values.
            // Set 2, for example, reads header 2, distributor 8, a type-3 element in stream 2's
            // colour, tube 11, distributor 9 and header 1.
            app.Arrays["Layer_ElementType"] = new ATVArray(
                new double[] { 1, 5, 3, 6, 2 },
                new double[] { 2, 8, 3, 11, 9, 1 },
                new double[] { 1, 3, 16, 3 });
            app.Arrays["Layer_ElementLength"] = new ATVArray(
                new double[] { 0.3, 0.2, 2.0, 0.2, 0.3 },
                new double[] { 0.3, 0.2, 2.0, 0.5, 0.2, 0.3 },
                new double[] { 0.3, 1.5, 0.5, 0.7 });
            app.Arrays["Layer_StreamNo"] = new ATVArray(
                new double[] { 1, 1, 1, 1, 1 },
                new double[] { 2, 2, 2, 2, 2, 2 },
                new double[] { 3, 3, 0, 3 });

            // The drawing name goes to the view model with the data, and the window title and the
            // print job read it back as viewModel.DrawingName.
            EDRPropertyBag bag = new EDRPropertyBag();
            bag.WriteProperty("DrawingName", "Layer types");
            ATVPlateFinLTViewModel viewModel = new ATVPlateFinLTViewModel(app, bag);
            PlateFinDiagram diagram = new PlateFinDiagram { DataContext = viewModel };

            Slider zoom = new Slider { Minimum = 0.25, Maximum = 4, Value = 1, Width = 200 };
            zoom.ValueChanged += (sender, e) => diagram.Zoom(e.OldValue, e.NewValue);
            // Setting the slider here fires its ValueChanged again. The slider coerces values into
            // 0.25 to 4, so if the diagram reports 5 while the slider shows 1, the slider takes 4
            // and calls diagram.Zoom(1, 4).
            diagram.ShellZoomChanged += (sender, e) => zoom.Value = e.NewZoomFactor;

            Button fit = new Button { Content = "Fit" };
            fit.Click += (sender, e) =>
            {
                diagram.ZoomToFit();
                // When the fitted factor differs from the slider's value, this raises
                // ValueChanged, which passes it back through diagram.Zoom.
                zoom.Value = diagram.CurrentZoomFactor;
            };

            Button print = new Button { Content = "Print" };
            print.Click += (sender, e) =>
            {
                // Printing mode and the scroll bar are switched before the dialog and restored
                // after it, whether or not the user confirms.
                diagram.IsPrinting = true;
                diagram.EnableScrollBar = false;
                PrintDialog dialog = new PrintDialog();
                if (dialog.ShowDialog() == true)
                {
                    dialog.PrintVisual(diagram, viewModel.DrawingName);
                }
                diagram.IsPrinting = false;
                diagram.EnableScrollBar = true;
            };

            StackPanel tools = new StackPanel { Orientation = Orientation.Horizontal };
            tools.Children.Add(new Label { Content = "Zoom" });
            tools.Children.Add(zoom);
            tools.Children.Add(fit);
            tools.Children.Add(print);
            DockPanel panel = new DockPanel();
            // A DockPanel fills its remaining space with its last child, so the diagram is added
            // after the toolbar that docks at the top.
            DockPanel.SetDock(tools, Dock.Top);
            panel.Children.Add(tools);
            panel.Children.Add(diagram);

            Window window = new Window { Title = viewModel.DrawingName, Width = 640, Height = 480, Content = panel };
            // ContentRendered fires once the window's content has first been drawn, so the diagram
            // already has its laid-out size when RefreshDiagram runs.
            window.ContentRendered += (sender, e) => viewModel.RefreshDiagram();
            new Application().Run(window);
        }
    }
}
