// Stand-ins for ZXing.Net.Mobile.Forms, Xamarin.Forms.OpenWhatsApp and the Android/Java members
// the shared code touches (none is served here). The scanner page hands on the text that the host's
// `scan` command gives it as a ZXing.Net result; WhatsApp prints the chat; KillProcess ends the
// process.
using System;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(ZXing.Result result);
        public event ScanResultDelegate OnScanResult;
        public bool IsScanning { get; set; } = true;

        /// <summary>The camera reads a code.</summary>
        public void SendScan(string text)
        {
            if (IsScanning) OnScanResult?.Invoke(new ZXing.Result(text, null, null, ZXing.BarcodeFormat.CODE_128));
        }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions { }
}

namespace Xamarin.Forms.OpenWhatsApp
{
    public static class Chat
    {
        public static void Open(string number, string message) => Console.WriteLine($"WHATSAPP {number}: {message}");
    }
}

namespace Android.OS
{
    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;
        public static void KillProcess(int pid) => System.Environment.Exit(0);
    }
}

namespace Java.Lang.Reflect
{
    public class InvocationTargetException : Exception { }
}
