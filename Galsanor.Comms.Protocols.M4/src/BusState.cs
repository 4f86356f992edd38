/*
 * Mutable per-bus session record holding the meter, activeNT and selectedTV bytes, last device
 * reply, baud rates and last I/O time; Reset clears it all.
 */
using System;

using Galsanor.Meters;
using Galsanor.Comms.Connections;

namespace Galsanor.Comms.Protocols.M4
{
    public class BusState
    {
        public byte? activeNT;
        public Galsanor4 meter;
        public byte? selectedTV;
        public byte[] devReply;
        public BaudRate? initialBaudRate;
        public BaudRate? currentBaudRate;
        public DateTime lastIOTime;

        public void Reset()
        {
            this.meter = null;
            this.activeNT = null;
            this.selectedTV = null;
            this.devReply = null;
            this.initialBaudRate = null;
            this.currentBaudRate = null;
            // lastIOTime is a non-nullable DateTime, so it is cleared to MinValue rather than
            // null.
            this.lastIOTime = DateTime.MinValue;
        }

        public BusState()
        {
            // A new instance starts in the same cleared state as a reset one.
            this.Reset();
        }
    }
}
