/*
 * Reads restaurant product data from the database held in _db through Dapper, mapping dynamic rows
 * into ProductVariant, ProductGroup, ProductSubGroup and Product objects. Groups and sub-groups
 * come from GrupKodlari rows told apart by Tur, and sub-groups point to a parent through GrupIsim
 * matching the parent's GrupKod. The product listing methods share one query shape:
 * RestaurantUrunListesi rows joined to Stoklar, with the first 'S' price for the row's unit. After
 * mapping, GetByGroupAsync, FindAsync and GetAllAsync ask MobilePermissionService, built on
 * _sysDb, for the user's permissions, and only when AllowViewQuantity is set do they fill stock
 * quantities through GetQuantityAsync. FindBarcodeAsync instead computes a balance inline in its
 * own query.
 */
using Dapper;
using RenlaVia.Data.Models;
using System.Data;

namespace RenlaVia.Data.Services
{
    public class ProductService
    {
        /// <summary>
        /// Used by every query in this class.
        /// </summary>
        IDbConnection _db;
        /// <summary>
        /// Only passed to MobilePermissionService for permission lookups; no product query reads
        /// it.
        /// </summary>
        IDbConnection _sysDb;

        public ProductService(IDbConnection db, IDbConnection sysDb)
        {
            _db = db;
            _sysDb = sysDb;
        }

        public async Task<IEnumerable<ProductVariant>> GetVariantsAsync(int productID)
        {
            try
            {
                // The stored procedure gets the id as HizliSatisUrunID, and each returned row is
                // expected to carry an OlcuBirimi column.
                return (await _db.QueryAsync("p_HizliSatisUrunListesiBirimGetir", new { HizliSatisUrunID = productID }, commandType: CommandType.StoredProcedure))
                    .Select(r =>
                    {
                        // OlcuBirimi is read as "name / price". E.g. "Large / 12.50" gives Name
                        // "Large" and Price 12.50. A null OlcuBirimi gives a null name and price
                        // 0, and one without '/' is a name with price 0.
                        var measures = ((string)r.OlcuBirimi)?.Split('/').Select(i => i.Trim()).ToArray();
                        var name = measures?[0];
                        var priceText = measures?.Length > 1 ? measures[1] : "0";
                        var price = decimal.Parse(priceText, System.Globalization.CultureInfo.InvariantCulture);
                        return new ProductVariant
                        {
                            Name = name,
                            Price = price,
                            PriceFormated = price.ToString("#,##0.00")
                        };
                    });
            }
            catch (Exception)
            {
                // A failed stored procedure call yields an empty sequence rather than an
                // exception.
                return Array.Empty<ProductVariant>();
            }
        }
        public async Task<IEnumerable<ProductGroup>> GetGroupsAsync()
        {
            // AltGrup counts the sub-category rows whose GrupIsim equals this group's GrupKod, so
            // a group with 3 such rows maps to HasSubGroups true and one with 0 to false.
            return (await _db.QueryAsync(@"
            SELECT 
                G.GrupKodID, 
                G.GrupKod,
                (SELECT COUNT(*) 
                    FROM GrupKodlari G1 (NOLOCK) 
                    WHERE G1.GrupIsim = G.GrupKod AND 
                        G1.Tur = 'RestaurantUrunKategoriAlt') AltGrup
            FROM GrupKodlari G (NOLOCK)
            WHERE G.Tur = 'RestaurantUrunKategori'
            ORDER BY G.GrupIsim")).Select(r => new ProductGroup()
            {
                ID = r.GrupKodID,
                Name = r.GrupKod,
                HasSubGroups = r.AltGrup > 0
            });
        }
        public async Task<IEnumerable<ProductSubGroup>> GetSubGroupsAsync(string parentName)
        {
            // A null, empty or whitespace parent name returns an empty sequence without touching
            // the database.
            if (string.IsNullOrWhiteSpace(parentName))
            {
                return [];
            }
            // ParentName is compared with GrupIsim, so callers pass a group's GrupKod, the value
            // GetGroupsAsync exposes as Name.
            return (await _db.QueryAsync(@"
            SELECT G.GrupKodID, G.GrupKod 
            FROM GrupKodlari G (NOLOCK)
            WHERE G.Tur = 'RestaurantUrunKategoriAlt' 
                AND G.GrupIsim = @ParentName
            ORDER BY G.GrupIsim", new { ParentName = parentName })).Select(r => new ProductSubGroup()
            {
                ID = r.GrupKodID,
                Name = r.GrupKod
            });
        }
        public async Task<IEnumerable<ProductSubGroup>> GetAllSubGroupsAsync()
        {
            // Unlike GetSubGroupsAsync this returns every sub-category in one query and keeps
            // GrupIsim as ParentName, so callers can group them without one call per parent.
            return (await _db.QueryAsync(@"
            SELECT G.GrupKodID, G.GrupKod, G.GrupIsim 
            FROM GrupKodlari G (NOLOCK)
            WHERE G.Tur = 'RestaurantUrunKategoriAlt' 
            ORDER BY G.GrupIsim")).Select(r => new ProductSubGroup()
            {
                ID = r.GrupKodID,
                Name = r.GrupKod,
                ParentName = r.GrupIsim
            });
        }
        public async Task<IEnumerable<Product>> GetByGroupAsync(int categoryID, string userName, string companyCode)
        {
            // The CTE sums, per open and undeleted ticket line, the ordered Miktar minus what
            // RestaurantOdemeKaydet has already recorded for it. StokMiktar is the absolute stock
            // balance minus that open amount, e.g. Bakiye -10 with 3 unpaid gives 7. That column
            // is not mapped; Quantity is filled separately below. Rows are restricted to the given
            // KategoriID and ordered by Sira.
            var result = (await _db.QueryAsync(@"
            WITH TabloRestaurantStokBakiye AS (
                SELECT
		            AdisyonNo, StokID, 
		            RK.Miktar - ISNULL((SELECT SUM(Miktar) FROM RestaurantOdemeKaydet(NOLOCK) 
							            WHERE RestaurantOdemeKaydet.KalemID = RK.ID),0) KalanMiktar
							            FROM RestaurantAdisyonKalem(NOLOCK) RK 
	            WHERE RK.Silindi = 0 AND RK.AdisyonNo IN 
		            (SELECT RU.AdisyonNo 
		             FROM RestaurantAdisyonUst(Nolock) RU 
		             WHERE RU.Silindi = 0 and RU.Acik = 1))
            SELECT 
                U.ID,
                SV.StokKod,
                SV.StokIsim, 
                U.UrunID,
                U.Birim OlcuBirimi,
                Yazici,
                S.TeraziUrunu,
                S.AnaStokID,
                ISNULL(S.Menu, 0) AS Menu,
	            CASE WHEN SV.Bakiye < 0 THEN -1 * SV.Bakiye ELSE SV.Bakiye END -
		            ISNULL((SELECT SUM(KalanMiktar) 
				            FROM TabloRestaurantStokBakiye 
				            WHERE StokID = SV.StokID), 0) AS StokMiktar,
                Fiyat.Tutar
            FROM RestaurantUrunListesi U (NOLOCK)
            LEFT JOIN Stoklar S ON S.StokID = U.UrunID
            LEFT JOIN vw_Stoklar SV ON U.UrunID = SV.StokID
            OUTER APPLY 
            (
                SELECT
                    TOP 1
                    Tutar
                FROM StokFiyatlar F (NOLOCK)
                WHERE F.StokID = U.UrunID 
                    AND BirimKodu = U.Birim
                    AND Tip = 'S'
                ORDER BY Sira
            ) Fiyat 
            WHERE U.KategoriID = @CategoryID
            ORDER BY Sira", new { CategoryID = categoryID })).Select(r =>
            new Product
            {
                ID = r.ID,
                ProductID = r.UrunID,
                ProductParentID = r.AnaStokID,
                ProductCode = r.StokKod,
                ProductName = r.StokIsim,
                Uom = r.OlcuBirimi,
                Price = (decimal?)r.Tutar ?? 0,
                PriceFormated = (r.Tutar == null) ? "" : r.Tutar.ToString("#,##0.00"),
                IsMenu = r.Menu
            }).ToList();

            // Permissions are looked up by userName only, after the products are already loaded.
            var permissionService = new MobilePermissionService(_sysDb);
            var perm = await permissionService.GetPermissionsAsync(userName);
            if (perm.AllowViewQuantity)
            {
                // ToList above makes result a materialised list, so the Quantity and QuantityText
                // set here stay on the returned objects. The loop runs one GetQuantityAsync query
                // per product, one after another.
                foreach (var item in result)
                {
                    item.Quantity = await GetQuantityAsync(item.ProductCode);
                    // Formatted with two fixed decimals, so 7 becomes "7.00", while FindAsync and
                    // GetAllAsync use "#,##0.##" and show "7". Separators follow the current
                    // culture.
                    item.QuantityText = item.Quantity?.ToString("#,##0.00");
                }
            }
            return result;
        }

        public async Task<IEnumerable<Product>> FindAsync(string search, string userName, string companyCode)
        {
            // A blank search returns an empty sequence without querying.
            if (string.IsNullOrWhiteSpace(search))
            {
                return [];
            }
            // Matches product names containing the search text under Turkish_CI_AI, so case and
            // accents are ignored, and returns at most 25 rows. The search text goes in as a
            // parameter. List rows with no Stoklar match have a null StokIsim and so never pass
            // the LIKE.
            var result = (await _db.QueryAsync(@"
            SELECT 
                TOP (25)
                U.ID,
                S.StokKod,
                S.StokIsim, 
                U.UrunID,
                U.Birim OlcuBirimi,
                Yazici,
                S.TeraziUrunu,
                S.AnaStokID,
                Isnull(S.Menu,0) as Menu,
                Fiyat.Tutar
            FROM RestaurantUrunListesi U (NOLOCK)
            LEFT JOIN Stoklar S (NOLOCK) ON U.UrunID = S.StokID
            OUTER APPLY 
            (
                SELECT
		            TOP (1)
		            Tutar
		        FROM StokFiyatlar F (NOLOCK)
		        WHERE F.StokID = U.UrunID 
		            AND BirimKodu = U.Birim
		            AND Tip = 'S'
		        ORDER BY Sira
            ) Fiyat
            WHERE S.StokIsim COLLATE Turkish_CI_AI LIKE '%' + @Search + '%'
            ORDER BY Sira", new { Search = search })).Select(r =>
            new Product
            {
                ID = r.ID,
                ProductID = r.UrunID,
                ProductParentID = r.AnaStokID,
                ProductCode = r.StokKod,
                ProductName = r.StokIsim,
                Uom = r.OlcuBirimi,
                Price = r.Tutar ?? 0,
                PriceFormated = (r.Tutar == null) ? "" : r.Tutar.ToString("#,##0.00"),
                IsMenu = r.Menu ?? false,
            }).ToList();

            var permissionService = new MobilePermissionService(_sysDb);
            var perm = await permissionService.GetPermissionsAsync(userName);
            if (perm.AllowViewQuantity)
            {
                foreach (var item in result)
                {
                    item.Quantity = await GetQuantityAsync(item.ProductCode);
                    item.QuantityText = item.Quantity?.ToString("#,##0.##");
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up one active product by barcode, returning null for a blank barcode or no match.
        /// </summary>
        public async Task<Product> FindBarcodeAsync(string barcode)
        {
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }
            // The barcode may sit on the product itself or on a StokBirim unit row. The COALESCE
            // calls take the unit row's id, barcode and unit code when that row matched, else the
            // product's own. The price is the matched unit's 'S' price, then the base unit's, then
            // 0. TOP 1 keeps the result to one row.
            var r = await _db.QuerySingleOrDefaultAsync
                    (@"
              SELECT TOP 1
                        COALESCE(SB.StokID, S.StokID) AS StokID,
                        COALESCE(SB.Barkod, S.Barkod) AS Barkod,
                        S.StokKod,
                        S.StokIsim,
                        COALESCE(SB.BirimKodu, S.OlcuBirimi) AS OlcuBirimi,
                        Isnull(COALESCE(F.Fiyat, SF.Fiyat), 0) AS Fiyat,
			            dbo.StokBakiye(S.StokID) AS Bakiye
                    FROM Stoklar AS S
                    LEFT JOIN StokBirim AS SB ON S.StokID = SB.StokID AND SB.Barkod = @Barcode
                    LEFT JOIN StokFiyatlar F ON SB.StokID = F.StokID AND F.Tip = 'S' AND F.BirimKodu = SB.BirimKodu
                    LEFT JOIN StokFiyatlar SF ON S.StokID = SF.StokID AND SF.Tip = 'S' AND SF.BirimKodu = S.OlcuBirimi
                    WHERE S.Silindi = 0 AND S.Durumu = 1 AND S.Hizmet = 0 AND
                    (S.Barkod = @Barcode OR SB.Barkod = @Barcode)", new { Barcode = barcode });

            if (r == null)
            {
                return null;
            }

            var price = r.Fiyat ?? 0d;
            // ID and ProductID both take StokID here, whereas the list methods put the list row ID
            // in ID and UrunID in ProductID.
            return new Product
            {
                ID = r.StokID ?? 0,
                ProductID = r.StokID ?? 0,
                ProductCode = r.StokKod,
                ProductName = r.StokIsim,
                Uom = r.OlcuBirimi,
                Price = price,
                PriceFormated = price.ToString("#,##0.00"),
                Quantity = r.Bakiye,
                QuantityText = r.Bakiye.ToString("N2") + " " + r.OlcuBirimi
            };
        }

        public async Task<IEnumerable<Product>> GetAllAsync(string userName, string companyCode)
        {
            // The same query shape as FindAsync without the name filter or row limit, so the whole
            // product list is loaded and then gets one quantity query per row if permitted.
            var result = (await _db.QueryAsync(@"
            SELECT 
	            U.ID,
	            S.StokKod,
	            S.StokIsim, 
	            U.UrunID,
	            U.Birim OlcuBirimi,
	            Yazici,
	            S.TeraziUrunu,
	            S.AnaStokID,
	            ISNULL(S.Menu, 0) as Menu,
	            Fiyat.Tutar
	        FROM RestaurantUrunListesi U (NOLOCK)
	        LEFT JOIN Stoklar S (NOLOCK) ON U.UrunID = S.StokID
	        OUTER APPLY 
            (
	            SELECT
			        TOP (1)
			        Tutar
			    FROM StokFiyatlar F (NOLOCK)
			    WHERE F.StokID = U.UrunID 
			        AND BirimKodu = U.Birim
			        AND Tip = 'S'
			    ORDER BY Sira
	        ) Fiyat 
	        ORDER BY Sira")).Select(r =>
            new Product
            {
                ID = r.ID,
                ProductID = r.UrunID,
                ProductParentID = r.AnaStokID,
                ProductCode = r.StokKod,
                ProductName = r.StokIsim,
                Uom = r.OlcuBirimi,
                Price = r.Tutar ?? 0,
                PriceFormated = (r.Tutar == null) ? "" : r.Tutar.ToString("#,##0.00"),
                IsMenu = r.Menu ?? false
            }).ToList();
            var permissionService = new MobilePermissionService(_sysDb);
            var perm = await permissionService.GetPermissionsAsync(userName);
            if (perm.AllowViewQuantity)
            {
                foreach (var item in result)
                {
                    item.Quantity = await GetQuantityAsync(item.ProductCode);
                    item.QuantityText = item.Quantity?.ToString("#,##0.##");
                }
            }
            return result;
        }

        /// <summary>
        /// Computes, for a product code, the absolute stock balance minus the unpaid amount still
        /// on open tickets, the same formula as StokMiktar in GetByGroupAsync. TOP(1) keeps the
        /// result to one row when several list rows share a product. When no row matches,
        /// QuerySingleOrDefaultAsync returns decimal's default, 0.
        /// </summary>
        async Task<decimal> GetQuantityAsync(string productCode)
        {
            return (await _db.QuerySingleOrDefaultAsync<decimal>(@"
            WITH TabloRestaurantStokBakiye AS (
                SELECT 
                    AdisyonNo, StokID, 
                    RK.Miktar - ISNULL((SELECT SUM(Miktar) FROM RestaurantOdemeKaydet(NOLOCK) WHERE RestaurantOdemeKaydet.KalemID = RK.ID),0) KalanMiktar
                FROM RestaurantAdisyonKalem(Nolock) RK 
                WHERE RK.Silindi = 0 
                    AND RK.AdisyonNo IN (SELECT RU.AdisyonNo FROM RestaurantAdisyonUst(NOLOCK) RU WHERE RU.Silindi = 0 AND RU.Acik = 1)
            )
            SELECT TOP(1)
                -- S.StokKod,
                CASE WHEN S.Bakiye < 0 THEN -1 * S.Bakiye 
                ELSE S.Bakiye END 
                - ISNULL((SELECT SUM(KalanMiktar) FROM TabloRestaurantStokBakiye WHERE StokID = S.StokID), 0) AS StokMiktar
            FROM RestaurantUrunListesi U(NOLOCK)
            LEFT JOIN vw_Stoklar S(NOLOCK) ON U.UrunID = S.StokID
            WHERE S.StokKod = @ProductCode", new { ProductCode = productCode }));
        }

        public async Task<Product> GetAsync(int productID)
        {
            // Filters on UrunID, the stock id, not the list row ID, and takes the first list row
            // by Sira. IsMenu and the quantity fields are left unset on the result.
            var r = await _db.QueryFirstOrDefaultAsync(@"
                SELECT TOP (1) 
	                U.ID,
	                S.StokKod,
	                S.StokIsim, 
	                U.UrunID,
	                U.Birim OlcuBirimi,
	                Yazici,
	                S.TeraziUrunu,
	                S.AnaStokID,
	                Isnull(S.Menu,0) as Menu,
	                Fiyat.Tutar
	            FROM RestaurantUrunListesi U (NOLOCK)
	            LEFT JOIN Stoklar S (NOLOCK) ON U.UrunID = S.StokID
	            OUTER APPLY 
                (
	                SELECT
			            TOP (1)
			            Tutar
			        FROM StokFiyatlar F (NOLOCK)
			        WHERE F.StokID = U.UrunID 
			            AND BirimKodu = U.Birim
			            AND Tip = 'S'
			        ORDER BY Sira
	            ) Fiyat 
                WHERE U.UrunID = @ProductID 
	            ORDER BY Sira", new { ProductID = productID });

            // A product id with no list row gives null.
            if (r == null)
            {
                return null;
            }

            var price = (r.Tutar ?? 0);
            return new Product
            {
                ID = r.ID,
                ProductID = r.UrunID,
                ProductParentID = r.AnaStokID,
                ProductCode = r.StokKod,
                ProductName = r.StokIsim,
                Uom = r.OlcuBirimi,
                Price = price,
                PriceFormated = (r.Tutar == null) ? "" : r.Tutar.ToString("#,##0.00")
            };
        }

        public async Task<IEnumerable<string>> GetDescriptionsByGroupAsync(int groupCode)
        {
            // Returns non-empty Aciklama1 texts for the group, plus those stored under GrupKod -1,
            // which are returned whatever groupCode is passed, sorted alphabetically.
            return await _db.QueryAsync<string>(@"
                SELECT Aciklama1 
                FROM GrupKodlari 
                WHERE Tur = 'RestaurantUrunAciklamalari'
                  AND Aciklama1 IS NOT NULL AND Aciklama1 != ''
                  AND (GrupKod = @GroupCode OR GrupKod = -1)
                ORDER BY Aciklama1",
                new { GroupCode = groupCode });
        }
    }
}
