/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using SQLite;
using Newtonsoft.Json;


namespace dorvira.Clases
{
    class Servicios
    {

        public Servicios()
        {

        }

    }

}
