// Stand-in for the maker's Galsanor.Comms bus contract, which the M4 protocol library and the
// СПСеть bus implement. Not the maker's code.
using System;
using Galsanor.Meters;

namespace Galsanor.Comms
{
    /// <summary>
    /// One meter's protocol over a Connection. A failed exchange throws BusException.
    /// </summary>
    public interface IBus
    {
        bool Serves(Meter m);
        /// <summary>The model that answers, or null for a code no model has.</summary>
        Meter Identify();
        /// <summary>Fills Value, EU and, where the protocol has it, Oper.</summary>
        void ReadTag(DataTag tag);
        void WriteTag(DataTag tag);
        void Close();
    }

    public class BusException : Exception
    {
        public BusException(string message) : base(message) { }
        public BusException(string message, Exception inner) : base(message, inner) { }
    }
}
