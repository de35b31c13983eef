/*
 * Defines two SQLite-net table classes. tListaTalon stores talon rows with auto-numbered keys and
 * column size hints, and tAceptarTerminos records whether the terms were accepted.
 */
using SQLite;

namespace dorvira.Clases
{
    public class tListaTalon
    {

        /// <summary>
        /// AutoIncrement makes SQLite assign IdTalon when a row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int IdTalon { get; set; }

        /// <summary>
        /// MaxLength only sets the declared column size in the schema, and SQLite does not enforce
        /// it.
        /// </summary>
        [MaxLength(11)]
        public string Talon { get; set; }

        public int Folio { get; set; }

        [MaxLength(255)]
        public string Origen { get; set; }

        [MaxLength(255)]
        public string Destino { get; set; }

        [MaxLength(60)]
        public string FechaEmbarque { get; set; }

        public bool esComprada { get; set; }



    }

    public class tAceptarTerminos
    {
        [AutoIncrement, PrimaryKey]
        public int IdTerminosCondiciones { get; set; }
        public bool Acepto { get; set; }
    }
}
