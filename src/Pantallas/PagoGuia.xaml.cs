/*
 * A Xamarin.Forms page that serializes a PreGuia to JSON, encrypts it with AES-CBC and loads a
 * payment web page with the result in its query string, inside a hybrid web view. When the page
 * sends back a JSON purchase result through the registered action, registraDatos stores it in
 * SQLite as a purchased tListaTalon, clears the shared App capture fields and sets termino. It
 * then calls OnBackButtonPressed, which shows a message and returns to the root page. The
 * constructor must run GenerarJson before it builds the URI, because GenerarJson is what fills
 * encriptada.
 */
using dorvira.Clases;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Security.Cryptography;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagoGuia : ContentPage
    {
        PreGuia oPreGuia;
        string json;
        /// <summary>
        /// Base64 ciphertext of json; EncryptString sets it to null on failure.
        /// </summary>
        string encriptada;
        SQLiteAsyncConnection _conn;
        /// <summary>
        /// A single client shared by every instance of the page, with a 30-second timeout.
        /// </summary>
        static HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

        public PagoGuia(object objPreGuia)
        {
            InitializeComponent();

            oPreGuia = (PreGuia)objPreGuia;
            GenerarJson(objPreGuia);

            // Swaps the Base64 characters '+', '/' and '=' so the data can ride in the query
            // string, e.g. "ab+/=" becomes "ab_,-". This needs a non-null encriptada.
            string server_str = encriptada.Replace("+", "_").Replace("/", ",").Replace("=","-");
            string url_str = "https://pagos.example/3G/pay/BancApp.php?action=Index&data=";

            // The web page calls this action with a JSON string once the purchase finishes.
            hybridWebView.RegisterAction(data => registraDatos(data));
            // Setting Uri loads the payment page with the encoded data appended.
            hybridWebView.Uri = url_str + server_str;
        }

        void GenerarJson(object pGuia) {
            oPreGuia = (PreGuia)pGuia;
            // Compact JSON with every '/' removed from the whole text, inside values too, before
            // it is encrypted.
            json = JsonConvert.SerializeObject(oPreGuia, Newtonsoft.Json.Formatting.None).Replace("/", "");
            // The key string's UTF-8 bytes must number 16, 24 or 32. The IV must be 16 bytes to
            // match the 128-bit block size.
            encriptada = EncryptString(json, "YOUR_32_CHARACTER_AES_KEY_HERE!!", "YOUR_16_CHAR_IV!");
        }

        /// <summary>
        /// Writes message as UTF-8 through a CryptoStream into memory and returns the ciphertext as
        /// Base64, padded with the cipher's default padding. It returns null on a cryptographic or
        /// access error. Any other exception is logged and the method returns whatever encrypted
        /// holds, which is null unless the Base64 step completed.
        /// </summary>
        static string EncryptString(string message, string KeyString, string IVString)
        {
            byte[] key = Encoding.UTF8.GetBytes(KeyString);
            byte[] IV = Encoding.UTF8.GetBytes(IVString);
            string encrypted = null;
            RijndaelManaged rij = new RijndaelManaged();
            rij.BlockSize = 128;
            rij.Key = key;
            rij.IV = IV;
            rij.Mode = CipherMode.CBC;

            try
            {
                // Create encrytor to perform the stream transform. 
                MemoryStream msEncrypt = new MemoryStream();
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, rij.CreateEncryptor(key, IV), CryptoStreamMode.Write))
                {
                    using (StreamWriter sw = new StreamWriter(csEncrypt))
                    {
                        sw.Write(message);
                        // Closing the writer flushes its text into the crypto stream.
                        sw.Close();
                    }
                    // Closing the CryptoStream writes the final padded block. ToArray therefore
                    // runs after this so the whole ciphertext is read.
                    csEncrypt.Close();
                }
                byte[] streamEncrypted = msEncrypt.ToArray();
                encrypted = Convert.ToBase64String(streamEncrypted);
                msEncrypt.Close();
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
                return null;
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("A file error occurred: {0}", e.Message);
                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine("An error occurred: {0}", e.Message);
            }
            finally
            {
                // Clears the key material held by the cipher object.
                rij.Clear();
            }
            return encrypted;
        }

        /// <summary>
        /// Handles the callback from the web view. Steps run in order: store the result, reset the
        /// shared state, then leave through OnBackButtonPressed.
        /// </summary>
        async void registraDatos(string cadena) {
            _conn = DependencyService.Get<ISQLiteDB>().GetConnection();
            string sqLiteFilename = "MySQLite.db3";
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, sqLiteFilename);
            // Opens the database file in the personal folder and creates the tListaTalon table if
            // it is missing. The connection is disposed when the method ends.
            using var db = new SQLiteConnection(path);
            db.CreateTable<tListaTalon>();

            // Expects JSON with the keys talon, origen, destino and fecha, matching RetornoCompra.
            RetornoCompra objeto = JsonConvert.DeserializeObject<RetornoCompra>(cadena);
            // esComprada marks the entry as bought rather than only saved.
            tListaTalon favorito = new tListaTalon { Talon = objeto.talon, Destino = objeto.destino, Origen = objeto.origen, FechaEmbarque = objeto.fecha, esComprada = true };

            try
            {
                // If the insert fails, the error is ignored and the reset and navigation still
                // run.
                await _conn.InsertAsync(favorito);
            }
            catch (Exception e) { }

            LimpiarVariables();
            // Must be set before the call below, or that call does nothing.
            termino = true;
            OnBackButtonPressed();
        }

        /// <summary>
        /// Returns every shared capture field on App to empty or false, so the next guide starts
        /// blank.
        /// </summary>
        void LimpiarVariables() {
            App.bEAD = false;
            App.bRecoleccion = false;
            App.bRetIVA = false;
            App.ClaveColoniaDestino = "";
            App.ClaveColoniaOrigen = "";
            App.Contenido_Contenido1 = "";
            App.Contenido_Contenido2 = "";
            App.Contenido_Contenido3 = "";
            App.Contenido_Contenido4 = "";
            App.Contenido_EstadoCaptura = "";
            App.CPDestino = "";
            App.CPOrigen = "";
            App.Destinatario_Calle = "";
            App.Destinatario_Ciudad = "";
            App.Destinatario_Colonia = "";
            App.Destinatario_CP = "";
            App.Destinatario_Email = "";
            App.Destinatario_EstadoCaptura = "";
            App.Destinatario_NoExt = "";
            App.Destinatario_NoInt = "";
            App.Destinatario_Nombre = "";
            App.Destinatario_Telefono = "";
            App.Factura_EstadoCaptura = "";
            App.Factura_FacturaA = "";
            App.Factura_RazonSocial = "";
            App.Factura_RFC = "";
            App.NombreCiudadDestino = "";
            App.NombreCiudadOrigen = "";
            App.NombreColoniaDestino = "";
            App.NombreColoniaOrigen = "";
            App.Notificaciones_Celular = "";
            App.Notificaciones_Destino = false;
            App.Notificaciones_Desviacion = false;
            App.Notificaciones_Documentada = false;
            App.Notificaciones_Email = "";
            App.Notificaciones_Entregada = false;
            App.Notificaciones_Enviada = false;
            App.Notificaciones_EstadoCaptura = "";
            App.Notificaciones_Problema = false;
            App.Notificaciones_Recolectada = false;
            App.Notificaciones_Ruta = false;
            App.Notificaciones_Transito = false;
            App.Recoleccion_EstadoCaptura = "";
            App.Recoleccion_Fecha = "";
            App.Recoleccion_Fecha2 = "";
            App.Recoleccion_Origen = "";
            App.Remitente_Calle = "";
            App.Remitente_Ciudad = "";
            App.Remitente_Colonia = "";
            App.Remitente_CP = "";
            App.Remitente_Email = "";
            App.Remitente_EstadoCaptura = "";
            App.Remitente_NoExt = "";
            App.Remitente_NoInt = "";
            App.Remitente_Nombre = "";
            App.Remitente_RFC = "";
            App.Remitente_Telefono = "";
        }

        /// <summary>
        /// Stays false until a purchase result has been handled.
        /// </summary>
        bool termino;
        /// <summary>
        /// Always returns true, so the hardware back button is consumed. It acts only when termino
        /// is set.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (termino) {
                // Runs on the main thread. The alert is not awaited, so the pop to root starts
                // right away.
                Device.BeginInvokeOnMainThread(async () => {
                    this.DisplayAlert("Mensaje", "Guadado exitósamente en lista de favoritos", "Aceptar");
                    Navigation.PopToRootAsync();
                });
                return true;
            }
            return true;
        }
    }

    /// <summary>
    /// The property names are lowercase to match the JSON keys the payment page returns.
    /// </summary>
    public class RetornoCompra {
        public string talon { get; set; }
        public string origen { get; set; }
        public string destino { get; set; }
        public string fecha { get; set; }
    }
}
