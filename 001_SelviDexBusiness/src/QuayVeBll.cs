/*
 * Wraps a set of remote HTTP endpoints in blocking static calls that each return a small result
 * object. Every method appends a fixed action path to a base address (AdminApiUrl, or UserApiUrl
 * for the MoMo payment call), sends the input as JSON (or as a query string for the two GET
 * calls), and waits for the reply. Eleven of the seventeen methods first read the shared login
 * data on InitSettingBll and send its access token as a Bearer header; the DangKy, CaBanVe and
 * passenger-account calls send no token. Outcomes take three forms: a soft failure result with a
 * message (no login, expired session, non-success HTTP status, empty body), the server's own
 * result object on success, or an exception for unusable replies, transport errors and bad JSON.
 * The base addresses must be set, and for the token-based calls login data must be present, before
 * any method is called.
 */
using SelviDex.Dto.QuayVeSettingDto;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace SelviDex.Business
{
    /// <summary>
    /// No per-call state exists beyond the two base-address properties and the login data read from
    /// InitSettingBll. Each method creates and disposes its own HttpClient and blocks the calling
    /// thread until the reply body has been read, so calls are independent of one another and run
    /// in whatever order the caller chooses.
    /// </summary>
    public static class QuayVeBll
    {
        /// <summary>
        /// Base address for every method here except RequestMoMoPayment. It is joined by plain
        /// concatenation with "/" and the action, so a base of "B" gives "B/QuayVe/...". A trailing
        /// slash on the base therefore doubles the slash. A null value leaves only the relative
        /// "/QuayVe/..." path, and HttpClient without a BaseAddress throws on that.
        /// </summary>
        public static string? AdminApiUrl { get; set; }
        /// <summary>
        /// Base address read only by RequestMoMoPayment, combined with its action in the same way
        /// as AdminApiUrl.
        /// </summary>
        public static string? UserApiUrl { get; set; }
        /// <summary>
        /// Posts input to QuayVe/UpdateNFCDeviceToOrder and returns the server's result object on
        /// success. No login, an expired session or a non-success status come back as isOK 0 with a
        /// message. A reply without data, an empty or malformed body, and a transport error surface
        /// as exceptions, so callers must handle both forms.
        /// </summary>
        public static QuayVeLongResult UpdateNFCDeviceToOrder(QuayVeUpdateDeviceNFCInput input)
        {
            // Begins as a failure carrying the initial message, so every early return reports isOK
            // 0. On success this object is discarded and replaced, not updated.
            QuayVeLongResult rs = new QuayVeLongResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            // LoginData is static state on InitSettingBll. Both the wrapper and its data must
            // exist before the token can be read. If either is missing, the method returns before
            // any network call is made.
            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.isOK = 0;
                rs.msg = "Khong co thong tin dang nhap";
                return rs;
            }

            // Compares with local DateTime.Now using strict less-than. A session whose expiresAt
            // equals the current instant still passes, and expiresAt must be in local time for the
            // test to mean what it says.
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                rs.isOK = 0;
                rs.msg = "Het phien dang nhap";
                return rs;
            }

            // The token is read once here and sent unchanged for this single request.
            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/UpdateNFCDeviceToOrder";
            // Example: a base of "B" yields "B/QuayVe/UpdateNFCDeviceToOrder".
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                // The client lives only until the try block ends. The Authorization header set on
                // it therefore applies to this one request and nothing else.
                using var client = new HttpClient();
                // Uses System.Text.Json defaults, so property names go out exactly as declared on
                // the input type, with no camel-casing applied.
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                // Blocks until the request completes. Transport failures and the client's timeout
                // throw here, skip the status handling below and reach the catch.
                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                // Any 2xx status counts as success. Other statuses do not throw; they fall to the
                // else branch as a soft failure.
                if (response.IsSuccessStatusCode)
                {
                    // Default deserializer options match JSON names case-sensitively, so the
                    // server's names must equal the response type's members exactly. An empty or
                    // non-JSON body throws JsonException.
                    var result = JsonSerializer.Deserialize<QuayVeLongReponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    // A reply that parses but has no data object counts as a hard failure. It is
                    // thrown rather than returned as isOK 0, and its message carries
                    // input.DeviceID and input.OrderID.
                    if (result == null || result.data == null)
                    {
                        throw new Exception(string.Format("Khong cập nhật được deviceid {0} cho OrderId {1}", input.DeviceID, input.OrderID));
                    }
                    // From here isOK and msg are whatever the server sent, not the initial values
                    // set above.
                    rs = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    // ReasonPhrase is appended as is; when it is null the message simply ends
                    // after the fixed text.
                    rs.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                // Everything raised in the try block, including the exception thrown above, is
                // passed on to the caller. Nothing here converts an exception into a result
                // object.
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Follows the same guard, request and result handling as UpdateNFCDeviceToOrder, posting
        /// to QuayVe/XacNhanXuatVe. Only the endpoint and the fields quoted in the exception
        /// differ.
        /// </summary>
        public static QuayVeLongResult XacNhanXuatVe(QuayVeXacNhanXuatVeInput input)
        {
            QuayVeLongResult rs = new QuayVeLongResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.isOK = 0;
                rs.msg = "Khong co thong tin dang nhap";
                return rs;
            }

            // As in the other token-based calls, the expiry test runs after the presence test,
            // because reading expiresAt needs data to be non-null.
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                rs.isOK = 0;
                rs.msg = "Het phien dang nhap";
                return rs;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/XacNhanXuatVe";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    // The reply shape is the same QuayVeLongReponse wrapper used by
                    // UpdateNFCDeviceToOrder, and its data becomes the returned result.
                    var result = JsonSerializer.Deserialize<QuayVeLongReponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.data == null)
                    {
                        // This exception quotes input.stationId and input.stationToId instead of
                        // any id.
                        throw new Exception(string.Format("Khong xác nhận xuất vé thành công khách đi từ {0} đến {1}", input.stationId, input.stationToId));
                    }
                    rs = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    rs.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Sends a GET with the order id in the query string instead of a JSON body. The endpoint
        /// path is QuayVe/XacNhanXuatVeCK_GenTicket, not the method's own name. A null OrderId
        /// formats as an empty string, so the request goes out ending in "?OrderId=" and the server
        /// decides what that means.
        /// </summary>
        public static QuayVeLongResult XacNhanXuatVe_GenTicket(long? OrderId)
        {
            QuayVeLongResult rs = new QuayVeLongResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.isOK = 0;
                rs.msg = "Khong co thong tin dang nhap";
                return rs;
            }

            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                rs.isOK = 0;
                rs.msg = "Het phien dang nhap";
                return rs;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            // Example: OrderId 125 gives "QuayVe/XacNhanXuatVeCK_GenTicket?OrderId=125". A long
            // formats as plain digits, so the value needs no URL escaping.
            var action = string.Format("QuayVe/XacNhanXuatVeCK_GenTicket?OrderId={0}", OrderId);
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                // No content object is built, because the GET carries only the header and the
                // query string.
                using var client = new HttpClient();
                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.GetAsync(apiUrl).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    // The reply is read into the same long-result wrapper as the POST calls.
                    var result = JsonSerializer.Deserialize<QuayVeLongReponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.data == null)
                    {
                        // The exception quotes OrderId, which is blank when it was null.
                        throw new Exception(string.Format("Khong xác nhận xuất vé thành công theo yêu cầu {0}", OrderId));
                    }
                    rs = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    rs.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Sends a GET keyed by a ticket id. The query parameter's name is the action name itself,
        /// and TicketId is its value.
        /// </summary>
        public static QuayVeLongResult XacNhanXuatVeCK_GenTicketTransaction(long? TicketId)
        {
            QuayVeLongResult rs = new QuayVeLongResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.isOK = 0;
                rs.msg = "Khong co thong tin dang nhap";
                return rs;
            }

            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                rs.isOK = 0;
                rs.msg = "Het phien dang nhap";
                return rs;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            // Example: TicketId 42 gives
            // "QuayVe/XacNhanXuatVeCK_GenTicketTransaction?XacNhanXuatVeCK_GenTicketTransaction=42";
            // a null TicketId leaves the value empty.
            var action = string.Format("QuayVe/XacNhanXuatVeCK_GenTicketTransaction?XacNhanXuatVeCK_GenTicketTransaction={0}", TicketId);
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.GetAsync(apiUrl).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var result = JsonSerializer.Deserialize<QuayVeLongReponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.data == null)
                    {
                        // The exception quotes TicketId.
                        throw new Exception(string.Format("khong sinh giao dich vao cho Ma ve {0}", TicketId));
                    }
                    rs = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    rs.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Asks the UserApiUrl service, at Payment/CreatePaymentUrlMoMoWeb, to create a MoMo
        /// payment. Failure is signalled through resultCode and message rather than isOK. Every
        /// local failure path sets resultCode to 1. On success the parsed reply is returned whole,
        /// with whatever resultCode the server set.
        /// </summary>
        public static QuayVeMoMoOrderOutput RequestMoMoPayment(QuayVeMoMoOrderInput input)
        {
            // resultCode starts at 1, so an early return can never be mistaken for the server's
            // answer.
            QuayVeMoMoOrderOutput rs = new QuayVeMoMoOrderOutput
            {
                resultCode = 1,
                message = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.resultCode = 1;
                rs.message = "Khong co thong tin dang nhap";
                return rs;
            }

            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                rs.resultCode = 1;
                rs.message = "Het phien dang nhap";
                return rs;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "Payment/CreatePaymentUrlMoMoWeb";
            // This is the only method built on UserApiUrl.
            var apiUrl = string.Format((UserApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    // The reply has no data wrapper: it deserializes straight into the output
                    // type, so only the object itself is null-checked.
                    var result = JsonSerializer.Deserialize<QuayVeMoMoOrderOutput>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null)
                    {
                        throw new Exception(string.Format("Không gửi yêu cầu {0} thanh toán sang MoMo thành công", input.orderId));
                    }
                    rs = result;
                }
                else
                {
                    rs.resultCode = 1;
                    rs.message = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Fetches one order from QuayVe/GetOrderByOrderId. It checks that login data exists but
        /// not its expiry, so an expired token is still sent and any rejection arrives as a
        /// non-success status. Its no-login message differs from the other methods' message.
        /// </summary>
        public static QuayVeOrderOutput GetOrderByOrderId(QuayVeListTicketInput input)
        {
            QuayVeOrderOutput rs = new QuayVeOrderOutput
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.isOK = 0;
                rs.msg = "Bạn chưa đăng nhập";
                return rs;
            }
            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/GetOrderByOrderId";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    // ContentLength comes from the Content-Length header. A null value, meaning
                    // the length was not declared, is treated the same as zero: the method returns
                    // the no-data result without reading the body.
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length==null || body_length<=0)
                    {
                        rs.isOK = 0;
                        // This soft failure quotes input.orderId.
                        rs.msg = string.Format("Không có thông tin của yêu cầu mua vé {0}", input.orderId);
                        return rs;
                    }
                    // Neither a JSON status nor data is checked here. OrderItem can therefore be
                    // null while isOK is 1, so callers need to test OrderItem itself.
                    var result = JsonSerializer.Deserialize<QuayVeOrderResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null)
                    {
                        throw new Exception(string.Format("Không gửi yêu cầu {0} thanh toán sang MoMo thành công", input.orderId));
                    }
                    // Unlike the calls that return result.data whole, this method builds its own
                    // success result: isOK 1, an empty msg and the order item.
                    rs.isOK = 1;
                    rs.msg = string.Empty;
                    rs.OrderItem = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    rs.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Lists the tickets for input.orderId through QuayVe/ListTicketByOrderId. Like
        /// GetOrderByOrderId, it checks that login data exists but not its expiry.
        /// </summary>
        public static QuayVeListTicketOutput ListTicketByOrderId(QuayVeListTicketInput input)
        {
            QuayVeListTicketOutput output = new QuayVeListTicketOutput
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.isOK = 0;
                output.msg = "Khong co thong tin dang nhap";
                return output;
            }
            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/ListTicketByOrderId";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    // An undeclared or zero length returns the no-ticket message before any
                    // parsing.
                    if (body_length == null || body_length <= 0)
                    {
                        output.isOK = 0;
                        output.msg = "Không có thông tin của vé";
                        return output;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeListTicketResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    // The status checked here is a field inside the JSON body, separate from the
                    // HTTP status. A value other than 200 throws even though the HTTP reply was
                    // 2xx.
                    if (result == null || result.status != 200)
                    {
                        throw new Exception(string.Format("Khong lay vé theo yêu cầu số {0}", input.orderId));
                    }
                    // isOK doubles as the ticket count. Three tickets give isOK 3 and an empty
                    // msg; an empty list gives isOK 0. isOK 0 alone therefore does not separate
                    // "no tickets" from a failure. A null data list makes Count() throw
                    // ArgumentNullException, which propagates.
                    output.isOK = result.data.Count();
                    // ToList copies the sequence into a new list that belongs to output.
                    output.tickets = result.data.ToList();
                    // The empty-list message quotes input.ticketId, not input.orderId.
                    output.msg = result.data.Count() <= 0 ? string.Format("Không có dữ liệu sử dụng của vé {0},", input.ticketId) : string.Empty;
                }
                else
                {
                    output.isOK = 0;
                    // This failure message omits ReasonPhrase.
                    output.msg = "Hết hạn truy cập hoặc không có quyền";
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return output;
        }
        /// <summary>
        /// Lists tickets between input.fromDate and input.toDate through QuayVe/ListTicketByDate.
        /// It follows the same count-as-isOK rule as ListTicketByOrderId and the same presence-only
        /// login check.
        /// </summary>
        public static QuayVeListTicketOutput ListTicketByDate(QuayVeListTicketDateInput input)
        {
            QuayVeListTicketOutput output = new QuayVeListTicketOutput
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.isOK = 0;
                output.msg = "Khong co thong tin dang nhap";
                return output;
            }
            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/ListTicketByDate";
            // The date range travels in the JSON body, not in the URL.
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        output.isOK = 0;
                        output.msg = "Không có thông tin của vé";
                        return output;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeListTicketResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.status != 200)
                    {
                        // In both messages a null date is left blank. Dates appear as
                        // dd-MM-yyyy HH:mm:ss.
                        throw new Exception(string.Format("Không có vé tu {0} den {1}", input.fromDate?.ToString("dd-MM-yyyy HH:mm:ss"), input.toDate?.ToString("dd-MM-yyyy HH:mm:ss")));
                    }
                    // An empty list yields isOK 0 and a msg built from the same range text as the
                    // exception above.
                    output.isOK = result.data.Count();
                    output.tickets = result.data.ToList();
                    output.msg = result.data.Count()<=0 ? string.Format("Không có vé tu {0} den {1}",input.fromDate?.ToString("dd-MM-yyyy HH:mm:ss"), input.toDate?.ToString("dd-MM-yyyy HH:mm:ss")) : string.Empty;
                }
                else
                {
                    output.isOK = 0;
                    // This failure message places ReasonPhrase after a colon.
                    output.msg = "Hết hạn truy cập hoặc không có quyền: " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return output;
        }
        /// <summary>
        /// Lists the usage transactions of one ticket. On success, isOK is the number of
        /// transactions, so it is 0 when the list is empty; callers must check transactions or msg.
        /// </summary>
        public static QuayVeListTicketTransactionOutput TicketTransactionByTicketId(QuayVeListTicketInput input)
        {
            // No initial values are set here, but every return path below assigns both isOK and
            // msg before returning.
            QuayVeListTicketTransactionOutput output = new QuayVeListTicketTransactionOutput();

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.isOK = 0;
                output.msg = "Khong co thong tin dang nhap";
                return output;
            }

            // Unlike the two list calls above, this one does check expiry.
            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                output.isOK = 0;
                output.msg = "Het phien dang nhap";
                return output;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/TicketTransactionByTicketId";
            // The ticket to look up travels in the JSON body.
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        output.isOK = 0;
                        output.msg = "Không có thông tin giao dịch";
                        return output;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeListTicketTransactionResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    // A null parse and a JSON status other than 200 both throw the same fixed-text
                    // exception, which carries no ticket identifier.
                    if (result == null || result.status != 200)
                    {
                        throw new Exception("Khong lay duoc danh sach ga theo tuyen");
                    }
                    // Copies the list first, so that isOK can be read from the copy's Count.
                    output.transactions = result.data.ToList();
                    output.isOK = output.transactions.Count;
                    // The empty-list message quotes input.ticketId.
                    output.msg = result.data.Count() <= 0 ? string.Format("Không có thông tin sử dụng của vé {0},", input.ticketId) : string.Empty;
                }
                else
                {
                    output.isOK = 0;
                    // This failure message is a fixed text without ReasonPhrase.
                    output.msg = "Het han truy cap";
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return output;
        }
        /// <summary>
        /// Posts input to QuayVe/GetListLichSuDiLaiByHmac and returns the transaction list it sends
        /// back. Unlike TicketTransactionByTicketId, it does not test the JSON status field: any
        /// reply that parses is used, whatever its status.
        /// </summary>
        public static QuayVeEMVTransactionOutput TicketTransactionByHmac(QuayVeLichSuGiaoDichInput input)
        {
            QuayVeEMVTransactionOutput output = new QuayVeEMVTransactionOutput();

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                output.isOK = 0;
                output.msg = "Khong co thong tin dang nhap";
                return output;
            }

            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                output.isOK = 0;
                output.msg = "Het phien dang nhap";
                return output;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/GetListLichSuDiLaiByHmac";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    // An undeclared or zero length returns the no-transaction message without
                    // parsing.
                    if (body_length == null || body_length <= 0)
                    {
                        output.isOK = 0;
                        output.msg = "Không có thông tin giao dịch";
                        return output;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeEMVTransactionResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null)
                    {
                        throw new Exception("Khong lay duoc danh sach ga theo tuyen");
                    }
                    // data must be non-null here.
                    output.transactions = result.data.ToList();
                    // As in TicketTransactionByTicketId, isOK is the number of transactions, for
                    // example 2 transactions give isOK 2. An empty list gets a fixed message that
                    // names no identifier.
                    output.isOK = output.transactions.Count;
                    output.msg = result.data.Count() <= 0 ? "Không có thông tin sử dụng của thể EMV" : string.Empty;
                }
                else
                {
                    output.isOK = 0;
                    // A null ReasonPhrase formats as empty, leaving the message ending after the
                    // colon.
                    output.msg = string.Format("Het han truy cap do: {0}", response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return output;
        }

        /// <summary>
        /// Fetches the zone list through QuayVe/GetListZone. It takes no input and posts no body.
        /// </summary>
        public static QuayVeZoneOutput GetListZone()
        {
            // Starts at isOK 1, unlike the other methods. Every return path below sets isOK and
            // msg explicitly, so this initial value never reaches a caller.
            QuayVeZoneOutput rs = new QuayVeZoneOutput
            {
                isOK = 1,
                msg = "Chưa thực hiện"
            };

            if (InitSettingBll.LoginData == null || InitSettingBll.LoginData.data == null)
            {
                rs.isOK = 0;
                rs.msg = "Khong co thong tin dang nhap";
                return rs;
            }

            if (InitSettingBll.LoginData.data.expiresAt < DateTime.Now)
            {
                rs.isOK = 0;
                rs.msg = "Het phien dang nhap";
                return rs;
            }

            var token = InitSettingBll.LoginData.data.accessToken;

            var action = "QuayVe/GetListZone";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();

                // Nếu cần gửi token trong header:
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                // PostAsync accepts null content and sends the request without a body.
                var response = client.PostAsync(apiUrl, null).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        rs.isOK = 0;
                        rs.msg = "Không lấy được danh sách Zone";
                        return rs;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeZoneResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    // A null parse or a JSON status other than 200 throws rather than returning
                    // isOK 0.
                    if (result == null || result.status != 200)
                    {
                        throw new Exception("Không lấy được danh sách Zone");
                    }
                    rs.isOK = 1;
                    rs.msg = string.Empty;
                    // ZoneItems takes result.data without a null check, so it can be null while
                    // isOK is 1.
                    rs.ZoneItems = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    rs.msg = "Het han truy cap hoặc không có quyền truy cập " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }

        /// <summary>
        /// Posts input to QuayVe/DangKy_GetThongTin with no token and without reading LoginData. An
        /// empty body and a non-success status both return a freshly constructed empty item, which
        /// callers cannot tell apart from a real but empty reply. A parsed reply without data
        /// throws, quoting input.mac_address.
        /// </summary>
        public static QuayVeDangKyItem DangKy_GetThongTin(QuayVeDangKyInput input)
        {
            QuayVeDangKyItem rs = new QuayVeDangKyItem();
            var action = "QuayVe/DangKy_GetThongTin";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                // No Authorization header is set on this client.
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        // Returns the empty item built at the start; no message field exists to
                        // explain why.
                        return rs;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeDangKyItemResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.data == null)
                    {
                        throw new Exception(string.Format("Đăng ký cửa vé có mac {0} không thành công", input.mac_address));
                    }
                    rs = result.data;
                }
                else
                {
                    return rs;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }

        /// <summary>
        /// Same shape as DangKy_GetThongTin, but the check is on the JSON status field rather than
        /// on data. A status-200 reply is returned as result.data even when data is absent, in
        /// which case the result may be null rather than an empty item.
        /// </summary>
        public static QuayVeDangKyItem DangKy_CheckThongTin(QuayVeDangKyInput input)
        {
            QuayVeDangKyItem rs = new QuayVeDangKyItem();
            var action = "QuayVe/DangKy_CheckThongTin";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        return rs;
                    }

                    var result = JsonSerializer.Deserialize<QuayVeDangKyItemResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    // A non-200 status throws, quoting input.mac_address.
                    if (result == null || result.status!=200)
                    {
                        throw new Exception(string.Format("Kiểm tra cửa vé có mac {0} không thành công", input.mac_address));
                    }
                    rs = result.data;
                }
                else
                {
                    return rs;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }

        /// <summary>
        /// Posts input to QuayVe/DangKy_CuaVe with no token. Content-Length is not checked, so an
        /// empty 2xx body goes straight to the deserializer and throws JsonException instead of
        /// producing a soft failure.
        /// </summary>
        public static QuayVeIntResult DangKy_CuaVe(QuayVeDangKyInput input)
        {
            QuayVeIntResult rs = new QuayVeIntResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            var action = "QuayVe/DangKy_CuaVe";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    // Uses the int-result wrapper; its data replaces rs whole on success.
                    var result = JsonSerializer.Deserialize<QuayVeIntReponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.data == null)
                    {
                        throw new Exception("Không đăng ký cửa vé thành công!");
                    }
                    rs = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    // The failure message appends ReasonPhrase, which is blank when null.
                    rs.msg = "Không đăng ký cửa vé thành công do: " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Posts input to QuayVe/QuayVe_DongCa, an action path that differs from the method name.
        /// Handling matches DangKy_CuaVe: no token, no length check, the server result is returned
        /// on success, and a data-less reply throws.
        /// </summary>
        public static QuayVeIntResult CaBanVe_DongCa(QuayVeDongCaInput input)
        {
            QuayVeIntResult rs = new QuayVeIntResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            var action = "QuayVe/QuayVe_DongCa";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var result = JsonSerializer.Deserialize<QuayVeIntReponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.data == null)
                    {
                        throw new Exception("Không kết thúc ca bán vé thành công!");
                    }
                    rs = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    rs.msg = "Không kết thúc ca bán vé thành công do: " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Looks up a record by input.nguoiMoCa through QuayVe/GetCaBanVeItemByNguoiMoCa with no
        /// token. An empty body is a soft failure quoting input.nguoiMoCa, and a non-200 JSON
        /// status throws. Success sets isOK 1 and takes Item from data without a null check.
        /// </summary>
        public static CaBanVeItemResult CaBanVe_GetItemByNguoiMoCa(QuayVeDongCaInput input)
        {
            CaBanVeItemResult rs = new CaBanVeItemResult
            {
                isOK = 0,
                msg = "Chưa thực hiện"
            };

            var action = "QuayVe/GetCaBanVeItemByNguoiMoCa";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        // An empty or undeclared-length body counts as a soft failure here, not as
                        // an exception.
                        rs.isOK = 0;
                        rs.msg = string.Format("Không có thông tin ca bán vé của tài khoản {0}", input.nguoiMoCa);
                        return rs;
                    }

                    var result = JsonSerializer.Deserialize<CaBanVeItemResponse>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.status != 200)
                    {
                        throw new Exception(string.Format("Không lấy được thông tin ca bán vé của tài khoản {0} thành công", input.nguoiMoCa));
                    }
                    rs.isOK = 1;
                    rs.msg = string.Empty;
                    rs.Item = result.data;
                }
                else
                {
                    rs.isOK = 0;
                    // The quoted nguoiMoCa comes first and ReasonPhrase is appended after the
                    // fixed text.
                    rs.msg = string.Format("Không lấy được thông tin ca bán vé của tài khoản {0} thành công do: ", input.nguoiMoCa) + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
        /// <summary>
        /// Looks up a PassengerAccount by input.CCCD through QuayVe/GetPassengerAccountByCCCD with
        /// no token. An empty body and a non-success status both return a new empty
        /// PassengerAccount, so an empty object means no usable reply. A non-200 JSON status
        /// throws, quoting the CCCD.
        /// </summary>
        public static PassengerAccount GetPassengerAccountByCCCD(PassengerAccountInput input)
        {
            PassengerAccount rs = new PassengerAccount();

            var action = "QuayVe/GetPassengerAccountByCCCD";
            var apiUrl = string.Format((AdminApiUrl + "/{0}"), action);
            try
            {
                using var client = new HttpClient();
                var json = JsonSerializer.Serialize(input);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    var body_length = response.Content.Headers.ContentLength;
                    if (body_length == null || body_length <= 0)
                    {
                        return rs;
                    }

                    // The reply type is PassengerAccountData. Once its status passes the test
                    // below, its data member is returned without a null check.
                    var result = JsonSerializer.Deserialize<PassengerAccountData>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    if (result == null || result.status != 200)
                    {
                        throw new Exception(string.Format("Lấy thông tin tài khoản của CCCD={0} trên hệ thống không thành công!", input.CCCD));
                    }
                    rs = result.data;
                }
                else
                {
                    return rs;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return rs;
        }
    }
}
