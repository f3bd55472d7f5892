/*
 * Checks business-layer rules that run without a back-end server. The login tests set the shared
 * InitSettingBll.LoginData and QuayVeBll.AdminApiUrl before calling QuayVeBll.XacNhanXuatVe, and
 * expect a refusal message. The other tests call the static Util helpers directly with fixed
 * inputs.
 */
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Dto.LoginDto;
using SelviDex.Dto.QuayVeSettingDto;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>The business layer's own rules that need no server.</summary>
    public class BusinessRuleTests
    {
        [Fact]
        public void CallWithoutLoginIsRefusedBeforeAnyRequest()
        {
            // With no login data, the call must return isOK 0 and the login message rather than an
            // error from contacting the unreachable address.
            InitSettingBll.LoginData = null;
            QuayVeBll.AdminApiUrl = "http://127.0.0.1:1/api/admin";
            var result = QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput());
            Assert.Equal(0, result.isOK);
            Assert.Equal("Khong co thong tin dang nhap", result.msg);
        }

        [Fact]
        public void ExpiredLoginIsRefused()
        {
            // The token expired a minute ago, so the expiry check alone must refuse the call.
            InitSettingBll.LoginData = new LoginOutput { data = new LoginData { accessToken = "x", expiresAt = DateTime.Now.AddMinutes(-1) } };
            QuayVeBll.AdminApiUrl = "http://127.0.0.1:1/api/admin";
            var result = QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput());
            // The shared login is cleared before asserting, so a failing assertion cannot leave an
            // expired login in place for other tests.
            InitSettingBll.LoginData = null;
            Assert.Equal("Het phien dang nhap", result.msg);
        }

        [Fact]
        public void ParserCCCDReadsTheScannedFields()
        {
            // The seven scanned fields are joined by this separator. The expected result is the
            // first, fourth and seventh fields concatenated.
            string sep = "\u0010Ü";
            string data = string.Join(sep, new[] { "001099012345", "", "NGUYEN VAN A", "01011990", "Nam", "Ha Noi", "15062021" });
            Assert.Equal("001099012345" + "01011990" + "15062021", Util.ParserCCCD(data));
            // An ID field shortened to ten digits makes the parser return an empty string.
            Assert.Equal(string.Empty, Util.ParserCCCD(data.Replace("001099012345", "0010990123")));
            // One extra leading character still yields the same three fields.
            Assert.Equal("001099012345" + "01011990" + "15062021", Util.ParserCCCD("0" + data));
            // An ID with no separators yields an empty string.
            Assert.Equal(string.Empty, Util.ParserCCCD("001099012345"));
        }

        [Fact]
        public void GetDayofWeekNamesVietnameseDays()
        {
            Assert.Equal("Chủ nhật", Util.GetDayofWeek(DayOfWeek.Sunday));
            Assert.Equal("Thứ 3", Util.GetDayofWeek(DayOfWeek.Tuesday));
            Assert.Equal("Thứ 2", Util.GetDayofWeek(DayOfWeek.Monday));
        }
    }
}
