/*
 * Wraps an IConnection to a NIRone device, turning its incoming byte chunks into lowercase hex
 * text for a MessageBuilder and raising each full message it builds as OnMessageReceived. Port
 * loss is passed on as OnDisconnected. Outgoing frames are built as hex strings, converted to
 * bytes and written through the connection as an IAsyncConnection. The constructor wires all
 * events before calling Connect, so data arriving right away is already handled.
 */
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Device.NIRone;
using System;
using System.Text;
using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Devices
{
    public class ComTriNirOne
    {
        private readonly IConnection _sDConn;
        private readonly MessageBuilder _myMsgBuilder;
        /// <summary>
        /// Set once cleanup has run, so later Dispose calls skip the unsubscribe and disconnect.
        /// </summary>
        private volatile bool _disposedValue;

        public event EventHandler<NirOneMessage> OnMessageReceived;

        public event EventHandler OnDisconnected;

        // Constructor
        public ComTriNirOne(IConnection sDConnection)
        {
            // Create a new instance of our message builder
            _myMsgBuilder = new MessageBuilder();
            _myMsgBuilder.FullMessageReceived += NewMessage_FullMessageReceived;

            this._sDConn = sDConnection;
            _sDConn.DataReceived += SDConn_DataReceived;
            _sDConn.PortDisconnected += OnPortDisconnected;
            _sDConn.Connect();
        }

        public IConnection GetConnectionInfos() { return _sDConn; }

        private void OnPortDisconnected(object sender, EventArgs e)
        {
            OnDisconnected?.Invoke(this, EventArgs.Empty);
        }

        public async Task<string> WriteNirOneMessageFrame(string hexMsgID, string payload = "")
        {
            // Message IDs that are not exactly four hex characters send nothing and return an
            // empty string.
            if (hexMsgID.Length == 4)
            {
                string msgString;
                // Length field is payload bytes plus 4, as four uppercase hex digits; for example,
                // payload "0102" is 2 bytes and gives "0006".
                var length = (payload.Length / 2 + 4).ToString("X4");
                // Up to 26 hex characters (13 bytes), the whole frame goes out in one write framed
                // by "ab" and "bb".
                if (payload.Length <= 26)
                {
                    msgString = "ab" + length + hexMsgID + "0000" + payload + "bb";
                    // The write needs the connection to also implement IAsyncConnection.
                    await ((IAsyncConnection)_sDConn).WriteAsync(NirOneHelper.ConvertHexStringToByteArray(msgString));
                    return msgString;
                }
                else
                {
                    // Longer payloads go out in two writes: the header with the first 26
                    // characters, then the rest with "bb". Only the second write's string is
                    // returned.
                    var tailLength = payload.Length - 26;
                    msgString = "ab" + length + hexMsgID + "0000" + payload.Substring(0, 26);
                    await ((IAsyncConnection)_sDConn).WriteAsync(NirOneHelper.ConvertHexStringToByteArray(msgString));
                    msgString = payload.Substring(26, tailLength) + "bb";
                    await ((IAsyncConnection)_sDConn).WriteAsync(NirOneHelper.ConvertHexStringToByteArray(msgString));
                    return msgString;
                }
            }
            return "";
        }

        // Event Handling
        private void NewMessage_FullMessageReceived(object sender, NirOneMessage message)
        {
            // Notify any Subscribers
            OnMessageReceived?.Invoke(this, message);
        }

        private void SDConn_DataReceived(object sender, EventArgs e)
        {
            // Try Parsing Data
            try
            {
                // Each chunk becomes two lowercase hex digits per byte, so byte 0xAB gives "ab",
                // and chunks reach AddFrame in the order the buffer returns them.
                foreach (var data in _sDConn.ReadBuffer())
                {
                    var hex = new StringBuilder(data.Length * 2);
                    foreach (var b in data)
                    {
                        hex.AppendFormat("{0:x2}", b);
                    }
                    _myMsgBuilder.AddFrame(hex.ToString());
                }
            }
            catch (Exception ex)
            {
                // Errors are logged here and not passed back to the connection that raised the
                // event.
                Base.Logging.Logger.Instance.LogError(ex);
            }
        }

        #region Destructor

        ~ComTriNirOne()
        {
            Dispose(true);
        }

        public void Dispose()
        {
            // Manage the Disposal
            Dispose(true);

            // Clean up finalizer as well since the Dispose worked as it should
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Call to Cleanup unmanaged resources
        /// </summary>
        /// <param name="disposing"></param>
        public void Dispose(bool disposing)
        {
            // This guard makes the unsubscribe and Disconnect steps run only once.
            if (!_disposedValue)
            {
                // Disconnect the event handler
                _sDConn.DataReceived -= SDConn_DataReceived;
                _sDConn.PortDisconnected -= OnPortDisconnected;
                _sDConn.Disconnect();

                _myMsgBuilder.FullMessageReceived -= NewMessage_FullMessageReceived;
                // the the disposal has already happened
                _disposedValue = true;
            }
            // Clean up finalizer as well since the Dispose worked as it should
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
