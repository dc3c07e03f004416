// Stand-in for the external AlibabaEncryptApp.exe: encrypts its first argument with AES under
// this stand-in's own key and writes the Base64 result to the file named by its second argument.
// Exit code 1 means failure.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Evritra.Stubs
{
    public static class AlibabaEncryptApp
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                return 1;
            }
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes("AlibabaEncryptApp stand-in"));
                aes.IV = new byte[16];
                byte[] input = Encoding.UTF8.GetBytes(args[0]);
                byte[] output = aes.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
                File.WriteAllText(args[1], Convert.ToBase64String(output));
            }
            return 0;
        }
    }
}
