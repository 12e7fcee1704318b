/*
 * Runs a whole configuration read or write. It picks the subclass's message list, keeps only
 * messages whose ShouldSendTheData is true and hands them to the subclass's executor. It then
 * reports whether every one of them ended with IsMsgOk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public abstract class AllConfigSenderBase
    {
        /// <summary>
        /// Supplied by the subclass; it must send every message in the set and set IsMsgOk on each
        /// one before its task completes.
        /// </summary>
        public abstract Func<HashSet<MsgRespWithData>, Task> RaiseDoTasksAsyncAction { get; }

        public abstract List<MsgRespWithData> SendAllDataToDeviceNoServiceModeMessages { get; }

        public abstract List<MsgRespWithData> SendAllDataToDeviceServiceModeOnlyMessages { get; }

        public abstract List<MsgRespWithData> GetAllDataFromDeviceMessages { get; }

        public Task GetDataFromDevice(Action<bool> done)
        {
            return RunAsync(GetAllDataFromDeviceMessages, done);
        }

        public Task SendAllToDevice(Action<bool> done)
        {
            var messages = SendAllDataToDeviceNoServiceModeMessages;
            if (ComProtocolConfig.Instance.IsInServiceMode)
            {
                // Appends to the very list the property returned, after the non-service messages.
                messages.AddRange(SendAllDataToDeviceServiceModeOnlyMessages);
            }
            return RunAsync(messages, done);
        }

        private async Task RunAsync(List<MsgRespWithData> messages, Action<bool> done)
        {
            // A HashSet uses MsgRespWithData equality (type plus Param), so duplicate messages
            // collapse into one.
            var tasks = new HashSet<MsgRespWithData>(messages.Where(x => x.ShouldSendTheData));
            await RaiseDoTasksAsyncAction(tasks);
            // Reports true for an empty set. If the executor throws, done is never called.
            done?.Invoke(tasks.All(x => x.IsMsgOk));
        }
    }
}
