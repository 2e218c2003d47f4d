/*
 * Reads a resource stream whose header says whether the payload is DES-encrypted,
 * deflate-compressed, both or neither, and returns the decoded bytes. DecodeStream skips three
 * header bytes and inverts the fourth to get flag bits. Bit 2 selects decryption with an IV and
 * key read from the stream, bit 8 selects inflating, and with neither set the rest of the stream
 * is returned as is. Both steps write into two static buffers that are reused between calls.
 * ReadEncryptedStream holds a shared lock while decoding, and each result is copied out with
 * ToArray.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;
using System.Text;
using System.IO.Compression;

namespace ExcelExport
{
   internal class EmbeddedResourceReader
   {
      /// <summary>
      /// Serializes use of the two shared buffers below.
      /// </summary>
      private static readonly object syncRoot = new object();
      // start out small, these streams will grow as needed
      private static readonly System.IO.MemoryStream decryptBuffer = new System.IO.MemoryStream(0);
      private static readonly System.IO.MemoryStream inflateBuffer = new System.IO.MemoryStream(0);

      /// <summary>
      /// Returns the eight bytes of the given assembly's public key token, or null when the name
      /// has no token, the token is null, or parsing fails. The 16 hex digits after the
      /// 15-character "PublicKeyToken=" prefix are parsed as a long. BitConverter gives its bytes
      /// low byte first on a little-endian machine, so reversing them puts them in the order the
      /// hex digits are written.
      /// </summary>
      private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
      {
         try
         {
            string fullName = assembly.FullName;
            int index = fullName.IndexOf("PublicKeyToken=");
            if (index < 0)
            {
               index = fullName.IndexOf("publickeytoken=");
            }

            if (index < 0)
               return null;

            index += 15;
            // Catches the value "null" that the full name carries for an assembly without a strong
            // name.
            if (fullName[index] == 'n' || fullName[index] == 'N')
               return null;

            string token = fullName.Substring(index, 16);
            long tokenValue = long.Parse(token, System.Globalization.NumberStyles.HexNumber);
            byte[] tokenBytes = System.BitConverter.GetBytes(tokenValue);
            System.Array.Reverse(tokenBytes);
            return tokenBytes;
         }
         catch
         {
            return null;
         }
      }

      internal static byte[] ReadEncryptedStream(System.IO.Stream stream)
      {
         lock (syncRoot)
         {
            return EmbeddedResourceReader.DecodeStream(97L, (Object)stream);
         }
      }
      /// <summary>
      /// On any exception from ReadEncryptedStream, DecodeStream is called again on the same stream
      /// from wherever its position was left.
      /// </summary>
      internal static byte[] ReadWithFallback(long tag, System.IO.Stream stream)
      {
         try
         {
            return EmbeddedResourceReader.ReadEncryptedStream(stream);
         }
         catch
         {
            return EmbeddedResourceReader.DecodeStream(97L, (object)stream);
         }
      }
      /// <summary>
      /// Expects source to be a Stream positioned at the start of the header.
      /// </summary>
      internal static byte[] DecodeStream(long tag, object source)
      {
         System.IO.Stream input = source as System.IO.Stream;
         System.IO.Stream data = input;
         System.IO.MemoryStream result = null;
         int i;
         for (i = 1; i < 4; i++)  input.ReadByte();
         // Example: a fourth byte of 0xF5 inverts to low bits 0x0A, so bits 2 and 8 are both set
         // and the data is decrypted and then inflated. At end of stream ReadByte gives -1, which
         // inverts to 0, so nothing is decoded.
         ushort flags = (ushort)input.ReadByte();
         flags = (ushort)~flags;
         if ((flags & 2) != 0)
         {

            System.Security.Cryptography.DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] iv = new Byte[8];
            input.Read(iv, 0, 8);
            des.IV = iv;
            byte[] key = new Byte[8];
            input.Read(key, 0, 8);

            // A key of all zero bytes is replaced with the assembly's public key token.
            bool keyIsEmpty = true;
            foreach (byte b in key)
               if (b != 0)
               {
                  keyIsEmpty = false;
                  break;
               }
            if (keyIsEmpty)
               key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
            des.Key = key;

            decryptBuffer.SetLength(0L);
            decryptBuffer.Position = 0L;

            var decryptor = des.CreateDecryptor();

            // Whole blocks are decrypted while more than one block remains, leaving the last one
            // to TransformFinalBlock, which strips the padding. Example: data after the 20 header
            // bytes with a length of 44 sends blocks at 20 and 28 through the loop, and the 8
            // bytes at 36 form the final block. written can be smaller than a block because the
            // decryptor may hold one back until the final call.
            int blockSize = decryptor.InputBlockSize;
            byte[] outputBlock = new Byte[decryptor.OutputBlockSize];
            byte[] inputBlock = new Byte[decryptor.InputBlockSize];
            int position = (int)input.Position;
            while (position + blockSize < input.Length)
            {
               input.Read(inputBlock, 0, blockSize);
               int written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
               decryptBuffer.Write(outputBlock, 0, written);
               position += blockSize;
            }
            input.Read(inputBlock, 0, (int)(input.Length - position));
            byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
            decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

            // Inflating, if flagged, then reads the decrypted bytes instead of the raw stream.
            data = decryptBuffer;
            data.Position = 0L;
            result = decryptBuffer;
         }
         if ((flags & 8) != 0)
         {
            inflateBuffer.SetLength(0L);
            inflateBuffer.Position = 0L;

            System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(data, System.IO.Compression.CompressionMode.Decompress);
            int chunkSize = 1000;
            byte[] chunk = new Byte[chunkSize];
            int bytesRead;
            // Reading stops at the first read that returns fewer than 1000 bytes.
            do
            {
               bytesRead = inflater.Read(chunk, 0, chunkSize);
               if (bytesRead > 0)
                  inflateBuffer.Write(chunk, 0, bytesRead);
            } while (bytesRead >= chunkSize);

            result = inflateBuffer;
         }
         // ToArray copies the shared buffer, so later calls do not alter an array already
         // returned.
         if (result != null)
            return result.ToArray();
         byte[] remaining = new Byte[input.Length - input.Position];
         input.Read(remaining, 0, remaining.Length);
         return remaining;
      }
   }
}
