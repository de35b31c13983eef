/*
 * Guia is a SQLite table row for a saved guide, with Identificador assigned on insert;
 * ListaMisGuias has the same fields plus UrlImagen and no table attributes.
 */
using SQLite;

namespace dorvira.Clases
{
    class Guia
    {
        [PrimaryKey, AutoIncrement]
        public int Identificador { get; set; }
        public string NoGuia { get; set; }
        public string Estado { get; set; }
        public string datosForm { get; set; }
        public string Total { get; set; }
        public string Fecha { get; set; }
    }

    public class ListaMisGuias
    {
        public int Identificador { get; set; }
        public string UrlImagen { get; set; }
        public string NoGuia { get; set; }
        public string Estado { get; set; }
        public string datosForm { get; set; }
        public string Total { get; set; }
        public string Fecha { get; set; }
    }
}
