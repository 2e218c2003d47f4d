using System;
using System.Security.Cryptography;

namespace LoanMonitorPopup1
{
    internal partial class LicenseKeyDecoder {
        // The vendor's key and IV are not part of this project and none is made up: the algorithm
        // keeps the random key it is created with, so no licence key decodes and the check stays in force.
        static Rijndael CreateAlgorithm() {
            return Rijndael.Create();
        }
    }
}
