// Stand-in for the DotRas library (Windows Remote Access Service): dialing and active
// connections. RasDialer.DialAsync looks its entry up in the phone book file, checks the
// credentials, resolves the entry's phone number (the dial target) as the server address and
// records a RasConnection in a list that lives in this process. Its events are raised back on
// the thread that dialed (through that thread's SynchronizationContext, when it has one).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DotRas
{
    /// <summary>Kinds of projection (negotiated protocol information) of a connection.</summary>
    public enum RasProjectionType
    {
        IP,
    }

    /// <summary>A failed dial.</summary>
    public class RasException : Exception
    {
        internal RasException(string message)
            : base(message)
        {
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(int errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        /// <summary>0, or the error number when this step failed.</summary>
        public int ErrorCode { get; private set; }

        /// <summary>Empty, or what failed when <see cref="ErrorCode"/> is not 0.</summary>
        public string ErrorMessage { get; private set; }
    }

    public class DialCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal DialCompletedEventArgs(Exception error, bool cancelled, bool timedOut, bool connected, object userState)
            : base(error, cancelled, userState)
        {
            TimedOut = timedOut;
            Connected = connected;
        }

        public bool TimedOut { get; private set; }

        public bool Connected { get; private set; }
    }

    /// <summary>IP projection of a connection: the client's and the server's addresses.</summary>
    public sealed class RasIPInfo
    {
        internal RasIPInfo(System.Net.IPAddress ipAddress, System.Net.IPAddress serverIPAddress)
        {
            IPAddress = ipAddress;
            ServerIPAddress = serverIPAddress;
        }

        public System.Net.IPAddress IPAddress { get; private set; }

        public System.Net.IPAddress ServerIPAddress { get; private set; }
    }

    /// <summary>An active connection made by a <see cref="RasDialer"/> in this process.</summary>
    public sealed class RasConnection
    {
        private static readonly object s_lock = new object();
        private static readonly List<RasConnection> s_active = new List<RasConnection>();

        private readonly string m_phoneBookPath;
        private readonly System.Net.IPAddress m_clientAddress;
        private readonly System.Net.IPAddress m_serverAddress;

        internal RasConnection(RasEntry entry, string phoneBookPath, System.Net.IPAddress clientAddress, System.Net.IPAddress serverAddress)
        {
            EntryId = entry.Id;
            m_phoneBookPath = phoneBookPath;
            m_clientAddress = clientAddress;
            m_serverAddress = serverAddress;
        }

        public Guid EntryId { get; private set; }

        /// <summary>A snapshot of the active connections of this process.</summary>
        public static ReadOnlyCollection<RasConnection> GetActiveConnections()
        {
            lock (s_lock)
            {
                return new ReadOnlyCollection<RasConnection>(s_active.ToArray());
            }
        }

        internal static RasConnection Find(Guid entryId, string phoneBookPath)
        {
            lock (s_lock)
            {
                foreach (RasConnection connection in s_active)
                {
                    if (connection.EntryId == entryId
                        && string.Equals(connection.m_phoneBookPath, phoneBookPath, StringComparison.Ordinal))
                    {
                        return connection;
                    }
                }
            }
            return null;
        }

        internal static void Add(RasConnection connection)
        {
            lock (s_lock)
            {
                s_active.Add(connection);
            }
        }

        private bool IsActive
        {
            get
            {
                lock (s_lock)
                {
                    return s_active.Contains(this);
                }
            }
        }

        /// <summary>Ends the connection. Hanging up a connection that has already ended does nothing.</summary>
        public void HangUp()
        {
            lock (s_lock)
            {
                s_active.Remove(this);
            }
        }

        /// <summary>
        /// Protocol information of the connection: a <see cref="RasIPInfo"/> for
        /// <see cref="RasProjectionType.IP"/>.
        /// </summary>
        public object GetProjectionInfo(RasProjectionType projectionType)
        {
            if (!IsActive)
            {
                throw new InvalidOperationException("The connection of entry " + EntryId + " is not active.");
            }
            switch (projectionType)
            {
                case RasProjectionType.IP:
                    return new RasIPInfo(m_clientAddress, m_serverAddress);
                default:
                    return null;
            }
        }
    }

    /// <summary>Dials a phone book entry. One dial at a time per dialer.</summary>
    public class RasDialer : Component
    {
        // Remote access error numbers used for the failures this stand-in reports.
        private const int ErrorEntryNotFound = 623;
        private const int ErrorAuthentication = 691;
        private const int ErrorServerNotResolved = 868;

        // Pause between dial steps, so a dial in progress can be observed and cancelled.
        private const int StepDelayMilliseconds = 50;

        private readonly object m_lock = new object();
        private CancellationTokenSource m_cancel;
        private bool m_finished;

        public RasDialer(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>EAP user data for the dial; stored only.</summary>
        public byte[] EapData { get; set; }

        /// <summary>Name of the phone book entry to dial.</summary>
        public string EntryName { get; set; }

        /// <summary>Phone book file holding the entry; the all-users phone book when empty.</summary>
        public string PhoneBookPath { get; set; }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public event EventHandler<DialCompletedEventArgs> DialCompleted;

        /// <summary>The active connections of this process.</summary>
        public RasConnection[] GetActiveConnections()
        {
            ReadOnlyCollection<RasConnection> active = RasConnection.GetActiveConnections();
            RasConnection[] result = new RasConnection[active.Count];
            active.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Starts dialing <see cref="EntryName"/> and returns at once. Progress arrives through
        /// <see cref="StateChanged"/> and the outcome through <see cref="DialCompleted"/>, both
        /// raised on the calling thread's SynchronizationContext when there is one.
        /// </summary>
        public void DialAsync(NetworkCredential credentials)
        {
            CancellationTokenSource cancel = new CancellationTokenSource();
            lock (m_lock)
            {
                if (m_cancel != null)
                {
                    throw new InvalidOperationException("A dial is already in progress.");
                }
                m_cancel = cancel;
                m_finished = false;
            }

            SynchronizationContext context = SynchronizationContext.Current;
            string entryName = EntryName;
            string phoneBookPath = string.IsNullOrEmpty(PhoneBookPath)
                ? RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers)
                : PhoneBookPath;
            string userName = credentials == null ? null : credentials.UserName;
            string password = credentials == null ? null : credentials.Password;

            Thread worker = new Thread(() => Dial(context, cancel, entryName, phoneBookPath, userName, password));
            worker.IsBackground = true;
            worker.Name = "RasDialer " + entryName;
            worker.Start();
        }

        /// <summary>
        /// Cancels the dial in progress; it then completes with Cancelled set. Does nothing when
        /// no dial is in progress or it has already connected.
        /// </summary>
        public void DialAsyncCancel()
        {
            lock (m_lock)
            {
                if (m_cancel != null && !m_finished)
                {
                    m_cancel.Cancel();
                }
            }
        }

        private void Dial(SynchronizationContext context, CancellationTokenSource cancel,
            string entryName, string phoneBookPath, string userName, string password)
        {
            try
            {
                // 1. Find the entry.
                RaiseState(context, 0, "");
                RasEntry entry = null;
                try
                {
                    foreach (RasEntry candidate in RasPhoneBook.Load(phoneBookPath))
                    {
                        if (string.Equals(candidate.Name, entryName, StringComparison.OrdinalIgnoreCase))
                        {
                            entry = candidate;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Fail(context, cancel, ErrorEntryNotFound,
                        "The phone book '" + phoneBookPath + "' cannot be read: " + ex.Message);
                    return;
                }
                if (entry == null)
                {
                    Fail(context, cancel, ErrorEntryNotFound,
                        "The remote access connection entry '" + entryName + "' does not exist in the phone book '" + phoneBookPath + "'.");
                    return;
                }
                if (Pause(context, cancel))
                {
                    return;
                }

                // 2. Reach the server: the entry's phone number is its host name or address.
                RaiseState(context, 0, "");
                System.Net.IPAddress server = Resolve(entry.PhoneNumber);
                if (server == null)
                {
                    Fail(context, cancel, ErrorServerNotResolved,
                        "The remote access server name '" + entry.PhoneNumber + "' of entry '" + entry.Name + "' did not resolve.");
                    return;
                }
                if (Pause(context, cancel))
                {
                    return;
                }

                // 3. Authenticate.
                RaiseState(context, 0, "");
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                {
                    Fail(context, cancel, ErrorAuthentication,
                        "The user name or password is empty.");
                    return;
                }
                if (Pause(context, cancel))
                {
                    return;
                }
                RaiseState(context, 0, "");

                // 4. Connected, unless cancelled meanwhile. After this point a cancel does nothing.
                bool cancelled;
                lock (m_lock)
                {
                    cancelled = cancel.IsCancellationRequested;
                    if (!cancelled)
                    {
                        m_finished = true;
                        // Dialing an entry that is already connected reuses that connection.
                        if (RasConnection.Find(entry.Id, phoneBookPath) == null)
                        {
                            RasConnection.Add(new RasConnection(entry, phoneBookPath, System.Net.IPAddress.Loopback, server));
                        }
                    }
                }
                if (cancelled)
                {
                    Cancelled(context);
                    return;
                }
                RaiseState(context, 0, "");
                Complete(context, new DialCompletedEventArgs(null, false, false, true, null));
            }
            catch (Exception ex)
            {
                // Only failures of the dial itself; an exception thrown by an event handler that
                // ran after completion (no SynchronizationContext) is not reported twice.
                bool completed;
                lock (m_lock)
                {
                    completed = !ReferenceEquals(m_cancel, cancel);
                }
                if (completed)
                {
                    throw;
                }
                Complete(context, new DialCompletedEventArgs(ex, false, false, false, null));
            }
        }

        /// <summary>Waits between steps. True when the dial was cancelled (and has been reported).</summary>
        private bool Pause(SynchronizationContext context, CancellationTokenSource cancel)
        {
            if (cancel.Token.WaitHandle.WaitOne(StepDelayMilliseconds))
            {
                Cancelled(context);
                return true;
            }
            return false;
        }

        private void Cancelled(SynchronizationContext context)
        {
            Complete(context, new DialCompletedEventArgs(null, true, false, false, null));
        }

        private void Fail(SynchronizationContext context, CancellationTokenSource cancel, int errorCode, string message)
        {
            if (cancel.IsCancellationRequested)
            {
                Cancelled(context);
                return;
            }
            RaiseState(context, errorCode, message);
            Complete(context, new DialCompletedEventArgs(new RasException(message), false, false, false, null));
        }

        private static System.Net.IPAddress Resolve(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return null;
            }
            System.Net.IPAddress address;
            if (System.Net.IPAddress.TryParse(phoneNumber, out address))
            {
                return address;
            }
            try
            {
                System.Net.IPAddress[] addresses = Dns.GetHostAddresses(phoneNumber);
                foreach (System.Net.IPAddress candidate in addresses)
                {
                    if (candidate.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return candidate;
                    }
                }
                return addresses.Length > 0 ? addresses[0] : null;
            }
            catch (SocketException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private void RaiseState(SynchronizationContext context, int errorCode, string message)
        {
            StateChangedEventArgs args = new StateChangedEventArgs(errorCode, message);
            Raise(context, () =>
            {
                EventHandler<StateChangedEventArgs> handler = StateChanged;
                if (handler != null)
                {
                    handler(this, args);
                }
            });
        }

        /// <summary>Ends the dial (a new one may start) and reports its outcome.</summary>
        private void Complete(SynchronizationContext context, DialCompletedEventArgs args)
        {
            lock (m_lock)
            {
                if (m_cancel != null)
                {
                    m_cancel.Dispose();
                }
                m_cancel = null;
                m_finished = true;
            }
            Raise(context, () =>
            {
                EventHandler<DialCompletedEventArgs> handler = DialCompleted;
                if (handler != null)
                {
                    handler(this, args);
                }
            });
        }

        private static void Raise(SynchronizationContext context, Action action)
        {
            if (context != null)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DialAsyncCancel();
            }
            base.Dispose(disposing);
        }
    }
}
