namespace Midgard_Lernprogramm_wpf_v1
{
    /// <summary>
    /// One row of the list dgListe; the DataGrid columns bind to these properties.
    /// </summary>
    public class Listensatz
    {
        public int dgId { get; set; }
        public string dgLernen { get; set; }
        public string dgErfahrung { get; set; }
        public string dgGold { get; set; }
        public string dgTage { get; set; }
    }
}
