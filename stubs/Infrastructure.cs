// Stand-in for the host program's infrastructure library (IShellZoomable, ShellZoomChangedEventArgs,
// EDRPropertyBag, EDRControlViewModel): what the host and its controls share.
using System;
using System.Collections.Generic;
using ATVInterfacesVB;

namespace AspenTech.EDR.Infrastructure.Interfaces
{
    public interface IShellZoomable
    {
        bool SupportsZoom { get; }

        void Zoom(double oldValue, double newValue);

        void ZoomToFit();

        double CurrentZoomFactor { get; }
    }
}

namespace AspenTech.EDR.Infrastructure.Events
{
    public class ShellZoomChangedEventArgs : EventArgs
    {
        public ShellZoomChangedEventArgs(double newZoomFactor)
        {
            NewZoomFactor = newZoomFactor;
        }

        public double NewZoomFactor { get; private set; }
    }
}

namespace AspenTech.EDR.Infrastructure.BasicDataTypes
{
    public class EDRPropertyBag
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public object ReadProperty(string name, object defaultValue)
        {
            object value;
            return m_Properties.TryGetValue(name, out value) ? value : defaultValue;
        }

        public void WriteProperty(string name, object value)
        {
            m_Properties[name] = value;
        }
    }
}

namespace AspenTech.EDR.Infrastructure.CommonViewModel
{
    public abstract class EDRControlViewModel
    {
        public IATVApp ContainerApp { get; protected set; }

        public abstract void LoadLanguage();

        public abstract void SetData();

        public abstract void StatusNotify();

        public virtual void SetUnit()
        {
        }
    }
}
