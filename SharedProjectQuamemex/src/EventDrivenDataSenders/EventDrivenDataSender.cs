/*
 * Wraps an IDataSender and sends protocol messages through it, trying each frame up to 3 times
 * until a reply matches the message's expected length, CRC footer and start bytes. The inner
 * sender can be swapped at run time, which disconnects the previous one; connect and disconnect
 * pass through and do nothing without a sender. SendMessageAsync writes its result onto the
 * message as IsMsgOk and Response, so callers read the outcome from the message.
 */
using System.Linq;
using System.Threading.Tasks;
using SharedProjectQuamemex.ComProtocolBase.Crc;
using SharedProjectQuamemex.ComProtocolBase.Exceptions;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.DataSenders;
using SharedProjectQuamemex.Helpers.FileHelpers;

namespace SharedProjectQuamemex.EventDrivenDataSenders
{
    public class EventDrivenDataSender
    {
        /// <summary>
        /// Attempts per frame, each with the message's own timeout, so a silent device costs up to
        /// 3 × MaxTimeToReceiveMsg per frame.
        /// </summary>
        private const int Tries = 3;

        public IDataSender InnerDataSender { get; private set; }

        public async Task SetInnerDataSender(IDataSender sender)
        {
            // Setting the same sender again keeps its connection open.
            if (InnerDataSender != null && InnerDataSender != sender)
            {
                await InnerDataSender.DisconnectAsync();
            }
            InnerDataSender = sender;
        }

        public Task<bool> ConnectAsync()
        {
            return InnerDataSender == null ? Task.FromResult(false) : InnerDataSender.ConnectAsync();
        }

        public Task DisconnectAsync()
        {
            return InnerDataSender == null ? Task.CompletedTask : InnerDataSender.DisconnectAsync();
        }

        // Sends every frame of the message and sets IsMsgOk and Response. A frame whose data is null is skipped.
        // Without a correct reply after 3 tries it throws RetriesOverflowException, or returns false when the
        // message has ShouldEndIfError false.
        public async Task<bool> SendMessageAsync(MsgRespWithData msg)
        {
            // A message this firmware does not take counts as done, unsent.
            msg.IsMsgOk = !msg.ShouldSendTheData;
            // Cleared first, so a skipped or failed send never carries the reply of an earlier
            // call.
            msg.Response = null;
            if (msg.IsMsgOk)
            {
                return true;
            }
            for (int frame = 0; frame < msg.FramesCount; frame++)
            {
                // Set before GetDataFunc is called, so the message can build the request for this
                // frame.
                msg.FrameIndex = frame;
                var request = msg.GetDataFunc();
                if (request == null)
                {
                    continue;
                }

                var reply = await ExchangeAsync(msg, request);
                if (reply == null)
                {
                    if (msg.ShouldEndIfError)
                    {
                        throw new RetriesOverflowException("The device does not answer (" + msg.GetType().Name + ").");
                    }
                    return false;
                }
                // Each frame overwrites Response; after several frames only the last frame's reply
                // remains.
                msg.Response = reply;
            }
            // Reached only when no frame failed; frames with null data count as done.
            msg.IsMsgOk = true;
            return true;
        }

        private async Task<byte[]> ExchangeAsync(MsgRespWithData msg, byte[] request)
        {
            for (int i = 0; i < Tries; i++)
            {
                // By the IDataSender contract the reply is never null, so Length is read directly.
                var reply = await InnerDataSender.SendAndReceiveAsync(request, msg.CorrectResponseLength, msg.MaxTimeToReceiveMsg);
                // Checked in order: length, CRC footer, then any allowed start. For
                // TimeMessageMsgResp the reply must be 11 bytes starting 4, 'P', 0x0E.
                if (reply.Length == msg.CorrectResponseLength && CrcFooter.IsFooterValid(reply)
                    && msg.PossibleCorrectResponsesStarts.Any(s => reply.Take(s.Length).SequenceEqual(s)))
                {
                    return reply;
                }

                // A reply starting 'Q','W' is logged as the device failing to read the request,
                // but it is retried like any other wrong reply.
                bool wrongData = reply.Length >= 2 && reply[0] == 'Q' && reply[1] == 'W';
                Logger.GetInstance().LogToFile(LogType.NETWORK_EXCEPTIONS_ONLY, msg.GetType().Name + (wrongData
                    ? ": the device could not read the request"
                    : ": no correct reply (" + reply.Length + " bytes)"));
            }
            // null tells SendMessageAsync that all tries failed.
            return null;
        }
    }
}
