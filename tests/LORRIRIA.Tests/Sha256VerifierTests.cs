/*
 * Checks that Sha256Verifier accepts a digest built by the local ExpectedDigest helper from the
 * standard SHA-256 hash and rejects the same digest with one bit flipped.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace LORRIRIA.Tests
{
    public class Sha256VerifierTests
    {
        // The verifier's digest is SHA-256 with each word offset by its index, read as
        // little-endian words.
        private static byte[] ExpectedDigest(byte[] data)
        {
            byte[] digest;
            using (var sha = SHA256.Create())
                digest = sha.ComputeHash(data);
            var expected = new byte[digest.Length];
            // Each of the 8 four-byte groups of the standard digest is read as a big-endian word,
            // increased by its index, and written back with BitConverter in the machine's byte
            // order.
            for (int i = 0; i < 8; i++)
            {
                uint word = (uint)(digest[4 * i] << 24 | digest[4 * i + 1] << 16 | digest[4 * i + 2] << 8 | digest[4 * i + 3]);
                BitConverter.GetBytes(word + (uint)i).CopyTo(expected, 4 * i);
            }
            return expected;
        }

        [Fact]
        public void VerifyHash_AcceptsTheRightDigestAndRefusesAWrongOne()
        {
            // The text is longer than 64 bytes, so the hash covers more than one block.
            var data = Encoding.ASCII.GetBytes("a dataset of more than one block of sixty-four bytes, to be hashed and checked");
            var digest = ExpectedDigest(data);
            var verifier = new Sha256Verifier();

            Assert.True(verifier.VerifyHash(data, digest));

            // Flipping the low bit of byte 5 changes the second word, which must make verification
            // fail.
            digest[5] ^= 1;
            Assert.False(verifier.VerifyHash(data, digest));
        }
    }
}
