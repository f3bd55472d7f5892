namespace SelviDex.Dto.QuayVeSettingDto
{
    /// <summary>
    /// API envelope for zones, each carrying its own list of stations.
    /// </summary>
    public class QuayVeZoneResponse
    {
        public List<QuayVeZone> data { get; set; }
        public int? status { get; set; }
    }
}
