namespace MineTra
{
    using System;
    using DevExpress.Data;
    using System.Data;

    public class YKDataSet : DataSet, IDisplayNameProvider
    {
        public string GetFieldDisplayName(string[] fieldAccessors)
        {
            if (fieldAccessors[0].EndsWith("ID")) // ID'leri gizliyoruz
                return null;
            
            if (fieldAccessors[0].StartsWith("FaturaStokBilgileri") || fieldAccessors[0].StartsWith("StokBirimleri") || fieldAccessors[0].StartsWith("StokFiyatlariAlis") || fieldAccessors[0].StartsWith("StokFiyatlariSatis") || fieldAccessors[0].StartsWith("StokTedarikci") || fieldAccessors[0].StartsWith("StokBelge") || fieldAccessors[0].StartsWith("CariFirmaCalisanlari") || fieldAccessors[0].StartsWith("CariBankaHesaplari") || fieldAccessors[0].StartsWith("KasaHareketleri") || fieldAccessors[0].StartsWith("MasrafFisiStokBilgileri"))
                return null;

            return ChangeNames(fieldAccessors[fieldAccessors.Length - 1]);
        }

        public string ChangeNames(string name)
        {
            string newName = string.Empty;
            bool previousLower = false;
            foreach (char c in name)
            {
                if (char.IsUpper(c) && previousLower)
                    newName += string.Format(" {0}", c);
                else
                    newName += c;
                previousLower = char.IsLower(c);
            }
            return newName;
        }   
     
        public string GetDataSourceDisplayName()
        {
            return "Contoso Bilişim";
        }
    }
}
