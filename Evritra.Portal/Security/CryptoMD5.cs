#region

using System.Security.Cryptography;
using System.Text;

#endregion

namespace Evritra.Portal.Security
{
    /// <summary>
    ///     Class CryptoMD5 uses to deal with data security by MD5CryptoServiceProvider
    /// </summary>
    public class CryptoMD5
    {
        private string encryptedData;
        private readonly UnicodeEncoding ByteConverter = new UnicodeEncoding();

        /// <summary>
        ///     Property EncryptedData is used to store the crypted data
        /// </summary>
        public string EncryptedData
        {
            get { return encryptedData; }
            set { encryptedData = value; }
        }

        /// <summary>
        ///     This method uses to crypt the string in MD5
        /// </summary>
        /// <param name="stringSourceData">source string</param>
        /// <returns>is or not the string is hashed successfully</returns>
        public bool EncodeString(string stringSourceData)
        {
            try
            {
                MD5 md5 = MD5.Create();
                // The hash is taken over the UTF-16 bytes of the string, so the same text in
                // another encoding hashes differently.
                var ret = md5.ComputeHash(ByteConverter.GetBytes(stringSourceData));
                // Reset before appending so repeated calls don't concatenate results. X2 gives two
                // uppercase hex digits per byte, for example 0x0A becomes "0A", making 32
                // characters in all.
                encryptedData = string.Empty;
                for (int i = 0; i < ret.Length; i++)
                    encryptedData += ret[i].ToString("X2");
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
