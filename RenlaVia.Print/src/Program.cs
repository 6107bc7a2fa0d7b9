/*
 * Runs a console print server. It waits on a named pipe for one client and gathers each job's
 * UTF-8 text until the text looks complete, then turns it into a PrintInfo. It prints a bill or a
 * kitchen order through YKUtilss on a fresh SQL connection and writes back "OK" or the error
 * message. When the client disconnects, the loop ends and the program exits. With testMode set to
 * 1, it prints one fixed test job instead.
 */
using RenlaVia.External.Shared;
using MineTra;
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace RenlaVia.Print
{
    internal class Program
    {
        private static async Task Main()
        {
            // Only one pipe server of this name may exist at a time, so a second running copy
            // cannot create its pipe.
            byte maxNumberOfServerInstances = 1; //Make changes carefully!
            int testMode = 0; //1->Test 0->Normal
            bool printTest = false;

            if (testMode == 1)
            {
                TestPrint();
                Console.WriteLine("Çıkış için Enter tuşuna basın...");
                Console.ReadLine();
            }
            else
            {
                using (var server = new NamedPipeServerStream(SharedConsts.PrintingPipeName, PipeDirection.InOut, maxNumberOfServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                {
                    try
                    {
                        Log("Bağlantı bekleniyor...");
                        // Accepts a single client; after that client leaves, nothing waits for
                        // another.
                        await server.WaitForConnectionAsync();
                        Log("Bağlantı yapıldı.");

                        var received = new MemoryStream();
                        while (server.IsConnected)
                        {
                            byte[] buffer = new byte[512];
                            int bytesRead = await server.ReadAsync(buffer, 0, buffer.Length);
                            if (bytesRead == 0) break; // the client has gone (Mono keeps IsConnected true)
                            // A job longer than the buffer, or sent in parts, is read on until its last field (Test) is whole.
                            received.Write(buffer, 0, bytesRead);
                            string receivedText = Encoding.UTF8.GetString(received.ToArray());
                            // A job counts as whole once its text has at least seven '|'-separated
                            // fields and ends in True or False. Until then the bytes stay in
                            // received and the next read is appended to them.
                            if (receivedText.Split('|').Length < 7 || !receivedText.EndsWith("True") && !receivedText.EndsWith("False")) continue;
                            // Empties the gathered bytes so the next job starts fresh.
                            received.SetLength(0);

                            if (!string.IsNullOrWhiteSpace(receivedText))
                            {
                                PrintInfo printInfo = PrintInfo.Deserialize(receivedText);
                                printTest = printInfo.Test;
                                // Print does not throw, so its "OK" or error text is always the
                                // whole reply.
                                string result = Print(printInfo);

                                buffer = Encoding.UTF8.GetBytes(result);
                                await server.WriteAsync(buffer, 0, buffer.Length);
                                await server.FlushAsync();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any pipe failure is logged and then ends the server.
                        Log($"Kritik hata: {ex.Message}");
                    }
                }
            }
        }
        /// <summary>
        /// Prints a kitchen order from fixed values with Test true, which sends it to the "PDF"
        /// printer.
        /// </summary>
        private static void TestPrint()
        {
            Log("TEST MOD BAŞLANGIÇ");
            Print(new PrintInfo()
            {
                TableID = 5,
                BillNr = "14713",
                DesignCode = DesignCode.Order,
                ConnectionString = "Server=203.0.113.10,1453;Database=RESTAURANT;User Id=sa;Password=<PASSWORD>;TrustServerCertificate=True;",
                Repeat = false,
                Test = true,
                CompanyCode = "TESTCO"
            });
            Log("TEST MOD BİTİŞ");
        }
        private static void Log(string message)
        {
            Console.WriteLine(message);
        }
        /// <summary>
        /// Sets the static YKUtilss.TestPrint for this job and opens its own connection from the
        /// job's connection string. The finally block closes that connection even when printing
        /// fails. Errors are logged and returned as text rather than thrown.
        /// </summary>
        private static string Print(PrintInfo printInfo)
        {
            YKUtilss.TestPrint = printInfo.Test;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(printInfo.ConnectionString);
                var cmd = new SqlCommand { Connection = connection };
                connection.Open();
                switch (printInfo.DesignCode)
                {
                    case DesignCode.Bill:
                        // Passes "table|bill#admin", the format HizliMenuOnizleme splits, and true
                        // so it prints without a preview.
                        YKUtilss.HizliMenuOnizleme(string.Format("{0}|{1}#admin", printInfo.TableID, printInfo.BillNr), "IDRestaurantYazdir", true, cmd, "admin", printInfo.CompanyCode);
                        break;
                    case DesignCode.Order:
                        YKUtilss.HizliMenuOnizleme(string.Format("{0}|{1}#admin", printInfo.TableID, printInfo.BillNr), "IDRestaurantYazdirMutfak", true, cmd, "admin", printInfo.CompanyCode);
                        break;
                    default:
                        throw new ArgumentException($"Geçersiz tasarım: {printInfo.DesignCode}");
                }
                Log($"Yazdırıldı: {printInfo.DesignCode}");
                return "OK";
            }
            catch (Exception ex)
            {
                Log($"Yazdırma hatası: {ex.Message}");
                return ex.Message;
            }
            finally
            {
                connection?.Close();
                Log("Tamamlandı.");
            }
        }
    }
}
