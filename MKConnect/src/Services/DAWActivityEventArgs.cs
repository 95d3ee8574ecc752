/*
 * Event data that carries a DAW service activity type and its DAWStage2 message, both public
 * fields set by the constructor.
 */
using System;
using MKConnect.Model;

namespace MKConnect.Services
{
    public class DAWActivityEventArgs : EventArgs
    {
        public DAWServiceActivityType type;
        public DAWStage2 dawStage2Message;

        public DAWActivityEventArgs(DAWServiceActivityType type, DAWStage2 dawStage2Message)
        {
            this.type = type;
            this.dawStage2Message = dawStage2Message;
        }
    }
}
