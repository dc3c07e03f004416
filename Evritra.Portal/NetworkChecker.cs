/*
 * Turns the system's network availability notifications into two static events. The static
 * constructor subscribes on first use of the class, and adding a handler to either event counts as
 * a first use.
 */
using System;
using System.Net.NetworkInformation;

namespace Evritra.Portal {
    public static class NetworkChecker {
        public static event EventHandler NetworkConnected;
        public static event EventHandler NetworkDisconnected;

        static NetworkChecker() {
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e) {
            // The current state is read again rather than taken from the event arguments, and
            // handlers receive a null sender.
            if (NetworkChecker.IsNetworkAvailable()) {
                if (NetworkChecker.NetworkConnected != null) {
                    NetworkChecker.NetworkConnected(null, EventArgs.Empty);
                }
            } else {
                if (NetworkChecker.NetworkDisconnected != null) {
                    NetworkChecker.NetworkDisconnected(null, EventArgs.Empty);
                }
            }
        }

        public static bool IsNetworkAvailable() {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
