/*
 * Reassembles NIRone messages that arrive as hex-text frames into one NirOneMessage and raises
 * FullMessageReceived once the message is whole. A start frame, recognised by its "ab" prefix,
 * carries a header with the payload length and message ID, plus the first indexed payload chunk.
 * Later frames each carry a two-hex-digit chunk index followed by data. Chunks are kept in the
 * current message's dictionary keyed by index. After every frame the buffer is checked for
 * completeness, and a finished message is replaced by a fresh empty one.
 */
using NIRS_brinelix_HAL.Base.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace NIRS_brinelix_HAL.Device.NIRone
{
    public class MessageBuilder
    {
        private NirOneMessage CurrentMessage { get; set; }

        public MessageBuilder()
        {
            CurrentMessage = new NirOneMessage();
        }

        public event EventHandler<NirOneMessage> FullMessageReceived;

        private void OnFullMessageReceived(NirOneMessage message)
        {
            FullMessageReceived?.Invoke(this, message);
        }

        /// <summary>
        /// Exceptions from malformed frames, such as a frame that is too short or an index that is
        /// not hex, are logged. The frame is then dropped without resetting the partial message.
        /// </summary>
        internal void AddFrame(string frame)
        {
            try
            {
                lock (CurrentMessage)
                {
                    // Empty current buffer if start byte received
                    if (frame.ToLower().StartsWith(NirOneHelper.StartByte))
                    {
                        // A start frame that arrives while a header is already buffered discards
                        // the unfinished message.
                        if (CurrentMessage.BtBuffer.ContainsKey(0))
                        {
                            Logger.Instance.LogWarning("Msg NirOne error: Message overwritten");
                        }
                        CurrentMessage = new NirOneMessage
                        {
                            PayloadLength = GetPayloadLength(frame),
                            MessageID = frame.Substring(6, 4),
                        };
                        // Key 0 holds the 12-character header. Characters 12 and 13 are not
                        // stored, and the first payload chunk starts at PayloadStartIndex.
                        CurrentMessage.BtBuffer.Add(0, frame.Substring(0, 12));
                        string firstPayload = frame.Substring(NirOneHelper.PayloadStartIndex);
                        CurrentMessage.BtBuffer.Add(GetPayloadIndex(firstPayload), GetPayloadData(firstPayload));
                    }
                    else if (!CurrentMessage.BtBuffer.ContainsKey(GetPayloadIndex(frame)))
                    {
                        CurrentMessage.BtBuffer.Add(GetPayloadIndex(frame), GetPayloadData(frame));
                    }
                    else
                    {
                        Logger.Instance.LogWarning("Msg NirOne error: Packet overwritten");
                    }
                }

                CheckIfMessageComplete();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
            }
        }

        /// <summary>
        /// A message completes only when the buffered length matches the announced length, the
        /// chunks are numbered from 1 upward without gaps, and the joined data ends with the stop
        /// byte "bb".
        /// </summary>
        private void CheckIfMessageComplete()
        {
            lock (CurrentMessage)
            {
                if (CurrentMessage.BtBuffer.ContainsKey(0))
                {
                    if (GetBufferPayloadLength(CurrentMessage.BtBuffer) == CurrentMessage.PayloadLength)
                    {
                        StringBuilder completeBuilder = new StringBuilder(CurrentMessage.PayloadLength + 8);
                        // A gap returns early with the partial message still buffered. For
                        // example, keys 0, 1, 2 and 4 give a Count of 4, so index 3 is looked up
                        // and not found.
                        for (int i = 1; i < CurrentMessage.BtBuffer.Count; i++)
                        {
                            if (CurrentMessage.BtBuffer.TryGetValue(i, out string result))
                            {
                                completeBuilder.Append(result);
                            }
                            else
                            {
                                Logger.Instance.LogWarning("Msg NirOne error: Message lost, index not found");
                                return;
                            }
                        }
                        if (completeBuilder.ToString().EndsWith(NirOneHelper.StopByte))
                        {
                            // The last two characters, which are the stop byte, are cut off before
                            // the content is handed on.
                            CurrentMessage.Content = completeBuilder.ToString().Substring(0, completeBuilder.Length - 2);
                            // A handler exception is logged, and the buffer is still reset below.
                            try
                            {
                                OnFullMessageReceived(CurrentMessage);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.LogError(ex);
                            }
                            CurrentMessage = new NirOneMessage();
                        }
                        else
                        {
                            Logger.Instance.LogWarning("Msg NirOne error: Stopbyte not found");
                        }
                    }
                    else if (GetBufferPayloadLength(CurrentMessage.BtBuffer) > CurrentMessage.PayloadLength)
                    {
                        Logger.Instance.LogWarning("Msg NirOne error: Message too long");
                    }
                }
                else
                {
                    // Reached for non-start frames that arrive after a message has completed or
                    // before any start frame, since the reset message has no key 0. Such a frame
                    // stays buffered until the next start frame replaces the message.
                    Logger.Instance.LogWarning("Msg NirOne error: Message empty or start frame not found");
                }
            }
        }

        private static int GetPayloadIndex(string payload)
        {
            return int.Parse(payload.Substring(0, 2), NumberStyles.HexNumber);
        }

        private static string GetPayloadData(string payload)
        {
            return payload.Substring(2);
        }


        /// <summary>
        /// Counts hex characters over all entries, header included, subtracts 4 and halves the
        /// result to get bytes. For example, 12 header characters plus 20 data characters give (32
        /// - 4) / 2 = 14.
        /// </summary>
        private static int GetBufferPayloadLength(Dictionary<int, String> btBuffer)
        {
            int length = 0;

            foreach (var entry in btBuffer.Values)
            {
                length += entry.Length;
            }

            return (length - 4) / 2;
        }

        /// <summary>
        /// Characters 2 to 5 of the start frame are a hex byte count, so "0010" gives 16.
        /// </summary>
        private static int GetPayloadLength(string startFrame)
        {
            return int.Parse(startFrame.Substring(2, 4), NumberStyles.HexNumber);
        }

    }
}
