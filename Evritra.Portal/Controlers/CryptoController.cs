/*
 * Holds the per-machine AES key and offers RSA and AES string encryption through a lazily created
 * singleton. Construction decides whether the saved key can be reused or a new one must be
 * generated, uploaded under RSA encryption and only then stored, and sets CanUseEncrypt from that
 * outcome. Both paths leave _aesKey set, which AesEncoding relies on.
 */
using Evritra.Portal.Log;
using Evritra.Portal.Security;
using Evritra.Portal.Settings;
using System;
using System.Security.Cryptography;

namespace Evritra.Portal.Controlers
{
    public class CryptoController
    {
        private const string RsaPublicKey =
@"<RSAKeyValue><Modulus>n2TqPODiiglHc8FSW/Sq/kVGomFat3uPsVhFdD17pqAFya+6Gj8s1FP8TtPHNTdy/LZqdzYPDmDBI85hKcDi8tUp8QaCpk41EjUE6K1+YBbJ9Si1Nxjn+Oyj1YQ6q8/dndm0BPUKeMPZCCZpwJOm4vNsZ+do1Q+Yw/ek/WFm6rE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        private static CryptoController _controller = null;
        private static object _objLock = new object();
        /// <summary>
        /// Double-checked locking: the unlocked test avoids taking the lock after the first
        /// creation, and the test inside the lock stops two threads from both constructing, each of
        /// which would run the key check and possibly an upload.
        /// </summary>
        public static CryptoController GetInstance()
        {
            if (_controller == null)
            {
                lock (_objLock)
                {
                    if (_controller == null)
                    {
                        _controller = new CryptoController();
                    }
                }
            }
            return _controller;
        }

        private string _aesVector;
        private string _aesKey;

        /// <summary>
        /// CanUseEncrypt is false when the key upload failed, so uploads go out unencrypted.
        /// </summary>
        private CryptoController()
        {
            if (NeedUpdateNewKey())
            {
                CanUseEncrypt = UpdateNewKey();
            }
            else
            {
                CanUseEncrypt = true;
            }
        }

        /// <summary>
        /// Returns true when no key or date is saved, or when a positive AesKeyExpireDays has
        /// passed since creation; a key created on the 1st with 30 days is replaced from the 31st
        /// on. A zero or negative value means it never expires. Only the false path loads the saved
        /// key into _aesKey.
        /// </summary>
        private bool NeedUpdateNewKey()
        {
            string saveAesKey = AppSetting.AesKey;
            DateTime? saveAesKeyCreateDate = AppSetting.AesKeyCreateDate;
            if (string.IsNullOrEmpty(saveAesKey) || !saveAesKeyCreateDate.HasValue)
            {
                return true;
            }
            if (AppSetting.AesKeyExpireDays > 0)
            {
                if (saveAesKeyCreateDate.Value.AddDays(AppSetting.AesKeyExpireDays) <= DateTime.Now)
                {
                    return true;
                }
            }

            _aesKey = saveAesKey;
            return false;
        }

        /// <summary>
        /// The new key is saved locally only after the upload succeeded, so a failed upload is
        /// tried again at the next start. The upload carries "machineId key", RSA-encrypted with
        /// the public key.
        /// </summary>
        private bool UpdateNewKey()
        {
            Logger.GetInstance().WriteLog(LogType.Info, "AES密钥过期或者不存在，开始更新AES密钥");
            Rijndael rijndael = Rijndael.Create();
            // The key is kept as Base64 text, the same form that is saved in settings and decoded
            // again by AesEncoding.
            _aesKey = Convert.ToBase64String(rijndael.Key);
            _aesVector = Convert.ToBase64String(rijndael.IV);

            string newKeyTobeEncoding = string.Format("{0} {1}", AppHelper.MachineId, _aesKey);
            string encodedData = this.RsaEncoding(newKeyTobeEncoding);
            var result = ServiceVisitor.NewKeyUpload(encodedData);
            Logger.GetInstance().WriteLog(LogType.Info, "更新AES密钥返回:{0}", result);
            if (result)
            {
                AppSetting.AesKey = _aesKey;
                AppSetting.AesKeyCreateDate = DateTime.Now;
            }
            return result;
        }

        public bool CanUseEncrypt { get; set; }

        /// <summary>
        /// Returns the ciphertext as Base64, or an empty string when CryptoRSA reports failure, so
        /// an empty result signals failure.
        /// </summary>
        public string RsaEncoding(string input)
        {
            CryptoRSA rsa = new CryptoRSA();
            rsa.PublicKey = RsaPublicKey;
            if (rsa.EncodeString(input))
            {
                return Convert.ToBase64String(rsa.EncryptedData);
            }
            return string.Empty;
        }

        /// <summary>
        /// Decodes the Base64 key in _aesKey and, like RsaEncoding, returns Base64 output or an
        /// empty string on failure.
        /// </summary>
        public string AesEncoding(string input)
        {
            CryptoAES aes = new CryptoAES();
            aes.Key = Convert.FromBase64String(_aesKey);
            if (aes.EncodeString(input))
            {
                return Convert.ToBase64String(aes.EncryptedData);
            }
            return string.Empty;
        }
    }
}
