#region

using System.Security.Cryptography;
using System.Text;

#endregion

namespace Evritra.Portal.Security
{
    /// <summary>
    ///     Class CryptoRSA is used to crypt/decrypt data by RSA
    /// </summary>
    public class CryptoRSA
    {
        #region Constant

        /// <summary>
        /// 58 characters give 116 UTF-16 bytes. That fits the 117-byte PKCS#1 v1.5 limit of a
        /// 1024-bit key, whose ciphertext block is 128 bytes.
        /// </summary>
        private const int MaxSourceLength = 58;
        private const int EncryptedLength = 128;

        #endregion

        #region Fields

        private string privateKey = "";
        private string publicKey = "";
        private byte[] encryptedData = new byte[0];
        private byte[] decryptedData = new byte[0];
        private readonly UnicodeEncoding ByteConverter = new UnicodeEncoding();

        #endregion

        #region Properties

        /// <summary>
        ///     This property is used to store the private key which for encrypting stringSourceData,it may shared by
        ///     some other classes to reduce the cost of the device
        /// </summary>
        public string PrivateKey
        {
            get { return privateKey; }
            set { privateKey = value; }
        }

        /// <summary>
        ///     This properpy is used to store the public key
        ///     that which for encrypting stringSourceData ,it may shared by
        ///     some other classes to reduce the cost of the device
        /// </summary>
        public string PublicKey
        {
            get { return publicKey; }
            set { publicKey = value; }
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
        public byte[] DecryptedData
        {
            get { return decryptedData; }
            set { decryptedData = value; }
        }

        #endregion

        #region Interface

        /// <summary>
        ///     include those temporarily storaged code,crypt the string data by RSA
        /// </summary>
        /// <param name="stringSourceData">soruce string</param>
        /// <returns>is or not it is successful to crypt the data</returns>
        public bool EncodeString(string stringSourceData)
        {
            try
            {
                // An empty key returns false. A null key throws inside the try and also returns
                // false.
                if (publicKey.Equals(""))
                    return false;
                var rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(publicKey);
                encryptedData = new byte[0];
                //encrypt data
                int c = stringSourceData.Length/MaxSourceLength;
                if (c*MaxSourceLength != stringSourceData.Length)
                    c++;
                for (int i = 0; i < c; i++)
                {
                    byte[] dataToEncrypt;
                    if (i == c - 1)
                        dataToEncrypt = ByteConverter.GetBytes(stringSourceData.Substring(
                                                                   i*MaxSourceLength,
                                                                   stringSourceData.Length - i*MaxSourceLength));
                    else
                        dataToEncrypt = ByteConverter.GetBytes(stringSourceData.Substring(i*MaxSourceLength,
                                                                                          MaxSourceLength));
                    // false selects PKCS#1 v1.5 padding. Each chunk's ciphertext is appended to
                    // the previous ones.
                    var encryptData = rsa.Encrypt(dataToEncrypt, false);
                    int len = encryptedData.Length;
                    byte[] bt = new byte[len];
                    encryptedData.CopyTo(bt, 0);
                    encryptedData = new byte[len + encryptData.Length];
                    bt.CopyTo(encryptedData, 0);
                    encryptData.CopyTo(encryptedData, len);
                }
                rsa.Clear();
                return true;
            }
            catch
            {
                // A failure part-way leaves EncryptedData holding the chunks already encrypted.
                return false;
            }
        }

        /// <summary>
        ///     include those temporarily storaged code,decode the string data by RSA
        /// </summary>
        /// <returns>is or not it is successful to decrypt the data</returns>
        public bool DecodeString()
        {
            try
            {
                if (privateKey.Equals(""))
                    return false;
                // Input shorter than one 128-byte block returns false.
                if (encryptedData.Length < EncryptedLength)
                    return false;
                var rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(privateKey);
                decryptedData = new byte[0];
                //decrypt data
                int c = encryptedData.Length/EncryptedLength;
                for (int i = 0; i < c; i++)
                {
                    var dataToDecrypt = new byte[EncryptedLength];
                    System.Array.Copy(encryptedData, i*EncryptedLength, dataToDecrypt, 0, EncryptedLength);
                    // Chunks were split on character boundaries, so the concatenated output is
                    // UTF-16 that the caller decodes with UnicodeEncoding.
                    var decryptData = rsa.Decrypt(dataToDecrypt, false);
                    int len = decryptedData.Length;
                    byte[] bt = new byte[len];
                    decryptedData.CopyTo(bt, 0);
                    decryptedData = new byte[len + decryptData.Length];
                    bt.CopyTo(decryptedData, 0);
                    decryptData.CopyTo(decryptedData, len);
                }
                rsa.Clear();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
