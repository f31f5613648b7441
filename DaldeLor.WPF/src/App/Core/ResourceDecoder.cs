/*
 * Turns an embedded resource stream into plain bytes. A leading flag byte says whether the rest is
 * DES-encrypted (bit value 1), deflate-compressed (bit value 2), or both. When both bits are set,
 * decryption runs first and its output is then decompressed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace App.Core
{
    internal sealed class ResourceDecoder
    {
        internal static byte[] DecodeResource(Stream stream)
        {
            byte flags = (byte)stream.ReadByte();
            // The payload is everything after the flag byte, so its size is the stream length
            // minus one.
            byte[] data = new byte[stream.Length - 1L];
            stream.Read(data, 0, data.Length);

            // The encrypted layout is an 8-byte IV, then an 8-byte key, then ciphertext starting
            // at offset 16.
            if ((flags & 1) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                Buffer.BlockCopy(data, 0, iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                Buffer.BlockCopy(data, 8, key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                // If all eight key bytes are zero, the executing assembly's public key token is
                // used as the key instead.
                if (keyIsEmpty)
                {
                    key = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                }
                des.Key = key;
                // Only bytes from offset 16 on are decrypted, so the IV and key never reach the
                // output. For example, a 40-byte payload passes 24 bytes of ciphertext.
                data = des.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
            }

            if ((flags & 2) != 0)
            {
                // If decompression throws, the exception is swallowed and the method returns the
                // bytes as they were before this step.
                try
                {
                    MemoryStream input = new MemoryStream(data);
                    DeflateStream deflate = new DeflateStream(input, CompressionMode.Decompress);
                    // Twice the compressed size is only the starting capacity, because the
                    // MemoryStream grows as needed.
                    MemoryStream output = new MemoryStream((int)input.Length * 2);
                    int bufferSize = 1000;
                    byte[] buffer = new byte[bufferSize];
                    int read;
                    // Copies in chunks of up to 1000 bytes until Read returns 0 at the end of the
                    // stream.
                    while ((read = deflate.Read(buffer, 0, bufferSize)) > 0)
                    {
                        output.Write(buffer, 0, read);
                    }
                    data = output.ToArray();
                }
                catch (Exception)
                {
                }
            }
            return data;
        }
    }
}
