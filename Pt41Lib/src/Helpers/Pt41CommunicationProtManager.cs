using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.Exceptions;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.EventDrivenDataSenders;
using SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace Pt41Lib.Helpers
{
    /// <summary>
    /// Runs the app's messages over the connected transport, one after another.
    /// </summary>
    public class Pt41CommunicationProtManager
    {
        private static Pt41CommunicationProtManager _instance;

        public readonly EventDrivenDataSender dataSender = new EventDrivenDataSender();

        public static Pt41CommunicationProtManager GetInstance()
        {
            return _instance ?? (_instance = new Pt41CommunicationProtManager());
        }

        public async Task<bool> EstablishConnection(bool isConnectingWifiEther)
        {
            if (!await dataSender.ConnectAsync())
            {
                Logger.GetInstance().LogToFile(LogType.NETWORK_EXCEPTIONS_ONLY, "connection failed");
                return false;
            }

            // Set before IsAnyDeviceConnected so that a converter is never taken for the controller.
            WifiEtherConfig.Instance.IsWifiEtherDeviceConnected = isConnectingWifiEther;
            ComProtocolConfig.Instance.IsAnyDeviceConnected = true;
            // Last: this change raises IsResetButtonVisible, which needs IsAnyDeviceConnected set.
            ComProtocolConfig.Instance.IsUsbConnected = dataSender.InnerDataSender is IUsbDataSender;
            return true;
        }

        /// <summary>
        /// Sends each message, saves its reply and calls its ActionWhenDone. A message that fails with
        /// ShouldEndIfError ends the batch (RetriesOverflowException); the others fail alone and are reported
        /// together at the end (NotEndIfErrorException).
        /// </summary>
        public async Task RaiseDoTasksAsync(HashSet<MsgRespWithData> tasks)
        {
            var failed = new List<string>();
            foreach (var msg in tasks.ToList())
            {
                if (await dataSender.SendMessageAsync(msg))
                {
                    if (msg.Response != null && msg is ISavingDataSync sync && sync.SaveAction != null)
                    {
                        sync.SaveAction(msg.Response);
                    }
                    if (msg.Response != null && msg is ISavingDataAsync saving && saving.SaveAsyncFunction != null)
                    {
                        await saving.SaveAsyncFunction(msg.Response);
                    }
                }
                else
                {
                    failed.Add(msg.GetType().Name);
                }

                msg.ActionWhenDone?.Invoke(msg);
            }

            if (failed.Count > 0)
            {
                throw new NotEndIfErrorException("No correct reply to " + string.Join(", ", failed));
            }
        }

        public Task DisconnectAsync()
        {
            return dataSender.DisconnectAsync();
        }
    }
}
