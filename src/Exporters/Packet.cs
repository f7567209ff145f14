namespace LORRIRIA.Exporters
{
    /// <summary>
    /// One pack of the data stream in a PocketPC XML file: its number, its bytes as decimal text
    /// ("1,200,") and their sum modulo 256.
    /// </summary>
    public class Packet
    {
        public int PackNumber;
        public string PackData = string.Empty;
        public int PackDataCheck;
    }
}
