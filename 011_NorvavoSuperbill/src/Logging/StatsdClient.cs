/*
 * Formats statsd metric lines and sends each one as a UDP datagram to the host and port taken from
 * an endpoint URI. Gauge, Timing, Increment and Decrement build strings of the form
 * environment.key:value|type and pass them to Send. Send applies sampling and hands each line to
 * DoSend. The UdpClient is shared, locked for each send, and closed once by Dispose. If the
 * constructor cannot parse the endpoint or create the client, the client stays null and every send
 * returns false.
 */
using System;
using System.Net.Sockets;
using System.Text;
using log4net;

namespace Norvavo.Superbill.Logging
{
    public class StatsdClient : IDisposable
    {
        private readonly ILog _logger = LogManager.GetLogger(typeof (StatsdClient));

        private readonly UdpClient _udpClient;
        private readonly string _enviroment;

        /// <summary>
        /// Each thread lazily creates its own Random through the Random property, since Random
        /// instances are not thread-safe.
        /// </summary>
        [ThreadStatic] private static Random _random;

        private bool _disposed;

        private static Random Random
        {
            get { return _random ?? (_random = new Random()); }
        }

        /// <summary>
        /// The endpoint must be an absolute URI carrying host and port, such as a udp scheme with
        /// host and port 8125. Any exception is swallowed and leaves _udpClient null.
        /// </summary>
        public StatsdClient(string endpoint, string enviroment)
        {
            try
            {
                var uri = new Uri(endpoint);
                _udpClient = new UdpClient(uri.Host, uri.Port);
                _enviroment = enviroment;
            }
            catch
            {
            }
        }

        public bool Gauge(string key, int value)
        {
            return Gauge(key, value, 1.0);
        }

        public bool Gauge(string key, int value, double sampleRate)
        {
            // The d specifier writes the int as plain decimal; environment "prod", key "calls" and
            // value 5 give "prod.calls:5|g".
            return Send(sampleRate, string.Format("{0}.{1}:{2:d}|g", _enviroment, key, value));
        }

        public bool Timing(string key, int value)
        {
            return Timing(key, value, 1.0);
        }

        public bool Timing(string key, int value, double sampleRate)
        {
            return Send(sampleRate, string.Format("{0}.{1}:{2:d}|ms", _enviroment, key, value));
        }

        public bool Decrement(string key)
        {
            return Increment(key, -1, 1.0);
        }

        public bool Decrement(string key, int magnitude)
        {
            return Decrement(key, magnitude, 1.0);
        }

        public bool Decrement(string key, int magnitude, double sampleRate)
        {
            // Forces the magnitude to be negative whatever sign the caller gave: 3 and -3 both
            // become -3, and 0 stays 0.
            magnitude = magnitude < 0 ? magnitude : -magnitude;
            return Increment(key, magnitude, sampleRate);
        }

        public bool Decrement(params string[] keys)
        {
            return Increment(-1, 1.0, keys);
        }

        public bool Decrement(int magnitude, params string[] keys)
        {
            magnitude = magnitude < 0 ? magnitude : -magnitude;
            return Increment(magnitude, 1.0, keys);
        }

        public bool Decrement(int magnitude, double sampleRate, params string[] keys)
        {
            magnitude = magnitude < 0 ? magnitude : -magnitude;
            return Increment(magnitude, sampleRate, keys);
        }

        public bool Increment(string key)
        {
            return Increment(key, 1, 1.0);
        }

        public bool Increment(string key, int magnitude)
        {
            return Increment(key, magnitude, 1.0);
        }

        public bool Increment(string key, int magnitude, double sampleRate)
        {
            string stat = string.Format("{0}.{1}:{2}|c", _enviroment, key, magnitude);
            return Send(stat, sampleRate);
        }

        /// <summary>
        /// Builds one counter line per key, all with the same magnitude, and sends them in one Send
        /// call; when sampling, each line gets its own random draw.
        /// </summary>
        public bool Increment(int magnitude, double sampleRate, params string[] keys)
        {
            var stats = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                stats[i] = string.Format("{0}.{1}:{2}|c", _enviroment, keys[i], magnitude);
            }

            return Send(sampleRate, stats);
        }

        protected bool Send(string stat, double sampleRate)
        {
            return Send(sampleRate, stat);
        }

        protected bool Send(double sampleRate, params string[] stats)
        {
            // True if at least one line reached DoSend and it returned true; false when every line
            // was sampled out or stats is empty.
            bool retval = false;
            // Below 1.0, a line is sent only when a fresh draw in [0,1) is at or under the rate.
            // It also gets a |@rate suffix with two decimals, so rate 0.25 sends roughly a quarter
            // of the lines, each ending "|@0.25".
            if (sampleRate < 1.0)
            {
                foreach (string stat in stats)
                {
                    if (Random.NextDouble() <= sampleRate)
                    {
                        string stat1 = string.Format("{0}|@{1:f}", stat, sampleRate);
                        if (DoSend(stat1)) retval = true;
                    }
                }
            }
            else
            {
                foreach (string stat in stats)
                {
                    if (DoSend(stat)) retval = true;
                }
            }

            return retval;
        }

        protected bool DoSend(string stat)
        {
            if (_udpClient == null) return false;

            // Each line is newline-terminated and encoded with Encoding.Default before sending.
            byte[] data = Encoding.Default.GetBytes(stat + '\n');

            try
            {
                // Locking on the client serialises sends from several threads, and also against
                // Dispose, which takes the same lock.
                lock (_udpClient)
                {
                    _udpClient.Send(data, data.Length);
                }
            }
            catch (Exception ex)
            {
                // Send failures are logged here and not rethrown.
                _logger.Error("Error submitting value to statsd", ex);
            }

            // Reached whenever a client exists, including after a logged failure.
            return true;
        }

        public void Dispose()
        {
            try
            {
                _logger.Info("Disposing the StatsdClient's UdpClient");

                if (_udpClient != null)
                {
                    lock (_udpClient)
                    {
                        // _disposed makes repeated Dispose calls close the client only once; any
                        // error during disposal is swallowed.
                        if (!_disposed)
                        {
                            _udpClient.Close();
                            _disposed = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
