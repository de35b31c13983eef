// Stand-ins for the device plugins that are not served here (Plugin.Geolocator,
// Plugin.Permissions, Plugin.Connectivity). Plain answers: permissions are granted, the network is
// connected, and the GPS is on at the position in DORVIRA_GPS ("lat,lon"), off when it is unset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new EnvironmentGeolocator();

        class EnvironmentGeolocator : IGeolocator
        {
            static string Gps => Environment.GetEnvironmentVariable("DORVIRA_GPS");
            public bool IsGeolocationEnabled => !string.IsNullOrEmpty(Gps);

            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                if (!IsGeolocationEnabled) throw new InvalidOperationException("GPS disabled");
                var parts = Gps.Split(',');
                return Task.FromResult(new Position
                {
                    Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
                });
            }
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Camera, Location, Storage }
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        /// <summary>
        /// Always Granted without asking, while the real plugin reports the status that the user
        /// set.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var granted = new Dictionary<Permission, PermissionStatus>();
            foreach (var p in permissions) granted[p] = PermissionStatus.Granted;
            return Task.FromResult(granted);
        }

        /// <summary>
        /// Opens nothing and returns false, whereas the real plugin opens the app's settings
        /// screen.
        /// </summary>
        public bool OpenAppSettings() => false;
    }
}

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();
        /// <summary>
        /// Always true, while the real plugin reflects the device's current network state.
        /// </summary>
        public bool IsConnected => true;
    }
}
