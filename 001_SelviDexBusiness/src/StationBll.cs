using SelviDex.Dto.StationDto;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text.Json;
using System.Text;
using SelviDex.Dto.QuayVeSettingDto;

namespace SelviDex.Business
{
    /// <summary>
    /// Every call builds its own HttpClient and blocks on the reply, so the calling thread waits
    /// for the whole round trip.
    /// </summary>
    public static class StationBll
    {
        /// <summary>
        /// This must be set before any call, since every request URL is built from it.
        /// </summary>
        public static string AdminApiUrl { get; set; }
        /// <summary>
        /// Posts the station id as JSON and returns the station details, or a failure with a
        /// message.
        /// </summary>
        public static StationOutput GetStationByID(int? StationID)
        {
            var output = new StationOutput();
            // When there is no login data, a failure is returned before any request is sent.
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            else
            {
                var token = InitSettingBll.LoginData.data.accessToken;
                var url = "QuayVe/GetStationByID";
                // AdminApiUrl must have no trailing slash: a base of "host" gives
                // "host/QuayVe/GetStationByID".
                var requestUrl = string.Format((AdminApiUrl + "/{0}"), url);
                try
                {
                    using (var httpClient = new HttpClient())
                    {
                        var input = new GetStationInput()
                        {
                            StationId = StationID
                        };

                        string jsonContent = JsonSerializer.Serialize(input);
                        var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

                        // Thêm token vào tiêu đề của yêu cầu HTTP
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                        // Gửi yêu cầu HTTP đến API riêng biệt
                        var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();

                        // Any non-2xx reply is reported as expired access with no exception,
                        // whatever the actual HTTP code was.
                        if (response.IsSuccessStatusCode)
                        {
                            // Đọc phản hồi từ API và chuyển đổi thành thông tin phù hợp để xử lý 
                            string responseContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                            var result = JsonSerializer.Deserialize<StationDataWrap>(responseContent);

                            if(result != null)
                            {
                                // The body carries its own status apart from the HTTP code, so a
                                // 2xx reply can still hold a failure; that case is thrown to the
                                // caller rather than reported through the output.
                                if(result.status != 200)
                                {
                                    throw new Exception($"Khong lay duoc StationID {StationID}");
                                }
                            }

                            // A missing body, data or station still counts as success, so callers must
                            // check station for null even when successed is true.
                            output.station = result != null && result.data != null && result.data.station != null ? result.data.station : null;
                            output.successed = true;
                        }
                        else
                        {
                            output.successed = false;
                            output.errorMessage = "Het han truy cap";
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return output;
            }

        }

        /// <summary>
        /// Fetches all stations grouped by line, split into the 2A and 31 lists.
        /// </summary>
        public static ListStationOutput GetListStationByTuyen()
        {
            var output = new ListStationOutput();
            string? token = String.Empty;

            var url = "QuayVe/GetAllStationByTuyen";
            var requestUrl = string.Format((AdminApiUrl + "/{0}"), url);
               try
               {
                   using (var httpClient = new HttpClient())
                   {

                       // Thêm token vào tiêu đề của yêu cầu HTTP
                       httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                       // Gửi yêu cầu HTTP đến API riêng biệt
                       var response = httpClient.PostAsync(requestUrl, null).GetAwaiter().GetResult();

                       if (response.IsSuccessStatusCode)
                       {
                        // Đọc phản hồi từ API và chuyển đổi thành thông tin phù hợp để xử lý 
                        string responseContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var result = JsonSerializer.Deserialize<ListStationDataWrap>(responseContent);

                        // A null body, a non-200 status in the body and a missing data are all thrown,
                        // unlike a non-2xx HTTP reply, which only clears successed.
                        if (result == null || result.status != 200 || result.data == null)
                        {
                            throw new Exception("Khong lay duoc danh sach ga theo tuyen");
                        }
                        // Both line lists come from the wrapper's data and are copied over as they
                        // are.
                        output.tuyen2A = result.data.tuyen2A;
                        output.tuyen31 = result.data.tuyen31;
                        output.successed = true;
                    }
                       else
                       {
                           output.successed = false;
                       }
                   }
               }
               catch (Exception ex)
               {
                   throw ex;
               }
               return output;
        }

        /// <summary>
        /// Posts the fare input as JSON and returns the stations that can be reached at that price.
        /// </summary>
        public static ListStationOutput GetListGaByPrice(ListGaPriceInput input)
       {
            var output = new ListStationOutput();

            // With no login data, a failure is returned without calling the service.
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            else
            {
                var token = InitSettingBll.LoginData.data.accessToken;

                var url = "QuayVe/GetListGaByPrice";
                var requestUrl = string.Format((AdminApiUrl + "/{0}"), url);
                try
                {
                    using (var httpClient = new HttpClient())
                    {
                        string jsonContent = JsonSerializer.Serialize(input);
                        var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

                        // Thêm token vào tiêu đề của yêu cầu HTTP
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                        // Gửi yêu cầu HTTP đến API riêng biệt
                        var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();

                        if (response.IsSuccessStatusCode)
                        {
                            // Đọc phản hồi từ API và chuyển đổi thành thông tin phù hợp để xử lý 
                            string responseContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                            // This endpoint returns a bare JSON array of stations with no status
                            // wrapper, unlike the other two calls.
                            var list = JsonSerializer.Deserialize<List<SelviDex.Entities.Station>>(responseContent);

                            // A body that deserializes to null is thrown with the requested price
                            // in the message.
                            if (list == null)
                            {
                                throw new Exception($"Khong lay duoc danh sach ga theo gia {input.Price.Value.ToString()}");
                            }

                            // Stations reachable at the given fare are placed in tuyen2A, so
                            // callers read the result from that list.
                            output.tuyen2A = list;
                            output.successed = true;
                        }
                        else
                        {
                            output.successed = false;
                            output.errorMessage = "Het han truy cap";
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return output;
            }
        }
            

    }
}
