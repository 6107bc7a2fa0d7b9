/*
 * Carries the settings for one print request and turns them into a single pipe-separated line and
 * back again. Serialize writes seven fields in a fixed order. Deserialize splits the line on the
 * same separator, expects exactly seven tokens, and reads them back in that same order.
 */
using System.Text;

namespace RenlaVia.External.Shared
{
    public class PrintInfo
    {
        /// <summary>
        /// A field value that contains this character splits into extra tokens, so Deserialize then
        /// throws because the count is no longer seven.
        /// </summary>
        private const char Separator = '|';

        public int TableID { get; set; }
        public string BillNr { get; set; }
        public string DesignCode { get; set; }
        public string CompanyCode { get; set; }
        public string ConnectionString { get; set; }
        public bool Repeat { get; set; }
        public bool Test { get; set; }


        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.TableID);
            sb.Append(Separator);
            sb.Append(this.BillNr);
            sb.Append(Separator);
            sb.Append(this.DesignCode);
            sb.Append(Separator);
            sb.Append(this.CompanyCode);
            sb.Append(Separator);
            sb.Append(this.ConnectionString);
            sb.Append(Separator);
            // Booleans are appended as True or False; Deserialize lowercases them before parsing.
            sb.Append(this.Repeat);
            sb.Append(Separator);
            sb.Append(this.Test);

            return sb.ToString();
        }

        public static PrintInfo Deserialize(string source)
        {
            string[] tokens = source.Split(Separator);
            if (tokens.Length != 7)
            {
                throw new System.ArgumentException("Invalid serialized format");
            }

            // A TableID, Repeat or Test token that is not well formed makes its Parse call throw.
            return new PrintInfo
            {
                TableID = int.Parse(tokens[0]),
                BillNr = tokens[1],
                DesignCode = tokens[2],
                CompanyCode = tokens[3],
                ConnectionString = tokens[4],
                Repeat = bool.Parse(tokens[5].ToLower()),
                Test = bool.Parse(tokens[6].ToLower())
            };
        }
    }
}
