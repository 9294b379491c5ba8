// Stand-in for the host program's data interface library (IATVApp): named scalars and arrays of values in SI
// units, and ATVApp, a plain class that a host fills with them.
using System.Collections.Generic;

namespace ATVInterfacesVB
{
    public interface IATVApp
    {
        IDictionary<string, ATVScalar> Scalars { get; }

        IDictionary<string, ATVArray> Arrays { get; }
    }

    public class ATVScalar
    {
        public ATVScalar(double valuePureSI)
        {
            ValuePureSI = valuePureSI;
        }

        public double ValuePureSI { get; private set; }
    }

    // An array of sets of values; sets and values are counted from 1.
    public class ATVArray
    {
        private readonly double[][] m_Sets;

        public ATVArray(params double[][] sets)
        {
            m_Sets = sets;
        }

        public short Sets
        {
            get { return (short)m_Sets.Length; }
        }

        public short GetValidSize(ref short set)
        {
            return (short)m_Sets[set - 1].Length;
        }

        public double get_Values2PureSI(short i, short set)
        {
            return m_Sets[set - 1][i - 1];
        }
    }

    public class ATVApp : IATVApp
    {
        private readonly IDictionary<string, ATVScalar> m_Scalars = new Dictionary<string, ATVScalar>();
        private readonly IDictionary<string, ATVArray> m_Arrays = new Dictionary<string, ATVArray>();

        public IDictionary<string, ATVScalar> Scalars
        {
            get { return m_Scalars; }
        }

        public IDictionary<string, ATVArray> Arrays
        {
            get { return m_Arrays; }
        }
    }
}
