/*
 * Rebuilds the device password one character per reply. Each response carries a position and a
 * character, and that character replaces the one at that position in PasswordFromDevice.
 */
using System;
using Pt41Lib.Data;
using SharedHelpers.ExtensionMethods;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Pages;

namespace Pt41Lib.MsgRsps
{
    public class GetPasswordMsgResp : GetConstantMsgResp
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
                return 'H';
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
        /// pozyskuje sciezke wykonujaca zapis
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get
            {
                return SavePassword;
            }
        }

        private void SavePassword(byte[] obj)
        {
            string password = currentApp.AppWidthDataBaseNotGeneric.PasswordFromDevice;
            // The stored password is brought to 6 characters, with PasswordOffset as the fill
            // character, before one position is replaced.
            password = password.GetSubstringWithLength(6, (char)ProtocolConstants.PasswordOffset);
            int index = obj[2];
            char newChar = (char)GetDataFromConstResponse(obj);

            var array = password.ToCharArray();
            // Byte 2 of the reply is the position. For obj[2] = 5 the last character is replaced;
            // for obj[2] = 6 or more nothing is saved.
            if (array.Length > index)
            {
                array[index] = newChar;
                password = new string(array);
                currentApp.AppWidthDataBaseNotGeneric.PasswordFromDevice = password;
            }
        }
    }
}
