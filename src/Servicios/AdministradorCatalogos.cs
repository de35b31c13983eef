/*
 * Moves package data for up to four numbered slots between static App fields and an
 * InformacionSolicitudGuia model. ObtenerPaquetes fills the form from the quoted slots, and
 * GuardarSolicitudPaquetes writes the confirmed contents back and sets
 * App.Contenido_EstadoCaptura.
 */
using dorvira.Modelo;

namespace dorvira.Servicios
{
    /// <summary>
    /// Keeps the packages of the guide request: those quoted (App.cantN ... App.altoN) with the
    /// contents saved before, and saves what the contents form confirms into App.Contenido_*.
    /// </summary>
    public class AdministradorCatalogos
    {
        /// <summary>
        /// A slot whose App.cantN is zero or less is skipped, so its model fields keep their
        /// defaults.
        /// </summary>
        public InformacionSolicitudGuia ObtenerPaquetes()
        {
            var model = new InformacionSolicitudGuia();
            if (App.cant1 > 0)
            {
                // A null saved content becomes "" here, so the form starts with an empty text for
                // that package.
                model.contenidoPaq1 = App.Contenido_Contenido1 ?? "";
                model.pesoPaq1 = App.peso1; model.largoPaq1 = App.largo1; model.anchoPaq1 = App.ancho1; model.altoPaq1 = App.alto1;
            }
            if (App.cant2 > 0)
            {
                model.contenidoPaq2 = App.Contenido_Contenido2 ?? "";
                model.pesoPaq2 = App.peso2; model.largoPaq2 = App.largo2; model.anchoPaq2 = App.ancho2; model.altoPaq2 = App.alto2;
            }
            if (App.cant3 > 0)
            {
                model.contenidoPaq3 = App.Contenido_Contenido3 ?? "";
                model.pesoPaq3 = App.peso3; model.largoPaq3 = App.largo3; model.anchoPaq3 = App.ancho3; model.altoPaq3 = App.alto3;
            }
            if (App.cant4 > 0)
            {
                model.contenidoPaq4 = App.Contenido_Contenido4 ?? "";
                model.pesoPaq4 = App.peso4; model.largoPaq4 = App.largo4; model.anchoPaq4 = App.ancho4; model.altoPaq4 = App.alto4;
            }
            return model;
        }

        /// <summary>
        /// The form is complete when every quoted package has its content described.
        /// </summary>
        public void GuardarSolicitudPaquetes(InformacionSolicitudGuia model)
        {
            // All four contents are stored, even for slots that were not quoted.
            App.Contenido_Contenido1 = model.contenidoPaq1;
            App.Contenido_Contenido2 = model.contenidoPaq2;
            App.Contenido_Contenido3 = model.contenidoPaq3;
            App.Contenido_Contenido4 = model.contenidoPaq4;
            // Slots with zero quantity pass the check. For example, with cant1 = 2 and cant2 = 0,
            // only contenidoPaq1 must differ from "".
            bool completo = (App.cant1 <= 0 || model.contenidoPaq1 != "") && (App.cant2 <= 0 || model.contenidoPaq2 != "")
                && (App.cant3 <= 0 || model.contenidoPaq3 != "") && (App.cant4 <= 0 || model.contenidoPaq4 != "");
            App.Contenido_EstadoCaptura = completo ? "Completo" : "";
        }
    }
}
