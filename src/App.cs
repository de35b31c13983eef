/*
 * Starts the app. It registers the SQLite service and makes sure the tables for saved guides and
 * for the terms acceptance exist. It then picks the first page from that acceptance. The static
 * fields hold what the screens share while a quote and a guide request are being captured, so each
 * screen reads the values earlier screens left there. SQLiteDB opens the same database file on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using Xamarin.Forms;
using dorvira.Clases;

namespace dorvira
{
    /// <summary>
    /// The application the phone platform starts: the values the screens share, the address of the
    /// carrier's services, the local database and the first page.
    /// </summary>
    public class App : Application
    {
        /// <summary>Base address of the carrier's web services; every service call starts with it.</summary>
        public static string UrlServicios = "https://intranet.example";

        public static string NombreColoniaOrigen = "", ClaveColoniaOrigen = "", NombreColoniaDestino = "", ClaveColoniaDestino = "";
        public static string CPOrigen = "", CPDestino = "", NombreCiudadOrigen = "", NombreCiudadDestino = "";
        public static bool bRecoleccion, bEAD, bRetIVA;
        /// <summary>
        /// Four groups of five values, one group for each package row numbered 1 to 4 of the quote.
        /// </summary>
        public static decimal cant1, peso1, largo1, ancho1, alto1, cant2, peso2, largo2, ancho2, alto2;
        public static decimal cant3, peso3, largo3, ancho3, alto3, cant4, peso4, largo4, ancho4, alto4;
        public static List<CustomPin> pines = new List<CustomPin>();

        public static string Remitente_Nombre = "", Remitente_RFC = "", Remitente_Calle = "", Remitente_NoExt = "", Remitente_NoInt = "",
            Remitente_CP = "", Remitente_Colonia = "", Remitente_Ciudad = "", Remitente_Telefono = "", Remitente_Email = "", Remitente_EstadoCaptura = "";
        public static string Destinatario_Nombre = "", Destinatario_Calle = "", Destinatario_NoExt = "", Destinatario_NoInt = "", Destinatario_CP = "",
            Destinatario_Colonia = "", Destinatario_Ciudad = "", Destinatario_Telefono = "", Destinatario_Email = "", Destinatario_EstadoCaptura = "";
        public static string Factura_FacturaA = "", Factura_RFC = "", Factura_RazonSocial = "", Factura_EstadoCaptura = "";
        public static string Contenido_Contenido1 = "", Contenido_Contenido2 = "", Contenido_Contenido3 = "", Contenido_Contenido4 = "", Contenido_EstadoCaptura = "";
        public static string Recoleccion_Fecha = "", Recoleccion_Fecha2 = "", Recoleccion_Origen = "", Recoleccion_EstadoCaptura = "";
        public static string Direccion_EstadoCaptura = "";
        public static string Notificaciones_Email = "", Notificaciones_Celular = "", Notificaciones_EstadoCaptura = "";
        public static bool Notificaciones_Recolectada, Notificaciones_Documentada, Notificaciones_Enviada, Notificaciones_Transito,
            Notificaciones_Destino, Notificaciones_Ruta, Notificaciones_Entregada, Notificaciones_Desviacion, Notificaciones_Problema;

        public App()
        {
            // The registration has to come before the Get below, because the constructor is the
            // first code that needs the database.
            DependencyService.Register<ISQLiteDB, SQLiteDB>();
            var db = DependencyService.Get<ISQLiteDB>().GetConnection();
            // Wait blocks the constructor until the table exists. sqlite-net only creates a
            // missing table, so rows saved on an earlier run are kept.
            db.CreateTableAsync<tListaTalon>().Wait();
            db.CreateTableAsync<tAceptarTerminos>().Wait();
            // Looks up the row whose primary key is 1. On a fresh database there is none, so this
            // gives null.
            var terminos = db.FindAsync<tAceptarTerminos>(1).Result;
            // On the first run a row with Acepto false is stored. terminos stays null, so this
            // start still shows the terms page.
            if (terminos == null)
                db.InsertAsync(new tAceptarTerminos { Acepto = false }).Wait();

            // Only an existing row with Acepto true skips to home. A missing row or a false one
            // gives the terms page. Both pages are wrapped in a NavigationPage so later screens
            // can push onto it.
            if (terminos != null && terminos.Acepto)
                MainPage = new NavigationPage(new home());
            else
                MainPage = new NavigationPage(new Pantallas.TerminosCondiciones());
        }
    }

    /// <summary>The app's local SQLite database.</summary>
    public interface ISQLiteDB
    {
        SQLiteAsyncConnection GetConnection();
    }

    /// <summary>MySQLite.db3 in the personal folder, the file the screens also open directly.</summary>
    public class SQLiteDB : ISQLiteDB
    {
        public SQLiteAsyncConnection GetConnection()
        {
            // Gives the same path on every call, and each call builds a new connection object to
            // that file.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MySQLite.db3");
            return new SQLiteAsyncConnection(path);
        }
    }
}
