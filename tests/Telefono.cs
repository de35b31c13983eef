using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Host;
using Rg.Plugins.Popup.Services;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the app as the README start does: the services replacement on a port of this machine
    /// and the phone stand-in, driven by the same commands a user types, on one UI thread.
    /// </summary>
    public static class Telefono
    {
        static readonly BlockingCollection<Action> trabajo = new BlockingCollection<Action>();
        static readonly string carpeta = Path.Combine(Path.GetTempPath(), "dorvira-tests-" + Environment.ProcessId);
        public static string Url { get; }
        public static string Mensajes { get; } = Path.Combine(carpeta, "mensajes.jsonl");
        public static Phone Actual { get; private set; }

        static Telefono()
        {
            Directory.CreateDirectory(Path.Combine(carpeta, "Documents"));
            Environment.SetEnvironmentVariable("HOME", carpeta);
            var raiz = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(raiz.FullName, "dorvira.slnx"))) raiz = raiz.Parent;
            var configuracion = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{puerto}";
            var inicio = new ProcessStartInfo("dotnet", $"stubs/Servicios/bin/{configuracion}/net10.0/Servicios.dll --urls {Url}")
            {
                WorkingDirectory = raiz.FullName, RedirectStandardOutput = true, RedirectStandardError = true
            };
            inicio.Environment["DORVIRA_MENSAJES"] = Mensajes;
            var servicios = Process.Start(inicio);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => servicios.Kill();
            using var cliente = new HttpClient();
            for (int i = 0; i < 100; i++)
            {
                try { cliente.GetStringAsync(Url + "/WS/AppMobile/wsConfGuiaV1.php?action=BanderaRecoleccion").Wait(); break; }
                catch (Exception) { Thread.Sleep(200); }
            }
            new Thread(() => { foreach (var accion in trabajo.GetConsumingEnumerable()) accion(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Starts the app (a first start when nuevo: no database yet, as after installing), types the
        /// commands and returns what the phone showed and printed.
        /// </summary>
        public static string Sesion(bool nuevo, params string[] comandos) => EnHilo(escritor =>
        {
            SQLite.SQLiteAsyncConnection.ResetPool();
            if (nuevo) File.Delete(Path.Combine(carpeta, "Documents", "MySQLite.db3"));
            Reiniciar();
            Actual = new Phone(Url);
            foreach (var comando in comandos)
            {
                escritor.WriteLine("> " + comando);
                Actual.Execute(comando);
            }
        });

        /// <summary>Runs an action on the UI thread of the current session and lets the UI settle.</summary>
        public static string EnUi(Action<Phone> accion) => EnHilo(escritor => { accion(Actual); Actual.Execute("wait 0"); });

        static string EnHilo(Action<StringWriter> accion)
        {
            string salida = null;
            Exception error = null;
            using var hecho = new ManualResetEventSlim();
            trabajo.Add(() =>
            {
                var escritor = new StringWriter();
                var consola = Console.Out;
                Console.SetOut(escritor);
                try { accion(escritor); }
                catch (Exception e) { error = e; }
                finally
                {
                    Console.SetOut(consola);
                    salida = escritor.ToString();
                    hecho.Set();
                }
            });
            hecho.Wait();
            if (error != null) throw new Exception("session failed", error);
            return salida;
        }

        /// <summary>A new process: the app's shared values start over and no popup is open.</summary>
        static void Reiniciar()
        {
            PopupNavigation.Instance.PopAllAsync(false).Wait();
            foreach (var campo in typeof(dorvira.App).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (campo.Name == nameof(dorvira.App.UrlServicios)) continue;
                if (campo.FieldType == typeof(string)) campo.SetValue(null, "");
                else if (campo.FieldType.IsValueType) campo.SetValue(null, Activator.CreateInstance(campo.FieldType));
            }
        }

        /// <summary>The commands that accept the terms on a first start.</summary>
        public static readonly string[] Aceptar = { "tap btnAceptar" };

        public static string[] Y(this string[] primeros, params string[] despues) => primeros.Concat(despues).ToArray();
    }
}
