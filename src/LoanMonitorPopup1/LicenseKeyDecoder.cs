/*
 * Decodes a hex license string into a client ID, a product ID and an expiry date.
 * DecodeFromHexString turns each pair of hex digits into a byte and decrypts the bytes with the
 * Rijndael object that CreateAlgorithm returns. DecodeLicenseKey then reads the plain bytes in
 * order: a key-ID byte, two little-endian ints and trailing product characters. Any exception on
 * that path comes back as a null client ID with every output reset, whether it is caused by
 * odd-length hex, bad padding, too few bytes or an impossible date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace LoanMonitorPopup1
{
    internal partial class LicenseKeyDecoder {
        /// <summary>
        /// Returns the client ID, or null when the key is rejected. If the key ID matches but the
        /// second int gives 20 or less, expirationDate is already filled in while clientID and
        /// prodID stay null. Callers therefore check the out values and not only the date. Plain
        /// layout: byte 0 is the key ID, bytes 1-4 the date, bytes 5-8 the client number, and byte
        /// 9 up to the next-to-last byte the product text.
        /// </summary>
        internal static string DecodeLicenseKey(string responseKey, byte expectedKeyID, byte expectedProductCode, out string clientID, out string prodID, out DateTime expirationDate){
            clientID = null;
            prodID = null;
            expirationDate = DateTime.MinValue;

            try {
                // decrypt
                byte[] licenseKey = DecodeFromHexString(responseKey);
                List<byte> versionInfo = new List<byte>(licenseKey);

                // validate
                byte keyID = GetByte(versionInfo, 0);
                if (keyID == expectedKeyID) {
                    // got a good license key
                    int num = GetInt(versionInfo, 1);
                    // The date int is read as decimal digits yyyymmdd. For example, 123456 gives
                    // year 12, month 34 and day 56; the DateTime constructor then throws and the
                    // outer catch resets everything. The % 10000 keeps the year at four digits for
                    // ints above 99999999.
                    int year = num / 10000;
                    year = year % 10000;
                    int mon = (num / 100) % 100;
                    int day = num % 100;
                    expirationDate = new DateTime(year, mon, day);

                    // A negative int leaves val at or below zero, so the val > 20 test rejects it
                    // the same way as a small one.
                    int num2 = GetInt(versionInfo, 5);
                    long val = num2 % 100000000;
                    if (val > 20) {
                        try {
                            // Rejects the key when val times this factor, divided by 977, lies
                            // within 1e-6 of a whole number. Adding 1e-6 before the cast lets a
                            // quotient just below an integer truncate to that integer.
                            double d = 0.02222222222 * val / 977;
                            long i = (long)(d + 0.000001);
                            double dd = Math.Abs(d - i);
                            if (dd < 0.000001) {
                                clientID = null;
                                expirationDate = DateTime.MinValue;
                                num2 = 0;
                                return null;
                            }
                        }
                        catch {
                            // ignore
                        }
                        try {
                            // The same whole-number test as above, with a different factor and
                            // divisor 829. A match empties the outputs and returns null.
                            double d = 0.00237529691 * val / 829;
                            long i = (long)(d + 0.000001);
                            double dd = Math.Abs(d - i);
                            if (dd < 0.000001) {
                                clientID = null;
                                expirationDate = DateTime.MinValue;
                                num2 = 0;
                                return null;
                            }
                        }
                        catch {
                            // ignore
                        }

                        if (num2 > 0) {
                            clientID = num2.ToString();
                            prodID = "";
                            // The upper bound excludes the final byte of the plain key. Each byte
                            // becomes one char by a direct cast, so only single-byte codes
                            // survive.
                            for (int i = 9; i < licenseKey.Length - 1; i++) {
                                byte b = GetByte(versionInfo, i);
                                char c = (char)b;
                                prodID += (c.ToString());
                            }
                        }
                    }
                }
            }
            catch {
                // Restores the same empty results as a rejected key, so callers see one failure
                // shape for every exception.
                clientID = null;
                prodID = null;
                expirationDate = DateTime.MinValue;
            }

            return clientID;
        }

        static byte GetByte(List<byte> li, int index) {
            return li[index];
        }
        static int GetInt(List<byte> li, int index) {
            byte b1 = li[index];
            byte b2 = li[index + 1];
            byte b3 = li[index + 2];
            byte b4 = li[index + 3];
            // Little-endian: bytes 01 02 00 00 give 0x0201 = 513. A fourth byte of 0x80 or more
            // makes the shift overflow into a negative int in the default unchecked context.
            return (int)((b4 << 24) + (b3 << 16) + (b2 << 8) + b1);
        }
        /// <summary>
        /// Dashes are stripped, so grouped input such as "1F-A0" is accepted. With an odd number of
        /// remaining characters, the read of the second digit throws past the end. The CryptoStream
        /// decrypts as bytes are written into the MemoryStream. FlushFinalBlock then handles the
        /// last block and its padding, and throws when the padding does not check out.
        /// </summary>
        static byte[] DecodeFromHexString(string hexString) {
            hexString = hexString.Replace("-", "");
            List<byte> data = new List<byte>();

            byte[] byteKey;
            byte val1, val2, val3;
            for (int i = 0; i < hexString.Length; i += 2) {
                val1 = HexValue(hexString[i]);
                val2 = HexValue(hexString[i + 1]);

                // The first digit is the high nibble: "1F" gives 1*16 + 15 = 31.
                val3 = (byte)((val1 << 4) + val2);
                data.Add(val3);
            }

            byteKey = data.ToArray();
            using (Rijndael des = CreateAlgorithm()) {
                using (MemoryStream m = new MemoryStream()) {
                    using (CryptoStream c = new CryptoStream(m, des.CreateDecryptor(), CryptoStreamMode.Write)) {
                        c.Write(byteKey, 0, byteKey.Length);
                        c.FlushFinalBlock();
                    }
                    return m.ToArray();
                }
            }
        }
        /// <summary>
        /// Accepts both letter cases. Any other character counts as 0 rather than failing, so "G1"
        /// decodes to 0x01.
        /// </summary>
        static byte HexValue(char c) {
            if (c >= '0' && c <= '9')
                return (byte)(c - '0');
            else if (c >= 'A' && c <= 'F')
                return (byte)(10 + c - 'A');
            else if (c >= 'a' && c <= 'f')
                return (byte)(10 + c - 'a');
            else
                return 0;
        }
    }
}
