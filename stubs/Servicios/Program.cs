// Replacement of the carrier's web services (/WS/AppMobile/*.php), which cannot be reached from
// here. Every answer is computed from the request and datos.json: postal codes and colonias,
// route coverage, quotes, coupons, tracking, contact messages, invoices and re-invoicing, pickup
// days and branches. Re-invoices and contact messages are kept while it runs (messages are also
// appended to the file in DORVIRA_MENSAJES, default dorvira-mensajes.jsonl in the temp folder).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var app = WebApplication.CreateBuilder(args).Build();
var datos = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "datos.json")));
var mensajes = Environment.GetEnvironmentVariable("DORVIRA_MENSAJES") ?? Path.Combine(Path.GetTempPath(), "dorvira-mensajes.jsonl");
var bloqueo = new object();
var ci = CultureInfo.InvariantCulture;

JsonArray Lista(string nombre) => datos[nombre].AsArray();
JsonNode Cp(string cp) => Lista("codigosPostales").FirstOrDefault(c => (string)c["cp"] == cp?.Trim());
JsonNode Ruta(string o, string d) => Lista("rutas").FirstOrDefault(r => (string)r["origen"] == o && (string)r["destino"] == d);
JsonNode Embarque(string t) => Lista("embarques").FirstOrDefault(e => (string)e["talon"] == t?.Trim().ToUpperInvariant());
JsonNode Factura(string talonOFolio) => Lista("facturas").LastOrDefault(f => !(bool)(f["sustituida"] ?? false)
    && ((string)f["talon"] == talonOFolio?.Trim().ToUpperInvariant() || (string)f["folio"] == talonOFolio?.Trim().ToUpperInvariant()));
IResult Json(JsonNode n) => Results.Text(n.ToJsonString(), "application/json");
string Q(HttpRequest r, string k) => r.Query[k].FirstOrDefault() ?? "";
bool RfcValido(string rfc) => Regex.IsMatch(rfc ?? "", @"^[A-ZÑ&]{3,4}\d{6}[A-Z0-9]{3}$");
decimal Num(JsonNode n) => n == null ? 0 : decimal.Parse(n.ToString(), ci);
async Task<JsonNode> Cuerpo(HttpRequest r) => JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync());

// Coupon in force for the route: exists, not expired, and the origin (when known) is one it applies to.
JsonNode Cupon(string codigo, string origen)
{
    var cupon = Lista("cupones").FirstOrDefault(c => (string)c["codigo"] == codigo?.Trim().ToUpperInvariant());
    if (cupon == null || DateTime.Parse((string)cupon["vigencia"], ci) < DateTime.Today) return null;
    var origenes = cupon["origenes"].AsArray();
    return string.IsNullOrEmpty(origen) || origenes.Count == 0 || origenes.Any(o => (string)o == origen) ? cupon : null;
}

var ws = app.MapGroup("/WS/AppMobile");

// Colonias of the origin CP, or of the destination CP when both are sent.
ws.MapGet("/wsColCotV1.php", (HttpRequest r) =>
{
    var destino = r.Query.ContainsKey("destinoCP") ? Q(r, "destinoCP") : r.Query.ContainsKey(" destinoCP") ? Q(r, " destinoCP") : null;
    var cp = Cp(destino ?? Q(r, "origenCP"));
    var respuesta = new JsonObject();
    if (cp != null) respuesta[destino == null ? "Origen" : "Destino"] = new JsonObject { ["colonias"] = cp["colonias"].DeepClone() };
    return Json(new JsonObject { ["respuesta"] = respuesta });
});

// Ground and air coverage of the route between the two postal codes.
ws.MapPost("/wsCobV1.php", async (HttpRequest r) =>
{
    var pedido = await Cuerpo(r);
    var origen = Cp((string)pedido["CP_Origen"]);
    var destino = Cp((string)pedido["CP_destino"]);
    var ruta = origen == null || destino == null ? null : Ruta((string)origen["ciudad"], (string)destino["ciudad"]);
    JsonObject Servicio(string tipo, string nombre)
    {
        var s = new JsonObject();
        if (ruta != null && (int)ruta[tipo] > 0)
        {
            s["ERRORES"] = 0;
            s["origen"] = (string)origen["ciudad"]; s["OrigenName"] = (string)origen["ciudadNombre"];
            s["destino"] = (string)destino["ciudad"]; s["DestinoName"] = (string)destino["ciudadNombre"];
        }
        else
        {
            s["ERRORES"] = 1;
            s["ERROR_FUERA_RUTA"] = true;
            var msg = origen == null || destino == null ? "Código postal sin cobertura" : $"La ruta {(string)origen["ciudadNombre"]} - {(string)destino["ciudadNombre"]} no tiene servicio {nombre}";
            s["Error"] = new JsonObject { ["error"] = "Sin cobertura", ["msg"] = msg };
        }
        return s;
    }
    JsonObject Parte(JsonNode cp) => cp == null ? new JsonObject() : new JsonObject
    {
        ["Poblacion"] = (string)cp["ciudadNombre"], ["estado"] = (string)cp["estado"], ["pais"] = (string)cp["pais"],
        ["clave_sucursal"] = (string)cp["sucursal"], ["nombre_sucursal"] = (string)cp["sucursalNombre"]
    };
    return Json(new JsonObject
    {
        ["respuesta"] = new JsonArray(new JsonObject
        {
            ["terrestre"] = Servicio("terrestre", "terrestre"), ["aereo"] = Servicio("aereo", "aéreo"),
            ["remitente"] = Parte(origen), ["destinatario"] = Parte(destino)
        })
    });
});

// Ground and air price of the packages in datosForm (real or volumetric weight, whichever is
// larger), with pickup, home delivery, insurance, coupon discount, IVA and IVA retention.
ws.MapPost("/wsCotV1.php", async (HttpRequest r) =>
{
    var pedido = await Cuerpo(r);
    var form = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery("?" + (string)pedido["datosForm"]);
    string F(string k) => form.TryGetValue(k, out var v) ? v.ToString() : "";
    decimal D(string k) => decimal.TryParse(F(k), NumberStyles.Number, ci, out var d) ? d : 0;
    var t = datos["tarifas"];
    decimal peso = 0;
    for (int i = 0; form.ContainsKey($"C[{i}]"); i++)
    {
        var cantidad = D($"C[{i}]");
        var real = cantidad * D($"P[{i}]");
        var volumen = cantidad * D($"L[{i}]") * D($"A[{i}]") * D($"T[{i}]") / Num(t["divisorVolumetrico"]);
        peso += Math.Max(real, volumen);
    }
    var origen = F("origen");
    var ruta = Ruta(origen, F("destino"));
    var cupon = Cupon(F("CodigoPromocion"), origen);
    JsonObject Precio(string tipo, string descripcion)
    {
        var dias = ruta == null ? 0 : (int)ruta[tipo];
        if (dias == 0 || peso <= 0)
            return new JsonObject { ["Existe"] = false, ["ErrorTitulo"] = "Sin servicio", ["ErrorMensaje"] = peso <= 0 ? "Capture el peso de los paquetes" : $"Sin servicio {descripcion} en la ruta" };
        var flete = Math.Round(Num(t[tipo]["base"]) + Num(t[tipo]["porKg"]) * peso, 2);
        var recoleccion = F("ChkRecoleccion") == "1" ? Num(t["recoleccion"]) : 0;
        var entrega = F("ChkEad") == "1" ? Num(t["entregaDomicilio"]) : 0;
        var seguro = Math.Round(D("ValDec") * Num(t["seguroPorcentaje"]) / 100, 2);
        var descuento = cupon == null ? 0 : Math.Round(flete * Num(cupon["descuento"]) / 100, 2);
        var importe = flete + recoleccion + entrega + seguro - descuento;
        var iva = Math.Round(importe * Num(t["iva"]), 2);
        var retencion = F("ChkRetIva") == "1" ? Math.Round(importe * Num(t["ivaRetenido"]), 2) : 0;
        var total = importe + iva - retencion;
        return new JsonObject
        {
            ["Existe"] = true, ["Descripcion"] = $"Servicio {descripcion} ({peso.ToString("0.##", ci)} kg)", ["Costo"] = total,
            ["flete"] = flete, ["recoleccion"] = recoleccion, ["entrega_ad"] = entrega, ["maniobras_ocurre"] = 0, ["seguro"] = seguro,
            ["dfc"] = 0, ["otros"] = 0, ["ead_foranea"] = 0, ["recoleccion_foranea"] = 0, ["t_importe"] = importe, ["t_descuento"] = descuento,
            ["iva"] = iva, ["iva_r_cliente"] = retencion, ["total"] = total, ["dias_transito"] = dias
        };
    }
    JsonNode dir(string cp) => Cp(cp) is JsonNode c ? $"{(string)c["sucursalNombre"]}, {(string)c["ciudadNombre"]}, {(string)c["estado"]}" : "";
    return Json(new JsonObject
    {
        ["result"] = new JsonArray(new JsonObject { ["terrestre"] = Precio("terrestre", "terrestre"), ["aereo"] = Precio("aereo", "aéreo") }),
        ["Dir"] = new JsonObject { ["Ori"] = dir(F("cpor")), ["Des"] = dir(F("cpdes")) },
        ["urlTerminos"] = (string)datos["urlTerminos"]
    });
});

ws.MapGet("/wsCuponV1.php", (HttpRequest r) =>
{
    var cupon = Cupon(Q(r, "codprom"), Q(r, "Origen"));
    return Json(cupon == null
        ? new JsonObject { ["status"] = false, ["cod"] = "", ["sMensajeError"] = "El cupón no existe, no está vigente o no aplica a la ruta" }
        : new JsonObject { ["status"] = true, ["cod"] = (string)cupon["codigo"] });
});

// Tracking: detail, last state, states with their progress keys, signature and evidence links.
ws.MapGet("/wsTraV2.php", (HttpRequest r) =>
{
    var e = Embarque(Q(r, "rastreo"));
    if (e == null)
        return Json(new JsonObject { ["respuesta"] = new JsonArray(new JsonObject { ["Error"] = new JsonObject { ["item"] = new JsonObject { ["msg"] = $"No se encontró información del talón {Q(r, "rastreo")}" } } }) });
    var estados = e["estados"].AsArray();
    var ultimo = estados.Last();
    string Nombre(string ciudad) => (string)Lista("codigosPostales").First(c => (string)c["ciudad"] == ciudad)["ciudadNombre"];
    JsonObject Urls(string k) => new JsonObject { ["url"] = e[k].DeepClone(), ["download"] = e[k].DeepClone() };
    var entregado = (string)ultimo["clave"] == "07";
    return Json(new JsonObject
    {
        ["respuesta"] = new JsonArray(new JsonObject
        {
            ["rastrear"] = "1", ["talon"] = (string)e["talon"], ["servicio"] = "PAQUETERIA",
            ["detalle"] = new JsonObject { ["item"] = new JsonObject
            {
                ["TALON"] = (string)e["talon"], ["FECHA_DE_EMBARQUE"] = (string)e["fecha"], ["PESO"] = (string)e["peso"], ["PIEZAS"] = (string)e["piezas"],
                ["ESTADO_TALON"] = (string)ultimo["estado"], ["RECIBIO"] = entregado ? (string)e["recibio"] : "",
                ["ORIGEN"] = Nombre((string)e["origen"]), ["DESTINO"] = Nombre((string)e["destino"]),
                ["FACTURA"] = (string)Factura((string)e["talon"])?["folio"] ?? ""
            } },
            ["ultimo_estado"] = new JsonObject { ["estado"] = (string)ultimo["estado"], ["sucursal"] = (string)ultimo["sucursal"], ["fecha"] = (string)ultimo["fecha"], ["recibio"] = entregado ? (string)e["recibio"] : "" },
            ["estados"] = new JsonObject { ["item"] = new JsonArray(estados.Select(s => (JsonNode)new JsonObject
            {
                ["estado"] = (string)s["estado"], ["sucursal"] = (string)s["sucursal"], ["fecha"] = (string)s["fecha"], ["estadoembarque"] = (string)s["clave"]
            }).ToArray()) },
            ["firma"] = new JsonObject { ["cantidad"] = e["firma"].AsArray().Count, ["firma"] = Urls("firma") },
            ["evidencia"] = new JsonObject
            {
                ["evidencia"] = new JsonObject { ["PDF"] = Urls("evidenciaPdf"), ["IMG"] = Urls("evidenciaImg") },
                ["acuse"] = new JsonObject { ["PDF"] = Urls("acusePdf"), ["IMG"] = Urls("acuseImg") },
                ["cantidad_evi"] = new JsonObject { ["PDF"] = e["evidenciaPdf"].AsArray().Count, ["IMG"] = e["evidenciaImg"].AsArray().Count },
                ["cantidad_acu"] = new JsonObject { ["PDF"] = e["acusePdf"].AsArray().Count, ["IMG"] = e["acuseImg"].AsArray().Count }
            }
        })
    });
});

// Contact form: every field checked, then the message is stored.
ws.MapPost("/wsContV1.php", async (HttpRequest r) =>
{
    var m = await Cuerpo(r);
    string C(string k) => ((string)m[k] ?? "").Trim();
    string error = C("nombre").Length < 3 ? "NOMBRE INVALIDO"
        : !Regex.IsMatch(C("email"), @"^[^@\s]+@[^@\s]+\.[A-Za-z]{2,}$") ? "CORREO INVALIDO"
        : C("telefono").Length < 6 ? "TELEFONO INVALIDO"
        : C("poblacion").Length < 3 ? "POBLACION INVALIDA"
        : C("mensaje").Length < 3 || C("mensaje") == "Introduce tus comentarios..." ? "MENSAJE INVALIDO"
        : !Regex.IsMatch(C("asunto"), "^0[1-6]$") ? "ASUNTO INVALIDO" : null;
    if (error == null)
        lock (bloqueo) File.AppendAllText(mensajes, m.ToJsonString() + Environment.NewLine);
    return Json(new JsonObject { ["RestEmail"] = new JsonObject { ["msn"] = error ?? "GRACIAS POR SUS COMENTARIOS. NOS COMUNICAREMOS CON USTED" } });
});

// Re-invoicing: invoice data of a shipment whose amount matches, RFC check, and the new invoice.
ws.MapGet("/wsRefTalV1.php", (HttpRequest r) =>
{
    switch (Q(r, "action"))
    {
        case "ValidaRFC":
            var valido = RfcValido(Q(r, "rfc").Trim().ToUpperInvariant());
            return Json(new JsonObject { ["valido"] = valido, ["mensaje"] = valido ? "" : "Clave de RFC inválida" });
        case "Datos":
            lock (bloqueo)
            {
                var f = Factura(Q(r, "talon"));
                decimal.TryParse(Q(r, "importe"), NumberStyles.Number, ci, out var importe);
                string motivo = f == null ? $"No existe factura para el talón {Q(r, "talon")}"
                    : Num(f["total"]) != importe ? "El importe no coincide con el total de la factura<br>" : null;
                var formulario = new JsonObject();
                if (motivo == null)
                {
                    foreach (var k in new[] { "folio", "talon", "TTalon", "IdCliente", "FDocumentacion", "razonSocial", "rfc", "cuentaBanco" }) formulario[k] = (string)f[k];
                    formulario["IvaRCli"] = Num(f["ivaRetenido"]).ToString(ci);
                    formulario["ImportE"] = Num(f["total"]).ToString(ci);
                    formulario["IvaOld"] = Num(f["iva"]).ToString(ci);
                    foreach (var c in datos["catalogos"].AsObject()) formulario[c.Key] = c.Value.DeepClone();
                }
                formulario["return"] = new JsonObject { ["success"] = motivo == null, ["msn"] = motivo ?? "", ["Case"] = motivo == null ? "1" : "0" };
                var respuesta = new JsonObject { ["formulario"] = formulario };
                if (motivo == null)
                {
                    respuesta["remitente"] = f["remitente"].DeepClone();
                    respuesta["destinatario"] = f["destinatario"].DeepClone();
                    respuesta["talon"] = new JsonObject
                    {
                        ["subtotal"] = Num(f["subtotal"]).ToString("0.00", ci), ["iva"] = Num(f["iva"]).ToString("0.00", ci),
                        ["iva_r_cliente"] = Num(f["ivaRetenido"]).ToString("0.00", ci), ["total"] = Num(f["total"]).ToString("0.00", ci),
                        ["Detalle"] = f["conceptos"].DeepClone()
                    };
                }
                return Json(respuesta);
            }
        case "Guardar":
            lock (bloqueo)
            {
                var f = Factura(Q(r, "folio"));
                var rfc = Q(r, "rfc").Trim().ToUpperInvariant();
                var cat = datos["catalogos"];
                bool En(string catalogo, string campo, string valor) => cat[catalogo].AsArray().Any(c => (string)c[campo] == valor);
                string motivo = f == null || (string)f["talon"] != Q(r, "talon") ? "<b>La factura no corresponde al talón</b>"
                    : Q(r, "razon").Trim().Length == 0 ? "Falta la razón social"
                    : !RfcValido(rfc) ? $"El RFC <b>{rfc}</b> no tiene un formato válido"
                    : !En("tipoSustitucion", "Clave", Q(r, "tipoSustitucion")) || !En("metodo_pago", "Clave", Q(r, "metodoPago"))
                      || !En("usoCfdi", "Clave", Q(r, "usoCfdi")) || !En("tipoPago", "Clave", Q(r, "tipoPago")) || !En("retieneIva", "valor", Q(r, "iva")) ? "Datos del catálogo inválidos"
                    : Q(r, "tipoSustitucion") == "01" && (bool)f["complemento"] ? "La factura ya tiene complemento de pago;<br> no puede sustituirse con nota de crédito"
                    : null;
                var resultado = new JsonObject { ["msn"] = motivo ?? "Refacturación realizada", ["success"] = motivo == null, ["Case"] = motivo == null ? "999" : "100", ["talon"] = Q(r, "talon") };
                if (motivo == null)
                {
                    var nueva = f.DeepClone();
                    var numero = Lista("facturas").Max(x => int.Parse(((string)x["folio"]).Substring(1))) + 1;
                    nueva["folio"] = "F" + numero;
                    nueva["razonSocial"] = Q(r, "razon").Trim();
                    nueva["rfc"] = rfc;
                    nueva["cuentaBanco"] = Q(r, "cuentaBanc");
                    nueva["complemento"] = false;
                    var retiene = Q(r, "iva") == "1";
                    nueva["ivaRetenido"] = retiene ? Math.Round(Num(f["subtotal"]) * Num(datos["tarifas"]["ivaRetenido"]), 2) : 0;
                    nueva["total"] = Num(f["subtotal"]) + Num(f["iva"]) - Num(nueva["ivaRetenido"]);
                    f["sustituida"] = true;
                    Lista("facturas").Add(nueva);
                    resultado["folio"] = (string)nueva["folio"];
                    resultado["serie"] = (string)nueva["serie"];
                    resultado["importe"] = Num(nueva["total"]).ToString("0.00", ci);
                }
                return Json(new JsonObject { ["val"] = motivo == null ? "1" : "0", ["formulario"] = resultado });
            }
    }
    return Results.BadRequest();
});

// Waybill, invoice and payment complement of a shipment or folio, and the talon/folio check.
ws.MapGet("/wsDownFacV1.php", (HttpRequest r) =>
{
    lock (bloqueo)
    {
        var docs = (string)datos["urlDocumentos"];
        if (Q(r, "action") == "Validar")
        {
            var fv = Factura(Q(r, "f"));
            var ok = fv != null && (string)fv["talon"] == Q(r, "t").Trim().ToUpperInvariant();
            return Json(new JsonObject { ["Error"] = !ok, ["talon"] = Q(r, "t"), ["folio"] = Q(r, "f"), ["ErrorMsn"] = ok ? "" : "El talón y el folio no corresponden" });
        }
        var v = Q(r, "v");
        var f = Factura(v);
        var e = Embarque(f == null ? v : (string)f["talon"]);
        var noHay = $"No se encontró información del talón/folio {v}";
        JsonObject Doc(JsonNode existe, string tipo) => existe == null
            ? new JsonObject { ["Error"] = true, ["talon"] = (string)e?["talon"], ["ErrorMsn"] = f == null && e != null ? $"El talón {v} no tiene {tipo}" : noHay }
            : new JsonObject
            {
                ["Error"] = false, ["talon"] = (string)f["talon"], ["folio"] = (string)f["folio"], ["importe"] = Num(f["total"]).ToString("0.00", ci),
                ["URL"] = new JsonObject { ["PDF"] = $"{docs}/{tipo}/{(string)f["folio"]}.pdf", ["XML"] = $"{docs}/{tipo}/{(string)f["folio"]}.xml" }
            };
        return Json(new JsonObject
        {
            ["cartaPorte"] = e == null ? new JsonObject { ["Error"] = true, ["ErrorMsn"] = noHay }
                : new JsonObject { ["Error"] = false, ["talon"] = (string)e["talon"], ["URL"] = $"{docs}/cartaporte/{(string)e["talon"]}.pdf" },
            ["factura"] = Doc(f, "factura"),
            ["complemento"] = Doc(f != null && (bool)f["complemento"] ? f : null, "complemento")
        });
    }
});

// Pickup flag, and pickup week days (S/N from Monday) and holidays of the origin.
ws.MapGet("/wsConfGuiaV1.php", (HttpRequest r) =>
{
    if (Q(r, "action") == "BanderaRecoleccion") return Json(new JsonObject { ["bandera"] = (bool)datos["banderaRecoleccion"] });
    var reco = datos["recolecciones"][Q(r, "origen")];
    if (reco == null) return Results.Text("");
    var nombres = new[] { "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado", "Domingo" };
    var dias = (string)reco["dias"];
    return Json(new JsonObject
    {
        ["dias_reco_bd"] = dias, ["dias_reco"] = string.Join(", ", nombres.Where((n, i) => dias[i] == 'S')),
        ["recolecciones"] = (string)reco["horario"], ["dias_asueto"] = reco["asuetos"].DeepClone()
    });
});

// Branches: all of them, or those in a state, or those near a position.
ws.MapGet("/wsSucV1.php", (HttpRequest r) =>
{
    JsonNode Mapa(JsonNode s) => $"https://maps.example/?q={Num(s["latitud"]).ToString(ci)},{Num(s["longitud"]).ToString(ci)}";
    if (Q(r, "action") == "Sucursales")
        return Json(new JsonObject { ["result"] = new JsonArray(new JsonObject { ["Oficialias"] = new JsonArray(Lista("sucursales").Select(s => (JsonNode)new JsonObject
        {
            ["Nombre"] = (string)s["nombre"], ["Mapa"] = Mapa(s), ["Estado"] = (string)s["estado"]
        }).ToArray()) }) });
    IEnumerable<JsonNode> elegidas;
    if (Q(r, "estado") != "")
        elegidas = Lista("sucursales").Where(s => (string)s["estado"] == Q(r, "estado"));
    else
    {
        double lat = double.Parse(Q(r, "latitud"), ci), lon = double.Parse(Q(r, "longitud"), ci);
        double Km(JsonNode s)
        {
            double Rad(double g) => g * Math.PI / 180;
            double dLat = Rad((double)s["latitud"] - lat), dLon = Rad((double)s["longitud"] - lon);
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Rad(lat)) * Math.Cos(Rad((double)s["latitud"])) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
        elegidas = Lista("sucursales").Where(s => Km(s) <= (double)datos["radioCercanasKm"]).OrderBy(Km);
    }
    return Json(new JsonObject { ["Respuesta"] = new JsonArray(elegidas.Select(s => (JsonNode)new JsonObject
    {
        ["nombre"] = (string)s["nombre"], ["domicilio"] = (string)s["domicilio"], ["cp"] = (string)s["cp"], ["tipo"] = (string)s["tipo"],
        ["mapa"] = Mapa(s), ["telefonos"] = string.Join(", ", s["telefonos"].AsArray().Select(t => (string)t)), ["arrayTelefonos"] = s["telefonos"].DeepClone(),
        ["horaAtencion"] = s["horaAtencion"].DeepClone(), ["horaLimite"] = s["horaLimite"].DeepClone(),
        ["latitud"] = s["latitud"].DeepClone(), ["longitud"] = s["longitud"].DeepClone()
    }).ToArray()) });
});

app.Run();
