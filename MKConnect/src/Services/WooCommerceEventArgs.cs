/*
 * Carries a WooCommerce request's optional results and its error code to event handlers.
 */
using System;
using MKConnect.Model;
using Sanford.Multimedia.Midi;

namespace MKConnect.Services
{
    internal class WooCommerceEventArgs : EventArgs
    {
        public WooCommerceResults? results;
        /// <summary>
        /// The constructor always replaces this Unknown default.
        /// </summary>
        public WooServiceError error = WooServiceError.Unknown;

        public WooCommerceEventArgs(WooCommerceResults? results, WooServiceError error)
        {
            this.results = results;
            this.error = error;
        }
    }
}
