#region

using System.IO;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace Evritra.Portal.Security
{
    /// <summary>
    ///     Class CryptoAES use to deal with data security by Rijndael
    /// </summary>
    public class CryptoAES
    {
        #region Fields

        /// <summary>
        /// Key must be a valid Rijndael key length (16, 24 or 32 bytes). Assigning it happens
        /// outside the try, so a bad or null key throws to the caller instead of returning false.
        /// </summary>
        private byte[] key;
        private byte[] vector;
        private byte[] encryptedData;
        private string decryptedData;
        private readonly UnicodeEncoding ByteConverter = new UnicodeEncoding();

        #endregion

        #region Properties

        /// <summary>
        ///     This property is used to store the key which for encrypting stringSourceData,it may shared by
        ///     some other classes to reduce the cost of the device
        /// </summary>
        public byte[] Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        ///     This property is used to store the vector
        ///     that which for encrypting stringSourceData ,it may shared by
        ///     some other classes to reduce the cost of the device
        /// </summary>
        public byte[] Vector
        {
            get { return vector; }
            set { vector = value; }
        }

        /// <summary>
        ///     Property EncryptedData is used to store the crypted data
        /// </summary>
        public byte[] EncryptedData
        {
            get { return encryptedData; }
            set { encryptedData = value; }
        }

        /// <summary>
        ///     Property DecryptedData is used to store the plain data
        /// </summary>
        public string DecryptedData
        {
            get { return decryptedData; }
            set { decryptedData = value; }
        }

        #endregion

        #region Interface

        /// <summary>
        ///     cryption is the method which crypts the string in Rijndael
        /// </summary>
        /// <param name="stringSourceData">plain string</param>
        /// <returns>is or not the string crypt successfully</returns>
        public bool EncodeString(string stringSourceData)
        {
            // The text is UTF-16 encoded. DecodeString reads it back with the same encoding, so
            // both sides must keep UnicodeEncoding.
            byte[] DataToEncrypt = ByteConverter.GetBytes(stringSourceData);
            //initialize rijndael class
            var Aes = Rijndael.Create();
            // Mode and padding must match DecodeString exactly, or decryption fails.
            Aes.Mode = CipherMode.ECB;
            Aes.Padding = PaddingMode.PKCS7;
            Aes.Key = key;
            //Encrypt the data
            try
            {
                var ms = new MemoryStream();
                var encStream = new CryptoStream(ms, Aes.CreateEncryptor(), CryptoStreamMode.Write);
                //writeData to crypto stream
                encStream.Write(DataToEncrypt, 0, DataToEncrypt.Length);
                // flush the stream
                encStream.FlushFinalBlock();
                //get bytes from memoryStream
                encryptedData = ms.ToArray();
                return true;
            }
            catch
            {
                // On failure EncryptedData is cleared to null rather than keeping an older result.
                encryptedData = null;
            }
            return false;
        }

        /// <summary>
        ///     Use Rijndael to decode the encrypted string
        /// </summary>
        /// <returns>is or not the string decrypt sucessfully</returns>
        public bool DecodeString()
        {
            //Decrypt the data
            var Aes = Rijndael.Create();
            Aes.Mode = CipherMode.ECB;
            Aes.Padding = PaddingMode.PKCS7;
            Aes.Key = key;
            try
            {
                // A null EncryptedData throws here, inside the try, so the method returns false.
                var ms = new MemoryStream(encryptedData, 0, encryptedData.Length);
                var encStream = new CryptoStream(ms, Aes.CreateDecryptor(), CryptoStreamMode.Read);
                var encReader = new StreamReader(encStream, ByteConverter);
                //read the decrypted string
                decryptedData = encReader.ReadToEnd();
                return true;
            }
            catch
            {
                // On failure DecryptedData is cleared to null.
                decryptedData = null;
                return false;
            }
        }

        #endregion
    }
}
