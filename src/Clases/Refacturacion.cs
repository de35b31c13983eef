/*
 * Calls PHP endpoints under App.UrlServicios with HTTP GET. Each method creates an HttpClient,
 * builds a query string, reads the body as text whatever the status code, and deserializes it with
 * Newtonsoft.Json. ValidarExisteFacura_Ws reports failure inside the object it returns. The other
 * three write failure to this instance's bExisteFactura and sMensajeError, so callers read those
 * fields after awaiting.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;


using Newtonsoft.Json;


namespace dorvira.Clases
{
    class Refacturacion
    {

        public List<TipoSustitucion> lstTipoSustitucion { get; set; }
        [JsonProperty(PropertyName = "talon")]
        public string NumTalon { get; set; }
        [JsonProperty(PropertyName = "importe")]
        public string ImporteTalon { get; set; }
        [JsonProperty(PropertyName = "Error")]
        public string Error { get; set; }
        /// <summary>
        /// Written only on failure paths, so a later successful call leaves an earlier message in
        /// place.
        /// </summary>
        public string sMensajeError { get; set; }
        public bool bExisteFactura { get; set; }


        /// <summary>
        /// ImporteTalon.ToString() uses the current culture. For example, 150.5 is sent as "150.5"
        /// or as "150,5" depending on the device settings, and then escaped.
        /// </summary>
        public async Task<Factura> ObtenerInformacionFactura_Ws(string NumTalon, Double ImporteTalon)
        {
            HttpClient client = new HttpClient();


            Factura oDetalleFact = new Factura();

            // A null talon is sent as an empty value rather than throwing.
            string url = App.UrlServicios + "/WS/AppMobile/wsRefTalV1.php?action=Datos&talon=" + Uri.EscapeDataString(NumTalon ?? "") + "&importe=" + Uri.EscapeDataString(ImporteTalon.ToString());

            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                string res = await response.Content.ReadAsStringAsync();

                // An empty body sets bExisteFactura false without a message and returns the blank
                // Factura.
                if(res != "")
                {
                    oDetalleFact = JsonConvert.DeserializeObject<Factura>(res);

                    // A "null" body, or a reply without formulario or its return object, throws
                    // here, and the catch blocks turn that into a failure.
                    if (oDetalleFact.formulario.retorno.success)
                    {
                        bExisteFactura = true;
                    }
                    else
                    {
                        bExisteFactura = false;
                        sMensajeError = oDetalleFact.formulario.retorno.msn;
                    }

                }
                else
                {
                    bExisteFactura = false;
                }

            }
            catch (Java.Lang.Reflect.InvocationTargetException)
            {
                // This Java exception type and the general catch below set identical state.
                bExisteFactura = false;
                sMensajeError = "Ocurrio un problema de rastreo con el talon: " + NumTalon + "\n Sin respuesta del servicio";
            }
            catch (Exception)
            {
                bExisteFactura = false;
                sMensajeError = "Ocurrio un problema de rastreo con el talon: " + NumTalon + "\n Sin respuesta del servicio";
            }

            // After a failure this returns either the blank Factura or a partly read one, so the
            // caller should check bExisteFactura before using it.
            return oDetalleFact;

        }



        /// <summary>
        /// The value is sent as the "v" parameter. The three documents are then checked in order:
        /// invoice, complement, carta porte.
        /// </summary>
        public async Task<ExisteFacturaComplemento> ValidarExisteFacura_Ws(string talonFolio)
        {
            HttpClient client = new HttpClient();

            ExisteFacturaComplemento oExisFactComp = new ExisteFacturaComplemento();

            string url = App.UrlServicios + "/WS/AppMobile/wsDownFacV1.php?action=Download&v=" + Uri.EscapeDataString(talonFolio ?? "");


            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                string res = await response.Content.ReadAsStringAsync();

                if (res != "")
                {

                    oExisFactComp = JsonConvert.DeserializeObject<ExisteFacturaComplemento>(res);

                    // If a later nested object is missing, the resulting exception makes the catch
                    // reset every flag. For example, a valid factura with no complemento ends with
                    // all three flags false.
                    if (oExisFactComp.factura.bError == false)
                    {
                        oExisFactComp.bExisteFactura = true;
                    }
                    else
                    {
                        oExisFactComp.bExisteFactura = false;
                        oExisFactComp.sMensajeErrorFact = oExisFactComp.factura.errorMsn;
                    }

                    if(oExisFactComp.complemento.bError == false)
                    {
                        oExisFactComp.bExisteComplemento = true;
                    }
                    else
                    {
                        oExisFactComp.bExisteComplemento = false;
                        oExisFactComp.sMensajeErrorComp = oExisFactComp.complemento.errorMsn;
                    }

                    if(oExisFactComp.cartaPorte.bError == false)
                    {
                        oExisFactComp.bExisteCartaPorte = true;
                    }
                    else
                    {
                        oExisFactComp.bExisteCartaPorte = false;
                        oExisFactComp.sMensajeErrorCarta = oExisFactComp.cartaPorte.errorMsn;
                    }

                }
                else
                {
                    // An empty reply leaves all three messages null.
                    oExisFactComp.bExisteCartaPorte = false;

                    oExisFactComp.bExisteFactura = false;
                    oExisFactComp.bExisteComplemento = false;
                }

            }
           
            catch (Exception)
            {
                oExisFactComp.bExisteFactura = false;
                oExisFactComp.bExisteComplemento = false;
                oExisFactComp.bExisteCartaPorte = false;

                oExisFactComp.sMensajeErrorCarta = "Ocurrio un problema de rastreo con el talon/folio: " + talonFolio + "\n Sin respuesta del servicio";
                oExisFactComp.sMensajeErrorFact = "Ocurrio un problema de rastreo con el talon/folio: " + talonFolio + "\n Sin respuesta del servicio";
                oExisFactComp.sMensajeErrorComp = "Ocurrio un problema de rastreo con el talon/folio: " + talonFolio + "\n Sin respuesta del servicio";

            }

            return oExisFactComp;

        }


        public async Task<ValidaFactura> ObtenerValidaFactura_Ws(string NumTalon, string Folio)
        {
            HttpClient client = new HttpClient();

            ValidaFactura oValFact = new ValidaFactura();

            string url = App.UrlServicios + "/WS/AppMobile/wsDownFacV1.php?action=Validar&t=" + Uri.EscapeDataString(NumTalon ?? "") + "&f=" + Uri.EscapeDataString(Folio ?? "");

            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                string res = await response.Content.ReadAsStringAsync();

                // An empty body deserializes to null, and the ?? keeps the blank instance, whose
                // bError is false.
                oValFact = JsonConvert.DeserializeObject<ValidaFactura>(res) ?? oValFact;

            }
            catch (Exception)
            {
                // A failure is recorded on this instance, not on the returned object, whose bError
                // stays false.
                bExisteFactura = false;
                sMensajeError = "Ocurrio un problema de rastreo con el talon: " + NumTalon + "\n Sin respuesta del servicio";
            }

            return oValFact;

        }


        /// <summary>
        /// cadenaDatos is appended unchanged after "&amp;", so the caller must supply escaped
        /// key=value pairs joined by "&amp;", for example "talon=A1&amp;folio=7".
        /// </summary>
        public async Task<ValidaRefacturacion> ProcesoRefacturacion_Ws(string cadenaDatos)
        {
            HttpClient client = new HttpClient();


            ValidaRefacturacion oValReFact = new ValidaRefacturacion();

            string url = App.UrlServicios + "/WS/AppMobile/wsRefTalV1.php?action=Guardar&" + cadenaDatos;

            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                string res = await response.Content.ReadAsStringAsync();

                oValReFact = JsonConvert.DeserializeObject<ValidaRefacturacion>(res) ?? oValReFact;

            }
            catch (Exception)
            {
                bExisteFactura = false;
                // This method has no talon parameter, so the message uses this instance's NumTalon
                // property.
                sMensajeError = "Ocurrio un problema de rastreo con el talon: " + NumTalon + "\n Sin respuesta del servicio";
            }

            return oValReFact;

        }

    }
}
