/*
 * Builds the ordered list of pre-guide menu entries. Which entries appear, and the label of the
 * pickup/delivery entry, depend on the shared flags App.bRecoleccion and App.bEAD. Each entry
 * carries an identifier, an icon file, a label and a status text.
 */
using System.Collections.Generic;

namespace dorvira.Clases
{
    class PreGuias
    {

        /// <summary>
        /// Reads App.bRecoleccion and App.bEAD once, each time it is called, and returns a new
        /// list. The result is seven entries, or six when either flag hides an entry, or five when
        /// both flags are true.
        /// </summary>
        public static List<MenuPreGuias> ObtenerMenuPreGuias()
        {

            string id_icon_pendiente = "icon_important.png";
            string id_icon_ok = "icon_checkin.png";

            List<MenuPreGuias> lstMenu = new List<MenuPreGuias>();

            MenuPreGuias oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "7";
            oMenuPreGuia.UrlImagen = id_icon_pendiente;
            oMenuPreGuia.NombreMenu = "Dirección ";
            if (!App.bRecoleccion)
            {
                oMenuPreGuia.NombreMenu = "Recolección";
            }
            // Label cases, traced: bRecoleccion false and bEAD false gives "Recolección/Ocurre".
            // bRecoleccion false and bEAD true gives "RecolecciónOcurre". bRecoleccion true gives
            // "Dirección Ocurre".
            if (!App.bEAD && !App.bRecoleccion) {
                oMenuPreGuia.NombreMenu += "/Ocurre";
            }
            else
            {
                oMenuPreGuia.NombreMenu += "Ocurre";
            }
            oMenuPreGuia.Estatus = "Pendiente";
            // The entry is dropped only when both flags are true.
            if (!App.bRecoleccion || !App.bEAD)
            {
                lstMenu.Add(oMenuPreGuia);
            }


            // A new object is needed each time, because the list stores references; reusing the
            // old one would overwrite the entry already added.
            oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "1";
            oMenuPreGuia.UrlImagen = id_icon_ok;
            oMenuPreGuia.NombreMenu = "Datos Facturación";
            oMenuPreGuia.Estatus = "Completo (Publico General)";
            lstMenu.Add(oMenuPreGuia);

            oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "2";
            oMenuPreGuia.UrlImagen = id_icon_pendiente;
            oMenuPreGuia.NombreMenu = "Datos Remitente";
            oMenuPreGuia.Estatus = "Pendiente";
            lstMenu.Add(oMenuPreGuia);

            oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "3";
            oMenuPreGuia.UrlImagen = id_icon_pendiente;
            oMenuPreGuia.NombreMenu = "Datos Destinatario";
            oMenuPreGuia.Estatus = "Pendiente";
            lstMenu.Add(oMenuPreGuia);

            oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "4";
            oMenuPreGuia.UrlImagen = id_icon_pendiente;
            oMenuPreGuia.NombreMenu = "Descripción de los Paquetes";
            oMenuPreGuia.Estatus = "Pendiente";
            lstMenu.Add(oMenuPreGuia);

            oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "5";
            oMenuPreGuia.UrlImagen = id_icon_pendiente;
            oMenuPreGuia.NombreMenu = "Fecha de Recolección";
            oMenuPreGuia.Estatus = "Pendiente";
            // The pickup-date entry appears only when bRecoleccion is true.
            if (App.bRecoleccion)
            {
                lstMenu.Add(oMenuPreGuia);
            }


            oMenuPreGuia = new MenuPreGuias();
            oMenuPreGuia.Identificador = "6";
            oMenuPreGuia.UrlImagen = id_icon_ok;
            oMenuPreGuia.NombreMenu = "Activar Notificaciones";
            oMenuPreGuia.Estatus = "Completo";
            lstMenu.Add(oMenuPreGuia);

            // When present, entry "7" comes first; the others follow in the order 1 to 6.
            return lstMenu;
        }

    }

    public class MenuPreGuias
    {
        public string Identificador { get; set; }
        public string UrlImagen { get; set; }
        public string NombreMenu { get; set; }
        public string Estatus { get; set; }
        
    }
}
