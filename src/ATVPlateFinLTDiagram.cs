/*
 * Draws a plate-fin exchanger's layer stack as vertical columns of coloured boxes, one column per
 * layer type, followed by a legend of the streams that appear. The view model arrives through
 * DataContext, and assigning it subscribes Refresh to the view model's Refresh event. Refresh
 * reads scalars and per-layer arrays from the view model's ContainerApp and paints through an
 * EDRDraw wrapper that OnInitialized creates around the drawing box. Resizing fixes a square
 * drawing area and redraws. Zoom changes flow both ways with the shell, and a flag stops the
 * control from reapplying a zoom it has just reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ATVDrawUtils;
using ATVInterfacesVB;

using AspenTech.EDR.Drawing;
using AspenTech.EDR.Components.Plot;
using System.Runtime.CompilerServices;
using AspenTech.EDR.Infrastructure.Interfaces;
using AspenTech.EDR.Infrastructure.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ATVPlateFinLTDiagram
{
    /// <summary>
    /// Interaction logic for ATVPlateFinLTDiagram.xaml
    /// </summary>
    public partial class ATVPlateFinLTDiagram : UserControl, IShellZoomable, INotifyPropertyChanged
    {

        public delegate void ShellZoomChangedEventHandler(object Sender, ShellZoomChangedEventArgs e);

        private ShellZoomChangedEventHandler ShellZoomChangedEvent;
        /// <summary>
        /// Handlers are added without a lock. The combined delegate is stored only if the field
        /// still holds the delegate read at the start of the pass; otherwise the loop retries with
        /// the newer value, so concurrent adds are not lost.
        /// </summary>
        public event ShellZoomChangedEventHandler ShellZoomChanged
        {
            add
            {
                ShellZoomChangedEventHandler handler = ShellZoomChangedEvent;
                ShellZoomChangedEventHandler newEventHandler;
                do
                {
                    newEventHandler = handler;
                    ShellZoomChangedEventHandler refreshHandler = (ShellZoomChangedEventHandler)Delegate.Combine(newEventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ShellZoomChangedEvent, refreshHandler, newEventHandler);
                }
                while (handler != newEventHandler);

            }
            // Uses the same retry loop as add, with Delegate.Remove. Removing a handler that was
            // never added leaves the list unchanged.
            remove
            {
                ShellZoomChangedEventHandler handler = ShellZoomChangedEvent;
                ShellZoomChangedEventHandler newEventHandler;
                do
                {
                    newEventHandler = handler;
                    ShellZoomChangedEventHandler refreshHandler = (ShellZoomChangedEventHandler)Delegate.Remove(newEventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ShellZoomChangedEvent, refreshHandler, newEventHandler);
                }
                while (handler != newEventHandler);
            }
        }

        /// <summary>
        /// This is the drawing box hosted by the ZDiagram element; drawing, sizing and zoom calls
        /// in this control go through it.
        /// </summary>
        public AspenTech.EDR.Drawing.DrawingBox Diagram
        {
            get
            {
                return ZDiagram.Drawing_Box;
            }
        }

        IATVApp _mApp;

        /// <summary>
        /// The value comes from the current view model, so Refresh can only run once
        /// DiagramViewModel has been set.
        /// </summary>
        public IATVApp mApp
        {
            get
            {
                return this.DiagramViewModel.ContainerApp;
            }
        }


        public ATVPlateFinLTViewModel DiagramViewModel
        {
            get { return mDiagramViewModel; }
            set { mDiagramViewModel = value; }
        }

        private ATVPlateFinLTViewModel _mDiagramViewModel;

        private ATVPlateFinLTViewModel mDiagramViewModel
        {
            get
            {
                return this._mDiagramViewModel;
            }
            // Synchronized locks on this instance, so two assignments cannot interleave their
            // detach and attach steps. Detaching from the previous view model first means only the
            // current one can trigger redraws, and reassigning the same object still leaves
            // exactly one subscription.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = DiagramViewModel_Refresh;
                if (this._mDiagramViewModel != null)
                {
                    this._mDiagramViewModel.Refresh -= eventHandler;
                }
                this._mDiagramViewModel = value;
                if (this._mDiagramViewModel != null)
                {
                    this._mDiagramViewModel.Refresh += eventHandler;
                }
            }
        }

        /// <summary>
        /// Runs when the view model's RefreshDiagram raises its Refresh event.
        /// </summary>
        private void DiagramViewModel_Refresh(object sender, EventArgs e)
        {
            Refresh();
        }

        private const string m_def_DrawingName = "";

        private string m_DrawingName;

        /// <summary>
        /// Built in OnInitialized around Diagram; Refresh draws its boxes, lines and text through
        /// it.
        /// </summary>
        private ATVDrawUtils.EDRDraw Drawing;

        private const short LOGPIXELSX = 88;
        private const short LOGPIXELSY = 90;
        private const short G_NUM_STREAMS = 20;
        private const short TA_RIGHT = 2;
        private const short TA_LEFT = 0;
        private const short TA_BASELINE = 24;
        private const short TA_BOTTOM = 8;
        private const short TA_CENTER = 6;
        private const short TA_TOP = 0;

        public ATVPlateFinLTDiagram()
        {
            // This call is required by the designer.
            this.SizeChanged += new SizeChangedEventHandler(ATVPlateFinLTDiagram_SizeChanged);
            m_bPrinting = false;
            m_bIgnoreShellZoom = false;
            m_bEnableScrollBar = true;
            InitializeComponent();
        }

        private bool m_bPrinting;

        /// <summary>
        /// Set only while this control raises ShellZoomChanged, so a Zoom call that comes back from
        /// the shell during that notification is ignored.
        /// </summary>
        private bool m_bIgnoreShellZoom;
        /// <summary>
        /// Write-only. It stores the flag that EnableScrollBar checks and passes the value straight
        /// to the drawing box when one exists.
        /// </summary>
        public bool IsPrinting
        {
            set
            {
                m_bPrinting = value;
                if (Diagram != null)
                {
                    Diagram.IsPrinting = value;
                }
            }
        }

        private bool m_bEnableScrollBar;

        /// <summary>
        /// Raises PropertyChanged for bindings. While printing, it also switches the drawing box's
        /// scroll bar off, whatever value was assigned.
        /// </summary>
        public bool EnableScrollBar
        {
            get
            {
                return m_bEnableScrollBar;
            }
            set
            {
                m_bEnableScrollBar = value;
                OnPropertyChanged("EnableScrollBar");
                if (m_bPrinting)
                {
                    Diagram.EnableScrollBar(false);
                }
            }
        }

        /// <summary>
        /// Overrides the DataContext metadata for this type, so every DataContext change reaches
        /// OnDataContextChanged, which wires up the view model.
        /// </summary>
        static ATVPlateFinLTDiagram()
        {
            DataContextProperty.OverrideMetadata(typeof(ATVPlateFinLTDiagram),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDataContextChanged)));
        }

        /// <summary>
        /// Runs after InitializeComponent, so Diagram is available to bind the wrapper. Refresh
        /// depends on Drawing, so it must not run before this point.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Drawing = new ATVDrawUtils.EDRDraw();
            Drawing.Draw = Diagram;

            Drawing.Draw.FontSize = 13;

            // With aliased edge mode, box edges and lines are rendered without anti-aliasing, so
            // adjacent element boxes show hard borders.
            Diagram.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);

        }

        /// <summary>
        /// Clears the whole diagram and repaints it from application data. Nothing is drawn when
        /// the core length is within 1e-4 of zero or when there are more than 21 layer types; the
        /// area then stays blank and no diagram size is recorded.
        /// </summary>
        private void Refresh()
        {
            string s;
            short i;
            double rx, rx2, ry, ry2;
            double textX1, textX2;
            int color;
            // Indexed directly by stream number. An entry keeps the default colour unless a drawn
            // element uses that stream, and this is how the legend decides which rows to show.
            Color[] Colours = new Color[21];
            Diagram.Cls();
            short numStreams;
            Color noColour = default(Color);
            numStreams = Conversions.ToShort(mApp.Scalars["Exch_NumStreams"].ValuePureSI);
            short num_Layers;

            num_Layers = Conversions.ToShort(mApp.Scalars["Exch_NumLayerTypes"].ValuePureSI);

            short elementType;
            double pf_Length = mApp.Scalars["Exch_CoreLength"].ValuePureSI;
            if (!(Math.Abs(pf_Length - 0) < 1e-004))
            {
                double rangeX = 5;
                double boxWidth = 10;
                // Five percent of the height is kept as a margin at the top and at the bottom, and
                // stackHeight scales element length so the whole core length fills the space
                // between. Example: ActualHeight 400 gives a margin of 20, and with a core length
                // of 2, stackHeight = 360 / 2 = 180 pixels per unit length.
                double stackMargine  = Diagram.ActualHeight * 0.05;
                double stackHeight = (Diagram.ActualHeight - 2 * stackMargine) / pf_Length;

                rx2 = 10;
                if (num_Layers <= 21)
                {
                    // Columns advance by rangeX + boxWidth = 15. Starting from rx2 = 10, layer 1
                    // spans x 15 to 25 and layer 2 spans 30 to 40, so layer n spans 15n to 15n +
                    // 10.
                    for (short layerNo = 1; layerNo <= num_Layers; layerNo++)
                    {
                        rx = rx2 + rangeX;
                        rx2 = rx + boxWidth;

                        // Turns the layer number into a letter via character code 64 + n, so layer
                        // 1 is 'A' and layer 2 is 'B'.
                        s = Strings.Chr(64 + layerNo).ToString();

                        Drawing.WriteTextAlign(TA_RIGHT, TA_BOTTOM, (float)(rx + 8), 25, (float)rx2, (float)stackMargine, s);

                        // Layers beyond the number of sets in Layer_ElementType get a letter but
                        // an empty column.
                        if (layerNo <= mApp.Arrays["Layer_ElementType"].Sets)
                        {
                            short validSize = mApp.Arrays["Layer_ElementType"].GetValidSize(ref layerNo);
                            // Each column starts at the top margin. ry2 carries the bottom of the
                            // last element placed, so elements stack downward in array order.
                            ry2 = stackMargine;
                            for (i = 1; i <= validSize; i++)
                            {
                                elementType = Conversions.ToShort(mApp.Arrays["Layer_ElementType"].get_Values2PureSI(i, layerNo));
                                //Rev_663 Not consider tube elements.
                                if (elementType == 11 | elementType == 12 | elementType == 18 | elementType == 19 | elementType == 15)
                                    continue;

                                // Element types skipped above take no space, so the next element
                                // starts where the last kept one ended. Zero-length elements still
                                // arrive here but add no height.
                                ry = ry2;
                                double elementLength = mApp.Arrays["Layer_ElementLength"].get_Values2PureSI(i, layerNo);

                                // Example: elementLength 0.5 with stackHeight 180 gives a box 90
                                // pixels tall.
                                ry2 = ry + elementLength * stackHeight;

                                if (elementLength > 0)
                                {
                                    int streamNo;
                                    streamNo = Conversions.ToShort(mApp.Arrays["Layer_StreamNo"].get_Values2PureSI(i, layerNo));
                                    // Elements whose stream number exceeds the palette size get no
                                    // box, although their height has already been added to ry2.
                                    if (streamNo <= AspenTech.EDR.Components.Plot.StreamPlotViewBase.StreamColours.Count())
                                    {
                                        // StreamColours is zero-based, so stream 3 takes entry 2,
                                        // and stream 0 is shown white. Recording the colour here
                                        // also marks the stream for the legend, even when the box
                                        // itself is filled grey below.
                                        if (streamNo > 0)
                                        {
                                            Colours[streamNo] = StreamPlotViewBase.StreamColours[streamNo - 1];
                                        }
                                        else
                                        {
                                            Colours[streamNo] = Color.FromRgb(255, 255, 255);
                                        }
                                        if (elementType == 1 | elementType == 2 | elementType == 6 | elementType == 5 | elementType == 8 | elementType == 9)//other than inlet headers and outlet headers, fins serrations
                                        {
                                            Drawing.Draw.FillColor = Color.FromRgb(224, 224, 224);
                                            Drawing.DrawBoxFilled((float)rx, (float)ry, (float)rx2, (float)ry2);
                                        }
                                        else
                                        {
                                            Drawing.Draw.FillColor = Colours[streamNo];
                                            Drawing.DrawBoxFilled((float)rx, (float)ry, (float)rx2, (float)ry2);
                                        }
                                        // Types 1 and 2 get both diagonals drawn over the box,
                                        // forming an X. Types 5, 6, 8 and 9 get a single vertical
                                        // line down the column centre at rx + 5.
                                        if (elementType == 1 | elementType == 2)
                                        {
                                            Drawing.DrawLine((float)rx, (float)ry, (float)rx2, (float)ry2);
                                            Drawing.DrawLine((float)rx, (float)ry2, (float)rx2, (float)ry);
                                        }
                                        if (elementType == 6 | elementType == 5 | elementType == 8 | elementType == 9)
                                        {
                                            Drawing.DrawLine((float)(rx + boxWidth / 2), (float)ry, (float)(rx + boxWidth / 2), (float)ry2);
                                        }
                                        // The break ends only the element loop of the current
                                        // layer, after this element's box has been drawn; drawing
                                        // carries on with the next layer.
                                        if (elementType == 16)//Rev_663, 16 is other strcutures, 17 general structures
                                        {
                                            break;
                                            //Excess the plate length.
                                        }
                                    }
                                }
                            }
                        }
                    }

                    ///after draw finishing, draw the stream No.                    
                    rx = rx2 + rangeX * 2;
                    // The legend column sits 2 * rangeX to the right of the last layer column.
                    // With 3 layers the last column ends at 55, so legend boxes span x 65 to 75.
                    rx2 = rx + boxWidth;
                    // Rows are scanned by stream number starting at 0, so the legend follows
                    // stream-number order rather than the order in which streams appear in the
                    // layers.
                    for (color = 0; color <= G_NUM_STREAMS; color++)
                    {
                        if (Colours[color] != noColour)
                        {
                            // Row y is stackMargine * stream + 12, so rows sit five percent of the
                            // height apart. A height of 400 gives 20-pixel spacing and puts stream
                            // 3 at y 72.
                            ry = stackMargine * color + 12;
                            ry2 = ry + boxWidth;
                            // Entry 0 is set only by an element with stream number 0. It produces
                            // the heading text with no colour box.
                            if (color == 0)
                            {
                                s = "Stream";
                                textX1 = rx + boxWidth + boxWidth + 20;
                                textX2 = rx + 35;
                            }
                            else
                            {
                                Drawing.Draw.FillColor = Colours[color];
                                Drawing.DrawBoxFilled((float)rx, (float)ry, (float)rx2, (float)ry2);
                                Drawing.DrawBox((float)rx, (float)ry, (float)rx2, (float)ry2);
                                s = Conversions.ToString(color);
                                textX1 = rx2 + rangeX + rangeX + rangeX;
                                textX2 = rx2 + boxWidth + boxWidth;
                            }

                            Drawing.WriteTextAlign(TA_RIGHT, TA_BASELINE, (float)textX1, (float)(ry + 13), (float)textX2, (float)ry2, s);
                        }
                    }

                    // Recorded only after both the columns and the legend are drawn, so the stored
                    // size covers both.
                    Drawing.RecordFullDiagramSize();
                }
            }

        }

        /// <summary>
        /// Only a non-null ATVPlateFinLTViewModel is wired: the control subscribes to it, and the
        /// view model gets a back reference to the control. A null DataContext leaves the previous
        /// view model attached, and a DataContext of any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static void OnDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ATVPlateFinLTDiagram obj = d as ATVPlateFinLTDiagram;

            if (obj != null)
            {
                if (e.Property.Equals(System.Windows.FrameworkElement.DataContextProperty))
                {
                    ATVPlateFinLTViewModel vm = (ATVPlateFinLTViewModel)e.NewValue;
                    if (vm != null)
                    {
                        obj.DiagramViewModel = vm;
                        vm.View = obj;
                    }
                }
            }
        }

        private void ATVPlateFinLTDiagram_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the drawing area square (preferredRatio 1) and as large as the smaller side
        /// allows. A control 500 wide by 300 high gives a 300 by 300 diagram, and 300 wide by 500
        /// high gives the same. The diagram is then cleared and redrawn at the new size.
        /// </summary>
        private void ZDiagram_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            float preferredRatio;
            preferredRatio = 1.0f;
            float newRatio;
            newRatio = (float)(1.0 / preferredRatio);
            if (Diagram.ActualHeight < preferredRatio * Diagram.ActualWidth)
            {
                Diagram.DiagramWidth = newRatio * Diagram.ActualHeight;
                Diagram.DiagramHeight = Diagram.ActualHeight;
            }
            else
            {
                Diagram.DiagramHeight = preferredRatio * Diagram.ActualWidth;
                Diagram.DiagramWidth = Diagram.ActualWidth;
            }
            Diagram.PreferredAspectRatio = preferredRatio;

            Diagram.Cls();
            Refresh();
            Diagram.RefreshDiagramOnSizeChanged();
        }


        /// <summary>
        /// Reports a zoom made inside the drawing box to the shell. The ignore flag is raised
        /// during the notification, so if the shell answers by calling Zoom, the zoom is not
        /// applied a second time.
        /// </summary>
        private void DrawingBox_OnZoomChangedEvent(double oldZoomFactor, double newZoomFactor)
        {
            m_bIgnoreShellZoom = true;

            ShellZoomChangedEventHandler handler = ShellZoomChangedEvent;
            if (handler != null)
                handler(this, new ShellZoomChangedEventArgs(newZoomFactor));

            m_bIgnoreShellZoom = false;
        }


        #region ---------------------------------------- IShellZoomable interface ----------------------------------------
        public bool SupportsZoom
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Applies a zoom requested by the shell. It records the previous factor, zooms about the
        /// screen centre and updates both scroll bars; oldValue is not used, because the previous
        /// factor comes from the box itself.
        /// </summary>
        public void Zoom(double oldValue, double newValue)
        {
            if (!m_bIgnoreShellZoom)
            {
                Diagram.PreviousZoomFactor = Diagram.CurrentZoomFactor;
                Diagram.CurrentZoomFactor = newValue;
                Diagram.Zoom(newValue, Diagram.ScreenCenter);
                Diagram.UpdateHorizontalScrollbarInfo();
                Diagram.UpdateVerticalScrollbarInfo();
            }
        }

        /// <summary>
        /// Fits the diagram by resetting the drawing box's zoom rather than computing a factor
        /// here.
        /// </summary>
        public void ZoomToFit()
        {
            Diagram.ResetZoom();
        }

        public double CurrentZoomFactor
        {
            get { return Diagram.CurrentZoomFactor; }
        }

        #endregion


        #region INotifyPropertyChanged Members
        /// <summary>
        /// INotifyPropertyChanged event for dynamic notification of changes in the viewmodel
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by EnableScrollBar so that bindings pick up the new value. It does nothing when
        /// there are no subscribers.
        /// </summary>
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
