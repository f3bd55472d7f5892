/*
 * Wraps calls to a remote HTTP user API behind synchronous static methods, each sending one action
 * path under UserApiUrl and mapping the reply onto a result DTO. Most methods first read the
 * shared session in InitSettingBll.LoginData. They refuse to call when it is missing or its
 * expiresAt has passed, and otherwise send its accessToken as a Bearer header; the methods in the
 * last region send no header and skip that check. Every call blocks on the async HttpClient
 * methods with GetAwaiter().GetResult(). A non-success status becomes a failure object with a
 * message, while network errors, malformed JSON and a literal null body surface as exceptions
 * rethrown to the caller.
 */
using SelviDex.Dto;
using SelviDex.Dto.QuayVeSettingDto;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text;
using System.Net.Http;

namespace SelviDex.Business
{
    /// <summary>
    /// Keeps no state between calls. The only shared data are UserApiUrl and the session read from
    /// InitSettingBll, so each call reads them afresh instead of caching anything.
    /// </summary>
    public static class QuayUserAPIVeBll
    {
        /// <summary>
        /// Base address put in front of every action path, and it must be set before any call. A
        /// base of X and the action QuayVe/GetListZone produce X/QuayVe/GetListZone. A trailing
        /// slash on the base is kept as is, giving two slashes in a row.
        /// </summary>
        public static string UserApiUrl { get; set; }

        /// <summary>
        /// Sends the input as a JSON body and, on a 2xx status, returns the server's
        /// QuayVeLongResult as it arrives. Missing or expired login and a non-success status come
        /// back as isOK 0 with a message instead.
        /// </summary>
        public static QuayVeLongResult XacNhanXuatVe(QuayVeXacNhanXuatVeInput input)
        {
            QuayVeLongResult outputMsg = new QuayVeLongResult();
            // Every path that returns below replaces this default message.
            outputMsg.isOK = 0;
            outputMsg.msg = "Chưa thực hiện";

            // Both the wrapper and its data must be present; testing LoginData first keeps the
            // .data access from throwing NullReferenceException when no login has happened yet.
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            // Compared with local DateTime.Now; a session whose expiresAt equals the current
            // instant still passes.
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "QuayVe/XacNhanXuatVe";
            // UserApiUrl is joined into the format text before formatting, so base X yields
            // X/QuayVe/XacNhanXuatVe.
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    // Set on this fresh client's defaults, so the header belongs only to this one
                    // request.
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    // Blocks the calling thread until the reply arrives; the using block disposes
                    // the client once the reply has been read.
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    // Any 2xx status takes this branch; every other status becomes a returned
                    // failure rather than an exception.
                    if (response.IsSuccessStatusCode)
                    {
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // No length check comes before this, so an empty body makes JsonSerializer
                        // throw, and that exception reaches the caller through the catch below.
                        // Property names are matched with the serializer's default case-sensitive
                        // rules.
                        var result = JsonSerializer.Deserialize<QuayVeLongResult>(responseData);
                        // Deserialize yields null only when the body is the JSON literal null;
                        // that case becomes an exception naming the input's stationId and
                        // stationToId.
                        if (result == null)
                        {
                            throw new Exception(string.Format("Khong xác nhận xuất vé thành công khách đi từ {0} đến {1}", input.stationId, input.stationToId));
                        }
                        else
                        {
                            // The server's own isOK and msg replace the local defaults entirely.
                            outputMsg = result;
                        }
                    }
                    else
                    {
                        // ReasonPhrase is appended as the server sent it and may be empty.
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from sending, reading or parsing, and the ones thrown above,
                // leaves this method. Only the login and status cases produce a returned failure.
                throw ex;
            }
            return outputMsg;
        }

        #region  Xác nhận xuất vé sử dụng khi mua vé online
        /// <summary>
        /// Asks the server by GET for the order named in the query string, with no body. For
        /// example, OrderId 42 builds QuayVe/XacNhanXuatVeCK_GenTicket?OrderId=42.
        /// </summary>
        public static QuayVeLongResult XacNhanXuatVe_GenTicket(long? OrderId)
        {
            QuayVeLongResult outputMsg = new QuayVeLongResult();
            outputMsg.isOK = 0;
            outputMsg.msg = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            // A null OrderId interpolates as an empty string, giving OrderId= with no value.
            string actionName = $"QuayVe/XacNhanXuatVeCK_GenTicket?OrderId={OrderId}";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    // The Bearer header is the only thing sent; no content type is set because the
                    // GET carries no body.
                    var response = httpClient.GetAsync(requestUrl).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<QuayVeLongResult>(responseData);
                        // Same null-literal rule as the POST variant; the exception text carries
                        // OrderId.
                        if (result == null)
                        {
                            throw new Exception(string.Format("Khong xác nhận xuất vé thành công theo yêu cầu {0}", OrderId));
                        }
                        else
                        {
                            outputMsg = result;
                        }
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
        /// <summary>
        /// GET request keyed by TicketId, whose query parameter is named
        /// XacNhanXuatVeCK_GenTicketTransaction exactly like the action. The server's
        /// QuayVeLongResult is returned unchanged on success.
        /// </summary>
        public static QuayVeLongResult XacNhanXuatVeCK_GenTicketTransaction(long? TicketId)
        {
            QuayVeLongResult outputMsg = new QuayVeLongResult();
            outputMsg.isOK = 0;
            outputMsg.msg = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            // A null TicketId leaves the parameter value empty, as with OrderId in the previous
            // method.
            string actionName = $"QuayVe/XacNhanXuatVeCK_GenTicketTransaction?XacNhanXuatVeCK_GenTicketTransaction={TicketId}";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.GetAsync(requestUrl).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<QuayVeLongResult>(responseData);
                        if (result == null)
                        {
                            throw new Exception(string.Format("khong sinh giao dich vao cho Ma ve {0}",  TicketId));
                        }
                        else
                        {
                            outputMsg = result;
                        }
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
        #endregion

        /// <summary>
        /// Posts the payment order and returns QuayVeMoMoOrderOutput, whose status lives in
        /// resultCode and message rather than isOK and msg.
        /// </summary>
        public static QuayVeMoMoOrderOutput RequestMoMoPayment(QuayVeMoMoOrderInput input)
        {
            QuayVeMoMoOrderOutput outputMsg = new QuayVeMoMoOrderOutput();
            // This method marks its own failures with resultCode 1. On success the deserialized
            // object is returned without change, so its resultCode comes from the server.
            outputMsg.resultCode = 1;
            outputMsg.message = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.resultCode = 1;
                outputMsg.message = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.resultCode = 1;
                outputMsg.message = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "Payment/CreatePaymentUrlMoMoWeb";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // As elsewhere, an empty body throws during parsing and a literal null
                        // body throws with input.orderId in the text.
                        var result = JsonSerializer.Deserialize<QuayVeMoMoOrderOutput>(responseData);
                        if (result == null)
                        {
                            throw new Exception(string.Format("Không gửi yêu cầu {0} thanh toán sang MoMo thành công", input.orderId));
                        }
                        else
                        {
                            outputMsg = result;
                        }
                    }
                    else
                    {
                        outputMsg.resultCode = 1;
                        outputMsg.message = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }

        /// <summary>
        /// Fetches one order and wraps it. OrderItem holds the parsed QuayVeOrderItem, and isOK is
        /// decided here as 1 or 0, not read from the server.
        /// </summary>
        public static QuayVeOrderOutput GetOrderByOrderId(QuayVeListTicketInput input)
        {
            QuayVeOrderOutput outputMsg = new QuayVeOrderOutput();
            // Starts at 1, unlike most methods here, but every path that returns overwrites both
            // fields, so callers never see this default.
            outputMsg.isOK = 1;
            outputMsg.msg = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "QuayVe/GetOrderByOrderId";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // A missing Content-Length header is treated like a zero-length body. Both
                        // give isOK 0 with a message naming orderId and skip parsing empty text,
                        // which would throw.
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            outputMsg.isOK = 0;
                            outputMsg.msg = string.Format("Không có thông tin của yêu cầu mua vé {0}", input.orderId);
                            return outputMsg;
                        }
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // A literal null body ends in an exception carrying orderId.
                        var result = JsonSerializer.Deserialize<QuayVeOrderItem>(responseData);
                        if (result == null)
                        {
                            throw new Exception(string.Format("Không gửi yêu cầu {0} thanh toán sang MoMo thành công", input.orderId));
                        }
                        else
                        {
                            // msg is cleared so callers can read an empty msg as success.
                            outputMsg.isOK = 1;
                            outputMsg.msg = string.Empty;
                            outputMsg.OrderItem = result;
                        }
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }

        /// <summary>
        /// Returns the tickets of an order, with isOK carrying the ticket count rather than a flag.
        /// </summary>
        public static QuayVeListTicketOutput ListTicketByOrderId(QuayVeListTicketInput input)
        {
            QuayVeListTicketOutput outputMsg = new QuayVeListTicketOutput();
            outputMsg.isOK = 0;
            outputMsg.msg = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "QuayVe/ListTicketByOrderId";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // Same length guard as GetOrderByOrderId: no length or zero length returns
                        // isOK 0 without parsing.
                        if(response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            outputMsg.isOK = 0;
                            outputMsg.msg = "Không có thông tin của vé";
                            return outputMsg;
                        }
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // Parsed straight into an IEnumerable; Count() and ToList() below both run
                        // over it.
                        var result = JsonSerializer.Deserialize<IEnumerable<QuayVeTicket>>(responseData);
                        if (result == null)
                        {
                            throw new Exception(string.Format("Khong lay vé theo yêu cầu số {0}", input.orderId));
                        }
                        // For example, a reply of three tickets gives isOK 3, a three-item tickets
                        // list and an empty msg. A reply of [] gives isOK 0 with a non-empty msg,
                        // which is how callers tell it from a login or status failure.
                        outputMsg.isOK = result.Count();
                        outputMsg.tickets = result.ToList();
                        outputMsg.msg = result.Count() <= 0 ? string.Format("Không có dữ liệu sử dụng của vé {0},", input.ticketId) : string.Empty;
                    }

                    else
                    {
                        // This failure message does not include ReasonPhrase, unlike most other
                        // methods here.
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Hết hạn truy cập hoặc không có quyền";
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
        /// <summary>
        /// Lists tickets in the date range posted in QuayVeListTicketDateInput; isOK follows the
        /// same count rule as ListTicketByOrderId.
        /// </summary>
        public static QuayVeListTicketOutput ListTicketByDate(QuayVeListTicketDateInput input)
        {
            QuayVeListTicketOutput outputMsg = new QuayVeListTicketOutput();
            outputMsg.isOK = 0;
            outputMsg.msg = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            // The action path is sent exactly as written here, so the server route must match it
            // character for character.
            string actionName = "QuayVe/ListTicketByByDate";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            outputMsg.isOK = 0;
                            outputMsg.msg = "Không có thông tin của vé";
                            return outputMsg;
                        }
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<IEnumerable<QuayVeTicket>>(responseData);
                        if (result == null)
                        {
                            // Both dates are written day-month-year with a 24-hour clock.
                            // fromDate.Value and toDate.Value throw InvalidOperationException if
                            // either is null, so this text can only be built when both are set.
                            throw new Exception(string.Format("Không có vé tu {0} den {1}", input.fromDate.Value.ToString("dd-MM-yyyy HH:mm:ss"), input.toDate.Value.ToString("dd-MM-yyyy HH:mm:ss")));
                        }
                        // A range with five tickets gives isOK 5; an empty range gives isOK 0.
                        outputMsg.isOK = result.Count();
                        outputMsg.tickets = result.ToList();
                        // The empty-range message reuses the same date format; a non-empty list
                        // clears msg.
                        outputMsg.msg = result.Count() > 0 ? string.Empty : string.Format("Không có vé tu {0} den {1}", input.fromDate.Value.ToString("dd-MM-yyyy HH:mm:ss"), input.toDate.Value.ToString("dd-MM-yyyy HH:mm:ss"));
                    }

                    else
                    {
                        outputMsg.isOK = 0;
                        // The reason phrase follows a colon here.
                        outputMsg.msg = "Hết hạn truy cập hoặc không có quyền: " + response.ReasonPhrase; 
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
        /// <summary>
        /// On success isOK is the number of transactions returned, so 0 means either failure or an
        /// empty list. Callers tell the two apart by msg.
        /// </summary>
        public static QuayVeListTicketTransactionOutput TicketTransactionByTicketId(QuayVeListTicketInput input)
        {
            // No defaults are set up front; every path that returns below assigns isOK and msg
            // itself.
            QuayVeListTicketTransactionOutput outputMsg = new QuayVeListTicketTransactionOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "QuayVe/TicketTransactionByTicketId";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // No length or zero length returns isOK 0 before any parse.
                        if(response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            outputMsg.isOK = 0;
                            outputMsg.msg = "Không có thông tin giao dịch";
                            return outputMsg;
                        }
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // A literal null body raises an exception, while an empty array yields
                        // isOK 0 with a message naming input.ticketId.
                        var result = JsonSerializer.Deserialize<IEnumerable<QuayVeTicketTransaction>>(responseData);
                        if (result == null)
                        {
                            throw new Exception("Khong lay duoc danh sach ga theo tuyen");
                        }
                        // The list is built once and isOK reads its Count, so the two always
                        // agree.
                        outputMsg.transactions = result.ToList();
                        outputMsg.isOK = outputMsg.transactions.Count;
                        outputMsg.msg = result.Count() <= 0 ? string.Format("Không có thông tin sử dụng của vé {0},", input.ticketId) : string.Empty;
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Het han truy cap";
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
        /// <summary>
        /// Same flow as TicketTransactionByTicketId, but posts a QuayVeLichSuGiaoDichInput to
        /// QuayVe/GetListLichSuDiLaiByHmac and returns QuayVeEMVTransaction rows. isOK again equals
        /// the row count.
        /// </summary>
        public static QuayVeEMVTransactionOutput TicketTransactionByHmac(QuayVeLichSuGiaoDichInput input)
        {
            QuayVeEMVTransactionOutput outputMsg = new QuayVeEMVTransactionOutput();
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "QuayVe/GetListLichSuDiLaiByHmac";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // An empty or length-less reply returns isOK 0 without parsing.
                        if(response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                        {
                            outputMsg.isOK = 0;
                            outputMsg.msg = "Không có thông tin giao dịch";
                            return outputMsg;
                        }
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<IEnumerable<QuayVeEMVTransaction>>(responseData);
                        if (result == null)
                        {
                            throw new Exception("Khong lay duoc danh sach ga theo tuyen");
                        }
                        outputMsg.transactions = result.ToList();
                        outputMsg.isOK = outputMsg.transactions.Count;
                        // The empty-list message is fixed and carries no value from the input.
                        outputMsg.msg = result.Count() <= 0 ? "Không có thông tin sử dụng của thể EMV" : string.Empty;
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        // The reason phrase is placed into the message through string.Format.
                        outputMsg.msg = string.Format("Het han truy cap do: {0}", response.ReasonPhrase);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }

        /// <summary>
        /// Loads the zone list with an authorized GET that has no body and stores it in ZoneItems.
        /// </summary>
        public static QuayVeZoneOutput GetListZone()
        {
            QuayVeZoneOutput outputMsg = new QuayVeZoneOutput();
            // As in GetOrderByOrderId, this starting 1 is overwritten on every path that returns.
            outputMsg.isOK = 1;
            outputMsg.msg = "Chưa thực hiện";

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Khong co thong tin dang nhap";
                return outputMsg;
            }
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                outputMsg.isOK = 0;
                outputMsg.msg = "Het phien dang nhap";
                return outputMsg;
            }
            string token = InitSettingBll.LoginData.data.accessToken;
            string actionName = "QuayVe/GetListZone";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    var response = httpClient.GetAsync(requestUrl).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // An empty or length-less reply is reported as isOK 0 and never parsed.
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0) 
                        {
                            outputMsg.isOK = 0;
                            outputMsg.msg = "Không lấy được danh sách Zone";
                            return outputMsg;
                        }    
                       
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<List<QuayVeZone>>(responseData);

                        if (result == null)
                        {
                            throw new Exception("Không lấy được danh sách Zone");
                        }
                        else
                        {
                            // Unlike the count-based methods, isOK is 1 for any parsed list, so a
                            // reply of [] gives isOK 1 and an empty ZoneItems.
                            outputMsg.isOK = 1;
                            outputMsg.msg = string.Empty;
                            outputMsg.ZoneItems = result;
                        }
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }

        #region Cửa vé tương tác tự động
        /// <summary>
        /// Posts the registration input and returns the server's QuayVeDangKyItem. Calls in this
        /// region attach no Bearer header and never look at InitSettingBll.LoginData, so they work
        /// before any login.
        /// </summary>
        public static QuayVeDangKyItem DangKy_GetThongTin(QuayVeDangKyInput input)
        {
            // Callers get this blank item back for an empty body and for a non-success status, so
            // those cases can only be told from a real reply by the item's contents.
            QuayVeDangKyItem outputMsg = new QuayVeDangKyItem();
            string actionName = "QuayVe/DangKy_GetThongTin";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    // No Authorization header is set on this client before the POST.
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // Returns the blank item without parsing.
                        if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
                            return outputMsg;

                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<QuayVeDangKyItem>(responseData);
                        // A literal null body throws with input.mac_address in the message.
                        if (result == null)
                        {
                            throw new Exception(string.Format("Đăng ký cửa vé có mac {0} không thành công", input.mac_address));
                        }
                        else
                        {
                            outputMsg = result;
                        }
                    }
                    else
                    {
                        // The status and reason phrase are not passed on; only the blank item
                        // returns.
                        return outputMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
		/// <summary>
		/// Same shape as DangKy_GetThongTin against QuayVe/DangKy_CheckThongTin, with the same
		/// blank item for empty or failed replies.
		/// </summary>
		public static QuayVeDangKyItem DangKy_CheckThongTin(QuayVeDangKyInput input)
		{
			QuayVeDangKyItem outputMsg = new QuayVeDangKyItem();
			string actionName = "QuayVe/DangKy_CheckThongTin";
			string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
			try
			{
				using (var httpClient = new HttpClient())
				{
					var json = JsonSerializer.Serialize(input);
					var content = new StringContent(json, Encoding.UTF8, "application/json");
					var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
					{
						if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
							return outputMsg;

						var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
						var result = JsonSerializer.Deserialize<QuayVeDangKyItem>(responseData);
						if (result == null)
						{
							throw new Exception(string.Format("Đăng ký cửa vé có mac {0} không thành công", input.mac_address));
						}
						else
						{
							outputMsg = result;
						}
					}
					else
					{
						return outputMsg;
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return outputMsg;
		}
		/// <summary>
		/// Submits the registration and returns the server's QuayVeIntResult unchanged on success.
		/// A failed status gives isOK 0 with ReasonPhrase appended.
		/// </summary>
		public static QuayVeIntResult DangKy_CuaVe(QuayVeDangKyInput input)
        {
            QuayVeIntResult outputMsg = new QuayVeIntResult();
            outputMsg.isOK = 0;
            outputMsg.msg = "Chưa thực hiện";

            string actionName = "QuayVe/DangKy_CuaVe";
            string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = JsonSerializer.Serialize(input);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // No length guard here, so an empty body reaches JsonSerializer and the
                        // resulting exception is rethrown.
                        var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        var result = JsonSerializer.Deserialize<QuayVeIntResult>(responseData);
                        if (result == null)
                        {
                            throw new Exception("Không đăng ký cửa vé thành công!");
                        }
                        else
                        {
                            // The server's isOK and msg are returned as received.
                            outputMsg = result;
                        }
                    }
                    else
                    {
                        outputMsg.isOK = 0;
                        outputMsg.msg = "Không đăng ký cửa vé thành công do: " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputMsg;
        }
		/// <summary>
		/// Posts QuayVeDongCaInput to QuayVe/QuayVe_DongCa. The flow and results mirror
		/// DangKy_CuaVe, including parsing without a length check.
		/// </summary>
		public static QuayVeIntResult CaBanVe_DongCa(QuayVeDongCaInput input)
		{
			QuayVeIntResult outputMsg = new QuayVeIntResult();
			outputMsg.isOK = 0;
			outputMsg.msg = "Chưa thực hiện";

			string actionName = "QuayVe/QuayVe_DongCa";
			string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
			try
			{
				using (var httpClient = new HttpClient())
				{
					var json = JsonSerializer.Serialize(input);
					var content = new StringContent(json, Encoding.UTF8, "application/json");
					var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
					{
						var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
						var result = JsonSerializer.Deserialize<QuayVeIntResult>(responseData);
						if (result == null)
						{
							throw new Exception("Không kết thúc ca bán vé thành công!");
						}
						else
						{
							outputMsg = result;
						}
					}
					else
					{
						outputMsg.isOK = 0;
						outputMsg.msg = "Không kết thúc ca bán vé thành công do: " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return outputMsg;
		}
		/// <summary>
		/// Posts the same QuayVeDongCaInput to look up a CaBanVeItem for input.nguoiMoCa and wraps
		/// it in CaBanVeItemResult, with isOK set locally.
		/// </summary>
		public static CaBanVeItemResult CaBanVe_GetItemByNguoiMoCa(QuayVeDongCaInput input)
		{
			CaBanVeItemResult outputMsg = new CaBanVeItemResult();
			outputMsg.isOK = 0;
			outputMsg.msg = "Chưa thực hiện";

			string actionName = "QuayVe/GetCaBanVeItemByNguoiMoCa";
			string requestUrl = string.Format(UserApiUrl + "/{0}", actionName);
			try
			{
				using (var httpClient = new HttpClient())
				{
					var json = JsonSerializer.Serialize(input);
					var content = new StringContent(json, Encoding.UTF8, "application/json");
					var response = httpClient.PostAsync(requestUrl, content).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
					{
						// An empty or length-less reply gives isOK 0 and a message naming
						// nguoiMoCa.
						if (response.Content.Headers.ContentLength == null || response.Content.Headers.ContentLength <= 0)
						{
							outputMsg.isOK = 0;
							outputMsg.msg = $"Không có thông tin ca bán vé của tài khoản {input.nguoiMoCa}";
							return outputMsg;
						}
						var responseData = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
						var result = JsonSerializer.Deserialize<CaBanVeItem>(responseData);
						if (result == null)
						{
							throw new Exception($"Không lấy được thông tin ca bán vé của tài khoản {input.nguoiMoCa} thành công");
						}
						else
						{
							// Any parsed item gives isOK 1, an empty msg and the item in Item.
							outputMsg.isOK = 1;
							outputMsg.msg = string.Empty;
							outputMsg.Item = result;
						}
					}
					else
					{
						// A non-success status names nguoiMoCa and appends ReasonPhrase.
						outputMsg.isOK = 0;
						outputMsg.msg = $"Không lấy được thông tin ca bán vé của tài khoản {input.nguoiMoCa} thành công do: " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return outputMsg;
		}
		#endregion
	}
}
