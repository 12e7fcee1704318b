/*
 * Shared code reaches an app's repositories, config stores, data and newer-protocol behavior only
 * through these abstract members. LanguagesOfDeviceHelper is the only concrete member: a settable
 * property with no default. The base class checks nothing, so each derived app decides when each
 * value is ready. Init returns a Task so that setup can await repository work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers.ComProtocolHelpers;
using SharedProjectQuamemex.NewComProtocol.Messages.AbstractClassesInterfaces;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.Repositories;
using SharedProjectQuamemex.RepositoriesAsync;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using WebModels;

namespace SharedProjectQuamemex.Data
{
    /// <summary>
    /// What each app supplies to the shared code: its repositories, data and handlers, and the
    /// hooks of the newer protocol (multimessages, holiday, AP mode, dirty programs).
    /// </summary>
    public abstract class AppSpecificDataBase
    {
        public LanguageOfDeviceHelper LanguagesOfDeviceHelper { get; set; }

        public abstract MessageBase MessageToBeSendAfterHolidayChanged { get; }
        public abstract int MaxMultimessageLength { get; }
        public abstract bool IsEthernetPossible { get; }
        public abstract Func<Task> FuncToDoIfFromDevice { get; }
        public abstract List<MessageBase> MessagesToBeSendAfterAllOtherLoadedFromDevice { get; }
        public abstract MessagesContainerBase MessagesContainer { get; set; }
        /// <summary>
        /// AppPropertyChangedHandlesBase.InitBase calls Init on this through ?., so a null value
        /// skips the non-generic handlers.
        /// </summary>
        public abstract AppPropertyChangedNotGenericBase AppPropertyChangedHandlerNotGeneric { get; set; }
        public abstract AppWidthDataBaseNotGeneric AppWidthDataNotGen { get; }
        public abstract List<DeviceType> DeviceTypesInTheApp { get; }
        public abstract DayDataModel SelectedDayData { get; }
        /// <summary>
        /// Stores for the three ConfigBase types, each row keyed by ConfigBase.Id.
        /// </summary>
        public abstract ConfigRepositoryBase<ComProtocolConfig> ComProtocolConfigRepository { get; }
        public abstract ConfigRepositoryBase<SharedConfig> SharedConfigRepository { get; }
        public abstract ConfigRepositoryBase<WifiEtherConfig> WifiEtherConfigRepository { get; }
        public abstract DeviceDataInDbRepository UsedDevicesRepositoryBase { get; }
        public abstract TimeTempRepositoryAsync TimeTempRepo { get; }
        public abstract IProgramRepository ProgramRepository { get; }
        public abstract AppDataObjectBase AppDataObject { get; set; }

        /// <summary>
        /// Async setup of the app's data, awaited by the caller before it uses the members above.
        /// </summary>
        public abstract Task Init();
        public abstract List<MessageBase> GetDirtyProgramsMessages();
        public abstract void ActivateApMode();
        public abstract List<MessageBase> GetMessagesToBeSendBeforeDisconnect();
    }
}
