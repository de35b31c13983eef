namespace dorvira.Modelo
{
    /// <summary>
    /// Packages of the guide request: what each contains and its figures from the quote. A package
    /// that was not quoted has a null content.
    /// </summary>
    public class InformacionSolicitudGuia
    {
        public string contenidoPaq1 { get; set; }
        public string contenidoPaq2 { get; set; }
        public string contenidoPaq3 { get; set; }
        public string contenidoPaq4 { get; set; }
        public int? paquete1 { get; set; }
        public int? paquete2 { get; set; }
        public int? paquete3 { get; set; }
        public int? paquete4 { get; set; }
        public decimal? pesoPaq1 { get; set; }
        public decimal? pesoPaq2 { get; set; }
        public decimal? pesoPaq3 { get; set; }
        public decimal? pesoPaq4 { get; set; }
        public decimal? largoPaq1 { get; set; }
        public decimal? largoPaq2 { get; set; }
        public decimal? largoPaq3 { get; set; }
        public decimal? largoPaq4 { get; set; }
        public decimal? anchoPaq1 { get; set; }
        public decimal? anchoPaq2 { get; set; }
        public decimal? anchoPaq3 { get; set; }
        public decimal? anchoPaq4 { get; set; }
        public decimal? altoPaq1 { get; set; }
        public decimal? altoPaq2 { get; set; }
        public decimal? altoPaq3 { get; set; }
        public decimal? altoPaq4 { get; set; }
    }
}
