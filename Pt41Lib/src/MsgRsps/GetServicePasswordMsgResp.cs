/*
 * Rebuilds the 4-character service password one character per reply, the same way
 * GetPasswordMsgResp rebuilds the user password. The request is sent only when the
 * firmware-version check allows it.
 */
using System;
using Pt41Lib.Data;
using SharedHelpers.ExtensionMethods;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Pages;

namespace Pt41Lib.MsgRsps
{
    public class GetServicePasswordMsgResp : GetConstantMsgResp
    {
        /// <summary>
        /// Read once, when this object is constructed.
        /// </summary>
        private AppBase currentApp = Xamarin.Forms.Application.Current as AppBase;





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
        /// pozyskuje druga bajt
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return '\x00';
            }
        }

        /// <summary>
        /// pozyskuje akcje ktora wykonuje zapis
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get
            {
                return SaveServicePassword;
            }
        }

        /// <summary>
        /// wykonuje zapis hasla serwisowego do urzadzenia
        /// </summary>
        /// <param name="obj"></param>
        private void SaveServicePassword(byte[] obj)
        {
            string password = currentApp.AppWidthDataBaseNotGeneric.ServicePasswordFromDevice;
            // Brings the stored value to 4 characters, with PasswordOffset as the fill character,
            // so that a position can be replaced even before anything has been received.
            password = password.GetSubstringWithLength(4, (char)ProtocolConstants.PasswordOffset);
            int index = obj[2];
            char newChar = (char)GetDataFromConstResponse(obj);

            var array = password.ToCharArray();
            // Byte 2 of the reply is the position. obj[2] = 3 replaces the last character, while
            // obj[2] = 4 or more leaves ServicePasswordFromDevice unchanged.
            if (array.Length > index)
            {
                array[index] = newChar;
                password = new string(array);
                currentApp.AppWidthDataBaseNotGeneric.ServicePasswordFromDevice = password;
            }
        }

        /// <summary>
        /// pozyskuje czy ma wysyłać wiadomośc w zaleznosci od wersji firmy
        /// </summary>
        public override bool ShouldSendTheData
        {
            get
            {
                // The same firmware check, with the same arguments, is used by the
                // keeping-temperature messages and by SendServicePasswordMsgResp.
                return GetShouldSendMsgBaseOnFirmwareVersion(18, 3);
            }
        }
    }
}
