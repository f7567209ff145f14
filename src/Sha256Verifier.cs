/*
 * Checks data against an expected digest by running SHA-256 style padding and compression over the
 * bytes, then comparing the eight final words with words read from the expected bytes. The hash
 * state is an instance field that VerifyHash updates per block and resets through Initialize at
 * the end. Each call therefore starts from the same state, and calls on one instance must not
 * overlap.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Computes a SHA-256 based digest of data and compares it with an expected digest.
/// </summary>
internal sealed class Sha256Verifier
{
  private uint[] _hashState;

  private readonly uint[] _roundConstants = new uint[]
  {
    1116352408u, 1899447441u, 3049323471u, 3921009573u, 961987163u, 1508970993u, 2453635748u, 2870763221u,
    3624381080u, 310598401u, 607225278u, 1426881987u, 1925078388u, 2162078206u, 2614888103u, 3248222580u,
    3835390401u, 4022224774u, 264347078u, 604807628u, 770255983u, 1249150122u, 1555081692u, 1996064986u,
    2554220882u, 2821834349u, 2952996808u, 3210313671u, 3336571891u, 3584528711u, 113926993u, 338241895u,
    666307205u, 773529912u, 1294757372u, 1396182291u, 1695183700u, 1986661051u, 2177026350u, 2456956037u,
    2730485921u, 2820302411u, 3259730800u, 3345764771u, 3516065817u, 3600352804u, 4094571909u, 275423344u,
    430227734u, 506948616u, 659060556u, 883997877u, 958139571u, 1322822218u, 1537002063u, 1747873779u,
    1955562222u, 2024104815u, 2227730452u, 2361852424u, 2428436474u, 2756734187u, 3204031479u, 3329325298u
  };

  public Sha256Verifier()
  {
    Initialize();
  }

  public void Initialize()
  {
    _hashState = new uint[8];
    _hashState[0] = 1779033703u;
    _hashState[1] = 3144134277u;
    _hashState[2] = 1013904242u;
    _hashState[3] = 2773480762u;
    _hashState[4] = 1359893119u;
    _hashState[5] = 2600822924u;
    _hashState[6] = 528734635u;
    _hashState[7] = 1541459225u;
  }

  public bool VerifyHash(byte[] data, byte[] expectedHash)
  {
    uint[] padded = CreatePaddedArray(data);
    uint[] schedule = new uint[64];
    // Bytes beyond a multiple of four are ignored. Only an expected hash of 32 to 35 bytes yields
    // the eight words that SequenceEqual can match.
    int expectedCount = expectedHash.Length / 4;
    uint[] expected = new uint[expectedCount];

    // ReadUInt32 reads little-endian, so each expected word must be stored low byte first.
    using (BinaryReader reader = new BinaryReader(new MemoryStream(expectedHash), Encoding.ASCII))
    {
      for (int i = 0; i < expectedCount; i++)
      {
        expected[i] = reader.ReadUInt32();
      }
    }

    // The padded array holds a multiple of 16 words, so each pass folds one 64-byte block into the
    // state.
    for (int block = 0; block < padded.Length; block += 16)
    {
      uint ha = _hashState[0];
      uint hb = _hashState[1];
      uint hc = _hashState[2];
      uint hd = _hashState[3];
      uint he = _hashState[4];
      uint hf = _hashState[5];
      uint hg = _hashState[6];
      uint hh = _hashState[7];

      int t = 0;
      for (; t < 16; t++)
      {
        schedule[t] = padded[block + t];
      }
      // Words 16 to 63 are each built from the earlier words at distances 2, 7, 15 and 16.
      for (; t < 64; t++)
      {
        schedule[t] = LSigma1(schedule[t - 2]) + schedule[t - 7] + LSigma0(schedule[t - 15]) + schedule[t - 16];
      }

      for (t = 0; t < 64; t++)
      {
        uint temp1 = hh + USigma1(he) + Ch(he, hf, hg) + _roundConstants[t] + schedule[t];
        uint temp2 = USigma0(ha) + Maj(ha, hb, hc);
        hh = hg;
        hg = hf;
        hf = he;
        he = hd + temp1;
        hd = hc;
        hc = hb;
        hb = ha;
        ha = temp1 + temp2;
      }

      _hashState[0] += ha;
      _hashState[1] += hb;
      _hashState[2] += hc;
      _hashState[3] += hd;
      _hashState[4] += he;
      _hashState[5] += hf;
      _hashState[6] += hg;
      _hashState[7] += hh;
    }

    uint[] result = new uint[8];
    for (uint i = 0u; i < 8u; i++)
    {
      // Word i is the state word plus i: word 0 is unchanged and word 7 gets 7 added, wrapping on
      // overflow.
      result[i] = _hashState[i] + i;
    }
    // Resetting here keeps this call's state from carrying into the next call.
    Initialize();
    return result.SequenceEqual(expected);
  }

  private uint[] CreatePaddedArray(byte[] data)
  {
    int index, shift;
    int length = data.Length;
    // Room for the data, the marker byte and an 8-byte length, rounded up to 16-word blocks: 3 or
    // 55 bytes give 16 words, while 56 bytes give ((56 + 8) / 64 + 1) * 16 = 32.
    int wordCount = ((length + 8) / 64 + 1) * 16;
    uint[] words = new uint[wordCount];
    // Bytes fill each word from its high end, so byte 0 lands in bits 24 to 31 of word 0.
    for (int i = 0; i < length; i++)
    {
      index = i / 4;
      shift = 3 - i % 4;
      words[index] |= (uint)data[i] << shift * 8;
    }
    index = length / 4;
    shift = 3 - length % 4;
    // The 0x80 marker goes right after the last byte; for 3 bytes it lands in word 0 at shift 0.
    words[index] |= 128u << shift * 8;
    // The last two words hold the bit count (length times 8), split into a high and a low 32-bit
    // word.
    words[wordCount - 2] = (uint)(length >> 29);
    words[wordCount - 1] = (uint)(length << 3);
    return words;
  }

  private uint LSigma0(uint x)
  {
    return RotateRight(x, 7) ^ RotateRight(x, 18) ^ x >> 3;
  }

  private uint LSigma1(uint x)
  {
    return RotateRight(x, 17) ^ RotateRight(x, 19) ^ x >> 10;
  }

  private uint USigma0(uint x)
  {
    return RotateRight(x, 2) ^ RotateRight(x, 13) ^ RotateRight(x, 22);
  }

  private uint USigma1(uint x)
  {
    return RotateRight(x, 6) ^ RotateRight(x, 11) ^ RotateRight(x, 25);
  }

  private uint Ch(uint x, uint y, uint z)
  {
    return x & y ^ ~x & z;
  }

  private uint Maj(uint x, uint y, uint z)
  {
    return x & y ^ x & z ^ y & z;
  }

  private uint RotateRight(uint value, int count)
  {
    count &= 31;
    return value >> count | value << 32 - count;
  }
}
