/*
 * Fetches reference data for the ticket counter from the admin API at AdminApiUrl: lines, product
 * types, category types, price tables and single prices. Every method follows one sequence. It
 * first checks that InitSettingBll.LoginData holds login data and takes its access token as a
 * bearer header. It then builds the URL from AdminApiUrl and a fixed route, sends a GET or POST,
 * and deserializes the JSON reply. Failures take two shapes: a missing login or a non-2xx status
 * comes back as successed false with an errorMessage, while a null body or a body status other
 * than 200 throws. The three single-price methods also return successed false when the reply
 * reports no content length.
 */
using SelviDex.Dto.LineDto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;

namespace SelviDex.Business
{
    public static  class DanhMucBll
    {
        /// <summary>
        /// Base address shared by every route below; each URL is AdminApiUrl, a slash and the
        /// route, so "X" gives "X/QuayVe/GetListLine".
        /// </summary>
        public static string AdminApiUrl { get; set; }    

        /// <summary>
        /// The only method here that uses GET; it sends just the bearer header and no body.
        /// </summary>
        public static LineOutput GetAllLines()
        {
            var output = new LineOutput();
            // Without LoginData or its data there is no token, so failure is reported through the
            // output and no request is made; the message differs from the expired-access one so
            // callers can tell the cases apart.
            if(InitSettingBll.LoginData == null || InitSettingBll.LoginData.data==null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            // Read on every call rather than cached, so a token replaced in InitSettingBll after a
            // new login is picked up by the next request.
            string token= InitSettingBll.LoginData.data.accessToken;

            

            string url = "QuayVe/GetListLine";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // The header is set on a client created for this one call, so it never leaks
                    // into other requests.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.GetAsync(sUrl).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<LineData>(content);
                        // A null body and a body status other than 200 both throw; the catch below
                        // rethrows, so callers must handle both exceptions and successed false.
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception("Khong lay duoc danh sach tuyen");
                        else
                        {
                            // A reply with no data or no lineEntities still counts as success and
                            // leaves lineEntities null, so callers must handle null as well as an
                            // empty list.
                            output.lineEntities = dtoResult.data!=null && dtoResult.data.lineEntities!=null ? dtoResult.data.lineEntities : null;
                            output.successed = true;

                        }
                    }
                    else
                    {
                        // Every non-2xx status, 401 and 500 alike, gets this same fixed
                        // errorMessage and raises no exception.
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


        /// <summary>
        /// The ticket type is wrapped in GetProductTypesByLoaiVeInput and posted as the JSON body;
        /// a null LoaiVe is passed through as is.
        /// </summary>
        public static ListProductTypeOutput GetProductTypesByLoaiVe(int? LoaiVe)
        {
            var output = new ListProductTypeOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            string token = InitSettingBll.LoginData.data.accessToken;



            string url = "QuayVe/GetProductTypesByLoaiVe";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);

            var input = new GetProductTypesByLoaiVeInput()
            {
                LoaiVe= LoaiVe,
            };
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<ListProductTypeData>(content);
                        // When LoaiVe is null the concatenation in the message adds nothing, so
                        // the text ends right after the fixed words.
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception("Khong lay duoc loai san pham ve voi loai "+LoaiVe);
                        else
                        {
                            // data is copied unchanged, so a null list with body status 200 still
                            // sets successed to true.
                            output.Items = dtoResult.data ;
                            output.successed = true;

                        }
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

        /// <summary>
        /// Posts with null content, so the request has no body and only the bearer header
        /// identifies the caller.
        /// </summary>
        public static ListCatoryTypeOutput GetAllCategoryType()
        {
            var output = new ListCatoryTypeOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            string token = InitSettingBll.LoginData.data.accessToken;



            string url = "QuayVe/GetAllCategoryType";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);

            
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.PostAsync(sUrl, null).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<CategoryTypeData>(content);
                        // Same rule as the other list methods: the body status must be exactly
                        // 200, otherwise an exception is thrown rather than returned.
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception("Khong lay duoc danh sach loai doi tuong");
                        else
                        {
                            output.Items = dtoResult.data;
                            output.successed = true;

                        }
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


        /// <summary>
        /// Packs the three integers into GetAllPriceByProducTypeInput; LoaiBangGia is sent with the
        /// request but, unlike the other two, is not named in the failure message.
        /// </summary>
        public static QuayVeAllPriceOutput GetAllPriceByProducType(int CategoryType,int ProductType, int LoaiBangGia)
        {
            var output = new QuayVeAllPriceOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            string token = InitSettingBll.LoginData.data.accessToken;



            string url = "QuayVe/GetAllPriceByProducType";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);

            var input =new  GetAllPriceByProducTypeInput()
            {
                CategoryType= CategoryType,
                ProductType = ProductType,
                LoaiBangGia= LoaiBangGia,
            };
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<QuayVeAllPriceData>(content);
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception($"Khong duoc bang gia san pham voi categoryType: {CategoryType} va ProductType: {ProductType}");
                        else
                        {
                            // priceList receives data unchanged; as elsewhere, null data with
                            // status 200 still counts as success.
                            output.priceList = dtoResult.data;
                            output.successed = true;

                        }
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
        /// <summary>
        /// Posts the caller's ProductPriceGaInput as given and returns one price in item, not a
        /// list. Unlike the list methods, it treats a reply without content as a soft failure.
        /// </summary>
        public static ProductPriceOutput GetPriceByGaDiDen(ProductPriceGaInput input)
        {
            var output = new ProductPriceOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            string token = InitSettingBll.LoginData.data.accessToken;



            string url = "QuayVe/GetPriceByGaDiDen";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);

            
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    // Inside the 2xx branch the Content-Length header is checked before reading. A
                    // missing header (length unknown, as with a chunked reply) or a zero length
                    // returns successed false with a no-data message, and the body is never
                    // parsed.
                    if (response.IsSuccessStatusCode)
                    {
                        // Check if the response has content
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            output.successed = false;
                            output.errorMessage = "Không có dữ liệu";
                            // Returning from inside the using block still disposes the client.
                            return output; // No content to process
                        }

                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<ProductPriceData>(content);
                        // Reached only when the header reported at least one byte; the station ids
                        // in the message come from the input, not from the reply.
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception($"Khong duoc bang gia san pham voi ga di: {input.StationFromId} va ga den: {input.StationToId}");
                        else
                        {
                            output.item= dtoResult.data;
                            output.successed = true;

                        }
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

        /// <summary>
        /// Same flow as GetPriceByGaDiDen, including the content-length check, with a zone pair as
        /// input and the GetPriceByZone route.
        /// </summary>
        public static ProductPriceOutput GetPriceByZone(ProductPriceZoneInput input)
        {
            var output = new ProductPriceOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            string token = InitSettingBll.LoginData.data.accessToken;



            string url = "QuayVe/GetPriceByZone";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);


            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        // Check if the response has content
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            output.successed = false;
                            output.errorMessage = "Không có dữ liệu";
                            return output; // No content to process
                        }

                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<ProductPriceData>(content);
                        // The error text names ZoneFromId and ZoneToId so a failed lookup can be
                        // traced to its input pair.
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception($"Khong duoc bang gia san pham voi zone di: {input.ZoneFromId} va zone den: {input.ZoneToId}");
                        else
                        {
                            output.item = dtoResult.data;
                            output.successed = true;

                        }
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



        /// <summary>
        /// Same flow again, for a pair of line ids. The three price methods differ only in input
        /// type, route and error text, so a change to a shared step has to be made in all three.
        /// </summary>
        public static ProductPriceOutput GetPriceByTuyen(ProductPriceTuyenInput input)
        {
            var output = new ProductPriceOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.successed = false;
                output.errorMessage = "Khong co thong tin dang nhap";
                return output;
            }
            string token = InitSettingBll.LoginData.data.accessToken;



            string url = "QuayVe/GetPriceByTuyen";

            string sUrl = string.Format(AdminApiUrl + "/{0}", url);


            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        // Check if the response has content
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            output.successed = false;
                            output.errorMessage = "Không có dữ liệu";
                            return output; // No content to process
                        }

                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<ProductPriceData>(content);
                        if (dtoResult == null || dtoResult.status != 200)
                            throw new Exception($"Khong duoc bang gia san pham voi tuyen di: {input.TuyenFromId} va tuyen den: {input.TuyenToId}");
                        else
                        {
                            output.item = dtoResult.data;
                            output.successed = true;

                        }
                    }
                    else
                    {
                        // Non-2xx replies end here before the content-length check, so a 401 gets
                        // the access message, not the no-data one.
                        output.successed = false;
                        output.errorMessage = "Het han truy cap";
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Reached on success or on an HTTP failure status; body-level failures have already
            // left through the exception.
            return output;
        }
    }
}
