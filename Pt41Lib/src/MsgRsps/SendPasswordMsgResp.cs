using Pt41Lib.Data;
using SharedHelpers.ExtensionMethods;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Sends one character of the user's password per call, with the position given by data.
    /// </summary>
    public class SendPasswordMsgResp : SendConstantMsgResp
    {
        /// <summary>
        /// zwraca bajt na podstawie wartosci na pozycji data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
            //tu chodzi o to ze jezeli nie  maksymalne 6 cyfr hasla to mam wyslac po prostu spacje bo stala dlugosc nazwy to 6 bajtow

            string password = ComProtocolConfig.Instance.DevicePasswordSetByUser;
            // Padded to 6 characters, so positions 0 to 5 always yield a character.
            password = password.GetSubstringWithLength(6, (char)ProtocolConstants.DataPadding);

            if (password.Length > data)
            {
                return (byte)password[data];
            }

            // Positions past 5 send byte 32, the ASCII space.
            return ProtocolConstants.DataPadding;
        }

        /// <summary>
        /// pozyskuje pierwszy bajt
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'H';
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
    }
}
