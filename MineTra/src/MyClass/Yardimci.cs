using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MineTra.MyClass
{
    public static class Yardimci
    {
        /// <summary>
        /// Binary remoting format, so a table without a name and with object columns (YKKolon) can be stored.
        /// </summary>
        public static byte[] DTSerialize(DataTable dt)
        {
            dt.RemotingFormat = SerializationFormat.Binary;
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, dt);
                return ms.ToArray();
            }
        }

        public static DataTable DTDeserialize(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return (DataTable)new BinaryFormatter().Deserialize(ms);
            }
        }
    }
}
