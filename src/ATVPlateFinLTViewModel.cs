/*
 * Holds the application data that the diagram draws from and asks the diagram to redraw. The
 * constructor stores the application as ContainerApp, which the diagram reads in Refresh, and
 * reads DrawingName from the property bag, defaulting to an empty string. RefreshDiagram raises
 * the Refresh event, which the diagram subscribes to when this object becomes its DataContext;
 * View holds that control.
 */
using System;
using System.Collections.Generic;
using ATVInterfacesVB;
using AspenTech.EDR.Infrastructure.CommonViewModel;
using AspenTech.EDR.Infrastructure.BasicDataTypes;

namespace ATVPlateFinLTDiagram
{
    public class ATVPlateFinLTViewModel : EDRControlViewModel
    {

        private string mDrawingName;


        private EventHandler RefreshEvent;
        /// <summary>
        /// Both accessors work without a lock and retry the compare-exchange until no other thread
        /// has changed the handler list in between, so concurrent subscriptions are not lost.
        /// </summary>
        public event EventHandler Refresh
        {
            add
            {
                EventHandler handler = RefreshEvent;
                EventHandler newEventHandler;
                do
                {
                    newEventHandler = handler;
                    EventHandler refreshHandler = (EventHandler)Delegate.Combine(newEventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RefreshEvent, refreshHandler, newEventHandler);
                }
                while (handler != newEventHandler);

            }
            remove
            {
                EventHandler handler = RefreshEvent;
                EventHandler newEventHandler;
                do
                {
                    newEventHandler = handler;
                    EventHandler refreshHandler = (EventHandler)Delegate.Remove(newEventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RefreshEvent, refreshHandler, newEventHandler);
                }
                while (handler != newEventHandler);
            }
        }

        /// <summary>
        /// Copies the handler list into a local before testing it, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnRefresh()
        {
            EventHandler handler = RefreshEvent;
            if (handler != null)
                handler(this, new EventArgs());
        }


        /// <summary>
        /// Set by the diagram's DataContext callback when this object becomes its DataContext.
        /// </summary>
        private ATVPlateFinLTDiagram m_View;

        internal ATVPlateFinLTDiagram View
        {
            get { return m_View; }
            set { m_View = value; }
        }


        public void RefreshDiagram()
        {
            OnRefresh();
        }



        //Load Language Method
        public override void LoadLanguage()
        {
        }


        public override void SetData()
        {
        }


        public override void SetUnit()
        {
            base.SetUnit();
        }


        public override void StatusNotify()
        {
        }



        public string DrawingName
        {
            get { return mDrawingName; }
            set { mDrawingName = value; }
        }

        public ATVPlateFinLTViewModel(IATVApp app, EDRPropertyBag propertyBag)
        {
            this.ContainerApp = app;
            this.mDrawingName = (string)propertyBag.ReadProperty("DrawingName", String.Empty);
        }

    }
}
