/*
 * Holds the "result" array of Result objects returned by the guide service.
 */
namespace dorvira.Clases
{
    public class SolicitudGuiaWs
    {

        public Result[] result { get; set; }

    }
}
