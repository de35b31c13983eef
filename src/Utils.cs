/*
 * Checks a runtime permission through Plugin.Permissions and asks for it when it is not granted.
 * If the permission is still refused, it shows an alert whose accept button opens the app
 * settings. The static Permiso flag is shared across the app and records that a refusal was seen.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;

namespace dorvira
{
    public static class Utils
    {
     
        /// <summary>
        /// Starts true; CheckPermissions only ever sets it to false, when it meets a refusal on
        /// either path.
        /// </summary>
        public static bool Permiso = true;
        public async static Task<PermissionStatus> CheckPermissions(Permission permission)
        {
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            var requestPermission = false;
            // On iOS a Denied status ends here with no new request. The alert is shown, and the
            // original Denied status is returned whichever button the user picks.
            if (permissionStatus == PermissionStatus.Denied)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Permiso = false;
                    var title = $"{permission} Permission";
                    var question = $"Para usar esta opcion otorgar permiso de {permission}. Favor de entrar a configuraciones y otorgar permiso de {permission} para la app Norrivik.";
                    var positive = "Aceptar";
                    var negative = "Mas tarde";
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    // With no current application or main page there is nothing to show the alert
                    // on, so the status is returned without prompting.
                    if (task == null)
                        return permissionStatus;
                    var result = await task;
                    if (result)
                        CrossPermissions.Current.OpenAppSettings();
                    return permissionStatus;
                }

                requestPermission = true;

            }

            // Any status other than Granted leads to a request. For example, on Android the status
            // is Denied, then the user grants, so Granted is returned and Permiso is left as it
            // was.
            if (requestPermission || permissionStatus != PermissionStatus.Granted)
            {
                var newPermissionStatus = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (newPermissionStatus.ContainsKey(permission) && newPermissionStatus[permission] != PermissionStatus.Granted)
                {
                    Permiso = false;
                    permissionStatus = newPermissionStatus[permission];
                    var title = $"{permission} Permission";
                    var question = $"Para usar esta opcion otorgar permiso de {permission}. Favor de entrar a configuraciones y otorgar permiso de {permission} para la app Norrivik.";
                    var positive = "Aceptar";
                    var negative = "Mas tarde";
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return permissionStatus;
                    var result = await task;
                    if (result)
                        CrossPermissions.Current.OpenAppSettings();
                    return permissionStatus;
                }
                else if (newPermissionStatus.ContainsKey(permission))
                    permissionStatus = newPermissionStatus[permission];
            }

            return permissionStatus;
        }

    }


}
