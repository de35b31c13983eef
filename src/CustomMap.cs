using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace dorvira
{
    /// <summary>
    /// Map that also keeps the branch data of its pins; drawing them is the platform renderer's part.
    /// </summary>
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }
    }

    /// <summary>
    /// Pin of a branch with the details InfoSucursal shows.
    /// </summary>
    public class CustomPin : Pin
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string Telefono { get; set; }
        public string HorarioAtencion { get; set; }
        public string HoraLimite { get; set; }
        public string TipoSucursal { get; set; }
        public string[] phones { get; set; }
    }
}
