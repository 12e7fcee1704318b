using Pt41Lib.Data;
using SharedHelpers.ExtensionMethods;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Pages;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Sends one character of the service password, with positions 0 to 3.
    /// </summary>
    public class SendServicePasswordMsgResp : SendConstantMsgResp
    {
        private AppBase currentApp = Xamarin.Forms.Application.Current as AppBase;


        /// <summary>
        /// zwraca bajt na podstawie wartosci na pozycji data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
            //tu chodzi o to ze jezeli nie  maksymalne 4 cyfry hasla to mam wyslac po prostu spacje bo stala dlugosc nazwy to 4 bajty

            string password = currentApp.AppWidthDataBaseNotGeneric.ServicePasswordSetByUser;
            // Short passwords are padded with DataPadding to 4 characters.
            password = password.GetSubstringWithLength(4, (char)ProtocolConstants.DataPadding);

            if (password.Length > data)
            {
                return (byte)password[data];
            }

            // Positions past 3 send the padding byte.
            return ProtocolConstants.DataPadding;
        }

        /// <summary>
        /// pozyskuje pierwszy bajt
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'K';
            }
        }

        /// <summary>
        /// pozyskuje drugi bajt
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return '\x00';
            }
        }

        /// <summary>
        /// pozyskuje czy ma wysyłać wiadomośc w zaleznosci od wersji firmy
        /// </summary>
        public override bool ShouldSendTheData
        {
            get
            {
                return GetShouldSendMsgBaseOnFirmwareVersion(18, 3);
            }
        }

    }
}
