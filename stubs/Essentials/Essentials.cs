// Stand-in for the phone's build of Xamarin.Essentials: the package's netstandard build is a
// reference assembly that throws off a phone. Only the members the app uses: opening an address
// prints `OPEN <uri>` and dialing prints `DIAL <number>`, as the host prints Device.OpenUri.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"OPEN {uri}");
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine($"DIAL {number}");
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
