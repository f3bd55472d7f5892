using log4net;
using SelviDex.Dto.LoginDto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;

namespace IxroVio
{
    /// <summary>
    /// Process-wide state of the counter program: settings, the signed-in user, the counter's station
    /// and the catalogue lists the sale screens share. Filled by Program and the sign-in form.
    /// </summary>
    public static class GlobalData
    {
        public static ILog _log = LogManager.GetLogger(typeof(GlobalData));
        public static QuayVeSetting _setting = new QuayVeSetting();
        public static LoginOutput _LoginData;
        public static Station _station;
        public static List<Station> ListGaTuyen2A = new List<Station>();
        public static List<Station> ListGaTuyen31 = new List<Station>();
        public static List<Line> ListTuyen = new List<Line>();
        public static List<QuayVeZone> ListZone = new List<QuayVeZone>();
        public static QRAztechPrinter _QRPrinter;
    }
}
